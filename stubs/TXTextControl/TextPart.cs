// Stand-in for TX Text Control: the shared text model of a document or a header/footer.
// Text is one string; fields, table cells and images are spans in it that move with edits.
using System.Text;

namespace TXTextControl
{
    internal sealed class Span
    {
        internal int Pos;
        internal int Len;
        internal bool Sticky;
        internal int End => Pos + Len;
    }

    public abstract class TextPart
    {
        internal readonly StringBuilder Content = new StringBuilder();
        internal readonly List<TextField> FieldList = new List<TextField>();
        internal readonly List<ApplicationField> AppFieldList = new List<ApplicationField>();
        internal readonly List<Table> TableList = new List<Table>();
        internal readonly List<Image> ImageList = new List<Image>();
        internal readonly Dictionary<int, ParagraphFormat> ParagraphFormats = new Dictionary<int, ParagraphFormat>();
        private Selection selection;

        public Selection Selection { get => selection ??= new Selection(this); set => selection = value; }
        public TextFieldCollection TextFields => new TextFieldCollection(this, null);
        public ApplicationFieldCollection ApplicationFields => new ApplicationFieldCollection(this);
        public TableCollection Tables => new TableCollection(this);
        public ImageCollection Images => new ImageCollection(this);
        public TextCharCollection TextChars => new TextCharCollection(this);
        public ParagraphCollection Paragraphs => new ParagraphCollection(this);
        public InputPosition InputPosition
        {
            get => new InputPosition(this, Selection.Start);
            set => Selection.Start = value?.TextPosition ?? 0;
        }

        public virtual string Text
        {
            get => Content.ToString();
            set { ClearAll(); Replace(0, 0, value ?? ""); }
        }

        public TextFieldCollection GetTextFields(TextFieldType type) => new TextFieldCollection(this, type);

        public int Find(string text) => Find(text, 0, FindOptions.None);

        public int Find(string text, int start, FindOptions options)
        {
            if (string.IsNullOrEmpty(text)) return -1;
            var all = Content.ToString();
            // Only the MatchCase and Reverse flags of options are read here, so any other flag
            // that TX Text Control's FindOptions defines makes no difference.
            var cmp = options.HasFlag(FindOptions.MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int found;
            if (options.HasFlag(FindOptions.Reverse))
            {
                if (all.Length == 0) return -1;
                start = Math.Min(Math.Max(start, 0), all.Length - 1);
                found = all.LastIndexOf(text, start, cmp);
            }
            else
            {
                if (start < 0) start = 0;
                if (start > all.Length) return -1;
                found = all.IndexOf(text, start, cmp);
            }
            return found;
        }

        internal IEnumerable<Span> Spans()
        {
            foreach (var f in FieldList) yield return f.Span;
            foreach (var f in AppFieldList) yield return f.Span;
            foreach (var i in ImageList) yield return i.Span;
            foreach (var t in TableList)
                foreach (var r in t.RowList)
                    foreach (var c in r.CellList) yield return c.Span;
            foreach (var s in ExtraSpans()) yield return s;
        }

        internal virtual IEnumerable<Span> ExtraSpans() { yield break; }

        // Replaces [pos, pos+length) with text and moves every span accordingly.
        internal void Replace(int pos, int length, string text)
        {
            text ??= "";
            pos = Math.Max(0, Math.Min(pos, Content.Length));
            length = Math.Max(0, Math.Min(length, Content.Length - pos));
            Content.Remove(pos, length);
            Content.Insert(pos, text);
            int ins = text.Length;
            foreach (var s in Spans().ToList())
            {
                int start = Map(s.Pos, pos, length), end = Map(s.End, pos, length);
                if (ins > 0)
                {
                    bool shiftStart = start > pos || (start == pos && !s.Sticky);
                    bool shiftEnd = end > pos || (end == pos && (s.Sticky || shiftStart));
                    if (shiftStart) start += ins;
                    if (shiftEnd) end += ins;
                }
                s.Pos = start;
                s.Len = Math.Max(0, end - start);
            }
            var cleared = FieldList.Where(f => f.Span.Len == 0 && length > 0 && f.Span.Pos == pos && f.Deleteable).ToList();
            foreach (var f in cleared) FieldList.Remove(f);
        }

        private static int Map(int x, int pos, int length) => x <= pos ? x : x >= pos + length ? x - length : pos;

        internal virtual void ClearAll()
        {
            Content.Clear();
            FieldList.Clear();
            AppFieldList.Clear();
            TableList.Clear();
            ImageList.Clear();
            ParagraphFormats.Clear();
            Selection.Start = 0;
        }

        // Inserts another part's content (text, fields, tables, images) at pos, replacing length characters.
        internal void InsertPart(TextPart source, int pos, int length)
        {
            Replace(pos, length, "");
            pos = Math.Max(0, Math.Min(pos, Content.Length));
            Replace(pos, 0, source.Content.ToString());
            foreach (var f in source.FieldList) { f.Owner = this; f.Span.Pos += pos; FieldList.Add(f); }
            foreach (var f in source.AppFieldList) { f.Owner = this; f.Span.Pos += pos; AppFieldList.Add(f); }
            foreach (var i in source.ImageList) { i.Owner = this; i.Span.Pos += pos; ImageList.Add(i); }
            foreach (var t in source.TableList)
            {
                t.Owner = this;
                foreach (var c in t.RowList.SelectMany(r => r.CellList)) c.Span.Pos += pos;
                TableList.Add(t);
            }
            FieldList.Sort((a, b) => a.Span.Pos.CompareTo(b.Span.Pos));
            TableList.Sort((a, b) => a.StartPos.CompareTo(b.StartPos));
            source.FieldList.Clear(); source.AppFieldList.Clear(); source.ImageList.Clear(); source.TableList.Clear();
        }

        // Copies the content of [pos, pos+length) into a new part.
        internal DocumentPart Extract(int pos, int length)
        {
            var part = new DocumentPart();
            part.Content.Append(Content.ToString(pos, length));
            int end = pos + length;
            foreach (var f in FieldList.Where(f => f.Span.Pos >= pos && f.Span.End <= end))
                part.FieldList.Add(f.CopyTo(part, f.Span.Pos - pos));
            foreach (var f in AppFieldList.Where(f => f.Span.Pos >= pos && f.Span.End <= end))
                part.AppFieldList.Add(f.CopyTo(part, f.Span.Pos - pos));
            foreach (var t in TableList.Where(t => t.StartPos >= pos && t.EndPos <= end))
                part.TableList.Add(t.CopyTo(part, -pos));
            foreach (var i in ImageList.Where(i => i.Span.Pos >= pos && i.Span.End <= end))
                part.ImageList.Add(i.CopyTo(part, i.Span.Pos - pos));
            return part;
        }

        internal void LoadContent(byte[] data, int format, LoadSettings settings, bool whole)
        {
            var loaded = FormatStore.Read(data, format);
            if (settings != null) settings.BytesRead = data?.Length ?? 0;
            if (whole) TakeWhole(loaded);
            else Selection.InsertPart(loaded);
        }

        internal virtual void TakeWhole(DocumentPart loaded)
        {
            ClearAll();
            InsertPart(loaded, 0, 0);
        }
    }

    // A plain text part (used while loading and saving).
    internal sealed class DocumentPart : TextPart
    {
        internal readonly List<SectionData> Sections = new List<SectionData>();
    }

    internal sealed class SectionData
    {
        internal int Pos;
        internal SectionFormat Format = new SectionFormat();
        internal readonly Dictionary<HeaderFooterType, DocumentPart> HeadersFooters = new Dictionary<HeaderFooterType, DocumentPart>();
        internal readonly Dictionary<HeaderFooterType, int> Distances = new Dictionary<HeaderFooterType, int>();
    }
}
