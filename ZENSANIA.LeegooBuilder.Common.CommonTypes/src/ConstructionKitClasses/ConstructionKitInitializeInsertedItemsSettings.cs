/*
 * Groups a construction kit with the tree items just inserted into it, so both can be passed on
 * together when those inserted items are initialized.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
  public class ConstructionKitInitializeInsertedItemsSettings
  {
    public ConstructionKit ConstructionKit { get; set; }
    public IEnumerable<TreeStructureItem<ConstructionKitItem>> InsertedConstructionKitItems { get; set; }
  }
}
