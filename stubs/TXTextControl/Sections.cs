// Stand-in for TX Text Control: sections, their page format and their headers and footers.
namespace TXTextControl
{
    public class Section
    {
        internal readonly Span Span = new Span();
        internal readonly ServerTextControl Owner;

        internal Section(ServerTextControl owner)
        {
            Owner = owner;
            HeadersAndFooters = new HeaderFooterCollection(this);
        }

        public SectionFormat Format { get; set; } = new SectionFormat();
        public HeaderFooterCollection HeadersAndFooters { get; }
        public int Number => Owner.SectionList.IndexOf(this) + 1;
        public int Start => Span.Pos + 1;
        public int Length
        {
            get
            {
                int i = Owner.SectionList.IndexOf(this);
                int end = i + 1 < Owner.SectionList.Count ? Owner.SectionList[i + 1].Span.Pos : Owner.Content.Length;
                return Math.Max(0, end - (i == 0 ? 0 : Span.Pos));
            }
        }
    }

    public class SectionFormat
    {
        public PageMargins PageMargins { get; set; } = new PageMargins();
        public PageSize PageSize { get; set; } = new PageSize();
        public bool Landscape { get; set; }
        public bool RestartPageNumbering { get; set; }
    }

    public class SectionCollection : IEnumerable<Section>
    {
        private readonly ServerTextControl owner;
        internal SectionCollection(ServerTextControl owner) { this.owner = owner; }

        public int Count => owner.SectionList.Count;
        public Section this[int number] => number >= 1 && number <= Count ? owner.SectionList[number - 1] : null;
        public Section GetItem() => owner.SectionAt(owner.Selection.Start);
        public Section GetItem(int number) => this[number];
        public IEnumerator<Section> GetEnumerator() => owner.SectionList.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PageMargins
    {
        public PageMargins() { }
        public PageMargins(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class PageSize
    {
        public PageSize() { }
        public PageSize(double width, double height) { Width = width; Height = height; }
        public double Width { get; set; } = 827;
        public double Height { get; set; } = 1169;
    }

    public class HeaderFooter : TextPart
    {
        internal HeaderFooter(Section section, HeaderFooterType type) { Section = section; Type = type; }

        internal Section Section { get; }
        public HeaderFooterType Type { get; }
        public int Distance { get; set; }
        public bool ConnectedToPrevious { get; set; }
        public PageNumberFieldCollection PageNumberFields => new PageNumberFieldCollection(this);
        public void Activate() => Section.Owner.ActiveHeaderFooter = this;
        public void Deactivate() { if (Section.Owner.ActiveHeaderFooter == this) Section.Owner.ActiveHeaderFooter = null; }
    }

    public class HeaderFooterCollection : IEnumerable<HeaderFooter>
    {
        private readonly Section section;
        internal readonly List<HeaderFooter> Items = new List<HeaderFooter>();
        internal HeaderFooterCollection(Section section) { this.section = section; }

        internal static HeaderFooterType Normal(HeaderFooterType type) =>
            type == HeaderFooterType.FirstPageHeader ? HeaderFooterType.FirstHeader
            : type == HeaderFooterType.FirstPageFooter ? HeaderFooterType.FirstFooter : type;

        public int Count => Items.Count;

        public HeaderFooter Add(HeaderFooterType type)
        {
            var item = GetItem(type);
            if (item != null) return item;
            item = new HeaderFooter(section, Normal(type));
            Items.Add(item);
            return item;
        }

        public HeaderFooter GetItem(HeaderFooterType type) => Items.FirstOrDefault(h => h.Type == Normal(type));

        public void Remove(HeaderFooterType type) => Items.RemoveAll(h => h.Type == Normal(type));

        public IEnumerator<HeaderFooter> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
