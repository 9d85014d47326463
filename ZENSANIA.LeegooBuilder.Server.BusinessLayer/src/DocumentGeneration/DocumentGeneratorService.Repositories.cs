/*
 * Thin wrappers that resolve repositories from the identity service to load, save or delete text
 * modules, repetition areas and documents. Repository errors become a bool and a message through
 * Succeeded, except in SaveProjectDocument, which throws.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// The members that save, delete or load text modules, repetition areas and documents straight through their repositories;
    /// a delete marks the item deleted and saves it, as the document data access does.
    /// </summary>
    public partial class DocumentGeneratorService
    {
        /// <summary>
        /// Each call resolves the repository again through the identity service.
        /// </summary>
        private T Repository<T>() => _documentsDataAccess.IdentityService.Repository<T>();

        /// <summary>
        /// A null error means success with an empty message; otherwise the error text is passed out
        /// and the result is false.
        /// </summary>
        private static bool Succeeded(CoreErrorInfo error, out string errorMessage)
        {
            errorMessage = error?.Message ?? string.Empty;
            return error == null;
        }

        public TextModuleInfo GetDocumentTemplates(string language) => Repository<ITextModuleRepository>().LoadByLanguageZensaniaExtensionWithoutFileData(language);

        public byte[] LoadDocumentTemplate(Guid textModuleID, string language) => Repository<ITextModuleRepository>().LoadByPrimaryKey(textModuleID)?.FileData;

        public bool SaveTextModuleItem(TextModulItem textModulItem, out string errorMessage) =>
            Succeeded(Repository<ITextModuleRepository>().Save(textModulItem), out errorMessage);

        public bool DeleteTextModuleItem(TextModulItemInfo textModulItem, out string errorMessage)
        {
            var item = Repository<ITextModuleRepository>().LoadByPrimaryKey(textModulItem.TextModuleID);
            // A text module that no longer exists counts as deleted: the result is true with an
            // empty message.
            if (item == null)
                return Succeeded(null, out errorMessage);
            // Deletion is a save of the item marked as deleted, not a separate delete call.
            item.MarkAsDeleted();
            return Succeeded(Repository<ITextModuleRepository>().Save(item), out errorMessage);
        }

        public bool DeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
        {
            textRepetitionAreaItem.MarkAsDeleted();
            return Succeeded(Repository<ITextRepetitionAreasRepository>().Save(textRepetitionAreaItem), out errorMessage);
        }

        /// <summary>
        /// The data access error is discarded; callers get only the success flag.
        /// </summary>
        public bool SaveCurrentComponentDocument(ComponentDocument componentDocument) => _documentsDataAccess.SaveComponentDocument(componentDocument, out _);

        public bool SaveCurrentElementDocument(ElementDocumentItem elementDocumentItem) => _documentsDataAccess.SaveElementDocument(elementDocumentItem, out _);

        public ProjectDocument SaveProjectDocument(ProjectDocument projectDocument)
        {
            // Throws on a repository error; on success it returns the same instance that was
            // passed in.
            var error = Repository<IProjectDocumentsRepository>().SaveProjectDocument(projectDocument);
            if (error != null)
                throw new InvalidOperationException(error.Message);
            return projectDocument;
        }
    }
}
