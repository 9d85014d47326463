/*
 * Declares the data-access contract for the dictionary entries of a configurator data card. Load
 * turns a data card's ID into its ConfiguratorDataCardDictionary. LoadByPrimaryKey returns a
 * single entry by its own key. Either one entry or a list can be saved, and the outcome comes back
 * as a CoreErrorInfo.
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
	/// The repository that SqlConfiguratorDataCardDictionaryRepository implements.
	/// </summary>
	public interface IConfiguratorDataCardDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// The result is the dictionary of the data card whose ID is passed.
		/// </summary>
		ConfiguratorDataCardDictionary Load(Guid configuratorDataCardID);
		ConfiguratorDataCardDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Identical key lookup, with an extra isQueryControlFields flag.
		/// </summary>
		ConfiguratorDataCardDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorDataCardDictionaryEntry configuratorDataCardDictionaryEntry);
		/// <summary>
		/// Accepts a list so several entries go through one call.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorDataCardDictionaryEntry> configuratorDataCardDictionary);
	}
}
