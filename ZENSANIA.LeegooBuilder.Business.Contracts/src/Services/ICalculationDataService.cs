/*
 * Defines the contract for calculation data items: a string-to-string filter-criteria map,
 * fetching one item for a proposal and configuration item, and batch save, insert, delete and
 * copy.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICalculationDataService
    {
        Dictionary<string, string> GetStammCalculationFilterCriteria();

        /// <summary>
        /// forceLoadStammCalculationData defaults to false, so a caller must pass true explicitly
        /// to request it.
        /// </summary>
        StammCalculationDataItem Fetch(Proposal proposal, ConfigurationItem configurationItem, bool forceLoadStammCalculationData = false);

        CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items);

        /// <summary>
        /// useIntervalLogic defaults to true here and on insert and copy, so a caller must pass
        /// false explicitly to opt out.
        /// </summary>
        CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true);

        CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);
        
        CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true);
    }
}
