/*
 * Declares loading and saving of ConfigCalculationDataItem records over IBaseRepository. Records
 * load by primary key or by component id, and a save takes one item or a list, reported as
 * CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Concurrent;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System.Reflection;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	/// <summary>
	/// The repository that SqlConfigCalculationDataRepository implements.
	/// </summary>
	public interface IConfigCalculationDataRepository : IBaseRepository
	{
		/// <summary>
		/// Returns a single item for a component, whereas
		/// IConfigMaterialDataRepository.LoadByComponentID returns the ConfigMaterialData
		/// collection type.
		/// </summary>
		ConfigCalculationDataItem LoadByComponentID(Guid ComponentID);
		ConfigCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue);
		ConfigCalculationDataItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfigCalculationDataItem configCalculationDataItem);
		CoreErrorInfo Save(IList<ConfigCalculationDataItem> configCalculationData);
	}
}
