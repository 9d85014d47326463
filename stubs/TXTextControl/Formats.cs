// Stand-in for TX Text Control: paragraphs, characters, pages, images and the small format and
// settings classes the callers pass around.
using System.Drawing;

namespace TXTextControl
{
    public class ParagraphFormat
    {
        public int AbsoluteLineSpacing { get; set; }
        public HorizontalAlignment Alignment { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public int BottomDistance { get; set; }
        public int TopDistance { get; set; }
        public int HangingIndent { get; set; }
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        public int Justification { get; set; }
        public bool KeepLinesTogether { get; set; }
        public bool KeepWithNext { get; set; }
        public bool PageBreakBefore { get; set; }
        public int LineSpacing { get; set; } = 100;
        public int WidowOrphanLines { get; set; }
        public int[] TabPositions { get; set; } = new int[0];
        public TabType[] TabTypes { get; set; } = new TabType[0];
    }

    public class ListFormat
    {
        public ListType Type { get; set; }
        public char BulletCharacter { get; set; } = (char)0x2022;
        public int BulletSize { get; set; } = 100;
        public char CharAfterNumber { get; set; }
        public char CharBeforeNumber { get; set; }
        public int FirstNumber { get; set; } = 1;
        public string FontName { get; set; } = "";
        public char FormatCharacter { get; set; }
        public int HangingIndent { get; set; }
        public int LeftIndent { get; set; }
        public int Level { get; set; } = 1;
        public int NumberFormat { get; set; }
        public bool RestartNumbering { get; set; }
        public string TextAfterNumber { get; set; } = "";
        public string TextBeforeNumber { get; set; } = "";
    }

    public class Paragraph
    {
        private readonly TextPart part;
        internal Paragraph(TextPart part, int pos, int length) { this.part = part; Start = pos + 1; Length = length; }

        public int Start { get; }
        public int Length { get; }
        public string Text => part.Content.ToString(Start - 1, Length);

        public void Select()
        {
            part.Selection.Start = Start - 1;
            part.Selection.Length = Length;
        }
        /// <summary>
        /// FormattingStyle and ListFormat are stored only on this Paragraph object.
        /// ParagraphCollection builds new Paragraph objects on every access, so a value set here is
        /// not seen later and no text changes. In TX Text Control, setting them formats the
        /// paragraph.
        /// </summary>
        public string FormattingStyle { get; set; } = "[Normal]";
        public ListFormat ListFormat { get; set; } = new ListFormat();

        public ParagraphFormat Format
        {
            get => part.ParagraphFormats.TryGetValue(Start - 1, out var f) ? f : part.ParagraphFormats[Start - 1] = new ParagraphFormat();
            set => part.ParagraphFormats[Start - 1] = value;
        }
    }

    public class ParagraphCollection : IEnumerable<Paragraph>
    {
        private readonly TextPart part;
        internal ParagraphCollection(TextPart part) { this.part = part; }

        private List<Paragraph> All()
        {
            var list = new List<Paragraph>();
            var text = part.Content.ToString();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
                if (text[i] == '\n') { list.Add(new Paragraph(part, start, i - start + 1)); start = i + 1; }
            list.Add(new Paragraph(part, start, text.Length - start));
            return list;
        }

        public int Count => All().Count;
        public Paragraph GetItem(int textPosition) => All().LastOrDefault(p => p.Start - 1 <= textPosition);
        public IEnumerator<Paragraph> GetEnumerator() => All().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TextChar
    {
        internal TextChar(char c, int position) { Char = c; TextPosition = position; }
        public char Char { get; }
        public int TextPosition { get; }
        public int Number => TextPosition + 1;
    }

    public class TextCharCollection : IEnumerable<TextChar>
    {
        private readonly TextPart part;
        internal TextCharCollection(TextPart part) { this.part = part; }

        public int Count => part.Content.Length;
        public TextChar this[int number] => number >= 1 && number <= Count ? new TextChar(part.Content[number - 1], number - 1) : null;

        public bool Remove(TextChar textChar)
        {
            if (textChar == null || textChar.TextPosition >= Count || part.Content[textChar.TextPosition] != textChar.Char) return false;
            part.Replace(textChar.TextPosition, 1, "");
            return true;
        }

        public IEnumerator<TextChar> GetEnumerator() => Enumerable.Range(1, Count).Select(i => this[i]).ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Page
    {
        internal Page(int number, int pos, int length) { Number = number; Start = pos + 1; Length = length; }
        public int Number { get; }
        public int Section { get; internal set; } = 1;
        public int NumberInSection { get; internal set; } = 1;
        public int Start { get; }
        public int Length { get; }
    }

    // Pages end at form feeds and section starts.
    public class PageCollection : IEnumerable<Page>
    {
        private readonly List<Page> pages;
        private PageCollection(List<Page> pages) { this.pages = pages; }

        /// <summary>
        /// Page breaks come only from form feeds and section starts. Line wrapping, font size and
        /// page height move no break here, so a long paragraph stays on one page. TX Text Control
        /// paginates by layout instead.
        /// </summary>
        internal static PageCollection Build(ServerTextControl tx)
        {
            var text = tx.Content.ToString();
            var breaks = new SortedSet<int>(tx.SectionList.Skip(1).Select(s => s.Span.Pos).Where(p => p > 0 && p <= text.Length));
            for (int i = 0; i < text.Length; i++) if (text[i] == '\f') breaks.Add(i + 1);
            var list = new List<Page>();
            int start = 0;
            foreach (var b in breaks) { if (b > start) list.Add(new Page(list.Count + 1, start, b - start)); start = b; }
            if (start < text.Length || list.Count == 0) list.Add(new Page(list.Count + 1, start, text.Length - start));
            foreach (var page in list)
            {
                var section = tx.SectionAt(page.Start - 1);
                page.Section = tx.SectionList.IndexOf(section) + 1;
                page.NumberInSection = list.Count(p => p.Number <= page.Number && tx.SectionAt(p.Start - 1) == section);
            }
            return new PageCollection(list);
        }

        public int Count => pages.Count;
        public Page GetItem(int textPosition) => pages.LastOrDefault(p => p.Start - 1 <= textPosition) ?? pages[0];
        public override string ToString() => Count.ToString();
        public IEnumerator<Page> GetEnumerator() => pages.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InputPosition
    {
        private readonly TextPart part;
        internal InputPosition(TextPart part, int textPosition) { this.part = part; TextPosition = textPosition; }
        // A position to move to (set on ServerTextControl.InputPosition); it reads its page once set.
        public InputPosition(int textPosition, TextFieldPosition textFieldPosition) { TextPosition = textPosition; }

        public int TextPosition { get; }
        public int Page => part is ServerTextControl tx ? tx.GetPages().GetItem(TextPosition).Number : 1;
        public int Line => part.Content.ToString(0, Math.Min(TextPosition, part.Content.Length)).Count(c => c == '\n') + 1;
    }

    public class FrameBase
    {
        internal readonly Span Span = new Span { Len = 1 };
        internal TextPart Owner;
        public int TextPosition => Span.Pos;
        public int InternalStart => Span.Pos + 1;
        public int ID { get; set; }
        public string Name { get; set; } = "";
    }

    // An image holds its bytes; in the text it takes one object character.
    public class Image : FrameBase
    {
        public Image() { }
        public Image(System.IO.Stream stream) { FromStream(stream); }
        internal byte[] Data = new byte[0];
        public void FromStream(System.IO.Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            Data = ms.ToArray();
        }

        internal Image CopyTo(TextPart owner, int pos)
        {
            var copy = new Image { Data = Data, ID = ID, Name = Name, Owner = owner };
            copy.Span.Pos = pos;
            return copy;
        }
    }

    public class ImageCollection : IEnumerable<Image>
    {
        private readonly TextPart part;
        internal ImageCollection(TextPart part) { this.part = part; }

        public int Count => part.ImageList.Count;

        public bool Add(Image image, int textPosition)
        {
            image.Owner = part;
            part.Replace(textPosition, 0, "\uFFFC");
            image.Span.Pos = textPosition;
            part.ImageList.Add(image);
            return true;
        }

        public bool Remove(Image image)
        {
            if (image == null || !part.ImageList.Remove(image)) return false;
            part.Replace(image.Span.Pos, image.Span.Len, "");
            return true;
        }

        public void Clear()
        {
            foreach (var i in part.ImageList.ToList()) Remove(i);
        }

        public IEnumerator<Image> GetEnumerator() => part.ImageList.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InlineStyle
    {
        public InlineStyle(string name) { Name = name; }
        public string Name { get; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color ForeColor { get; set; }
    }

    public class InlineStyleCollection : List<InlineStyle> { }

    public class HypertextLink
    {
        public string Target { get; set; } = "";
        public string Text { get; set; } = "";
    }

    public class HypertextLinkCollection : List<HypertextLink> { }

    public class TrackedChange
    {
        public int Start { get; set; }
        public int Length { get; set; }
        public string UserName { get; set; } = "";
    }

    public class TrackedChangeCollection : IEnumerable<TrackedChange>
    {
        /// <summary>
        /// No member adds to this list, so in this stub the collection is always empty: Count is 0
        /// and each GetItem gives null. In TX Text Control it lists the document's tracked changes.
        /// </summary>
        private readonly List<TrackedChange> items = new List<TrackedChange>();
        public int Count => items.Count;
        public TrackedChange GetItem() => items.FirstOrDefault();
        public TrackedChange GetItem(int number) => number >= 1 && number <= Count ? items[number - 1] : null;
        public TrackedChange this[int number] => GetItem(number);
        /// <summary>
        /// The accept argument is ignored and the text is left as it is; the change is only dropped
        /// from the list. TX Text Control accepts or rejects the change in the document.
        /// </summary>
        public bool Remove(TrackedChange change, bool accept) => items.Remove(change);
        public IEnumerator<TrackedChange> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LoadSettings
    {
        public bool ValidateFormat { get; set; }
        public bool AddParagraph { get; set; }
        public bool LoadSubTextParts { get; set; }
        public string DocumentPartName { get; set; } = "";
        public ApplicationFieldFormat ApplicationFieldFormat { get; set; }
        public int BytesRead { get; internal set; }
    }

    public class SaveSettings
    {
        public string Author { get; set; } = "";
        public string DocumentTitle { get; set; } = "";
    }
}
