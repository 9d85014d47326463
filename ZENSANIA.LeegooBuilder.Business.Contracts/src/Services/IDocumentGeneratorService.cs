/*
 * Declares the WCF service contract for server-side document work. It lists the field and
 * attribute names that templates can use. It loads, saves and deletes proposal, project, component
 * and element documents. It manages text modules, repetition areas and template sets, and it
 * generates documents from a proposal. Every method carries OperationContract, so each one is a
 * separate remote call whose arguments and results are serialized, including the out and ref
 * values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.ServiceModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    [ServiceContract]
    public interface IDocumentGeneratorService
    {
        [OperationContract]
        IDictionary<string, string> GetDocuQueryConditionFields();

        [OperationContract]
        IDictionary<string, string> GetDocuSubstituteFields();

        [OperationContract]
        IDictionary<string, string> GetRepetitionAreaFields();

        [OperationContract]
        IEnumerable<string> GetAttributGroupList(string language);

        [OperationContract]
        IDictionary<string, DocumentAttributeHelperClass> GetGlobalAttributList(string language);

        [OperationContract]
        GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList);

        [OperationContract]
        IDictionary<string, DocumentAttributeHelperClass> GetLocalAttributList(string language);

        /// <summary>
        /// The long text goes in and comes out as a raw byte array. The proposal, the configuration
        /// tree item, the language and the sys codes are passed alongside it in the same request.
        /// </summary>
        [OperationContract]
        byte[] SubstituteLongtext(IClientCommunicationService Client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext,
            string language, SysCodes sysCodes);

        [OperationContract]
        IDictionary<string, string> GetDocuAttributeProperties();

        [OperationContract]
        TextModuleInfo GetDocumentTemplates(string language);

        [OperationContract]
        TextModulItem GetTextModulItem(Guid textModulID);

        [OperationContract]
        ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string language, bool withExternal);

        [OperationContract]
        ProposalDocument GetProposalDocument(Guid proposalTextID);

        [OperationContract]
        ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language);

        [OperationContract]
        ProjectDocument GetProjectDocument(Guid projectTextID);

        /// <summary>
        /// Both delete calls take an IServerValidator together with the document. They report the
        /// outcome only as a bool.
        /// </summary>
        [OperationContract]
        bool DeleteProposalDocument(IServerValidator serverValidator, ProposalDocument proposalDocument);

        [OperationContract]
        bool DeleteProjectDocument(IServerValidator serverValidator, ProjectDocument projectDocument);

        [OperationContract]
        bool SaveProposalDocument(ProposalDocument proposalDocument);

        /// <summary>
        /// WCF carries an out parameter back in the reply message, so the caller gets both the bool
        /// and errorMessage from this one call.
        /// </summary>
        [OperationContract]
        bool SaveRepetitionAreaDocument(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        /// <summary>
        /// The ref item is sent with the request, and its possibly changed state comes back in the
        /// reply next to the returned string.
        /// </summary>
        [OperationContract]
        string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem);

        [OperationContract]
        TextRepetitionAreas LoadAllRepetitionAreaTemplates();

        /// <summary>
        /// This overload narrows the headers by company and business field as well as language.
        /// GetAllDGTemplateHeaders filters by language alone.
        /// </summary>
        [OperationContract]
        IEnumerable<DocumentSetTreeListHelperClass> GetDGTemplateHeaders(string language, Guid companyID, int businessField);

        [OperationContract]
        IEnumerable<DocumentSetTreeListHelperClass> GetAllDGTemplateHeaders(string language);

        [OperationContract]
        byte[] LoadDocumentTemplate(Guid textModuleID, string language);

        [OperationContract]
        bool SaveTextModuleItem(TextModulItem textModulItem, out string errorMessage);

        [OperationContract]
        bool DeleteTextModuleItem(TextModulItemInfo textModulItem, out string errorMessage);

        [OperationContract]
        bool DeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        /// <summary>
        /// documentBinaryStreamType and ofDetailShowDocmentGeneratorMessages are plain ints, so any
        /// meaning they carry is set by the implementation. errorMessage returns in the same reply
        /// as the bytes.
        /// </summary>
        [OperationContract]
        byte[] GenerateServerDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem,
            string textModulItemDescription, Guid textModulItemTextModuleID, string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages,
            string cultureProfile, out string errorMessage, int documentBinaryStreamType);

        /// <summary>
        /// Unlike GenerateServerDocument, this call takes no text module description or id. It
        /// returns a DocumentGeneratingResultClass rather than a byte array.
        /// </summary>
        [OperationContract]
        DocumentGeneratingResultClass GenerateServerSetDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem,
            string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages, string cultureSetProfile, out string errorMessage,
             int documentBinaryStreamType);

        [OperationContract]
        IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage);

        [OperationContract]
        ObservableCollection<TextMessage> GetTextControlMessages();

        #region Konfigurationsdokumente

        /// <summary>
        /// The configuration document reads take textElementType as a plain int and a single
        /// language, so each call covers one language.
        /// </summary>
        [OperationContract]
        ElementDocuments GetReferenceElementDocumentsForOneLanguage(ConfigurationItem configItem, int textElementType, string firstLanguage);

        [OperationContract]
        ComponentDocuments GetComponentDocumentsForOneLanguage(ConfigurationItem configItem, int textElementType, string firstLanguage);

        [OperationContract]
        ElementDocuments GetElementDocumentsForOneLanguage(Element element, int textElementType, string firstLanguage);

        [OperationContract]
        bool SaveCurrentComponentDocument(ComponentDocument componentDocument);

        [OperationContract]
        bool SaveCurrentElementDocument(ElementDocumentItem elementDocumentItem);

        [OperationContract]
        ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string firstLanguage);

        [OperationContract]
        ElementDocumentItem GetElementDocument(Guid elementID, int textElementType, string firstLanguage);

        [OperationContract]
        bool DeleteComponentDocument(ComponentDocument componentDocument);

        [OperationContract]
        bool DeleteElementDocument(ElementDocumentItem elementDocumentItem);

        #endregion
        /// <summary>
        /// Returns a byte array for the document keyed by KONFIG_TEXTBELEG_ID.
        /// </summary>
        [OperationContract]
        byte[] GetProposalDocumentAsPDF(Guid KONFIG_TEXTBELEG_ID);


        /// <summary>
        /// The matrix travels as a DataTable. SaveTemplateSetMatrix takes the same type back with a
        /// set id, so a table read here can be edited and sent back.
        /// </summary>
        [OperationContract]
        DataTable GetTemplateSetMatrix(Guid setId);

        /// <summary>
        /// Unlike most saves in this contract, the matrix and header saves report through a
        /// CoreErrorInfo instead of a bool.
        /// </summary>
        [OperationContract]
        CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid set);

        [OperationContract]
        CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem);

        [OperationContract]
        bool SaveProjectDocument(ProjectDocument projectDocument);
    }
}
