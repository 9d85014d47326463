using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	/// <summary>
	/// Loads and saves global attributes by component, configurator or proposal.
	/// </summary>
	public interface IGlobalAttributesRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Load all global attributes to configuration item.
		/// </summary>
		/// <param name="confItem">Config item.</param>
		/// <param name="fallbackLanguage">Therefore, you can check both passed confItem.Language and the fallbackLanguage which can cause a performance improvement.</param>
		void LoadGlobalAttributesToConfigurationitem(ConfigurationItem confItem, string? fallbackLanguage = null);

		/// <summary>
		/// Load all GlobalAttributes.
		/// </summary>
		/// <param name="componentID">The internal ID of the component.</param>
		/// <returns>GlobalAttributes.</returns>
		GlobalAttributes? LoadGlobalAttributes(Guid componentID);

		/// <summary>
		/// Load all GlobalAttributes.
		/// </summary>
		/// <param name="componentIDs">List of component ID.</param>
		/// <param name="globalAttributeNames">List of attribute names.</param>
		/// <returns>GlobalAttributes.</returns>
		GlobalAttributesDictionary? GetGlobalAttributes(IList<Guid> componentIDs, List<string> globalAttributeNames = null);

		/// <summary>
		/// Load GlobalAttribute by ConfiguratorAttributeID.
		/// </summary>
		/// <param name="componentID">Component ID.</param>
		/// <param name="configuratorAttributeID">config attribute id.</param>
		GlobalAttributes? LoadByConfiguratorAttributeID(Guid? componentID, Guid configuratorAttributeID);

		/// <summary>
		/// Loads the values of the named global attributes for one proposal, returned as a
		/// dictionary; the result may be null.
		/// </summary>
		GlobalAttributesDictionary? GetGlobalAttributeValuesByProposal(Guid internalProposalID, List<string> globalAttributeNames);

		/// <summary>
		/// Loads global attributes for a configurator by componentID and its configuratorID
		/// </summary>
		GlobalAttributes? LoadForDataCardsByConfiguratorID(Guid componentID, Guid configuratorID);

		#region BusinessObject

		/// <summary>
		/// Loads global attribute by primary key, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <returns>If database query was successful GlobalAttribute or CoreError otherwise.</returns>
		GlobalAttribute? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads global attribute by primary key
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful GlobalAttribute or CoreError otherwise.</returns>
		GlobalAttribute? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one attribute.
		/// </summary>
		CoreErrorInfo Save(GlobalAttribute globalAttribute);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(IList<GlobalAttribute> globalAttribute);

		#endregion

		#endregion
	}
}
