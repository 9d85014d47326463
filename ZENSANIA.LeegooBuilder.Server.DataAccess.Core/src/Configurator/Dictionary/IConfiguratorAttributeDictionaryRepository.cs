/*
 * Declares the data-access contract for the dictionary entries of a configurator attribute. Load
 * gathers the entries for one attribute's ID into a ConfiguratorAttributeDictionary, and
 * LoadByPrimaryKey fetches a single entry by its own key. Save writes either one entry or a list,
 * and each save returns a CoreErrorInfo to the caller.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
	/// <summary>
	/// The repository that SqlConfiguratorAttributeDictionaryRepository implements.
	/// </summary>
	public interface IConfiguratorAttributeDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// The argument is the attribute's ID, and the result is the whole dictionary for it rather
		/// than one entry.
		/// </summary>
		ConfiguratorAttributeDictionary Load(Guid configuratorAttributeID);
		ConfiguratorAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Same lookup as the one-argument overload, plus a flag the caller sets explicitly.
		/// </summary>
		ConfiguratorAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorAttributeDictionaryEntry configuratorAttributeDictionaryEntry);
		/// <summary>
		/// Takes an IList, so any list of entries can be saved in one call and gets back a single
		/// CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorAttributeDictionaryEntry> configuratorAttributeDictionary);
	}
}
