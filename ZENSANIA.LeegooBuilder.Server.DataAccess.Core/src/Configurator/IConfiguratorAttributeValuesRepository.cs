/*
 * Declares the data-access contract for the values of a configurator attribute. LoadByAttributeID
 * returns all values for one attribute as ConfiguratorAttributeValues. LoadByPrimaryKey returns
 * one value. The Save overloads write one value or a list and return a CoreErrorInfo.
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
	/// The repository that SqlConfiguratorAttributeValuesRepository implements.
	/// </summary>
	public interface IConfiguratorAttributeValuesRepository : IBaseRepository
	{
		/// <summary>
		/// Keyed by the owning attribute's ID and returns the attribute's collection of values.
		/// </summary>
		ConfiguratorAttributeValues LoadByAttributeID(Guid configuratorAttributeID);
		ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ConfiguratorAttributeValue LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfiguratorAttributeValue configuratorAttributeValue);
		/// <summary>
		/// One call and one CoreErrorInfo cover the whole list.
		/// </summary>
		CoreErrorInfo Save(IList<ConfiguratorAttributeValue> configuratorAttributeValues);
	}
}
