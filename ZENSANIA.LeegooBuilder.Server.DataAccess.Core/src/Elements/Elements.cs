/*
 * Container of Element objects whose constructors only pass an empty start, a list or a sequence
 * on to the base container.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public class Elements : LeegooBuilderContainer<Element>
    {        
        public Elements() : base()
        {
        }

        public Elements(List<Element> list) : base(list)
        {
        }

        public Elements(IEnumerable<Element> collection) : base(collection)
        {
        }
    }
}
