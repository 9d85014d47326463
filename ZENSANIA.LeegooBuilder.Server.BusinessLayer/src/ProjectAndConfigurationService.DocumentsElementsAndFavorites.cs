/*
 * Exposes documents, element classes, elements, calculation data, favorites and global attributes
 * on ProjectAndConfigurationService by forwarding calls to helper services held by the class:
 * DocumentGeneratorService, ElementClassesService, ElementsService, CalculationDataService,
 * _applicationBehaviourService, FavoritesService and GlobalAttributesService. Nearly every method
 * passes its arguments through unchanged, including ref and out parameters, and returns that
 * service's result, so the helper service decides what happens on null, empty or failing input. A
 * few methods differ: global attribute lists come straight from _documentCreatorRepository through
 * a blocking async runner, element locking adds LBUsersService, new elements get a fixed true
 * argument, and the proposal-wide global attribute lookup reads proposalService.CurrentProposal
 * and returns null when it is not set. None of these members assign any field; the helper service
 * fields and properties are only read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
// using ZENSANIA.Log;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {

        #region Public-Member

        #region IProjectAndConfigurationService Members

        /// <summary>
        /// The filtering named in the method is not done here; the result comes back from
        /// DocumentGeneratorService untouched.
        /// </summary>
        public IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate()
        {
            return DocumentGeneratorService.GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate();
        }

        /// <summary>
        /// Covers templates in every language, while GetDocumentTemplates forwards one language
        /// string to the same service.
        /// </summary>
        public TextModuleInfo GetAllDocumentTemplates()
        {
            return DocumentGeneratorService.GetAllDocumentTemplates();
        }

        /// <summary>
        /// The language string is passed on as given, with no defaulting or normalisation in this
        /// member.
        /// </summary>
        public IEnumerable<string> GetAttributGroupList(string language)
        {
            return DocumentGeneratorService.GetAttributGroupList(language);
        }

        /// <summary>
        /// textElementType is an int code that is passed on without any mapping, together with the
        /// configuration item and text language.
        /// </summary>
        public byte[] GetByteArrayFromReferenceLongText(ConfigurationItem configItem, string textLanguage, int textElementType)
        {
            return DocumentGeneratorService.GetByteArrayFromReferenceLongText(configItem, textLanguage, textElementType);
        }

        /// <summary>
        /// Looks up the component's document by componentID, with the text element type and first
        /// language forwarded unchanged.
        /// </summary>
        public ComponentDocument GetComponentDocument(Guid componentID, int textElementType, string firstLanguage)
        {
            return DocumentGeneratorService.GetComponentDocument(componentID, textElementType, firstLanguage);
        }

        /// <summary>
        /// The configuration item itself is handed over, not its ID, so the service works on the
        /// caller's object.
        /// </summary>
        public ComponentDocuments GetComponentDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage)
        {
            return DocumentGeneratorService.GetComponentDocumentsForOneLanguage(configItem, firstLanguage);
        }

        /// <summary>
        /// companyID and businessField are forwarded as they are, so Guid.Empty or zero reach
        /// DocumentGeneratorService unchanged.
        /// </summary>
        public IEnumerable<DocumentSetTreeListHelperClass> GetDGTemplateHeaders(string language, Guid companyID, int businessField)
        {
            return DocumentGeneratorService.GetDGTemplateHeaders(language, companyID, businessField);
        }

        /// <summary>
        /// One of four parameterless lookups, with GetDocuQueryConditionFields,
        /// GetDocuSubstituteFields and GetRepetitionAreaFields, that each return a string-to-string
        /// dictionary straight from DocumentGeneratorService.
        /// </summary>
        public IDictionary<string, string> GetDocuAttributeProperties()
        {
            return DocumentGeneratorService.GetDocuAttributeProperties();
        }

        /// <summary>
        /// All lookup arguments travel inside one GetDocumentParameters object, which is handed
        /// over whole.
        /// </summary>
        public DocumentInfo GetDocument(GetDocumentParameters getDocumentParameters)
        {
            return DocumentGeneratorService.GetDocument(getDocumentParameters);
        }

        public TextModuleInfo GetDocumentTemplates(string language)
        {
            return DocumentGeneratorService.GetDocumentTemplates(language);
        }

        /// <summary>
        /// Returns the service's dictionary as is; this member neither copies nor filters it.
        /// </summary>
        public IDictionary<string, string> GetDocuQueryConditionFields()
        {
            return DocumentGeneratorService.GetDocuQueryConditionFields();
        }

        public IDictionary<string, string> GetDocuSubstituteFields()
        {
            return DocumentGeneratorService.GetDocuSubstituteFields();
        }

        /// <summary>
        /// Element-level counterpart of GetComponentDocument, taking the same text element type
        /// code and first language.
        /// </summary>
        public ElementDocumentItem GetElementDocument(Guid elementID, int textElementType, string firstLanguage)
        {
            return DocumentGeneratorService.GetElementDocument(elementID, textElementType, firstLanguage);
        }

        /// <summary>
        /// Takes the Element object rather than an ID, like the component variant that takes a
        /// ConfigurationItem.
        /// </summary>
        public ElementDocuments GetElementDocumentsForOneLanguage(Element element, string firstLanguage)
        {
            return DocumentGeneratorService.GetElementDocumentsForOneLanguage(element, firstLanguage);
        }

        /// <summary>
        /// Unlike its neighbours this bypasses DocumentGeneratorService and asks
        /// _documentCreatorRepository for the global attributes. SynchronousAsyncRunner.Run waits
        /// for the asynchronous repository call, so the calling thread blocks until the dictionary
        /// is ready and the method keeps its synchronous signature.
        /// </summary>
        public IDictionary<string, AttributeInfo> GetGlobalAttributList(string language)
        {
            // The lambda hands the runner a function to invoke rather than an already started
            // call; language is captured by the closure.
            return SynchronousAsyncRunner.Run(() => _documentCreatorRepository.GetGlobalAttributes(language));
        }

        /// <summary>
        /// The list of component IDs goes through as one argument.
        /// </summary>
        public GlobalAttributes GetListOfGlobalAttributes(List<Guid> componentIDList)
        {
            return DocumentGeneratorService.GetListOfGlobalAttributes(componentIDList);
        }

        /// <summary>
        /// Local counterpart of GetGlobalAttributList, but routed through DocumentGeneratorService
        /// instead of the repository and without the blocking runner.
        /// </summary>
        public IDictionary<string, AttributeInfo> GetLocalAttributList(string language)
        {
            return DocumentGeneratorService.GetLocalAttributList(language);
        }

        /// <summary>
        /// Loads a single project document by its project text ID, whereas the next two methods
        /// work per project and language.
        /// </summary>
        public ProjectDocument GetProjectDocument(Guid projectTextID)
        {
            return DocumentGeneratorService.GetProjectDocument(projectTextID);
        }

        /// <summary>
        /// Flat collection of a project's documents in one language; GetProjectDocumentsInfoTree
        /// takes the same two arguments and returns a tree instead.
        /// </summary>
        public ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language)
        {
            return DocumentGeneratorService.GetProjectDocuments(internalProjectID, language);
        }

        /// <summary>
        /// The tree returned here has the same type that SaveProjectDocumentsInfoTree accepts.
        /// </summary>
        public ProjectDocumentsTree GetProjectDocumentsInfoTree(Guid internalProjectID, string language)
        {
            return DocumentGeneratorService.GetProjectDocumentsInfoTree(internalProjectID, language);
        }

        /// <summary>
        /// Loads the full ProposalDocument object; GetProposalDocumentAsPDF is the lighter call
        /// when only the bytes are needed.
        /// </summary>
        public ProposalDocument GetProposalDocument(Guid proposalTextID)
        {
            return DocumentGeneratorService.GetProposalDocument(proposalTextID);
        }

        /// <summary>
        /// Get byte array from proposal document by given ID. Using this method instead of GetProposalDocument to avoid query the whole properties of ProposalDocument.
        /// </summary>
        /// <param name="KONFIG_TEXTBELEG_ID">InternalDocumentID of ProposalDocument.</param>
        /// <returns></returns>
        public byte[] GetProposalDocumentAsPDF(Guid KONFIG_TEXTBELEG_ID)
        {
            return DocumentGeneratorService.GetProposalDocumentAsPDF(KONFIG_TEXTBELEG_ID);
        }

        /// <summary>
        /// Takes no withExternal flag, unlike GetProposalDocumentsInfo and
        /// GetProposalDocumentsInfoTree.
        /// </summary>
        public ProposalDocumentsTree GetProposalDocumentsFolderInfoTree(Guid internalProposalID, string language)
        {
            return DocumentGeneratorService.GetProposalDocumentsFolderInfoTree(internalProposalID, language);
        }

        /// <summary>
        /// withExternal is forwarded unchanged together with the proposal ID and language.
        /// </summary>
        public ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string language, bool withExternal)
        {
            return DocumentGeneratorService.GetProposalDocumentsInfo(internalProposalID, language, withExternal);
        }

        /// <summary>
        /// Same arguments as GetProposalDocumentsInfo, including withExternal, but returns the tree
        /// type that SaveProposalDocumentsInfoTree accepts.
        /// </summary>
        public ProposalDocumentsTree GetProposalDocumentsInfoTree(Guid internalProposalID, string language, bool withExternal)
        {
            return DocumentGeneratorService.GetProposalDocumentsInfoTree(internalProposalID, language, withExternal);
        }

        /// <summary>
        /// Same parameter shape as GetComponentDocumentsForOneLanguage, but yields
        /// ElementDocuments.
        /// </summary>
        public ElementDocuments GetReferenceElementDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage)
        {
            return DocumentGeneratorService.GetReferenceElementDocumentsForOneLanguage(configItem, firstLanguage);
        }

        public IDictionary<string, string> GetRepetitionAreaFields()
        {
            return DocumentGeneratorService.GetRepetitionAreaFields();
        }

        /// <summary>
        /// The configurator and attribute names are passed through as strings; no lookup happens in
        /// this member.
        /// </summary>
        public string GetStringAttributeRangeFromAttribute(string configuratorName, string attributeName)
        {
            // The DebugStopWatch is disposed when the using block ends, after the forwarded call
            // has produced its value, so the measured span covers the whole call; the using
            // statement scopes only the single return.
            using (new DebugStopWatch("GetStringAttributeRangeFromAttribute"))
                return DocumentGeneratorService.GetStringAttributeRangeFromAttribute(configuratorName, attributeName);
        }

        public TemplateSetHeaders GetTemplateSetHeader()
        {
            return DocumentGeneratorService.GetTemplateSetHeader();
        }

        /// <summary>
        /// Pairs with SaveTemplateSetMatrix, which takes a DataTable and a setId of the same kind.
        /// </summary>
        public DataTable GetTemplateSetMatrix(Guid setId, string language)
        {
            return DocumentGeneratorService.GetTemplateSetMatrix(setId, language);
        }

        public TextModule GetTextModule()
        {
            return DocumentGeneratorService.GetTextModule();
        }

        /// <summary>
        /// Fetches one text module item by its ID; SaveTextModuleItem writes items of the same
        /// type.
        /// </summary>
        public TextModulItem GetTextModulItem(Guid textModulID)
        {
            return DocumentGeneratorService.GetTextModulItem(textModulID);
        }

        public TextRepetitionAreas LoadAllRepetitionAreaTemplates()
        {
            return DocumentGeneratorService.LoadAllRepetitionAreaTemplates();
        }

        /// <summary>
        /// Returns the template as raw bytes for the given module ID and language.
        /// </summary>
        public byte[] LoadDocumentTemplate(Guid textModuleID, string language)
        {
            return DocumentGeneratorService.LoadDocumentTemplate(textModuleID, language);
        }

        /// <summary>
        /// Returns the same TextModule type as GetTextModule, from a separate service method.
        /// </summary>
        public TextModule LoadNormalDot()
        {
            return DocumentGeneratorService.LoadNormalDot();
        }

        /// <summary>
        /// textRepetitionAreaItem is passed by ref, so the service can replace the caller's
        /// variable; the string result comes back separately.
        /// </summary>
        public string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem)
        {
            return DocumentGeneratorService.LoadRepetitionAreaTemplate(repAreaDescription, ref textRepetitionAreaItem);
        }

        public IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetAsDocumentSetTreeListHelperClass(Guid templateSetHeaderID)
        {
            return DocumentGeneratorService.LoadTemplateSetAsDocumentSetTreeListHelperClass(templateSetHeaderID);
        }

        /// <summary>
        /// The outcome is wrapped in a Result of MergeProposalDocumentsResult, returned exactly as
        /// the service built it.
        /// </summary>
        public Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args)
        {
            return DocumentGeneratorService.MergeProposalDocuments(args);
        }

        /// <summary>
        /// Success is reported only as a bool; no error details come back through this method.
        /// </summary>
        public bool SaveCurrentComponentDocument(ComponentDocument componentDocument)
        {
            return DocumentGeneratorService.SaveCurrentComponentDocument(componentDocument);
        }

        public bool SaveCurrentElementDocument(ElementDocumentItem elementDocumentItem)
        {
            return DocumentGeneratorService.SaveCurrentElementDocument(elementDocumentItem);
        }

        /// <summary>
        /// Reports the save outcome as a CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass saveItem)
        {
            return DocumentGeneratorService.SaveDgTemplateHeader(saveItem);
        }

        /// <summary>
        /// The returned ProjectDocument comes from the service and need not be the same instance
        /// the caller passed in.
        /// </summary>
        public ProjectDocument SaveProjectDocument(ProjectDocument projectDocument)
        {
            return DocumentGeneratorService.SaveProjectDocument(projectDocument);
        }

        /// <summary>
        /// Returns nothing, so the caller gets no save status from this method.
        /// </summary>
        public void SaveProjectDocumentsInfoTree(ProjectDocumentsTree projectDocumentsTree)
        {
            DocumentGeneratorService.SaveProjectDocumentsInfoTree(projectDocumentsTree);
        }

        /// <summary>
        /// As with SaveProjectDocument, use the returned document, which may differ from the
        /// argument.
        /// </summary>
        public ProposalDocument SaveProposalDocument(ProposalDocument proposalDocument)
        {
            return DocumentGeneratorService.SaveProposalDocument(proposalDocument);
        }

        /// <summary>
        /// Void like SaveProjectDocumentsInfoTree; no outcome is returned.
        /// </summary>
        public void SaveProposalDocumentsInfoTree(ProposalDocumentsTree proposalDocumentsTree)
        {
            DocumentGeneratorService.SaveProposalDocumentsInfoTree(proposalDocumentsTree);
        }

        /// <summary>
        /// messageError is an out parameter, so the language requires the service to assign it
        /// before returning normally.
        /// </summary>
        public bool SaveRepetitionAreaDocument(TextRepetitionAreaItem textRepetitionAreaItem, out string messageError)
        {
            return DocumentGeneratorService.SaveRepetitionAreaDocument(textRepetitionAreaItem, out messageError);
        }

        /// <summary>
        /// The whole matrix table is saved for setId and the outcome returned as CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo SaveTemplateSetMatrix(DataTable matrix, Guid setId)
        {
            return DocumentGeneratorService.SaveTemplateSetMatrix(matrix, setId);
        }

        /// <summary>
        /// errorMessage is an out parameter and is always assigned when the call returns normally.
        /// </summary>
        public bool SaveTextModuleItem(TextModulItem textModulItem, out string errorMessage)
        {
            return DocumentGeneratorService.SaveTextModuleItem(textModulItem, out errorMessage);
        }

        /// <summary>
        /// Returns a map from Guid to a boxed Enum value; appendixTrackNumber is forwarded
        /// unchanged together with the proposal ID.
        /// </summary>
        public Dictionary<Guid, Enum> SearchForNewElementsAndChangedQuantity(Guid internalProposalID, int appendixTrackNumber)
        {
            return DocumentGeneratorService.SearchForNewElementsAndChangedQuantity(internalProposalID, appendixTrackNumber);
        }

        /// <summary>
        /// All inputs arrive bundled in one LongtextInformationParameterClass instance.
        /// </summary>
        public bool SetLongTextInfo(LongtextInformationParameterClass longtextInformationParameterClass)
        {
            return DocumentGeneratorService.SetLongTextInfo(longtextInformationParameterClass);
        }

        /// <summary>
        /// The result is a nullable Guid, so callers must be ready for null.
        /// </summary>
        public Guid? SetOrCreateStandardFolder(Guid proposalID, string language, Guid currentUserID)
        {
            return DocumentGeneratorService.SetOrCreateStandardFolder(proposalID, language, currentUserID);
        }

        // refaktorierung der logik aus den schnittstellen groupheader und textmodulverwaltung zur serverseitigen kapselung.
        public IEnumerable<DocumentQueryConditionsClass> SolveRepetitionAreaQueryConditions(string queryCondition, out string errorMessage)
        {
            // errorMessage is an out parameter passed straight through, so it is assigned whenever
            // the method returns normally.
            return DocumentGeneratorService.SolveRepetitionAreaQueryConditions(queryCondition, out errorMessage);
        }

        public byte[] SubstituteLongtext(IClientCommunicationService client, Proposal proposal, TreeStructureItem<ConfigurationItem> configItem, byte[] longtext, string language, string culture, SysCodes sysCodes, bool keepControlChars = true)
        {
            // keepControlChars is forwarded explicitly, so a caller that omits it gets true here
            // whatever default the service method declares.
            return DocumentGeneratorService.SubstituteLongtext(client, proposal, configItem, longtext, language, culture, sysCodes, keepControlChars);
        }
        #endregion

        #region IElementClassesService Members

        /// <summary>
        /// Returns the elementClassesService field; the methods in this region use this property
        /// instead of the field.
        /// </summary>
        public IElementClassesService ElementClassesService
        {
            get { return elementClassesService; }
        }

        /// <summary>
        /// The type is written in full because ElementClasses is also the name of an imported
        /// namespace. loadAttributeDefinitions defaults to false and is forwarded unchanged.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses.ElementClasses LoadElementClasses(bool loadAttributeDefinitions = false)
        {
            return ElementClassesService.LoadElementClasses(loadAttributeDefinitions);
        }

        public CoreErrorInfo SaveElementClasses(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses.ElementClasses classItems, IList<AttributeDefinitionItem> attrItems)
        {
            // Class items and attribute definitions go to one Save overload in a single call.
            return ElementClassesService.Save(classItems, attrItems);
        }

        /// <summary>
        /// Save the specified element class item.
        /// </summary>
        /// <param name="elementClassItem">element class item (with attribute definitions)</param>
        /// <returns></returns>
        public CoreErrorInfo SaveElementClassItem(ElementClassItem elementClassItem)
        {
            // Picks the Save overload for a single ElementClassItem; SaveElementClassItems picks
            // the IEnumerable overload of the same name.
            return ElementClassesService.Save(elementClassItem);
        }

        /// <summary>
        /// Deletes the element class with the given <see cref="ElementClassItem.InternalClassificationID"/>
        /// </summary>
        /// <param name="internalClassificationID">class to delete.</param>
        /// <param name="settings">object to control the behavior of <see cref="ElementClasses.DeleteByPrimaryKey(Guid,ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses.DeleteByPrimaryKeySettings)"/></param>
        /// <returns>If true, element class was removed.</returns>
        public CoreErrorInfo DeleteElementClass(Guid internalClassificationID, DeleteByPrimaryKeySettings settings)
        {
            // The settings object is forwarded unchanged along with the classification ID.
            return ElementClassesService.DeleteElementClass(internalClassificationID, settings);
        }

        /// <summary>
        /// Creates new element class item.
        /// </summary>
        /// <param name="elementClassItem">new created item or null on failure.</param>
        /// <returns>operation info</returns>
        public OperationResult NewElementClassItem(out ElementClassItem elementClassItem)
        {
            // elementClassItem is an out parameter, so it is assigned whenever the call returns
            // normally.
            return ElementClassesService.NewElementClassItem(out elementClassItem);
        }

        /// <summary>
        /// Save the specified element class items.
        /// </summary>
        /// <param name="items">element class items to save</param>
        /// <returns>core error info about operation.</returns>
        public CoreErrorInfo SaveElementClassItems(IEnumerable<ElementClassItem> items)
        {
            return ElementClassesService.Save(items);
        }

        /// <summary>
        /// Attempts to copy a existingelement class to a new item.
        /// </summary>
        /// <param name="copyFromClassificationID"></param>
        /// <param name="description"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public ElementClassItemResponse CopyElementClassItem(Guid copyFromClassificationID, string description, string language)
        {
            // Maps to the service's Copy method; description and language are forwarded as given.
            return ElementClassesService.Copy(copyFromClassificationID, description, language);
        }

        public IList<ElementClassItemInUse> GetElementClassesInUse(Guid internalClassificationID, string language = null)
        {
            // language defaults to null and is forwarded as null when omitted.
            return ElementClassesService.GetElementClassesInUse(internalClassificationID, language);
        }

        #endregion

        #region IElementsService Members

        public IElementsService ElementsService
        {
            // Returns the elementsService field; the region's methods go through this property.
            get { return elementsService; }
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements GetElements()
        {
            // GetElements, GetElementsHeaders and GetFreeElements all return the same Elements
            // collection type, each from its own service method.
            return ElementsService.GetElements();
        }

        public ElementsResponse GetElementsWithFilter(FilterQuery filterElement, NavigationSource? context)
        {
            // context is nullable and may reach the service as null.
            return ElementsService.GetElementsWithFilter(filterElement, context);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements GetElementsHeaders()
        {
            return ElementsService.GetElementsHeaders();
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements GetFreeElements()
        {
            return ElementsService.GetFreeElements();
        }

        public ElementDocuments GetElementDocuments(Guid elementID, string language)
        {
            // Shares its arguments with LazyLoadElementDocuments, which is a separate service
            // method.
            return ElementsService.GetElementDocuments(elementID, language);
        }

        public CrossReferenceInfo GetCrossReferenceInfo(Guid elementID)
        {
            return ElementsService.GetCrossReferenceInfo(elementID);
        }

        public ListOfUnusedInfo GetUnusedInfoAll(string language)
        {
            return ElementsService.GetUnusedInfoAll(language);
        }

        public ListOfUnusedInfo GetUnusedInfoFiltered(FilterQuery filterElement, string language)
        {
            return ElementsService.GetUnusedInfoFiltered(filterElement, language);
        }

        public Element NewElement()
        {
            // Always passes true to ElementsService.NewElement, so every element created through
            // this method uses that setting.
            return ElementsService.NewElement(true);
        }

        /// <summary>
        /// Saves the element in database
        /// </summary>
        /// <param name="element">Element which should be saved</param>
        /// <returns>ElementSaveResponse where a list of validationresults and a message would be contained, if validation is false</returns>
        public SaveElementResponse SaveElement(Element element)
        {
            // Chooses the Save overload that takes an Element; SaveLocalAttributeValue reaches
            // another Save overload of the same service.
            return ElementsService.Save(element);
        }

        /// <summary>
        /// Checks the string element ID, not the internal Guid.
        /// </summary>
        public bool ElementIDExists(string elementID)
        {
            return ElementsService.ElementIDExists(elementID);
        }

        public ElementDocuments LazyLoadElementDocuments(Guid elementID, string language)
        {
            return ElementsService.LazyLoadElementDocuments(elementID, language);
        }

        /// <summary>
        /// stammTextID is nullable and forwarded as is, including null.
        /// </summary>
        public byte[] GetElementDocumentFileData(Guid? stammTextID)
        {
            return ElementsService.GetElementDocumentFileData(stammTextID);
        }

        /// <summary>
        /// Still needed for ElementStatus.aspx
        /// </summary>
        [Obsolete]
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language)
        {
            // Obsolete overload without a language list; the overload taking languageList is the
            // current form.
            return ElementsService.GetWithoutDescriptionInfoAll(language);
        }

        /// <summary>
        /// Still needed for ElementStatus.aspx
        /// </summary>
        [Obsolete]
        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language)
        {
            // Obsolete filtered variant; the overload taking languageList is the current form.
            return ElementsService.GetWithoutDescriptionInfoFiltered(filterElement, language);
        }

        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoAll(string language, IList<string> languageList)
        {
            // Adds the list of languages to the single language argument of the obsolete overload.
            return ElementsService.GetWithoutDescriptionInfoAll(language, languageList);
        }

        public ListOfWithoutDescriptionInfo GetWithoutDescriptionInfoFiltered(FilterQuery filterElement, string language, IList<string> languageList)
        {
            return ElementsService.GetWithoutDescriptionInfoFiltered(filterElement, language, languageList);
        }

        public IList<string> GetViewNamesOfElement(Guid userID)
        {
            // Maps to ElementsService.GetViewNames; the method name differs but arguments and
            // result pass through unchanged.
            return ElementsService.GetViewNames(userID);
        }

        public StammCalculationData GetElementCalculationData(Guid internalElementID)
        {
            // Reads through ElementsService.GetStammCalculationData, while the writes below go to
            // CalculationDataService.
            return ElementsService.GetStammCalculationData(internalElementID);
        }

        public IList<ViewColumnDefinition> GetElementCalculationColumnDefinitions(string viewName, string language, Guid userID)
        {
            // Column definitions depend on view name, language and user ID, all forwarded
            // unchanged.
            return ElementsService.GetCalculationColumnDefinitions(viewName, language, userID);
        }

        public CoreErrorInfo SaveElementCalculationData(IList<StammCalculationDataItem> items)
        {
            // Saving, deleting, inserting and copying calculation data all go to
            // CalculationDataService rather than ElementsService.
            return CalculationDataService.SaveElementCalculationData(items);
        }

        public CoreErrorInfo DeleteElementCalculationData(Guid elementCalculationDataID, bool useIntervalLogic = true)
        {
            // useIntervalLogic defaults to true and is forwarded, as in the insert and copy
            // methods.
            return CalculationDataService.DeleteElementCalculationData(elementCalculationDataID, useIntervalLogic);
        }

        public CoreErrorInfo InsertElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            return CalculationDataService.InsertElementCalculationData(item, useIntervalLogic);
        }

        public CopyStammCalculationDataItemResponse CopyElementCalculationData(StammCalculationDataItem item, bool useIntervalLogic = true)
        {
            // The copy outcome comes back as a CopyStammCalculationDataItemResponse.
            return CalculationDataService.CopyElementCalculationData(item, useIntervalLogic);
        }

        public ElementAttributeValues GetElementAttributeValues(Guid elementID, string language)
        {
            return ElementsService.GetElementAttributeValues(elementID, language);
        }

        public CoreErrorInfo SwitchLocalAttributeValue(bool active, Guid internalElementID, Guid internalAttributeID)
        {
            // The active flag and both internal IDs are forwarded unchanged.
            return ElementsService.SwitchLocalAttributeValue(active, internalElementID, internalAttributeID);
        }

        public SaveElementAttributeValueResponse SaveLocalAttributeValue(ElementAttributeValue item)
        {
            return ElementsService.Save(item);
        }

        /// <summary>
        /// Attempts to copy an existing element with a specified <see cref="CopyElementSettings">copy settings</see>.
        /// </summary>
        /// <param name="copyFromInternalElementID">The internal element identifier of the element to copy with the given settings. Cannot be null.</param>
        /// <param name="copySettings">The settings to copy. May be null. Default is all (true).</param>
        /// <returns>A <see cref="ElementsResponse"/> containing either a <see cref="Elements"/> result or a <see cref="ElementsResponse.ReturnCode"/> if the operation could not complete.</returns>
        public ElementsResponse CopyElement(Guid copyFromInternalElementID, CopyElementSettings copySettings)
        {
            return ElementsService.Copy(copyFromInternalElementID, copySettings);
        }

        public OperationResult FireOnCreateNewElement(Element newElement, Element sourceElement = null)
        {
            // sourceElement defaults to null and is forwarded as null when omitted.
            return ElementsService.FireOnCreateNewElement(newElement, sourceElement);
        }

        public ElementDictionaryEntries LoadBaseDataDictionary(Guid internalElementId)
        {
            // Maps to ElementsService.LoadDictionary for the given internal element ID.
            return ElementsService.LoadDictionary(internalElementId);
        }

        public IList<ElementInfo> GetElementInfosWithFilter(FilterQuery filter)
        {
            return ElementsService.GetElementInfosWithFilter(filter);
        }

        public Element GetParentElement(Guid parentInternalElementID)
        {
            return ElementsService.GetParentElement(parentInternalElementID);
        }

        public void GetElementPrices(ElementPriceInfoItems elementPriceInfos, DateTime referenceDate)
        {
            // Returns nothing, so any result can only come back through the elementPriceInfos
            // object passed in.
            ElementsService.GetElementPrices(elementPriceInfos, referenceDate);
        }

        public CoreErrorInfo SaveElementExternalDocument(ElementExternalDocument elementExternalDocument)
        {
            return ElementsService.SaveElementExternalDocument(elementExternalDocument);
        }

        public CoreErrorInfo SaveElementExternalDocuments(IList<ElementExternalDocument> elementExternalDocuments)
        {
            // List form of SaveElementExternalDocument, handled by a separate service method.
            return ElementsService.SaveElementExternalDocuments(elementExternalDocuments);
        }

        public IEnumerable<ElementExternalDocument> LoadElementExternalDocuments(Guid internalElementID)
        {
            return ElementsService.LoadElementExternalDocuments(internalElementID);
        }

        public ImageContainer LoadElementProductImage(Guid internalElementID)
        {
            return ElementsService.LoadElementProductImage(internalElementID);
        }

        public Guid? LoadInternalElementIDForElementID(string elementID)
        {
            // Returns a nullable Guid, so a caller must handle null.
            return ElementsService.LoadInternalElementIDForElementID(elementID);
        }

        public Element LoadByElementID(string elementID)
        {
            return ElementsService.LoadByElementID(elementID);
        }

        /// <summary>
        /// Create an element calculation data item.
        /// </summary>
        /// <param name="createElementCalculationDataParameters">configuration for item creation</param>
        /// <returns>new created element calculation item</returns>
        public StammCalculationDataItem CreateElementCalculationData(CreateElementCalculationDataParameters createElementCalculationDataParameters)
        {
            return ElementsService.CreateElementCalculationData(createElementCalculationDataParameters);
        }

        public CoreErrorInfo DeleteElements(IList<Guid> internalElementIDs)
        {
            // All IDs are passed in one list and one CoreErrorInfo comes back for the whole call.
            return ElementsService.DeleteElements(internalElementIDs);
        }

        public CoreErrorInfo SetLockOnElement(Guid internalElementID, LockingMode lockingMode, ClientDetails currentClientDetails, out Guid? lockedByUserID)
        {
            // Adds LBUsersService as the first argument, which callers of this method do not
            // supply; lockedByUserID is an out parameter assigned by ElementsService.
            return ElementsService.SetLockOnElement(LBUsersService, internalElementID, lockingMode, currentClientDetails, out lockedByUserID);
        }

        public ElementDocuments GetAllElementDocuments()
        {
            // Takes no filter and returns ElementDocuments straight from ElementsService.
            return ElementsService.GetAllElementDocuments();
        }
        #endregion

        #region IApplicationBehaviourService Members

        public IEnumerable<string> GetAoSelectValues(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem)
        {
            // Uses the _applicationBehaviourService field directly; this region has no property
            // wrapping it.
            return _applicationBehaviourService.GetAoSelectValues(proposal, configurationItem);
        }

        #endregion

        #region IFavoritesService Members

        public IFavoritesService FavoritesService
        {
            // Returns the favoritesService field, used by the favorites methods below.
            get { return favoritesService; }
        }

        /// <summary>
        /// Gets the favorites for a user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>User's favorites.</returns>
        public FavoritesInfo GetFavorites(Guid userId)
        {
            return FavoritesService.GetFavorites(userId);
        }

        /// <summary>
        /// Add a project to the list of favorites of the current user and returns the favorite information for the project.
        /// </summary>
        /// <param name="internalProjectId">The internal project identifier.</param>
        /// <returns>Information about the favorite project.</returns>
        public ProjectFavoriteInfo AddFavoriteProject(Guid internalProjectId)
        {
            // Unlike GetFavorites, the add and remove calls take no user ID, so the user they act
            // on is chosen inside FavoritesService.
            return FavoritesService.AddFavoriteProject(internalProjectId);
        }

        /// <summary>
        /// Removes a favorite project from the current user.
        /// </summary>
        /// <param name="internalProjectId">The internal project identifier.</param>
        public void RemoveFavoriteProject(Guid internalProjectId)
        {
            // Returns nothing, so the caller learns nothing about the removal from this method.
            FavoritesService.RemoveFavoriteProject(internalProjectId);
        }

        /// <summary>
        /// Add a proposal to the list of favorites of the current user.
        /// </summary>
        /// <param name="internalProposalId">The internal proposal identifier.</param>
        /// <returns>Information about the favorite proposal.</returns>
        public ProposalFavoriteInfo AddFavoriteProposal(Guid internalProposalId)
        {
            return FavoritesService.AddFavoriteProposal(internalProposalId);
        }

        /// <summary>
        /// Removes a favorite proposal of the current user.
        /// </summary>
        /// <param name="internalProposalId">The internal proposal identifier.</param>
        public void RemoveFavoriteProposal(Guid internalProposalId)
        {
            FavoritesService.RemoveFavoriteProposal(internalProposalId);
        }

        #endregion

        #region IGlobalAttributesService Members

        public IGlobalAttributesService GlobalAttributesService
        {
            // Returns the _globalAttributeService field.
            get { return _globalAttributeService; }
        }

        /// <summary>
        /// Holt die Globalen Attribute der Konfigurationselemente der Hauptkonfiguration dieses Angebotes (in der gegebenen Sprache). Aus den Konfigurationselementen
        /// oben im Anhang-Trunk wird nur das letzte (oberste) beruecksichtigt, weil das ja die eigentliche Konfiguration des Angebotes ist; die anderen
        /// sind von Angeboten uebernommene Anhaenge.
        /// </summary>
        /// <param name="globalAttributeNames"></param>
        /// <param name="language"></param>
        /// <returns>Keyed by internal component ID: list of installed global attributes for that configuration item</returns>
        public Dictionary<Guid, IList<GlobalAttribute>> GetGlobalAttributeForAllConfigurationItems(List<string> globalAttributeNames, string language)
        {
            // Depends on state outside the method: with no current proposal on proposalService the
            // method returns null, not an empty dictionary, so callers must check for null.
            if (proposalService.CurrentProposal is null)
            {
                return null;
            }
            // Only the current proposal's InternalProposalID is taken from the proposal; the
            // attribute names and language are forwarded unchanged.
            return GlobalAttributesService.GetGlobalAttributeForAllConfigurationItems(proposalService.CurrentProposal.InternalProposalID, globalAttributeNames, language);
        }
        #endregion

        #endregion

    }
}
