/*
 * Defines the data access for attribute dictionary entries. Callers can create an entry for a
 * local attribute, load one by its Guid key, or save one or a list, with each Save returning a
 * CoreErrorInfo.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Generic;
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
	/// The repository that SqlAttributeDictionaryRepository implements.
	/// </summary>
	public interface IAttributeDictionaryRepository : IBaseRepository
	{
		/// <summary>
		/// Returns a new entry tied to the Guid of the local attribute that is passed in; it is not
		/// stored until one of the Save overloads receives it.
		/// </summary>
		AttributeDictionaryEntry NewDictionaryEntry(Guid localAttributeID);
		AttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue);
		AttributeDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(AttributeDictionaryEntry attributeDictionaryEntry);
		CoreErrorInfo Save(IList<AttributeDictionaryEntry> attributeDictionary);
	}
}
