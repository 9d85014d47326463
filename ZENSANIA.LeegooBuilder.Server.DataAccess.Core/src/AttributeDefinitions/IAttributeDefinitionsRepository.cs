using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
	/// <summary>
	/// Loads, copies and saves attribute definitions, and checks attribute names for uniqueness.
	/// </summary>
	public interface IAttributeDefinitionsRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Load AttributeDefinition to AttributeDefinitionValueItem.
		/// </summary>
		/// <param name="attrDefValue">Attribute definition value item.</param>
		void LoadAttributeDefinitionToAttributeDefinitionValueItem(AttributeDefinitionValueItem attrDefValue);

		/// <summary>
		/// Load all AttributeDefinitions.
		/// </summary>
		/// <param name="classificationID">The id of classification.</param>
		/// <returns>AttributeDefinitions.</returns>
		AttributeDefinitions GetAttributeDefinitionByClassificationID(Guid classificationID);

		/// <summary>
		/// Creates a new new AttributeDefinitionItem.
		/// </summary>
		AttributeDefinitionItem NewAttributeDefinitionItem();

		/// <summary>
		/// Returns an array of flags for the given key; the meaning of each position is set by the
		/// implementation.
		/// </summary>
		bool[] GetExists(Guid primaryKey);

		/// <summary>
		/// Is attributename unique in classification?
		/// </summary>
		bool AttributeNameExists(string attributeName, Guid internalClassificationID);

		/// <summary>
		/// Copy an attribute from this attribute.
		/// </summary>
		/// <param name="copyFromLocalAttributeID">Attribute ID of attribute, attributerangevalues and attributeusages</param>
		/// <param name="internalClassificationID">Classification ID of the classification to copy attribute to.</param>
		/// <param name="attributeName">Name of new attribute</param>
		CoreErrorInfo Copy(Guid copyFromLocalAttributeID, Guid internalClassificationID, string attributeName);

		/// <summary>
		/// extenedLoading defaults to false, which gives the lighter load.
		/// </summary>
		AttributeDefinitions LoadAllAttributeDefinitions(bool extenedLoading = false);

		/// <summary>
		/// Loads the definitions whose names appear in the given sequence.
		/// </summary>
		AttributeDefinitions GetAttributeDefinitionsByAttributeNames(IEnumerable<string> attributeDefinitionItemNames);


		#region BusinessObject

		/// <summary>
		/// Loads attribute definition by primary key, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Guid of AttributeDefinitionItem to load.</param>
		/// <returns>If database query was successful AttributeDefinitionItem or CoreError otherwise.</returns>
		AttributeDefinitionItem? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads attribute definition by primary key.
		/// </summary>
		/// <param name="primaryKey">Guid of AttributeDefinitionItem to load.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful AttributeDefinitionItem or CoreError otherwise.</returns>
		AttributeDefinitionItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one definition.
		/// </summary>
		CoreErrorInfo Save(AttributeDefinitionItem attributeDefinitionItem);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(IList<AttributeDefinitionItem> attributeDefinitionItem);

		#endregion

		#endregion
	}
}
