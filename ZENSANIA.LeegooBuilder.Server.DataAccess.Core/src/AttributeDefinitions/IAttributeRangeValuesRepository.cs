using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
	/// <summary>
	/// Loads and saves attribute range values, including a batched lookup by local attribute IDs.
	/// </summary>
	public interface IAttributeRangeValuesRepository : IBaseRepository
	{
		#region Methods

		/// <summary>
		/// Returns local attribute range values for localAttributeIDs
		/// </summary>
		AttributeRangeValuesDictionary GetLocalAttributeRangeValues(IList<Guid> localAttributeIDs);

		/// <summary>
		/// Creates a new AttributeRangeValue.
		/// </summary>
		AttributeRangeValue NewAttributeRangeValue();

		#region BusinessObject

		/// <summary>
		/// Loads AttributeRangeValue by its internal attribute ID, but not its control fields.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <returns>If database query was successful AttributeRangeValue or CoreError otherwise.</returns>
		AttributeRangeValue? LoadByPrimaryKey(Guid primaryKey);

		/// <summary>
		/// Loads AttributeRangeValue by its internal attribute ID.
		/// </summary>
		/// <param name="primaryKey">Primary key.</param>
		/// <param name="isQueryControlFields">if set to <c>true</c> query control fields too.</param>
		/// <returns>If database query was successful AttributeRangeValue or CoreError otherwise.</returns>
		AttributeRangeValue? LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		/// <summary>
		/// Returns a CoreErrorInfo describing the outcome of saving one range value.
		/// </summary>
		CoreErrorInfo Save(AttributeRangeValue attributeRangeValue);
		/// <summary>
		/// Saves the whole list and returns one CoreErrorInfo for it.
		/// </summary>
		CoreErrorInfo Save(IList<AttributeRangeValue> attributeRangeValue);

		#endregion

		#endregion
	}
}
