/*
 * Declares the data-access contract for configurator versions. A configurator's versions load as a
 * ConfiguratorVersions set, optionally for one version string. A single version loads by key, with
 * or without its configurator. Saves take one version item or a list and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorVersionsRepository implements.
	/// </summary>
	public interface IConfiguratorVersionsRepository : IBaseRepository
	{
		ConfiguratorVersions Load(Guid configuratorID);
		/// <summary>
		/// Adds a version string to the configurator lookup.
		/// </summary>
		ConfiguratorVersions Load(Guid configuratorID, string version);
		/// <summary>
		/// Takes a nullable ID, unlike LoadByPrimaryKey, and returns a version item together with
		/// its configurator.
		/// </summary>
		ConfiguratorVersionItem LoadByPrimaryKeyWithConfigurator(Guid? configuratorVersionID);
		ConfiguratorVersionItem LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorVersionItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorVersionItem configuratorVersionItem);
		/// <summary>
		/// Saves several versions in one call with one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorVersionItem> configuratorVersions);
	}
}
