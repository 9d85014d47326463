/*
 * Resets the text colour of document fields to black while leaving them locked: the field's range
 * is selected, the field is briefly made editable, recoloured, then set non-editable again. Fields
 * whose text contains TextPreserve keep their colour, and so do page-reference fields whose name
 * holds the link marker or PAGE_ in any case. Passing changeFieldColor false skips everything.
 */
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public static class DocumentSetTextFieldColor
    {
        private const string Targetpagestart = "<|*TP*>";
        private const string Targetpageend = "<*TP*|>";
        /// <summary>
        /// Only the ServerTextControl overload skips fields whose text starts with this
        /// non-breaking space.
        /// </summary>
        private const char RepetitionAreaMarker = '\x00A0';

        public static void SetTextFieldColor(ServerTextControl tx, TextField textField, bool changeFieldColor)
        {
            if (textField == null || changeFieldColor == false)
                return;

            if (textField.Text.Contains("TextPreserve") || textField.Name.Contains(Targetpagestart) || textField.Name.ToUpper().Contains("PAGE_")) return;
            if (textField.Text.StartsWith(RepetitionAreaMarker)) return;

            tx.Selection.Length = 0;
            // The selection starts one position before the field's Start so that it lines up with
            // the field's characters. If the selection cannot take the full length, the field is
            // left as it is.
            tx.Selection.Start = textField.Start - 1;
            tx.Selection.Length = textField.Length;
            if (tx.Selection.Length != textField.Length) return;

            // Reaching here means the selection length already equals the field length, so every
            // field that was not skipped above is recoloured.
            if ((tx.Selection.ForeColor != System.Drawing.Color.Black && tx.Selection.Start == textField.Start - 1) ||
                 tx.Selection.Length == textField.Length)
            {
                //Start ve Length yerini değiştirmeyinki, sonuç aynı olmasın!
                textField.Editable = true;
                // The field ends up non-editable, whatever its state was before.
                tx.Selection.ForeColor = System.Drawing.Color.Black;
                tx.Selection.Length = textField.Length;
                textField.Editable = false;
            }
        }

        /// <summary>
        /// Same steps for a field in a header or footer, using that part's own selection, but
        /// without the non-breaking-space check.
        /// </summary>
        public static void SetTextFieldColor(HeaderFooter headerFooter, TextField textField, bool changeFieldColor)
        {
            if (textField == null || changeFieldColor == false)
                return;

            if (textField.Text.Contains("TextPreserve") || textField.Name.Contains(Targetpagestart) || textField.Name.ToUpper().Contains("PAGE_")) return;

            headerFooter.Selection.Length = 0;
            headerFooter.Selection.Start = textField.Start - 1;
            headerFooter.Selection.Length = textField.Length;
            if (headerFooter.Selection.Length != textField.Length) return;

            if ((headerFooter.Selection.ForeColor == System.Drawing.Color.Black || headerFooter.Selection.Start != textField.Start - 1)
                && headerFooter.Selection.Length != textField.Length)
                return;

            //Start ve Length yerini değiştirmeyinki, sonuç aynı olmasın!
            textField.Editable = true;
            headerFooter.Selection.ForeColor = System.Drawing.Color.Black;
            headerFooter.Selection.Length = textField.Length;
            textField.Editable = false;
        }

        //sadece ApplicationField set etmek için
        public static void SetApplicationFieldColor(ServerTextControl tx, ApplicationField applicationField, bool changeFieldColor)
        {
            // For application fields the field is unlocked before the selection is made, and a
            // length mismatch causes no early return. Recolouring happens when either the start or
            // the length of the selection matches.
            if (applicationField != null && changeFieldColor == true && applicationField.Text.Contains("TextPreserve") == false &&
                applicationField.Name.Contains(Targetpagestart) == false && applicationField.Name.ToUpper().Contains("PAGE_") == false)
            {
                applicationField.Editable = true;
                tx.Selection.Length = 0;
                tx.Selection.Start = applicationField.Start - 1;
                tx.Selection.Length = applicationField.Length;

                if (tx.Selection.Start == applicationField.Start - 1
                    || tx.Selection.Length == applicationField.Length)
                {
                    tx.Selection.ForeColor = System.Drawing.Color.Black;
                    tx.Selection.Length = applicationField.Length;
                }
                applicationField.Editable = false;
            }
        }
    }
}
