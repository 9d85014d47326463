/*
 * Contract for element documents: loads by element, language and document type, raw file data by
 * Guid, lookups of Stamm and reference long texts per proposal, and translation-manager queries
 * bounded by maxRows.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface IElementDocumentsRepository : IBaseRepository
    {
        ElementDocuments LoadAll();
        ElementDocuments Load(Guid ElementID, string Language);
        ElementDocuments Load(Guid ElementID, string Language, int DocumentType);

        ElementDocuments LazyLoad(Guid elementID, string language);
        /// <summary>
        /// Returns only the raw bytes, without the document objects the Load methods give.
        /// </summary>
        Byte[] GetFileData(Guid stammTextID);

        /// <summary>
        /// Both long-text lookups take a proposal and two languages and return string keys mapped
        /// to Guids, kept sorted by key.
        /// </summary>
        SortedDictionary<string, Guid> GetExistingStammLongtext(Guid internalProposalID, string firstLanguage, string secondLanguage);
        SortedDictionary<string, Guid> GetExistingReferenceLongtext(Guid internalProposalID, string firstLanguage, string secondLanguage);
        /// <summary>
        /// Addressed by catalog id, text element type and language rather than by Guid.
        /// </summary>
        byte[] GetUnformattedTextPreserve(string catalogId, int textElementType, string textLanguage);
        // Please use this one, if you've to consider the languages
        ElementDocuments LoadElementDocumentForTranslationManager(string sourceLanguage, string targetLanguage, string groupCharacteristics, int documentType, int maxRows);
        /// <summary>
        /// Adds a textStatus filter to the overload above.
        /// </summary>
        ElementDocuments LoadElementDocumentForTranslationManager(string sourceLanguage, string targetLanguage, string groupCharacteristics, int documentType, int textStatus, int maxRows);


		ElementDocumentItem LoadByPrimaryKey(Guid primaryKey);
		ElementDocumentItem LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementDocumentItem elementDocumentItem);
		CoreErrorInfo Save(IList<ElementDocumentItem> elementDocumentItem);
	}
}
