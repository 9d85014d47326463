/*
 * Defines the data access for attribute value dictionary entries: load one by its Guid key, or
 * save one or a list, with each Save returning a CoreErrorInfo. Unlike the attribute and range
 * value dictionaries, it has no NewDictionaryEntry.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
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
	/// The repository that SqlAttributeValueDictionaryRepository implements.
	/// </summary>
	public interface IAttributeValueDictionaryRepository : IBaseRepository
	{
		AttributeValueDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue);
		AttributeValueDictionaryEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(AttributeValueDictionaryEntry attributeValueDictionaryEntry);
		/// <summary>
		/// IList is written with its namespace because this file has no using directive for
		/// System.Collections.Generic.
		/// </summary>
		CoreErrorInfo Save(global::System.Collections.Generic.IList<AttributeValueDictionaryEntry> attributeValueDictionary);
	}
}
