/*
 * Declares the data-access contract for the dictionary entries of a text attribute. It offers two
 * ways to load a whole ConfiguratorTextAttributeDictionary: by the attribute's ID, or by the ID of
 * an attribute rule assignment. LoadByPrimaryKey returns one entry. The Save overloads write one
 * entry or a list and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using global::System.Collections.Generic;
using global::System.Data.Common;
using global::System.Linq;
using global::System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
	/// <summary>
	/// The repository that SqlConfiguratorTextAttributeDictionaryRepository implements.
	/// </summary>
	public interface IConfiguratorTextAttributeDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// Looks the dictionary up by the attribute's ID.
		/// </summary>
		ConfiguratorTextAttributeDictionary Load(Guid configuratorAttributeID);
		/// <summary>
		/// A second route to the same result type, keyed by a rule-assignment ID instead of an
		/// attribute ID.
		/// </summary>
		ConfiguratorTextAttributeDictionary LoadByAttributeRuleAssignment(Guid logicAttributeAssignmentsID);
		ConfiguratorTextAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Passes an explicit isQueryControlFields flag along with the key.
		/// </summary>
		ConfiguratorTextAttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorTextAttributeDictionaryEntry configuratorTextAttributeDictionaryEntry);
		/// <summary>
		/// Saves a whole list and reports through one CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorTextAttributeDictionaryEntry> configuratorTextAttributeDictionary);
	}
}
