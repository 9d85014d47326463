using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
	/// <summary>
	/// Loads and saves the attribute definition values of elements.
	/// </summary>
	public interface IAttributeDefinitionValuesRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Loads the attribute definition values into the given element.
		/// </summary>
		void LoadAttributeDefinitionValuesToElement(Element element);

		/// <summary>
		/// Load all AttributeDefinitionValues.
		/// </summary>
		/// <param name="elementID">ID of element</param>
		/// <returns>AttributeDefinitionValues.</returns>
		AttributeDefinitionValues GetAttributeDefinitionValuesByElementID(Guid elementID);

		
		#region BusinessObject

		/// <summary>
		/// Loads AttributeDefinitionValue by its internal attribute ID, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <returns>If database query was successful AttributeDefinitionValue or CoreError otherwise.</returns>
		AttributeDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads AttributeDefinitionValue by its internal attribute ID.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful AttributeDefinitionValue or CoreError otherwise.</returns>
		AttributeDefinitionValueItem? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one item.
		/// </summary>
		CoreErrorInfo Save(AttributeDefinitionValueItem attributeDefinitionValueItem);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(IList<AttributeDefinitionValueItem> attributeDefinitionValueItem);

		#endregion

		#endregion
	}
}
