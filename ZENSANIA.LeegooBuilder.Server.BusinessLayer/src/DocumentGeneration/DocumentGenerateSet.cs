/*
 * Combines a template set into one proposal document. It generates a cover part from the set
 * header and one part per child, each with its own DocumentGenerateTemplate inside a Task.
 * GenerateSetDocument starts the tasks and collects each part as a ProposalDocument in a fresh
 * proposal.ProposalDocuments collection. It then passes the cover's running header, footer and
 * page margins to DocumentSetGeneratingResultClass. That method loads the parts into one
 * ServerTextControl in SequentialNumber order, rebuilds the headers and footers of each appended
 * section, resolves page references, stores the result through the repository and returns it in
 * the requested binary format. Time spent in the text control is added to the caller's TimeSpan
 * along the way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// Apart from TextControlMessages, the fields hold only the injected services. All generation
    /// state lives in locals of GenerateSetDocument and is passed explicitly to the assembly
    /// method.
    /// </summary>
    public class DocumentGenerateSet : IDocumentGenerateSet
    {
        /// <summary>
        /// Receives every progress message and is also handed to each DocumentGenerateTemplate, so
        /// tasks running in parallel share this one instance.
        /// </summary>
        readonly IClientCommunicationService client;
        /// <summary>
        /// One instance is shared by every generation task. GenerateSetDocument sets its
        /// CurrentProposal before any task is created.
        /// </summary>
        readonly IProposalService proposalService;

        /// <summary>
        /// The constructor sets this to an empty collection, so it is not null after construction
        /// unless a caller replaces it.
        /// </summary>
        public ObservableCollection<TextMessage> TextControlMessages
        {
            get;
            set;
        }

        IClientCommunicationService Client
        {
            get { return client; }
        }

        IProposalService ProposalService
        {
            get { return proposalService; }
        }

        /// <summary>
        /// Passed to each DocumentGenerateTemplate constructor and again as an argument to its
        /// GenerateDocument call.
        /// </summary>
        ICustomDefinitionsContainerClass customDefinitionsContainerClass;
        /// <summary>
        /// Handed to each DocumentGenerateTemplate constructor, so every part is built with the
        /// same syntax checker.
        /// </summary>
        ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax;

        /// <summary>
        /// Stores the four services as given. None is checked for null here.
        /// </summary>
        public DocumentGenerateSet(IClientCommunicationService client, IProposalService proposalService,
            ICustomDefinitionsContainerClass customDefinitionsContainerClass,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax)
        {
            this.client = client;
            this.proposalService = proposalService;

            this.TextControlMessages = new ObservableCollection<TextMessage>();
            this.checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            this.customDefinitionsContainerClass = customDefinitionsContainerClass;
        }

        /// <summary>
        /// Generates the cover and every child part, waits for all of them, adds their summed
        /// generation times to textControlTimeSpan and then assembles the parts. The caller's
        /// proposal is changed: its ProposalDocuments is replaced by a new collection that finally
        /// holds every part plus the assembled document. When
        /// DocumentGeneratorProperties.MultiThreading is false, the code spins on each task until
        /// it completes before the next one is created, so parts are produced one after another.
        /// </summary>
        public DocumentGeneratingResultClass GenerateSetDocument(DocumentSetTreeListHelperClass templateSetHeader, Proposal proposal, string firstLanguage, string secondLanguage, string cultureSetProfile, int documentBinaryStreamType, DocumentConfigurationDictionariesList documentConfigurationDictionariesList, ref TimeSpan textControlTimeSpan)
        {
            // Not started here. DocumentSetGeneratingResultClass starts and stops it only around
            // text-control load and append calls, and adds its elapsed time to
            // textControlTimeSpan.
            var sw = new Stopwatch();
            // Set before any task starts, because every task works through this same service
            // instance.
            ProposalService.CurrentProposal = proposal;
            // These cover values are written by the cover task and read only after every task has
            // been waited on, so the assembly step sees the cover's final values.
            byte[] coverFirstPageHeaderByteArray = null;
            byte[] coverHeaderByteArray = null;
            byte[] coverFirstPageFooterByteArray = null;
            byte[] coverFooterByteArray = null;

            HeaderFooter coverHeader = null;
            HeaderFooter coverFooter = null;

            // A fresh collection replaces whatever documents the proposal held. Every task adds
            // its part here, and the assembly step both reads and extends it.
            ProposalDocuments documents = new ProposalDocuments();
            proposal.ProposalDocuments = documents;

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Start document set " + templateSetHeader.Name, 0);

            // Holds one elapsed time per generated part. The list object also serves as the lock
            // for additions to ProposalDocuments.
            List<TimeSpan> newTimeSpanList = new List<TimeSpan>();

            // Replaced by the cover's margins once the cover task has run. These margins are later
            // copied onto every appended part that does not carry its own headers.
            PageMargins pageMargins = new PageMargins();

            // Thread-Pool für die Generierung der LbDocument in einzelnen Threads um Texte aus den Datenbanken zu extrahieren
            List<Task> tasks = new List<Task>();

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Start generating set documents ", 0);

            int cpuNumber = Environment.ProcessorCount;

            // Task 0 generates the cover from the set header's own text module. It passes true
            // where child parts pass false and gets SequentialNumber 0.
            tasks.Add(new Task(() =>
            {
                if (templateSetHeader != null)
                {
                    TimeSpan documentElapsedTime = new TimeSpan();
                    ProposalDocument document = new ProposalDocument();

                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Generating document set (Template)" + templateSetHeader.Name, 3);
                    // Each task builds its own generator and data-access object. Across threads,
                    // only the client, the services, the proposal and the captured locals are
                    // shared.
                    DocumentGenerateTemplate generateTemplate
                        = new DocumentGenerateTemplate(Client, ProposalService, new DocumentsDataAccess(), customDefinitionsContainerClass, checkSubstitutionFieldSyntax);

                    GeneratedDocumentResultClass newDocument
                    = generateTemplate.GenerateDocument(
                        templateSetHeader,
                        templateSetHeader.TextModulItem.Description,
                        templateSetHeader.TextModulItem.TextModuleID,
                        proposal,
                        firstLanguage,
                        secondLanguage,
                        true,
                        cultureSetProfile,
                        documentBinaryStreamType,
                        documentConfigurationDictionariesList,
                        customDefinitionsContainerClass,
                        ref documentElapsedTime);
                    // The timing list and the shared ProposalDocuments collection are guarded by
                    // the same lock, because in multithreaded mode parts finish in any order.
                    lock (newTimeSpanList) { newTimeSpanList.Add(documentElapsedTime); }
                    document.Filedata = newDocument.FileData;

                    document.Language = firstLanguage;
                    document.DocType = 2;
                    document.TemplateType = "S";
                    document.SequentialNumber = 0;
                    document.TemplateSet = templateSetHeader.Name;
                    document.Description = templateSetHeader.Name;

                    // Captured into outer locals so that assembly can reapply the cover's running
                    // header and footer to appended parts that have no header set of their own.
                    coverFirstPageFooterByteArray = newDocument.FirstFooterByteArray;
                    coverFirstPageHeaderByteArray = newDocument.FirstHeaderByteArray;
                    coverFooterByteArray = newDocument.FooterByteArray;
                    coverHeaderByteArray = newDocument.HeaderByteArray;

                    coverHeader = newDocument.Header;
                    coverFooter = newDocument.Footer;

                    document.FirstFooterByteArray = newDocument.FirstFooterByteArray;
                    document.FirstHeaderByteArray = newDocument.FirstHeaderByteArray;
                    document.FooterByteArray = newDocument.FooterByteArray;
                    document.HeaderByteArray = newDocument.HeaderByteArray;
                    pageMargins = newDocument.PageMargin;
                    // True only when the set allows multiple headers and the cover produced at
                    // least one of the four header/footer arrays. For example, allowed with all
                    // four arrays null gives false.
                    document.IsMultipleHeaderAllowed = templateSetHeader.IsMultipleHeaderAllowed
                        && (newDocument.FirstFooterByteArray != null || newDocument.HeaderByteArray != null
                        || newDocument.FirstHeaderByteArray != null || newDocument.FooterByteArray != null);

                    lock (newTimeSpanList) { proposal.ProposalDocuments.Add(document); }
                }
            }));

            // Started at once. With multithreading off, the loop below spins until the task
            // completes, which makes generation sequential.
            tasks[0].Start();

            if (!DocumentGeneratorProperties.MultiThreading)
            {
                while (!tasks[0].IsCompleted)
                {
                }
            }

            // Each child becomes one task, appended after the cover in the order Children
            // enumerates them.
            using (var enumDocuments = templateSetHeader.Children.GetEnumerator())
            {
                while (enumDocuments.MoveNext())
                {
                        // Declared inside the loop body, so each task's closure captures its own
                        // child and not a later one.
                        DocumentSetTreeListHelperClass templateSetDocument = enumDocuments.Current;
                        DocumentShowMessages.CreateDocumentGeneratorMessages(Client, templateSetDocument.Name, 3);

                        tasks.Add(new Task(() =>
                        {
                        if (templateSetDocument != null)
                        {
                            TimeSpan documentElapsedTime = new TimeSpan();
                            ProposalDocument document = new ProposalDocument();

                            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "Generating document set (Document):" + templateSetDocument.Name, 3);
                            DocumentGenerateTemplate dgt
                                = new DocumentGenerateTemplate(Client, ProposalService, new DocumentsDataAccess(), customDefinitionsContainerClass, checkSubstitutionFieldSyntax);
                            // Children pass the set header first, like the cover, but supply their
                            // own text module description and ID, and pass false instead of true.
                            GeneratedDocumentResultClass newDocument
                            = dgt.GenerateDocument(
                                templateSetHeader,
                                templateSetDocument.TextModulItem.Description,
                                templateSetDocument.TextModulItem.TextModuleID,
                                proposal,
                                firstLanguage,
                                secondLanguage,
                                false,
                                cultureSetProfile,
                                documentBinaryStreamType,
                                documentConfigurationDictionariesList,
                                customDefinitionsContainerClass,
                                ref documentElapsedTime);
                            lock (newTimeSpanList) { newTimeSpanList.Add(documentElapsedTime); }
                            document.Filedata = newDocument.FileData;

                            document.Language = firstLanguage;
                            document.DocType = 2;

                            document.TemplateType = "S";
                            document.TemplateSet = templateSetHeader.Name;
                            document.Description = templateSetDocument.Name;
                            // The child's Number becomes the part's sort key during assembly. Two
                            // children with the same Number therefore make the dictionary Add
                            // there throw.
                            document.SequentialNumber = templateSetDocument.Number;
                            document.FirstFooterByteArray = newDocument.FirstFooterByteArray;
                            document.FirstHeaderByteArray = newDocument.FirstHeaderByteArray;
                            document.FooterByteArray = newDocument.FooterByteArray;
                            document.HeaderByteArray = newDocument.HeaderByteArray;
                            // Computed as for the cover. During assembly this flag decides whether
                            // the part keeps its own headers and footers or receives the cover's.
                            document.IsMultipleHeaderAllowed = templateSetHeader.IsMultipleHeaderAllowed
                                && (newDocument.FirstFooterByteArray != null || newDocument.HeaderByteArray != null
                                || newDocument.FirstHeaderByteArray != null || newDocument.FooterByteArray != null);
                            lock (newTimeSpanList) { proposal.ProposalDocuments.Add(document); }
                        }

                        }));

                    // The task is looked up by the child's Number, not by position. The task just
                    // added is the one started only when children are numbered 1, 2, 3 in
                    // enumeration order, which matches their list index after the cover at 0.
                    tasks[(int)templateSetDocument.Number].Start();

                    if (!DocumentGeneratorProperties.MultiThreading)
                    {
                        while (!tasks[(int)templateSetDocument.Number].IsCompleted)
                        {
                        }
                    }
                }
            }

            // Waits for the tasks in list order: a 50 ms pause, a spin until IsCompleted, then
            // Wait. Wait rethrows a failed task's exception wrapped in an AggregateException, so
            // one failed part aborts the whole set.
            foreach (var task in tasks)
            {
                Thread.Sleep(50);
                while(!task.IsCompleted)
                {
                }
                task.Wait();
            }

            double docmentTimeSpan = 0;
            
            // Adds up the per-part times in milliseconds, whether or not the parts ran in
            // parallel. For example, parts taking 120, 80 and 45 ms add 245 ms to
            // textControlTimeSpan.
            for (int cnt = 0; cnt < newTimeSpanList.Count; cnt ++)
            {
                docmentTimeSpan += newTimeSpanList[cnt].TotalMilliseconds;
            }

            textControlTimeSpan = textControlTimeSpan.Add(TimeSpan.FromMilliseconds(docmentTimeSpan));

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client, "End generating set documents ", 0);

            // Only the cover's running Header and Footer, with their byte arrays and the cover's
            // margins, go on to assembly. The cover's first-page variants do not.
            return DocumentSetGeneratingResultClass(templateSetHeader, proposal,
                firstLanguage, documentBinaryStreamType, ref textControlTimeSpan, sw,
                pageMargins, coverHeader, coverFooter, coverHeaderByteArray, coverFooterByteArray);
        }

        /// <summary>
        /// Decodes the bytes as UTF-16 little-endian text through UnicodeEncoding. A null array
        /// makes GetString throw ArgumentNullException.
        /// </summary>
        public static string ByteArrayToString(byte[] input)
        {
            var textCoding = new System.Text.UnicodeEncoding();
            return textCoding.GetString(input);
        }

        /// <summary>
        /// Merges the parts in proposal.ProposalDocuments into one ServerTextControl and saves the
        /// result twice: in the internal Unicode format for the stored proposal document, and in
        /// documentBinaryStreamType for the return value. The result also carries the repository's
        /// error info and the new record's ID.
        /// </summary>
        DocumentGeneratingResultClass DocumentSetGeneratingResultClass(DocumentSetTreeListHelperClass templateSetHeader, Proposal proposal,
            string firstLanguage, int documentBinaryStreamType, ref TimeSpan textControlTimeSpan, Stopwatch stopwatch,
            PageMargins pageMargins, HeaderFooter coverHeader, HeaderFooter coverFooter, byte[] coverHeaderByteArray, byte[] coverFooterByteArray)
        {
            byte[] generatedDocument;
            DocumentGeneratingResultClass result = new DocumentGeneratingResultClass();


            // Disposed in the finally block, so the control is released even when assembly or
            // saving throws.
            ServerTextControl textControl = new ServerTextControl();

            try
            {
                textControl.Create();

                // Polls every 50 ms, posting a message on each pass, until the control reports it
                // is created. There is no timeout.
                while (!textControl.IsCreated)
                {
                    DocumentShowMessages
                        .CreateDocumentGeneratorMessages(Client, 
                        "(GenerateSetDocument) TextControl was not created (Template:" + Thread.CurrentThread.Name + ")", 1);
                    Thread.Sleep(50);
                }

                // Sorting by SequentialNumber puts parts in set order whichever task finished
                // first. For example, cover 0 and children 2 and 1 load as 0, 1, 2. A duplicate
                // number makes Add throw ArgumentException.
                SortedDictionary<int?, ProposalDocument> sortedDocumentDictionary = new SortedDictionary<int?, ProposalDocument>();

                foreach (var proposalDocument in proposal.ProposalDocuments)
                {
                    sortedDocumentDictionary.Add(proposalDocument.SequentialNumber, proposalDocument);
                }

                bool isFirstDocument = true;

                foreach (var documentEntry in sortedDocumentDictionary)
                {
                    ProposalDocument section = documentEntry.Value;
                    // isFirstDocument is cleared only after a non-null part, so the first real
                    // part in sort order is the one loaded rather than appended.
                    if (section != null)
                    {
                        var loadSettings = new LoadSettings();
                        if (isFirstDocument)
                        {
                            stopwatch.Start();
                            // Load replaces the control's content, so the first part, normally the
                            // cover, keeps its own headers, footers and page setup untouched.
                            textControl.Load(section.Filedata, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                            stopwatch.Stop();
                        }
                        else
                        {
                            // A part without its own header set loses all four header/footer
                            // kinds. It then gets the cover's running header and footer and the
                            // cover's page margins.
                            if (!section.IsMultipleHeaderAllowed)
                            {
                                stopwatch.Start();
                                // StartWithNewSection places the part in a section of its own,
                                // separate from the sections of earlier parts.
                                textControl.Append(section.Filedata, BinaryStreamType.InternalUnicodeFormat, AppendSettings.StartWithNewSection);
                                stopwatch.Stop();

                                textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header);
                                textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader);
                                textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                                textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter);

                                // All four kinds are removed first, so headers or footers that
                                // came with the appended part do not remain next to the cover's.
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstHeader);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Header);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstFooter);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Footer);

                                // The cover's margins are copied field by field into a new
                                // PageMargins for the section at index Sections.Count. That
                                // section is skipped when the lookup yields null.
                                var actSection = textControl.Sections[textControl.Sections.Count];
                                if (actSection != null)
                                {
                                    actSection.Format.PageMargins = new PageMargins(
                                    pageMargins.Left, pageMargins.Top, pageMargins.Right, pageMargins.Bottom);
                                }

                                // The cover's header is reinstated only if the cover produced one.
                                // Its Distance is copied too, so the spacing matches the cover's.
                                if (coverHeaderByteArray != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.Header);
                                    HeaderFooter header
                                        = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header);
                                    stopwatch.Start();
                                    header.Selection.Load(coverHeaderByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                    header.Distance = coverHeader.Distance;
                                    stopwatch.Stop();
                                }

                                // Same rule for the cover's running footer. A cover without a
                                // footer leaves this section with no footer at all.
                                if (coverFooterByteArray != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.Footer);
                                    HeaderFooter footer
                                        = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                                    stopwatch.Start();
                                    footer.Selection.Load(coverFooterByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                    footer.Distance = coverFooter.Distance;
                                    stopwatch.Stop();
                                }
                            }

                            // A part with its own header data has each of the four kinds rebuilt
                            // from its own byte arrays, independently of the cover.
                            if (section.IsMultipleHeaderAllowed)
                            {
                                stopwatch.Start();
                                textControl.Append(section.Filedata, BinaryStreamType.InternalUnicodeFormat, AppendSettings.StartWithNewSection);
                                stopwatch.Stop();

                                // Clears whatever the appended data brought, so each kind below
                                // depends only on whether the part has bytes for it.
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstHeader);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstFooter);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Header);
                                textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Footer);

                                // For each kind: if the part has bytes, reuse the existing item or
                                // add one, select its whole text and load the bytes over that
                                // selection. If the part has no bytes, remove any item still
                                // present. For example, a part with only HeaderByteArray ends up
                                // with just a running header.
                                if (section.FirstHeaderByteArray != null)
                                {
                                    if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader) != null)
                                    {
                                        // Selecting from 0 across the full text length makes the
                                        // following Load replace the existing content instead of
                                        // inserting into it.
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.FirstHeader).Selection.Load(section.FirstHeaderByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                    else
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.FirstHeader);
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.FirstHeader).Selection.Load(section.FirstHeaderByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                }
                                else if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstHeader) != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstHeader);
                                }

                                // Same steps as for the first-page header, applied to the
                                // first-page footer.
                                if (section.FirstFooterByteArray != null)
                                {
                                    if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter) != null)
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.FirstFooter).Selection.Load(section.FirstFooterByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                    else
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.FirstFooter);
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.FirstFooter).Selection.Load(section.FirstFooterByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                }
                                else if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstFooter) != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.FirstFooter);
                                }

                                // Same steps again, applied to the running header of every page
                                // after the first.
                                if (section.HeaderByteArray != null)
                                {
                                    if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header) != null)
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.Header).Selection.Load(section.HeaderByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                    else
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.Header);
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.Header).Selection.Load(section.HeaderByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                }
                                else if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header) != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Header);
                                }

                                // Same steps for the running footer, the last of the four kinds.
                                if (section.FooterByteArray != null)
                                {
                                    if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer) != null)
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.Footer).Selection.Load(section.FooterByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                    else
                                    {
                                        textControl.Sections.GetItem().HeadersAndFooters.Add(HeaderFooterType.Footer);
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Start = 0;
                                        textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Length
                                            = textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer).Selection.Text.Length;
                                        stopwatch.Start();
                                        textControl.Sections.GetItem().HeadersAndFooters.
                                            GetItem(HeaderFooterType.Footer).Selection.Load(section.FooterByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                                        stopwatch.Stop();
                                    }
                                }
                                else if (textControl.Sections.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer) != null)
                                {
                                    textControl.Sections.GetItem().HeadersAndFooters.Remove(HeaderFooterType.Footer);
                                }
                            }
                        }

                        isFirstDocument = false;
                    }
                }

                // Runs on the fully assembled control, so page markers and links are resolved
                // against the pages of the combined set.
                ResolvePageReferences(ref textControlTimeSpan, textControl);

                SetDocumentPageNumber(textControl);

                // This is the assembled result. It is told apart from the parts by TemplateType N
                // and DocType 0 instead of S and 2.
                ProposalDocument document = new ProposalDocument();

                // new Guid throws FormatException when the user-id claim's value is not a GUID
                // string, which aborts assembly before anything is saved.
                Guid CurrentUserId = new Guid(ClaimsPrincipal.Current.GetClaimValue("http://zensania/leegoobuilder/claims/userid"));
                DACService service = new DACService();
                document.ProposalTextID = service.GetNewGuid();
                var saveSettings = new SaveSettings();
                // This save uses the internal Unicode format for the stored record. The second
                // save below uses the caller's format for the returned bytes.
                textControl.Save(out generatedDocument, BinaryStreamType.InternalUnicodeFormat, saveSettings);
                 
                document.Filedata = generatedDocument;
                DocumentShowMessages
                        .CreateDocumentGeneratorMessages(Client, "Document set with " + textControl.Pages.ToString() + " pages", 0);
                // Adds the stopwatch's load time on top of the per-part times that
                // GenerateSetDocument has already added.
                textControlTimeSpan = textControlTimeSpan.Add(stopwatch.Elapsed);
                DocumentShowMessages
                        .CreateDocumentGeneratorMessages(Client, "TextControl loading time: " + textControlTimeSpan.ToString(), 0);

                // The description is the set name followed by the day, the abbreviated month in
                // the current culture, and the time to the second.
                document.Description = templateSetHeader.Name + "_" + DateTime.Now.ToString("dd MMM HH:mm:ss");
                document.Language = firstLanguage;
                document.CreateDate = DateTime.Now;
                document.Company1ID = proposal.Company1ID;
                document.TemplateType = "N";
                document.DocType = 0;
                document.Company2ID = proposal.Company2ID;
                document.Creator = CurrentUserId;
                document.InternalProposalID = proposal.InternalProposalID;
                document.Proposal = proposal;
                document.InternalProposalID = proposal.InternalProposalID;
                // Added to the proposal's collection before saving, so the assembled document sits
                // there alongside the parts.
                proposal.ProposalDocuments.Add(document);
                // Returned unchanged in result.GeneratedDocumentCoreErrorInfo. This method goes on
                // to the second save whatever the error info contains.
                var coreError =
DataRepository.Repository<IProposalDocumentsRepository>().SaveProposalDocument(document);
                // The caller's int is cast to BinaryStreamType to choose the format of the bytes
                // that are returned.
                textControl.Save(out generatedDocument, (BinaryStreamType)documentBinaryStreamType, saveSettings);
                DocumentShowMessages
                        .CreateDocumentGeneratorMessages(Client, "Document set with " + textControl.Pages.ToString() + " pages", 0);
                result.DocumentBinaryStreamType = documentBinaryStreamType;
                result.GeneratedDocumentCoreErrorInfo = coreError;
                result.GeneratedDocument = generatedDocument;
                // ProposalTextID lets the caller find the record just stored through the
                // repository.
                result.ProposalTextID = document.ProposalTextID;
            }
            finally
            {
                textControl.Dispose();
                textControl = null;
            }
            return result;
        }

        private void SetDocumentPageNumber(ServerTextControl textControl)
        {
        }

        /// <summary>
        /// Makes three passes over the finished control. It collects page markers as name-to-page
        /// maps, then collects reference links, then writes the page numbers into the links. Each
        /// helper adds its own time to textControlTimeSpan through the ref parameter.
        /// </summary>
        private void ResolvePageReferences(ref TimeSpan textControlTimeSpan, ServerTextControl textControl)
        {
            SortedDictionary<string, int> documentPageMarker = new SortedDictionary<string, int>();
            SortedDictionary<string, int> documentReferenceMarker = new SortedDictionary<string, int>();

            DocumentShowMessages
                       .CreateDocumentGeneratorMessages(Client, "SearchPageReferenceMarker Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
            documentPageMarker = DocumentPageReferences.SearchPageReferenceMarker(textControl, ref textControlTimeSpan);

            DocumentShowMessages
                .CreateDocumentGeneratorMessages(Client, "SearchPageReferenceMarker End: (Template:" + Thread.CurrentThread.Name + ")", 0);
            DocumentShowMessages
                       .CreateDocumentGeneratorMessages(Client, "SearchReferencePageLink Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
             // The link map is collected after the marker map. The two are independent until
             // SetReferencePageNumber combines them.
             documentReferenceMarker = DocumentPageReferences.SearchReferencePageLink(textControl, ref textControlTimeSpan);

             DocumentShowMessages
                .CreateDocumentGeneratorMessages(Client, "SearchReferencePageLink End: (Template:" + Thread.CurrentThread.Name + ")", 0);

            DocumentShowMessages
                       .CreateDocumentGeneratorMessages(Client, "SetReferencePageNumber Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
            // Needs both maps, so it must run after the two searches on the same control.
            DocumentPageReferences.SetReferencePageNumber(textControl, documentPageMarker, documentReferenceMarker, ref textControlTimeSpan);

            DocumentShowMessages
                        .CreateDocumentGeneratorMessages(Client, "SetReferencePageNumber Begin: (Template:" + Thread.CurrentThread.Name + ")", 0);
        }
    }
}
