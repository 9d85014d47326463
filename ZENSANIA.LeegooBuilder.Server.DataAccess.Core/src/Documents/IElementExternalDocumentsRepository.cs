/*
 * Contract for external documents attached to an element: load all of them, count them, pick the
 * one used as product image, and single-entry lookup and saving.
 */
using System;
using System.Collections.Generic;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface IElementExternalDocumentsRepository : IBaseRepository
    {
        ElementExternalDocuments Load(Guid internalElementID);
        //same as ProductImageMethod:
        ElementExternalDocument LoadExternalDocumentForProductImage(Guid internalElementID);
        /// <summary>
        /// Returns a plain count, so callers can check for documents without loading them.
        /// </summary>
        int CountExternalDocumentsForElement(Guid internalElementID);

		ElementExternalDocument LoadByPrimaryKey(Guid primaryKey);
		ElementExternalDocument LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ElementExternalDocument elementExternalDocument);
		CoreErrorInfo Save(IList<ElementExternalDocument> elementExternalDocument);
	}
}
