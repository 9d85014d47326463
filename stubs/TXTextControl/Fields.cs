// Stand-in for TX Text Control: text fields, application (Word) fields and page number fields.
namespace TXTextControl
{
    public class TextField
    {
        internal readonly Span Span = new Span();
        internal TextPart Owner;
        private string text = "";

        public TextField() { }
        public TextField(string text) { this.text = text ?? ""; }

        public string Name { get; set; } = "";
        public int ID { get; set; }
        public bool Editable { get; set; } = true;
        public bool Deleteable { get; set; } = true;
        public int Start => Owner == null ? 0 : Span.Pos + 1;
        public int Length => Owner == null ? text.Length : Span.Len;

        public string Text
        {
            get => Owner == null ? text : Owner.Content.ToString(Span.Pos, Span.Len);
            set
            {
                value ??= "";
                if (Owner == null) { text = value; return; }
                int pos = Span.Pos;
                var deleteable = Deleteable;
                Deleteable = false;
                Owner.Replace(pos, Span.Len, value);
                Deleteable = deleteable;
                Span.Pos = pos;
                Span.Len = value.Length;
            }
        }

        internal TextField CopyTo(TextPart owner, int pos)
        {
            var copy = new TextField { Name = Name, ID = ID, Editable = Editable, Deleteable = Deleteable, Owner = owner };
            copy.Span.Pos = pos; copy.Span.Len = Span.Len;
            return copy;
        }
    }

    public class TextFieldCollection : IEnumerable<TextField>
    {
        private readonly TextPart part;
        private readonly TextFieldType? type;
        internal TextFieldCollection(TextPart part, TextFieldType? type) { this.part = part; this.type = type; }

        public int Count => part.FieldList.Count;

        // Inserts the field at the current input position with the text it was made with.
        public bool Add(TextField field)
        {
            if (field == null || field.Owner != null) return false;
            var text = field.Text;
            int pos = part.Selection.Start;
            part.Replace(pos, part.Selection.Length, "");
            part.Replace(pos, 0, text);
            field.Owner = part;
            field.Span.Pos = pos;
            field.Span.Len = text.Length;
            part.FieldList.Add(field);
            part.FieldList.Sort((a, b) => a.Span.Pos.CompareTo(b.Span.Pos));
            part.Selection.Start = pos + text.Length;
            return true;
        }

        public bool Remove(TextField field) => Remove(field, false);

        // keepText false removes the field's text too, true leaves it as plain text.
        public bool Remove(TextField field, bool keepText)
        {
            if (field == null || !part.FieldList.Remove(field)) return false;
            if (!keepText) part.Replace(field.Span.Pos, field.Span.Len, "");
            field.Owner = null;
            return true;
        }

        public void Clear(bool keepText)
        {
            foreach (var f in part.FieldList.ToList()) Remove(f, keepText);
        }

        public TextField GetItem() =>
            part.FieldList.FirstOrDefault(f => part.Selection.Start >= f.Span.Pos && part.Selection.Start <= f.Span.End);

        public TextField GetItem(int id) => part.FieldList.FirstOrDefault(f => f.ID == id);

        public IEnumerator<TextField> GetEnumerator() => part.FieldList.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ApplicationField
    {
        internal readonly Span Span = new Span();
        internal TextPart Owner;
        private string text = "";

        public ApplicationField(ApplicationFieldFormat format, string typeName, string text, string[] parameters)
        {
            Format = format; TypeName = typeName ?? ""; this.text = text ?? ""; Parameters = parameters ?? new string[0];
        }

        public ApplicationFieldFormat Format { get; }
        public string TypeName { get; }
        public string[] Parameters { get; set; }
        public string Name { get; set; } = "";
        public int ID { get; set; }
        public bool Editable { get; set; } = true;
        public bool Deleteable { get; set; } = true;
        public int Start => Owner == null ? 0 : Span.Pos + 1;
        public int Length => Owner == null ? text.Length : Span.Len;

        public string Text
        {
            get => Owner == null ? text : Owner.Content.ToString(Span.Pos, Span.Len);
            set
            {
                value ??= "";
                if (Owner == null) { text = value; return; }
                int pos = Span.Pos;
                Owner.Replace(pos, Span.Len, value);
                Span.Pos = pos;
                Span.Len = value.Length;
            }
        }

        internal ApplicationField CopyTo(TextPart owner, int pos)
        {
            var copy = new ApplicationField(Format, TypeName, "", Parameters) { Name = Name, ID = ID, Editable = Editable, Owner = owner };
            copy.Span.Pos = pos; copy.Span.Len = Span.Len;
            return copy;
        }
    }

    public class ApplicationFieldCollection : IEnumerable<ApplicationField>
    {
        private readonly TextPart part;
        internal ApplicationFieldCollection(TextPart part) { this.part = part; }

        public int Count => part.AppFieldList.Count;

        public bool Add(ApplicationField field)
        {
            if (field == null || field.Owner != null) return false;
            var text = field.Text;
            int pos = part.Selection.Start;
            part.Replace(pos, 0, text);
            field.Owner = part;
            field.Span.Pos = pos;
            field.Span.Len = text.Length;
            part.AppFieldList.Add(field);
            return true;
        }

        public bool Remove(ApplicationField field, bool keepText)
        {
            if (field == null || !part.AppFieldList.Remove(field)) return false;
            if (!keepText) part.Replace(field.Span.Pos, field.Span.Len, "");
            field.Owner = null;
            return true;
        }

        public void Clear(bool keepText)
        {
            foreach (var f in part.AppFieldList.ToList()) Remove(f, keepText);
        }

        public ApplicationField GetItem() =>
            part.AppFieldList.FirstOrDefault(f => part.Selection.Start >= f.Span.Pos && part.Selection.Start <= f.Span.End);

        public IEnumerator<ApplicationField> GetEnumerator() => part.AppFieldList.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PageNumberField
    {
        public PageNumberField() { }
        public PageNumberField(int startNumber) { StartNumber = startNumber; }
        public int StartNumber { get; set; } = 1;
        public bool Editable { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool ShowNumberOfPages { get; set; }
    }

    // Page number fields are kept as application fields of type PAGE.
    public class PageNumberFieldCollection
    {
        private readonly TextPart part;
        internal PageNumberFieldCollection(TextPart part) { this.part = part; }

        /// <summary>
        /// The page number becomes an application field whose fixed text is the start number, of
        /// type NUMPAGES when the page count is asked for, whereas TX Text Control shows the
        /// current page number or page count as the layout changes.
        /// </summary>
        public bool Add(PageNumberField field) =>
            part.ApplicationFields.Add(new ApplicationField(ApplicationFieldFormat.MSWord, field?.ShowNumberOfPages == true ? "NUMPAGES" : "PAGE",
                field?.StartNumber.ToString() ?? "1", new string[0]) { Editable = field?.Editable ?? false });
    }
}
