/*
 * Contract for element dictionary entries, loaded per element, per proposal in two languages, or
 * by description text, and saved one by one or in batches.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    public interface IElementDictionaryEntriesRepository : IBaseRepository
    {
        /// <summary>
        /// Takes the same element as LoadElementDictionaryEntries but returns nothing, so its
        /// effect can only show on the element itself.
        /// </summary>
        void LoadElementDictionaryToElement(REA.Element element);
		ElementDictionaryEntries LoadElementDictionaryEntries(REA.Element element);
        ElementDictionaryEntries LoadElementDictionaryEntriesFromProposal(Guid proposalGuid, string firstLanguage, string secondLanguage);
		ElementDictionaryEntry NewDictionaryEntry(Guid internalElementID);
		/// <summary>
		/// Looks entries up by description within a single language.
		/// </summary>
		ElementDictionaryEntries LoadElementDictionaryByDescription(string description, string language);

		ElementDictionaryEntry LoadByPrimaryKey(Guid primaryKey);
		ElementDictionaryEntry LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementDictionaryEntry elementDictionaryEntry);
		CoreErrorInfo Save(IList<ElementDictionaryEntry> elementDictionaryEntry);
	}
}
