/*
 * Replaces markers in a TX Text Control document, in the body text or in a header/footer, with
 * long texts and binary file content, and turns page-break markers inside tables into table splits
 * that repeat the header rows. SubstituteLongtext scans for <*L*> or <*T*> markers, reads the
 * component GUID and an optional code/profile suffix, and works out a text element type. It then
 * calls GetLongtext, which loads configuration, reference and element texts, or preserved text,
 * through DocumentsDataAccess. InitLongtextDictionary fills three lookup dictionaries once; these
 * gate the loads and are shared by all later calls on the same instance. Every method works
 * through the ServerTextControl selection, so each step sets Selection.Start/Length before it
 * reads or writes text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using TXTextControl;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentSubstituteLongTextFields
    {
        //Substitution fields in general documents
        private const string Ltlfdkey = "<*L*>";
        /// <summary>
        /// &lt;*T*&gt; is searched for when textPreserve is set, and &lt;*L*&gt; otherwise. Both
        /// are five characters long and are followed by a 36-character GUID, which
        /// SubstituteLongtext reads at fixed offsets: 5 + 36 = 41 characters in total.
        /// </summary>
        private const string Ltklfdkey = "<*T*>";
        /// <summary>
        /// Delimits the optional suffix after a marker. Text between the first and second
        /// occurrence is matched against a sys code, and text after the second, up to the next
        /// period, becomes the language profile.
        /// </summary>
        private const string Ltkeychar = "¤";
        /// <summary>
        /// Written where no long text could be loaded for a marker. It is also written into a table
        /// cell when a page-break marker is found in a table without header rows.
        /// </summary>
        private const string Keychar = "<*D*>";
        private const string Targetpagestart = @"<|*TP*>";
        private const char Crunchfieldstart = '»'; //alt + 0187 Zeichen für linke Crunch-Klammer
        private const char Crunchfieldend = '«'; //alt + 0171 Zeichen für rechte Crunch-Klammer

        /// <summary>
        /// Six characters long. InsertTableSplitIfNewPageInRepetitionArea selects exactly six
        /// characters at each hit to confirm the match.
        /// </summary>
        private const string NewPage = @"<*NP*>";

        private readonly
            DocumentSubstituteFieldsForRepetitionAreaType_Configuration
            _documentSubstituteFieldsForRepetitionAreaTypeConfiguration;

        private readonly DocumentsDataAccess _docDataAccess;

        /// <summary>
        /// Matches a colon followed by a run of non-whitespace characters, for example ":Name" in
        /// "x :Name y".
        /// </summary>
        private readonly Regex _substitionFieldRegex = new Regex(@":\S+",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Lookup sets filled by InitLongtextDictionary. GetLongtext only checks whether a key is
        /// present, and the keys have the form ComponentID + "|" + text element type + "|" +
        /// language. For example, a component with type 3 and language "de" is looked up as
        /// "&lt;guid&gt;|3|de".
        /// </summary>
        private SortedDictionary<string, Guid> _existingStammLongtext = new SortedDictionary<string, Guid>();
        private SortedDictionary<string, Guid> _existingKonfigLongtext = new SortedDictionary<string, Guid>();
        private SortedDictionary<string, Guid> _existingReferenceLongtext = new SortedDictionary<string, Guid>();

        /// <summary>
        /// Keeps the data access for all later loads and builds the repetition-area configuration
        /// helper from the same syntax checker and data access. No lookup dictionary is loaded
        /// here; that waits until SubstituteLongtext finds its first marker.
        /// </summary>
        public DocumentSubstituteLongTextFields(ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax,
            DocumentsDataAccess documentsDataAccess)
        {
            _docDataAccess = documentsDataAccess;
            _documentSubstituteFieldsForRepetitionAreaTypeConfiguration =
                new DocumentSubstituteFieldsForRepetitionAreaType_Configuration(
                    checkSubstitutionFieldSyntax, documentsDataAccess);
        }

        /// <summary>
        /// Fills each of the three lookup dictionaries from the data access for the given proposal
        /// and first/second language, but only while that dictionary is still empty. A filled
        /// dictionary therefore stays in place for later calls on this instance, even with another
        /// proposal, while one that came back empty is fetched again next time. The client is told
        /// the counts before and after each load.
        /// </summary>
        private void InitLongtextDictionary(IClientCommunicationService client, Proposal proposal, LangSetting languages)
        {
            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingStammLongtext Proposal: " + proposal.ProposalID + " / FirstLanguage: " + languages.First + " / Second Language: " + languages.Second + " (" + System.Threading.Thread.CurrentThread.Name + ")");
            if (_existingStammLongtext.Count == 0)
            {
                _existingStammLongtext =
                    _docDataAccess.GetExistingStammLongtext(proposal, languages.First, languages.Second);
            }

            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingStammLongtext End: " + _existingStammLongtext.Count + " Datasets (" + System.Threading.Thread.CurrentThread.Name + ")");
            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingKonfigLongtext Proposal: " + proposal.ProposalID + " / FirstLanguage: " + languages.First + " / Second Language: " + languages.Second + " (" + System.Threading.Thread.CurrentThread.Name + ")");

            if (_existingKonfigLongtext.Count == 0)
            {
                _existingKonfigLongtext =
                    _docDataAccess.GetExistingKonfigLongtext(proposal, languages.First, languages.Second);
            }

            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingKonfigLongtext End: " + _existingKonfigLongtext.Count + " Datasets (" + System.Threading.Thread.CurrentThread.Name + ")");

            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingReferenceLongtext Proposal: " + proposal.ProposalID + " / FirstLanguage: " + languages.First + " / Second Language: " + languages.Second + " (" + System.Threading.Thread.CurrentThread.Name + ")");

            if (_existingReferenceLongtext.Count == 0)
            {
                _existingReferenceLongtext =
                    _docDataAccess.GetExistingReferenceLongtext(proposal, languages.First, languages.Second);
            }

            DocumentShowMessages.DocGenMessageAll(client,
                "InitLongtextDictionary existingReferenceLongtext End: " + _existingReferenceLongtext.Count + " Datasets (" + System.Threading.Thread.CurrentThread.Name + ")");
        }

        /// <summary>
        /// Replaces every &lt;*BLT*&gt; marker with the proposal's FileData and every &lt;*PLT*&gt;
        /// marker with the project's FileData. Each is loaded in internal Unicode format at the
        /// marker position by ReplaceAllMarkers.
        /// </summary>
        public void SubstituteLongTitles(Proposal proposal, ServerTextControl tx)
        {
            // Runs even for a null proposal; the markers are then deleted and nothing is inserted.
            ReplaceAllMarkers(tx, "<*BLT*>", proposal?.FileData);
            // The project is only touched when a <*PLT*> marker exists, so documents without one
            // need no repository call.
            if (!tx.Text.Contains("<*PLT*>"))
            {
                return;
            }

            if (proposal == null)
            {
                return;
            }

            // Loads the project and attaches it to the proposal when it isn't attached yet.
            // ProjectID.Value throws InvalidOperationException if the proposal has no project ID.
            if (proposal.Project == null)
            {
                proposal.Project =
                    DataAccess.Persistence.Data.DataRepository
                        .Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.IProjectsRepository>(_docDataAccess.IdentityService.ToCoreStartupInfo())
                        .LoadByPrimaryKey(proposal.ProjectID.Value);
            }

            ReplaceAllMarkers(tx, "<*PLT*>", proposal.Project?.FileData);
        }

        /// <summary>
        /// Handles every long-text marker in the body text or, when headerFooter is given, in that
        /// header/footer. For each marker it removes the marker and its suffix, works out the text
        /// element type and language profile, and inserts the text via GetLongtext, retrying with
        /// fallback languages. It writes &lt;*D*&gt; when nothing was inserted and then substitutes
        /// fields for the matching configuration item. Time spent on the removal edits is added to
        /// textControlTimeSpan at the end; GetLongtext adds its own share through the same ref.
        /// </summary>
        public void SubstituteLongtext(IClientCommunicationService client, Proposal proposal,
            ServerTextControl tx,
            HeaderFooter headerFooter, TextRepetitionAreaItem textRepetitionAreaItem, LangSetting languages,
            bool textPreserve,
            SysCodes sysCodes,
            ref TimeSpan textControlTimeSpan)
        {
            // Measures only the marker-removal edits, added up across all markers.
            var _stopwatchInsertTextOnly = new Stopwatch();
            // The header/footer is activated before its selection and Find are used, and
            // deactivated after the loop.
            if (headerFooter != null)
            {
                headerFooter.Activate();
                headerFooter.Selection.Start = 0;
            }

            var stStartPos = 0;
            if (textPreserve)
            {
                // headerFooter?.Find yields null only when headerFooter is null, so the body text
                // is searched just in that case. A result of -1 means no marker.
                stStartPos = headerFooter?.Find(Ltklfdkey, stStartPos, FindOptions.NoMessageBox)
                             ?? tx.Find(Ltklfdkey, stStartPos, FindOptions.NoMessageBox);
            }
            else
            {
                stStartPos = headerFooter?.Find(Ltlfdkey, stStartPos, FindOptions.NoMessageBox)
                             ?? tx.Find(Ltlfdkey, stStartPos, FindOptions.NoMessageBox);
            }

            // The lookup dictionaries are loaded lazily, only when at least one marker exists.
            if (stStartPos != -1)
            {
                InitLongtextDictionary(client, proposal, languages);
            }

            // Each pass removes the marker it handled, so searching again from the same position
            // finds the following marker. The loop ends when Find returns -1.
            while (stStartPos != -1)
            {
                // Per-marker state. longtextGuid collects the sys-code text between the first and
                // second ¤, and profile the text after the second ¤.
                // substitutionLanguageEveryTenant flips at the second ¤, and findProfile at the
                // period that ends the suffix.
                var longtextGuid = "";
                var profile = "";
                var substitutionLanguageEveryTenant = false;
                var findProfile = false;
                var elementComponentGuid = Guid.Empty;

                // If the five characters at the hit are not a marker, elementComponentGuid stays
                // Guid.Empty and nothing is removed.
                if (headerFooter == null)
                {
                    // now read the component guid
                    tx.Selection.Start = stStartPos;
                    // Confirms that one of the two five-character markers really sits at the hit
                    // position before the GUID after it is read.
                    tx.Selection.Length = 5;
                    if (tx.Selection.Text == Ltklfdkey || tx.Selection.Text == Ltlfdkey)
                    {
                        tx.Selection.Start = stStartPos + 5;
                        tx.Selection.Length = 36;
                        // The 36 characters after the marker must form a GUID string; the Guid
                        // constructor throws a FormatException otherwise.
                        elementComponentGuid = new Guid(tx.Selection.Text);
                        tx.Selection.Start = stStartPos;
                        // Removes the marker plus its GUID (5 + 36 = 41 characters). The selection
                        // collapses at stStartPos, so the character checked next is the one that
                        // followed the GUID.
                        tx.Selection.Length = 41;

                        _stopwatchInsertTextOnly.Start();
                        tx.Selection.Text = "";
                        _stopwatchInsertTextOnly.Stop();

                        tx.Selection.Length = 1;
                        // Suffix example: after removal the text reads "¤ABC¤DE." with ¤ at
                        // stStartPos. Scanning from stStartPos + 1, A, B and C go to longtextGuid
                        // and the second ¤ sets the flag. D and E go to profile, and the period at
                        // endPos sets findProfile and is not added. Without a second ¤, every
                        // character through the period, the period included, goes to longtextGuid.
                        if (tx.Selection.Text == Ltkeychar)
                        {
                            // endPos is the first period at or after the ¤, which ends the suffix.
                            var endPos = tx.Find(".", tx.Selection.Start, FindOptions.NoMessageBox);
                            for (var keyPos = stStartPos + 1; keyPos <= endPos; keyPos++)
                            {
                                tx.Selection.Length = 1;
                                tx.Selection.Start = keyPos;
                                if (tx.Selection.Text == Ltkeychar)
                                {
                                    substitutionLanguageEveryTenant = true;
                                }
                                else
                                {
                                    if (tx.Selection.Text == "." || keyPos == endPos)
                                    {
                                        findProfile = true;
                                    }

                                    if (!substitutionLanguageEveryTenant)
                                    {
                                        longtextGuid += tx.Selection.Text;
                                    }

                                    if (substitutionLanguageEveryTenant && !findProfile)
                                    {
                                        profile += tx.Selection.Text;
                                    }
                                }
                            }

                            tx.Selection.Start = stStartPos;
                            // Deletes the whole suffix from the ¤ through the period, inclusive.
                            // For example, stStartPos 100 and endPos 108 give a length of 9.
                            tx.Selection.Length = endPos + 1 - stStartPos;
                            _stopwatchInsertTextOnly.Start();
                            tx.Selection.Text = "";
                            _stopwatchInsertTextOnly.Stop();
                        }

                        // Leaves a collapsed caret at stStartPos, where GetLongtext inserts the
                        // text.
                        tx.Selection.Length = 0;
                    }
                }
                else
                {
                    // now read the component guid
                    headerFooter.Selection.Start = stStartPos;
                    // Same parsing as the body-text branch above, but every selection, search and
                    // deletion goes through the header/footer's own selection.
                    headerFooter.Selection.Length = 5;
                    if (headerFooter.Selection.Text == Ltklfdkey || headerFooter.Selection.Text == Ltlfdkey)
                    {
                        headerFooter.Selection.Start = stStartPos + 5;
                        headerFooter.Selection.Length = 36;
                        elementComponentGuid = new Guid(headerFooter.Selection.Text);
                        headerFooter.Selection.Start = stStartPos;
                        headerFooter.Selection.Length = 41;

                        _stopwatchInsertTextOnly.Start();
                        headerFooter.Selection.Text = "";
                        _stopwatchInsertTextOnly.Stop();

                        headerFooter.Selection.Length = 1;
                        if (headerFooter.Selection.Text == Ltkeychar)
                        {
                            var endPos = headerFooter.Find(".", headerFooter.Selection.Start, FindOptions.NoMessageBox);
                            for (var keyPos = stStartPos + 1; keyPos <= endPos; keyPos++)
                            {
                                headerFooter.Selection.Length = 1;
                                headerFooter.Selection.Start = keyPos;
                                if (headerFooter.Selection.Text == Ltkeychar)
                                {
                                    substitutionLanguageEveryTenant = true;
                                }
                                else
                                {
                                    if (headerFooter.Selection.Text == "." || keyPos == endPos)
                                    {
                                        findProfile = true;
                                    }

                                    if (!substitutionLanguageEveryTenant)
                                    {
                                        longtextGuid += headerFooter.Selection.Text;
                                    }

                                    if (substitutionLanguageEveryTenant && !findProfile)
                                    {
                                        profile += headerFooter.Selection.Text;
                                    }
                                }
                            }

                            headerFooter.Selection.Start = stStartPos;
                            headerFooter.Selection.Length = endPos + 1 - stStartPos;

                            _stopwatchInsertTextOnly.Start();
                            headerFooter.Selection.Text = "";
                            _stopwatchInsertTextOnly.Stop();
                        }

                        tx.Selection.Length = 0;
                    }
                }

                // A type of 0 makes GetLongtext load nothing, so the marker ends up replaced by
                // <*D*>.
                var nTextElementType = 0;
                // Without a suffix code, the type comes from the repetition area item's Option4,
                // which must hold an integer string for Convert.ToInt32. With a code, the type is
                // the Code of the first TEXTBAUSTEINART sys code whose ShortText equals it; for
                // example, ShortText "ABC" with Code 3 gives type 3. No match leaves the type at
                // 0.
                if (longtextGuid == "")
                {
                    if (textRepetitionAreaItem?.Option4 != null && textRepetitionAreaItem.Option4 != "")
                    {
                        nTextElementType = Convert.ToInt32(textRepetitionAreaItem.Option4);
                    }
                }
                else if (longtextGuid != "")
                {
                    foreach (var code in sysCodes)
                    {
                        if (code.DataGroup != "TEXTBAUSTEINART" ||
                            code.ShortText != longtextGuid)
                        {
                            continue;
                        }

                        nTextElementType = code.Code.Value;
                        break;
                    }
                }

                // A marker without a profile uses the first language. Only when the profile equals
                // the first language, whether implicit or explicit, are fallback languages tried
                // below.
                if (profile == "")
                {
                    profile = languages.First;
                }

                // Times the long-text load, fallbacks included, for the end-of-load log message.
                var stopwatchGetLongtext = new Stopwatch();
                stopwatchGetLongtext.Start();
                DocumentShowMessages.DocGenMessageAll(client,
                    "SubstituteLongText.GetLongtext Begin: " + System.Threading.Thread.CurrentThread.Name);
                // elementComponentGuid goes into GetLongtext's longtextGuid parameter, which is
                // the component ID looked up in the configuration. languages.Profile is the
                // culture profile, and profile is the text language.
                bool found = GetLongtext(client,
                    proposal,
                    tx,
                    textPreserve,
                    nTextElementType,
                    elementComponentGuid,
                    languages.Profile,
                    profile,
                    stStartPos,
                    headerFooter,
                    ref textControlTimeSpan);
                bool usedFallbackProfile = false;
                if (!found
                    && profile == languages.First)
                {
                    // Candidates from DocumentPreserveLanguageFallback are tried in the order it
                    // returns them. The one equal to the profile that already failed is skipped,
                    // ignoring case, and the first successful load ends the search. Field
                    // substitution below still uses the original profile, not the fallback that
                    // succeeded.
                    foreach (string fallbackProfile in DocumentPreserveLanguageFallback.GetLanguagesToTry(profile,
                                 languages.First,
                                 languages.Second,
                                 _docDataAccess.GetDefaultLanguage()))
                    {
                        if (string.Equals(fallbackProfile,
                                profile,
                                StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        usedFallbackProfile = GetLongtext(client,
                            proposal,
                            tx,
                            textPreserve,
                            nTextElementType,
                            elementComponentGuid,
                            languages.Profile,
                            fallbackProfile,
                            stStartPos,
                            headerFooter,
                            ref textControlTimeSpan);
                        if (usedFallbackProfile)
                        {
                            break;
                        }
                    }
                }

                stopwatchGetLongtext.Stop();
                DocumentShowMessages
                    .DocGenMessageAll(client, "SubstituteLongText.GetLongtext End: " + System.Threading.Thread.CurrentThread.Name + "/" + stopwatchGetLongtext.ElapsedMilliseconds);

                // Neither attempt inserted anything, so <*D*> is placed where the marker was.
                if (!found && !usedFallbackProfile)
                {
                    if (headerFooter == null)
                    {
                        tx.Selection.Start = stStartPos;
                        tx.Selection.Length = 0;
                        tx.Selection.Text = Keychar;
                    }
                    else
                    {
                        headerFooter.Selection.Start = stStartPos;
                        headerFooter.Selection.Length = 0;
                        headerFooter.Selection.Text = Keychar;
                    }
                }

                // Field substitution targets the configuration item whose ComponentID matches the
                // marker's GUID. In preserve mode a missing item falls back to the configuration
                // root; otherwise substitution is skipped for this marker.
                var item1 = proposal.Configuration.FindInBreadth(x => x.Value.ComponentID == elementComponentGuid);

                if (item1 == null && textPreserve)
                {
                    item1 = proposal.Configuration.Root.RootTreeItem;
                }

                var stopwatchSubstituteLongTextFields1 = new Stopwatch();
                stopwatchSubstituteLongTextFields1.Start();
                DocumentShowMessages.DocGenMessageAll(client,
                    "SubstituteLongText.SubstituteLongTextFields1 Begin: " + System.Threading.Thread.CurrentThread.Name);
                // SubstituteLongTextFields gets the languages with First set to the profile
                // resolved for this marker, together with the same document, header/footer and sys
                // codes.
                var tempLanguages = languages;
                tempLanguages.First = profile;
                if (item1 != null)
                {
                    SubstituteLongTextFields(client,
                        tx, proposal,
                        "",
                        item1,
                        tempLanguages,
                        sysCodes,
                        headerFooter, ref textControlTimeSpan);
                }

                stopwatchSubstituteLongTextFields1.Stop();
                DocumentShowMessages
                    .DocGenMessageAll(client, "SubstituteLongText.SubstituteLongTextFields1 End: " + System.Threading.Thread.CurrentThread.Name + "/" +
                                                 stopwatchSubstituteLongTextFields1.ElapsedMilliseconds);

                // Searching again from stStartPos works because the handled marker has been
                // removed. Text inserted at that spot is searched as well, so a marker contained
                // in loaded text is handled in a later pass.
                if (textPreserve)
                {
                    stStartPos = headerFooter?.Find(Ltklfdkey, stStartPos, FindOptions.NoMessageBox)
                                 ?? tx.Find(Ltklfdkey, stStartPos, FindOptions.NoMessageBox);
                }
                else
                {
                    stStartPos = headerFooter?.Find(Ltlfdkey, stStartPos, FindOptions.NoMessageBox)
                                 ?? tx.Find(Ltlfdkey, stStartPos, FindOptions.NoMessageBox);
                }
            }

            // Returns editing to the main text after the header/footer changes.
            headerFooter?.Deactivate();

            // Adds the marker-removal time to the caller's running total.
            textControlTimeSpan = textControlTimeSpan.Add(_stopwatchInsertTextOnly.Elapsed);
        }


        /// <summary>
        /// Turns every &lt;*NP*&gt; marker into a page break. Outside a table the marker is
        /// replaced by a form feed. Inside a table, any header rows are copied with their content
        /// and formatting into new header rows at the marker's row. The table is then split before
        /// that row with a form feed between the parts, so the second part repeats the header. In a
        /// table without header rows, the marker's cell gets &lt;*D*&gt; instead before the split.
        /// </summary>
        public void InsertTableSplitIfNewPageInRepetitionArea(ServerTextControl tx)
        {
            var from = 0;
            var pos = tx.Find(NewPage, from, FindOptions.NoMessageBox);
            // from is pos + 1, so each hit is visited once, even where the marker is left in
            // place.
            while (pos != -1 && tx.Text.Length > pos)
            {
                //*NP*
                tx.Selection.Length = 6;
                tx.Selection.Start = pos;
                tx.Selection.Length = 6;
                from = pos + 1;

                // A table at the caret means the marker sits in a table cell.
                if (tx.Selection.Text == NewPage)
                {
                    Table table = tx.Tables.GetItem();
                    if (table != null)
                    {
                        // Only the first row decides whether header handling applies; table rows
                        // are 1-based.
                        var existsHeader = table.Rows[1].IsHeader;


                        var tableCells = new Dictionary<string, TableCell>();
                        //Store the cellformatparameters because they will be lost by the operations below
                        var cellFormatParameters = new Dictionary<string, byte[]>();
                        // Store the Paragraphformatparameters because they will be lost by the operations below
                        var cellParagraphFormatParameters = new Dictionary<string, ParagraphFormat>();

                        // Counts consecutive header rows from the top and stops at the first row
                        // that is not a header. For example, rows 1 and 2 marked as header with
                        // row 3 not gives 2.
                        int headerRowCount = 0;
                        if (existsHeader)
                        {
                            for (int row = 1; row <= table.Rows.Count; row++)
                            {
                                if (table.Rows.GetItem(row).IsHeader)
                                {
                                    headerRowCount += 1;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // Capturing the header formats moves the selection, so the caret
                            // position is saved and restored afterwards. Cells.GetItem() below
                            // then still returns the marker's cell.
                            var selectionBeforeOperations = tx.Selection.Start;
                            for (int row = 1; row <= headerRowCount; row++)
                            {
                                for (int col = 1; col <= table.Columns.Count; col++)
                                {
                                    var headerCell = table.Cells.GetItem(row, col);
                                    if (headerCell != null)
                                    {
                                        byte[] cellFormatParameters1 = null;
                                        // Cell Start is 1-based while Selection.Start is 0-based,
                                        // hence the - 1. A cell is only captured when the
                                        // selection length ends up equal to its text length.
                                        tx.Selection.Start = headerCell.Start - 1;
                                        tx.Selection.Length = headerCell.Text.Length;
                                        if (tx.Selection.Length == headerCell.Text.Length)
                                        {
                                            // Keys have the form "row.col", for example "2.3" for
                                            // header row 2, column 3; the ContainsKey guards keep
                                            // the first entry.
                                            if (!tableCells.ContainsKey(row + "." + col))
                                            {
                                                tableCells.Add(row + "." + col, headerCell);
                                            }

                                            if (!cellFormatParameters.ContainsKey(row + "." + col))
                                            {
                                                // An empty cell stores a null byte array, so no
                                                // content is reloaded for it later.
                                                if (tx.Selection.Length > 0)
                                                {
                                                    tx.Selection.Save(out cellFormatParameters1,
                                                        BinaryStreamType.InternalUnicodeFormat);
                                                }

                                                cellFormatParameters.Add(row + "." + col, cellFormatParameters1);
                                            }

                                            if (!cellParagraphFormatParameters.ContainsKey(row + "." + col))
                                            {
                                                // Empty cells get a default ParagraphFormat instead
                                                // of a copy of the selection's format.
                                                var cellParagraphFormatParameters1 = new ParagraphFormat();
                                                if (tx.Selection.Length > 0)
                                                    CopyParagraphFormat(tx, cellParagraphFormatParameters1, true);
                                                cellParagraphFormatParameters.Add(row + "." + col,
                                                    cellParagraphFormatParameters1);
                                            }
                                        }
                                    }
                                }
                            }

                            tx.Selection.Length = 0;
                            tx.Selection.Start = selectionBeforeOperations;
                        }

                        var setCell = table.Cells.GetItem();


                        // Without header rows, the marker's cell text is replaced by <*D*>, which
                        // also removes the marker.
                        if (!existsHeader)
                        {
                            setCell.Text = Keychar;
                        }
                        else
                        {
                            //set current row as header
                            var headerRow = 1;
                            // The marker's row becomes the first header row of the part that
                            // follows the split. If no cell is found at the caret, row 1 is used.
                            if (setCell != null)
                            {
                                headerRow = setCell.Row;
                                table.Rows[setCell.Row].IsHeader = true;
                            }

                            // Adds headerRowCount - 1 rows after the marker's row, making room for
                            // every original header row; for example, 3 header rows add 2 rows.
                            if (headerRowCount > 1)
                            {
                                var cell = table.Cells.GetItem(headerRow, 1);
                                if (cell != null)
                                {
                                    tx.Selection.Start = cell.Start - 1;

                                    table.Rows.Add(TableAddPosition.After, headerRowCount - 1);
                                }
                            }

                            // Rows headerRow through headerRow + headerRowCount - 1 are filled
                            // from the captured header, and key row - headerRow + 1 maps each back
                            // to its source. For example, with headerRow 7, row 8 uses saved row
                            // "2.col".
                            for (int row = headerRow; row <= headerRow + headerRowCount - 1; row++)
                            {
                                for (int col = 1; col <= table.Columns.Count; col++)
                                {
                                    var headerCell = table.Cells.GetItem(row, col);
                                    if (headerCell != null)
                                    {
                                        tx.Selection.Length = 0;
                                        tx.Selection.Start = headerCell.Start - 1;
                                        // Clears the cell, including the marker in the first of
                                        // these rows, before the saved content is loaded.
                                        headerCell.Text = string.Empty;

                                        byte[] cellFormatParameters1 = null;
                                        var key = (row - headerRow + 1) + "." + col;
                                        if (cellFormatParameters.Count >= col &&
                                            cellFormatParameters.TryGetValue(key, out cellFormatParameters1))
                                        {
                                            // BytesRead on these settings is checked after the
                                            // load to choose between restoring formats and copying
                                            // plain text.
                                            var formattingError = new LoadSettings
                                            {
                                                ValidateFormat = true
                                            };
                                            if (cellFormatParameters1 != null && cellFormatParameters1.Length > 0)
                                            {
                                                tx.Selection.Load(cellFormatParameters1,
                                                    BinaryStreamType.InternalUnicodeFormat, formattingError);
                                            }

                                            // When the load reports a non-negative byte count, the
                                            // captured paragraph format is applied. The original
                                            // header cell's text distances, border widths and
                                            // colors, vertical alignment and back color are copied
                                            // as well.
                                            if (formattingError.BytesRead >= 0)
                                            {
                                                var cellParagraphFormatParameters1 = new ParagraphFormat();
                                                if (cellParagraphFormatParameters.TryGetValue(key,
                                                        out cellParagraphFormatParameters1))
                                                {
                                                    tx.Selection.Length = 0;
                                                    tx.Selection.Start = headerCell.Start - 1;
                                                    tx.Selection.Length = headerCell.Text.Length;
                                                    CopyParagraphFormat(tx, cellParagraphFormatParameters1, false);
                                                }

                                                TableCell setCell1 = null;
                                                if (tableCells.TryGetValue(key, out setCell1))
                                                {
                                                    headerCell.CellFormat.TopTextDistance =
                                                        setCell1.CellFormat.TopTextDistance;
                                                    headerCell.CellFormat.BottomTextDistance =
                                                        setCell1.CellFormat.BottomTextDistance;
                                                    headerCell.CellFormat.LeftTextDistance =
                                                        setCell1.CellFormat.LeftTextDistance;
                                                    headerCell.CellFormat.RightTextDistance =
                                                        setCell1.CellFormat.RightTextDistance;

                                                    headerCell.CellFormat.BottomBorderWidth =
                                                        setCell1.CellFormat.BottomBorderWidth;
                                                    headerCell.CellFormat.TopBorderWidth =
                                                        setCell1.CellFormat.TopBorderWidth;
                                                    headerCell.CellFormat.LeftBorderWidth =
                                                        setCell1.CellFormat.LeftBorderWidth;
                                                    headerCell.CellFormat.RightBorderWidth =
                                                        setCell1.CellFormat.RightBorderWidth;
                                                    headerCell.CellFormat.BottomBorderColor =
                                                        setCell1.CellFormat.BottomBorderColor;
                                                    headerCell.CellFormat.TopBorderColor =
                                                        setCell1.CellFormat.TopBorderColor;
                                                    headerCell.CellFormat.LeftBorderColor =
                                                        setCell1.CellFormat.LeftBorderColor;
                                                    headerCell.CellFormat.RightBorderColor =
                                                        setCell1.CellFormat.RightBorderColor;
                                                    headerCell.CellFormat.VerticalAlignment =
                                                        setCell1.CellFormat.VerticalAlignment;
                                                    headerCell.CellFormat.BackColor = setCell1.CellFormat.BackColor;
                                                }
                                            }

                                            // When the load reports zero or fewer bytes read, the
                                            // original cell's plain text is written. At exactly
                                            // zero both this block and the one above run.
                                            if (formattingError.BytesRead <= 0)
                                            {
                                                TableCell setCell1 = null;
                                                if (tableCells.TryGetValue(key, out setCell1))
                                                {
                                                    headerCell.Text = setCell1.Text;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Moves the caret to the start of the marker's cell so the split falls
                        // just above its row.
                        tx.Selection.Start = setCell.Start;
                        tx.Selection.Length = 0;

                        if (table.CanSplit)
                        {
                            // Split(Before) moves the marker's row and the rows below it into a
                            // new table, and the form feed goes between the two tables. If the
                            // selected character after the inserted form feed reads as
                            // Environment.NewLine, Clear removes it.
                            if (table.Split(TableAddPosition.Before))
                            {
                                tx.Selection.Length = 0;
                                tx.Selection.Text = "\f";
                                tx.Selection.Length = 1;
                                if (tx.Selection.Text == Environment.NewLine)
                                {
                                    tx.Clear();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside a table, the selected six-character marker is replaced by a form
                        // feed.
                        tx.Selection.Text = "\f";
                    }
                }

                // Searching continues from the character after the last hit.
                pos = tx.Find(NewPage, from, FindOptions.NoMessageBox);
            }
        }

        /// <summary>
        /// A form feed inside a table splits the table there; the form feed is removed and one is
        /// reinserted between the two parts.
        /// </summary>
        public void InsertTableSplitIfNewPageInLongtext(ServerTextControl tx)
        {
            var newPage = "\f";
            var from = 0;
            var pos = tx.Find(newPage, from, FindOptions.NoMessageBox);
            // from = pos + 1 keeps the scan moving forward. A form feed outside a table, or in a
            // table that cannot be split, is left where it is.
            while (pos != -1 && tx.Text.Length > pos)
            {
                tx.Selection.Length = 1;
                tx.Selection.Start = pos;
                from = pos + 1;
                // Index pos + 1 addresses the found form feed itself, as TextChars is 1-based.
                TextChar tc = tx.TextChars[pos + 1];
                if (tc.Char.ToString().Equals(Convert.ToString(newPage)))
                {
                    // Collapsing the selection puts the caret at the form feed, so
                    // Tables.GetItem() reports the table that contains it.
                    tx.Selection.Length = 0;
                    Table table = tx.Tables.GetItem();
                    if (table != null)
                    {
                        if (table.CanSplit)
                        {
                            tx.TextChars.Remove(tc);

                            table.Split(TableAddPosition.Before);
                            tx.Selection.Text = "\f";
                        }
                    }
                }

                pos = tx.Find(newPage, from, FindOptions.NoMessageBox);
            }
        }

        /// <summary>
        /// Deletes each occurrence of the marker and loads data in its place. The search restarts
        /// at position 0 each time, which works because the found marker has just been removed.
        /// Null data only deletes the markers.
        /// </summary>
        private void ReplaceAllMarkers(ServerTextControl tx, string marker, byte[] data)
        {
            var findPosition = tx.Find(marker, 0, FindOptions.NoMessageBox);
            while (findPosition != -1)
            {
                //Logofeld ersetzen
                tx.Selection.Start = findPosition;
                tx.Selection.Length = marker.Length;
                tx.Selection.Text = "";
                if (data != null)
                {
                    tx.Selection.Load(data, BinaryStreamType.InternalUnicodeFormat);
                }


                findPosition = tx.Find(marker, 0, FindOptions.NoMessageBox);
            }
        }

        /// <summary>
        /// Copies paragraph settings between the current selection and a ParagraphFormat instance:
        /// true captures from the selection into the instance, and false applies the instance to
        /// the selection. AbsoluteLineSpacing and LineSpacing are only copied when greater than
        /// zero, so a zero leaves the target's spacing unchanged.
        /// </summary>
        private static void CopyParagraphFormat(ServerTextControl tx, ParagraphFormat newParagraphFormat,
            bool selectionToInstance)
        {
            if (selectionToInstance)
            {
                newParagraphFormat.BottomDistance = tx.Selection.ParagraphFormat.BottomDistance;
                newParagraphFormat.TopDistance = tx.Selection.ParagraphFormat.TopDistance;
                if (tx.Selection.ParagraphFormat.AbsoluteLineSpacing > 0)
                    newParagraphFormat.AbsoluteLineSpacing = tx.Selection.ParagraphFormat.AbsoluteLineSpacing;
                newParagraphFormat.Alignment = tx.Selection.ParagraphFormat.Alignment;
                newParagraphFormat.LeftIndent = tx.Selection.ParagraphFormat.LeftIndent;
                newParagraphFormat.RightIndent = tx.Selection.ParagraphFormat.RightIndent;
                newParagraphFormat.BackColor = tx.Selection.ParagraphFormat.BackColor;
                if (tx.Selection.ParagraphFormat.LineSpacing > 0)
                    newParagraphFormat.LineSpacing = tx.Selection.ParagraphFormat.LineSpacing;
                newParagraphFormat.HangingIndent = tx.Selection.ParagraphFormat.HangingIndent;
                newParagraphFormat.Justification = tx.Selection.ParagraphFormat.Justification;
                newParagraphFormat.KeepLinesTogether = tx.Selection.ParagraphFormat.KeepLinesTogether;
                newParagraphFormat.KeepWithNext = tx.Selection.ParagraphFormat.KeepWithNext;
                newParagraphFormat.PageBreakBefore = tx.Selection.ParagraphFormat.PageBreakBefore;
                newParagraphFormat.TabPositions = tx.Selection.ParagraphFormat.TabPositions;
                newParagraphFormat.TabTypes = tx.Selection.ParagraphFormat.TabTypes;
                newParagraphFormat.WidowOrphanLines = tx.Selection.ParagraphFormat.WidowOrphanLines;
            }
            else
            {
                tx.Selection.ParagraphFormat.BottomDistance = newParagraphFormat.BottomDistance;
                tx.Selection.ParagraphFormat.TopDistance = newParagraphFormat.TopDistance;
                if (newParagraphFormat.AbsoluteLineSpacing > 0)
                    tx.Selection.ParagraphFormat.AbsoluteLineSpacing = newParagraphFormat.AbsoluteLineSpacing;
                tx.Selection.ParagraphFormat.Alignment = newParagraphFormat.Alignment;
                tx.Selection.ParagraphFormat.LeftIndent = newParagraphFormat.LeftIndent;
                tx.Selection.ParagraphFormat.RightIndent = newParagraphFormat.RightIndent;
                tx.Selection.ParagraphFormat.BackColor = newParagraphFormat.BackColor;
                if (newParagraphFormat.LineSpacing > 0)
                    tx.Selection.ParagraphFormat.LineSpacing = newParagraphFormat.LineSpacing;
                newParagraphFormat.LineSpacing = tx.Selection.ParagraphFormat.LineSpacing;
                tx.Selection.ParagraphFormat.HangingIndent = newParagraphFormat.HangingIndent;
                tx.Selection.ParagraphFormat.Justification = newParagraphFormat.Justification;
                tx.Selection.ParagraphFormat.KeepLinesTogether = newParagraphFormat.KeepLinesTogether;
                tx.Selection.ParagraphFormat.KeepWithNext = newParagraphFormat.KeepWithNext;
                tx.Selection.ParagraphFormat.PageBreakBefore = newParagraphFormat.PageBreakBefore;
                tx.Selection.ParagraphFormat.TabPositions = newParagraphFormat.TabPositions;
                tx.Selection.ParagraphFormat.TabTypes = newParagraphFormat.TabTypes;
                tx.Selection.ParagraphFormat.WidowOrphanLines = newParagraphFormat.WidowOrphanLines;
            }
        }

        /// <summary>
        /// Inserts the long text for one marker at nStartPos and reports whether anything was
        /// loaded; nothing happens for a type of 0 or less. In preserve mode the text comes from
        /// LoadFormatedTextPreserve. Otherwise the configuration item whose ComponentID equals
        /// longtextGuid is found, and its configuration text is tried first. If that fails, the
        /// reference text is tried, followed by the element text. Each load runs only when its
        /// dictionary holds the "ComponentID|type|language" key.
        /// </summary>
        private bool GetLongtext(IClientCommunicationService Client, Proposal proposal, ServerTextControl tx,
            bool bTextPreserve, int nTextElementType,
            Guid longtextGuid, string cultureProfile, string textLanguage, int nStartPos, HeaderFooter headerFooter,
            ref TimeSpan textControlTimeSpan)
        {
            var bresultConfigureLongtext = false;
            var bresultReferenceLongtext = false;
            var bresultElementLongtext = false;
            var bresultPreserveLongtext = false;


            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                "GetLongtext Anfang: " + System.Threading.Thread.CurrentThread.Name + " (" +
                longtextGuid + "/" + nTextElementType + "/" + textLanguage + ")",
                DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);

            if (nTextElementType > 0)
            {
                if (!bTextPreserve)
                {
                    var item1 =
                        proposal.Configuration.FindInBreadth(x => x.Value.ComponentID == longtextGuid);

                    if (item1 == null)
                    {
                        return false;
                    }

                    // Reloads the component's documents for this language and type on every call,
                    // replacing whatever the item held.
                    item1.Value.ComponentDocuments = new ComponentDocuments();
                    item1.Value.ComponentDocuments =
                        DataAccess.Persistence.Data.DataRepository
                            .Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.IComponentDocumentsRepository>(_docDataAccess.IdentityService.ToCoreStartupInfo())
                            .Load(item1.Value.ComponentID, textLanguage, nTextElementType);


                    if (item1?.Value?.ComponentDocuments != null)
                    {
                        // The key check avoids a data-access call when no configuration text
                        // exists for this component, type and language.
                        if (_existingKonfigLongtext.ContainsKey(item1.Value.ComponentID + "|" + nTextElementType + "|" +
                                                                textLanguage))
                        {
                            var stopwatchLoadConfigurationText = new Stopwatch();
                            stopwatchLoadConfigurationText.Start();
                            bresultConfigureLongtext = _docDataAccess.LoadSpecializedLongtextForComponent(item1.Value,
                                nTextElementType,
                                cultureProfile, textLanguage,
                                tx,
                                nStartPos,
                                ref textControlTimeSpan);
                            stopwatchLoadConfigurationText.Stop();
                            var f = stopwatchLoadConfigurationText.ElapsedMilliseconds;

                            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                "LoadSpecializedLongtextForComponent: " + item1.Value.ElementID + " (" +
                                longtextGuid + "/" + nTextElementType + "/" + textLanguage + ") /" + f,
                                DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);
                        }
                    }

                    // Reference and element texts are only tried when no configuration text was
                    // loaded, and both may be inserted for the same marker.
                    if (!bresultConfigureLongtext)
                    {
                        var isNewTable = false;
                        TableCell setCell = null;
                        if (item1?.Value?.Element.ReferenceTextInternalElementID != "")
                        {
                            if (item1 != null)
                            {
                                if (item1.Value?.Element.ReferenceTextInternalElementID != null)
                                {
                                    if (_existingReferenceLongtext.ContainsKey(item1.Value.ComponentID + "|" +
                                                                               nTextElementType + "|" + textLanguage))
                                    {
                                        //Element ->Texte(RICH) als Tabelle einfügen
                                        isNewTable = true;
                                        var stopwatchLoadReferenceLongtext = new Stopwatch();
                                        stopwatchLoadReferenceLongtext.Start();
                                        bresultReferenceLongtext = _docDataAccess.LoadReferenceLongtextForComponent(
                                            proposal,
                                            item1.Value,
                                            nTextElementType,
                                            cultureProfile, textLanguage,
                                            tx,
                                            nStartPos,
                                            ref textControlTimeSpan);
                                        stopwatchLoadReferenceLongtext.Stop();
                                        // The cell is read after the reference table is inserted;
                                        // it stays null if the caret is not inside a table.
                                        setCell = tx.Tables.GetItem()?.Cells.GetItem();

                                        var x = stopwatchLoadReferenceLongtext.ElapsedMilliseconds;
                                        DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                            "LoadReferenceLongtextForComponent: " + item1.Value.ElementID +
                                            " (" + longtextGuid + "/" + nTextElementType + "/" + textLanguage +
                                            ") /" + x,
                                            DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);

                                        // The insertion point for the element text moves to just
                                        // after the caret left by the reference load.
                                        nStartPos = tx.Selection.Start + 1;
                                    }
                                }
                            }
                        }


                        // Element documents are fetched only when the element has none yet. Once
                        // filled, they are kept for later markers of the same element.
                        if (item1?.Value?.Element.ElementDocuments == null || item1?.Value?.Element.ElementDocuments.Count == 0)
                        {
                            var stopwatchLoadElementLongText = new Stopwatch();
                            stopwatchLoadElementLongText.Start();
                            item1.Value.Element.ElementDocuments = new ElementDocuments();
                            item1.Value.Element.ElementDocuments =
                                DataAccess.Persistence.Data.DataRepository
                                    .Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.IElementDocumentsRepository>(_docDataAccess.IdentityService.ToCoreStartupInfo())
                                    .Load(item1.Value.Element.InternalElementID, textLanguage, nTextElementType);
                            stopwatchLoadElementLongText.Stop();

                            var f = stopwatchLoadElementLongText.ElapsedMilliseconds;

                            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                "ReLoadElementLongtextForComponent: " + item1.Value.ElementID +
                                " (" + longtextGuid + "/" + nTextElementType + "/" + textLanguage + ") /" + f,
                                DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);
                        }

                        if (item1?.Value?.Element?.ElementDocuments != null)
                        {
                            if (_existingStammLongtext.ContainsKey(item1.Value.ComponentID + "|" + nTextElementType +
                                                                   "|" + textLanguage))
                            {
                                // After a reference table, the element text starts in a new
                                // [Normal] paragraph at the end of the caret's table cell, if
                                // there is one. For example, a cell with Start 51 and Length 10
                                // gives position 60.
                                if (isNewTable)
                                {
                                    if (setCell != null)
                                    {
                                        nStartPos = setCell.Start - 1 + setCell.Length;
                                    }

                                    tx.Selection.Length = 0;
                                    tx.Selection.Start = nStartPos;
                                    tx.Selection.Length = 0;
                                    tx.Selection.Text = Environment.NewLine;
                                    tx.Selection.FormattingStyle = "[Normal]";
                                    nStartPos = tx.Selection.Start;
                                }

                                //Element ->Texte
                                var stopwatchLoadElementLongText = new Stopwatch();
                                stopwatchLoadElementLongText.Start();
                                bresultElementLongtext = _docDataAccess.LoadElementLongtextForComponent(
                                    item1.Value,
                                    nTextElementType,
                                    cultureProfile,
                                    textLanguage,
                                    tx, nStartPos, ref textControlTimeSpan);
                                stopwatchLoadElementLongText.Stop();

                                var f = stopwatchLoadElementLongText.ElapsedMilliseconds;

                                DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                                    "LoadElementLongtextForComponent: " + item1.Value.ElementID +
                                    " (" + longtextGuid + "/" + nTextElementType + "/" + textLanguage + ") /" + f,
                                    DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);
                            }
                        }
                    }
                }
                else
                {
                    // Preserve mode passes the whole lookup, header/footer included, to the data
                    // access and skips the dictionary checks.
                    var stopwatch = new Stopwatch();
                    stopwatch.Start();
                    bresultPreserveLongtext = _docDataAccess.LoadFormatedTextPreserve(tx, longtextGuid,
                        nTextElementType,
                        cultureProfile, textLanguage, headerFooter, ref textControlTimeSpan);
                    stopwatch.Stop();

                    var f = stopwatch.ElapsedMilliseconds;
                    DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                        "LoadPreserveLongtext: " + longtextGuid + " (" +
                        longtextGuid + "/" + nTextElementType + "/" + textLanguage + ") /" + f,
                        DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);
                }
            }

            DocumentShowMessages.CreateDocumentGeneratorMessages(Client,
                "GetLongtext End: " + System.Threading.Thread.CurrentThread.Name + " (" +
                longtextGuid + "/" + nTextElementType + "/" + textLanguage + ")",
                DocumentGeneratorOfDetailMessagesEnums.OfDetails.OFDETAIL_4);
            // Any successful source counts. The caller treats false as the signal to try fallback
            // languages and, finally, to insert <*D*>.
            return bresultPreserveLongtext || bresultConfigureLongtext || bresultReferenceLongtext ||
                   bresultElementLongtext;
        }

        /// <summary>
        /// Takes a snapshot of ten character-formatting properties of a selection, which
        /// SetFormatSettings can write back.
        /// </summary>
        private DocumentFormatSettings GetFormatSettings(Selection txSelection)
        {
            return new DocumentFormatSettings
            {
                FontName = txSelection.FontName,
                FontSize = txSelection.FontSize,
                Underline = txSelection.Underline,
                Bold = txSelection.Bold,
                Italic = txSelection.Italic,
                Baseline = txSelection.Baseline,
                ForeColor = txSelection.ForeColor,
                ListFormat = txSelection.ListFormat,
                Strikeout = txSelection.Strikeout,
                TextBackColor = txSelection.TextBackColor
            };
        }

        /// <summary>
        /// Applies a snapshot from GetFormatSettings to a selection; a null snapshot leaves the
        /// selection unchanged.
        /// </summary>
        private void SetFormatSettings(Selection txSelection, DocumentFormatSettings documentFormatSettings)
        {
            if (documentFormatSettings == null) return;
            txSelection.FontName = documentFormatSettings.FontName;
            txSelection.FontSize = documentFormatSettings.FontSize;
            txSelection.Underline = documentFormatSettings.Underline;
            txSelection.Bold = documentFormatSettings.Bold;
            txSelection.Italic = documentFormatSettings.Italic;
            txSelection.Baseline = documentFormatSettings.Baseline;
            txSelection.ForeColor = documentFormatSettings.ForeColor;
            txSelection.ListFormat = documentFormatSettings.ListFormat;
            txSelection.Strikeout = documentFormatSettings.Strikeout;
            txSelection.TextBackColor = documentFormatSettings.TextBackColor;
        }
    }
}
