/*
 * Turns page-reference markers in a TX Text Control document into text fields, and fills link
 * fields with the page number of their target. Targets are either existing fields named with the
 * PAGE_ prefix or inline |°name°| markers, which are removed and replaced by an empty PAGE_ field.
 * Links are either existing fields whose name is wrapped in the <|*TP*> markers or inline text
 * wrapped in them, which becomes such a field. The search methods return sorted dictionaries, one
 * from names to field IDs and one from field IDs to names, and SetReferencePageNumber joins them
 * on the PAGE_ prefix. The inline variants edit the text through tx.Selection and add the time
 * spent in Text Control calls to the caller's TimeSpan.
 */
using  System;
using  System.Collections.Generic;
using  System.Linq;
using  System.Diagnostics;
using  TXTextControl;
using  ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public static class DocumentPageReferences
    {
        /// <summary>
        /// Inline target markers, two characters each; SearchPageReferenceMarker relies on that
        /// length when it cuts out the name and deletes the markers.
        /// </summary>
        private const string Targetfieldstart = "|°";
        private const string Targetfieldend = "°|";
        /// <summary>
        /// Link markers, seven characters each; every hard-coded 7 in this class is their length,
        /// and the same pair wraps the name of each link field.
        /// </summary>
        private const string Targetpagestart = "<|*TP*>";
        private const string Targetpageend = "<*TP*|>";
                
        //İlk olarak referans ismi PAGE_ ile başlayanları SortedDictionary'e aktarıyoruz. İsmi aynı olanları göndermiyoruz.
        public static SortedDictionary<string, int> SearchPageReferenceMarkerInProposalDocument(
            ServerTextControl tx)
        {
            // Takes existing fields whose name starts with PAGE_ (case-sensitive) and is longer
            // than the prefix. Keys are trimmed and upper-cased, so PAGE_intro is stored as
            // PAGE_INTRO. When two fields share a key, the first one met keeps its ID. A null
            // field collection gives an empty dictionary.
            SortedDictionary<string, int> localReferencePageNumberList = new SortedDictionary<string, int>();
            if (tx.TextFields == null)
            {
                return localReferencePageNumberList;
            }

            IEnumerable<TextField> textfield = tx.TextFields.ToList().Where(x =>
                !string.IsNullOrEmpty(x.Name) && x.Name.Length > 5 &&
                x.Name[..5] == "PAGE_");
            if (textfield == null)
            {
                return localReferencePageNumberList;
            }

            foreach (TextField tf in textfield)
            {
                DocumentSetTextFieldColor.SetTextFieldColor(tx, tf, DocumentGeneratorProperties.ChangeFieldColor);

                if (!string.IsNullOrEmpty(tf.Name) && tf.Name.Length > 5 && tf.Name.Substring(0, 5) == "PAGE_")
                {
                    if (!localReferencePageNumberList.ContainsKey(tf.Name.Trim().ToUpper()))
                    {
                        localReferencePageNumberList.Add(tf.Name.Trim().ToUpper(), tf.ID);
                    }
                }
            }

            return localReferencePageNumberList;
        }

        //Arka arkaya yazılan referanslar için
        public static SortedDictionary<int, string> SearchReferencePageLinkInProposalDocument(
            ServerTextControl tx)
        {
            // Takes existing link fields by their name prefix. The name is upper-cased and seven
            // characters are dropped from each end, so <|*TP*>Intro<*TP*|> maps to INTRO. Keys are
            // field IDs, so two links to the same target both get entries.
            SortedDictionary<int, string> localReferencePageLinkList = new SortedDictionary<int, string>();
            if (tx.TextFields == null)
            {
                return localReferencePageLinkList;
            }

            IEnumerable<TextField> textfield = tx.TextFields.ToList().Where(x =>
                !string.IsNullOrEmpty(x.Name) && x.Name.Length > 8 &&
                x.Name[..7] == Targetpagestart);
            if (textfield == null)
            {
                return localReferencePageLinkList;
            }

            foreach (TextField tf in textfield)
            {
                DocumentSetTextFieldColor.SetTextFieldColor(tx, tf, DocumentGeneratorProperties.ChangeFieldColor);
                if (!string.IsNullOrEmpty(tf.Name) && tf.Name.Length > 8 && tf.Name.Substring(0, 7) == Targetpagestart)
                {
                    string referenceName = tf.Name.Trim().ToUpper()[7..];
                    referenceName = referenceName[..^7];

                    if (!localReferencePageLinkList.ContainsKey(tf.ID))
                    {
                        localReferencePageLinkList.
                            Add(tf.ID, referenceName.Trim().ToUpper());
                    }
                }
            }

            return localReferencePageLinkList;
        }

        //İlk olarak referans ismi PAGE_ ile başlayanları SortedDictionary'e aktarıyoruz. İsmi aynı olanları göndermiyoruz.
        public static SortedDictionary<string, int> SearchPageReferenceMarker(ServerTextControl tx,
            ref TimeSpan textControlTimeSpan)
        {
            // Replaces each inline |°name°| target with an empty, non-deletable field named PAGE_
            // plus the name; the name text itself stays in the document. Returns the upper-cased
            // PAGE_ names mapped to the new field IDs.
            Stopwatch timerForTextControl = new Stopwatch();
            int start = 0;
            int end = 0;
            int previousEnd = 0;
            SortedDictionary<string, int> localReferencePageNumberList = new SortedDictionary<string, int>();
            start = tx.Find(Targetfieldstart, start, FindOptions.NoMessageBox);
            end = tx.Find(Targetfieldend, end, FindOptions.NoMessageBox);
            // An end marker found before the current start is passed over until an end follows the
            // start or none is left. This keeps a stray closing marker earlier in the text from
            // being paired.
            while (end != -1 && start > end)
            {
                end = tx.Find(Targetfieldend, end + 1,
                    FindOptions.NoMessageBox);
            }

            while ((start != -1) && ((end != -1) && (end != previousEnd)))
            {
                // Reads the text between the markers. Example: in "See |°Intro°| here" start is 4
                // and end is 11, so the selection covers positions 6 to 10, "Intro".
                tx.Selection.Start = start + 2;
                tx.Selection.Length = end - (start + 2);

                string referenceName = tx.Selection.Text;

                tx.Selection.Start = start;
                tx.Selection.Length = 2;
                timerForTextControl.Start();
                tx.Selection.Text = string.Empty;
                timerForTextControl.Stop();
                // Deleting the start marker moved the text two places left, so the end marker now
                // begins at end - 2. In the example it moves from 11 to 9, leaving "See Intro
                // here".
                tx.Selection.Start = end - 2;
                tx.Selection.Length = 2;
                timerForTextControl.Start();
                tx.Selection.Text = string.Empty;
                timerForTextControl.Stop();


                // A name that is just the degree sign gets no field, although its markers have
                // already been removed.
                if (referenceName != "°")
                {
                    tx.Selection.Length = 0;
                    tx.Selection.Start = start;
                    TextField textField = new TextField();
                    textField.Deleteable = false;
                    // The ID is 10000 plus the current field count plus one; with three fields in
                    // the document it is 10004.
                    textField.ID = 10000 + tx.TextFields.Count + 1;
                    timerForTextControl.Start();
                    textField.Text = string.Empty;
                    // The field name keeps the original case and spacing, while the key below is
                    // trimmed and upper-cased to match the keys of
                    // SearchPageReferenceMarkerInProposalDocument. A repeated name still gets a
                    // field, but the dictionary keeps the first ID.
                    textField.Name = "PAGE_" + referenceName;
                    tx.TextFields.Add(textField);
                    timerForTextControl.Stop();
                    if (!localReferencePageNumberList.ContainsKey("PAGE_" + referenceName.Trim().ToUpper()))
                    {
                        localReferencePageNumberList.Add("PAGE_" + referenceName.Trim().ToUpper(), textField.ID);
                    }
                }

                previousEnd = end;
                timerForTextControl.Start();
                start = tx.Find(Targetfieldstart, start, FindOptions.NoMessageBox);
                end = tx.Find(Targetfieldend, end, FindOptions.NoMessageBox);
                if (end != -1)
                {
                    while (end != -1 && start > end)
                    {
                        end = tx.Find(Targetfieldend, end + 1,
                            FindOptions.NoMessageBox);
                    }
                }

                timerForTextControl.Stop();
            }

            textControlTimeSpan = textControlTimeSpan.Add(timerForTextControl.Elapsed);
            return localReferencePageNumberList;
        }

        //Arka arkaya yazılan referanslar için
        public static SortedDictionary<int, string> SearchReferencePageLink(ServerTextControl tx,
            ref TimeSpan textControlTimeSpan)
        {
            // Replaces each inline <|*TP*>text<*TP*|> link with a non-deletable field that shows
            // the text. The field's name wraps the text in both markers again, so the target can
            // be read back from the name later. Returns the new field IDs mapped to the trimmed,
            // upper-cased text.
            Stopwatch timerForTextControl = new Stopwatch();
            int start = 0;
            int end = 0;
            int previousEnd = 0;
            SortedDictionary<int, string> localReferencePageLinkList = new SortedDictionary<int, string>();
            string txelement = string.Empty;

            timerForTextControl.Start();
            start = tx.Find(Targetpagestart, start, FindOptions.NoMessageBox);
            end = tx.Find(Targetpageend, end, FindOptions.NoMessageBox);
            while (end != -1 && start > end)
            {
                end = tx.Find(Targetpageend, end + 1,
                    FindOptions.NoMessageBox);
            }

            timerForTextControl.Stop();

            while ((start != -1) && ((end != -1) && (end != previousEnd)))
            {
                // The start marker is skipped to read the link text. Once the start marker is
                // deleted, the end marker sits seven places further left, hence end - 7.
                tx.Selection.Start = start + 7;
                tx.Selection.Length = end - (start + 7);

                txelement = tx.Selection.Text;

                tx.Selection.Start = start;
                tx.Selection.Length = 7;
                timerForTextControl.Start();
                tx.Selection.Text = string.Empty;
                timerForTextControl.Stop();

                tx.Selection.Start = end - 7;
                tx.Selection.Length = 7;
                timerForTextControl.Start();
                tx.Selection.Text = string.Empty;
                timerForTextControl.Stop();

                // An empty link, with the markers back to back, is simply removed. Otherwise the
                // text is cut out and a field is added in its place; for example "p.
                // <|*TP*>Intro<*TP*|>" becomes "p. " followed by a field that shows Intro.
                if (txelement != string.Empty)
                {
                    tx.Selection.Start = start;
                    tx.Selection.Length = txelement.Length;
                    timerForTextControl.Start();
                    tx.Selection.Text = string.Empty;
                    timerForTextControl.Stop();
                    TextField textField = new TextField();
                    textField.Deleteable = false;
                    // Counts up from the field count plus one to the first number for which
                    // GetItem finds no field, so the new ID is not already taken.
                    int iindex = tx.TextFields.Count + 1;
                    while (tx.TextFields.GetItem(iindex) != null)
                    {
                        iindex++;
                    }

                    textField.ID = iindex;
                    timerForTextControl.Start();
                    textField.Text = txelement;
                    textField.Name = Targetpagestart + txelement + Targetpageend;
                    tx.TextFields.Add(textField);
                    timerForTextControl.Stop();

                    if (!localReferencePageLinkList.ContainsKey(textField.ID))
                    {
                        localReferencePageLinkList.
                            Add(textField.ID, txelement.Trim().ToUpper());
                    }
                }

                previousEnd = end;
                timerForTextControl.Start();
                start = tx.Find(Targetpagestart, start - 2, FindOptions.NoMessageBox);
                end = tx.Find(Targetpageend, end - 2, FindOptions.NoMessageBox);
                while (end != -1 && start > end)
                {
                    end = tx.Find(Targetpageend, end + 1,
                        FindOptions.NoMessageBox);
                }

                timerForTextControl.Stop();
            }

            textControlTimeSpan = textControlTimeSpan.Add(timerForTextControl.Elapsed);

            return localReferencePageLinkList;
        }


        /// <summary>
        /// Writes each link field's target page into its text. The target name is re-read from the
        /// field's current name (upper-cased, seven characters stripped at each end), not from the
        /// dictionary value, and is looked up as PAGE_ plus that name. A field whose text is null
        /// or empty is skipped, and so is an ID that no longer resolves. Both dictionaries come
        /// from the search methods above.
        /// </summary>
        public static void SetReferencePageNumber(ServerTextControl tx,
            SortedDictionary<string, int> referencePageNumberList,
            SortedDictionary<int, string> referencePageLinkList, ref TimeSpan textControlTimeSpan)
        {
            Stopwatch timerForTextControl = new Stopwatch();
            foreach (KeyValuePair<int, string> kvp in referencePageLinkList)
            {
                TextField? currentTextField = tx.TextFields.GetItem(kvp.Key);
                if (string.IsNullOrEmpty(currentTextField?.Text)) continue;
                string localReferenceName = currentTextField.Name.Trim().ToUpper()[7..];
                localReferenceName = localReferenceName[..^7];

                if (referencePageNumberList.ContainsKey("PAGE_" + localReferenceName))
                {
                    referencePageNumberList.TryGetValue("PAGE_" + localReferenceName, out int id);
                    TextField textField = tx.TextFields.GetItem(id);

                    // If the stored target ID no longer resolves to a field, the link keeps its
                    // current text.
                    if (textField != null)
                    {
                        // Puts the input position at the target field's Start + Length - 1 and
                        // writes the page of that position, for example "3", as the link text.
                        tx.InputPosition = new InputPosition(textField.Start + textField.Length - 1,
                            TextFieldPosition.Start);
                        timerForTextControl.Start();
                        currentTextField.Text = tx.InputPosition.Page.ToString();
                        timerForTextControl.Stop();
                    }
                }
                else
                {
                    // A link with no matching PAGE_ entry is emptied, so later calls skip it.
                    timerForTextControl.Start();
                    currentTextField.Text = "";
                    timerForTextControl.Stop();
                }
            }

            textControlTimeSpan = textControlTimeSpan.Add(timerForTextControl.Elapsed);
        }
    }
}
