/*
 * Builds one PDF from several stored proposal documents and saves it as a new proposal document.
 * MergeTxProposalDocuments loads each requested document, and PrepareDocument routes it by DocType
 * to a converter that writes a PDF file into a temporary folder. Only when every conversion
 * succeeds does MergeDocuments read those files back, join them with a bookmark per source and
 * return the bytes. The temporary folder is disposed when MergeTxProposalDocuments returns, so the
 * converted files exist only during one call. Progress is pushed to the client's busy indicator
 * and cleared in the finally block.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using NLog;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using Syncfusion.XlsIO;
using Syncfusion.XlsIORenderer;
using TXTextControl;
using ProposalDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProposalDocument;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.MergeProposalDocumentsResult;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public class DocumentMerger
{
    private readonly DACService _dacService;
    private readonly DocumentsDataAccess _documentsDataAccess;
    private readonly IClientCommunicationService _clientCommunicationService;
    private readonly ILBUsersService _usersService;
    private readonly IFileSystemHelper _fileSystemHelper;

    /// <summary>
    /// These sets hold uppercase extensions with a leading dot, compared with the uppercased
    /// TemplateName. Together with ".PDF" they decide which converter ConvertExternalDocument uses.
    /// </summary>
    private readonly HashSet<string> _documentExtensions = [".DOC", ".DOCX", ".TXT", ".RTF"];
    private readonly HashSet<string> _spreadsheetExtensions = [".XLS", ".XLSX", ".XLSM"];
    private readonly HashSet<string> _imageExtensions = [".PNG", ".JPG", ".GIF", ".BMP", ".ICO", ".TIF", ".WMF", ".EMF", ".SVG"];

    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

    public DocumentMerger(DocumentsDataAccess documentsDataAccess, IClientCommunicationService clientCommunicationService, IFileSystemHelper fileSystemHelper, ILBUsersService usersService, DACService dacService)
    {
        _documentsDataAccess = documentsDataAccess;
        _clientCommunicationService = clientCommunicationService;
        _fileSystemHelper = fileSystemHelper;
        _usersService = usersService;
        _dacService = dacService;
    }

    /// <summary>
    /// Returns an Error for an empty proposal id, for any failed conversion (all messages
    /// combined), for a failed merge or save, and for any exception. Otherwise it returns Ok with
    /// the id of the saved document.
    /// </summary>
    public Result<MergeProposalDocumentsResult> MergeTxProposalDocuments(MergeProposalDocumentsArgs args)
    {
        try
        {
            var result = new MergeProposalDocumentsResult();

            if (args.ProposalId.IsEmpty())
                return new Error<MergeProposalDocumentsResult>("NoProposalIdGiven");

            // The converted PDF files are written under this path, so they must be merged before
            // the method returns and the path is disposed.
            using var path = _fileSystemHelper.NewTemporaryPath();

            //gather and convert all document to pdf format
            var conversionResults = new List<Result<DocumentInfo>>();

            int progress = 1;
            foreach (var id in args.DocumentIds)
            {
                // This is the percentage reached once the current document is handled; four
                // documents give 25, 50, 75 and 100.
                var pct = ((100.0 / args.DocumentIds.Count) * progress++).ToInt32();
                SetStatus($"{pct}% Loading...", pct);
                var document = _documentsDataAccess.GetProposalDocument(id);

                SetStatus($"{pct}% Converting... ({document.Description})", pct);
                var conversionResult = PrepareDocument(document, path);

                conversionResults.Add(conversionResult);
            }

            // A single failed conversion stops the whole merge. Each failure contributes its short
            // and detailed message, joined by newlines.
            if (conversionResults.Any(x => !x.Successful))
            {
                var errors = conversionResults
                    .Where(x => !x.Successful)
                    .Select(x => x.ShortMessage + "\n" + x.DetailedMessage)
                    .StringJoin('\n');
                return new Error<MergeProposalDocumentsResult>(nameof(MergeProposalDocumentsResult.ErrorsWhileConvertingDocuments),
                                                               errors);
            }

            //merge all converted documents
            var mergeResult = MergeDocuments(conversionResults);
            // Map carries the merge error over to the result type.
            if (!mergeResult.Successful) return mergeResult.Map<MergeProposalDocumentsResult>();

            //save proposal document
            var selectedProfile = _documentsDataAccess.LoadRegionProfiles()
                                                      .FirstOrDefault(x => x.Name == args.Profile);

            var doc =
                new ProposalDocument
                {
                    DocType = 1, //this is a pdf file
                    Description = args.Title,
                    Remark = args.Remark,
                    Parent = args.ParentId,
                    Filedata = mergeResult.Value,
                    Language = args.Language,
                    SecondLanguage = args.SecondLanguage,
                    Profile = args.Profile,
                    ProfileID = selectedProfile?.ProfileID,
                    InternalProposalID = args.ProposalId,
                    Creator = _usersService.GetCurrentLBUser().UserID,
                    CreateDate = DateTime.Now,
                    TemplateName = ".pdf",
                    TemplateType = "M",
                    ProposalTextID = _dacService.GetNewGuid(),
                    CopyRelevant = 0
                };
            var saveDocumentResult = _documentsDataAccess.SaveProposalDocument(doc);

            // The new id is set here, but it only reaches the caller when saving returned null.
            result.DocumentId = doc.ProposalTextID;

            // SaveProposalDocument returns null on success; anything else becomes an Error
            // carrying its Message.
            return saveDocumentResult is null
                       ? new Ok<MergeProposalDocumentsResult>(result)
                       : new Error<MergeProposalDocumentsResult>(saveDocumentResult.Message);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "Exception occured during document merging");
            return new Error<MergeProposalDocumentsResult>(ex, showMessage: false);
        }
        finally
        {
            // Runs on every return path. With no message IsBusy is false, which clears the
            // client's busy indicator.
            SetStatus();
        }
    }

    /// <summary>
    /// DocType null or 0 marks a TX Text Control document in its internal format, and 1 marks an
    /// external file identified by TemplateName. Any other value is logged and returned as an
    /// Error.
    /// </summary>
    private Result<DocumentInfo> PrepareDocument(ProposalDocument document, ITemporaryPath path)
    {
        switch (document.DocType)
        {
            case null:
            case 0:
                return ConvertTextControlDocument(document, path);
            case 1:
                return ConvertExternalDocument(document, path);
            default:
                var message = $"\"{document.Description}\" - Unknown document type: \"{document.DocType}\"";
                _logger.Warn(message);
                return new Error<DocumentInfo>(message);
        }
    }

    private Result<DocumentInfo> ConvertTextControlDocument(ProposalDocument document, ITemporaryPath path)
    {
        try
        {
            // The file gets a random name inside the temporary path; MergeDocuments later reads it
            // back by that name.
            var realFilename = path.GetRandomFileName() + ".pdf";

            using var txControl = new ServerTextControl();

            txControl.Create();
            txControl.Load(document.Filedata, BinaryStreamType.InternalUnicodeFormat);
            txControl.Save(realFilename, StreamType.AdobePDF);

            var docInfo = new DocumentInfo { Filename = realFilename, Title = document.Description };

            return new Result<DocumentInfo>(docInfo);
        }
        catch (Exception ex)
        {
            return new Error<DocumentInfo>(ex, showMessage: false);
        }
    }

    private Result<DocumentInfo> ConvertExternalDocument(ProposalDocument document, ITemporaryPath path)
    {
        try
        {
            var convertedPdfName = path.GetRandomFileName() + ".pdf";
            // TemplateName holds the file extension, so ".docx" becomes ".DOCX"; the merged
            // document itself is stored with ".pdf".
            var extension = document.TemplateName.ToUpper();
            // The title is the description without any extension and becomes the bookmark text in
            // the merged PDF.
            var docInfo = new DocumentInfo { Filename = convertedPdfName, Title = Path.GetFileNameWithoutExtension(document.Description) };

            // spreadsheet documents
            if (_spreadsheetExtensions.Contains(extension))
            {
                using var excelEngine = new ExcelEngine();
                var excel = excelEngine.Excel;
                excel.DefaultVersion = ExcelVersion.Excel2013;

                MemoryStream inputStream = new MemoryStream(document.Filedata);
                // ExcelOpenType.Automatic lets the workbook format be detected from the stream.
                IWorkbook book = excel.Workbooks.Open(inputStream, ExcelOpenType.Automatic);

                var renderer = new XlsIORenderer();
                var result = renderer.ConvertToPDF(book);

                var stream = new FileStream(convertedPdfName, FileMode.Create, FileAccess.ReadWrite);
                result.Save(stream);
                stream.Dispose();
                inputStream.Dispose();

                return new Ok<DocumentInfo>(docInfo);
            }

            // PDF documents
            if (extension == ".PDF")
            {
                // PDF input needs no conversion; its bytes are copied unchanged to the target
                // file.
                using var tmp = new MemoryStream(document.Filedata);
                using var stream = new FileStream(convertedPdfName, FileMode.Create);
                tmp.WriteTo(stream);

                return new Ok<DocumentInfo>(docInfo);
            }

            // text control convertible documents
            if (_documentExtensions.Contains(extension))
            {
                // The leading dot is stripped. DOC and DOCX map to their Word formats, while TXT
                // and RTF fall to the default TextFormat.
                var streamType = GetStreamType(extension[1..]);

                using var txControl = new ServerTextControl();

                txControl.Create();
                txControl.Load(document.Filedata, streamType);
                txControl.Save(convertedPdfName, StreamType.AdobePDF);

                return new Ok<DocumentInfo>(docInfo);
            }

            // image documents
            if (_imageExtensions.Contains(extension))
            {
                var pdfDocument = new PdfDocument();
                using (var tmp = new MemoryStream(document.Filedata))
                {
                    //Load the image as stream.
                    Stream imageStream = tmp;
                    //Create the pdf image.
                    PdfImage image = PdfImage.FromStream(imageStream);
                    //Add a page.
                    PdfPage page = pdfDocument.Pages.Add();
                    //To get the page size.
                    SizeF clientSize = page.Graphics.ClientSize;
                    // The image is scaled down to fit the page's client area, keeping its aspect
                    // ratio, and then centered. Example: with a 500 by 700 area and a 1000 by 400
                    // image, divide is 2, giving 500 by 200. The height already fits, so the image
                    // is drawn at (0, 250).
                    float wratio = clientSize.Width, hratio = clientSize.Height;
                    float width = image.Width, height = image.Height;
                    //To maintain the Shape (Height & Width Ratio) of the image.
                    if (width > wratio)
                    {
                        float divide = width / wratio;
                        width = wratio;
                        height = height / divide;
                    }
                    if (height > hratio)
                        {
                            float divide = height / hratio;
                            height = hratio;
                            width = width / divide;
                        }
                        //Draw image in the pdf page.
                        page.Graphics.DrawImage(image, (wratio - width) / 2, (hratio - height) / 2, width, height);
                }
                using var stream = new FileStream(convertedPdfName, FileMode.Create, FileAccess.ReadWrite);
                //Save the pdf document.
                pdfDocument.Save(stream);
                return new Ok<DocumentInfo>(docInfo);
            }

            // Extensions outside all three sets and ".PDF" are rejected, with the description in
            // the detail text.
            return new Error<DocumentInfo>("File type not supported: " + document.TemplateName,
                                           "Cannot convert document \"" + document.Description + "\"");
        }
        catch (Exception e)
        {
            // Any exception becomes an Error naming the document, so the caller can collect every
            // failure before deciding.
            return new Error<DocumentInfo>("Error while converting document \"" + document.Description + "\"",
                                           e.Message);
        }
    }

    private BinaryStreamType GetStreamType(string documentType) =>
        documentType switch
        {
            "DOC" => BinaryStreamType.MSWord,
            "DOCX" => BinaryStreamType.WordprocessingML,
            "PDF" => BinaryStreamType.AdobePDF,
            "TX" => BinaryStreamType.TextFormat,
            _ => BinaryStreamType.TextFormat
        };

    /// <summary>
    /// Called only after every conversion succeeded, so each Value names a PDF file written in this
    /// call.
    /// </summary>
    private Result<byte[]> MergeDocuments(List<Result<DocumentInfo>> conversionResults)
    {
        try
        {
            var mergedPdf = new PdfDocument() { EnableMemoryOptimization = true };

            foreach (var item in conversionResults.Select(x => x.Value))
            {
                using var input = new FileStream(item.Filename, FileMode.Open);
                var file = new PdfLoadedDocument(input);

                // Documents without pages are skipped with a warning rather than failing the
                // merge.
                if (file.Pages.Count == 0)
                {
                    _logger.Warn($"Skipping attempt to merge empty document '{item.Title}'");
                    continue;
                }

                // A bookmark pointing to the top-left of the source's first page is inserted
                // first, so each merged source gets an entry titled by its DocumentInfo Title, or
                // "No Title".
                var bookmark = file.Bookmarks.Insert(0, item.Title ?? "No Title");
                bookmark.Destination = new(file.Pages[0], new PointF(0, 0));
                PdfDocument.Merge(mergedPdf, file);
                // The source is closed only after Merge has copied its pages. The input stream is
                // disposed afterwards, at the end of the iteration.
                file.Close(true);
            }

            byte[] databytes;
            using (var stream = new MemoryStream())
            {
                // The merged PDF is serialized to memory, and these bytes become the Filedata of
                // the saved proposal document.
                mergedPdf.Save(stream);
                databytes = stream.ToArray();
            }

            mergedPdf.Close();

            return new Ok<byte[]>(databytes);
        }
        catch (Exception e)
        {
            return new Error<byte[]>(e, showMessage: false);
        }
    }

    /// <summary>
    /// IsBusy is true only for a non-empty message, so a call without arguments ends the busy
    /// state.
    /// </summary>
    private void SetStatus(string? msg = null, int? pct = null)
    {
        var busyState = new BusyIndicatorState { Text = msg, Percentage = pct, IsBusy = msg.IsNotNullOrEmpty() };
        _clientCommunicationService.SetBusyIndicator(busyState, false);
    }

    /// <summary>
    /// Carries a converted file's path and its bookmark title from the converters to
    /// MergeDocuments.
    /// </summary>
    private class DocumentInfo
    {
        public string? Filename { get; init; }
        public string? Title { get; init; }
    }
}
