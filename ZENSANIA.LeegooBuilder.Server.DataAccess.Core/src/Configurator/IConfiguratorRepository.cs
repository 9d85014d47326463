/*
 * Declares the data-access contract for configurators themselves. Parameterless and flag-based
 * loads return a Core.Configurator.Configurator, while loads by ID and language, by name, by
 * version ID or by key return a single ConfiguratorItem. It also lists the version IDs of a
 * configurator. Saves take one item or a list and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System.Transactions;
using global::System;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorRepository implements.
	/// </summary>
	public interface IConfiguratorRepository : IBaseRepository
	{
		Core.Configurator.Configurator Load();
		/// <summary>
		/// Selects by the isAttributeDefinition flag and returns the Configurator type, not a
		/// ConfiguratorItem.
		/// </summary>
		Core.Configurator.Configurator LoadByType(bool isAttributeDefinition);
		/// <summary>
		/// The list element type is Guid?, so callers must allow for null entries.
		/// </summary>
		List<Guid?> LoadAllConfiguratorVersionGuids(Guid configuratorId);
		/// <summary>
		/// Omitting loadConfiguratorMode through this interface passes LoadConfiguratorMode.All. A
		/// string-only call such as Load("name") binds to the name overload below instead.
		/// </summary>
		ConfiguratorItem Load(Guid configuratorID, string language, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.All);
		ConfiguratorItem Load(string configuratorName);
		/// <summary>
		/// Unlike Load by configurator ID, loadConfiguratorMode has no default here, so every
		/// caller must choose one.
		/// </summary>
		ConfiguratorItem LoadVersion(Guid configuratorVersionID, string language, LoadConfiguratorMode loadConfiguratorMode);
		ConfiguratorItem LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorItem configuratorItem);
		/// <summary>
		/// A list save returning one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorItem> configurator);
	}
}
