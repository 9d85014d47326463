/*
 * Declares the data-access contract for a configurator's attributes. It loads the full
 * ConfiguratorAttributes set for a configurator, optionally by language and version. It also finds
 * single attributes by name, with or without their values and dictionaries, searches by name where
 * the configurator ID may be null, and reads one attribute by key. The Save overloads take one
 * attribute or a list and return a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorAttributesRepository implements.
	/// </summary>
	public interface IConfiguratorAttributesRepository : IBaseRepository
	{
		/// <summary>
		/// Load(id) with one argument binds here, not to the overload below: C# prefers the
		/// candidate that needs no omitted optional parameters.
		/// </summary>
		ConfiguratorAttributes Load(Guid configuratorID);
		/// <summary>
		/// The default for version comes from this interface declaration whenever a call goes
		/// through the interface, so Load(id, "en") passes version as null.
		/// </summary>
		ConfiguratorAttributes Load(Guid configuratorID, string language, string version = null);
		ConfiguratorAttribute LoadByName(Guid configuratorID, string attributeName);
		/// <summary>
		/// Unlike LoadByName, this takes a language and returns an attribute together with its
		/// values and dictionaries.
		/// </summary>
		ConfiguratorAttribute LoadByNameWithValuesAndDictionaries(Guid configuratorID, string attributeName, string language);
		/// <summary>
		/// The configurator ID is nullable here, unlike LoadByName, and the result is a
		/// ConfiguratorAttributes set rather than a single attribute.
		/// </summary>
		ConfiguratorAttributes LoadAttributesByName(Guid? configuratorID, string attributeName);
		ConfiguratorAttribute LoadByPrimaryKey(Guid primaryKeyValue);
		ConfiguratorAttribute LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorAttribute configuratorAttribute);
		/// <summary>
		/// Saves a list of attributes with one returned CoreErrorInfo.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorAttribute> configuratorAttributes);
	}
}
