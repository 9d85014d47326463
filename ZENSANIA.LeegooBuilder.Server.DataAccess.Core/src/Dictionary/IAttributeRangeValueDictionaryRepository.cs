/*
 * Defines the data access for the dictionary entries of attribute range values. Callers can create
 * an entry for a range value, load one by its Guid key, and save one or a list, with each Save
 * returning a CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
	/// <summary>
	/// The repository that SqlAttributeRangeValueDictionaryRepository implements.
	/// </summary>
	public interface IAttributeRangeValueDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// Returns a new entry for the given attributeRangeValueID; saving it is a separate call to
		/// Save.
		/// </summary>
		AttributeRangeValueDictionaryEntry NewDictionaryEntry(Guid attributeRangeValueID);
		AttributeRangeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		AttributeRangeValueDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(AttributeRangeValueDictionaryEntry attributeRangeValueDictionaryEntry);
		CoreErrorInfo Save(IList<AttributeRangeValueDictionaryEntry> attributeRangeValueDictionary);
	}
}
