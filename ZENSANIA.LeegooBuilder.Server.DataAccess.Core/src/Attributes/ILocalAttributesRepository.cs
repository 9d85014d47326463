using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	/// <summary>
	/// Loads and saves local attributes for a component, for a set of components or for a proposal.
	/// </summary>
	public interface ILocalAttributesRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Load all local attributes to configuration item.
		/// </summary>
		/// <param name="confItem">Config item.</param>
		void LoadLocalAttributesToConfigurationitem(ConfigurationItem confItem);

		/// <summary>
		/// Load all LocalAttributes.
		/// </summary>
		/// <param name="componentID">The internal id of component.</param>
		/// <returns>LocalAttributes.</returns>
		LocalAttributes? LoadLocalAttributes(Guid componentID);

		/// <summary>
		/// Load all LocalAttributes.
		/// </summary>
		/// <param name="componentIDs">List of component ID.</param>
		/// <returns>LocalAttributes.</returns>
		LocalAttributesDictionary? GetLocalAttributes(IList<Guid> componentIDs);

		/// <param name="internalProposalId">Id of propsoal</param>
		/// <returns>LocalAttributes.</returns>
		LocalAttributesDictionary? LoadAllLocalAttributes(Guid internalProposalId);

		#region BusinessObject

		/// <summary>
		/// Loads local attribute by primary key, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <returns>If database query was successful LocalAttribute or CoreError otherwise.</returns>
		LocalAttribute? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads local attribute by its internal attribute ID.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful LocalAttribute or CoreError otherwise.</returns>
		LocalAttribute? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);
		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one attribute.
		/// </summary>
		CoreErrorInfo Save(LocalAttribute localAttribute);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(IList<LocalAttribute> localAttribute);

		#endregion

		#endregion
	}
}
