/*
 * Declares the data operations that document generation needs: loading long texts and templates
 * into a ServerTextControl, reading and saving text modules, repetition areas, template sets and
 * proposal, project, element and component documents, and listing attributes for substitution.
 * Many loaders take a ServerTextControl and a position to write into, report success as a bool,
 * and carry a TimeSpan by ref. Save and delete methods report problems either as a returned
 * CoreErrorInfo or as an out CoreErrorInfo next to a bool.
 */
#region using-directives
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System.Collections.Generic;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts
{
    public interface IDocumentsDataAccess
    {
        #region Public functions

        /// <summary>
        /// The three Load...LongtextForComponent methods share one shape: client service, proposal,
        /// configuration item, text element type and language select the text, the
        /// ServerTextControl and nPos give where it goes, and the bool tells whether it was loaded.
        /// </summary>
        bool LoadReferenceLongtextForComponent(IClientCommunicationService Client, Proposal proposal, ConfigurationItem configItem,
            int textElementType, string textLanguage, TXTextControl.ServerTextControl xtx, int nPos, ref System.TimeSpan textControlTimeSpan);

        bool LoadSpecializedLongtextForComponent(IClientCommunicationService Client, Proposal proposal,
            ConfigurationItem configItem, int textElementType, string textLanguage, ServerTextControl xtx, int nPos, ref System.TimeSpan textControlTimeSpan);

        bool LoadElementLongtextForComponent(IClientCommunicationService Client, Proposal proposal, ConfigurationItem configItem,
            int textElementType, string textLanguage, ServerTextControl tx, int nPos, ref System.TimeSpan textControlTimeSpan);

        /// <summary>
        /// Unlike the loaders above, this takes the long text as raw bytes plus a HeaderFooter
        /// target, and returns nothing.
        /// </summary>
        void LoadLongTextAndDeleteLastCF(IClientCommunicationService Client, ServerTextControl tx, byte[] binaryText, string SourceObject, HeaderFooter headerFooter, ref System.TimeSpan textControlTimeSpan);

        void LoadTemplate(ServerTextControl tx, System.Guid templateId, string language, ref System.TimeSpan textControlTimeSpan);

        /// <summary>
        /// The item is passed by ref, so an implementation can replace the caller's
        /// TextRepetitionAreaItem as well as return a string.
        /// </summary>
        string LoadRepetitionAreaTemplate(string repAreaDescription,
            ref TextRepetitionAreaItem textRepetitionAreaItem);

        TextRepetitionAreas LoadAllRepetitionAreaTemplates();

        TextModuleInfo GetTemplates(string language);

        /// <summary>
        /// Method to get the TextModulItem from the Database, Method needs the TypeID required
        /// </summary>
        /// <param name="textModulID">The text modul ID.</param>
        /// <returns></returns>
        TextModulItem GetTextModulItem(System.Guid textModulID);

        /// <summary>
        /// Counterpart of GetTemplateSetMatrix: the matrix read for a set id is the shape passed
        /// back here with the same id.
        /// </summary>
        CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, System.Guid setId);      

        ProposalDocumentsInfo GetProposalDocumentsInfo(System.Guid internalProposalID, string language, bool withExternal);

        ProposalDocument GetProposalDocument(System.Guid proposalTextID);

        ProjectDocuments GetProjectDocuments(System.Guid internalProjectID, string language);

        ProjectDocument GetProjectDocument(System.Guid projectTextID);

        IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeaders(string language);

        IEnumerable<DocumentSetTreeListHelperClass> GetDgTemplateHeaders(string language, System.Guid companyId, int businessField);

        /// <summary>
        /// Returns nothing, so any loaded set must be held by the implementing object rather than
        /// handed back.
        /// </summary>
        void LoadTemplateSet(System.Guid templateSetHeader);

        /// <summary>
        /// The four LoadAll... methods return nothing; they work on the repetition area item or
        /// proposal passed in, or on state the implementation holds.
        /// </summary>
        void LoadAllLongtextFromOneRepitionArea(TextRepetitionAreaItem textRepetitionAreaItem, Proposal proposal, int textElementType, string textLanguage);

        void LoadAllLongtextForDocument(Proposal proposal, string textLanguage);

        void LoadAllSpecializedLongtextFromOneRepitionArea(TextRepetitionAreaItem textRepetitionAreaItem, Proposal proposal, int textElementType, string textLanguage);

        void LoadAllSpecializedLongtextForDocument(Proposal proposal, string textLanguage);

        /// <summary>
        /// These three saves return a CoreErrorInfo instead of throwing or returning a bool.
        /// </summary>
        CoreErrorInfo SaveProposalDocument(ProposalDocument proposalDocument);

        CoreErrorInfo SaveRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem);

        CoreErrorInfo SaveTextModulItem(TextModulItem textModulItem);

        string LoadElementForCatalogId(string catalogId);

        bool CheckLongtextForElement(ConfigurationItem configurationItem, int textElementType, string textLanguage);

        /// <summary>
        /// The three existing... methods return a SortedDictionary, so callers enumerate the string
        /// keys in sorted order; each takes a proposal and two languages.
        /// </summary>
        System.Collections.Generic.SortedDictionary<string, System.Guid> existingStammLongtext(Proposal proposal, string firstLanguage, string secondLanguage);

        System.Collections.Generic.SortedDictionary<string, System.Guid> existingKonfigLongtext(Proposal proposal, string firstLanguage, string secondLanguage);

        System.Collections.Generic.SortedDictionary<string, System.Guid> existingReferenceLongtext(Proposal proposal, string firstLanguage, string secondLanguage);

        /// <summary>
        /// Returns plain text as a string for a catalog id, while LoadFormatedTextPreserve below
        /// writes formatted text into a ServerTextControl at nPos, into the given HeaderFooter, and
        /// reports success as a bool.
        /// </summary>
        string LoadUnformatedTextPreserve(string catalogId, int textElementType, string textLanguage, ref System.TimeSpan textControlTimeSpan);

        bool LoadFormatedTextPreserve(IClientCommunicationService Client, ServerTextControl tx, System.Guid stammBaseId, int textElementType, string textLanguage, int nPos, HeaderFooter headerFooter, ref System.TimeSpan textControlTimeSpan);

        ElementDocuments GetElementDocuments(Element element, int textElementType, string textLanguage);

        ComponentDocuments GetComponentDocuments(ConfigurationItem configItem, int textElementType, string textLanguage);

        ComponentDocument GetComponentDocument(System.Guid componentID, int textElementType, string textLanguage);

        ElementDocumentItem GetElementDocument(System.Guid elementID, int textElementType, string textLanguage);

        /// <summary>
        /// For these save and delete methods the out CoreErrorInfo must be assigned by every
        /// implementation on each normal return, so callers can read it whatever the bool says.
        /// </summary>
        bool SaveComponentDocument(ComponentDocument componentDocument, out CoreErrorInfo coreErrorInfo);

        bool SaveElementDocument(ElementDocumentItem elementDocumentItem, out CoreErrorInfo coreErrorInfo);

        bool DeleteComponentDocument(ComponentDocument componentDocument, out CoreErrorInfo coreErrorInfo);

        bool DeleteElementDocument(ElementDocumentItem elementDocumentItem, out CoreErrorInfo coreErrorInfo);

        ElementDocuments GetReferenceLongText(ConfigurationItem configItem, int textElementType, string textLanguage);

        /// <summary>
        /// Returns the document with the given id as PDF bytes; the TimeSpan is ref like the
        /// loaders'.
        /// </summary>
        byte[] GetProposalDocumentAsPDF(System.Guid KONFIG_TEXTBELEG_ID, ref System.TimeSpan textControlTimeSpan);

        System.Collections.Generic.IDictionary<string, string> GetRepetitionAreaSubstituteList();

        System.Collections.Generic.IEnumerable<string> GetAttributGroupList(string language);

        System.Collections.Generic.IDictionary<string, DocumentAttributeHelperClass> GetGlobalAttributList(string language);

        System.Collections.Generic.IDictionary<string, DocumentAttributeHelperClass> GetLocalAttributList(string language);

        /// <summary>
        /// Takes a List of component IDs and returns one GlobalAttributes result for all of them.
        /// </summary>
        GlobalAttributes GetListOfGlobalAttributes(List<System.Guid> componentIDList);

        /// <summary>
        /// Takes the long text as bytes for one node of a configuration tree and returns bytes,
        /// with SysCodes and the language given for the substitution.
        /// </summary>
        byte[] SubstituteLongtext(IClientCommunicationService Client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext,
                                              string language, SysCodes sysCodes);

        System.Data.DataTable GetTemplateSetMatrix(System.Guid setId);

        CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem);
        #endregion
    }
}
