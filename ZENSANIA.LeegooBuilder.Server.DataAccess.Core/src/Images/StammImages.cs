/*
 * Typed container of StammImageItem entities; the three constructors hand an empty start, a list
 * or any sequence to the LeegooBuilderContainer base.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
  public class StammImages : LeegooBuilderContainer<StammImageItem>
  {
    public StammImages()
      : base()
    {

    }
    public StammImages(List<StammImageItem> list)
      : base(list)
    {

    }
    public StammImages(IEnumerable<StammImageItem> collection)
      : base(collection)
    {

    }
  }
}
