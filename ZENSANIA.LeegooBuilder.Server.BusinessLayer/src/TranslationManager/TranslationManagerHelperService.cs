/*
 * Moves element texts between the database and external translation files, in both directions.
 * Long texts go out as one Word document per element, filled into the table of a
 * TRANSLATEMODEL.DOC template in the export directory. They come back from the import directory,
 * where each file is read by the same cell positions and stored as the target-language element
 * document. Descriptions go out and come back as an Excel sheet named Translation.
 * LoadTranslationManagerElementsClass builds the source/target pairs the exports use; exporting a
 * long text stores the target document checked out with status 3, so later loads and exports skip
 * it until an import rewrites it with status 2 and no checkout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Autofac;
using ClosedXML.Excel;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extended;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Extended;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using NLog;
using TXTextControl;
using Color = System.Drawing.Color;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TranslationManager
{
    /// <summary>
    /// Element, dictionary and element-document data are reached through the IdentityService
    /// repositories from ServiceBase, while _documentsDataAccess serves the per-element lookups of
    /// the explicit-selection path in LoadTranslationManagerElementsClass.
    /// </summary>
    public class TranslationManagerHelperService : ServiceBase, ITranslationManagerHelperService
    {

        #region fields

        /// <summary>
        /// Resolved from the component context in the constructor; it raises the export and import
        /// events whose handlers may supply the directories.
        /// </summary>
        private readonly IProgramEventService _programEventService;
        private readonly ISysSettingsService _sysettingsService;
        private readonly IProposalService _proposalService;
        private readonly ILBUsersService _lbUsersService;
        private readonly IServerValidator _serverValidator;
        private readonly ITranslatorService _translatorService;
        private readonly DocumentsDataAccess _documentsDataAccess;

        private readonly Logger _logger;

        /// <summary>
        /// Cache for TranslationManagerExportDirectory; null means not resolved yet, and every
        /// branch of the getter assigns it, so resolution runs once per service instance.
        /// </summary>
        private string _translationManagerExportDirectory;
        private string TranslationManagerExportDirectory
        {
            get
            {
                if (_translationManagerExportDirectory != null) return _translationManagerExportDirectory;

                // A program event handler gets the first say; its path is used exactly as
                // returned, with no Export subfolder appended.
                var exportPath = FireOnExportTranslationManger();
                if (!String.IsNullOrEmpty(exportPath))
                {
                    _translationManagerExportDirectory = exportPath;
                    return _translationManagerExportDirectory;
                }

                // Without an event path, the TranslationManagerDirectory system setting is used,
                // the same setting the import directory reads.
                var directory = _sysettingsService.GetParameterValue(SysSettingsParameter.TranslationManagerDirectory);

                if (directory.IsNullOrEmpty())
                {
                    _translationManagerExportDirectory = "Import\\";
                    return _translationManagerExportDirectory;
                }
                // Appends the Export subfolder with a single separator: a setting of D:\Trans
                // becomes D:\Trans\Export\, and D:\Trans\ gives the same result.
                if (directory.Substring(directory.Length - 1) != "\\")
                    directory += "\\Export\\";
                else directory += "Export\\";
                _translationManagerExportDirectory = directory;
                return _translationManagerExportDirectory;
            }
        }

        /// <summary>
        /// Cache for the import directory, resolved once in the same way as the export directory
        /// but ending in Import\.
        /// </summary>
        private string _translationManagerImportDirectory;
        private string TranslationManagerImportDirectory
        {
            get
            {
                if (_translationManagerImportDirectory != null) return _translationManagerImportDirectory;

                // An event-supplied import path wins and is used unchanged.
                var importPath = FireOnImportTranslationManger();
                if (!String.IsNullOrEmpty(importPath))
                {
                    _translationManagerImportDirectory = importPath;
                    return _translationManagerImportDirectory;
                }
                
                var directory = _sysettingsService.GetParameterValue(SysSettingsParameter.TranslationManagerDirectory);

                // With no setting, the relative folder Import\ is used, which DirectoryInfo
                // resolves against the process's current directory.
                if (directory.IsNullOrEmpty())
                {
                    _translationManagerImportDirectory = "Import\\";
                    return _translationManagerImportDirectory;
                }
                // Example: a setting of D:\Trans yields D:\Trans\Import\, and D:\Trans\ yields the
                // same.
                if (directory.Substring(directory.Length - 1) != "\\")
                    directory += "\\Import\\";
                else directory += "Import\\";
                _translationManagerImportDirectory = directory;
                return _translationManagerImportDirectory;
            }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Stores the injected collaborators and takes the NLog logger named after this class.
        /// </summary>
        public TranslationManagerHelperService(Autofac.IComponentContext componentContext, ISysSettingsService sysettingsService,
            DocumentsDataAccess documentsDataAccess, IProposalService proposalService, ILBUsersService lbUsersService, IIdentityService identityService, IServerValidator serverValidator, ITranslatorService translatorService) : base(identityService)
        {
            _programEventService = componentContext.Resolve<IProgramEventService>();
            _sysettingsService = sysettingsService;
            _documentsDataAccess = documentsDataAccess;
            _proposalService = proposalService;
            _lbUsersService = lbUsersService;
            _serverValidator = serverValidator;
            _translatorService = translatorService;
            _logger = LogManager.GetCurrentClassLogger();
        }

        #endregion

        #region public

        #region Import/Export From/To XLS

        /// <summary>
        /// Metoda pentru exportul elementelor selectate în excel
        /// </summary>
        /// <param name="selectedElements">Elementele selectate</param>
        /// <param name="translationManagerExportParameterClass">parameter class for more information</param>
        /// <returns>true/false</returns>
        public bool ExportTranslationManagerElements(List<TranslationManagerElementsClass> selectedElements, TranslationManagerExportParameterClass translationManagerExportParameterClass)
        {
            // Reading the property here resolves the directory, including raising the program
            // event, before any element is processed; an empty result aborts the whole export with
            // false.
            if (string.IsNullOrEmpty(TranslationManagerExportDirectory)) return false;

            // One timestamp for the whole call, so all elements of one run that share language,
            // translator and execution date land in the same folder.
            var time = DateTime.Now.ToString("yyyyMMddHHmmss");

            foreach (var element in selectedElements)
            {
                // source element id is missing - something failed, or we have no data left, so we ignore them
                if (string.IsNullOrEmpty(element.SourceElementId)) continue;
                
                // if text is checked out, ignore it
                if (element.TargetCheckedOut) continue;

                // now write the file
                using (var fillDataTx = new ServerTextControl())
                {
                    // Creation is awaited by polling IsCreated every 50 ms before any Load; each
                    // element gets a fresh control, which is disposed after its file is saved.
                    fillDataTx.Create();

                    while (!fillDataTx.IsCreated) Thread.Sleep(50);

                    // load the model document
                    if (File.Exists(TranslationManagerExportDirectory + "TRANSLATEMODEL.DOC"))
                    {
                        // The template is loaded only when TRANSLATEMODEL.DOC exists in the export
                        // directory; otherwise nothing is written for this element and the method
                        // still returns true, so true only means that a directory was resolved.
                        var loadSettings = new LoadSettings { ValidateFormat = true };
                        fillDataTx.Load(TranslationManagerExportDirectory + "TRANSLATEMODEL.DOC",  StreamType.MSWord, loadSettings);

                        // All row/column indexes below address this table, whose layout is shared
                        // with InsertTargetLongText and ImportTargetLongTextDocuments: column 1
                        // holds labels or long texts, and column 2 holds values.
                        var table = fillDataTx.Tables.GetItem();

                        // fill the descriptions in the translation model
                        FillDescriptionInTranslateModel(translationManagerExportParameterClass.TranslatedFieldDescription, table);

                        // fill the data in the translation model
                        FillDataInTranslateModel(fillDataTx, element, table, translationManagerExportParameterClass);

                        // ExecutionDate arrives as a string and is parsed with the current
                        // culture; a value Convert.ToDateTime cannot parse throws FormatException,
                        // which ends the export for all remaining elements.
                        var executionDate = Convert.ToDateTime(translationManagerExportParameterClass.ExecutionDate);

                        // Folder name pattern: <timestamp>_<language>_<translator>_<ExecutionDate
                        // as yyyyMMdd>, using the source language when it is set and the target
                        // language otherwise.
                        var fileDirectoryName = string.Empty;

                        // create output directory if necessary
                        if (!string.IsNullOrEmpty(element.SourceLanguage))
                            fileDirectoryName = time + "_" + element.SourceLanguage + "_" + translationManagerExportParameterClass.Translator + "_" + executionDate.ToString("yyyyMMdd");
                        else
                            fileDirectoryName = time + "_" + element.TargetLanguage + "_" + translationManagerExportParameterClass.Translator + "_" + executionDate.ToString("yyyyMMdd");

                        // The folder is created once per distinct name; later elements of the same
                        // run reuse it.
                        if (!Directory.Exists(TranslationManagerExportDirectory + "\\" + fileDirectoryName))
                            Directory.CreateDirectory(TranslationManagerExportDirectory + "\\" + fileDirectoryName);

                        // create output file
                        var sourceLongTextName = string.Empty;
                        // File name pattern: <SourceElementId>_<text type
                        // code>_<language>_<translator>_<yyyyMMdd>, taking the source text type
                        // and language when a source language exists, and the target ones
                        // otherwise.
                        if (!string.IsNullOrEmpty(element.SourceLanguage))
                        {
                            sourceLongTextName = TranslationManagerExportDirectory + "\\" + fileDirectoryName + "\\" + element.SourceElementId + "_" + element.SourceElementTextType +
                                              "_" + element.SourceLanguage + "_" + translationManagerExportParameterClass.Translator + "_" + executionDate.ToString("yyyyMMdd");
                        }
                        else
                        {
                            sourceLongTextName = TranslationManagerExportDirectory + "\\" + fileDirectoryName + "\\" + element.SourceElementId + "_" + element.TargetElementTextType +
                                              "_" + element.TargetLanguage + "_" + translationManagerExportParameterClass.Translator + "_" + executionDate.ToString("yyyyMMdd");
                        }

                        // Saved as DOCX (WordprocessingML) although the template is a .DOC; on
                        // import, the loader is chosen by the .DOCX part of the file name.
                        fillDataTx.Save(sourceLongTextName + ".DOCX", StreamType.WordprocessingML);

                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes one element's values into column 2 of the template table and puts the source long
        /// text into row 12 with its tab stops in row 13. It then fills the target block in rows 15
        /// to 17 and hands rows 19 and 20, plus the database update, to InsertTargetLongText.
        /// </summary>
        public void FillDataInTranslateModel(ServerTextControl fillDataTx, TranslationManagerElementsClass selectedElement, Table table, TranslationManagerExportParameterClass translationManagerExportParameterClass)
        {
            // Finds the TEXTBAUSTEINART sys code whose Code equals the source text type; its
            // display Text goes into row 5, and ImportTargetLongTextDocuments maps that Text back
            // to the first code carrying it, so the texts must be distinct within the group for
            // the round trip to return the same code.
            var sysCodeItem =
                translationManagerExportParameterClass.SysCodes.Where(item => item.DataGroup == "TEXTBAUSTEINART")
                    .FirstOrDefault(x => x.Code == selectedElement.SourceElementTextType);

            // filling target language values
            // Language Code in Translation model (the first col is for description)
            table.Cells.GetItem(1, 2).Text = translationManagerExportParameterClass.Translator;
            // ExecutionDate
            table.Cells.GetItem(2, 2).Text = translationManagerExportParameterClass.ExecutionDate;
            // Element ID
            table.Cells.GetItem(4, 2).Text = selectedElement.SourceElementId;
            // Element Text Type Code?
            if (sysCodeItem != null)
                table.Cells.GetItem(5, 2).Text = sysCodeItem.Text;
            // Internal Element ID
            table.Cells.GetItem(6, 2).Text = selectedElement.InternalElementId.ToString();
            // Element POS ID
            table.Cells.GetItem(7, 2).Text = string.Empty;
            // Source language, Source index, Description
            table.Cells.GetItem(8, 2).Text = selectedElement.SourceLanguage;
            table.Cells.GetItem(9, 2).Text = selectedElement.SourceIndex;
            table.Cells.GetItem(10, 2).Text = selectedElement.SourceDescription;

            // now b/c we have the long text from Selection we
            // read back and check the Tab settings

            // Move to 12,1 table location (long text)
            fillDataTx.Selection.Start = table.Cells.GetItem(12, 1).Start - 1;
            // A zero-length selection at the start of cell 12/1 is the insertion point for the
            // source long text; the minus one turns the one-based cell position into the
            // zero-based selection position.
            fillDataTx.Selection.Length = 0;

            // load the model document for Long text
            if (selectedElement?.SourceElementDocumentId != null && selectedElement.SourceElementDocumentId != Guid.Empty)
            {
                // The source element document's file data is in TX Text Control's internal Unicode
                // format and is inserted at the selection; when no data comes back, the cell keeps
                // its template content.
                var bytesf = IdentityService.Repository<IElementDocumentsRepository>().GetFileData(selectedElement.SourceElementDocumentId);

                var loadSettings = new LoadSettings { ValidateFormat = true };
                if (bytesf != null)
                {
                    fillDataTx.Selection.Load(bytesf, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                }

                // fill back to the table
                fillDataTx.Selection.Start = table.Cells.GetItem(12, 1).Start - 1;
                // Re-selects the whole cell after loading so that its text, now including the long
                // text, can be searched for the first line break.
                fillDataTx.Selection.Length = table.Cells.GetItem(12, 1).Length;

                // look for a new line (wrap text)
                var pos = fillDataTx.Selection.Text.IndexOf(Environment.NewLine);

                var textTabs = string.Empty;
                // Any exception while positioning or reading tab stops leaves row 13 empty instead
                // of failing the export.
                try
                {
                    // start one character before the new line
                    if (pos != -1)
                    {
                        // With a line break present, the selection moves to that break's offset
                        // inside the cell, so the paragraph format read below belongs to the first
                        // paragraph of the long text; without one, the whole-cell selection is
                        // used.
                        fillDataTx.Selection.Length = 1;
                        fillDataTx.Selection.Start = table.Cells.GetItem(12, 1).Start + pos - 1;
                    }

                    // add each tab that we found to the output
                    for (var i = 0; i < fillDataTx.Selection.ParagraphFormat.TabPositions.Length - 1; i++)
                    {
                        // All but the last tab position are joined, each followed by a pipe:
                        // positions 500, 1000 and 1500 produce 500|1000|.
                        textTabs += fillDataTx.Selection.ParagraphFormat.TabPositions[i] + "|";
                    }
                }
                catch (Exception)
                {
                    textTabs = string.Empty;
                }

                // Row 13 receives the tab list only when a source document id exists; otherwise
                // that cell keeps its template content.
                table.Cells.GetItem(13, 2).Text = textTabs;
            }

            // target texts (long text see below)
            // Reseve, Target language, Target index, Target description
            // Moving back to the 14,1 table location
            table.Cells.GetItem(14, 2).Text = string.Empty;
            // Target language
            table.Cells.GetItem(15, 2).Text = translationManagerExportParameterClass.TargetLanguage;
            //Target index
            table.Cells.GetItem(16, 2).Text = selectedElement.TargetIndex;

            // An empty target description is filled from the element's dictionary entry for the
            // export's target language; the dictionary is loaded on demand when none is attached
            // to the element.
            if (string.IsNullOrEmpty(selectedElement.TargetDescription))
            {
                var element = IdentityService.Repository<IElementsRepository>().LoadByPrimaryKey(selectedElement.InternalElementId.Value);
                if (element.Dictionary == null)
                    IdentityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryToElement(element);

                // No entry for that language leaves row 17 as the template has it.
                var dictionaryEntry = element.Dictionary.FirstOrDefault(item => item.Language == translationManagerExportParameterClass.TargetLanguage);
                if (dictionaryEntry != null)
                    table.Cells.GetItem(17, 2).Text = dictionaryEntry.Description;
            }
            else
                table.Cells.GetItem(17, 2).Text = selectedElement.TargetDescription;

            // Runs last because it inserts into rows 19 and 20 of the same control and also writes
            // the target document to the database.
            InsertTargetLongText(fillDataTx, selectedElement, table, translationManagerExportParameterClass);
        }

        /// <summary>
        /// Writes the label column. The same LanguageFlag, IsIndex, Description and Longtext labels
        /// serve the source block in rows 8 to 11 and the target block in rows 15 to 18, while rows
        /// 3, 12, 13, 19 and 20 are not touched here.
        /// </summary>
        public void FillDescriptionInTranslateModel(FieldDescription fieldDescription, Table table)
        {
            table.Cells.GetItem(1, 1).Text = fieldDescription.TranslatorName;
            table.Cells.GetItem(2, 1).Text = fieldDescription.ExecutionDate;
            table.Cells.GetItem(4, 1).Text = fieldDescription.ElementID;
            table.Cells.GetItem(5, 1).Text = fieldDescription.TextElementType;
            table.Cells.GetItem(6, 1).Text = fieldDescription.PosID;
            table.Cells.GetItem(7, 1).Text = fieldDescription.BasicLanguagePart;
            table.Cells.GetItem(8, 1).Text = fieldDescription.LanguageFlag;
            table.Cells.GetItem(9, 1).Text = fieldDescription.IsIndex;
            table.Cells.GetItem(10, 1).Text = fieldDescription.Description;
            table.Cells.GetItem(11, 1).Text = fieldDescription.Longtext;
            table.Cells.GetItem(14, 1).Text = fieldDescription.TargetLanguagePart;
            table.Cells.GetItem(15, 1).Text = fieldDescription.LanguageFlag;
            table.Cells.GetItem(16, 1).Text = fieldDescription.IsIndex;
            table.Cells.GetItem(17, 1).Text = fieldDescription.Description;
            table.Cells.GetItem(18, 1).Text = fieldDescription.Longtext;
        }

        /// <summary>
        /// Metoda for loading all translated long texts from the import directory
        /// </summary>
        /// <returns>List of file names that have issues</returns>
        public List<string> ImportTranslationManagerElements(SysCodes sysCodes)
        {
            var fileName = string.Empty;

            // Every file in the import directory is attempted regardless of extension;
            // ImportTargetLongTextDocuments decides what is readable.
            var directory = new DirectoryInfo(TranslationManagerImportDirectory);

            var errorFileNames = new List<string>();

            var files = directory.GetFiles();
            foreach (var file in files)
            {
                fileName = file.DirectoryName + "\\" + file.Name;
                // A false result, which only comes from a file that no longer exists when it is
                // read, adds the bare file name to the list; exceptions from a file that cannot be
                // processed propagate and stop the loop.
                if (!ImportTargetLongTextDocuments(fileName, sysCodes))
                {
                    errorFileNames.Add(file.Name);
                }
            }

            // Processed files are deleted by ImportTargetLongTextDocuments, so after a clean run
            // both the directory and the returned list are empty.
            return errorFileNames;
        }

        /// <summary>
        /// Metoda for loading all translated descriptions from Excel
        /// </summary>
        /// <returns>The elements whose descriptions have been changed</returns>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements ImportTranslationManagerDescriptions(byte[] fileData, out string sourceLanguage, out string targetLanguage, out string errorMessages)
        {
            // Collects one line per problem; it is returned through errorMessages together with
            // whatever was imported.
            var sb = new StringBuilder();
            sourceLanguage = string.Empty;
            targetLanguage = string.Empty;

            var ms = new System.IO.MemoryStream(fileData);

            var result = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements();

            try
            {
                // The workbook is read from the uploaded bytes, and only the first worksheet is
                // considered.
                var objWorkbook = new ClosedXML.Excel.XLWorkbook(ms);
                var objWorksheet = objWorkbook.Worksheets.FirstOrDefault(); //First worksheet.

                if (objWorksheet != null)
                {
                    // The sheet name Translation is set by ExportTranslationManagerDescriptions;
                    // any other name returns null with a translated message and makes no changes.
                    if (objWorksheet.Name != "Translation")
                    {
                        sb.AppendLine(_translatorService.Translate("NoDescriptionTranslationFile"));

                        errorMessages = sb.ToString();

                        return null;
                    }

                    //the first 2 rows are headers

                    var lang = objWorksheet.Cell("B2").Value.ToString();

                    // <LANGUAGE_NAME> (SourceLanguage)
                    var closeBracketPositionSource = lang.IndexOf('(');
                    // Takes the code from the parentheses of the header written by the export:
                    // 'Source language (DE)' gives '(DE)', and trimming parentheses and spaces
                    // yields DE; a header without '(' leaves the language empty.
                    if (closeBracketPositionSource >= 0)
                    {
                        var trimChars = new char[] { '(', ' ', ')' };
                        sourceLanguage = lang.Substring(closeBracketPositionSource).Trim(trimChars);
                    }

                    if (lang == null)
                        throw new System.Globalization.CultureNotFoundException("Target language not found");

                    // The target language comes from D2 in the same way and becomes the value
                    // every data row must match.
                    lang = objWorksheet.Cell("D2").Value.ToString();

                    // <LANGUAGE_NAME> (targetLanguage)
                    var closeBracketPositionTarget = lang.IndexOf('(');
                    if (closeBracketPositionTarget >= 0)
                    {
                        var trimChars = new char[] { '(', ' ', ')' };
                        targetLanguage = lang.Substring(closeBracketPositionTarget).Trim(trimChars);
                    }

                    if (lang == null)
                        throw new System.Globalization.CultureNotFoundException("Target language not found");

                    // RowsUsed leaves out empty rows, and the two rows skipped are the caption and
                    // header written by the export.
                    foreach (var row in objWorksheet.RowsUsed().Skip(2))//Skip rows 1 and 2
                    {
                        var descriptionTranslationInfo = ReadRowData(row, out var errorMessage, targetLanguage);

                        // A row whose language differs from D2 is reported with its sheet row
                        // number and skipped; rows with an empty target description are ignored,
                        // so blank cells never overwrite stored translations.
                        if (descriptionTranslationInfo == null || !string.IsNullOrEmpty(errorMessage))
                            sb.AppendLine($"Error reading worksheet at row {row.RowNumber()}: {errorMessage}");
                        else if (!string.IsNullOrEmpty(descriptionTranslationInfo.TargetDescription))
                        {
                            // Only elements whose description actually changed are returned and
                            // added to the result.
                            var currentElement = SaveTargetDescription(descriptionTranslationInfo);
                            if (currentElement != null)
                                result.Add(currentElement);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including an unreadable workbook, is logged and reported; rows
                // saved before the failure stay saved and are returned.
                _logger.Error(ex);
                sb.AppendLine(ex.Message);
            }
            errorMessages = sb.ToString();
            return result;
        }

        /// <summary>
        /// Method for saving the translated description inthe database
        /// </summary>
        /// <param name="descriptionTranslationInfo"></param>
        /// <returns>returns the Element that have beed changed</returns>
        private Element SaveTargetDescription(DescriptionTranslationInfo descriptionTranslationInfo)
        {
            // The element is looked up by the public ElementID from column A, not by its internal
            // GUID.
            var element = IdentityService.Repository<IElementsRepository>().LoadByElementID(descriptionTranslationInfo.ElementID);
            if (element == null)
                // the element doesn't exist in the database
                return null;

            if (element.Dictionary == null)
                IdentityService.Repository<IElementDictionaryEntriesRepository>().LoadElementDictionaryToElement(element);

            // The internal id is kept on the row object because a new dictionary entry is created
            // against it.
            descriptionTranslationInfo.InternalElementId = element.InternalElementID;
            
            var dictionaryEntry = element.Dictionary.FirstOrDefault(x => x.Language == descriptionTranslationInfo.TargetLanguage);
            // Writes only when the entry is missing or its text differs; an identical description
            // returns null, so the caller does not list the element.
            if ((dictionaryEntry == null && !string.IsNullOrEmpty(descriptionTranslationInfo?.TargetDescription))
                || dictionaryEntry.Description != descriptionTranslationInfo.TargetDescription)
            {
                var description = string.Empty;
                var language = string.Empty;
                description = descriptionTranslationInfo.TargetDescription;
                language = descriptionTranslationInfo.TargetLanguage;

                if (dictionaryEntry == null)
                {
                    // The new entry is created through the repository for the element's internal
                    // id and attached to the element, so saving the element stores it.
                    var dic = IdentityService.Repository<IElementDictionaryEntriesRepository>().NewDictionaryEntry(descriptionTranslationInfo.InternalElementId);

                    dic.Description = description;
                    dic.Language = language;

                    element.Dictionary.Add(dic);
                }
                else
                    dictionaryEntry.Description = description;

                // Saving the element persists the added or changed dictionary entry together with
                // it.
                IdentityService.Repository<IElementsRepository>().Save(element);
                return element;
            }
            else
                return null;
        }

        /// <summary>
        /// Maps a sheet row by fixed columns: A is the element id, D the target language and E the
        /// target description; B and C, the source side, are not read.
        /// </summary>
        private DescriptionTranslationInfo ReadRowData(IXLRow row, out string errorMessage, string targetLanguage)
        {
            errorMessage = null;

            if (row == null) return null;

            string GetCellValue(int columnNumber) => row.Cell(columnNumber).Value.ToString();

            var descriptionTranslationInfo = new DescriptionTranslationInfo
            {
                ElementID = GetCellValue(1),
                //Ignore source language and Src description
                TargetLanguage = GetCellValue(4),
                TargetDescription = GetCellValue(5)
            };

            // A mismatch against the D2 language returns the code IncorrectTargetLanguage, which
            // the caller adds to its error text with the row number.
            if (descriptionTranslationInfo.TargetLanguage != targetLanguage)
            {
                errorMessage = "IncorrectTargetLanguage";
                return null;
            }

            // if there is no Target language, get out of here
            if (string.IsNullOrEmpty(descriptionTranslationInfo.TargetLanguage)) return null;

            return descriptionTranslationInfo;
        }

        #endregion

        #region Translation ManagerHelper


        /// <summary>
        /// Raises the export event with the current proposal and user. It returns the handler's
        /// path, or an empty string when the event reports errors or gives no path, which makes
        /// TranslationManagerExportDirectory fall back to the system setting.
        /// </summary>
        public string FireOnExportTranslationManger()
        {
            var successful = _programEventService.ExportTranslationManager(
                new ExportTranslationManagerArgs(_proposalService.CurrentProposal, _lbUsersService.GetCurrentLBUser()), out var args);
            if (successful.HasErrors) return string.Empty;
            if (string.IsNullOrEmpty(args?.TranslationManagerExportPath)) return string.Empty;

            return args.TranslationManagerExportPath;
        }

        /// <summary>
        /// Same as the export variant for the import event; an empty result lets
        /// TranslationManagerImportDirectory use the system setting.
        /// </summary>
        public string FireOnImportTranslationManger()
        {
            var successful = _programEventService.ImportTranslationManager(
                new ImportTranslationManagerArgs(_proposalService.CurrentProposal, _lbUsersService.GetCurrentLBUser()), out var args);
            if (successful.HasErrors) return string.Empty;

            if (string.IsNullOrEmpty(args?.TranslationManagerImportPath)) return string.Empty;

            return args.TranslationManagerImportPath;
        }

        /// <summary>
        /// Metoda pentru exportul descrierilor modificate în excel
        /// </summary>
        /// <param name="changedDescriptionList">Lista cu descrierile modificate</param>
        /// <returns>The Excel file content or null</returns>
        public byte[] ExportTranslationManagerDescriptions(IEnumerable<TranslationManagerElementsClass> changedDescriptionList)
        {
            string sourceLanguage;
            string targetLanguage;
            int iCnt;

            // Returns null, with no file, when the validator rejects Excel export or the list is
            // empty; the validator's message is not passed on.
            if (!_serverValidator.ValidateCanExecuteExportToExcel(out var errorMessage)) return null;
            if (null == changedDescriptionList || changedDescriptionList.IsEmpty()) return null;

            sourceLanguage = string.Empty;
            targetLanguage = string.Empty;
            // Both header languages come from the first item only, while every row writes its own
            // languages, so mixed languages appear under one header.
            if (null != changedDescriptionList) sourceLanguage = changedDescriptionList.First().SourceLanguage;
            if (null != changedDescriptionList) targetLanguage = changedDescriptionList.First().TargetLanguage;
            var wrkbook1 = new XLWorkbook();
            // Translation is the sheet name that ImportTranslationManagerDescriptions checks when
            // the file comes back.
            var wrksht = wrkbook1.AddWorksheet("Translation");

            // crieate the caption
            wrksht.Cells("A1").Value = _translatorService.Translate("DescriptionTranslation") + ", Time: " +
                                                             DateTime.Now;
            wrksht.Cells("A1").Style.Font.FontSize = 14;

            // create the "table" header
            wrksht.Cells("A2").Value = _translatorService.Translate("ElementID");
            // Language codes are wrapped in parentheses because the import extracts them from B2
            // and D2 by that pattern.
            wrksht.Cells("B2").Value = _translatorService.Translate("SourceLanguage") + " (" + sourceLanguage + ")";
            wrksht.Cells("C2").Value = _translatorService.Translate("SourceDescription");
            wrksht.Cells("D2").Value = _translatorService.Translate("TargetLanguage") + " (" + targetLanguage + ")";
            wrksht.Cells("E2").Value = _translatorService.Translate("TargetDescription");

            var rngTable = wrksht.Range("A2:E2");
            rngTable.Style.Font.Bold = true;
            rngTable.Style.Font.FontColor = XLColor.DarkBlue;

            // Insert the content
            iCnt = 2;
            // Data starts in row 3 and follows the column order the import reads: element id,
            // source language, source description, target language, target description.
            foreach (var obj in changedDescriptionList)
            {
                iCnt++;
                wrksht.Cell(iCnt, 1).SetValue(obj.SourceElementId);
                wrksht.Cell(iCnt, 2).SetValue(obj.SourceLanguage);
                wrksht.Cell(iCnt, 3).SetValue(obj.SourceDescription);
                wrksht.Cell(iCnt, 4).SetValue(obj.TargetLanguage);
                wrksht.Cell(iCnt, 5).SetValue(obj.TargetDescription);
            }

            // Widths are fitted from row 2 down, so the long caption in A1 does not widen column
            // A.
            wrksht.Columns().AdjustToContents(2);
            var myStream = new MemoryStream();
            wrkbook1.SaveAs(myStream);
            // The workbook is returned as the bytes of an .xlsx file held in memory.
            return myStream.ToArray();
        }



        #endregion

        #region Manage Languages and translations

        /// <summary>
        /// Builds the translation worklist keyed by public element id. It gathers source- and
        /// target-language element documents, resolves ids and dictionary descriptions by SQL in
        /// batches, and merges both languages into one entry per element. It then drops entries by
        /// the filters in the parameter object.
        /// </summary>
        public Dictionary<string, TranslationManagerElementsClass> LoadTranslationManagerElementsClass(TranslationManagerElementParameterClass translationManagerElementParameterClass)
        {
            var listOfElements = translationManagerElementParameterClass.ListOfElements;
            var sourceLanguage = translationManagerElementParameterClass.SourceLanguage;
            var targetLanguage = translationManagerElementParameterClass.TargetLanguage;
            var elementTextType = translationManagerElementParameterClass.ElementTextType;
            var groupCharacteristics = translationManagerElementParameterClass.GroupCharacteristics;
            var translationRelevant = translationManagerElementParameterClass.TranslationRelevant;
            var checkAllElements = translationManagerElementParameterClass.CheckAllElements;
            // MaxRows caps the number of distinct elements kept below.
            var parcurgere = translationManagerElementParameterClass.MaxRows;
            var sysCodes = translationManagerElementParameterClass.SysCodes;
            var filterBadIndex = translationManagerElementParameterClass.FilterBadIndex;
            var untranslatedOnly = translationManagerElementParameterClass.UntranslatedOnly;
            var targetTextStatusIndex = translationManagerElementParameterClass.TargetTextStatusIndex;
            // TranslationRelevant set to 1 restricts source documents to text status 1; 0 disables
            // that filter in both loading paths.
            var translationRelevantInt = 0;
            if (translationRelevant)
                translationRelevantInt = 1;

            // All users are loaded once so creator names can be looked up per document without
            // further queries.
            var lbUsers = IdentityService.Repository<ILBUsersRepository>().LoadLBUsers();

            var resultDictionary = new Dictionary<string, TranslationManagerElementsClass>();

            TranslationManagerElementsClass currentTranslationManagerElementsClass = null;

            var stammtextData = new ElementDocuments();
            // With an explicit selection and CheckAllElements off, documents are fetched per
            // element for the source and target languages; the relevance filter applies only to
            // the source document.
            if (listOfElements != null && listOfElements.Count > 0 && !checkAllElements)
            {
                foreach (var element in listOfElements)
                {
                    var stammtext = _documentsDataAccess.GetElementDocument(element.InternalElementID, elementTextType, sourceLanguage);
                    if (stammtext != null)
                    {
                        if (translationRelevantInt == 0 || translationRelevantInt == stammtext.TextStatus)
                            stammtextData.AddRange(stammtext);
                    }
                    var stammtextTarget = _documentsDataAccess.GetElementDocument(element.InternalElementID, elementTextType, targetLanguage);
                    if (stammtextTarget != null)
                        stammtextData.AddRange(stammtextTarget);
                }
            }
            else
            {
                // Otherwise the repository selects the documents itself from languages, group
                // characteristics, text type, relevance and MaxRows.
                stammtextData = IdentityService.Repository<IElementDocumentsRepository>().LoadElementDocumentForTranslationManager(
                    sourceLanguage, targetLanguage, groupCharacteristics, elementTextType, translationRelevantInt,
                    parcurgere);
            }

            // Maps internal element ids to the public id, BOOLS value and per-language
            // descriptions that GetSelectedTranslationElementPerSQL fills in.
            var stammBaseIds = new Dictionary<Guid, SelectedTranslationManagerElementsClass>();

            // solve the paging problem
            var counter = 0;
            foreach (var elementDocumentItem in stammtextData)
            {
                // Counts distinct internal ids in document order; a second document of the same
                // element is skipped before counting.
                if (stammBaseIds.ContainsKey(elementDocumentItem.InternalElementID.Value)) continue;

                counter++;
                var newClass = new SelectedTranslationManagerElementsClass();
                stammBaseIds.Add(elementDocumentItem.InternalElementID.Value, newClass);

                // The check follows the add, so MaxRows 3 keeps the first three distinct elements,
                // and MaxRows 0 or less still keeps one.
                if (counter >= parcurgere)
                    break;
            }

            // Ids are queried in steps of ten, and elementIDList is not cleared, so each query
            // covers every id gathered so far. With 25 ids, queries run after 10 and 20, and the
            // call after the loop covers all 25; with 7 ids, count reaches the total inside the
            // loop and that single query is enough.
            var count = 0;
            var elementIDList = new List<string>();
            if (stammBaseIds.Count > 0)
            {
                foreach (var stammBaseId in stammBaseIds)
                {
                    count++;
                    elementIDList.Add(stammBaseId.Key.ToString());
                    if (count == 10 || count == stammBaseIds.Count)
                    {
                        count = 0;
                        GetSelectedTranslationElementPerSQL(elementIDList, stammBaseIds);
                    }
                }
            }

            if (count > 0)
                GetSelectedTranslationElementPerSQL(elementIDList, stammBaseIds);


            // The second pass over all documents merges them into one
            // TranslationManagerElementsClass per public element id.
            foreach (var elementDocumentItem in stammtextData)
            {
                var splitElementBase = new SelectedTranslationManagerElementsClass();

                // Documents of elements cut off by MaxRows are not in stammBaseIds; TryGetValue
                // then yields null, and the document is skipped below.
                if (elementDocumentItem?.InternalElementID != null)
                    stammBaseIds.TryGetValue(elementDocumentItem.InternalElementID.Value, out splitElementBase);

                // Also skipped: elements the SQL did not return, which have no ElementId, and,
                // when group characteristics are given, elements whose BOOLS value is set.
                if (elementDocumentItem == null || splitElementBase?.ElementId == null ||
                    (!string.IsNullOrEmpty(splitElementBase.Bools) && !string.IsNullOrEmpty(groupCharacteristics))) continue;

                if (!resultDictionary.ContainsKey(splitElementBase.ElementId))
                {
                    currentTranslationManagerElementsClass = new TranslationManagerElementsClass
                    {
                        SourceCreateDate = null,
                        TargetCreateDate = null,
                        SourceIndex = null,
                        TargetIndex = null,
                        SourceElementTextType = null,
                        TargetElementTextType = null
                    };
                    resultDictionary.Add(splitElementBase.ElementId, currentTranslationManagerElementsClass);
                }
                if (resultDictionary.TryGetValue(splitElementBase.ElementId, out currentTranslationManagerElementsClass))
                {
                    if (currentTranslationManagerElementsClass != null)
                    {
                        // A document in the source language fills the source half; its description
                        // is the dictionary text for that language, or null when the element has
                        // none.
                        if (elementDocumentItem.Language == sourceLanguage)
                        {
                            var description = string.Empty;
                            splitElementBase.Description.TryGetValue(sourceLanguage, out description);
                            // fill source element
                            currentTranslationManagerElementsClass.InternalElementId = elementDocumentItem.InternalElementID;
                            currentTranslationManagerElementsClass.SourceElementId = splitElementBase.ElementId;
                            currentTranslationManagerElementsClass.SourceDescription = description;
                            currentTranslationManagerElementsClass.SourceCheckedOut = elementDocumentItem.IsCheckedOut == 1;
                            currentTranslationManagerElementsClass.SourceElementDocumentId = elementDocumentItem.StammTextID;
                            // A missing document type or text status is written back as 0 on the
                            // document item itself before being copied.
                            if (elementDocumentItem.DocumentType == null)
                            {
                                elementDocumentItem.DocumentType = 0;
                            }
                            currentTranslationManagerElementsClass.SourceElementTextType = (int)elementDocumentItem.DocumentType;
                            // The display string for the text type is resolved from the
                            // TEXTBAUSTEINART sys codes.
                            currentTranslationManagerElementsClass.SourceElementTextTypeString = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(elementDocumentItem.DocumentType.Value), sysCodes, "TEXTBAUSTEINART");
                            currentTranslationManagerElementsClass.SourceLanguage = sourceLanguage;
                            currentTranslationManagerElementsClass.SourceIndex = elementDocumentItem.TextIndex;
                            if (elementDocumentItem.TextStatus == null)
                            {
                                elementDocumentItem.TextStatus = 0;
                            }
                            currentTranslationManagerElementsClass.SourceStatus = (int)elementDocumentItem.TextStatus;
                            currentTranslationManagerElementsClass.SourceStatusString = GetTextStatusAsString(elementDocumentItem.TextStatus.Value);
                            currentTranslationManagerElementsClass.SourceCreateDate = (DateTime)elementDocumentItem.CreateDate;
                            elementDocumentItem.CreateUser =
                                lbUsers.FirstOrDefault(
                                    item => item.UserID == (elementDocumentItem.Creator ?? (Guid?)null));
                            // The creator's name comes from the preloaded user list; no matching
                            // user leaves SourceCreator unset.
                            if (elementDocumentItem.CreateUser != null)
                                currentTranslationManagerElementsClass.SourceCreator = elementDocumentItem.CreateUser.FullName;
                        }
                        // Not an else: when source and target language are equal, one document
                        // fills both halves.
                        if (elementDocumentItem.Language == targetLanguage)
                        {
                            var description = string.Empty;
                            // fill target element
                            currentTranslationManagerElementsClass.InternalElementId = elementDocumentItem.InternalElementID;
                            splitElementBase.Description.TryGetValue(targetLanguage, out description);
                            // Unlike the source side, a missing target description becomes an
                            // empty string.
                            if (description == null)
                                description = string.Empty;
                            currentTranslationManagerElementsClass.TargetElementId = splitElementBase.ElementId;
                            currentTranslationManagerElementsClass.TargetDescription = description;
                            currentTranslationManagerElementsClass.TargetCheckedOut = elementDocumentItem.IsCheckedOut == 1;
                            currentTranslationManagerElementsClass.TargetElementDocumentId = elementDocumentItem.StammTextID;
                            if (elementDocumentItem.DocumentType == null)
                            {
                                elementDocumentItem.DocumentType = 0;
                            }
                            currentTranslationManagerElementsClass.TargetElementTextType = (int)elementDocumentItem.DocumentType;

                            currentTranslationManagerElementsClass.TargetElementTextTypeString = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(elementDocumentItem.DocumentType.Value), sysCodes, "TEXTBAUSTEINART");

                            currentTranslationManagerElementsClass.TargetLanguage = targetLanguage;
                            currentTranslationManagerElementsClass.TargetIndex = elementDocumentItem.TextIndex;
                            if (elementDocumentItem.TextStatus == null)
                            {
                                elementDocumentItem.TextStatus = 0;
                            }
                            currentTranslationManagerElementsClass.TargetStatus = (int)elementDocumentItem.TextStatus;
                            currentTranslationManagerElementsClass.TargetStatusString = GetTextStatusAsString(elementDocumentItem.TextStatus.Value);
                            currentTranslationManagerElementsClass.TargetCreateDate = (DateTime)elementDocumentItem.CreateDate;
                            elementDocumentItem.CreateUser =
                                lbUsers.FirstOrDefault(
                                    item => item.UserID == (elementDocumentItem.Creator ?? (Guid?)null));
                            if (elementDocumentItem.CreateUser != null)
                                currentTranslationManagerElementsClass.TargetCreator = elementDocumentItem.CreateUser.FullName;
                        }

                    }
                }
            }
            // UntranslatedOnly keeps only elements with no target document yet, that is, whose
            // TargetElementDocumentId is still Guid.Empty.
            if (untranslatedOnly)
            {
                resultDictionary.RemoveWhere(x => x.Value.TargetElementDocumentId != Guid.Empty);
            }
            // Walks from the last entry to the first, so removing the current entry does not shift
            // the entries still to be visited; the loop condition stays true while counting down,
            // and the break at -1 ends the loop.
            for (var iCount = resultDictionary.Count - 1; iCount < resultDictionary.Count; iCount--)
            {
                if (iCount < 0)
                    break;
                var element = resultDictionary.ElementAt(iCount);
                var element2 = element.Value;
                // Base rule: no source document, or a target checked out by an earlier export,
                // removes the element.
                var remove = element2.SourceElementDocumentId == Guid.Empty || element2.TargetCheckedOut;
                // Relevance filter: only source status 1 remains.
                if (translationRelevant)
                {
                    if (element2.SourceStatus != 1)
                        remove = true;
                }

                // Without the bad-index filter, pairs whose target already has status 1 are
                // dropped when the languages differ.
                if (element2.SourceElementDocumentId != Guid.Empty && element2.TargetElementDocumentId != Guid.Empty)
                {
                    if (element2.TargetStatus == 1 && element2.SourceLanguage != element2.TargetLanguage && !filterBadIndex)
                        remove = true;
                }

                // With the bad-index filter, status-1 pairs with equal indexes are dropped;
                // CompareTo here is culture-sensitive, while the check further down is ordinal.
                if (filterBadIndex)
                {
                    if (element2.SourceStatus == 1 && element2.TargetStatus == 1 && element2.SourceLanguage != element2.TargetLanguage)
                    {
                        if (element2.SourceIndex?.CompareTo(element2.TargetIndex) == 0)
                            remove = true;
                    }
                }
                if (element2.TargetStatus == null)
                    element2.TargetStatus = 0;

                // A status filter of -1 is treated like 0, and both mean no status filter; any
                // other value keeps only targets with exactly that status, for example 3 keeps
                // UpdatedText targets.
                if (targetTextStatusIndex == -1)
                    targetTextStatusIndex = 0;
                if (targetTextStatusIndex != -1 && targetTextStatusIndex != 0)
                {
                    if (targetTextStatusIndex != element2.TargetStatus)
                        remove = true;
                }

                // indexString is 0 only when both indexes exist and are ordinally equal; -1 stands
                // for a missing index.
                var indexString = -1;
                if (element2.SourceIndex != null && element2.TargetIndex != null)
                    indexString = string.Compare(element2.SourceIndex, element2.TargetIndex, StringComparison.Ordinal);

                // The bad-index filter keeps only pairs with two differing indexes: source B with
                // target A stays, while A with A, or a missing target index, is removed.
                if (filterBadIndex)
                {
                    if (element2.SourceIndex == null || element2.TargetIndex == null || indexString == 0)
                        remove = true;
                }

                if (remove)
                    resultDictionary.Remove(element.Key);
            }
            return resultDictionary;
        }

        /// <summary>
        /// Loads the public element id (MATNR), BOOLS and every dictionary description for the
        /// given internal ids and stores them on the matching entries of stammBaseIds.
        /// </summary>
        private static void GetSelectedTranslationElementPerSQL(List<string> elementIdList,
            Dictionary<Guid, SelectedTranslationManagerElementsClass> stammBaseIds)
        {
            SelectedTranslationManagerElementsClass splitElementBase;
            // get element id and description per SQL
            var elementIDs = string.Join(",", elementIdList.Select(item => $"'{{{Guid.Parse(item)}}}'"));

            var sql =
                "select STAMM_BASE.STAMM_BASE_ID, STAMM_BASE.MATNR, STAMM_BASE.BOOLS, STAMM_DICTIONARY.OBJTEXT, STAMM_DICTIONARY.SPRACHE "
                + " from dbo.STAMM_BASE, dbo.STAMM_DICTIONARY WHERE (dbo.STAMM_DICTIONARY.STAMM_BASE_ID = dbo.STAMM_BASE.STAMM_BASE_ID)"
                + " and (dbo.STAMM_BASE.STAMM_BASE_ID in (" + elementIDs + "))";
            // The result is loaded into a DataSet and read through a NullableDataReader; columns
            // are read by position in the order of the select list.
            using (var reader = new NullableDataReader(DataRepository.Provider.ExecuteDataSet(CommandType.Text, sql).CreateDataReader()))
            {
                while (reader.Read())
                {
                    var cellValueObject1 = reader[0];
                    // Rows for ids not in the dictionary leave splitElementBase null and are
                    // ignored.
                    stammBaseIds.TryGetValue((Guid)cellValueObject1, out splitElementBase);
                    if (splitElementBase != null)
                    {
                        var cellValueObject2 = reader[1];
                        // ElementId and Bools are set again by every dictionary row of the
                        // element, and all of those rows carry the same base values.
                        splitElementBase.ElementId = cellValueObject2.ToString();

                        var cellValueObject5 = reader[2];
                        splitElementBase.Bools = cellValueObject5.ToString();

                        if (splitElementBase.Description == null)
                            splitElementBase.Description = new Dictionary<string, string>();
                        var cellValueObject4 = reader[3];
                        var cellValueObject3 = reader[4];
                        // Only the first description per language is kept, so repeated batch
                        // queries and duplicate language rows do not throw on Add.
                        if (!splitElementBase.Description.ContainsKey(cellValueObject3.ToString()))
                            splitElementBase.Description.Add(cellValueObject3.ToString(), cellValueObject4.ToString());
                    }
                }
            }
        }
        #endregion

        #endregion


        #region private

        /// <summary>
        /// Carries one spreadsheet row from ReadRowData to SaveTargetDescription; InternalElementId
        /// is set only once the element is found.
        /// </summary>
        private class DescriptionTranslationInfo
        {
            public string ElementID { get; set; }
            public Guid InternalElementId { get; set; }
            public string TargetLanguage { get; set; }
            public string TargetDescription { get; set; }
        }

        private bool ImportTargetDescriptions(string excelFileName)
        {
            return true;
        }

        /// <summary>
        /// Reads one translated document produced by the export. It takes the text type, internal
        /// id, target language and index from the template table, extracts the long text from cell
        /// 19/1 and re-creates the text fields listed in cell 20/1. It stores the result as the
        /// target-language document with status 2, not checked out, and then deletes the file.
        /// </summary>
        private bool ImportTargetLongTextDocuments(string importFileName, SysCodes sysCodes)
        {
            string elementTextType;
            
            // This is the only false result; every other failure throws.
            if (!File.Exists(importFileName)) return false;

            byte[] dataBytes;
            string internalId;
            string targetLanguage;
            string isSourceIndex;

            using (var fillDataTx = new ServerTextControl())
            {
                fillDataTx.Create();
                while (!fillDataTx.IsCreated) Thread.Sleep(50);

                var loadSettings = new LoadSettings { ValidateFormat = true };
                // The loader is chosen by name: a path containing .DOCX loads as WordprocessingML,
                // and any other file as MS Word .doc.
                fillDataTx.Load(importFileName, importFileName.ToUpper().Contains(".DOCX") ? StreamType.WordprocessingML: StreamType.MSWord, loadSettings);

                var table = fillDataTx.Tables.GetItem();

                elementTextType = table.Cells.GetItem(5, 2).Text;

                // Row 5 holds the sys code display text written by FillDataInTranslateModel and is
                // mapped back to its numeric code; an unknown text becomes null, which
                // Convert.ToInt32 later turns into document type 0.
                var csi =
                    sysCodes.Where(item => item.DataGroup == "TEXTBAUSTEINART").FirstOrDefault(x => x.Text == elementTextType);
                elementTextType = csi != null ? csi.Code.ToString() : null;

                // Row 6 carries the internal element GUID, row 15 the target language, and row 9
                // the source index, which becomes the target document's index.
                internalId = table.Cells.GetItem(6, 2).Text;
                targetLanguage = table.Cells.GetItem(15, 2).Text;
                isSourceIndex = table.Cells.GetItem(9, 2).Text;

                // get the long text
                fillDataTx.Selection.Start = table.Cells.GetItem(19, 1).Start - 1;
                // Cell 19/1 holds the translated long text; its content is saved in the internal
                // Unicode format.
                fillDataTx.Selection.Length = table.Cells.GetItem(19, 1).Length;


                fillDataTx.Selection.Save(out dataBytes, BinaryStreamType.InternalUnicodeFormat);

                // now get the TextFields  back for this document
                var textFields = table.Cells.GetItem(20, 1).Text;

                // Row 20 lists one text field per line as <text>»»<name>, as built by
                // InsertTargetLongText.
                var textFieldArray = textFields.Split(Environment.NewLine, StringSplitOptions.None);

                // The control is reloaded with only the extracted long text, so text fields are
                // re-created in it rather than in the template.
                if (dataBytes != null)
                    fillDataTx.Load(dataBytes, BinaryStreamType.InternalUnicodeFormat, loadSettings);

                // insert the textfields back
                if (textFieldArray.Length > 0)
                {
                    // Each listed field text is found in the long text, its plain text is removed,
                    // and a TextField with the same text and the stored name is inserted there and
                    // then selected for colouring.
                    foreach (var cellUp in textFieldArray)
                    {
                        // Blank lines, including the one after the final line break, are skipped.
                        if (string.IsNullOrEmpty(cellUp)) continue;

                        // Split and update the result
                        var row = cellUp;
                        var start = row.Substring(0, row.IndexOf("»»"));
                        var result = fillDataTx.Find(start);
                        fillDataTx.Selection.Start = result;
                        fillDataTx.Selection.Length = start.Length;
                        fillDataTx.Selection.Text = string.Empty;
                        var t = new TextField(start);
                        t.Name = row.Substring(row.IndexOf("»»") + 2);
                        fillDataTx.TextFields.Add(t);
                        fillDataTx.Selection.Start = t.Start - 1;
                        fillDataTx.Selection.Length = t.Length;

                        if (textFields.Contains("$0") || textFields.Contains("$1"))
                            fillDataTx.Selection.ForeColor = Color.Blue;

                        if (textFields.Contains("$2"))
                            fillDataTx.Selection.ForeColor = Color.DarkViolet;

                        if (textFields.Contains("$3"))
                            fillDataTx.Selection.ForeColor = Color.DarkViolet;
                    }
                    // Split returns at least one element, so this save runs for every file and
                    // replaces dataBytes with the content of the control.
                    fillDataTx.Save(out dataBytes, BinaryStreamType.InternalUnicodeFormat);
                }
            }

            // Status 2 with no checkout releases the checkout that InsertTargetLongText set during
            // export, so the checked-out filter in LoadTranslationManagerElementsClass no longer
            // removes the element.
            AddOrUpdateElementDocumentItem(internalId, targetLanguage, elementTextType, isSourceIndex, 2, false, dataBytes, IdentityService);

            // The file is deleted only after the database write has returned, so a file whose
            // processing threw stays for another run.
            File.Delete(importFileName);
            return true;
        }

    /// <summary>
    /// Inserts or updates the element document identified by internal element id, language and
    /// document type. posID must be GUID text, and textElementType numeric text or null, where null
    /// converts to type 0. An existing document keeps its id, creator, date and description, and
    /// gets a new index, status, checkout flag and uncompressed file data.
    /// </summary>
    private static void AddOrUpdateElementDocumentItem(string posID, string targetLanguage, string textElementType, string isSourceIndex, int textStatus, bool isCheckedOut, byte[] dataBytes, IIdentityService identityService)
        {
            var internalId = new Guid(posID);

            // Load returns the documents of that element and language; the first one with the
            // matching type is updated.
            var elementDocumentItem = identityService.Repository<IElementDocumentsRepository>().Load(internalId, targetLanguage)
                .FirstOrDefault(item => item.DocumentType == Convert.ToInt32(textElementType));

            if (elementDocumentItem == null)
            {
                // A missing login user is recorded as creator Guid.Empty.
                var currentUserId = identityService.LoginUserID != null ? (Guid)identityService.LoginUserID : Guid.Empty;
                var newElementDocumentItem = new ElementDocumentItem
                {
                    StammTextID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    Creator = currentUserId,
                    CreateDate = DateTime.Now,
                    InternalElementID = internalId,
                    FileData = dataBytes,
                    TextIndex = isSourceIndex,
                    TextStatus = textStatus,
                    IsCheckedOut = isCheckedOut ? 1 : 0,
                    Language = targetLanguage,
                    DocumentType = Convert.ToInt32(textElementType),
                    Description = string.Empty,
                    Compressed = 0
                };

                // New documents get a fresh id from the core utils repository, an empty
                // description and Compressed 0.
                identityService.Repository<IElementDocumentsRepository>().Save(newElementDocumentItem);
                return;
            }

            elementDocumentItem.TextIndex = isSourceIndex;
            elementDocumentItem.TextStatus = textStatus;
            elementDocumentItem.IsCheckedOut = isCheckedOut ? 1 : 0;
            elementDocumentItem.Compressed = 0;

            elementDocumentItem.FileData = dataBytes;

            identityService.Repository<IElementDocumentsRepository>().Save(elementDocumentItem);
        }

        /// <summary>
        /// Builds the target side of the export. It loads the existing target document, or failing
        /// that the source document, into a scratch control, lists its text fields and assigns them
        /// inline styles. The result goes into cell 19/1 and the field list into cell 20/1; finally
        /// a target document is stored, checked out with status 3.
        /// </summary>
        private void InsertTargetLongText(ServerTextControl tx, TranslationManagerElementsClass selectedElement, Table table, TranslationManagerExportParameterClass translationManagerExportParameterClass)
        {
            //List of strings
            //to store the text fields
            var page = new List<string>();

            //Text in bytes
            //to store source text
            byte[] dataBytes = null;

            // Set when only a source document exists; the stored target then gets the concept text
            // instead of the source content.
            var copyTargetToSource = false;

            //Text in bytes
            //to save longtext in target column
            byte[] longText = null;

            var cellText = string.Empty;
           
            //Create Text Control 
            //Load Source Text
            using (var sourceTextControl = new ServerTextControl())
            {
                sourceTextControl.Create();
                while (!sourceTextControl.IsCreated)
                    Thread.Sleep(50);

                var loadSettings = new LoadSettings { ValidateFormat = true };


                // An existing target document wins: its bytes are shown in the file and stored
                // back unchanged as the target long text.
                if (selectedElement != null && selectedElement.TargetElementDocumentId != null && selectedElement.TargetElementDocumentId != Guid.Empty)
                {
                    var bytesf = IdentityService.Repository<IElementDocumentsRepository>().GetFileData(selectedElement.TargetElementDocumentId);

                    if (bytesf != null)
                        sourceTextControl.Selection.Load(bytesf, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                    longText = bytesf;
                }
                else
                {
                    if (selectedElement != null && (selectedElement.SourceElementDocumentId != null && selectedElement.SourceElementDocumentId != Guid.Empty))
                    {
                        var bytesf = IdentityService.Repository<IElementDocumentsRepository>().GetFileData(selectedElement.SourceElementDocumentId);

                        if (bytesf != null)
                            sourceTextControl.Selection.Load(bytesf, BinaryStreamType.InternalUnicodeFormat, loadSettings);

                        // The source content is only shown in the file; longText is filled later
                        // from the concept text.
                        copyTargetToSource = true;
                    }
                }

                // register the inline styles used for the text fields
                sourceTextControl.InlineStyles.Add(new InlineStyle("KONFIGURATION"));
                // The three style names are registered in the scratch control so that the
                // selections below can use them as FormattingStyle.
                sourceTextControl.InlineStyles.Add(new InlineStyle("LOKALEMERKMALE"));
                sourceTextControl.InlineStyles.Add(new InlineStyle("GLOBALEMERKMALE"));
                
                // collect "Text Fields"
                foreach (TextField t in sourceTextControl.TextFields)
                {
                    // Button Name and Text
                    page.Add(t.Text + "»»" + t.Name);

                    //Select the text of the text field
                    sourceTextControl.Selection.Start = t.Start - 1;
                    // Field Start is one-based, so the minus one selects exactly the field text.
                    sourceTextControl.Selection.Length = t.Length;
                    //Save text configurations
                    var foreColor = sourceTextControl.Selection.ForeColor;
                    // Direct formatting is captured before the style is assigned and restored
                    // afterwards, so the field keeps the style name while its colour, font, size,
                    // bold and italic stay as in the source.
                    var fontSize = sourceTextControl.Selection.FontSize;
                    var fontName = sourceTextControl.Selection.FontName;
                    var bold = sourceTextControl.Selection.Bold;
                    var italic = sourceTextControl.Selection.Italic;

                    // Names containing $0 or $1 get KONFIGURATION, $2 gets LOKALEMERKMALE and $3
                    // gets GLOBALEMERKMALE; later checks overwrite earlier ones, so a name with
                    // both $1 and $3 ends up as GLOBALEMERKMALE.
                    if (t.Name.Contains("$0") || t.Name.Contains("$1"))
                    {
                        sourceTextControl.Selection.ForeColor = Color.Blue;
                        sourceTextControl.Selection.FormattingStyle = "KONFIGURATION";
                    }
                    if (t.Name.Contains("$2"))
                    {
                        sourceTextControl.Selection.ForeColor = Color.DarkViolet;
                        sourceTextControl.Selection.FormattingStyle = "LOKALEMERKMALE";
                    }
                    if (t.Name.Contains("$3"))
                    {
                        sourceTextControl.Selection.ForeColor = Color.DarkViolet;
                        sourceTextControl.Selection.FormattingStyle = "GLOBALEMERKMALE";
                    }


                    //Save initial configurations back
                    sourceTextControl.Selection.ForeColor = foreColor;
                    sourceTextControl.Selection.FontSize = fontSize;
                    sourceTextControl.Selection.FontName = fontName;
                    sourceTextControl.Selection.Bold = bold;
                    sourceTextControl.Selection.Italic = italic;
                }

                //Binary Stream is inserted in the download table
                sourceTextControl.Save(out dataBytes, BinaryStreamType.InternalUnicodeFormat);

                //Load the text into the long text cell
                tx.Selection.Start = table.Cells.GetItem(19, 1).Start - 1;
                // The zero-length selection at cell 19/1 is the insertion point for the target
                // long text in the template control.
                tx.Selection.Length = 0;
                if (dataBytes != null)
                    tx.Selection.Load(dataBytes, BinaryStreamType.InternalUnicodeFormat, loadSettings);

                // inserted string back to the document
                for (var i = 0; i <= page.Count - 1; i++)
                {
                    // Every line, including the last, ends with a line break, which produces the
                    // trailing empty entry that the import skips.
                    cellText += page[i] + Environment.NewLine;
                }
            }
            // Collected data are loaded in the cell
            table.Cells.GetItem(20, 1).Text = cellText;

            if (copyTargetToSource)
            {
                //Save the concept text as target document
                using (var fillDataTx = new ServerTextControl())
                {
                    // The concept text from the field descriptions becomes the whole target
                    // document, saved in the internal Unicode format.
                    fillDataTx.Create();

                    while (!fillDataTx.IsCreated) Thread.Sleep(50);

                    fillDataTx.Text = translationManagerExportParameterClass.TranslatedFieldDescription.Concept; // loading the concept as long text

                    fillDataTx.Save(out longText, BinaryStreamType.InternalUnicodeFormat);
                }
            }

            // Status 3 maps to UpdatedText in GetTextStatusAsString; together with the checkout
            // flag, it makes exports and loads skip the element until the import resets both.
            const int docTextStatus = 3;
            const bool docIsCheckedOut = true;
            // The stored document type is the source text type and the index is the source index;
            // with neither document present, longText stays null and a document without file data
            // is written.
            if (selectedElement != null)
                AddOrUpdateElementDocumentItem(selectedElement.InternalElementId.ToString(), translationManagerExportParameterClass.TargetLanguage, selectedElement.SourceElementTextType.ToString(), selectedElement.SourceIndex, docTextStatus, docIsCheckedOut, longText, IdentityService);
        }

        /// <summary>
        /// Maps stored text status numbers to enum names: 1 NewText, 2 Releasetext, 3 UpdatedText,
        /// 4 UntranslatedText, 5 ReviewedText; 0 and any other value give an empty string.
        /// </summary>
        private string GetTextStatusAsString(int textStatus)
        {
            var sTextStatus = string.Empty;
            switch (textStatus)
            {
                case 0:
                    sTextStatus = string.Empty;
                    break;
                case 1:
                    sTextStatus = ElementTextStatusEnums.NewText.ToString();
                    break;
                case 2:
                    sTextStatus = ElementTextStatusEnums.Releasetext.ToString();
                    break;
                case 3:
                    sTextStatus = ElementTextStatusEnums.UpdatedText.ToString();
                    break;
                case 4:
                    sTextStatus = ElementTextStatusEnums.UntranslatedText.ToString();
                    break;
                case 5:
                    sTextStatus = ElementTextStatusEnums.ReviewedText.ToString();
                    break;
                default:
                    sTextStatus = string.Empty;
                    break;
            }
            return sTextStatus;
        }

        #endregion



    }
}
