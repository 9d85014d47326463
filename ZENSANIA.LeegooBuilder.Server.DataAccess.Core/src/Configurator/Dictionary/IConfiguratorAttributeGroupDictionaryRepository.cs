/*
 * Declares the data-access contract for the dictionary entries of an attribute group. Load
 * collects the entries for a group's ID into a ConfiguratorAttributeGroupDictionary, and
 * LoadByPrimaryKey returns one entry. The two Save overloads persist one entry or a list, and each
 * reports back through a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Data;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
	/// <summary>
	/// The repository that SqlConfiguratorAttributeGroupDictionaryRepository implements.
	/// </summary>
	public interface IConfiguratorAttributeGroupDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// Keyed by the attribute group's ID, not by an entry key, and returns the group's whole
		/// dictionary.
		/// </summary>
		ConfiguratorAttributeGroupDictionary Load(Guid attributeGroupID);
		ConfiguratorAttributeGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Adds an isQueryControlFields flag to the plain key lookup.
		/// </summary>
		ConfiguratorAttributeGroupDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorAttributeGroupDictionaryEntry configuratorAttributeGroupDictionaryEntry);
		/// <summary>
		/// The list overload returns one CoreErrorInfo for the whole list rather than one per
		/// entry.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorAttributeGroupDictionaryEntry> configuratorAttributeGroupDictionary);
	}
}
