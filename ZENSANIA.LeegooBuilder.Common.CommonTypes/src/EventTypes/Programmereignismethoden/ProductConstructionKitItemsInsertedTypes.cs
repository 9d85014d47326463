using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Passed to hooks after items were inserted from a product construction kit.
/// </summary>
public class ProductConstructionKitItemsInsertedArgs
{
    /// <summary>
    /// Gets or sets the construction kit.
    /// </summary>
    /// <value>
    /// The construction kit.
    /// </value>
    public ConstructionKit ConstructionKit { get; set; }

    /// <summary>
    /// Gets or sets the inserted construction kit items.
    /// </summary>
    /// <value>
    /// The inserted construction kit items.
    /// </value>
    public IEnumerable<TreeStructureItem<ConstructionKitItem>> InsertedConstructionKitItems { get; set; }
}

public class ProductConstructionKitItemsInsertedReturnArgs
{
}
