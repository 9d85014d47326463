/*
 * Serves document requests by passing each call to the collaborator that owns it. Most members
 * forward their arguments unchanged to DocumentsDataAccess and return its result as is. The
 * substitution and query field lists are built by the field list builder, merging and CRM
 * conversion go to the document service, and set generation goes to DocumentGenerator. Errors come
 * back in three shapes: SaveProposalDocument and ToCrmGatewayDocument throw,
 * SaveRepetitionAreaDocument returns a bool with a message, and the matrix and header saves return
 * the CoreErrorInfo untouched. The service keeps no per-call state of its own, but
 * GenerateServerSetDocument writes a static message setting that every caller shares.
 */
using System.Data;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Contracts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;
using IDocumentService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IDocumentService;
using ISysSettingsService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISysSettingsService;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// The document generator service: hands each call on to the document data access, the document service,
    /// the set generator and the substitution field lists.
    /// </summary>
    public partial class DocumentGeneratorService : IDocumentGeneratorService
    {
        /// <summary>
        /// Data access behind most pass-through members, from the attribute lists to the PDF export
        /// and the standard folder lookup.
        /// </summary>
        private readonly DocumentsDataAccess _documentsDataAccess;
        /// <summary>
        /// Engine that GenerateServerSetDocument hands a whole template set to.
        /// </summary>
        private readonly DocumentGenerator _documentGenerator;
        private readonly IDocumentService _documentService;
        private readonly ISysSettingsService _sysSettingsService;
        /// <summary>
        /// Only the shorter SubstituteLongtext overload reads it, to fetch the cached SysCodes for
        /// the requested language.
        /// </summary>
        private readonly ISysCodesService _sysCodesService;
        /// <summary>
        /// Receives the document-generated event raised by FireOnDocumentGenerated.
        /// </summary>
        private readonly IProgramEventService _programEventService;
        /// <summary>
        /// Builds the substitute, query condition and attribute property lists. The first two also
        /// receive _customDefinitionsContainer.
        /// </summary>
        private readonly ISubstitutionFieldListBuilder _substitutionFieldListBuilder;
        private readonly ICustomDefinitionsContainer _customDefinitionsContainer;
        private readonly DocumentCreatorRepository _documentCreatorRepository;
        private readonly TemplateProcessor _templateProcessor;
        private readonly ProposalLoader _proposalLoader;
        private readonly AsposeWordDocumentProcessor _asposeWordDocumentProcessor;
        private readonly DocumentNameGenerator _documentNameGenerator;
        private readonly IClientCommunicationService _client;
        private readonly IProposalService _proposalService;
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;

        /// <summary>
        /// Stores each injected dependency as given. None is checked for null here, so a missing
        /// one fails only when a member that uses it runs.
        /// </summary>
        public DocumentGeneratorService(DocumentsDataAccess documentsDataAccess, DocumentGenerator documentGenerator, IDocumentService documentService,
            ISysSettingsService sysSettingsService, ISysCodesService sysCodesService, IProgramEventService programEventService,
            ISubstitutionFieldListBuilder substitutionFieldListBuilder, ICustomDefinitionsContainer customDefinitionsContainer,
            DocumentCreatorRepository documentCreatorRepository, TemplateProcessor templateProcessor, ProposalLoader proposalLoader,
            AsposeWordDocumentProcessor asposeWordDocumentProcessor, DocumentNameGenerator documentNameGenerator,
            IClientCommunicationService client, IProposalService proposalService, ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax)
        {
            _documentCreatorRepository = documentCreatorRepository;
            _templateProcessor = templateProcessor;
            _proposalLoader = proposalLoader;
            _asposeWordDocumentProcessor = asposeWordDocumentProcessor;
            _documentNameGenerator = documentNameGenerator;
            _client = client;
            _proposalService = proposalService;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _documentsDataAccess = documentsDataAccess;
            _documentGenerator = documentGenerator;
            _documentService = documentService;
            _sysSettingsService = sysSettingsService;
            _sysCodesService = sysCodesService;
            _programEventService = programEventService;
            _substitutionFieldListBuilder = substitutionFieldListBuilder;
            _customDefinitionsContainer = customDefinitionsContainer;
        }

        /// <summary>
        /// This line and the members down to SearchForNewElementsAndChangedQuantity forward
        /// unchanged. Unknown IDs, empty lists and failures behave exactly as DocumentsDataAccess
        /// handles them.
        /// </summary>
        public IEnumerable<string> GetAttributGroupList(string language) => _documentsDataAccess.GetAttributGroupList(language);
        public IDictionary<string, AttributeInfo> GetGlobalAttributList(string language) => _documentsDataAccess.GetGlobalAttributList(language);
        public string GetStringAttributeRangeFromAttribute(string configuratorName, string attributeName) => _documentsDataAccess.GetStringAttributeRangeFromAttribute(configuratorName, attributeName);
        public GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList) => _documentsDataAccess.GetListOfGlobalAttributes(componentIDList);
        public IDictionary<string, AttributeInfo> GetLocalAttributList(string language) => _documentsDataAccess.GetLocalAttributList(language);
        public TextModulItem GetTextModulItem(Guid textModulID) => _documentsDataAccess.GetTextModulItem(textModulID);
        public ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string language, bool withExternal) => _documentsDataAccess.GetProposalDocumentsInfo(internalProposalID, language, withExternal);
        public ProposalDocumentsTree GetProposalDocumentsInfoTree(Guid internalProposalID, string language, bool withExternal) => _documentsDataAccess.GetProposalDocumentsInfoTree(internalProposalID, language, withExternal);
        public ProposalDocumentsTree GetProposalDocumentsFolderInfoTree(Guid internalProposalID, string language) => _documentsDataAccess.GetProposalDocumentsFolderInfoTree(internalProposalID, language);
        public void SaveProposalDocumentsInfoTree(ProposalDocumentsTree proposalDocumentsTree) => _documentsDataAccess.SaveProposalDocumentsInfoTree(proposalDocumentsTree);
        public void SaveProjectDocumentsInfoTree(ProjectDocumentsTree projectDocumentsTree) => _documentsDataAccess.SaveProjectDocumentsInfoTree(projectDocumentsTree);
        public ProjectDocumentsTree GetProjectDocumentsInfoTree(Guid internalProjectID, string language) => _documentsDataAccess.GetProjectDocumentsInfoTree(internalProjectID, language);
        public ProposalDocument GetProposalDocument(Guid proposalTextID) => _documentsDataAccess.GetProposalDocument(proposalTextID);
        public ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language) => _documentsDataAccess.GetProjectDocuments(internalProjectID, language);
        public ProjectDocument GetProjectDocument(Guid projectTextID) => _documentsDataAccess.GetProjectDocument(projectTextID);
        /// <summary>
        /// Turns a returned error into an InvalidOperationException that carries its message. On
        /// success it returns the same instance it was given, not a reloaded one.
        /// </summary>
        public ProposalDocument SaveProposalDocument(ProposalDocument proposalDocument)
        {
            var error = _documentsDataAccess.SaveProposalDocument(proposalDocument);
            if (error != null)
                throw new InvalidOperationException(error.Message);
            return proposalDocument;
        }
        /// <summary>
        /// The ref parameter is passed straight through, so whatever the data access assigns to it
        /// reaches the caller's variable.
        /// </summary>
        public string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem) => _documentsDataAccess.LoadRepetitionAreaTemplate(repAreaDescription, ref textRepetitionAreaItem);
        public TextRepetitionAreas LoadAllRepetitionAreaTemplates() => _documentsDataAccess.LoadAllRepetitionAreaTemplates();
        public IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate() => _documentsDataAccess.GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate();
        public IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetAsDocumentSetTreeListHelperClass(Guid templateSetHeaderID) => _documentsDataAccess.LoadTemplateSetAsDocumentSetTreeListHelperClass(templateSetHeaderID);
        public byte[] GetByteArrayFromReferenceLongText(ConfigurationItem configItem, string textLanguage, int textElementType) => _documentsDataAccess.GetByteArrayFromReferenceLongText(configItem, textLanguage, textElementType);
        public void ApplyAllTrackedChanges(Guid internalProposalID) => _documentsDataAccess.ApplyAllTrackedChanges(internalProposalID);
        public ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string firstLanguage) => _documentsDataAccess.GetComponentDocument(componentID, textElementType, firstLanguage);
        public ElementDocumentItem GetElementDocument(Guid elementID, int textElementType, string firstLanguage) => _documentsDataAccess.GetElementDocument(elementID, textElementType, firstLanguage);
        public DataTable GetTemplateSetMatrix(Guid setId, string language) => _documentsDataAccess.GetTemplateSetMatrix(setId, language);
        /// <summary>
        /// The CoreErrorInfo is returned unchecked. The caller must inspect it, because nothing is
        /// thrown here.
        /// </summary>
        public CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid set) => _documentsDataAccess.SaveTemplateSetMatrix(matrix, set);
        public CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem) => _documentsDataAccess.SaveDgTemplateHeader(saveItem);
        public TemplateSetHeaders GetTemplateSetHeader() => _documentsDataAccess.GetTemplateSetHeader();
        public TextModule GetTextModule() => _documentsDataAccess.GetTextModule();
        public TextModule LoadNormalDot() => _documentsDataAccess.LoadNormalDot();
        public bool SetLongTextInfo(LongtextInformationParameterClass longtextInformationParameterClass) => _documentsDataAccess.SetLongTextInfo(longtextInformationParameterClass);
        public Dictionary<Guid, Enum> SearchForNewElementsAndChangedQuantity(Guid internalProposalID, int appendixTrackNumber) => _documentsDataAccess.SearchForNewElementsAndChangedQuantity(internalProposalID, appendixTrackNumber);

        /// <summary>
        /// Builds the dictionary on every call and passes the custom definitions container to the
        /// builder. Nothing is cached in this service.
        /// </summary>
        public IDictionary<string, string> GetDocuSubstituteFields() => _substitutionFieldListBuilder.GenerateSubstituteFields(_customDefinitionsContainer);

        /// <summary>
        /// Unlike the other field lists, this one comes from the data access rather than from the
        /// field list builder.
        /// </summary>
        public IDictionary<string, string> GetRepetitionAreaFields() => _documentsDataAccess.GetRepetitionAreaSubstituteList();

        public IEnumerable<DocumentSetTreeListHelperClass> GetDGTemplateHeaders(string language, Guid companyID, int businessField) =>
            _documentsDataAccess.GetDgTemplateHeaders(language, companyID, businessField);

        public IEnumerable<DocumentSetTreeListHelperClass> GetAllDGTemplateHeaders(string language) => _documentsDataAccess.GetAllDgTemplateHeaders(language);

        public ComponentDocuments GetComponentDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage) =>
            _documentsDataAccess.GetComponentDocuments(configItem, firstLanguage);

        public ElementDocuments GetElementDocumentsForOneLanguage(Element element, string firstLanguage) => _documentsDataAccess.GetElementDocuments(element, firstLanguage);

        /// <summary>
        /// Returns true only when the data access reports no error. errorMessage is then empty, and
        /// it is also empty when an error has a null Message.
        /// </summary>
        public bool SaveRepetitionAreaDocument(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
        {
            var error = _documentsDataAccess.SaveRepetitionAreaItem(textRepetitionAreaItem);
            errorMessage = error?.Message ?? string.Empty;
            return error == null;
        }

        /// <summary>
        /// Like GetDocuSubstituteFields, the container is passed along and the list is rebuilt on
        /// each call.
        /// </summary>
        public IDictionary<string, string> GetDocuQueryConditionFields() => _substitutionFieldListBuilder.GenerateQueryConditionFields(_customDefinitionsContainer);

        /// <summary>
        /// Only attribute properties are built without the custom definitions container.
        /// </summary>
        public IDictionary<string, string> GetDocuAttributeProperties() => _substitutionFieldListBuilder.GenerateAttributeProperties();

        /// <summary>
        /// Forwards the caller's own SysCodes and keepControlChars flag, which defaults to true.
        /// The data access takes language before culture, and the arguments are reordered to match.
        /// </summary>
        public byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string language, string culture, SysCodes sysCodes, bool keepControlChars = true) =>
            _documentsDataAccess.SubstituteLongtext(proposal, configItem, longtext, language, culture, sysCodes, keepControlChars);

        /// <summary>
        /// This overload lists culture before language. It looks up SysCodes from the cache for the
        /// given language and leaves keepControlChars to the data access's own default.
        /// </summary>
        public byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string culture, string language) =>
            _documentsDataAccess.SubstituteLongtext(proposal, configItem, longtext, language, culture, _sysCodesService.GetSysCodesCache(language));

        /// <summary>
        /// A static helper that uses no instance state. Its out errorMessage goes straight back to
        /// the caller.
        /// </summary>
        public IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage) =>
            DocumentSolveQueryConditions.SolveRepetitionAreaQueryConditions(queryCondition, out errorMessage);

        /// <summary>
        /// The data access's out error is discarded, so callers see only the success flag.
        /// </summary>
        public bool DeleteComponentDocument(ComponentDocument componentDocument) => _documentsDataAccess.DeleteComponentDocument(componentDocument, out _);

        public bool DeleteElementDocument(ElementDocumentItem elementDocumentItem) => _documentsDataAccess.DeleteElementDocument(elementDocumentItem, out _);

        /// <summary>
        /// The timing counter starts at zero. Whatever elapsed time the data access accumulates in
        /// it is dropped once the PDF bytes return.
        /// </summary>
        public byte[] GetProposalDocumentAsPDF(Guid KONFIG_TEXTBELEG_ID)
        {
            var textControlTimeSpan = TimeSpan.Zero;
            return _documentsDataAccess.GetProposalDocumentAsPDF(KONFIG_TEXTBELEG_ID, ref textControlTimeSpan);
        }

        /// <summary>
        /// Passes the settings service along so the data access can read system settings while
        /// choosing or creating the folder.
        /// </summary>
        public Guid? SetOrCreateStandardFolder(Guid proposalID, string language, Guid currentUserID) =>
            _documentsDataAccess.SetOrCreateStandardFolder(_sysSettingsService, proposalID, language, currentUserID);

        /// <summary>
        /// A null error from the repository counts as success. The same rule holds for
        /// DeleteProjectDocument below.
        /// </summary>
        public bool DeleteProposalDocument(ProposalDocument proposalDocument) => Repository<IProposalDocumentsRepository>().DeleteProposalDocument(proposalDocument) == null;

        public bool DeleteProjectDocument(ProjectDocument projectDocument) => Repository<IProjectDocumentsRepository>().DeleteProjectDocument(projectDocument) == null;

        /// <summary>
        /// The Result is returned without inspection. Contrast ToCrmGatewayDocument, which throws
        /// on failure.
        /// </summary>
        public Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args) => _documentService.MergeProposalDocuments(args);

        /// <summary>
        /// Only documentInfo.ProposalTextID is used, so documentInfo must not be null.
        /// ThrowIfNotSuccessful means callers get either the value or an exception, never a failed
        /// result.
        /// </summary>
        public CrmDocument ToCrmGatewayDocument(string targetObjectClassName, string targetObjectId, ProposalDocumentInfo documentInfo, CrmDocumentFormat dedicatedDocumentFormat)
        {
            var result = _documentService.ToCrmGatewayDocument(targetObjectClassName, targetObjectId, documentInfo.ProposalTextID, dedicatedDocumentFormat);
            result.ThrowIfNotSuccessful();
            return result.Value;
        }

        /// <summary>
        /// Checks cancellation before raising the event, so a cancelled task throws and no event is
        /// sent. With null control data or a null token the check is skipped. The event's out
        /// result is discarded.
        /// </summary>
        public void FireOnDocumentGenerated(ProposalDocument proposalDocument, DocumentGeneratorTaskControlData documentGeneratorTaskControlData)
        {
            documentGeneratorTaskControlData?.CancellationToken?.ThrowIfCancellationRequested();
            _programEventService.DocumentGenerated(new DocumentGeneratedArgs(proposalDocument), out _);
        }

        /// <summary>
        /// Sets the static message detail level first. Every later generation in the process sees
        /// this value until another call changes it.
        /// </summary>
        public DocumentGeneratingResultClass GenerateServerSetDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem, string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages, string cultureSetProfile, out string errorMessage, int documentBinaryStreamType, string printFormat, LbWebIdentity webIdentity = null, DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            DocumentShowMessages.OfDetailShowDocmentGeneratorMessages = ofDetailShowDocmentGeneratorMessages;
            var textControlTimeSpan = TimeSpan.Zero;
            // Each call gets a fresh, empty DocumentConfigurationDictionariesList, so no lookup
            // state carries over between sets. The elapsed-time counter starts at zero and is not
            // returned.
            var result = _documentGenerator.Generate(templateSetItem, currentProposal, firstLanguage, secondLanguage, cultureSetProfile, documentBinaryStreamType,
                new DocumentConfigurationDictionariesList(), ref textControlTimeSpan, webIdentity, documentGeneratorTaskControlData);
            // errorMessage is empty when the result or its message is null. A null result is still
            // returned as is.
            errorMessage = result?.GeneratedDocumentErrorMessage ?? string.Empty;
            return result;
        }
    }
}
