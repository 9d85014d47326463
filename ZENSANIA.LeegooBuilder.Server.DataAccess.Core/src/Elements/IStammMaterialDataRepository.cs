/*
 * Contract for Stamm material data: load one element's data by internal element Guid, fetch a
 * single item by Guid, and save one item or a list.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    public interface IStammMaterialDataRepository : IBaseRepository
    {
        StammMaterialData LoadByElementID(Guid internalElementID);

		StammMaterialDataItem LoadByPrimaryKey(Guid primaryKey);
		StammMaterialDataItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(StammMaterialDataItem stammMaterialDataItem);
		CoreErrorInfo Save(IList<StammMaterialDataItem> stammMaterialDataItem);
	}
}
