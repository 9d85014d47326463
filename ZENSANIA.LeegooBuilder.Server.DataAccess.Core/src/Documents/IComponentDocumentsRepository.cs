/*
 * Contract for component documents: loads filtered by component, language and document type, a
 * lazy load variant, per-proposal file data held as a string-to-bytes dictionary, and lookups of
 * existing Konfig long texts.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface IComponentDocumentsRepository : IBaseRepository
    {
        ComponentDocuments Load(Guid ComponentID, string Language);
        ComponentDocuments Load(Guid ComponentID, string Language, int DocumentType);
        ComponentDocuments Load(Guid componentId);
        /// <summary>
        /// Takes the same string-to-bytes shape that LoadAllFileDataInDictionary returns, so data
        /// loaded for a proposal can be handed back in that form.
        /// </summary>
        void SaveAllFileDataFromDictionary(Dictionary<string, Byte[]> resultDictionary);

        Dictionary<string, byte[]> LoadAllFileDataInDictionary(
            Guid internalProposalID);

        ComponentDocuments LazyLoad(Guid ComponentID, string Language);

        SortedDictionary<string, Guid> GetExistingKonfigLongtext(Guid internalProposalID, string firstLanguage, string secondLanguage);

        SortedDictionary<string, string> GetAnyExistingKonfigLongtext(Guid internalProposalID);

		ComponentDocument LoadByPrimaryKey(Guid primaryKey);
		ComponentDocument LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ComponentDocument componentDocument);
		CoreErrorInfo Save(IList<ComponentDocument> componentDocument);
	}
}
