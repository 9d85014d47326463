/*
 * Loads document content into text controls and reads document metadata through repositories.
 * Binary long texts are inserted into the body or a header/footer, then trailing spaces and
 * newlines are trimmed. Templates are loaded or appended into a document. Text modules, repetition
 * areas and proposal document headers are looked up. Messages go through the shared _client.
 * Repositories come from _identityService. Time spent inside text-control calls is measured with a
 * stopwatch and added to the caller's ref TimeSpan, so repeated calls accumulate one total.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DocumentGenerator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        /// <summary>
        /// Inserts binaryText at the caret of tx, or of headerFooter when one is given, and then
        /// cleans up around it. The cleanup removes spaces after the insertion and the newline
        /// after a table, records long-text info for the table cell at the start, fixes one bullet
        /// font, and optionally deletes trailing newlines. Only the stopwatch time is added to
        /// textControlTimeSpan; the wall-clock time is used only for the end message.
        /// </summary>
        public void LoadLongTextAndDeleteLastCF(ServerTextControl tx, byte[] binaryText, string sourceObject, string cultureProfile, HeaderFooter headerFooter,
            ref TimeSpan textControlTimeSpan, ConfigurationItem configItem = null, ElementDocumentItem elementDocumentItem = null, ComponentDocument componentDocument = null)
        {
            // A null text returns before any message or timing, so textControlTimeSpan stays
            // unchanged.
            if (binaryText == null)
                return;

            var textcontrolWatch = new Stopwatch();
            // Wall-clock start for the end message. TimeSpan.Milliseconds is only the millisecond
            // component, so a 1.25 s run is reported as 250.
            var longBegin = DateTime.Now.Ticks;

            DocumentShowMessages.DocGenMessageAll(_client, "LoadLongTextAndDeleteLastCF Begin: (" + sourceObject + ")" + Thread.CurrentThread.Name);

            // BytesRead on this same instance is checked after the load to decide whether any
            // cleanup runs.
            var loadSettings = new LoadSettings { ValidateFormat = true };

            textcontrolWatch.Start();

            // Collapsing the selection makes the load insert at the caret instead of replacing
            // selected text. The start is kept so the caret can return there to find the cell the
            // text begins in.
            long actualStartPosition;
            if (headerFooter != null)
            {
                headerFooter.Selection.Length = 0;
                actualStartPosition = headerFooter.Selection.Start;
            }
            else
            {
                tx.Selection.Length = 0;
                actualStartPosition = tx.Selection.Start;
            }

            // Holds the cell at the current input position, or null when the caret is outside a
            // table. It is only used for the width warning below.
            var table = headerFooter == null ? tx.Tables?.GetItem()?.Cells?.GetItem() : headerFooter.Tables?.GetItem()?.Cells?.GetItem();

            try
            {
                // Only at message detail level 2, the long text is loaded into a scratch control,
                // and the widest of its tables is measured as the sum of its column widths.
                // Example: columns of 2000 and 3000 give 5000, so a target cell of width 4800
                // triggers the warning.
                if (DocumentHelperClass.OfDetailDocumentGeneratorMessages == 2)
                {
                    var maxWidth = 0;

                    // The scratch control is disposed by the using block and never touches tx.
                    using (var xTemp = new ServerTextControl())
                    {
                        xTemp.Create();
                        xTemp.Selection.Load(binaryText, BinaryStreamType.InternalFormat, loadSettings);
                        foreach (var elem in xTemp.Tables)
                        {
                            var tableWidth = 0;
                            var table1 = (Table)elem;
                            foreach (var col in table1.Columns)
                            {
                                var column = (TableColumn)col;
                                tableWidth += column.Width;
                            }
                            if (maxWidth < tableWidth)
                                maxWidth = tableWidth;
                        }
                    }

                    if (table != null && table.Width <= maxWidth)
                        DocumentShowMessages.DocGenMessageError(_client, $"WARNING (The longtext table width of the component {configItem?.ElementID} at position {configItem?.Position} is too large for the repetition area)");
                }

                // When an application field sits at the caret, the start moves one character
                // forward before the load.
                if (tx.ApplicationFields.GetItem() != null)
                    tx.Selection.Start += +1;

                if (headerFooter != null)
                {
                    headerFooter.Selection.Load(binaryText, BinaryStreamType.InternalFormat, loadSettings);
                }
                else
                    tx.Selection.Load(binaryText, BinaryStreamType.InternalFormat, loadSettings);
                // Zero bytes read means nothing was inserted, so no trimming is attempted.
                if (loadSettings.BytesRead > 0)
                {
                    if (headerFooter == null)
                    {
                        tx.Selection.Length = 0;

                        // Starting after the caret, spaces are removed until a line feed (char 10)
                        // or a non-space appears. After a successful Remove the next character
                        // shifts into pos, so pos only advances when Remove fails, which keeps the
                        // loop from repeating forever. Example: "  \n" loses both spaces and stops
                        // at the line feed.
                        var pos = tx.InputPosition.TextPosition + 1;
                        while (tx.TextChars[pos]?.Char != 10)
                        {
                            var textChar = tx.TextChars[pos];
                            if (textChar == null || textChar.Char != ' ')
                                break;
                            if (!tx.TextChars.Remove(textChar))
                                pos += 1;
                        }

                        DeleteNewLineAfterTable(_client, configItem, tx, "<*DT*>");
                    }
                    else
                    {
                        headerFooter.Selection.Length = 0;
                        // The position is taken from tx's input position, while the characters are
                        // read from and removed in headerFooter.
                        var pos = tx.InputPosition.TextPosition + 1;
                        while (headerFooter.TextChars[pos]?.Char != 10)
                        {
                            var textChar = headerFooter.TextChars[pos];
                            if (textChar == null || textChar.Char != ' ')
                                break;
                            if (!headerFooter.TextChars.Remove(textChar))
                                pos += 1;
                        }
                        DeleteNewLineAfterTable(_client, configItem, tx, "<*DT*>");
                    }
                }
            }
            catch (Exception ex)
            {
                // The source object is included so the failing long text can be identified; the
                // error is shown and then rethrown as DocumentGeneratingException.
                var errorMessage = "ERROR in Methode LoadLongTextAndDeleteLastCF\n" + sourceObject + "\n" + ex.Message;
                DocumentShowMessages.DocGenMessageError(_client, errorMessage);
                throw new DocumentGeneratingException(errorMessage);
            }

            // After the load the selection start sits at the end of the inserted text. That end
            // position is kept for the newline cleanup.
            var actualEndPosition = tx.Selection.Start;
            textcontrolWatch.Stop();
            // Moving back to the start position makes GetItem below return the table and cell the
            // long text begins in.
            tx.Selection.Start = (int) actualStartPosition;
            Table tab = null;
            TableCell cell = null;
            if (headerFooter != null)
            {
                if (headerFooter.Tables != null)
                {
                    tab = headerFooter.Tables.GetItem();
                    if (tab != null)
                        cell = tab.Cells.GetItem();
                }
            }
            else
            {
                if (tx.Tables != null)
                {
                    tab = tx.Tables.GetItem();
                    if (tab != null)
                        cell = tab.Cells.GetItem();
                }
            }

            if (cell != null)
            {
                // Mode 1 is used for element documents and mode 2 for configuration items. The
                // second branch reads componentDocument, so componentDocument must be non-null
                // whenever configItem is given without elementDocumentItem.
                if (elementDocumentItem != null)
                {
                    SetLongTextInfo(new LongtextInformationParameterClass(tx, cell, configItem?.ComponentID.ToString(),
                        elementDocumentItem.DocumentType.ToString(), cultureProfile, elementDocumentItem.Language, 1));
                }
                else if (configItem != null)
                {
                    SetLongTextInfo(new LongtextInformationParameterClass(tx, cell, configItem.ComponentID.ToString(),
                        componentDocument.DocumentType.ToString(), cultureProfile, componentDocument.Language, 2));
                }
            }

            tx.Selection.Start = actualEndPosition;
            var currentPosition = tx.InputPosition.TextPosition;
            // Finds the paragraph whose range Start up to Start+Length contains the caret.
            // Example: Start 10 and Length 5 cover positions 10 to 14.
            var paragraph = tx.Paragraphs.ToList<Paragraph>().FirstOrDefault(x => ((currentPosition >= x.Start) && (x.Start + x.Length > currentPosition)));

            if ((paragraph != null) && (paragraph.ListFormat.Type == ListType.Bulleted) && (paragraph.ListFormat.BulletCharacter == 0x25a0))
                // '###- BULLET CHAR ■
                paragraph.ListFormat.FontName = "Arial";

            // Trailing-newline deletion runs only for the body, and only when the text ends
            // outside a table or in a table at nesting level 1.
            if (DocumentGeneratorProperties.DeleteLastNewLineChanged)
            {
                if (((tab != null) && (tab.NestedLevel == 1)) || (tab == null))
                {
                    if (headerFooter == null)
                    {
                        tx.Selection.Length = 0;
                        tx.Selection.Start = actualEndPosition - 2;

                        // Reads the tracked change at end-2. Deletion is skipped when one exists
                        // there.
                        var trackedChanges = tx.TrackedChanges.GetItem();
                        tx.Selection.Length = 0;
                        tx.Selection.Start = actualEndPosition - 1;
                        tx.Selection.Length = 1;
                        if (trackedChanges == null)
                        {
                            tx.Selection.Length = 0;
                            tx.Selection.Start = actualEndPosition - 1;
                            tx.Selection.Length = 1;
                            // Deletion also requires the last inserted character to be a newline
                            // and the document to contain no hypertext links.
                            if ((tx.Selection.Text == Environment.NewLine) && (tx.Selection.Length == 1))
                            {
                                if ((tx.HypertextLinks == null) || (tx.HypertextLinks.Count == 0))
                                {
                                    // Each pass clears the one selected character, steps back and
                                    // selects the previous one. If the text length did not shrink,
                                    // the loop stops so it cannot spin endlessly.
                                    while (tx.Selection.Text == Environment.NewLine)
                                    {
                                        tx.Selection.Length = 0;
                                        var oldFileSize = tx.Text.Length;
                                        tx.Clear();
                                        if (tx.Selection.Start > 1)
                                            tx.Selection.Start--;
                                        tx.Selection.Length = 1;
                                        if (oldFileSize == tx.Text.Length) // break for while loop
                                            break;
                                    }
                                }
                            }
                        }

                        textcontrolWatch.Stop();
                    }
                }
            }

            // For a header/footer with a non-empty selection, newlines before the input position
            // are removed one by one. It is activated first and deactivated after.
            if ((headerFooter != null) && (headerFooter.Selection.Text != string.Empty))
            {
                headerFooter.Activate();
                textcontrolWatch.Start();
                headerFooter.Selection.Start = tx.InputPosition.TextPosition - 1;
                headerFooter.Selection.Length = 1;
                if ((tx.Selection.Text == Environment.NewLine) && (tx.Selection.Length == 1))
                {
                    while (tx.Selection.Start > 0 && tx.Selection.Text == Environment.NewLine)
                    {
                        var tempStart = headerFooter.Selection.Start;
                        // Formatting is read before each deletion and reapplied after it, so the
                        // paragraph keeps its look once the newline is gone. The loop ends when
                        // the selection can no longer hold one character.
                        var tempFormatting = GetSelectionTextFormatting(tx, cell);
                        headerFooter.Selection.Start = tempStart;
                        headerFooter.Selection.Length = 1;
                        tx.Clear();
                        tx.Selection.Start -= 1;
                        tx.Selection.Length = 1;
                        if (tx.Selection.Length != 1)
                            break;

                        SetSelectionTextParagraphFormatting(headerFooter, tempFormatting, tx.Tables?.GetItem()?.Cells?.GetItem());
                    }
                }
                textcontrolWatch.Stop();
                headerFooter.Deactivate();
            }

            // Resets KeepWithNext on the current paragraph format after the insertion.
            tx.ParagraphFormat.KeepWithNext = false;
            var longEnd = DateTime.Now.Ticks - longBegin;
            var lStartupSpan = new TimeSpan(longEnd);
            DocumentShowMessages.DocGenMessageAll(_client,
                "LoadLongTextAndDeleteLastCF End: (" + sourceObject + " | Time in milliseconds: " + lStartupSpan.Milliseconds + " )" +
                Thread.CurrentThread?.Name);
            textControlTimeSpan = textControlTimeSpan.Add(textcontrolWatch.Elapsed);
        }

        /// <summary>
        /// Loads the first text module with templateId into tx; if none exists, nothing happens.
        /// With multiple headers allowed, the template is appended with conflict resolution. For a
        /// module with a MultipleCallableFlag while a set is generated, it is appended after a page
        /// break. Otherwise Load replaces the whole document.
        /// </summary>
        public void LoadTemplate(ServerTextControl tx, Guid templateId, string language, ref TimeSpan textControlTimeSpan, bool isMultipleHeaderAllowed, bool generatingSet)
        {
            var textItems = _identityService.Repository<ITextModuleRepository>().LoadByTextModuleID(templateId);
            if (!textItems.Any()) return;

            var textcontrolWatch = new Stopwatch();

            var textItem = textItems.First();
            var templateImageRichtext = textItem.FileData;

            var loadSettings = new LoadSettings();

            try
            {
                if (templateImageRichtext != null)
                {
                    // Blocks, polling every 50 ms, until the control is created; there is no
                    // timeout.
                    while (!tx.IsCreated)
                    {
                        Thread.Sleep(50);
                    }
                    textcontrolWatch.Start();
                    if (isMultipleHeaderAllowed)
                    {
                        tx.Append(templateImageRichtext, BinaryStreamType.InternalFormat, AppendSettings.ResolveConflictOptions);
                    }
                    else if (!string.IsNullOrEmpty(textItem.MultipleCallableFlag) & generatingSet)
                    {
                        tx.Selection.Length = 0;
                        // The caret goes to the end so the page break (char 12) lands after all
                        // existing text and the template starts on a new page.
                        tx.Selection.Start = tx.TextChars.Count;
                        tx.Selection.Text = Convert.ToString((char)(12)); // 'Pagebreak
                        tx.Append(
                            templateImageRichtext,
                            BinaryStreamType.InternalFormat,
                            AppendSettings.AddTextAtEnd);
                    }
                    else
                    {
                        tx.Load(templateImageRichtext, BinaryStreamType.InternalFormat, loadSettings);
                    }
                    textcontrolWatch.Stop();
                }
            }
            catch (Exception ex1)
            {
                // A failed load does not throw: the exception message becomes the document text,
                // timed like other control calls.
                textcontrolWatch.Start();
                tx.Text = ex1.Message;
                textcontrolWatch.Stop();
            }
            textControlTimeSpan = textControlTimeSpan.Add(textcontrolWatch.Elapsed);
        }

        /// <summary>
        /// Replaces the ref item with the first repository match for repAreaDescription, keeping
        /// the caller's RepresentationFlags on it. With no match the passed item stays; if it is
        /// null, "" is returned. The return value is the item's FileData decoded as UTF-8, or ""
        /// when FileData is null.
        /// </summary>
        public string LoadRepetitionAreaTemplate(string repAreaDescription, ref TextRepetitionAreaItem textRepetitionAreaItem)
        {
            var repFlags = textRepetitionAreaItem.RepresentationFlags;

            var textRepetitionAreaItems = _identityService.Repository<ITextRepetitionAreasRepository>().LoadByDescription(repAreaDescription);
            if (textRepetitionAreaItems.Any())
                textRepetitionAreaItem = textRepetitionAreaItems.First();

            if (textRepetitionAreaItem == null)
                return ("");

            textRepetitionAreaItem.RepresentationFlags = repFlags;
            // For type 1 the first flag entry gets PrintComponentFlag set. ElementAt(0) throws if
            // Values exists but is empty.
            if (textRepetitionAreaItem.Type == 1)
            {
                if (textRepetitionAreaItem?.RepresentationFlags?.Values != null)
                    textRepetitionAreaItem.RepresentationFlags.Values.ElementAt(0).PrintComponentFlag = true;
            }

            return textRepetitionAreaItem.FileData == null ? "" : UTF8Encoding.UTF8.GetString(textRepetitionAreaItem.FileData);
        }

        public TextRepetitionAreas LoadAllRepetitionAreaTemplates()
        {
            return _identityService.Repository<ITextRepetitionAreasRepository>().Load();
        }

        /// <summary>
        /// Loads text modules for the language without file data. Each module with a ProfileID gets
        /// the matching region profile's name; modules without a match keep their Profile.
        /// </summary>
        public TextModuleInfo GetTemplates(string language)
        {
            var textModuleInfo = _identityService.Repository<ITextModuleRepository>().LoadByLanguageZensaniaExtensionWithoutFileData(language);
            var regionProfiles = LoadRegionProfiles();
            foreach (var textModule in textModuleInfo)
            {
                if (textModule.ProfileID != null)
                {
                    var regionProfile = regionProfiles.FirstOrDefault(x => x.ProfileID == textModule.ProfileID);

                    if (regionProfile != null)
                    {
                        textModule.Profile = regionProfile.Name;
                    }
                }
            }

            return textModuleInfo;
        }

        /// <summary>
        /// Same profile-name filling as GetTemplates, but modules are selected by a fixed
        /// document-type filter instead of a language.
        /// </summary>
        public TextModuleInfo GetAllTemplates()
        {
            var textModuleInfo = _identityService.Repository<ITextModuleRepository>().LoadByDoctypZensaniaExtensionWithoutFileData("zensania");
            var regionProfiles = LoadRegionProfiles();
            foreach (var textModule in textModuleInfo)
            {
                if (textModule.ProfileID != null)
                {
                    var regionProfile = regionProfiles.FirstOrDefault(x => x.ProfileID == textModule.ProfileID);

                    if (regionProfile != null)
                    {
                        textModule.Profile = regionProfile.Name;
                    }
                }
            }

            return textModuleInfo;
        }

        public TextModulItem GetTextModulItem(Guid textModulID)
        {
            var textemodule = _identityService.Repository<ITextModuleRepository>().LoadByTextModuleID(textModulID);
            // Returns null when the repository yields null or no item.
            return textemodule?.FirstOrDefault();
        }


        public ProposalDocumentsInfo GetProposalDocumentsInfo(Guid internalProposalID, string language, bool withExternal)
        {
            var documentsInfo = new ProposalDocumentsInfo();

            // An empty id returns null, not an empty collection, unlike the tree methods below.
            if (internalProposalID == Guid.Empty) return null;

            // Region profiles are loaded once and shared by every mapping in the loop.
            var converter = new ConvertToInfoClass(LoadRegionProfiles());
            
            foreach (var item in _identityService.Repository<IProposalDocumentsRepository>().LoadHeaders(internalProposalID, language))
            {
                if (item == null) continue;
                // Without external documents, template types E, F and M are all left out.
                if (withExternal || (item.TemplateType != "E" && item.TemplateType != "F" && item.TemplateType != "M"))
                    documentsInfo.Add(converter.ProposalDocumentToInfoMapping(item));
            }

            return documentsInfo;
        }

        /// <summary>
        /// Null or empty header lists give an empty tree. Without external documents only type E is
        /// excluded, so F and M stay, unlike GetProposalDocumentsInfo. The result is ordered by
        /// SequentialNumber.
        /// </summary>
        public ProposalDocumentsTree GetProposalDocumentsInfoTree(Guid internalProposalID, string language, bool withExternal)
        {
            var documents = _identityService.Repository<IProposalDocumentsRepository>().LoadHeaders(internalProposalID, language);
            if (!(documents?.Count > 0))
                return new ProposalDocumentsTree();

            IEnumerable<ProposalDocument> pd;
            if (!withExternal)
            {
                pd = documents.Where(item => item.TemplateType != "E");
            }
            else
            {
                IEnumerable<ProposalDocument> pd2 = documents;
                pd = pd2;
            }
            return new ProposalDocumentsTree(pd.OrderBy(item => item.SequentialNumber).ToList());
        }
        /// <summary>
        /// Builds a tree of only type F headers, kept in repository order; no headers give an empty
        /// tree.
        /// </summary>
        public ProposalDocumentsTree GetProposalDocumentsFolderInfoTree(Guid internalProposalID, string language)
        {
            var documents = _identityService.Repository<IProposalDocumentsRepository>().LoadHeaders(internalProposalID, language);
            if (!(documents?.Count > 0))
                return new ProposalDocumentsTree();

            return new ProposalDocumentsTree(documents.Where(item => item.TemplateType == "F").ToList());
        }

    }
}
