using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class PriceListLoadedArgs
{
    /// <summary>
    /// Gets or sets the configuration item.
    /// </summary>
    /// <value>
    /// The configuration item.
    /// </value>
    public TreeStructureItem<ConfigurationItem> ConfigurationItem { get; set; }

    /// <summary>
    /// Gets or sets the construction kit.
    /// </summary>
    /// <value>
    /// The construction kit.
    /// </value>
    public ConstructionKit ConstructionKit { get; set; }

    /// <summary>
    /// Gets or sets the price list item infos.
    /// </summary>
    /// <value>
    /// The price list item infos.
    /// </value>
    public TreeStructure<PriceListItemInfo> PriceListItemInfos { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        var ci = ConfigurationItem == null ? "n/a" : $"{ConfigurationItem.Value.Description} [{ConfigurationItem.Value.Position}]";
        // Falls back to "n/a" when either the kit or its ROOT has no description.
        var kit = ConstructionKit == null ? "n/a" : $"{ConstructionKit?.ROOT?.Description ?? "n/a"}";
        // A missing tree counts as zero rather than throwing.
        var pli = PriceListItemInfos == null ? 0 : PriceListItemInfos.Count;

        return $"ConfigurationItem = {ci} " +
               $"ConstructionKit = {kit}, " +
               $"PriceListItemInfos.Count = {pli}";
    }
}
