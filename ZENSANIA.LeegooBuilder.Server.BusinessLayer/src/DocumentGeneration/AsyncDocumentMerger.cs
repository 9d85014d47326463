/*
 * Merges a chosen set of proposal documents into one PDF and stores it as a new proposal document.
 * MergeProposalDocumentsAsync checks the proposal id and opens a temporary path.
 * LoadAndConvertDocumentsAsync then loads the documents in the requested order and raises a
 * scripting event for each one, which may cancel the run or skip that document.
 * PrepareDocumentAsync writes each remaining document as a PDF file into the temporary path.
 * MergeDocuments reads those files back, bookmarks each one's first page with its title and
 * appends it to one in-memory PDF, whose bytes the repository saves. SetStatus reports progress to
 * the client throughout, and the finally block clears it.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using Microsoft.EntityFrameworkCore;
using NLog;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using Save = Aspose.Words.SaveFormat;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Fields hold only injected services and fixed extension sets; per-call state lives in locals and
/// in the MergeProposalDocumentsResult passed down, so one instance can serve several merges in
/// turn.
/// </summary>
public class AsyncDocumentMerger
{
    /// <summary>
    /// Matched against the upper-cased extension including its dot, with the set's default
    /// case-sensitive comparer, so entries must stay upper case with a leading dot.
    /// </summary>
    private readonly HashSet<string> _documentExtensions = new()
    {
        ".DOC",
        ".DOCX",
        ".TXT",
        ".RTF"
    };

    private readonly HashSet<string> _spreadsheetExtensions = new()
    {
        ".XLS",
        ".XLSX",
        ".XLSM"
    };

    private readonly HashSet<string> _imageExtensions = new()
    {
        ".PNG",
        ".JPG",
        ".GIF",
        ".BMP",
        ".ICO",
        ".TIF",
        ".WMF",
        ".EMF",
        ".SVG"
    };

    private readonly ILogger _logger;

    private readonly DocumentCreatorRepository _documentCreatorRepository;
    private readonly ILBUsersService _usersService;

    private readonly IFileSystemHelper _fileSystemHelper;
    private readonly LeegooContextFactory _dbFactory;
    private readonly IClientCommunicationService _clientCommunicationService;
    private readonly ITranslatorService _translatorService;
    private readonly IProgramEventService _programEventService;

    /// <summary>
    /// Used only for folder documents in PrepareDocumentAsync and not assigned by the constructor,
    /// so it has to be set before folders are merged; otherwise the resulting exception becomes a
    /// conversion error for that document.
    /// </summary>
    public IDocumentService DocumentService { get; set; }

    public AsyncDocumentMerger(IFileSystemHelper fileSystemHelper, ILBUsersService usersService, DocumentCreatorRepository documentCreatorRepository, LeegooContextFactory dbFactory, IClientCommunicationService clientCommunicationService, ITranslatorService translatorService, IProgramEventService programEventService)
    {
        _fileSystemHelper = fileSystemHelper;

        _usersService = usersService;
        _documentCreatorRepository = documentCreatorRepository;
        _dbFactory = dbFactory;
        _clientCommunicationService = clientCommunicationService;
        _translatorService = translatorService;
        _programEventService = programEventService;

        _logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Returns the saved document's id on success; a script cancellation comes back as a successful
    /// result with WasCancelledByScript and Reason set, not as an error.
    /// </summary>
    public async Task<Result<MergeProposalDocumentsResult>> MergeProposalDocumentsAsync(MergeProposalDocumentsArgs args)
    {
        try
        {
            var result = new MergeProposalDocumentsResult();

            // Params
            if (args.ProposalId.IsEmpty())
            {
                return new Error<MergeProposalDocumentsResult>("NoProposalIdGiven");
            }

            // Create temporary path to save processed documents
            using var tmpPath = _fileSystemHelper.NewTemporaryPath();

            // The shared result object is passed in so the loader can record cancellation, skipped
            // documents and the script's reason on it.
            var (conversionError, conversionResults) = await LoadAndConvertDocumentsAsync(args, tmpPath, result);

            if (conversionError != null)
            {
                // Wenn nur die Dokumentenverarbeitung durch Skript abgebrochen wurde,
                // kein Fehler werfen, sondern das Ergbnis zurückgeben
                if (result.WasCancelledByScript)
                {
                    return result;
                }

                return new Error<MergeProposalDocumentsResult>(conversionError.ShortMessage, conversionError.DetailedMessage);
            }

            // Merge
            var translatedMergingDocuments = await _translatorService.TranslateAsync("MergingDocuments");
            SetStatus(translatedMergingDocuments);

            // Runs while tmpPath is still in scope, because the merge reopens the PDF files
            // written there; the using declaration removes the path only when this method exits.
            var (mergeError, merged) = await MergeDocuments(conversionResults);

            if (mergeError != null)
            {
                return mergeError;
            }

            // Save
            var proposalDocument = new ProposalDocument
            {
                ProposalID = args.ProposalId,
                Title = args.Title,
                Language = args.Language,
                Language2 = args.SecondLanguage,
                Profile = args.Profile,
                Origin = DocumentOrigin.FromSource,
                Category = DocumentCategory.Document,
                Extension = ".pdf",
                ParentID = args.ParentId,
                DocumentType = null,
                Switches = DocumentSwitch.None,
                CreatorID = _usersService.GetCurrentLBUser().UserID,
                CreateDate = DateTime.UtcNow
            };

            var translatedSavingDocument = await _translatorService.TranslateAsync("SavingDocument");
            SetStatus(translatedSavingDocument);

            var (saveError, pDocument) = await _documentCreatorRepository.SaveProposalDocument(proposalDocument, merged);

            if (saveError != null)
            {
                // Only the short message of the save error is passed on.
                return new Error(saveError.ShortMessage);
            }

            result.DocumentId = pDocument.ProposalDocumentID;

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception occured during document merging");
            return new Error(ex);
        }
        finally
        {
            // Called without text, so IsBusy becomes false and the busy indicator is cleared on
            // every exit path, including cancellation, errors and exceptions.
            SetStatus();
        }
    }

    /// <summary>
    /// Yields one successful conversion per non-skipped document, in the order of args.DocumentIds;
    /// any failed conversion fails the whole list.
    /// </summary>
    private async Task<Result<List<Result<DocumentInfo>>>> LoadAndConvertDocumentsAsync(MergeProposalDocumentsArgs args, ITemporaryPath tmpPath,
        MergeProposalDocumentsResult result)
    {
        // Convert
        var conversionResults = new List<Result<DocumentInfo>>();
        var counter = 1;

        await using var context = _dbFactory.Create();

        var translatedLoading = await _translatorService.TranslateAsync("Loading");
        SetStatus(translatedLoading);

        // The database returns rows in no guaranteed order, so the next line sorts them by their
        // position in DocumentIds; ids [7, 3, 5] give documents 7, 3, 5. Unknown ids drop out, and
        // a duplicated id still yields one row.
        var documents = await context.ProposalDocument.AsNoTracking().Where(x => args.DocumentIds.Contains(x.ProposalDocumentID)).ToListAsync();
        documents = documents.OrderBy(x => args.DocumentIds.IndexOf(x.ProposalDocumentID)).ToList();

        foreach (var document in documents)
        {
            // Progress counts the current document as done: with 4 documents the steps are 25, 50,
            // 75 and 100.
            var percentage = (100d / documents.Count * counter).ToInt32();

            var translatedConverting = await _translatorService.TranslateAsync("ConvertingDocument");
            // Falls back to an English text when the translation returns null.
            var doingText = string.Format(translatedConverting ?? "Merging {0}", document.Title);
            SetStatus(doingText, percentage);

            // Related data is loaded one document at a time inside the loop, and Data is set to
            // null afterwards, so the bytes of earlier documents are not held for the rest of the
            // run.
            context.LoadRelatedDocumentData([document]);

            // Execute scripting event
            var eventArgs = new DocumentMergingArgs(document, args.ProposalId, counter - 1, documents.Count, documents);
            var eventResult = _programEventService.DocumentMerging(eventArgs, out var eventReturn);

            // Script errors are only logged; merging continues as if the event had returned
            // nothing.
            if (eventResult.HasErrors)
            {
                _logger.Error("Errors occured during OnDocumentMerging event: " + eventResult.ErrorMessage);
            }

            // Cancel is checked before Skip, so a return with both flags stops the whole merge and
            // no PDF is produced.
            if (eventReturn?.Cancel == true)
            {
                _logger.Info("Document merging was cancelled by program event at document '" + document.Title + "'");
                result.WasCancelledByScript = true;
                result.Reason = eventReturn.Reason;
                return new Error<List<Result<DocumentInfo>>>("MergingCancelledByScript", eventReturn.Reason);
            }

            // A skipped document is left out of conversionResults; only the first non-empty reason
            // is kept when several documents are skipped.
            if (eventReturn?.Skip == true)
            {
                _logger.Info("Skipping document '" + document.Title + "' as requested by program event");
                result.HasSkippedDocuments = true;

                if (result.Reason.IsNullOrEmpty())
                {
                    result.Reason = eventReturn.Reason;
                }

                // Speicher freigeben
                document.Data = null;
                
                // Incremented here as well so the script index and the percentage stay aligned
                // with the document's position.
                counter++;
                continue;
            }

            var conversionResult = await PrepareDocumentAsync(document, tmpPath);

            conversionResults.Add(conversionResult);

            // Speicher freigeben
            document.Data = null;

            counter++;
        }

        // All conversions are tried before failing, so the error detail lists every document that
        // failed, each as short and detailed message on separate lines.
        if (conversionResults.Any(x => !x.Successful))
        {
            var messages = string.Join('\n', conversionResults.Where(x => !x.Successful).Select(x => $"{x.ShortMessage}\n{x.DetailedMessage}"));
            return new Error<List<Result<DocumentInfo>>>("ErrorsWhileConvertingDocuments", messages);
        }

        return new Ok<List<Result<DocumentInfo>>>(conversionResults);
    }

    /// <summary>
    /// Converts a Leegoo-Proposal-Document from various formats to PDF
    /// </summary>
    /// <param name="document">Leegoo-Proposal-Document</param>
    /// <param name="path">Path where document can be saved to</param>
    /// <returns>
    /// Returns <see cref="DocumentInfo" /> if everything went well.
    /// May return an error if file type not supported or any other error occured during converting.
    /// </returns>
    private async Task<Result<DocumentInfo>> PrepareDocumentAsync(ProposalDocument document, ITemporaryPath path)
    {
        try
        {
            // Every branch writes its PDF to this name, which MergeDocuments later opens through
            // DocumentInfo.Filename.
            var fileName = path.GetRandomFileName() + ".pdf";
            var templateExtension = document.Extension?.ToUpper() ?? string.Empty;

            var info = new DocumentInfo
            {
                Filename = fileName,
                Title = document.Title
            };

            // Ordnerdokumente werden über den Dokumentenservice als PDF exportiert
            if (document.Category == DocumentCategory.Folder)
            {
                // Folder documents must carry data even though the export itself only uses the
                // document's ID.
                if (document.Data?.Bytes == null)
                {
                    return new Error<DocumentInfo>("No data available for document \"" + document.Title + "\"");
                }

                // PDF erstellen
                var (exportError, exportResult) = await DocumentService.ExportProposalDocumentAsync(new ExportDocumentArgs
                {
                    ID = document.ID,
                    SaveFormat = SaveFormat.PDF
                });

                // The export service's error is returned unchanged as this document's failure.
                if (exportError != null)
                {
                    return exportError;
                }

                await using var file = new FileStream(fileName, FileMode.Create);
                await file.WriteAsync(exportResult.ProposalDocument.Data.Bytes);

                return new Ok<DocumentInfo>(info);
            }

            if (document.Data?.Bytes == null)
            {
                return new Error<DocumentInfo>("No data available for document \"" + document.Title + "\"");
            }

            // Branch order: spreadsheets are rendered, PDFs copied, word-processing documents
            // converted, images placed on a page; an empty or unknown extension falls through to
            // the unsupported-type error.
            if (_spreadsheetExtensions.Contains(templateExtension))
            {
                // Spreadsheet
                using var excelEngine = new ExcelEngine();
                var application = excelEngine.Excel;
                // Sets the version the engine uses by default; ExcelOpenType.Automatic lets the
                // engine detect the stored format itself.
                application.DefaultVersion = ExcelVersion.Excel2013;

                using var inputStream = new MemoryStream(document.Data.Bytes);
                var workbook = application.Workbooks.Open(inputStream, ExcelOpenType.Automatic);

                var pdf = new XlsIORenderer().ConvertToPDF(workbook);
                await using var docStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                
                pdf.Save(docStream);
                // Disposed explicitly so the PDF is written out and the file released before the
                // method returns and MergeDocuments reopens it.
                await docStream.DisposeAsync();
                await inputStream.DisposeAsync();
            }
            else if (templateExtension == ".PDF")
            {
                // Is PDF
                using var readStream = new MemoryStream(document.Data.Bytes);
                await using var file = new FileStream(fileName, FileMode.Create);
                
                // PDF bytes are copied unchanged; no parsing happens until the merge step.
                readStream.WriteTo(file);
            }
            else if (_documentExtensions.Contains(templateExtension))
            {
                // Document
                var doc = new Aspose.Words.Document(new MemoryStream(document.Data.Bytes));
                // Aspose reads the format from the stream content, so a .TXT or .RTF loads the
                // same way as a Word file before being saved as PDF.
                doc.Save(fileName, Save.Pdf);
            }
            else if (_imageExtensions.Contains(templateExtension))
            {
                // Image
                var pdf = new PdfDocument();

                await using (var imageStream = new MemoryStream(document.Data.Bytes))
                {
                    // Scaling only ever shrinks: with a 500 x 700 client area, a 1000 x 600 image
                    // gets factor 2 and becomes 500 x 300, drawn at (0, 200); a 400 x 1400 image
                    // becomes 200 x 700, drawn at (150, 0). Smaller images keep their size and are
                    // centred.
                    var img = PdfImage.FromStream(imageStream);
                    var page = pdf.Pages.Add();
                    var width = page.Graphics.ClientSize.Width;
                    var height = page.Graphics.ClientSize.Height;

                    var imageWidth = img.Width;
                    var imageHeight = img.Height;

                    // Skalierung Dokument korrigieren (kein Querstreifen)
                    if (imageWidth > width)
                    {
                        var percentage = imageWidth / width;
                        imageWidth = width;
                        imageHeight /= percentage;
                    }

                    // Skalierung ad aktuelle Höhe anpassen
                    if (imageHeight > height)
                    {
                        // Applied after the width step, so an image that is too wide and still too
                        // tall after it is shrunk again and always fits both sides while keeping
                        // its aspect ratio.
                        var percentage = imageHeight / height;
                        imageHeight = height;
                        imageWidth /= percentage;
                    }

                    // Image draufmachen
                    page.Graphics.DrawImage(img, (width - imageWidth) / 2, (height - imageHeight) / 2, imageWidth, imageHeight);
                }

                await using var stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                pdf.Save(stream);
            }
            else
            {
                // The error names the extension and the document title so the joined message in
                // LoadAndConvertDocumentsAsync shows which file failed.
                return new Error<DocumentInfo>($"File type not supported: {document.Extension}", $"Cannot convert document \"{document.Title}\"");
            }

            return new Ok<DocumentInfo>(info);
        }
        catch (Exception ex)
        {
            // Exceptions become a per-document error instead of propagating, so the remaining
            // documents are still converted and reported.
            return new Error<DocumentInfo>($"Error while converting document \"{document.Title}\"", ex.Message);
        }
    }

    /// <summary>
    /// Expects only successful results, which LoadAndConvertDocumentsAsync guarantees, so Value is
    /// read without a check.
    /// </summary>
    private async Task<Result<byte[]>> MergeDocuments(List<Result<DocumentInfo>> conversionResults)
    {
        try
        {
            // Karteikarten erstellen
            var names = conversionResults.Select(x => x.Value);
            // One merged document collects all pages in input order; memory optimization is
            // enabled because many source files may be appended.
            var mergedDoc = new PdfDocument { EnableMemoryOptimization = true };

            foreach (var name in names)
            {
                await using var fileStream = new FileStream(name.Filename, FileMode.Open);
                var loadedDocument = new PdfLoadedDocument(fileStream);

                // Probleme mit leeren Dokumenten vermeiden
                if (loadedDocument.Pages.Count == 0)
                {
                    // A PDF with no pages has no first page for the bookmark, so it is left out
                    // instead of failing the merge.
                    _logger.Warn("Skipping attempt to merge empty document '" + name.Title + "'");
                    continue;
                }

                // Bookmark auf 1. Seite des aktuellen Dokumentes hinzufügen. Übergabe wie gewünscht
                loadedDocument.Bookmarks.Insert(0, name.Title ?? "No Title").Destination = new PdfDestination(loadedDocument.Pages[0], new PointF(0, 0));

                // Zusammenfassen
                PdfDocument.Merge(mergedDoc, loadedDocument);
                // The source is closed once its pages are merged, and its file stream is disposed
                // at the end of the iteration, before the next file is opened.
                loadedDocument.Close(true);
            }

            // Gespeichertes PDF einlesen
            byte[] documentBytes;
            using (var stream = new MemoryStream())
            {
                mergedDoc.Save(stream);
                // The bytes are copied out before mergedDoc is closed, so the returned array does
                // not depend on the document.
                documentBytes = stream.ToArray();
            }

            // Dokument zumachen
            mergedDoc.Close();

            return new Ok<byte[]>(documentBytes);
        }
        catch (Exception ex)
        {
            // Any exception from reading, merging or saving becomes the error the caller returns
            // as is.
            return new Error<byte[]>(ex);
        }
    }

    /// <summary>
    /// A null or empty message sets IsBusy to false and so hides the indicator; a null percentage
    /// sends no progress value.
    /// </summary>
    private void SetStatus(string? msg = null, int? pct = null)
    {
        var status = new BusyIndicatorState
        {
            Text = msg,
            Percentage = pct,
            IsBusy = msg.IsNotNullOrEmpty()
        };

        _clientCommunicationService.SetBusyIndicator(status);
    }

    /// <summary>
    /// Ein Dokument, welches bereits aufbereitet wurden um im zusammengemergten Dokument aufgenommen zu werden.
    /// </summary>
    private class DocumentInfo
    {
        /// <summary>
        /// Dateiname, in welchem das Dokument gespeichert wurde
        /// </summary>
        public string? Filename { get; init; }

        /// <summary>
        /// Titel des Dokumentes
        /// </summary>
        public string? Title { get; init; }
    }
}
