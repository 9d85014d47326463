/*
 * Contract for units: one load for conversion use, plus the shared lookup by Guid and single or
 * batch saving with CoreErrorInfo results.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public interface IUnitsRepository : IBaseRepository
    {
        /// <summary>
        /// Holt alle Einheiten zum Kovertieren
        /// </summary>
        Units GetUnitsConversion();

		UnitsItem LoadByPrimaryKey(Guid primaryKey);
		UnitsItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(UnitsItem unitsItem);
		CoreErrorInfo Save(IList<UnitsItem> unitsItem);
	}
}
