/*
 * Declares the data-access contract for a configurator's attribute groups. Groups can be loaded as
 * a ConfiguratorAttributeGroups set for a configurator, optionally narrowed by language, or
 * searched by name across configurators. Single groups load by key. Saving comes in three forms:
 * one group, a whole set, or a set written through a TransactionManager that the caller passes in.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The repository that SqlConfiguratorAttributeGroupsRepository implements.
	/// </summary>
	public interface IConfiguratorAttributeGroupsRepository : IBaseRepository
	{
		/// <summary>
		/// Takes only the configurator's ID; the next overload adds a Language string.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups Load(Guid ConfiguratorID);
		/// <summary>
		/// Same configurator lookup with a Language argument; nothing here gives Language a
		/// default, so it must be passed.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups Load(Guid ConfiguratorID, string Language);
		/// <summary>
		/// Needs no configurator ID, so the result can hold groups from more than one configurator;
		/// it comes back as an IEnumerable, not a ConfiguratorAttributeGroups.
		/// </summary>
		IEnumerable<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup> LoadAttributeGroupsByName(String attributeGroupName);
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		/// <summary>
		/// Key lookup with an explicit isQueryControlFields flag.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroup configuratorAttributeGroup);
		/// <summary>
		/// Saves the whole ConfiguratorAttributeGroups set and returns one CoreErrorInfo for it.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups configuratorAttributeGroups);
		/// <summary>
		/// Unlike the other two Save overloads, this one returns void, so no CoreErrorInfo comes
		/// back. The caller supplies the TransactionManager to use.
		/// </summary>
		void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.ConfiguratorAttributeGroups configuratorAttributeGroups);
	}
}
