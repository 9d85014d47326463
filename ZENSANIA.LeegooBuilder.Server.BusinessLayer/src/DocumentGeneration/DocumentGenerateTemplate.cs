/*
 * Builds one generated document from a stored template and returns its bytes together with the
 * page margins and the saved header and footer parts. When startFirstTime is set it first loads
 * shared proposal data: companies, dictionaries and long texts. It then loads the template into a
 * fresh ServerTextControl and substitutes fields in each header and footer before the body. Every
 * pass runs repetition areas, template fields, long texts and empty-row marking in that order, and
 * DocumentBuilder then renders the control into bytes. SysCodes is cached on the instance and
 * reused across calls. A Stopwatch and the ref textControlTimeSpan collect the time spent in text
 * control work.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Threading;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// This class is uses to generate a Word document with the template substitution method or replace text method.
    /// </summary>
    public class DocumentGenerateTemplate:IDocumentGenerateTemplate
    {
        /// <summary>
        /// TextControl server messages from documentbuilder
        /// </summary>
        private readonly ObservableCollection<TextMessage> textControlMessages;

        /// <summary>
        /// TextControl server messages
        /// </summary>
        public ObservableCollection<TextMessage> TextControlMessages
        {
            // Returns the collection created empty in the constructor; being an
            // ObservableCollection, subscribers are notified when items are added or removed.
            get { return textControlMessages; }
        }

        /// <summary>
        /// Client, WCF interface to client
        /// </summary>
        private readonly IClientCommunicationService client;

        /// <summary>
        /// Client, WCF interface to client
        /// </summary>
        private IClientCommunicationService Client
        {
            get { return client; }
        }

        /// <summary>
        /// Proposalservice
        /// </summary>
        private readonly IProposalService proposalService;

        /// <summary>
        /// Proposalservice
        /// </summary>
        private IProposalService ProposalService
        {
            get { return proposalService; }
        }

        /// <summary>
        /// DocDataAccess, used for a DataAccess-Layer
        /// </summary>
        private readonly IDocumentsDataAccess docDataAccess;

        /// <summary>
        /// DocDataAccess, used for a DataAccess-Layer
        /// </summary>
        private IDocumentsDataAccess DocDataAccess
        {
            get { return docDataAccess; }
        }

        /// <summary>
        /// Checks the syntax of the substitution fields
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax;

        /// <summary>
        /// SysCodes, used for access the syscodes db table
        /// </summary>
        private SysCodes sysCodes;

        /// <summary>
        /// SysCodes, used for access the syscodes db table
        /// </summary>
        private SysCodes SysCodes 
        {
            // Cache for the sys codes. GenerateDocument replaces it only while Count is 0, so the
            // codes loaded in the first language of that first call are reused by every later call
            // on this instance, whatever language those calls pass.
            get { return sysCodes; }
            set { sysCodes = value; }
        }

        /// <summary>
        /// Save StartTime, used for a time test.
        /// </summary>
        private int StartTime;

        /// <summary>
        /// Define Number-Format in document
        /// </summary>
        private string formatString;

        /// <summary>
        /// Define Number-Format in document
        /// </summary>
        private string FormatString
        {
            // Number format handed to every template-field substitution, in the body and in the
            // headers and footers; repetition area searches get their own literal pattern instead
            // of this one.
            get { return formatString; }
            set { formatString = value; }
        }

        /// <summary>
        /// Store repetition area
        /// </summary>
        private readonly DocumentSearchAndLoadRepetitionArea docSubstituteRepetitionArea;

        /// <summary>
        /// Store repetition area
        /// </summary>
        private DocumentSearchAndLoadRepetitionArea DocSubstituteRepetitionArea
        {
            get { return docSubstituteRepetitionArea; }
        }

        /// <summary>
        /// Store longtext area
        /// </summary>
        private readonly DocumentSubstituteLongTextFields docSubstituteLongTextFields;
        
        /// <summary>
        /// Store longtext area
        /// </summary>
        private DocumentSubstituteLongTextFields DocSubstituteLongTextFields
        {
            get { return docSubstituteLongTextFields; }
        }

        /// <summary>
        /// DocumentSubstituteTemplateFields
        /// </summary>
        private readonly DocumentSubstituteTemplateFields documentSubstituteTemplateFields;

        /// <summary>
        /// DocumentSubstituteTemplateFields
        /// </summary>
        private DocumentSubstituteTemplateFields DocumentSubstituteTemplateFields
        {
            get { return documentSubstituteTemplateFields; }
        }


        /// <summary>
        /// This class generate a Document with the substitution or replace text mode.
        /// </summary>
        /// <param name="client">From this interface you get the Client</param>
        /// <param name="proposalService">From this interface you get a current Proposal</param>
        /// <param name="docDataAccess">using database interface for Document</param>
        /// <param name="customDefinitionsContainerClass">Note: On the client-server computed fields like customfields cannot be handled!</param>
        /// <param name="checkSubstitutionFieldSyntax">Check the syntax on the client of the template</param>
        public DocumentGenerateTemplate(IClientCommunicationService client, IProposalService proposalService, IDocumentsDataAccess docDataAccess, ICustomDefinitionsContainerClass customDefinitionsContainerClass, ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax)
        {
            // Only references are stored here. The three substitution helpers below each receive
            // the same custom definitions container and the same syntax checker instance, so they
            // share both.
            this.client = client;
            this.proposalService = proposalService;
            this.docDataAccess = docDataAccess;
            this.checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;

            docSubstituteRepetitionArea = new DocumentSearchAndLoadRepetitionArea(customDefinitionsContainerClass, checkSubstitutionFieldSyntax);
            documentSubstituteTemplateFields = new DocumentSubstituteTemplateFields(customDefinitionsContainerClass, checkSubstitutionFieldSyntax);
            docSubstituteLongTextFields = new DocumentSubstituteLongTextFields(customDefinitionsContainerClass, checkSubstitutionFieldSyntax);

            // SysCodes starts as an empty collection, so the first GenerateDocument call sees
            // Count 0 and loads it from the repository.
            textControlMessages = new ObservableCollection<TextMessage>();
            sysCodes = new SysCodes();
            // Default number format for template fields; the setter is used only here, so this
            // value holds for every call.
            FormatString = "###.###.##0,00";
        }

        /// <summary>
        /// To generated the document.
        /// </summary>
        /// <param name="templateSetItem">DocumentSetTreeListHelperClass item (templateSetItem) including all into the client filled templates.</param>
        /// <param name="textModulItemDescription">Current textModul item description.</param>
        /// <param name="textModulItemTextModuleID">Current item textModul DB-Key.</param>
        /// <param name="proposal">Current Proposal</param>
        /// <param name="firstLanguage">FirstLanguage</param>
        /// <param name="secondLanguage">SecondLanguage</param>
        /// <param name="startFirstTime">startFirstTime</param>
        /// <param name="cultureProfile">Culture-Profile für Datums-/Decimalstring</param>
        /// <param name="documentBinaryStreamType">Binary Stream Type</param>
        /// <param name="customDefinitionsContainerClass">Note: On the client-server computed fields like customfields cannot be handled!</param>
        /// <param name="documentConfigurationDictionariesList">documentConfigurationDictionariesList</param>
        /// <param name="textControlTimeSpan">textControlTimeSpan as control variable how long creation takes</param>
        /// <returns>The generated document as byte[] together with its page margins, headers and footers.</returns>
        public GeneratedDocumentResultClass GenerateDocument(DocumentSetTreeListHelperClass templateSetItem, string textModulItemDescription, Guid textModulItemTextModuleID,
            Proposal proposal, string firstLanguage, string secondLanguage, bool startFirstTime, string cultureProfile, int documentBinaryStreamType, 
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList, 
            ICustomDefinitionsContainerClass customDefinitionsContainerClass, ref TimeSpan textControlTimeSpan)
        {
            // One Stopwatch accumulates over every Start/Stop pair below: control creation,
            // template load and the header/footer saves. Its total is added to textControlTimeSpan
            // just before returning, on top of what the callees receive through the ref parameter.
            Stopwatch watch = new Stopwatch();

            // A new DocumentBuilder per call. Its RepetitionAreaList and DocSubstituteFields are
            // passed to the header/footer passes and to the body pass alike. It also renders the
            // control into bytes at the end of each pass.
            DocumentBuilder documentBuilder = new DocumentBuilder(Client, customDefinitionsContainerClass, checkSubstitutionFieldSyntax);

            GeneratedDocumentResultClass generatedDocumentResultClass = new GeneratedDocumentResultClass();
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "GenerateDocument Begin: " + textModulItemDescription, 0);
                
            // Load the CompanyList which filled the client
            if (startFirstTime)
            {
                // Companies, persons and owners are loaded into the proposal only when
                // startFirstTime is set; calls with startFirstTime false skip this and use what
                // the proposal already holds.
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadCompaniesPersonsAndOwners Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
                this.ProposalService.LoadCompaniesPersonsAndOwners(proposal);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadCompaniesPersonsAndOwners End: (Template:" + Thread.CurrentThread.Name + ")", 0);
            }
                
            // Load SysCodes
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadSysCodes Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
            // Loads the codes only while the cached collection is empty; the loaded collection
            // replaces the instance field through the setter.
            if (SysCodes.Count == 0)
            {
                SysCodes = DataRepository.Repository<ISysCodesRepository>().LoadSysCodes(firstLanguage);
            }
            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadSysCodes End: (Template:" + Thread.CurrentThread.Name + ")", 0);

            // Set name if not yet done
            if (Thread.CurrentThread.Name == "" || Thread.CurrentThread.Name == null)
            {
                // The thread name labels every later log message. Messages written above this
                // point use whatever name the thread already had, which may be empty. Once set,
                // the name stays for later calls on the same thread, because it is only assigned
                // when empty or null.
                Thread.CurrentThread.Name = textModulItemDescription;
            }

            // Declared outside the using block so the rendered bytes outlive disposal of the text
            // control at the end of the block.
            byte[] generatedDocument = null;
            /// If it is a template, there is a change that the TextControl opens with the created template, but it creates for the next template, the last template!!! For that closing the textControl every time
            using (ServerTextControl textControlObject = new ServerTextControl())
            {
                // A new ServerTextControl is created for each call and disposed at the end of the
                // block; Create() must have succeeded before the template can be loaded. The loop
                // waits 50 ms per pass while IsCreated is false, logging each pass.
                watch.Start();
                textControlObject.Create();
                while (textControlObject == null || !textControlObject.IsCreated)
                {
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "(GenerateDocument) TextControl was not created (Template:" + Thread.CurrentThread.Name + ")", 1);
                    Thread.Sleep(50);
                }
                watch.Stop();

                ///Use, when starting Template!
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Create ComponentIDAbsolueIndexList and AbsolueIndexTreeStructureItemList Begin: (Template:" + Thread.CurrentThread.Name + ")", 2);
                // On a first run both dictionaries are cleared, but only when both already hold
                // entries; the next check then finds both empty and rebuilds them from the
                // proposal. If exactly one of them holds entries, neither the clear nor the
                // rebuild runs.
                if (startFirstTime && documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Count != 0 && documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Count != 0)
                {
                    documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Clear();
                    documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Clear();
                }
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Create ComponentIDAbsolueIndexList and AbsolueIndexTreeStructureItemList End: (Template:" + Thread.CurrentThread.Name + ")", 2);

                // Create the dictionary  if not exists
                if (startFirstTime && proposal != null && documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Count == 0 && documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Count == 0)
                {
                    // CreateDictionaryList builds the dictionaries from the proposal; the counts
                    // logged afterwards show what it produced. The same dictionaries object is
                    // later passed to every repetition area search, in headers, footers and body.
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "CreateDictionaryList Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
                    documentConfigurationDictionariesList.CreateDictionaryList(proposal);
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "CreateDictionaryList End: (Template:" + Thread.CurrentThread.Name + "/ ProposaloID: " + proposal.ProposalID + " ComponentIDAbsoluteIndexList.Count:" + documentConfigurationDictionariesList.ComponentIDAbsoluteIndexList.Count.ToString() + " /  AbsoluteIndexTreeStructureItemList.Count:"
                        + documentConfigurationDictionariesList.AbsoluteIndexTreeStructureItemList.Count.ToString() + ")", 0);
                }

                // Long texts for the proposal are loaded in one bulk call in the first language,
                // only on a first run; later calls skip this load. The End message is written only
                // when a proposal is present.
                if (startFirstTime)
                {
                    ///Load all long-text for 1 time for this document
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadAllLongTextForDocument Begin: (Template:" + Thread.CurrentThread.Name + ") ", 0);
                    DocDataAccess.LoadAllLongtextForDocument(proposal, firstLanguage);
                    if (proposal != null)
                    {
                        DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadAllLongTextForDocument End: (Template:" + Thread.CurrentThread.Name + " / ProposalID: " + proposal.ProposalID + " FirstLanguage: " + firstLanguage + ") ", 0);
                    }
                }
                // Specialized long texts follow the same rule: loaded once, on a first run, for
                // the first language.
                if (startFirstTime)
                {
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadAllSpecializedLongtextForDocument Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
                    DocDataAccess.LoadAllSpecializedLongtextForDocument(proposal, firstLanguage);
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadAllSpecializedLongtextForDocument End: (Template:" + Thread.CurrentThread.Name + " / ProposalID: " + proposal.ProposalID + " FirstLanguage: " + firstLanguage + ") ", 0);
                }

                // Load the current template
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadTemplate Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
                watch.Start();
                // LoadTemplate puts the template stored under textModulItemTextModuleID, in the
                // first language, into the control. It receives textControlTimeSpan by ref, while
                // the stopwatch also times the same call.
                DocDataAccess.LoadTemplate(textControlObject, textModulItemTextModuleID, firstLanguage, ref textControlTimeSpan);
                watch.Stop();
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "LoadTemplate End: (Template:" + Thread.CurrentThread.Name + " / TextModuleID: "
                        + textModulItemTextModuleID + " FirstLanguage: " + firstLanguage + ") ", 0);

                StartTime = Environment.TickCount;

                // Get header and footer information
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "CheckForHeaderAndFooter Begin: (Template:" + Thread.CurrentThread.Name + ")", 2);

                // GetItem() without arguments yields one section. When it is not null it is
                // replaced by Sections[Sections.Count], so margins, headers and footers are read
                // from that section.
                Section textControlSection = textControlObject.Sections.GetItem();

                if (textControlSection != null)
                    textControlSection = textControlObject.Sections[textControlObject.Sections.Count];

                // Margins are copied into the result only on a first run; on other runs PageMargin
                // stays as the result class initializes it.
                if (startFirstTime)
                {
                    // Insert old margins, because creating a new TextControl instance reset its margings
                    generatedDocumentResultClass.PageMargin = new PageMargins(textControlSection.Format.PageMargins.Left, textControlSection.Format.PageMargins.Top, textControlSection.Format.PageMargins.Right,
                        textControlSection.Format.PageMargins.Bottom);
                }

                // The existing parts are listed in a fixed order (Header, FirstPageHeader, Footer,
                // FirstPageFooter), skipping any that GetItem returns as null. Example: a template
                // with only a header and a footer gives a list of two entries, Header at index 0
                // and Footer at index 1.
                List<HeaderFooter> headerFooterList = new List<HeaderFooter>();
                HeaderFooter currentHeader = textControlSection.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                HeaderFooter currentFirstPageHeader = textControlSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader);
                HeaderFooter currentFooter = textControlSection.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                HeaderFooter currentFirstPageFooter = textControlSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter);

                // The byte arrays start as null. A part that is missing, or has nothing worth
                // saving, therefore leaves its array null in the result.
                generatedDocumentResultClass.HeaderByteArray = null;
                generatedDocumentResultClass.FirstHeaderByteArray = null;
                generatedDocumentResultClass.FooterByteArray = null;
                generatedDocumentResultClass.FirstFooterByteArray = null;

                if (currentHeader != null)
                {
                    headerFooterList.Add(currentHeader);
                }
                if (currentFirstPageHeader != null)
                {
                    headerFooterList.Add(currentFirstPageHeader);
                }
                if (currentFooter != null)
                {
                    headerFooterList.Add(currentFooter);
                }
                if (currentFirstPageFooter != null)
                {
                    headerFooterList.Add(currentFirstPageFooter);
                }

                StartTime = Environment.TickCount;
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "CheckForHeaderAndFooter End: (Template:" + Thread.CurrentThread.Name + ")", 2);

                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterFields Begin: (Template:" + Thread.CurrentThread.Name + ")", 2);
                HeaderFooter outCurrentHeader = null;
                HeaderFooter outFirstPageHeader = null;
                HeaderFooter outCurrentFooter = null;
                HeaderFooter outFirstPageFooter = null;
                // Substitutes fields in every listed part. The whole document is reloaded after
                // each part, so the four references gathered above no longer reflect the current
                // content. That is why they are replaced by the out values right after the call.
                SubstituteHeaderFooter(proposal, textControlObject, firstLanguage, secondLanguage, headerFooterList, currentHeader, currentFirstPageHeader, currentFooter,
                    currentFirstPageFooter, documentBuilder, cultureProfile, documentConfigurationDictionariesList, out outCurrentHeader,
                    out outFirstPageHeader, out outCurrentFooter, out outFirstPageFooter, ref textControlTimeSpan);
                // From here on the four variables hold the parts read from the reloaded document,
                // so the null checks below test the parts after substitution.
                currentFirstPageFooter = outFirstPageFooter;
                currentFirstPageHeader = outFirstPageHeader;
                currentFooter = outCurrentFooter;
                currentHeader = outCurrentHeader;


                // Get the list of generated headers
                if (currentFirstPageHeader != null)
                {
                    // FirstHeader receives the object from the reloaded document, whether or not
                    // its bytes are saved below.
                    generatedDocumentResultClass.FirstHeader = outFirstPageHeader;
                    byte[] headerArray = null;
                    SaveSettings saveSettings = new SaveSettings();

                    // A part is saved only when its selection has text or it holds images or
                    // application fields; otherwise its byte array keeps the null set above. The
                    // header and the two footers below follow the same rule.
                    if (currentFirstPageHeader.Selection.Text != string.Empty || currentFirstPageHeader.Images.Count > 0 || currentFirstPageHeader.ApplicationFields.Count > 0)
                    {
                        watch.Start();
                        // Saved in InternalUnicodeFormat, the same format used for every load and
                        // save of the control in this class.
                        currentFirstPageHeader.Selection.Save(out headerArray, BinaryStreamType.InternalUnicodeFormat, saveSettings);
                        watch.Stop();
                        generatedDocumentResultClass.FirstHeaderByteArray = headerArray;
                    }
                }

                // Get the list of generated headers
                if (currentHeader != null)
                {
                    // Header receives the reloaded object; its bytes go to HeaderByteArray under
                    // the same save rule.
                    generatedDocumentResultClass.Header = outCurrentHeader;
                    byte[] headerArray = null;
                    SaveSettings saveSettings = new SaveSettings();

                    if (currentHeader.Selection.Text != string.Empty || currentHeader.Images.Count > 0 || currentHeader.ApplicationFields.Count > 0)
                    {
                        watch.Start();
                        currentHeader.Selection.Save(out headerArray, BinaryStreamType.InternalUnicodeFormat, saveSettings);
                        watch.Stop();
                        generatedDocumentResultClass.HeaderByteArray = headerArray;
                    }
                }

                // Get the list of generated footers
                if (currentFirstPageFooter != null)
                {
                    // FirstFooter and FirstFooterByteArray both come from the reloaded first page
                    // footer.
                    generatedDocumentResultClass.FirstFooter = outFirstPageFooter;
                    byte[] footerArray = null;
                    SaveSettings saveSettings = new SaveSettings();

                    if (currentFirstPageFooter.Selection.Text != string.Empty || currentFirstPageFooter.Images.Count > 0 || currentFirstPageFooter.ApplicationFields.Count > 0)
                    {
                        watch.Start();
                        currentFirstPageFooter.Selection.Save(out footerArray, BinaryStreamType.InternalUnicodeFormat, saveSettings);
                        watch.Stop();
                        generatedDocumentResultClass.FirstFooterByteArray = footerArray;
                    }
                }

                // Get the list of generated footers
                if (currentFooter != null)
                {
                    // Footer and FooterByteArray are filled last, from the reloaded footer.
                    generatedDocumentResultClass.Footer = outCurrentFooter;
                    byte[] footerArray = null;
                    SaveSettings saveSettings = new SaveSettings();

                    if (currentFooter.Selection.Text != string.Empty || currentFooter.Images.Count > 0 || currentFooter.ApplicationFields.Count > 0)
                    {
                        watch.Start();
                        currentFooter.Selection.Save(out footerArray, BinaryStreamType.InternalUnicodeFormat, saveSettings);
                        watch.Stop();
                        generatedDocumentResultClass.FooterByteArray = footerArray;
                    }
                }
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterFields End: (Template:" + Thread.CurrentThread.Name + ")", 2);

                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SearchRepetitionArea Begin: (Template:" + Thread.CurrentThread.Name + ")", 2);
                // Body pass. templateSetItem is passed and no header or footer, so the search
                // covers the main text. Repetition areas come first. The decimal format this call
                // returns is kept and handed to GenerateServerDocument below. The pattern given
                // here is a literal that differs from FormatString.
                string oldDecimalFormat = DocSubstituteRepetitionArea.SearchRepetitionArea(Client, textControlObject, proposal, templateSetItem, null, null, "#.###.###,00",
                    true, firstLanguage, secondLanguage, SysCodes, documentBuilder.RepetitionAreaList, cultureProfile, documentConfigurationDictionariesList, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SearchRepetitionArea End: (Template:" + Thread.CurrentThread.Name + ")", 2);

                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteTemplateFields Begin: (Template:" + Thread.CurrentThread.Name + ")", 2);
                // Template fields are substituted after the repetition areas, with no header or
                // footer given and with FormatString as the number format.
                DocumentSubstituteTemplateFields.SubstituteTemplateFields(Client, documentBuilder.DocSubstituteFields, proposal, null, textControlObject, null, this.FormatString, false, firstLanguage, secondLanguage, SysCodes, cultureProfile, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteTemplateFields End: (Template:" + Thread.CurrentThread.Name + ")", 2);

                // replace all longtext fields. This must be after the "SubstituteTemplateFields" and "SearchRepetitionArea"
                // All fields, may after with longtext, are converted here
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteLongTextAndTextPreserve Begin: (Repetition area:" + Thread.CurrentThread.Name + ")", 2);
                // Long texts are substituted in the body with no header or footer given; the
                // boolean argument is true, as in the header/footer pass.
                DocSubstituteLongTextFields.SubstituteLongtext(Client, proposal, textControlObject, null, null, firstLanguage, secondLanguage, true, SysCodes, cultureProfile, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteLongTextAndTextPreserve End: (Repetition area:" + Thread.CurrentThread.Name + ")", 2);

                // *** After the longtext substitution the empty table rows are there unrecognized, must be substitute before the document will be generated & for shortening ***
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "MarkEmptyTableRows Begin: (DocumentGenerateTemplate:" + Thread.CurrentThread.Name + ")", 2);
                // Empty rows are marked here, before the control is rendered into bytes. The
                // actual removal of empty rows happens in DeleteEmptyTableRows after the reload
                // below.
                DocumentHelperClass.MarkEmptyTableRows(textControlObject);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "MarkEmptyTableRows End: (DocumentGenerateTemplate:" + Thread.CurrentThread.Name + ")", 2);

                // create a byte[] document after substitution
                generatedDocument = documentBuilder.GenerateServerDocument(textControlObject, 
                    null,
                    oldDecimalFormat, DocumentShowMessages.OfDetailShowDocmentGeneratorMessages, ref textControlTimeSpan);

                // At this point generatedDocument holds the rendered body. GenerateServerDocument
                // received the oldDecimalFormat returned by the repetition area search, a null
                // header/footer and the detail flag for messages.
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "GenerateDocument End: (Template:" + Thread.CurrentThread.Name + ")", 0);
                
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "DeleteQueryConditionActionFlag Begin: (Repetition area:" + Thread.CurrentThread.Name + ")", 2);
                // DeleteQueryConditionActionFlag works on the byte array, not on the control, so
                // its result must be loaded back into the control before any further table edits.
                DocumentSubstituteAttributeFields docSubAttrFields = new DocumentSubstituteAttributeFields();
                generatedDocument = docSubAttrFields.DeleteQueryConditionActionFlag(generatedDocument);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "DeleteQueryConditionActionFlag End: (Repetition area:" + Thread.CurrentThread.Name + ")", 2);

                // The reload makes the control hold exactly the bytes returned above.
                // DeleteEmptyTableRows and the table split step both work on the control, not on
                // the array.
                textControlObject.Load(generatedDocument, BinaryStreamType.InternalUnicodeFormat);
                DeleteEmptyTableRows(textControlObject);

                // Insert all \ treatened tables - must be after all formating issues are done, else this design will be converted to the design for the complete table
                {

                    // Table splits for long texts are inserted last among the edits, after all
                    // formatting steps, as the note above requires.
                    DocSubstituteLongTextFields.InsertTableSplitIfNewPageInLongtext(textControlObject);
                }

                // The final save overwrites generatedDocument with the control's content after row
                // deletion and table splits; this is the FileData returned to the caller.
                textControlObject.Save(out generatedDocument, BinaryStreamType.InternalUnicodeFormat);
            }

            generatedDocumentResultClass.FileData = generatedDocument;

            // Adds the stopwatch total for creation, template load and header/footer saves to the
            // time already gathered through the ref parameter.
            textControlTimeSpan = textControlTimeSpan.Add(watch.Elapsed);

            // The result carries FileData, the margins (set only on a first run) and the
            // header/footer objects, each with its byte array where one was saved.
            return generatedDocumentResultClass;
        }

        /// <summary>
        /// After substitution empty table rows can exists
        /// </summary>
        /// <param name="tx">textControl instance</param>
        private void DeleteEmptyTableRows(TXTextControl.ServerTextControl tx)
        {
            // Check all tables
            foreach (Table t in tx.Tables)
            {
                // isEmpty becomes true as soon as a cell with text is found in the row, and ends
                // false when every cell was scanned without text; a row is removed only in the
                // second case. It is declared once per table, so a table with no columns keeps the
                // initial true and loses no rows.
                bool isEmpty = true;
                string cellContents = string.Empty;

                // go through the rows of the table and cells within a row reverse (bottom up)
                for (int rowCounter = t.Rows.Count; 0 < rowCounter; rowCounter--)
                {
                    // Rows and columns are walked from the last index down to 1. Walking rows
                    // bottom-up means removing a row never shifts the index of a row still to be
                    // checked. Example: with rows 1 to 3, where row 3 has no text and row 2 has
                    // text, row 3 is removed first and row 2 keeps index 2.
                    for (int counterColumnCounter = t.Columns.Count; 0 < counterColumnCounter; counterColumnCounter--)
                    {
                        // GetItem(row, column) is called with indexes from Count down to 1,
                        // matching the loop bounds.
                        TableCell c = t.Cells.GetItem(rowCounter, counterColumnCounter);
                        cellContents = c.Text;
                        // True once this cell's text is not null or empty; the break then skips
                        // the remaining cells of the row.
                        isEmpty = !String.IsNullOrEmpty(c.Text);
                        if (isEmpty)
                        {
                            // if there is content in the cell, end the loop and process the next row
                            break;
                        }
                    }

                    // Every row is selected, whether it will be removed or not, because
                    // Rows.Remove() without arguments acts on the selected row.
                    t.Rows.GetItem(rowCounter).Select();

                    // CanRemove guards the removal; when it is false an empty row stays in the
                    // table.
                    if (!isEmpty && t.Rows.CanRemove)
                    {
                        t.Rows.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Substitute the header and footer fields.
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="textControlObject"></param>
        /// <param name="firstLanguage"></param>
        /// <param name="secondLanguage"></param>
        /// <param name="headersAndFooters"></param>
        /// <param name="currentHeader"></param>
        /// <param name="currentFirstPageHeader"></param>
        /// <param name="currentFooter"></param>
        /// <param name="currentFirstPageFooter"></param>
        /// <param name="documentBuilder"></param>
        /// <param name="cultureProfile">Culture-Profile für Datums-/Decimalstring</param>
        /// <param name="documentConfigurationDictionariesList"></param>
        /// <param name="currentOutHeader"></param>
        /// <param name="currentOutFirstPageHeader"></param>
        /// <param name="currentOutFooter"></param>
        /// <param name="currentOutFirstPageFooter"></param>
        /// <param name="textControlTimeSpan">textControlTimeSpan as control variable how long creation takes</param>
        private void SubstituteHeaderFooter(Proposal proposal, ServerTextControl textControlObject, string firstLanguage, string secondLanguage, List<HeaderFooter> headersAndFooters,
            TXTextControl.HeaderFooter currentHeader, TXTextControl.HeaderFooter currentFirstPageHeader,
            TXTextControl.HeaderFooter currentFooter, TXTextControl.HeaderFooter currentFirstPageFooter,
            IDocumentBuilder documentBuilder, string cultureProfile,
            DocumentConfigurationDictionariesList documentConfigurationDictionariesList,
            out TXTextControl.HeaderFooter currentOutHeader, out TXTextControl.HeaderFooter currentOutFirstPageHeader,
            out TXTextControl.HeaderFooter currentOutFooter, out TXTextControl.HeaderFooter currentOutFirstPageFooter, ref TimeSpan textControlTimeSpan)
        {
            // Times only the reload of each part's regenerated document; the total is added to
            // textControlTimeSpan at the end.
            Stopwatch watch = new Stopwatch();

            // Check all header and footer conditions
            List<HeaderFooterType> headerFooterTypes = headersAndFooters.ConvertAll(headerFooter => headerFooter.Type);
            // The types are captured before the loop because, after each reload, the entries that
            // follow the current one are replaced by new objects. The stored type tells which part
            // to fetch again.
            for (int headerFooterIndex = 0; headerFooterIndex < headersAndFooters.Count; headerFooterIndex++)
            {
                HeaderFooter headerFooterItem = headersAndFooters[headerFooterIndex];
                // Get the information back
                string typeOfHeaderFooter = "";

                // The label only names the part in log messages. It is found by reference
                // comparison against the four parameters, and stays empty if none of them matches.
                if (headerFooterItem == currentHeader)
                    typeOfHeaderFooter = "Header";
                if (headerFooterItem == currentFirstPageHeader)
                    typeOfHeaderFooter = "FirstPageHeader";
                if (headerFooterItem == currentFooter)
                    typeOfHeaderFooter = "Footer";
                if (headerFooterItem == currentFirstPageFooter)
                    typeOfHeaderFooter = "FirstPageFooter";

                // search for repetition areas
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SearchHeaderAndFooterRepetitionArea Begin: (Template:" + Thread.CurrentThread.Name + ")", 3);
                // Each part runs the same sequence as the body: repetition areas, template fields,
                // long texts, template fields again and empty-row marking. Here templateSetItem is
                // null and the part itself is passed instead.
                string oldDecimalFormat = DocSubstituteRepetitionArea.SearchRepetitionArea(Client, textControlObject, proposal, null, null, headerFooterItem, "#.###.###,00",
                    true, firstLanguage, secondLanguage, SysCodes, documentBuilder.RepetitionAreaList, cultureProfile, documentConfigurationDictionariesList, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SearchHeaderAndFooterRepetitionArea End: (Template:" + Thread.CurrentThread.Name + ")", 3);

                // substitute template fields for header/footer
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterFields Begin: (Template:" + Thread.CurrentThread.Name + ")", 3);
                // Fields inside this part only, since headerFooterItem is passed; FormatString is
                // the number format, as in the body.
                DocumentSubstituteTemplateFields.SubstituteTemplateFields(Client, documentBuilder.DocSubstituteFields, proposal, null, textControlObject, headerFooterItem, this.FormatString, false, firstLanguage, secondLanguage, SysCodes, cultureProfile, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterFields End: (Template:" + Thread.CurrentThread.Name + ")", 3);

                // *** replace header/footer longtext fields ***
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterLongTextAndTextPreserve Begin: (Template:" + Thread.CurrentThread.Name + ")", 3);
                // Long texts inside this part; the second field pass below then handles fields
                // that the inserted long text brought in.
                DocSubstituteLongTextFields.SubstituteLongtext(Client, proposal, textControlObject, headerFooterItem, null, firstLanguage, secondLanguage, true, SysCodes, cultureProfile, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteHeaderAndFooterLongTextAndTextPreserve End: (Template:" + Thread.CurrentThread.Name + ")", 3);

                // ***************
                // *** Another Time substitute template fields, becaue it is possible in longtext is a repetition area!!!! ***
                // ***************
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteTemplateFields in " + typeOfHeaderFooter + " Begin:  (Template:" + Thread.CurrentThread.Name + ")",
                    3);
                DocumentSubstituteTemplateFields.SubstituteTemplateFields(Client, documentBuilder.DocSubstituteFields, proposal, null, textControlObject, headerFooterItem, this.FormatString, false, firstLanguage, secondLanguage, SysCodes, cultureProfile, ref textControlTimeSpan);
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "SubstituteTemplateFields in " + typeOfHeaderFooter + " End:  (Template:" + Thread.CurrentThread.Name + ")", 3);

                // *** After the longtext substitution the empty table rows are there unrecognized, must be substitute before the document will be generated & for shortening ***
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "MarkEmptyTableRows Begin: (DocumentGenerateTemplate HeaderFooter:" + Thread.CurrentThread.Name + ")", 3);
                {
                    // MarkEmptyTableRows is called on the whole control, not only on this part.
                    DocumentHelperClass.MarkEmptyTableRows(textControlObject);
                }
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "MarkEmptyTableRows End: (DocumentGenerateTemplate HeaderFooter:" + Thread.CurrentThread.Name + ")", 3);

                // Create a document with the latest change
                byte[] headerFooterDocument = documentBuilder.GenerateServerDocument(textControlObject, headerFooterItem, oldDecimalFormat,
                    DocumentShowMessages.OfDetailShowDocmentGeneratorMessages, ref textControlTimeSpan);

                // Add the headerFooterDocument to the original (containing the Header/Footer) document
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "InsertHeaderAndFooterInformation Begin: (Template:" + Thread.CurrentThread.Name + ")", 3);
                // GenerateServerDocument renders the control with this part given. Load then
                // replaces the control's content with those bytes, so the later parts and the body
                // pass all start from the substituted result.
                LoadSettings ls = new LoadSettings();
                watch.Start();
                textControlObject.Load(headerFooterDocument, BinaryStreamType.InternalUnicodeFormat, ls);
                watch.Stop();
                // Entries after the current one are fetched again by type from
                // Sections[Sections.Count] of the reloaded document; entries already processed are
                // left as they are. Example: for the list [Header, Footer], after the Header pass
                // index 1 is replaced by the Footer of the reloaded document before its own pass.
                for (int remainingIndex = headerFooterIndex + 1; remainingIndex < headersAndFooters.Count; remainingIndex++)
                {
                    headersAndFooters[remainingIndex] = textControlObject.Sections[textControlObject.Sections.Count].HeadersAndFooters.GetItem(headerFooterTypes[remainingIndex]);
                }
                DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "InsertHeaderAndFooterInformation End: (Template:" + Thread.CurrentThread.Name + ")", 3);
            }

            // Update the headersAndFooters with the new values
            currentOutHeader = textControlObject.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header);
            // Each out value comes from the section returned by Sections.GetItem() after all
            // reloads, and is null where that part does not exist. With an empty list the loop is
            // skipped, and the values are read from the document as the caller loaded it.
            currentOutFirstPageHeader = textControlObject.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader);
            currentOutFooter = textControlObject.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer);
            currentOutFirstPageFooter = textControlObject.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter);

            // Only the reload time is added here; each substitution callee receives the same ref
            // parameter.
            textControlTimeSpan = textControlTimeSpan.Add(watch.Elapsed);
        }

        #region *** Private functions ***

        /// <summary>
        /// Convert a byte-array to a string
        /// </summary>
        /// <param name="input">Input-Param byte array</param>
        /// <returns>Return a document as string</returns>
        public static string ByteArrayToString(byte[] input)
        {
            // UnicodeEncoding decodes the bytes as UTF-16 little-endian, two bytes per character;
            // for example, 4 bytes give 2 characters. A null array makes GetString throw
            // ArgumentNullException.
            return new UnicodeEncoding().GetString(input);
        }

        #endregion
    }
}
