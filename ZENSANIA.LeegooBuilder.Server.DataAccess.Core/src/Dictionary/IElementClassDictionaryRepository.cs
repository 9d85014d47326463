/*
 * Contract for element class dictionary entries: new entries are created per internal
 * classification, and single entries are read by Guid.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface IElementClassDictionaryRepository : IBaseRepository
    {
        /// <summary>
        /// Unlike the other LoadByPrimaryKey overloads, this one also takes a language argument.
        /// </summary>
        ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKeyValue, string language);
		ElementClassDictionaryEntry NewDictionaryEntry(Guid internalClassificationID);

		ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		ElementClassDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementClassDictionaryEntry elementClassDictionaryEntry);
		CoreErrorInfo Save(IList<ElementClassDictionaryEntry> elementClassDictionaryEntry);
	}
}
