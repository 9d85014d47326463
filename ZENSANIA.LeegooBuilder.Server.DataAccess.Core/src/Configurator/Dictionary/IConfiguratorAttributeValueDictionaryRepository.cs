/*
 * Declares the data-access contract for the dictionary entries of a configurator attribute value.
 * Load takes the value's ID and returns its ConfiguratorAttributeValueDictionary. LoadByPrimaryKey
 * reads one entry, with or without the isQueryControlFields flag. Saves accept either one entry or
 * an IList of entries and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
	/// <summary>
	/// The repository that SqlConfiguratorAttributeValueDictionaryRepository implements.
	/// </summary>
	public interface IConfiguratorAttributeValueDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// The ID names the attribute value that owns the dictionary, not a dictionary entry.
		/// </summary>
		ConfiguratorAttributeValueDictionary Load(Guid configuratorAttributeValueID);
		ConfiguratorAttributeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// The two-argument form lets the caller choose the isQueryControlFields setting.
		/// </summary>
		ConfiguratorAttributeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorAttributeValueDictionaryEntry configuratorAttributeValueDictionaryEntry);
		/// <summary>
		/// Any IList implementation is accepted, including arrays, which implement IList of their
		/// element type.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorAttributeValueDictionaryEntry> configuratorAttributeValueDictionary);
	}
}
