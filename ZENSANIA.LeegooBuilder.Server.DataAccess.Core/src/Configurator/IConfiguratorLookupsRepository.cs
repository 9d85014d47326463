/*
 * Declares the data-access contract for configurator lookups. Lookups load as a
 * ConfiguratorLookups set, either for one configurator or with no argument. Single lookups load by
 * key. One lookup or a list can be saved, each returning a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorLookupsRepository implements.
	/// </summary>
	public interface IConfiguratorLookupsRepository : IBaseRepository
	{
		/// <summary>
		/// Loads the set for the configurator whose ID is given.
		/// </summary>
		ConfiguratorLookups Load(Guid ConfiguratorID);
		/// <summary>
		/// The parameterless form has no configurator filter in its signature.
		/// </summary>
		ConfiguratorLookups Load();
		ConfiguratorLookup LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorLookup LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorLookup configuratorLookup);
		/// <summary>
		/// Saves the list in one call with one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorLookup> configuratorLookups);
	}
}
