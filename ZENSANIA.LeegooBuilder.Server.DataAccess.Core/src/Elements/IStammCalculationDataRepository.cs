/*
 * Contract for Stamm calculation data of an element: items as of a reference date, the full data
 * set, and delete, insert and copy operations that take a useIntervalLogic switch.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public interface IStammCalculationDataRepository : IBaseRepository
    {
        /// <summary>
        /// refDate is nullable, so callers can leave the reference date out.
        /// </summary>
        List<StammCalculationDataItem> LoadByElementID(Guid internalElementID, DateTime? refDate);

        StammCalculationData GetDataByElementID(Guid internalElementID);

        CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool useIntervalLogic);

        CoreErrorInfo Insert(StammCalculationDataItem item, bool useIntervalLogic);
        /// <summary>
        /// Returns its own response type, unlike Insert, which returns CoreErrorInfo.
        /// </summary>
        CopyStammCalculationDataItemResponse Copy(StammCalculationDataItem item, bool useIntervalLogic);

		StammCalculationDataItem LoadByPrimaryKey(Guid primaryKey);
		StammCalculationDataItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(StammCalculationDataItem stammCalculationDataItem);
		CoreErrorInfo Save(IList<StammCalculationDataItem> stammCalculationDataItem);
	}
}
