using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains Core and script logic for the pricelist-view
    /// </summary>
    public interface IPriceListService
    {
        /// <summary>
        /// Builds the price list for the given configuration tree item in the given language.
        /// </summary>
        List<PriceListItemInfo> LoadPriceList (string language, TreeStructureItem<ConfigurationItem> configurationItem);
        /// <summary>
        /// Runs the script hook when the price list closes; script output comes back through
        /// returnArgs.
        /// </summary>
        ScriptExecuteResult FireOnPriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs returnArgs);

        /// <summary>
        /// Captures the calculation-data values of every configuration item in the
        /// proposal's configuration tree, keyed by item id and field name.
        /// </summary>
        Dictionary<Guid, Dictionary<string, decimal?>> SnapshotConfigurationCalculationData(TreeStructureItem<ConfigurationItem> rootItem);

        /// <summary>
        /// Restores calculation-data values captured by
        /// SnapshotConfigurationCalculationData.
        /// </summary>
        void RestoreConfigurationCalculationData(IReadOnlyDictionary<Guid, Dictionary<string, decimal?>> calculationDataSnapshot);
    }
}
