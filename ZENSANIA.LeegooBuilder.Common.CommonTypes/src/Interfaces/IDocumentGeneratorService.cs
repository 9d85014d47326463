using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Interface for working with the database methods for the document generator
    /// </summary>
    public interface IDocumentGeneratorService
    {
        /// <summary>
        /// Builds a preview document from the given args; the Result wrapper carries either the
        /// preview result or the failure.
        /// </summary>
        Result<GeneratePreviewResult> GeneratePreview(GeneratePreviewArgs args);

        /// <summary>
        /// Asynchronous counterpart of GeneratePreview; takes the same args type, so both variants
        /// should produce the same result for the same input.
        /// </summary>
        Task<Result<GeneratePreviewResult>> GeneratePreviewAsync(GeneratePreviewArgs args);

        /// <summary>
        /// Generates a whole template set in one call, as opposed to GenerateTemplate, which
        /// handles a single template.
        /// </summary>
        Result<GenerateTemplateSetResult> GenerateTemplateSet(GenerateTemplateSetArgs args);

        /// <summary>
        /// Asynchronous counterpart of GenerateTemplateSet with identical args and result types.
        /// </summary>
        Task<Result<GenerateTemplateSetResult>> GenerateTemplateSetAsync(GenerateTemplateSetArgs args);

        /// <summary>
        /// Generates a single template; the result type differs from the set variant, so callers
        /// cannot use the two interchangeably.
        /// </summary>
        Result<GenerateTemplateResult> GenerateTemplate(GenerateTemplateArgs args);

        /// <summary>
        /// Asynchronous counterpart of GenerateTemplate with identical args and result types.
        /// </summary>
        Task<Result<GenerateTemplateResult>> GenerateTemplateAsync(GenerateTemplateArgs args);

        /// <summary>
        /// Regenerates an existing document; it returns only a plain Result with no payload, so
        /// callers must reload the document to see the output.
        /// </summary>
        Result RegenerateDocument(RegenerateDocumentArgs args);

        /// <summary>
        /// Asynchronous counterpart of RegenerateDocument; it likewise returns no payload.
        /// </summary>
        Task<Result> RegenerateDocumentAsync(RegenerateDocumentArgs args);

        /// <summary>
        /// Gets the document query condition fields.
        /// </summary>
        /// <returns>Dictionary which contains all the suported fields and their type</returns>
        IDictionary<string, string> GetDocuQueryConditionFields();

        /// <summary>
        /// Gets the document substitute fields.
        /// </summary>
        /// <returns>Dictionary with the document substitute fields</returns>
        IDictionary<string, string> GetDocuSubstituteFields();

        /// <summary>
        /// Gets the repetition area fields.
        /// </summary>
        /// <returns>Dictionary with the repetition area fields</returns>
        IDictionary<string, string> GetRepetitionAreaFields();

        /// <summary>
        /// Gets the list of attribut groups.
        /// </summary>
        /// <param name="language">The language.</param>
        IEnumerable<string> GetAttributGroupList(string language);

        /// <summary>
        /// Gets the list of all global attributes
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>Dictionary of AttributeInfo</returns>
        IDictionary<string, AttributeInfo> GetGlobalAttributList(string language);

        /// <summary>
        /// Gets the string attribute range from attribute
        /// </summary>
        /// <param name="configuratorName">Name of the configurator.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>String with all the ranges separated by comma</returns>
        string GetStringAttributeRangeFromAttribute(string configuratorName, string attributeName);

        /// <summary>
        /// Gets the list of attributes.
        /// </summary>
        /// <param name="componentIDList">The component gui list.</param>
        GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList);

        /// <summary>
        /// Gets the list of all local attributes
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>Dictionary of AttributeInfo</returns>
        IDictionary<string, AttributeInfo> GetLocalAttributList(string language);

        /// <summary>
        /// Method to substitute fields in a longtext
        /// </summary>
        /// <param name="proposal">Current proposal</param>
        /// <param name="configItem">Current configuration item</param>
        /// <param name="longtext">Longtext with fields to substitute</param>
        /// <param name="language">Target language</param>
        /// <param name="culture">Target culture</param>
        /// <param name="sysCodes"></param>
        /// <param name="keepControlChars">To implement ES-2308 we need to keep the control characters for preview only. In the document generation we still need to remove them</param>
        /// <returns>Longtext with substituted field</returns>
        byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string language, string culture, SysCodes sysCodes, bool keepControlChars = true);

        /// <summary>
        /// Method to substitute fields in a longtext
        /// </summary>
        /// <param name="proposal">Current proposal</param>
        /// <param name="configItem">Current configuration item</param>
        /// <param name="longtext">Longtext with fields to substitute</param>
        /// <param name="language">Target language</param>
        /// <param name="culture">Target culture</param>
        /// <returns>Longtext with substituted field</returns>
        byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string culture, string language);

        /// <summary>
        /// Gets the document attribute properties as dictionary.
        /// </summary>
        /// <returns>Dictionary with all document attribute properties</returns>
        IDictionary<string, string> GetDocuAttributeProperties();

        /// <summary>
        /// Gets the document templates.
        /// </summary>
        /// <param name="language">The language.</param>
        TextModuleInfo GetDocumentTemplates(string language);

        /// <summary>
        /// Gets all document templates.
        /// </summary>
        /// <returns>Document templates for all languages</returns>
        TextModuleInfo GetAllDocumentTemplates();

        /// <summary>
        /// Gets the text modul item.
        /// </summary>
        /// <param name="textModulID">The text modul ID.</param>
        TextModulItem GetTextModulItem(Guid textModulID);

        /// <summary>
        /// Gets the proposal documents info.
        /// </summary>
        /// <param name="internalProposalID">The internal proposal ID.</param>
        /// <param name="language">The language.</param>
        ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string language, bool withExternal);

        /// <summary>
        /// Gets the proposal documents info tree.
        /// </summary>
        /// <param name="internalProposalID">The internal proposal ID.</param>
        ProposalDocumentsTree GetProposalDocumentsInfoTree(Guid internalProposalID, string language, bool withExternal);


        /// <summary>
        /// Gets the proposal documents folder info tree.
        /// </summary>
        /// <param name="internalProposalID">The internal proposal ID.</param>
        /// <param name="language">The language.</param>
        ProposalDocumentsTree GetProposalDocumentsFolderInfoTree(Guid internalProposalID, string language);


        /// <summary>
        /// Saves the proposal documents info tree.
        /// </summary>
        /// <param name="proposalDocumentsTree">The proposal documents tree.</param>
        void SaveProposalDocumentsInfoTree(ProposalDocumentsTree proposalDocumentsTree);


        /// <summary>
        /// Saves the project documents info tree.
        /// </summary>
        /// <param name="projectDocumentsTree">The project documents tree.</param>
        void SaveProjectDocumentsInfoTree(ProjectDocumentsTree projectDocumentsTree);


        /// <summary>
        /// Gets the project documents info tree.
        /// </summary>
        /// <param name="internalProjectID">The internal project ID.</param>
        /// <param name="language">The language.</param>
        ProjectDocumentsTree GetProjectDocumentsInfoTree(Guid internalProjectID, string language);


        /// <summary>
        /// Gets the proposal document.
        /// </summary>
        /// <param name="proposalTextID">The proposal text ID.</param>
        ProposalDocument GetProposalDocument(Guid proposalTextID);

        /// <summary>
        /// Gets the project documents.
        /// </summary>
        /// <param name="internalProjectID">The internal project ID.</param>
        /// <param name="language">The language.</param>
        /// <returns>ProjectsTexts with all project texts for the given project.</returns>
        ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language);


        /// <summary>
        /// Gets the project document.
        /// </summary>
        /// <param name="projectTextID">The project text ID.</param>
        ProjectDocument GetProjectDocument(Guid projectTextID);

        /// <summary>
        /// Deletes the proposal document.
        /// </summary>
        /// <param name="proposalDocument">The proposal document.</param>
        bool DeleteProposalDocument(ProposalDocument proposalDocument);


        /// <summary>
        /// Deletes the project document.
        /// </summary>
        /// <param name="projectDocument">The project document.</param>
        bool DeleteProjectDocument(ProjectDocument projectDocument);

        /// <summary>
        /// Saves the proposal document.
        /// </summary>
        /// <param name="proposalDocument">The proposal document.</param>
        ProposalDocument SaveProposalDocument(ProposalDocument proposalDocument);

        /// <summary>
        /// Saves the repetition area document.
        /// </summary>
        /// <param name="textRepetitionAreaItem">The text repetition area item.</param>
        /// <param name="errorMessage">The error message.</param>
        bool SaveRepetitionAreaDocument(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        /// <summary>
        /// Gets Document by given search criterias
        /// </summary>
        /// <param name="getDocumentParameters">The search criterias.</param>
        DocumentInfo GetDocument(GetDocumentParameters getDocumentParameters);

        /// <summary>
        /// Add or update a Document in the Database
        /// </summary>
        /// <param name="documentInfo"></param>
        Guid AddOrUpdateDocument(DocumentInfo documentInfo);

        /// <summary>
        /// Gets the repetition Area Template
        /// </summary>
        /// <param name="repAreaDescription">Repetition Area Description</param>
        /// <param name="textRepetitionAreaItem">Current repetition area item</param>
        /// <returns>Text of repetition templates</returns>
        string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem);

        /// <summary>
        /// Gets the all Repetition Area Template
        /// </summary>
        /// <returns>Text of repetition templates</returns>
        TextRepetitionAreas LoadAllRepetitionAreaTemplates();

        /// <summary>
        /// Gets the DGTemplateTextModules
        /// </summary>
        /// <param name="language">current language</param>
        /// <param name="companyID">current companyID</param>
        /// <param name="businessField">current businessField</param>
        IEnumerable<DocumentSetTreeListHelperClass> GetDGTemplateHeaders(string language, Guid companyID, int businessField);

        /// <summary>
        /// Gets the DGTemplateTextModules
        /// </summary>
        /// <param name="language">current language</param>
        IEnumerable<DocumentSetTreeListHelperClass> GetAllDGTemplateHeaders(string language);

        /// <summary>
        /// Gets the DGTemplateTextModules in all languages, ignoring locked document templates.
        /// </summary>
        IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate();

        /// <summary>
        /// Loads the entities from TemplateSetTemplates
        /// </summary>
        /// <param name="templateSetHeaderID">GUID of the TemplateSetHeader</param>
        IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetAsDocumentSetTreeListHelperClass(Guid templateSetHeaderID);

        /// <summary>
        /// Loads DGTemplateTextModuls
        /// </summary>
        /// <param name="textModuleID">Guid of textModule</param>
        /// <param name="language">Language</param>
        byte[] LoadDocumentTemplate(Guid textModuleID, string language);

        /// <summary>
        /// Saves the text modul item.
        /// </summary>
        /// <param name="textModulItem">The text modul item.</param>
        /// <param name="errorMessage">The error message.</param>
        bool SaveTextModuleItem(TextModulItem textModulItem, out string errorMessage);


        /// <summary>
        /// Deletes the document text modul item.
        /// </summary>
        /// <param name="textModulItem">The text modul item.</param>
        /// <param name="errorMessage">The error message.</param>
        bool DeleteTextModuleItem(TextModulItemInfo textModulItem, out string errorMessage);

        /// <summary>
        /// Deletes the document repetition text modul item.
        /// </summary>
        /// <param name="textRepetitionAreaItem">The text repetition area item.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>is successfull?</returns>
        bool DeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);

        /// <summary>
        /// Generates the server template.
        /// </summary>
        /// <param name="currentProposal">The current proposal.</param>
        /// <param name="templateSetItem">The template set item.</param>
        /// <param name="textModulItemDescription">The text modul item description.</param>
        /// <param name="textModulItemTextModuleID">The text modul item text module ID.</param>
        /// <param name="firstLanguage">The first language.</param>
        /// <param name="secondLanguage">The second language.</param>
        /// <param name="errorMessage">The error message.</param>
        byte[] GenerateServerDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem, string textModulItemDescription, Guid textModulItemTextModuleID, string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages, string cultureProfile, out string errorMessage, int documentBinaryStreamType, ConfigurationItem previewConfigItem, LbWebIdentity webIdentity = null);

        /// <summary>
        /// Generates the server set template.
        /// </summary>
        /// <param name="currentProposal">The current proposal.</param>
        /// <param name="templateSetItem">The template set item.</param>
        /// <param name="firstLanguage">The first language.</param>
        /// <param name="secondLanguage">The second language.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="printFormat"></param>
        DocumentGeneratingResultClass GenerateServerSetDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem, string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages, string cultureSetProfile, out string errorMessage, int documentBinaryStreamType, string printFormat, LbWebIdentity webIdentity = null, DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null);

        /// <summary>
        /// Solves the repetition area query conditions.
        /// </summary>
        /// <param name="queryCondition">The query condition.</param>
        /// <param name="errorMessage">The error message.</param>
        IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage);

        /// <summary>
        /// Gets the reference element documents for one language.
        /// </summary>
        /// <param name="configItem">The config item.</param>
        /// <param name="firstLanguage">The first language.</param>
        /// <returns>ReferenceElementDocuments for a specific configuration item in one language</returns>
        ElementDocuments GetReferenceElementDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage);

        /// <summary>
        /// Gets the reference element byte array from reference long text.
        /// </summary>
        /// <param name="configItem">The config item.</param>
        /// <param name="textLanguage">The text language.</param>
        /// <param name="textElementType">Type of the text element.</param>
        /// <returns>Reference longtext with the specified textElementType and language as byte array</returns>
        byte[] GetByteArrayFromReferenceLongText(ConfigurationItem configItem, string textLanguage, int textElementType);

        /// <summary>
        /// Applies all tracked changes.
        /// </summary>
        /// <param name="internalProposalID">The internal proposal ID.</param>
        void ApplyAllTrackedChanges(Guid internalProposalID);

        /// <summary>
        /// Gets the reference documents for one language.
        /// </summary>
        /// <param name="configItem">The config item.</param>
        /// <param name="firstLanguage">The first language.</param>
        /// <returns>ReferenceDocuments for a specific configuration item in one language</returns>
        ComponentDocuments GetComponentDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage);

        /// <summary>
        /// Gets the actual documents for one language.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="firstLanguage">The first language.</param>
        /// <returns>ActualDocuments for a specific element in one language</returns>
        ElementDocuments GetElementDocumentsForOneLanguage(Element element, string firstLanguage);

        /// <summary>
        /// Saves the current reference document.
        /// </summary>
        /// <param name="componentDocument">The actual document.</param>
        bool SaveCurrentComponentDocument(ComponentDocument componentDocument);

        /// <summary>
        /// Saves the current document.
        /// </summary>
        /// <param name="elementDocumentItem">The element document item.</param>
        bool SaveCurrentElementDocument(ElementDocumentItem elementDocumentItem);

        /// <summary>
        /// Gets the reference element
        /// </summary>
        /// <param name="componentID">The component ID.</param>
        /// <param name="textElementType">The text element ID if it is available or null.</param>
        /// <param name="firstLanguage">The first language.</param>
        ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string firstLanguage);

        /// <summary>
        /// Gets an element
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="textElementType">Type of the element.</param>
        /// <param name="firstLanguage">The first language.</param>
        ElementDocumentItem GetElementDocument(Guid elementID, int textElementType, string firstLanguage);

        /// <summary>
        /// Deletes the specified reference document.
        /// </summary>
        /// <param name="componentDocument">The reference document.</param>
        bool DeleteComponentDocument(ComponentDocument componentDocument);

        /// <summary>
        /// Deletes the specified actual document.
        /// </summary>
        /// <param name="elementDocumentItem">The actual document.</param>
        bool DeleteElementDocument(ElementDocumentItem elementDocumentItem);

        /// <summary>
        /// Gets some proposal documents from one proposal.
        /// </summary>
        /// <param name="KONFIG_TEXTBELEG_ID">The proposal document ID.</param>
        /// <returns>The specified ProposalDocuments</returns>
        byte[] GetProposalDocumentAsPDF(Guid KONFIG_TEXTBELEG_ID);

        /// <summary>
        /// Gets the template set matrix.
        /// </summary>
        /// <param name="setId">The set ID.</param>
        /// <param name="language">The language.</param>
        DataTable GetTemplateSetMatrix(Guid setId, string language);

        /// <summary>
        /// Saves the template set matrix.
        /// </summary>
        /// <param name="matrix">The matrix.</param>
        /// <param name="set">The set.</param>
        CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid set);


        /// <summary>
        /// Saves a document template header
        /// </summary>
        /// <param name="saveItem"></param>
        CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem);

        /// <summary>
        /// Saves the project document.
        /// </summary>
        /// <param name="projectDocument">The project document.</param>
        ProjectDocument SaveProjectDocument(ProjectDocument projectDocument);

        /// <summary>
        /// Gets the template set header.
        /// </summary>
        /// <returns>TemplateSetHeaders containing all existing header objects</returns>
        TemplateSetHeaders GetTemplateSetHeader();


        /// <summary>
        /// Gets the text module.
        /// </summary>
        /// <returns>TextModules containing all document templates of one specific, one model group ore one main model group.</returns>
        TextModule GetTextModule();

        /// <summary>
        /// Loads the normal dot.
        /// </summary>
        TextModule LoadNormalDot();

        /// <summary>
        /// Sets the long text info.
        /// </summary>
        /// <param name="longtextInformationParameterClass">The longtext information parameter class.</param>
        bool SetLongTextInfo(LongtextInformationParameterClass longtextInformationParameterClass);

        /// <summary>
        /// Sets the or create standard folder.
        /// </summary>
        /// <param name="proposalID">The proposal ID.</param>
        /// <param name="language">The language.</param>
        /// <param name="currentUserID">The current user ID.</param>
        Guid? SetOrCreateStandardFolder(Guid proposalID, string language, Guid currentUserID);

        /// <summary>
        /// sreach for the documents generated openly after the last generation of a Set or document. Identify the the relevant configurations,
        /// positions and elements whitch were added afterwards.
        /// Identify the configurations, elements and positions the quantity has been changed for.
        /// </summary>
        /// <param name="internalProposalID">The internal proposal ID.</param>
        /// <param name="appendixTrackNumber">The appendix track number.</param>
        /// <returns>Dictionary Containing GUIDs as keys an given IDs and Specifications what happened to  these items  in the Value</returns>
        Dictionary<Guid, Enum> SearchForNewElementsAndChangedQuantity(Guid internalProposalID, int appendixTrackNumber);

        /// <summary>
        /// Builds a CrmDocument for the target object class name and id from a proposal document
        /// info, in the requested document format.
        /// </summary>
        CrmDocument ToCrmGatewayDocument(string targetObjectClassName, string targetObjectId, ProposalDocumentInfo documentInfo, CrmDocumentFormat dedicatedDocumentFormat);

        /// <summary>
        /// Raises the document-generated notification for a proposal document. The task control
        /// data may be null, because GenerateServerSetDocument defaults it to null.
        /// </summary>
        void FireOnDocumentGenerated(ProposalDocument proposalDocument, DocumentGeneratorTaskControlData documentGeneratorTaskControlData);

        /// <summary>
        /// Uses the same args and result types as IDocumentService.MergeProposalDocuments, whose
        /// args carry the proposal id and the merge type, global or appendix.
        /// </summary>
        Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args);
    }
}
