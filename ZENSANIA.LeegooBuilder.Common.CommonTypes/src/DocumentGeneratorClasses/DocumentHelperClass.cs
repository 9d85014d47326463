/*
 * Post-processes a generated TX Text Control document held in a ServerTextControl, and also
 * provides string helpers used while building it. Most document methods search the text with Find
 * for a fixed marker, move the control's Selection onto it, and then act on the table row, page or
 * range around it. They change the passed control in place and leave its selection moved.
 * MarkTextForChangedConfiguration runs three colouring passes in a fixed order, and each pass
 * deletes its own markers; DeleteKeychar and MarkEmptyTableRows first collect rows or tables and
 * then work from the end backwards. The string helpers escape characters for RTF, format
 * quantities and split QUERY conditions into attribute, operator, value and external ID, while a
 * cached SysCodes list and several settings are held once per process.
 */
using System.Drawing;
using System.Globalization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using TXTextControl;
using Image = TXTextControl.Image;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Every member except the nested DelCharPos is static, so the cached SysCodes, the thread count
/// and the settings properties exist as one shared copy for the whole process.
/// </summary>
public class DocumentHelperClass
{
    #region Attributes

    /// <summary>
    /// At 100 the percentage scaling in MaxRunningThreads cancels out; a lower value scales the
    /// thread count down in proportion.
    /// </summary>
    private const int MaxLoadInPercent = 100;
    /// <summary>
    /// Tag searched by DeleteKeychar; each removable table row holding it is removed, while a tag
    /// outside a table stays in the text.
    /// </summary>
    private const string Keychar = "<*D*>";
    /// <summary>
    /// Revision markers are numbered 1 to 4 for the four revision colours. Each is exactly 7
    /// characters, the length the colouring passes clear with Selection.Length = 7, so marker text
    /// and that length must match.
    /// </summary>
    private const string FirstChangedQuantity = "<*CQ1*>";
    private const string SecondChangedQuantity = "<*CQ2*>";
    private const string ThirdChangedQuantity = "<*CQ3*>";
    private const string FoursChangedQuantity = "<*CQ4*>";
    /// <summary>
    /// Zero-quantity markers: SetQuantityNullColor colours their rows and also strikes them out.
    /// </summary>
    private const string FirstQuantityNull = "<*QN1*>";
    private const string SecondQuantityNull = "<*QN2*>";
    private const string ThirdQuantityNull = "<*QN3*>";
    private const string FoursQuantityNull = "<*QN4*>";
    /// <summary>
    /// New-component markers: SetNewComponentColor only colours their rows.
    /// </summary>
    private const string FirstNewComponent = "<*NC1*>";
    private const string SecondNewComponent = "<*NC2*>";
    private const string ThirdNewComponent = "<*NC3*>";
    private const string FoursNewComponent = "<*NC4*>";
    /// <summary>
    /// Two-character delimiters around a target field inside a marked row; SetRevisionColor uses
    /// them to colour, or to keep hidden, the text between them.
    /// </summary>
    private const string Targetfieldstart = "|°";
    private const string Targetfieldend = "°|";
    /// <summary>
    /// Both description markers are 7 characters long, which
    /// SetDescriptionCanBeSpecializedTextField relies on when it adds 7 to cover the end marker.
    /// </summary>
    private const string SpecializedDescriptionstart = "<|*SD*>";
    private const string SpecializedDescriptionend = "<*SD*|>";
    /// <summary>
    /// Cache of system codes for one language, filled by LoadSysCodesFirstLanguage; null until the
    /// first call.
    /// </summary>
    private static SysCodes SysCodesFirstLanguage { get; set; }

    /// <summary>
    /// Leaves two cores free: 8 processors give (8 - 2) * 100 / 100 = 6 threads, 3 processors give
    /// 1, and 1 or 2 processors fall back to 1. It is computed once when the type initializes and
    /// is a public writable field, so callers may overwrite it.
    /// </summary>
    public static int MaxRunningThreads = (Environment.ProcessorCount > 2)
        ? ((Environment.ProcessorCount - 2) * MaxLoadInPercent) / 100
        : 1;

    /// <summary>
    /// Process-wide document settings; a value set by one caller is seen by every other caller.
    /// </summary>
    public static string ScopeOfServiceIndex { get; set; }
    public static int PriceLevel { get; set; }
    public static Enum SystemOfUnitsImperialOrMetric { get; set; }
    public static int OfDetailDocumentGeneratorMessages { get; set; }
    public static Dictionary<string, AttributeInfo> ConverterGlobalAttributeFields { get; set; }

    /// <summary>
    /// Returns the cached codes and reloads them only when the cache is null, empty, or its first
    /// entry's Language differs from the requested one. Example: calls with "DE", "DE", "EN" load
    /// twice, and the second call reuses the first result. Only element 0 is checked, so it stands
    /// for the whole list.
    /// </summary>
    public static SysCodes LoadSysCodesFirstLanguage(string firstLanguage)
    {
        if ((SysCodesFirstLanguage == null) || (SysCodesFirstLanguage.Count == 0) ||
            (SysCodesFirstLanguage[0].Language != firstLanguage))
        {
            SysCodesFirstLanguage = DataRepository.Repository<ISysCodesRepository>(SqlCoreStartupInfo.Empty).LoadSysCodes(firstLanguage);
        }

        return SysCodesFirstLanguage;
    }

    #endregion
    #region Templatebearbeitung, die nicht den Inhalt betreffen

    #region DeleteKeychar

    /// <summary>
    /// One pending row removal: the table and row found at a Keychar, and the marker's text
    /// position.
    /// </summary>
    public class DelCharPos
    {
        public Table Table { get; set; }
        public TableRow Row { get; set; }
        public int StartPos { get; set; }
    }

    /// <summary>
    /// Works in two passes. First it records every Keychar that lies inside a removable table row,
    /// then it removes rows from the last recorded one back to the first. Only the rows are deleted
    /// here, not the markers on their own, so a marker outside a table stays in the text.
    /// </summary>
    public static void DeleteKeychar(ServerTextControl tx)
    {
        // Save the document in a string holder
        tx.Save(out var templateData, StringStreamType.RichTextFormat);

        // Keys run 1..n in the order the markers are found, so the reverse loop below can walk
        // them by number.
        var lDelTable = new Dictionary<int, DelCharPos>(); //Tabelle, in der das Keychar entfernt werden muss

        //Find Tag for field「<*D*>」with findOption MatchCase(0x00000010)
        var i = 0;
        var start = 0;
        // Each iteration searches again from start, and start is then moved one past the hit. The
        // same marker is therefore not found twice, and the loop ends when no marker lies at or
        // after start.
        while (tx.Find(Keychar, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(Keychar, start, FindOptions.MatchCase);
            // With the cursor on the marker, Tables.GetItem() and Rows.GetItem() return the table
            // and row under it.
            tx.Selection.Start = start;
            var pos = start;
            start++;
            //get table
            var t = tx.Tables.GetItem();
            //if cell is in table, remove it
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                // The row is selected before CanRemove is read, so the check concerns this row.
                r.Select();
                if (t.Rows.CanRemove)
                {
                    // Two markers in one row produce two entries for the same row.
                    i++;
                    var del = new DelCharPos { Table = t, Row = r, StartPos = pos };
                    lDelTable.Add(i, del);
                }
            }
        }

        // Removing from the last hit backwards keeps rows earlier in the document where they were
        // while later ones go. Each row is selected again first because Rows.Remove() is called
        // without a row argument.
        for (var j = lDelTable.Count; j > 0; j--)
        {
            var del = lDelTable.FirstOrDefault(x => x.Key == j).Value;
            // Any exception is swallowed so that the remaining recorded rows are still processed.
            try
            {
                del.Row?.Select();
                if (del.Table?.Rows?.CanRemove == true)
                {
                    del.Table.Rows.Remove();
                }
            }
            catch
            {
            }
        }
    }

    #endregion

    #region RemoveEmptyTableRows
    /// <summary>
    /// Removes, and does not merely mark, table rows whose cells hold no text and no image. Tables
    /// are walked from last to first and each table's rows from bottom to top, so a removal does
    /// not shift rows still to be checked. A row is kept if an image position lies within its span
    /// or any of its cells has non-whitespace text.
    /// </summary>
    public static void MarkEmptyTableRows(ServerTextControl textControl)
    {
        var lTables = new Dictionary<int, Table>();
        // Text positions of every image in the document, used to keep rows that show an image even
        // though their cells contain no text.
        var images = new List<int?>();

        int tableCount;
        foreach (FrameBase image in textControl.Images)
        {
            Image img = (Image)image;
            images.Add(img.TextPosition);
        }

        tableCount = 0;
        // Tables are keyed 1..n in collection order so the loop below can go through them
        // backwards.
        foreach (Table table in textControl.Tables)
        {
            tableCount++;
            lTables.Add(tableCount, table);
        }

        if (lTables.Count == 0) return;

        for (var tableNumber = lTables.Count; tableNumber >= 1; tableNumber--)
        {
            lTables.TryGetValue(tableNumber, out var table);
            var loopGuard = 0;
            var rowsCount = table.Rows.Count;

            for (var rowNumber = rowsCount; rowNumber > 0; rowNumber--)
            {
                // A table whose rows have all been removed is skipped for its remaining row
                // numbers.
                if (table.Rows.Count <= 0) continue;

                var row = table.Rows.GetItem(rowNumber);
                loopGuard++;
                var cellIsBranching = false;
                if (loopGuard > rowsCount) break;

                // Row span runs from the first cell's start to the end of the last cell. Example:
                // a first cell at 100 and a last cell at 130 with length 5 give the span 100..135.
                var cellStartTablePos = table.Cells.GetItem(row.Row, 1).Start;
                var cellEndTablePos = table.Cells.GetItem(row.Row, table.Columns.Count).Start + table.Cells.GetItem(row.Row, table.Columns.Count).Length;

                var cellContainsBranches = false;
                // An image whose position falls inside the span, both ends included, keeps the
                // row. A null position prints as an empty string and is skipped.
                for (var i = 0; i <= images.Count - 1; i++)
                {
                    var imagePosition = images[i];
                    if (string.IsNullOrEmpty(imagePosition.ToString())) continue;

                    var x = (int)images[i];

                    if (x < cellStartTablePos || x > cellEndTablePos) continue;

                    cellContainsBranches = true;
                    cellIsBranching = true;
                    break;
                }

                // Any cell with non-whitespace text keeps the row; cellIsBranching serves as the
                // keep flag for both checks.
                if (!cellContainsBranches)
                {
                    for (var currentCell = 1; currentCell <= table.Columns.Count; currentCell++)
                    {
                        var cell = table.Cells?.GetItem(row.Row, currentCell);

                        if (table.Cells == null || cell == null) continue;
                        var tableCell = table.Cells.GetItem(row.Row, currentCell);
                        var cellText = string.Empty;
                        if (tableCell == null || tableCell.Length < 0) continue;

                        cellText = tableCell.Text.Trim();
                        if (cellText != "")
                        {
                            cellIsBranching = true;
                        }
                    }
                }

                if (cellIsBranching) continue;
                
                // A zero-width span in a multi-column row is left alone; a single-column row with
                // zero width goes on to the removal check.
                if (cellStartTablePos == cellEndTablePos && table.Columns.Count != 1) continue;

                var tableCellToZ = table.Cells.GetItem(row.Row, 1);
                if (tableCellToZ == null) continue;

                // The cell Start is shifted by one onto the selection's position scale, the same
                // offset RemoveEmptyPages uses for page starts. The cursor is then collapsed there
                // so the table and cell lookups below resolve to this row.
                textControl.Selection.Start = tableCellToZ.Start - 1;
                textControl.Selection.Length = 0;
                // The emptiness test here goes through the cell under the cursor rather than the
                // row variable, and Rows.Remove() is called without a row argument.
                if (textControl.Tables.GetItem().Cells.GetItem().Text == string.Empty)
                {
                    if (table!.Rows.CanRemove)
                    {
                        table.Rows.Remove();
                    }
                }
                
            }
        }
    }

    #endregion
    #region MarkTextForChangedConfiguration

    /// <summary>
    /// Each colour string goes through ColorTranslator.FromHtml, so forms such as "#FF0000" or a
    /// known name such as "Red" are accepted. All four strings are parsed before the document is
    /// touched, so a string FromHtml rejects makes the call fail with the text unchanged. Changed
    /// quantities are coloured first, then zero quantities, then new components.
    /// </summary>
    public static void MarkTextForChangedConfiguration(ServerTextControl tx, string firstRevisionColorName, string secondRevisionColorName, string thirdRevisionColorName, string fourthRevisionColorName)
    {
        Color firstRevisionColor = ColorTranslator.FromHtml(firstRevisionColorName);
        Color secondRevisionColor = ColorTranslator.FromHtml(secondRevisionColorName);
        Color thirdRevisionColor = ColorTranslator.FromHtml(thirdRevisionColorName);
        Color foursRevisionColor = ColorTranslator.FromHtml(fourthRevisionColorName);
        SetChangedQuantityColor(tx, firstRevisionColor, secondRevisionColor, thirdRevisionColor, foursRevisionColor);
        SetQuantityNullColor(tx, firstRevisionColor,secondRevisionColor, thirdRevisionColor, foursRevisionColor);
        SetNewComponentColor(tx, firstRevisionColor, secondRevisionColor, thirdRevisionColor, foursRevisionColor);
    }

    /// <summary>
    /// Colours the rows of each new-component marker with the colour of its revision: marker 1 gets
    /// the first colour, and so on up to marker 4 with the fourth.
    /// </summary>
    private static void SetNewComponentColor(ServerTextControl tx, Color firstRevisionColor, Color secondRevisionColor, Color thirdRevisionColor, Color foursRevisionColor)
    {
        SetRowColor(tx, FirstNewComponent, firstRevisionColor);
        SetRowColor(tx, SecondNewComponent, secondRevisionColor);
        SetRowColor(tx, ThirdNewComponent, thirdRevisionColor);
        SetRowColor(tx, FoursNewComponent, foursRevisionColor);
    }

    /// <summary>
    /// For each hit the 7-character marker is deleted first; then, if it was in a table, the row it
    /// sat in is selected and coloured. A marker outside a table is still deleted but nothing is
    /// coloured. The next search starts one past the old position.
    /// </summary>
    private static void SetRowColor(ServerTextControl tx, string comonentMarker, Color firstRevisionColor)
    {
        var start = 0;
        while (tx.Find(comonentMarker, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(comonentMarker, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text 
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, firstRevisionColor);
            }
        }
    }

    /// <summary>
    /// Colours the row the caller selected. If the row text has no target-field delimiters, the
    /// whole row gets the colour. If it has them, the text after |° is selected. When that text is
    /// invisible, because its fore colour equals its back colour, white, or the cell's back colour,
    /// the whole row is coloured and the field gets its old colour back so it stays hidden.
    /// Otherwise only the field range is coloured. Callers such as SetQuantityNullColor then act on
    /// the selection left behind.
    /// </summary>
    private static void SetRevisionColor(ServerTextControl tx, Color firstRevisionColor)
    {
        // Only the first |° and the first °| in the row text are used.
        if (tx.Selection.Text.Contains(Targetfieldstart) && tx.Selection.Text.Contains(Targetfieldend))
        {
            var selection = tx.Selection.Text;
            var indexOfStart = selection.IndexOf(Targetfieldstart);
            var indexOfFin = selection.IndexOf(Targetfieldend);
            //save current cursor ps
            var currentPs = tx.Selection.Start;
            var currentLength = tx.Selection.Length;
            tx.Selection.Length = 0;
            tx.Selection.Start = currentPs + indexOfStart + Targetfieldstart.Length;
            tx.Selection.Length = indexOfFin - indexOfStart - Targetfieldstart.Length - Targetfieldend.Length;
            // Cell under the cursor, which now sits inside the target field; its back colour is
            // one of the three invisibility tests.
            var tableCellFormat = tx.Tables?.GetItem().Cells?.GetItem();
            if ((tx.Selection.ForeColor.A == tx.Selection.TextBackColor.A &&
                  tx.Selection.ForeColor.B == tx.Selection.TextBackColor.B &&
                  tx.Selection.ForeColor.G == tx.Selection.TextBackColor.G &&
                  tx.Selection.ForeColor.R == tx.Selection.TextBackColor.R) || (
                     tx.Selection.ForeColor.A == Color.White.A && tx.Selection.ForeColor.B == Color.White.B &&
                     tx.Selection.ForeColor.G == Color.White.G && tx.Selection.ForeColor.R == Color.White.R) || (
                     tableCellFormat != null && tx.Selection.ForeColor.A == tableCellFormat.CellFormat.BackColor.A &&
                     tx.Selection.ForeColor.B == tableCellFormat.CellFormat.BackColor.B &&
                     tx.Selection.ForeColor.G == tableCellFormat.CellFormat.BackColor.G &&
                     tx.Selection.ForeColor.R == tableCellFormat.CellFormat.BackColor.R))
            {
                // The field's current colour is kept, the whole row is recoloured, and then the
                // range from just after |° up to °| is set back. Example: with |° at offset 2 and
                // °| at offset 7 of the row text, that range starts 4 characters into the row and
                // is 3 characters long.
                var cellForeColor = tx.Selection.ForeColor;
                tx.Selection.Start = currentPs;
                tx.Selection.Length = currentLength;
                tx.Selection.ForeColor = firstRevisionColor;
                tx.Selection.Length = 0;
                tx.Selection.Start = currentPs + indexOfStart + Targetfieldstart.Length;
                tx.Selection.Length = indexOfFin - (indexOfStart + Targetfieldstart.Length);
                tx.Selection.ForeColor = cellForeColor;
            }
            else
            {
                // The field text is visible, so only the selected field range is coloured and the
                // rest of the row keeps its colour.
                tx.Selection.ForeColor = firstRevisionColor;
            }
        }
        else
        {
            // The row has no target field, so the whole row takes the revision colour.
            tx.Selection.ForeColor = firstRevisionColor;
        }
    }

    /// <summary>
    /// Handles the four zero-quantity markers in turn, each with its own revision colour, in the
    /// same way as SetRowColor. It also strikes out whatever SetRevisionColor leaves selected: the
    /// whole row when there is no target field, otherwise the field range.
    /// </summary>
    private static void SetQuantityNullColor(ServerTextControl tx, Color firstRevisionColor, Color secondRevisionColor, Color thirdRevisionColor, Color foursRevisionColor)
    {
        // start is reset before each marker kind so that every search covers the whole document
        // again.
        var start = 0;
        while (tx.Find(FirstQuantityNull, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(FirstQuantityNull, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text 
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, firstRevisionColor);
                // Strikeout is applied to the same selection that was just coloured.
                tx.Selection.Strikeout = true;
            }
        }

        // Reset so the second marker kind is also searched from the document start.
        start = 0;
        while (tx.Find(SecondQuantityNull, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(SecondQuantityNull, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, secondRevisionColor);
                tx.Selection.Strikeout = true;
            }
        }
        
        start = 0;
        while (tx.Find(ThirdQuantityNull, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(ThirdQuantityNull, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, thirdRevisionColor);
                tx.Selection.Strikeout = true;
            }
        }
        
        start = 0;
        while (tx.Find(FoursQuantityNull, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(FoursQuantityNull, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, foursRevisionColor);
                tx.Selection.Strikeout = true;
            }
        }
    }
    /// <summary>
    /// Same pattern as SetQuantityNullColor for the four changed-quantity markers, without the
    /// strikeout.
    /// </summary>
    private static void SetChangedQuantityColor(ServerTextControl tx, Color firstRevisionColor, Color secondRevisionColor, Color thirdRevisionColor, Color foursRevisionColor)
    {
        var start = 0;
        while (tx.Find(FirstChangedQuantity, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(FirstChangedQuantity, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text 
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, firstRevisionColor);
            }
        }
        
        start = 0;
        while (tx.Find(SecondChangedQuantity, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(SecondChangedQuantity, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, secondRevisionColor);
            }
        }
        
        start = 0;
        while (tx.Find(ThirdChangedQuantity, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(ThirdChangedQuantity, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, thirdRevisionColor);
            }
        }
        
        start = 0;
        while (tx.Find(FoursChangedQuantity, start, FindOptions.MatchCase) != -1)
        {
            start = tx.Find(FoursChangedQuantity, start, FindOptions.MatchCase);
            tx.Selection.Start = start;
            tx.Selection.Length = 7;
            tx.Clear();
            start++;
            var t = tx.Tables.GetItem();
            //if cell is in table get response text
            if (t != null)
            {
                var r = tx.Tables.GetItem().Rows.GetItem();
                r.Select();
                SetRevisionColor(tx, foursRevisionColor);
            }
        }
    }
    #endregion
    #endregion

    #region Allgemeine Hilfsfunktionen

    /// <summary>
    /// Returns true when any character is above 255, outside the Latin-1 range; null or empty input
    /// gives false.
    /// </summary>
    public static bool ContainsUnicodeCharacter(string input)
    {
        return !string.IsNullOrEmpty(input) && input.Any(c => c > 255);
    }

    public static string UniCodeToPlain(string wstrTmp, bool bFromLT = false)
    {
        var plainText = string.Empty;
        for (var i = 0; i < wstrTmp.Length; i++)
        {
            if (!bFromLT && wstrTmp[i].ToInt32() > 255)
            {
                plainText = plainText + "{\\uc2\\u" + (int)wstrTmp[i] + "\\'c6\\'bd}";
            }
            else if (wstrTmp[i] == 169 || wstrTmp[i] == 174)
            {
                // ToString("X") gives uppercase hex without padding, so 169 becomes A9 and 174
                // becomes AE.
                plainText = plainText + "\\up4\\loch\\hich\\'" + ((byte)wstrTmp[i]).ToString("X") + "\\up0 ";

            }
            else
            {
                plainText = plainText + wstrTmp[i];
            }
        }

        return plainText;
    }

    /// <summary>
    /// Walks the pages with an enumerator and deletes pages of at most 20 characters that hold no
    /// image and only whitespace. Depending on what follows, a page is removed by deleting one
    /// character, by clearing its range, or by clearing its range together with the break before
    /// it. In that last case the headers and footers of the affected section are saved first and
    /// restored afterwards. Paths that change the text without calling MoveNext look at the same
    /// page again, and progress messages go to the client.
    /// </summary>
    public static void RemoveEmptyPages(IClientCommunicationService client, ServerTextControl tx)
    {
        var pageCount = tx.Pages;
        DocumentShowMessages.DocGenMessageUserGenerate(client, $"Begin: Remove empty pages from {pageCount} pages");
        // Page holding the last text position. It is fetched again after a page is kept for being
        // long or having an image.
        var endPage = tx.GetPages().GetItem(tx.Text.Length);
        var enumerator = tx.GetPages().GetEnumerator();
        enumerator.MoveNext();
        var curPage = (Page)enumerator.Current;
        // Snapshot of the images, whose positions are compared with each page's range from start
        // to start + length - 1.
        var images = tx.Images?.ToList<Image>();
        while (curPage.Number < endPage.Number)
        {
            curPage = (Page)enumerator.Current;
            var imageAtPage = images?.FirstOrDefault(x =>
                x.TextPosition >= curPage.Start && x.TextPosition <= curPage.Start + curPage.Length - 1);
            // A page longer than 20 characters or containing an image stays.
            if (curPage.Length > 20 || imageAtPage != null)
            {
                enumerator.MoveNext();
                endPage = tx.GetPages().GetItem(tx.Text.Length);
                continue;
            }
            // Start - 1 maps the page start onto the selection's scale; if the control cannot
            // select the full page length, the page is skipped.
            tx.Select(curPage.Start - 1, curPage.Length);
            if (tx.Selection.Length != curPage.Length)
            {
                enumerator.MoveNext();
                continue;
            }
            // Any visible text keeps the page.
            if (tx.Selection.Text.Trim() != Environment.NewLine && tx.Selection.Text.Trim() != string.Empty && curPage.Length != 0)
            {
                enumerator.MoveNext();
                continue;
            }
            // Character just after the page's last character, which decides how the page is
            // removed.
            var currentChar = tx.TextChars[curPage.Start - 1 + curPage.Length];
            // Direct deletion is used when the page is not followed by a newline, starts at
            // position 1 or earlier, or has zero length. The header and footer handling below is
            // reached only for a later page that is followed by a newline.
            if ((currentChar != null && currentChar.Char != '\n') || curPage.Start <= 1 || curPage.Length == 0)
            {
                if (curPage.Length == 0)
                {
                    // A zero-length page is removed by deleting the character before its start; if
                    // there is no such character, the whole loop ends.
                    currentChar = tx.TextChars?[curPage.Start - 1];
                    if (currentChar == null)
                    {
                        enumerator.MoveNext();
                        break;
                    }
                    DocumentShowMessages.DocGenMessageUserGenerate(client, $"Remove page {curPage.Number}");
                    tx.TextChars?.Remove(currentChar);
                    // The enumerator moves forward here, so the same empty page does not remove
                    // another character.
                    enumerator.MoveNext();
                    continue;
                }
                DocumentShowMessages.DocGenMessageUserGenerate(client, $"Remove page {curPage.Number}");
                // The page's own range is cleared; MoveNext is not called, so the next pass checks
                // this page position again.
                tx.Select(curPage.Start - 1, curPage.Length);
                tx.Clear();
                continue;
            }

            // Two before the page start, one character earlier than the usual Start - 1, so the
            // break ending the previous page is cleared together with the page.
            var curStartPosition = curPage.Start - 2;
            Section currentSection = null;
            byte[] savedFirstPageHeader = null;
            byte[] savedFooter = null;
            byte[] savedHeader = null;
            byte[] savedFirstPageFooter = null;
            // Picks the section whose headers and footers are saved. In sections after the first,
            // the first page of a section uses index Section - 1 and other pages use index
            // Section; in section 1 only page 2 gets a section. Example: page 5 as the first page
            // of section 3 uses Sections[2].
            if (curPage.Section >= 1)
            {
                if (curPage.Section > 1)
                {
                    currentSection = curPage.NumberInSection == 1
                        ? tx.Sections[curPage.Section - 1]
                        : tx.Sections[curPage.Section];
                }
                else if (curPage.Number == 2)
                {
                    currentSection = tx.Sections[curPage.Section];
                }

                if (currentSection != null)
                {
                    // Each part's content is saved into the buffer named after it; the restore
                    // below loads it back into the same part.
                    currentSection.HeadersAndFooters.GetItem(HeaderFooterType.Header)?.Selection.Save(out savedHeader, BinaryStreamType.InternalUnicodeFormat);
                    currentSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader)?.Selection.Save(out savedFirstPageHeader, BinaryStreamType.InternalUnicodeFormat);
                    currentSection.HeadersAndFooters.GetItem(HeaderFooterType.Footer)?.Selection.Save(out savedFooter, BinaryStreamType.InternalUnicodeFormat);
                    currentSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter)?.Selection.Save(out savedFirstPageFooter, BinaryStreamType.InternalUnicodeFormat);
                }
            }

            var foundPage = false;
            tx.Select(curStartPosition, curPage.Length);
            if (tx.Selection.Start == curPage.Start - 2 && tx.Selection.Length == curPage.Length)
            {
                DocumentShowMessages.DocGenMessageUserGenerate(client, $"Remove page {curPage.Number}");
                // Comparing the text-character count before and after Clear shows whether anything
                // was deleted. Only then are headers and footers restored; otherwise the walk
                // moves on.
                var c = tx.TextChars.Count;
                tx.Clear();
                if (c != tx.TextChars.Count)
                    foundPage = true;
                else
                    enumerator.MoveNext();
            }
            else
            {
                enumerator.MoveNext();
            }
            // The section is chosen again with the same rule after the deletion, and only parts
            // that exist now and were saved before are restored.
            if (foundPage && curPage.Section >= 1)
            {
                if (curPage.Section > 1)
                {
                    if (curPage.NumberInSection == 1)
                    {
                        currentSection = tx.Sections[curPage.Section - 1];
                    }
                    else
                    {
                        currentSection = tx.Sections[curPage.Section];
                    }
                }
                else if (curPage.Number == 2)
                {
                    currentSection = tx.Sections[curPage.Section];
                }

                if (currentSection != null)
                {
                    var header = currentSection.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                    if (header != null && savedHeader != null)
                    {
                        // The header's font size is set to 240, then the header is dropped and
                        // added again empty, and the saved content is loaded into the new header.
                        // The first-page header below gets the same remove-and-add.
                        header.Selection.FontSize = 240;
                        currentSection.HeadersAndFooters.Remove(HeaderFooterType.Header);
                        currentSection.HeadersAndFooters.Add(HeaderFooterType.Header);
                        header = currentSection.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                        header.Selection.Load(savedHeader,
                            BinaryStreamType.InternalUnicodeFormat);
                    }

                    if (currentSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader) != null &&
                        savedFirstPageHeader != null)
                    {
                        currentSection.HeadersAndFooters.Remove(HeaderFooterType.FirstPageHeader);
                        currentSection.HeadersAndFooters.Add(HeaderFooterType.FirstPageHeader);
                        currentSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader).Selection.Load(
                            savedFirstPageHeader, BinaryStreamType.InternalUnicodeFormat);
                    }

                    var footer = currentSection.HeadersAndFooters.GetItem(HeaderFooterType.Footer);
                    if (footer != null && savedFooter != null)
                    {
                        // Footers are not re-added. Each is activated, stripped by a clearing
                        // helper, emptied character by character from the end, deactivated, and
                        // loaded with the saved content. The plain footer uses
                        // ClearPreviousAfterFirstHeader, the first-page footer
                        // ClearPreviousAfterFirstFooter.
                        footer.Activate();
                        ClearPreviousAfterFirstHeader(footer);
                        var ls = footer.TextChars.ToList<TextChar>();
                        // Deleting from the end keeps earlier characters at the positions recorded
                        // in the list.
                        for (var r = ls.Count - 1; r >= 0; r--)
                        {
                            var textChar = ls[r];
                            if (textChar != null)
                                footer.TextChars.Remove(textChar);
                        }

                        footer.Selection.Start = 0;
                        footer.Deactivate();
                        footer.Selection.Load(savedFooter, BinaryStreamType.InternalUnicodeFormat);
                    }

                    var firstPageFooter = currentSection.HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter);
                    if (firstPageFooter != null && savedFirstPageFooter != null)
                    {
                        firstPageFooter.Activate();
                        ClearPreviousAfterFirstFooter(firstPageFooter);
                        var ls = firstPageFooter.TextChars.ToList<TextChar>();
                        for (var r = ls.Count - 1; r >= 0; r--)
                        {
                            var textChar = ls[r];
                            if (textChar != null)
                                firstPageFooter.TextChars.Remove(textChar);
                        }

                        firstPageFooter.Selection.Start = 0;
                        firstPageFooter.Deactivate();
                        firstPageFooter.Selection.Load(savedFirstPageFooter, BinaryStreamType.InternalUnicodeFormat);
                    }
                }
            }
        }
        DocumentShowMessages.DocGenMessageUserGenerate(client, $"End: Remove empty pages from {pageCount} pages");
    }

    /// <summary>
    /// Empties a header or footer part: text fields of every type except DropDown, then application
    /// fields, images taken from a copied list, tables, and finally the selected text.
    /// </summary>
    private static void ClearPreviousAfterFirstFooter(HeaderFooter previousAfterFirstFooter)
    {
        // All ^ DropDown clears the DropDown bit and leaves every other field type.
        previousAfterFirstFooter.GetTextFields(TextFieldType.All ^ TextFieldType.DropDown).Clear(false);
        previousAfterFirstFooter.ApplicationFields.Clear(false);
        foreach (FrameBase image in previousAfterFirstFooter.Images.ToList<Image>())
        {
            Image tmpImage = (Image)image;
            previousAfterFirstFooter.Images.Remove(tmpImage);
        }
        // Tables are renumbered from 1025 upwards, starting with the last table, so each one can
        // be removed through the ID just assigned to it.
        var tableID = 1024;
        foreach (var table in Enumerable.Reverse(previousAfterFirstFooter.Tables.ToList<Table>()))
        {
            tableID++;
            table.ID = tableID;
            table.Select();
            previousAfterFirstFooter.Tables.Remove(table.ID);
        }

        previousAfterFirstFooter.Selection.Text = string.Empty;
    }

    /// <summary>
    /// Same as ClearPreviousAfterFirstFooter, except that TextFields.Clear is called without
    /// excluding any field type.
    /// </summary>
    private static void ClearPreviousAfterFirstHeader(HeaderFooter previousAfterFirstHeader)
    {
        previousAfterFirstHeader.TextFields.Clear(false);
        previousAfterFirstHeader.ApplicationFields.Clear(false);
        foreach (FrameBase image in previousAfterFirstHeader.Images.ToList<Image>())
        {
            Image tmpImage = (Image)image;
            previousAfterFirstHeader.Images.Remove(tmpImage);
        }
        var tableID = 1024;
        foreach (var table in Enumerable.Reverse(previousAfterFirstHeader.Tables.ToList<Table>()))
        {
            tableID++;
            table.ID = tableID;
            table.Select();
            previousAfterFirstHeader.Tables.Remove(table.ID);
        }

        previousAfterFirstHeader.Selection.Text = string.Empty;
    }

    /// <summary>
    /// Removes the content between pairs of crunch-field markers when it is empty or whitespace,
    /// then deletes every marker field. A field counts as a marker when its text starts with
    /// crunchfieldstart or crunchfieldend. A start field records its position and resets end; an
    /// end field sets end to one before its own start. Once both are known, the range between them
    /// is cleared if blank and the surrounding paragraph is tidied. start is kept after a pair, so
    /// a later end field pairs with the same start.
    /// </summary>
    public static void DeleteCrunchFieldSections(ServerTextControl tx, TextFieldCollection textFieldCollection, char crunchfieldstart, char crunchfieldend)
    {
        var toDelete = new Dictionary<string, TextField>();
        var start = -1;
        var end = -1;
        var count = 0;

        if (textFieldCollection != null)
        {
            foreach (TextField textField in textFieldCollection)
            {
                if (textField is { Text: not "" } &&
                    (textField.Text[0] == crunchfieldstart || textField.Text[0] == crunchfieldend))
                {
                    count++;
                    // The running count makes every key unique, so fields that share a name are
                    // all collected.
                    toDelete.Add($"{textField.Name}_{count}", textField);
                    // Fields are unlocked so their text can be removed. Editable is switched off
                    // again at the end of each pass, while Deleteable stays on for the final
                    // removal.
                    textField.Editable = true;
                    textField.Deleteable = true;
                    if (textField.Text[0] == crunchfieldstart)
                    {
                        start = textField.Start;
                        end = -1;
                    }

                    if (textField.Text[0] == crunchfieldend)
                        end = textField.Start - 1;
                    if (start != -1 && end != -1)
                    {
                        tx.Selection.Start = start;
                        // Example: a start field at 50 and an end field at 60 give end 59 and a
                        // 9-character selection.
                        tx.Selection.Length = end - start;
                        if (tx.Selection.Length == 0)
                        {
                            // After the selection is set, the input position gives the paragraph
                            // to inspect.
                            var pos = tx.InputPosition.TextPosition;
                            var par = tx.Paragraphs.GetItem(pos);
                            if (par != null)
                            {
                                // When the paragraph holds nothing but markers, newlines and
                                // blanks, its '\n' and space characters are removed from the end
                                // backwards so earlier indexes stay valid.
                                if (par.Text.Replace(crunchfieldstart.ToString(), string.Empty).Replace(crunchfieldend.ToString(), string.Empty).Replace(Environment.NewLine, string.Empty).Trim() == string.Empty)
                                    for (var i = par.Start + par.Length - 1; i >= par.Start; i--)
                                    {
                                        var deltext = tx.TextChars[i];
                                        if (deltext != null)
                                            if (deltext.Char == '\n' || deltext.Char == ' ')
                                                tx.TextChars.Remove(deltext);
                                    }
                            }
                            else
                            {
                                var deltext = tx.TextChars[pos + 1];
                                if (deltext != null && deltext.Char == crunchfieldend)
                                    deltext = tx.TextChars[pos + 1];
                                // Otherwise only a newline directly after the cursor is removed.
                                if (deltext != null && deltext.Char == '\n')
                                    tx.TextChars.Remove(deltext);
                            }
                        }
                        else if (tx.Selection.Text.Trim() == "" || tx.Selection.Text.Trim() == Environment.NewLine)
                        {
                            tx.Selection.Text = "";
                            var pos = tx.InputPosition.TextPosition;
                            var par = tx.Paragraphs.GetItem(pos);
                            if (par != null)
                            {
                                if (par.Text.Replace(crunchfieldstart.ToString(), string.Empty)
                                        .Replace(crunchfieldend.ToString(), string.Empty)
                                        .Replace(Environment.NewLine, string.Empty).Trim() == string.Empty)
                                    for (var i = par.Start + par.Length - 1; i >= par.Start; i--)
                                    {
                                        var deltext = tx.TextChars[i];
                                        if (deltext != null)
                                            if (deltext.Char == '\n' || deltext.Char == ' ')
                                                tx.TextChars.Remove(deltext);
                                    }
                            }
                            else
                            {
                                var deltext = tx.TextChars[pos + 1];
                                if (deltext != null && deltext.Char == crunchfieldend)
                                    deltext = tx.TextChars[pos + 1];
                                if (deltext != null && deltext.Char == '\n')
                                    tx.TextChars.Remove(deltext);
                            }
                        }
                    }

                    textField.Editable = false;
                }
            }
        }

        // Fields are removed after the enumeration, since removing them inside the foreach would
        // change the collection being walked. When textFieldCollection is null nothing was
        // collected, so this loop does nothing.
        foreach (var pair in toDelete)
        {
            var field = pair.Value;
            textFieldCollection.Remove(field);
        }
    }

    /// <summary>
    /// Rewrites text for insertion into RTF. © and ® become superscripted hex escapes, and each
    /// \r\n becomes {\line}. Null or empty input is returned unchanged. Example: "A©B" becomes
    /// "A\super\'a9\nosupersub B".
    /// </summary>
    public static string FixRTFIncompatibleCharacters(string input)
    {
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }
        //adds a super sup cut off
        if (input.Contains('©'))
        {
            var indexOf = input.IndexOf('©');
            while (indexOf > -1)
            {
                // The inserted escape is 22 characters long, so the next search starts right after
                // it and cannot hit the same character again. If the string ends at or before that
                // point, no further search is made.
                input = string.Concat(input.AsSpan(0, indexOf), "\\super\\'a9\\nosupersub ", input.AsSpan(indexOf + 1));
                //Note: the 22 could be changed to reflect the number of chars in the example above
                if (input.Length > indexOf + 22)
                {
                    indexOf = input.IndexOf('©', indexOf + 22);
                }
                else
                {
                    indexOf = -1;
                }
            }
        }
        if (input.Contains('®'))
        {
            var indexOf = input.IndexOf('®');
            while (indexOf > -1)
            {
                input = string.Concat(input.AsSpan(0, indexOf), "\\super\\'ae\\nosupersub ", input.AsSpan(indexOf + 1));
                //Note: the 22 could be changed to reflect the number of chars in the example above
                if (input.Length > indexOf + 22)
                {
                    indexOf = input.IndexOf('®', indexOf + 22);
                }
                else
                {
                    indexOf = -1;
                }
            }
        }
        //new line handling
        if (input.Contains("\r\n"))
        {
            // Only the \r\n pair is replaced; a lone \r or \n stays as it is.
            input = input.Replace("\r\n", "{\\line}");
        }
        return input;
    }

    /// <summary>
    /// Whole numbers are formatted without decimals and others with exactly two, using the current
    /// culture. Example: 3 gives "3", 2.5 gives "2.50" (or "2,50" in a culture with a comma
    /// separator), and 1.234 gives "1.23". Null gives an empty string.
    /// </summary>
    public static string FormattedQuantity( double? quantity)
    {
        if (!quantity.HasValue) return string.Empty;
        var formatedQuantityTemplate = @"0";
        // The decimal check uses the invariant form, whose separator is always ".", so it does not
        // depend on the current culture.
        if (quantity.Value.ToString(CultureInfo.InvariantCulture)
            .Contains(CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
            formatedQuantityTemplate += @".00";
        return quantity.Value.ToString(formatedQuantityTemplate);
    }

    /// <summary>
    /// Splits the condition on "|" and takes the last item containing "QUERY[". It cuts off that
    /// item's first six characters and its last character, so the item must start with QUERY[ and
    /// end with ]. A ".VALUE[" part inside is shortened to the text after its comma, and the result
    /// is parsed by SolveGlobalAttributeQueryCondition. Null or empty input returns null; input
    /// without a QUERY item gives an empty list.
    /// </summary>
    public static List<string> QueryConditionsToList(string queryCondition)
    {
        string searchField = string.Empty;
        var arrCon =
            (string[])null;

        if (!(string.IsNullOrEmpty(queryCondition)))

            arrCon = queryCondition.Split(
                "|");

        if (arrCon == null) return null;

        foreach (string item in arrCon)
        {
            if (item.Contains("QUERY["))
            {
                searchField = item.Substring(6, item.Length - 7);
                if (searchField.Contains(".VALUE["))
                {
                    // Example: "A.VALUE[x,y]" becomes "A.VALUE" plus "y" plus the empty rest,
                    // giving "A.VALUEy". The opening bracket, the part before the comma and the
                    // closing bracket are dropped.
                    int i = searchField.IndexOf(".VALUE[") + 6;
                    int n = searchField.IndexOf("]", i);

                    var indexPart = searchField.IndexOf(",", i);
                    searchField = searchField.Substring(0, i).Trim() +
                                  searchField.Substring(indexPart + 1, n - indexPart - 1).Trim() +
                                  searchField.Substring(n + 1).Trim();
                }
            }
        }

        return SolveGlobalAttributeQueryCondition(searchField);
    }

    /// <summary>
    /// Parses "attribute operator value;externId" into a four-item list of attribute, operator,
    /// value and external ID, in that order. Without a ';' all four items are empty strings, and an
    /// empty input gives an empty list. Example: "LENGTH&gt;=5;X1" gives "LENGTH", "&gt;=", "5",
    /// "X1", and "COLOR=RED;7" gives "COLOR", "=", "RED", "7".
    /// </summary>
    public static List<string> SolveGlobalAttributeQueryCondition(string queryString)
    {
        var scAttrib = string.Empty;
        var sCondition = string.Empty;
        var attributeValue = string.Empty;
        var docSourceSolveFilter = new List<string>();
        var externID = string.Empty;
        if (string.IsNullOrEmpty(queryString)) return docSourceSolveFilter;

        var attribute = string.Empty;
        if (queryString.Contains(';'))
        {
            externID = queryString.Substring(queryString.IndexOf(';') + 1);
            attribute = queryString.Substring(0, queryString.IndexOf(';'));
        }

        // The attribute name is every character before the first character EqualsAny matches among
        // <, >, =, ; and ¦. A string without one becomes the name in full, and the condition and
        // value stay empty.
        var workChar = 0;
        if (!string.IsNullOrEmpty(attribute))
            do
            {
                scAttrib += attribute[workChar];
                workChar = workChar + 1;
                if (workChar >= attribute.Length) break;
            } while (!attribute[workChar].ToString().EqualsAny(new object[] { "<", ">", "=", ";", "¦" }));

        if (workChar < attribute.Length &&
            attribute[workChar].ToString().EqualsAny(new object[] { "<", ">", "=", ";", "¦" }))
        {
            sCondition = attribute[workChar].ToString();
            workChar = workChar + 1;

            // For two-character operators the later checks win: <> over >=, >= over <=, and <=
            // over the ¦ forms. The value then starts right after the operator. A lone > or < with
            // no two-character form keeps the one-character operator.
            if (attribute.Contains("¦+") || attribute.Contains("¦-") || attribute.Contains("<=") ||
                attribute.Contains(">"))
            {
                if (attribute.IndexOf("¦+") > -1)
                    sCondition = attribute.Substring(attribute.IndexOf("¦+"), 2);
                if (attribute.IndexOf("¦-") > -1)
                    sCondition = attribute.Substring(attribute.IndexOf("¦-"), 2);
                if (attribute.IndexOf("<=") > -1)
                    sCondition = attribute.Substring(attribute.IndexOf("<="), 2);
                if (attribute.IndexOf(">=") > -1)
                    sCondition = attribute.Substring(attribute.IndexOf(">="), 2);
                if (attribute.IndexOf("<>") > -1)
                    sCondition = attribute.Substring(attribute.IndexOf("<>"), 2);
                if (attribute.IndexOf("¦+") > -1)
                    workChar = attribute.IndexOf("¦+") + 2;
                if (attribute.IndexOf("¦-") > -1)
                    workChar = attribute.IndexOf("¦-") + 2;
                if (attribute.IndexOf(">=") > -1)
                    workChar = attribute.IndexOf(">=") + 2;
                if (attribute.IndexOf("<=") > -1)
                    workChar = attribute.IndexOf("<=") + 2;
                if (attribute.IndexOf("<>") > -1)
                    workChar = attribute.IndexOf("<>") + 2;
            }
            else if (attribute.Length > workChar)
            {
                if (attribute[workChar].ToString().EqualsAny(new object[] { "<", ">", "¦", "¦" }))
                {
                    if (attribute[workChar].ToString().EqualsAny(new object[] { "=", ">", "+", "-" }))
                    {
                        sCondition += attribute[workChar];
                        workChar = workChar + 1;
                    }
                }
            }

            // The value runs from workChar to the end of the attribute part; that part holds no
            // ';' because it was cut at the first one.
            do
            {
                if (attribute.Length > workChar)
                {
                    attributeValue += attribute[workChar];
                    workChar = workChar + 1;
                }

                if (workChar >= attribute.Length) break;
            } while (attribute[workChar].ToString() != ";");
        }

        docSourceSolveFilter.Add(scAttrib);
        docSourceSolveFilter.Add(sCondition);
        docSourceSolveFilter.Add(attributeValue);
        docSourceSolveFilter.Add(externID);

        return docSourceSolveFilter;
    }

    /// <summary>
    /// Adds the attribute's data type to the field name. The attribute name comes from the dotted
    /// query text: the first part of a two-part name, or the second part of a three-part name
    /// without DOWN or a four-part name with DOWN. The first global attribute whose key contains
    /// "|" plus that name supplies DatType. Every \r in the name becomes "|", and the DATTYP entry
    /// goes before "|SUPPRESS=" when present, otherwise at the end. Example: "X|SUPPRESS=1" with
    /// type NUM becomes "X|DATTYP=NUM|SUPPRESS=1".
    /// </summary>
    public static TextField AddDatTypInQueryCondition(TextField textField, IDictionary<string, AttributeInfo> docGlobalAttributeFields)
    {
        // The field text is used when the name is empty or has no QUERY item, since the list is
        // then null or empty.
        var queryText = QueryConditionsToList(textField.Name)?.FirstOrDefault() ?? textField.Text;
        var qt = queryText.Split('.');
        var attribute = string.Empty;
        if (qt != null && qt.Length > 0)
        {
            switch (qt.Length)
            {
                case 2:
                    attribute = qt[0];
                    break;
                case 3 when string.IsNullOrEmpty(qt.FirstOrDefault(item => item.Equals("DOWN"))):
                    attribute = qt[1];
                    break;
                case 4:
                {
                    if (!string.IsNullOrEmpty(qt.FirstOrDefault(item => item.Equals("DOWN"))))
                    {
                        attribute = qt[1];
                    }

                    break;
                }
            }
        }

        // With no match the pair's Value is null and nothing is added, but the \r replacement
        // below still happens.
        var attributeInfo = docGlobalAttributeFields.FirstOrDefault(x => x.Key.Contains("|" + attribute)).Value;
        var newDatTyp = string.Empty;
        if (attributeInfo != null)
        {
            newDatTyp = $"|DATTYP={attributeInfo.DatType}";
        }
        textField.Name = textField.Name.Replace("\r", "|");
        var index = textField.Name.IndexOf("|SUPPRESS=");
        if (index != -1)
        {
            textField.Name = textField.Name.Substring(0, index) + newDatTyp + textField.Name.Substring(index);
        }
        else
        {
            textField.Name += newDatTyp;
        }

        return textField;
    }

    /// <summary>
    /// Looks at the cell's last character, two before Start + Length on the selection's scale, and
    /// deletes it only when its text equals Environment.NewLine; otherwise the cell is left
    /// unchanged. The selection is collapsed onto that position before Clear.
    /// </summary>
    public static void DeleteLastNewLineInTableCell(TableCell tableCell, ServerTextControl tx)
    {
        tx.Selection.Start = tableCell.Start + tableCell.Length - 2;
        tx.Selection.Length = 1;
        if (tx.Selection.Text != Environment.NewLine) return;
        tx.Selection.Length = 0;
        tx.Clear();
    }

    #region FillApplicationFieldSpecializedText

    /// <summary>
    /// Turns each marked description into an application field, working from the end of the
    /// document backwards. It finds the last end marker, then the nearest start marker before it,
    /// and cuts out the whole span including both markers. An ApplicationField holding the cut text
    /// is added at the cursor, with "DescriptionInformation" and a GUID as its properties. The
    /// search then continues before the handled pair and stops when either marker is no longer
    /// found.
    /// </summary>
    public static void SetDescriptionCanBeSpecializedTextField(ServerTextControl tx)
    {
        //get last index of specializedDescriptionend to start from reverse to prevent changinging textchar indexes
        var lastIndexDesEnd = tx.Find(SpecializedDescriptionend, tx.Text.Length, FindOptions.ReverseSearch);
        var indexDescriptionstart = tx.Find(SpecializedDescriptionstart, lastIndexDesEnd, FindOptions.ReverseSearch);
        while (indexDescriptionstart != -1 && lastIndexDesEnd != -1)
        {
            tx.Selection.Length = 0;
            tx.Selection.Start = indexDescriptionstart;
            // Adding 7, the end marker's length, makes the span include the end marker.
            tx.Selection.Length = lastIndexDesEnd - indexDescriptionstart + 7;
            var descriptionVal = tx.Selection.Text;
            tx.Selection.Text = string.Empty;
            if (descriptionVal.IndexOf(SpecializedDescriptionstart, StringComparison.Ordinal) != -1 &&
                descriptionVal.IndexOf(SpecializedDescriptionend, StringComparison.Ordinal) != -1)
            {
                var startpos = descriptionVal.IndexOf(SpecializedDescriptionstart, StringComparison.Ordinal) +
                               SpecializedDescriptionstart.Length;
                var length = descriptionVal.IndexOf(SpecializedDescriptionend, StringComparison.Ordinal) - startpos;
                // The text between the markers is split on "|" and its second part goes to ToGuid,
                // so at least two parts are needed. Example: "A|B" gives the parts A and B, and B
                // is converted.
                var indentNumber = descriptionVal.Substring(startpos, length).Split("|");

                // Check if all required values exist
                if (indentNumber != null)
                {
                    tx.Selection.Text = string.Empty;
                    var g = indentNumber[1].ToGuid();
                    var prop = new[] { "DescriptionInformation", g.ToString() };
                    // The field text is the whole cut span, markers included.
                    var tmpDesField = new ApplicationField(ApplicationFieldFormat.Text, descriptionVal, string.Empty, prop);
                    tx.ApplicationFields.Add(tmpDesField);
                    // Searching again from this pair's start finds only pairs earlier in the
                    // document.
                    lastIndexDesEnd = tx.Find(SpecializedDescriptionend, indexDescriptionstart, FindOptions.ReverseSearch);
                    indexDescriptionstart = tx.Find(SpecializedDescriptionstart, lastIndexDesEnd, FindOptions.ReverseSearch);
                }
            }
        }
    }

    #endregion

    #endregion
}
