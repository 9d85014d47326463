/*
 * Generates one chapter of a proposal document on the server, using a TX Text Control
 * ServerTextControl. Generate creates the control and prepares per-document data on the first
 * call. It then passes the template through a chain of private methods that load the text module,
 * expand repetition areas, substitute fields and long texts, and reload the rebuilt bytes into the
 * same control. Templates with a multiple-callable flag are generated once for each matching
 * configuration item, and template-set children go back through the same chain recursively. Header
 * and footer content is substituted separately and stored on the shared result object, after which
 * Generate post-processes the control and saves it into the result.
 */
#pragma warning restore SA1002, SA1009, SA1011, SA1508
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
    using TXTextControl;
    using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

    /// <summary>
    /// Methoden um einem ChapterGenerator zu implementieren.
    /// </summary>
    public class ChapterGenerator
    {
        /// <summary>
        /// Supplies the text module repository when templates are looked up, and is handed to the
        /// repetition area searcher and to each DocumentSubstituteAttributeFields created for
        /// stripping query condition and action flags.
        /// </summary>
        private readonly ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService _identityService;
        private readonly IClientCommunicationService _client;
        /// <summary>
        /// Used only when startFirstTime is set, to load the companies, contact persons and owners
        /// attached to the proposal before any substitution reads them.
        /// </summary>
        private readonly IProposalService _proposalService;
        private readonly ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISysSettingsService _sysSettingsService;
        /// <summary>
        /// Provides the cached SysCodes for a language in Generate, and is also passed to the
        /// repetition area searcher built in the constructor.
        /// </summary>
        private readonly Business.Contracts.Services.ISysCodesService _sysCodesService;

        /// <summary>
        /// Document Data Access.
        /// </summary>
        private readonly DocumentsDataAccess _docDataAccess;
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Substitutes template fields in the body and in each header and footer, and also replaces
        /// placeholders during the final header/footer flag cleanup in Generate.
        /// </summary>
        private readonly DocumentSubstituteTemplateFields _documentSubstituteTemplateFields;
        /// <summary>
        /// Finds and expands repetition areas, once for the body and once more for each header and
        /// footer in SubstituteHeaderFooter.
        /// </summary>
        private readonly DocumentSearchAndLoadRepetitionArea _docSubstituteRepetitionArea;
        /// <summary>
        /// Substitutes long texts and, after generation, inserts table splits where a long text or
        /// repetition area forces a new page.
        /// </summary>
        private readonly DocumentSubstituteLongTextFields _docSubstituteLongTextFields;
        /// <summary>
        /// The same syntax checker instance is shared by the three helpers built in the constructor
        /// and by every DocumentBuilder created in Generate.
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;

        /// <summary>
        /// Current System codes on client-side.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes _sysCodes;

        /// <summary>
        /// Stays empty: it is initialised empty and assigned empty again in the constructor, then
        /// passed as the format string to every SubstituteTemplateFields call.
        /// </summary>
        private readonly string _formatString = string.Empty;
        private readonly NLog.ILogger _logger;

        /// <summary>
        /// Stores the injected services and builds the three substitution helpers from the same
        /// syntax checker and data access objects, so body, header and footer processing all share
        /// them.
        /// </summary>
        public ChapterGenerator(
            IClientCommunicationService client,
            IProposalService proposalService,
            ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISysSettingsService sysSettingsService,
            DocumentsDataAccess docDataAccess,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax,
            ICachingService cachingService,
            ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService identityService,
            Business.Contracts.Services.ISysCodesService sysCodesService)
        {
            _client = client;
            _proposalService = proposalService;
            _sysSettingsService = sysSettingsService;
            _docDataAccess = docDataAccess;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            _cachingService = cachingService;
            _identityService = identityService;
            _sysCodesService = sysCodesService;
            _docSubstituteRepetitionArea = new DocumentSearchAndLoadRepetitionArea(checkSubstitutionFieldSyntax, docDataAccess, identityService, sysCodesService);
            _documentSubstituteTemplateFields = new DocumentSubstituteTemplateFields(checkSubstitutionFieldSyntax, docDataAccess);
            _docSubstituteLongTextFields = new DocumentSubstituteLongTextFields(checkSubstitutionFieldSyntax, docDataAccess);
            _formatString = string.Empty;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Generiert das Dokument.
        /// </summary>
        /// <param name="templateSetItem">Auswahl.</param>
        /// <param name="textModulItemDescription">Kap.</param>
        /// <param name="textModulItemTextModuleID">TextModulItemTextModuleID.</param>
        /// <param name="proposal">Geschäftsvorfall.</param>
        /// <param name="firstLanguage">1.Sprache.</param>
        /// <param name="secondLanguage">2.Sprache.</param>
        /// <param name="startFirstTime">Erstellung des Dokument.</param>
        /// <param name="cultureProfile">Profil.</param>
        /// <param name="documentBinaryStreamType">Nicht verwendet.</param>
        /// <param name="documentConfigurationDictionariesList">DocumentConfigurationDictionariesList.</param>
        /// <param name="textControlTimeSpan">TextControlTimeSpan.</param>
        /// <param name="printFormat">Print Format.</param>
        /// <param name="previewConfigItem">Konfigurationsitem für die Preview.</param>
        /// <param name="webIdentity">WebIdentity.</param>
        /// <param name="documentGeneratorTaskControlData">Task Control Data.</param>
        /// <returns>Generated Document.</returns>
        public GeneratedDocumentResultClass Generate(
            DocumentSetTreeListHelperClass templateSetItem,
            string textModulItemDescription,
            Guid textModulItemTextModuleID,
            Proposal proposal,
            string firstLanguage,
            string secondLanguage,
            bool startFirstTime,
            string cultureProfile,
            int documentBinaryStreamType,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            string printFormat,
            ConfigurationItem previewConfigItem = null,
            ZENSANIA.LeegooBuilder.Common.Security.Definitions.LbWebIdentity webIdentity = null,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            // Bundles both generation languages and the culture profile so they can be passed down
            // the call chain as one object.
            LangSetting languages = new LangSetting
            {
                First = firstLanguage,
                Second = secondLanguage,
                Profile = cultureProfile,
            };

            // Measures creation of the text control here; the same stopwatch is then passed down,
            // and its Start/Stop pairs in LoadTemplate and in the header/footer saves add to it.
            // Its total Elapsed is added to textControlTimeSpan at the end.
            Stopwatch documentGenerateTextControlTimer = new Stopwatch();
            // A new builder is created for each call; its RepetitionAreaList and
            // DocSubstituteFields are shared by the body and all header/footer passes of every
            // template generated during this call.
            DocumentBuilder documentBuilder = new DocumentBuilder(_client, _checkSubstitutionFieldSyntax, _docDataAccess);

            GeneratedDocumentResultClass generatedDocumentResultClass = new GeneratedDocumentResultClass();

            if (templateSetItem != null)
            {
                // Tag carries the template set name; it stays unset when a single template is
                // generated without a set item.
                generatedDocumentResultClass.Tag = templateSetItem.Name;
            }

            DocumentShowMessages.DocGenMessageUserGenerate(_client, "GenerateDocument Begin: " + textModulItemDescription);

            // startFirstTime marks the first chapter of a whole document, so proposal-wide loading
            // and list resets happen only once per document.
            if (startFirstTime)
            {
                // Load all info about companies and contact persons to the proposal.
                _proposalService.LoadCompaniesPersonsAndOwners(proposal);
            }

            // Laden SysCodes mit der (ersten) Sprache (Muss erfolgen, da Sprache aus konfigurierten Templates kommen kann.
            _sysCodes = _sysCodesService.GetSysCodesCache(firstLanguage);

            if (_sysCodes != null)
            {
                // Logs how many SysCode entries were found, labelled with the current thread name.
                DocumentShowMessages.DocGenMessageUserGenerate(_client, $"{_sysCodes.Count} SysCode-Entries (Template:{Thread.CurrentThread.Name})");
            }

            // Prüfen ob ThreadName das für jeden Thread definert werden kann
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name))
            {
                Thread.CurrentThread.Name = textModulItemDescription;
            }

            byte[] documentByteArray;
            // The control is disposed when the using block ends, so its content is saved into
            // documentByteArray inside the block.
            using (ServerTextControl textControl = new ServerTextControl())
            {
                documentGenerateTextControlTimer.Start();
                DocumentShowMessages.DocGenMessageOnlyTextControl(_client, "Create ServerTextControl in DocumentGenerateTemplate.GeneratedDocumentResultClass. ThreadName: " + Thread.CurrentThread.Name);
                textControl.Create();

                // Polls every 50 ms until the control reports it is created, logging an error on
                // each pass.
                while (textControl.IsCreated == false)
                {
                    DocumentShowMessages.DocGenMessageError(_client, "(GenerateDocument) TextControl was not created (Template:" + Thread.CurrentThread.Name + ")");
                    Thread.Sleep(50);
                }

                documentGenerateTextControlTimer.Stop();
                // On the first call, clears both index lists, but only when both are non-empty.
                CreateComponentIDAbsolueIndexListAndAbsolueIndexTreeStructureItemList(startFirstTime, documentConfigurationDictionariesList);
                // Builds the dictionaries only when both lists are empty. For example, lists of 5
                // and 0 entries are neither cleared above nor rebuilt here, while 5 and 3 entries
                // are cleared above and then rebuilt here.
                if (startFirstTime && proposal != null && documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Count == 0 && documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Count == 0)
                {
                    documentConfigurationDictionariesList.CreateDictionaryList(proposal);
                }

                if (startFirstTime)
                {
                    // Long texts and specialised long texts for the whole proposal are loaded once
                    // per document, before any template substitutes them.
                    _docDataAccess.LoadAllLongtextForDocument(proposal, string.Empty);
                    _docDataAccess.LoadAllSpecializedLongtextForDocument(proposal, string.Empty);
                }

                // Without a preview item, generation starts from the configuration root; in that
                // case proposal must not be null, because its Configuration.ROOT is read here.
                if (previewConfigItem == null)
                {
                    LoadTemplateAndCreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, documentGenerateTextControlTimer, textControl, generatedDocumentResultClass, documentBuilder, proposal.Configuration.ROOT);
                }
                else
                {
                    // A preview item becomes the entry point, so only that part of the
                    // configuration is used for repetition areas and multiple-callable matching.
                    LoadTemplateAndCreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, documentGenerateTextControlTimer, textControl, generatedDocumentResultClass, documentBuilder, previewConfigItem);
                }

                // Header and footer placeholders are substituted and their flags removed after all
                // templates have been merged into the control, so every section's headers and
                // footers are covered.
                DeleteQueryConditionActionFlagInHeaderFooter(textControl);
                // Table splits are inserted only after all long texts and repetition areas have
                // been expanded, so the page break markers they rely on are already present.
                _docSubstituteLongTextFields.InsertTableSplitIfNewPageInLongtext(textControl);
                _docSubstituteLongTextFields.InsertTableSplitIfNewPageInRepetitionArea(textControl);

                // Key characters, empty table rows and configuration change highlighting are
                // applied to the complete merged document; the colours and left margin come from
                // system settings.
                DocumentHelperClass.DeleteKeychar(textControl);
                DocumentHelperClass.MarkEmptyTableRows(textControl);
                DocumentHelperClass.MarkTextForChangedConfiguration(
                    textControl,
                    _sysSettingsService.GetParameterValue(SysSettingsParameter.Changes_Change_LeftMargin),
                    _sysSettingsService.GetParameterValue(SysSettingsParameter.QuantityIsNullColor),
                    _sysSettingsService.GetParameterValue(SysSettingsParameter.QuantityChangedColor),
                    _sysSettingsService.GetParameterValue(SysSettingsParameter.NewComponentColor));

                /* Removing empty pages is now a combination of the main configuration file and the document template configuration:
                 * main configuration:
                 *  FBS_RemoveEmptyPage=Yes
                 *
                 * document template configuration:
                 *  RemoveEmptyPages=Yes
                 *
                 * This allows removing empty pages for just the complete document and not for generated parts or separate text components! (version 7.1.08.2)
                 */
                if (templateSetItem == null)
                {
                    // Empty pages are removed only when no template set item was given. The block
                    // comment above explains that this is limited to generating the complete
                    // document.
                    DocumentHelperClass.RemoveEmptyPages(_client, textControl);
                }

                /*
                 * Remove secial numbering character from list item
                 */
                foreach (Paragraph p in textControl.Paragraphs.ToList().Where(x => x.ListFormat.CharBeforeNumber == '|'))
                {
                    // The type is checked again, so a '|' prefix on a list that is not numbered is
                    // left unchanged.
                    if (p.ListFormat.Type == ListType.Numbered && p.ListFormat.CharBeforeNumber == '|')
                    {
                        // '\0' removes the prefix character, and RestartNumbering false lets the
                        // list continue the previous numbering instead of starting again.
                        p.ListFormat.CharBeforeNumber = '\0';
                        p.ListFormat.RestartNumbering = false;
                    }
                }

                // The merged content is saved in TX Text Control's internal Unicode format, the
                // same format used for every load and save in this class.
                textControl.Save(out documentByteArray, BinaryStreamType.InternalUnicodeFormat);
            }

            generatedDocumentResultClass.FileData = documentByteArray;
            // TimeSpan.Add returns a new value, so the result is assigned back to the ref
            // parameter for the caller to read.
            textControlTimeSpan = textControlTimeSpan.Add(documentGenerateTextControlTimer.Elapsed);

            return generatedDocumentResultClass;
        }

        /// <summary>
        /// Löscht im Header und Footer allen QueryCondition- und ActionFlags heraus.
        /// </summary>
        /// <param name="tx">ServerTextControl.</param>
        private void DeleteQueryConditionActionFlagInHeaderFooter(ServerTextControl tx)
        {
            // alle Header und Footer
            for (int sectionsIndex = 1; sectionsIndex <= tx.Sections.Count; sectionsIndex++)
            {
                // ersetzen der Platzhalter in Kopf- und Fußzeilenfelder  für den 1. Seite Fußzeile
                var tmpFFirstPageFooter = tx.Sections[sectionsIndex].HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter);

                if (tmpFFirstPageFooter != null)
                {
                    // Placeholders are substituted before the flags are stripped, because the
                    // stripping method saves the header/footer, rewrites the bytes and loads them
                    // back.
                    _documentSubstituteTemplateFields.SubstituePlaceHolder(_client, tx, tmpFFirstPageFooter);
                    DeleteQueryConditionActionFlagInHeaderFooter(_client, tx, tmpFFirstPageFooter);
                }

                // ersetzen der Platzhalter in Kopf- und Fußzeilenfelder  für den 1. Seite Kopfzeile
                var tmpFFirstPageHeader = tx.Sections[sectionsIndex].HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader);

                if (tmpFFirstPageHeader != null)
                {
                    _documentSubstituteTemplateFields.SubstituePlaceHolder(_client, tx, tmpFFirstPageHeader);
                    DeleteQueryConditionActionFlagInHeaderFooter(_client, tx, tmpFFirstPageHeader);
                }

                // ersetzen der Platzhalter in Kopf- und Fußzeilenfelder für die Fußzeile
                var tmpFFooter = tx.Sections[sectionsIndex].HeadersAndFooters.GetItem(HeaderFooterType.Footer);

                if (tmpFFooter != null)
                {
                    _documentSubstituteTemplateFields.SubstituePlaceHolder(_client, tx, tmpFFooter);
                    DeleteQueryConditionActionFlagInHeaderFooter(_client, tx, tmpFFooter);
                }

                // ersetzen der Platzhalter in Kopf- und Fußzeilenfelder für die Kopfzeile
                var tmpFHeader = tx.Sections[sectionsIndex].HeadersAndFooters.GetItem(HeaderFooterType.Header);

                if (tmpFHeader != null)
                {
                    _documentSubstituteTemplateFields.SubstituePlaceHolder(_client, tx, tmpFHeader);
                    DeleteQueryConditionActionFlagInHeaderFooter(_client, tx, tmpFHeader);
                }
            }
        }

        /// <summary>
        /// Loads the text module for the given ID and decides how many times, and with which entry
        /// point configuration item, the template is generated. It then recurses into set children.
        /// Whatever branch is taken, SetDescriptionCanBeSpecializedTextField runs on the control
        /// before the method returns.
        /// </summary>
        private void LoadTemplateAndCreateDocumentIncludedRepetitionArea(
            DocumentSetTreeListHelperClass templateSetItem,
            Guid textModulItemTextModuleID,
            Proposal proposal,
            LangSetting languages,
            bool startFirstTime,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData,
            Stopwatch stopwatch,
            ServerTextControl tx,
            GeneratedDocumentResultClass generatedDocumentResultClass,
            DocumentBuilder documentBuilder,
            ConfigurationItem rootConfigItem)
        {
            // The text module is loaded in the first language only; the second language is applied
            // later during substitution.
            TextModule textModulItems = _identityService.Repository<ITextModuleRepository>().Load(textModulItemTextModuleID, languages.First);

            // A null or empty module skips generation and goes to the else branch at the end.
            if (textModulItems?.Count > 0)
            {
                // Only the first item of the module decides whether the template is
                // multiple-callable.
                TextModulItem textModulItem = textModulItems.FirstOrDefault();

                // Prüfen ob das Template über einen EntryPoint aufgerufen wird.
                if (!string.IsNullOrEmpty(textModulItem?.MultipleCallableFlag))
                {
                    // True when any item in the proposal's root branch has a non-empty
                    // MultipleCallableFlags value. For example, a root branch whose one item has
                    // flags "A" gives true, and a branch with no flags gives false, whatever the
                    // variable name suggests.
                    bool configItemsForMultipleCallableFlagAreNotAvailableInTheRoot = proposal.Configuration.ROOT.TreeItem.Branch().ToList().FirstOrDefault(x => !string.IsNullOrEmpty(x.MultipleCallableFlags)) != null;

                    // A null root argument falls back to the proposal root before the branch is
                    // searched.
                    if (rootConfigItem == null)
                    {
                        rootConfigItem = proposal.Configuration.ROOT;
                    }

                    // Matches items under rootConfigItem whose MultipleCallableFlags contain the
                    // template's flag; a null MultipleCallableFlags counts as no match. For
                    // example, a template flag "A" matches an item with flags containing "A".
                    var possibleEntryPointConfigItems = rootConfigItem.TreeItem.Branch().ToList()
                        .Where(x => x.MultipleCallableFlags?.Contains(textModulItem.MultipleCallableFlag) ?? false).ToList();
                    if (possibleEntryPointConfigItems.Any())
                    {
                        // The template is generated once for each matching item, so with three
                        // matches its content is created three times in succession in the same
                        // control.
                        foreach (var entryPointConfigItem in possibleEntryPointConfigItems)
                        {
                            // The DebugStopWatch only wraps the call for timing output, labelled
                            // with the item position, item description and set name.
                            using (var debugStopWatch = new DebugStopWatch($"[MultipleCallable] Creating document for ({entryPointConfigItem.Position}, {entryPointConfigItem.Description}, {templateSetItem?.Name})", false))
                            {
                                CreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, entryPointConfigItem);
                            }

                            // Set children are generated right after each entry point, with that
                            // entry point as their root, so sub-templates follow the item they
                            // belong to.
                            if (templateSetItem?.Children?.Count > 0)
                            {
                                LoadTemplateAndCreateDocumentForSubTemplates(templateSetItem, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, entryPointConfigItem);
                            }
                        }
                    }
                    else
                    {
                        // Template ohne EntryPoint im Template und ohne EntryPoint im Geschäftsvorfall - klassisches Fußtext-/Kopheader
                        if (rootConfigItem == proposal.Configuration.ROOT && !configItemsForMultipleCallableFlagAreNotAvailableInTheRoot)
                        {
                            WithDefaultTemplateCreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, null);
                        }

                        // Geschäftsvorfall mit EntryPoint aber ohne im Template. Dokument wird mit dem Template aber ohne Fuß- und Kopftexte
                        else if (!configItemsForMultipleCallableFlagAreNotAvailableInTheRoot)
                        {
                            WithDefaultTemplateCreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, rootConfigItem);
                        }
                    }
                }
                else
                {
                    // A template without a multiple-callable flag is generated once, with
                    // rootConfigItem as the possible entry point.
                    WithDefaultTemplateCreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, rootConfigItem);
                }
            }
            else
            {
                // A missing text module still sets the description field marker before the early
                // return.
                DocumentHelperClass.SetDescriptionCanBeSpecializedTextField(tx);
                return;
            }

            DocumentHelperClass.SetDescriptionCanBeSpecializedTextField(tx);
        }

        /// <summary>
        /// Methode für das Erstellen des Dokuments mit dem default-Template.
        /// </summary>
        /// <param name="templateSetItem">TemplateSetItem.</param>
        /// <param name="textModulItemTextModuleID">TextModulItemTextModuleID.</param>
        /// <param name="proposal">Proposal.</param>
        /// <param name="languages">Languages.</param>
        /// <param name="startFirstTime">StartFirstTime.</param>
        /// <param name="documentConfigurationDictionariesList">DocumentConfigurationDictionariesList.</param>
        /// <param name="textControlTimeSpan">TextControl Generation Document Time.</param>
        /// <param name="documentGeneratorTaskControlData">Document Generatot Taska Control Data.</param>
        /// <param name="stopwatch">Time Control.</param>
        /// <param name="tx">TX Text Control.</param>
        /// <param name="generatedDocumentResultClass">Generated Document.</param>
        /// <param name="documentBuilder">Document Builder.</param>
        /// <param name="previewConfigItem">PreviewConfigItem.</param>
        private void WithDefaultTemplateCreateDocumentIncludedRepetitionArea(
            DocumentSetTreeListHelperClass templateSetItem,
            Guid textModulItemTextModuleID,
            Proposal proposal,
            LangSetting languages,
            bool startFirstTime,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData,
            Stopwatch stopwatch,
            ServerTextControl tx,
            GeneratedDocumentResultClass generatedDocumentResultClass,
            DocumentBuilder documentBuilder,
            ConfigurationItem previewConfigItem)
        {
            // A specific non-root item is passed on as the entry point, while the root or null is
            // passed as null, which CreateDocumentIncludedRepetitionArea treats as generation from
            // the root.
            if (previewConfigItem != null && previewConfigItem != proposal.Configuration.ROOT)
            {
                CreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, previewConfigItem);
            }
            else
            {
                CreateDocumentIncludedRepetitionArea(templateSetItem, textModulItemTextModuleID, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, null);
            }

            // Children are handled here only for set items that have a parent, so a top-level set
            // item does not recurse through this method.
            if (templateSetItem != null && templateSetItem.Children?.Count > 0 && templateSetItem.Parent != null)
            {
                // Children of a default-template item always start from the proposal root, not
                // from the preview item.
                LoadTemplateAndCreateDocumentForSubTemplates(templateSetItem, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, proposal.Configuration.ROOT);
            }
        }

        /// <summary>
        /// Sends each child of a template set item back through
        /// LoadTemplateAndCreateDocumentIncludedRepetitionArea, so the recursion depth follows the
        /// depth of the template tree.
        /// </summary>
        private void LoadTemplateAndCreateDocumentForSubTemplates(
            DocumentSetTreeListHelperClass templateSetItem,
            Proposal proposal,
            LangSetting languages,
            bool startFirstTime,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData,
            Stopwatch stopwatch,
            ServerTextControl tx,
            GeneratedDocumentResultClass generatedDocumentResultClass,
            DocumentBuilder documentBuilder,
            ConfigurationItem rootConfigItem)
        {
            if (templateSetItem?.Children?.Count > 0)
            {
                foreach (var child in templateSetItem.Children)
                {
                    // child.TextModuleID is nullable, and Value throws InvalidOperationException
                    // for a child that has no text module ID.
                    LoadTemplateAndCreateDocumentIncludedRepetitionArea(child, child.TextModuleID.Value, proposal, languages, startFirstTime, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData, stopwatch, tx, generatedDocumentResultClass, documentBuilder, rootConfigItem);
                }
            }
        }

        /// <summary>
        /// Erstellt das Dokument mit dem Template, wenn eine Auswahl vorliegt, wird das Template mit einbezogen, wenn auch hier weitere Auswahlen vorliegen, werden diese mit einbezogen.
        /// </summary>
        /// <param name="templateSetItem">Evtl. vorinstallierte Template-Vorlagen.</param>
        /// <param name="textModulItemTextModuleID">ID des TextModulItems.</param>
        /// <param name="proposal">Der Geschäftsvorfall.</param>
        /// <param name="languages">Generierungssprachen.</param>
        /// <param name="startFirstTime">Ganz Anfang vom gesamten Dokument.</param>
        /// <param name="documentConfigurationDictionariesList">DocumentConfigurationDictionariesList.</param>
        /// <param name="textControlTimeSpan">Zeitermittlung für die Methoden, die innerhalb des TextControl-Objekts ausgeführt werden.</param>
        /// <param name="documentGeneratorTaskControlData">Document Generatot Taska Control Data.</param>
        /// <param name="stopwatch">Stopuhr wird über alle Aktionen mitgezählt (Laden Template, SubstituteFields usw deren Zeiten nicht zusätzlich extra betrachtet werden).</param>
        /// <param name="tx">Ausgangs-ServerTextControl-Objekt, in das das Template geladen wird.</param>
        /// <param name="generatedDocumentResultClass">defaultTemplateGenerateTemplate.</param>
        /// <param name="documentBuilder">DocumentBuilder-Objekt.</param>
        /// <param name="multipleCallableConfigItem">Das Konfigurationsitem, das verwendet werden soll. Bei Null wird das Root-Konfigurationsitem verwendet. Der Eintrittspunkt ist somit das Root-Konfigurationsitem.</param>
        // Laden der Templatesetauswahl
        private void CreateDocumentIncludedRepetitionArea(
            DocumentSetTreeListHelperClass templateSetItem,
            Guid textModulItemTextModuleID,
            Proposal proposal,
            LangSetting languages,
            bool startFirstTime,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData,
            Stopwatch stopwatch,
            ServerTextControl tx,
            GeneratedDocumentResultClass generatedDocumentResultClass,
            DocumentBuilder documentBuilder,
            ConfigurationItem multipleCallableConfigItem)
        {
            // Without a set item, multiple headers are allowed only when an entry point item is
            // given; with a set item, the set item's own setting decides.
            bool generatingSet = false;
            bool isMultipleHeaderAllowed = multipleCallableConfigItem != null;

            if (templateSetItem != null)
            {
                generatingSet = true;
                isMultipleHeaderAllowed = templateSetItem.IsMultipleHeaderAllowed;
            }

            // The template is loaded into the shared control before any text field, header or
            // repetition area is examined.
            LoadTemplate(textModulItemTextModuleID, languages.First, ref textControlTimeSpan, stopwatch, tx, isMultipleHeaderAllowed, generatingSet);

            List<HeaderFooter> headersAndFooters;
            HeaderFooter currentHeader;
            HeaderFooter currentFirstPageHeader;
            HeaderFooter currentFooter;
            HeaderFooter currentFirstPageFooter;

            // tx.TextFields splitten nach '\n' wenn der Absatz Länger als der Text selber ist (DEV-Date Sep 30, 2022, 12:59 PM)
            foreach (TextField entry in tx.TextFields)
            {
                // Empty fields are skipped, which also keeps the Text[0] access below from
                // failing.
                if (entry.Text == string.Empty)
                {
                    continue;
                }

                // Character code 160 is a non-breaking space. Only a field whose text starts with
                // it and whose start plus length reaches beyond the document text length is
                // rewritten.
                if (entry.Text[0] == 160 && entry.Start + entry.Length > tx.Text.Length)
                {
                    // A new field is created with the old text, and the old field is removed.
                    TextField entrySplit = new TextField(entry.Text);
                    int tmpStart = entry.Start;
                    tx.TextFields.Remove(entry, true);
                    tx.Selection.Start = tmpStart - 1;
                    tx.Selection.Length = entrySplit.Text.Length;
                    // Inserts a space and a line break around the field's old position, then
                    // re-adds the field at its old start and deletes one character before that
                    // position.
                    tx.Selection.Text = $" {Environment.NewLine}";
                    tx.Selection.Start = tmpStart;
                    tx.Selection.Length = 0;
                    tx.TextFields.Add(entrySplit);
                    tx.Selection.Start = tmpStart - 1;
                    tx.Selection.Length = 1;
                    tx.Selection.Text = string.Empty;
                    // Only the first such field is rewritten; the loop stops right after changing
                    // the collection it iterates.
                    break;
                }
            }

            // Obtain headers and footer
            headersAndFooters = CheckForHeaderAndFooter(startFirstTime, tx, generatedDocumentResultClass, out currentHeader, out currentFirstPageHeader, out currentFooter, out currentFirstPageFooter);

            DocumentShowMessages.DocGenMessageCallingMethods(_client, "SearchRepetitionArea Begin: (Template:" + Thread.CurrentThread.Name + ")");

            // LongText is set to "true": it was false in ToolBelt. In Server I must use the Auftrags-HELs after each other
            string decimalFormatString = "#.###.###,00";
            // The set item is passed and no header/footer is given, so this pass expands
            // repetition areas in the body, restricted to the entry point item when one is given.
            string repetitionString = _docSubstituteRepetitionArea.SearchRepetitionArea(_client, tx, proposal, templateSetItem, null, multipleCallableConfigItem, null, decimalFormatString, true, languages.First, languages.Second, _sysCodes, documentBuilder.RepetitionAreaList, languages.Profile, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData);
            DocumentShowMessages.DocGenMessageCallingMethods(_client, "SearchRepetitionArea End: (Template:" + Thread.CurrentThread.Name + ")");

            // Body template fields are substituted with the shared builder's field list and the
            // empty format string, restricted to the entry point item when one is given.
            _documentSubstituteTemplateFields.SubstituteTemplateFields(_client, documentBuilder.DocSubstituteFields, proposal, null, tx, null, _formatString, false, languages.First, languages.Second, _sysCodes, languages.Profile, ref textControlTimeSpan, multipleCallableConfigItem);

            // Ermitteln der LongText-Würtschen.
            _docSubstituteLongTextFields.SubstituteLongtext(_client, proposal, tx, null, null, languages, true, _sysCodes, ref textControlTimeSpan);

            // Markieren, wenn zum Aufruf Tabellenzeilen nicht geändert wurden (werden dann auch gelöscht)
            DocumentHelperClass.MarkEmptyTableRows(tx);

            // The builder combines the control content with the repetition string into a new
            // document byte array.
            byte[] documentByteArray = documentBuilder.GenerateServerDocument(tx, null, repetitionString, DocumentShowMessages.OfDetailShowDocmentGeneratorMessages, ref textControlTimeSpan);
            DocumentShowMessages.DocGenMessageUserGenerate(_client, "GenerateDocument End: (Template:" + Thread.CurrentThread.Name + ")");

            var documentSubstituteAttributeFields = new DocumentSubstituteAttributeFields(_identityService, _docDataAccess.SysCodesService);
            // Query condition and action flags are stripped from the generated bytes before they
            // are loaded back.
            var bytes = documentSubstituteAttributeFields.DeleteQueryConditionActionFlag(_client, documentByteArray, false);

            LoadSettings ls = new LoadSettings
            {
                ValidateFormat = true,
            };

            try
            {
                // Null bytes skip the reload, so the control keeps its content from before
                // generation.
                if (bytes != null)
                {
                    tx.Load(bytes, BinaryStreamType.InternalUnicodeFormat, ls);
                }
            }
            catch (Exception ex)
            {
                // The error text names the template through the thread name and keeps only the
                // original message; it is reported to the client and then thrown as
                // DocumentGeneratingException.
                string errorMessage = $"ERROR in Methode CreateDocumentIncludedRepetitionArea (Template:{Thread.CurrentThread.Name}){Environment.NewLine}{ex.Message}";
                DocumentShowMessages.CreateDocumentGeneratorMessages(_client, errorMessage, DocumentGeneratorOfDetailMessagesEnums.OfDetails.FEHLER);
                throw new DocumentGeneratingException(errorMessage);
            }

            // True when there is no set item or the set item is at the top of the tree.
            bool isTheEntryPointOnRoot = templateSetItem?.Parent == null;

            SubstituteHeaderAndFooterFields(
                proposal: proposal,
                entryPointConfigItem: multipleCallableConfigItem,
                languages: languages,
                documentConfigurationDictionariesList: documentConfigurationDictionariesList,
                textControlTimeSpan: ref textControlTimeSpan,
                tx: tx,
                headersAndFooters: headersAndFooters,
                currentHeader: currentHeader,
                currentFirstPageHeader: currentFirstPageHeader,
                currentFooter: currentFooter,
                currentFirstPageFooter: currentFirstPageFooter,
                documentBuilder: documentBuilder,
                generatedDocumentResultClass: generatedDocumentResultClass,
                stopwatch: stopwatch,
                setHeader: isTheEntryPointOnRoot,
                multipleCallableConfigItem: multipleCallableConfigItem,
                documentGeneratorTaskControlData: documentGeneratorTaskControlData);
        }

        /// <summary>
        /// Removes query condition and action flags from one header or footer by saving its
        /// content, stripping the flags from the bytes and loading the result back in place.
        /// </summary>
        private void DeleteQueryConditionActionFlagInHeaderFooter(IClientCommunicationService client, ServerTextControl tx, HeaderFooter headerFooter)
        {
            // A missing header/footer or one without a selection is left unchanged.
            if (headerFooter?.Selection == null)
            {
                return;
            }

            var substituteAttributeFields = new DocumentSubstituteAttributeFields(_identityService, _docDataAccess.SysCodesService);

            // Activate makes the header/footer the target of Selection, and Deactivate at the end
            // returns editing to the main text.
            headerFooter.Activate();
            headerFooter.Selection.Save(out byte[] documentByteArray, BinaryStreamType.InternalUnicodeFormat);
            documentByteArray = substituteAttributeFields.DeleteQueryConditionActionFlag(client, documentByteArray, false);

            // Images, fields, application fields and tables are cleared before the text is
            // deleted, so the reloaded bytes do not produce duplicate objects.
            headerFooter.Images.Clear();
            headerFooter.TextFields.Clear(false);
            headerFooter.ApplicationFields.Clear(false);
            headerFooter.Tables.Clear();

            headerFooter.Selection.Start = 0;
            // The selection spans everything except the last character, and that range is replaced
            // with nothing before the stripped content is loaded into the selection.
            headerFooter.Selection.Length = headerFooter.Selection.Text.Length - 1;
            headerFooter.Selection.Text = string.Empty;

            LoadSettings ls = new LoadSettings
            {
                ValidateFormat = true,
            };

            headerFooter.Selection.Load(documentByteArray, BinaryStreamType.InternalUnicodeFormat, ls);
            headerFooter.Deactivate();
        }

        /// <summary>
        /// Runs the header/footer substitution, then records the resulting header and footer
        /// objects on the result and saves each non-empty one as a byte array. Stopwatch time for
        /// those saves is added to the caller's stopwatch.
        /// </summary>
        private void SubstituteHeaderAndFooterFields(
            Proposal proposal,
            ConfigurationItem entryPointConfigItem,
            LangSetting languages,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            ref TimeSpan textControlTimeSpan,
            ServerTextControl tx,
            List<HeaderFooter> headersAndFooters,
            HeaderFooter currentHeader,
            HeaderFooter currentFirstPageHeader,
            HeaderFooter currentFooter,
            HeaderFooter currentFirstPageFooter,
            DocumentBuilder documentBuilder,
            GeneratedDocumentResultClass generatedDocumentResultClass,
            Stopwatch stopwatch,
            bool setHeader,
            ConfigurationItem multipleCallableConfigItem,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            DocumentShowMessages.DocGenMessageCallingMethods(_client, "SubstituteHeaderAndFooterFields Begin: (Template:" + Thread.CurrentThread.Name + ")");

            HeaderFooter currentOutHeader;
            HeaderFooter currentOutFirstPageHeader;
            HeaderFooter currentOutFooter;
            HeaderFooter currentOutFirstPageFooter;
            // The incoming header/footer parameters are overwritten with the objects found after
            // substitution, because the reloads inside SubstituteHeaderFooter replace the
            // control's header and footer objects.
            SubstituteHeaderFooter(proposal, tx, entryPointConfigItem, languages, headersAndFooters, documentBuilder, documentConfigurationDictionariesList, out currentOutHeader, out currentOutFirstPageHeader, out currentOutFooter, out currentOutFirstPageFooter, ref textControlTimeSpan, multipleCallableConfigItem, documentGeneratorTaskControlData);
            currentFirstPageFooter = currentOutFirstPageFooter;
            currentFirstPageHeader = currentOutFirstPageHeader;
            currentFooter = currentOutFooter;
            currentHeader = currentOutHeader;

            if (currentFirstPageHeader != null)
            {
                // The object is stored even when it is empty; its byte array is then left as reset
                // in CheckForHeaderAndFooter.
                generatedDocumentResultClass.FirstHeader = currentOutFirstPageHeader;
                SaveSettings hdrOptionsFirst = new SaveSettings();
                // A header counts as non-empty when it has text, images or application fields;
                // only then is it saved.
                if (currentFirstPageHeader.Selection.Text != string.Empty ||
                    currentFirstPageHeader.Images.Count > 0 ||
                    currentFirstPageHeader.ApplicationFields.Count > 0)
                {
                    // The save is timed on the shared stopwatch, so it is added to
                    // textControlTimeSpan when Generate ends.
                    stopwatch.Start();
                    currentFirstPageHeader.Selection.Save(out byte[] tempPageHeader, BinaryStreamType.InternalUnicodeFormat, hdrOptionsFirst);
                    stopwatch.Stop();
                    generatedDocumentResultClass.FirstHeaderByteArray = tempPageHeader;
                }
            }

            if (currentHeader != null)
            {
                generatedDocumentResultClass.Header = currentOutHeader;
                SaveSettings hdrOptions = new SaveSettings();
                if (currentHeader.Selection.Text != string.Empty ||
                    currentHeader.Images.Count > 0 ||
                    currentHeader.ApplicationFields.Count > 0)
                {
                    stopwatch.Start();
                    currentHeader.Selection.Save(out byte[] tempHeader, BinaryStreamType.InternalUnicodeFormat, hdrOptions);
                    stopwatch.Stop();
                    generatedDocumentResultClass.HeaderByteArray = tempHeader;
                }
            }

            // A first-page footer falls back to the normal footer, so both byte arrays can hold
            // the same footer content.
            if (currentFirstPageFooter != null)
            {
                generatedDocumentResultClass.FirstFooter = currentOutFirstPageFooter;
                SaveSettings ftrOptions = new SaveSettings();
                if (currentFirstPageFooter.Selection.Text != string.Empty ||
                    currentFirstPageFooter.Images.Count > 0 ||
                    currentFirstPageFooter.ApplicationFields.Count > 0)
                {
                    stopwatch.Start();
                    currentFirstPageFooter.Selection.Save(out byte[] tempPageFooter, BinaryStreamType.InternalUnicodeFormat, ftrOptions);
                    stopwatch.Stop();
                    generatedDocumentResultClass.FirstFooterByteArray = tempPageFooter;
                }
            }

            if (currentFooter != null)
            {
                generatedDocumentResultClass.Footer = currentOutFooter;
                SaveSettings ftrOptions = new SaveSettings();
                if (currentFooter.Selection.Text != string.Empty ||
                    currentFooter.Images.Count > 0 ||
                    currentFooter.ApplicationFields.Count > 0)
                {
                    stopwatch.Start();
                    currentFooter.Selection.Save(out byte[] tempFooter, BinaryStreamType.InternalUnicodeFormat, ftrOptions);
                    stopwatch.Stop();
                    generatedDocumentResultClass.FooterByteArray = tempFooter;
                }
            }

            DocumentShowMessages.DocGenMessageCallingMethods(_client, "SubstituteHeaderAndFooterFields End: (Template:" + Thread.CurrentThread.Name + ")");
        }

        /// <summary>
        /// Picks the last section of the loaded template, optionally records its page layout,
        /// clears the result's header/footer byte arrays, and returns every header and footer
        /// present.
        /// </summary>
        private List<HeaderFooter> CheckForHeaderAndFooter(bool startFirstTime, ServerTextControl tx, GeneratedDocumentResultClass generatedDocumentResultClass, out HeaderFooter currentHeader, out HeaderFooter currentFirstPageHeader, out HeaderFooter currentFooter, out HeaderFooter currentFirstPageFooter)
        {
            DocumentShowMessages.DocGenMessageCallingMethods(_client, "CheckForHeaderAndFooter Begin: (Template:" + Thread.CurrentThread.Name + ")");

            // get the last section
            var section = tx.Sections.GetItem();
            // When a section is found, it is replaced by the last section, index Count, so the
            // later sections of multi-section templates decide the headers and footers.
            if (section != null)
            {
                section = tx.Sections[tx.Sections.Count];
            }

            if (startFirstTime)
            {
                // save the page unit and margin in the generated result
                generatedDocumentResultClass.PageUnit = tx.PageUnit;
                generatedDocumentResultClass.PageMargin = new PageMargins(section.Format.PageMargins.Left, section.Format.PageMargins.Top, section.Format.PageMargins.Right, section.Format.PageMargins.Bottom);
            }

            // Find possible headers and footers
            List<HeaderFooter> headersAndFooters = new List<HeaderFooter>();
            currentHeader = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
            // A missing first-page header falls back to the normal header, and the same applies to
            // the first-page footer just below.
            currentFirstPageHeader = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader) ?? currentHeader;
            currentFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
            currentFirstPageFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter) ?? currentFooter;
            // The byte arrays are reset because the result object is shared by every template of
            // the call; without this, the last template's headers would stay in the result even
            // when the current template has none.
            generatedDocumentResultClass.HeaderByteArray = null;
            generatedDocumentResultClass.FirstHeaderByteArray = null;
            generatedDocumentResultClass.FooterByteArray = null;
            generatedDocumentResultClass.FirstFooterByteArray = null;

            // Add headers and footers if they exist
            if (currentHeader != null)
            {
                headersAndFooters.Add(currentHeader);
            }

            if (currentFirstPageHeader != null)
            {
                headersAndFooters.Add(currentFirstPageHeader);
            }

            if (currentFooter != null)
            {
                headersAndFooters.Add(currentFooter);
            }

            if (currentFirstPageFooter != null)
            {
                headersAndFooters.Add(currentFirstPageFooter);
            }

            DocumentShowMessages.DocGenMessageCallingMethods(_client, "CheckForHeaderAndFooter End: (Template:" + Thread.CurrentThread.Name + ")");

            return headersAndFooters;
        }

        /// <summary>
        /// lädt das TXT Template aus der Datenbank.
        /// </summary>
        /// <param name="textModulItemTextModuleID">TextModulItemTextModuleID.</param>
        /// <param name="firstLanguage">1.Sprache.</param>
        /// <param name="textControlTimeSpan">TextControlTimeSpan.</param>
        /// <param name="stopwatch">TextControlTimeSpan.</param>
        /// <param name="tx">TX Textcontrol.</param>
        /// <param name="isMultipleHeaderAllowed">Mehrer Header.</param>
        /// <param name="generatingSet">Gibt an, ob es sich hier um eine Templateset-Erstellung, also Gruppierung von mehreren Templates, handelt.</param>
        private void LoadTemplate(
            Guid textModulItemTextModuleID,
            string firstLanguage,
            ref TimeSpan textControlTimeSpan,
            Stopwatch stopwatch,
            ServerTextControl tx,
            bool isMultipleHeaderAllowed,
            bool generatingSet)
        {
            // Logs the start and end of loading with the text module ID and first language, and
            // times the data access load on the shared stopwatch.
            DocumentShowMessages.DocGenMessageUserGenerate(_client, $"LoadTemplate Begin: (Template:{Thread.CurrentThread.Name} / TextModuleID: {textModulItemTextModuleID} FirstLanguage: {firstLanguage}) ");

            stopwatch.Start();
            _docDataAccess.LoadTemplate(tx, textModulItemTextModuleID, firstLanguage, ref textControlTimeSpan, isMultipleHeaderAllowed, generatingSet);
            stopwatch.Stop();

            DocumentShowMessages.DocGenMessageUserGenerate(_client, $"LoadTemplate End: (Template:{Thread.CurrentThread.Name} / TextModuleID: {textModulItemTextModuleID} FirstLanguage: {firstLanguage}) ");
        }

        /// <summary>
        /// On the first call of a document, empties both index lists, but only when both contain
        /// entries. Generate then rebuilds them when both are empty.
        /// </summary>
        private void CreateComponentIDAbsolueIndexListAndAbsolueIndexTreeStructureItemList(
            bool startFirstTime,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList)
        {
            DocumentShowMessages.DocGenMessageCallingMethods(_client, "Create ComponentIDAbsolueIndexList and AbsolueIndexTreeStructureItemList Begin: (Template:" + Thread.CurrentThread.Name + ")");

            if (startFirstTime)
            {
                if (documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Count != 0 && documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Count != 0)
                {
                    documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Clear();
                    documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Clear();
                }
            }

            DocumentShowMessages.DocGenMessageCallingMethods(_client, "Create ComponentIDAbsolueIndexList and AbsolueIndexTreeStructureItemList End: (Template:" + Thread.CurrentThread.Name + ")");
        }

        /// <summary>
        /// Die FooterHeader-Texte werden in die Repetitionarea eingelesen.
        /// </summary>
        /// <param name="proposal">Geschäftsvorfall.</param>
        /// <param name="tx">TXTextControl.</param>
        /// <param name="entryPointConfigItem">Entry Point.</param>
        /// <param name="languages">Languages.</param>
        /// <param name="headersAndFooters">Die FooterHeaderListe.</param>
        /// <param name="documentBuilder">Document Builder.</param>
        /// <param name="documentConfigurationDictionariesList">Temporäre Abbilder einiger Tabellen für die Generierung.</param>
        /// <param name="currentOutHeader">Current Header.</param>
        /// <param name="currentOutFirstPageHeader">Current First Page Header.</param>
        /// <param name="currentOutFooter">Current Footer.</param>
        /// <param name="currentOutFirstPageFooter">Current First Page Footer.</param>
        /// <param name="textControlTimeSpan">textControlTimeSpan.</param>
        /// <param name="multipleCallableConfigItem">Das Konfigurationsitem, das verwendet werden soll. Bei Null wird das Root-Konfigurationsitem verwendet. Der Eintrittspunkt ist somit das Root-Konfigurationsitem.</param>
        /// <param name="documentGeneratorTaskControlData">Document Generatot Taska Control Data.</param>
        private void SubstituteHeaderFooter(
            Proposal proposal,
            ServerTextControl tx,
            ConfigurationItem entryPointConfigItem,
            LangSetting languages,
            List<HeaderFooter> headersAndFooters,
            IDocumentBuilder documentBuilder,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            out HeaderFooter currentOutHeader,
            out HeaderFooter currentOutFirstPageHeader,
            out HeaderFooter currentOutFooter,
            out HeaderFooter currentOutFirstPageFooter,
            ref TimeSpan textControlTimeSpan,
            ConfigurationItem multipleCallableConfigItem,
            DocumentGeneratorTaskControlData documentGeneratorTaskControlData = null)
        {
            // Times only the reloads in the loop; the total is added to textControlTimeSpan after
            // the loop.
            var sw = new Stopwatch();
            // The types are recorded before the loop, because each reload replaces the
            // header/footer objects and they are looked up again by type.
            var headerFooterTypes = headersAndFooters.ConvertAll(headerFooter => headerFooter.Type);
            for (var headerFooterIndex = 0; headerFooterIndex < headersAndFooters.Count; headerFooterIndex++)
            {
                var headerFooter = headersAndFooters[headerFooterIndex];
                DocumentShowMessages.DocGenMessageAll(_client, "SearchHeaderAndFooterRepetitionArea Begin: (Template:" + Thread.CurrentThread.Name + ")");
                string decimalFormatString = "#.###.###,00";
                // No set item is passed and the current header/footer is given, so repetition
                // areas are searched only inside it.
                string repetitionString = _docSubstituteRepetitionArea.SearchRepetitionArea(_client, tx, proposal, null, null, entryPointConfigItem, headerFooter, decimalFormatString, true, languages.First, languages.Second, _sysCodes, documentBuilder.RepetitionAreaList, languages.Profile, documentConfigurationDictionariesList, ref textControlTimeSpan, documentGeneratorTaskControlData);
                DocumentShowMessages.DocGenMessageAll(_client, "SearchHeaderAndFooterRepetitionArea End: (Template:" + Thread.CurrentThread.Name + ")");

                DocumentShowMessages.DocGenMessageAll(_client, "SubstituteHeaderAndFooterFields Begin: (Template:" + Thread.CurrentThread.Name + ")");
                // Template fields are substituted inside the current header/footer, with the
                // shared builder's field list and the entry point item.
                _documentSubstituteTemplateFields.SubstituteTemplateFields(_client, documentBuilder.DocSubstituteFields, proposal, null, tx, headerFooter, _formatString, false, languages.First, languages.Second, _sysCodes, languages.Profile, ref textControlTimeSpan, multipleCallableConfigItem);
                DocumentShowMessages.DocGenMessageAll(_client, "SubstituteHeaderAndFooterFields End: (Template:" + Thread.CurrentThread.Name + ")");

                DocumentShowMessages.DocGenMessageAll(_client, "SubstituteHeaderAndFooterLongTextAndTextPreserve Begin: (Template:" + Thread.CurrentThread.Name + ")");
                // LongText is set to "true": it was false in ToolBelt. In Server I must use the Auftrags-HELs after each other.
                _docSubstituteLongTextFields.SubstituteLongtext(_client, proposal, tx, headerFooter, null, languages, true, _sysCodes, ref textControlTimeSpan);
                DocumentShowMessages.DocGenMessageAll(_client, "SubstituteHeaderAndFooterLongTextAndTextPreserve End: (Template:" + Thread.CurrentThread.Name + ")");

                DocumentShowMessages.DocGenMessageAll(_client, "MarkEmptyTableRows Begin: (DocumentGenerateTemplate HeaderFooter:" + Thread.CurrentThread.Name + ")");

                // Markieren, wenn zum Aufruf Tabellenzeilen nicht geändert wurden (werden dann auch gelöscht)
                DocumentHelperClass.MarkEmptyTableRows(tx);
                DocumentShowMessages.DocGenMessageAll(_client, "MarkEmptyTableRows End: (DocumentGenerateTemplate HeaderFooter:" + Thread.CurrentThread.Name + ")");
                // Bytes are generated for the current header/footer, with its repetition string,
                // and loaded back into the whole control below.
                var bytes = documentBuilder.GenerateServerDocument(tx, headerFooter, repetitionString, DocumentShowMessages.OfDetailShowDocmentGeneratorMessages, ref textControlTimeSpan);

                DocumentShowMessages.DocGenMessageAll(_client, "InsertHeaderAndFooterInformation Begin: (Template:" + Thread.CurrentThread.Name + ")");
                LoadSettings ls = new LoadSettings
                {
                    ValidateFormat = true,
                };

                sw.Start();
                // Loading replaces the control content, so the header/footer objects held in the
                // list become outdated.
                tx.Load(bytes, BinaryStreamType.InternalUnicodeFormat, ls);
                sw.Stop();
                // Later list entries are fetched again from the last section by their recorded
                // type. For example, after the first of four entries is processed, entries 2 to 4
                // are looked up again.
                for (var remainingIndex = headerFooterIndex + 1; remainingIndex < headersAndFooters.Count; remainingIndex++)
                {
                    headersAndFooters[remainingIndex] = tx.Sections[tx.Sections.Count].HeadersAndFooters.GetItem(headerFooterTypes[remainingIndex]);
                }
                DocumentShowMessages.DocGenMessageAll(_client, "InsertHeaderAndFooterInformation End: (Template:" + Thread.CurrentThread.Name + ")");
            }

            // The out values start as null and stay null unless a last section is found.
            currentOutHeader = null;
            currentOutFirstPageHeader = null;
            currentOutFooter = null;
            currentOutFirstPageFooter = null;

            // get the last section
            var section = tx.Sections[tx.Sections.Count];
            if (section != null)
            {
                currentOutHeader = section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                currentOutFirstPageHeader = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader) ?? section.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                currentOutFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                currentOutFirstPageFooter = section.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter) ?? section.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
            }

            textControlTimeSpan = textControlTimeSpan.Add(sw.Elapsed);
        }
    }
}
