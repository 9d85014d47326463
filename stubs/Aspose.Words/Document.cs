// Stand-in for Aspose.Words: Document and its sections, stories, paragraphs and runs.
using System.Text;
using Aspose.Words.Lists;
using Aspose.Words.Markup;
using Aspose.Words.Properties;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public abstract class DocumentBase : CompositeNode
    {
        protected DocumentBase() : base(null) { Document = this; }

        public StyleCollection Styles { get; internal set; } = new StyleCollection();

        public Node ImportNode(Node srcNode, bool isImportChildren) => srcNode.CloneTo(this, isImportChildren);

        /// <summary>
        /// Ignores the import format mode, unlike Aspose.Words, which resolves clashing styles
        /// according to it.
        /// </summary>
        public Node ImportNode(Node srcNode, bool isImportChildren, ImportFormatMode importFormatMode) => ImportNode(srcNode, isImportChildren);
    }

    public class Document : DocumentBase
    {
        public Document() { AppendChild(new Section(this)).AppendChild(new Body(this)).AppendChild(new Paragraph(this)); }

        internal Document(bool empty) { }

        public Document(Stream stream) : this(stream, null) { }

        /// <summary>
        /// The load options are ignored here; Aspose.Words applies them, for example the load
        /// format and password.
        /// </summary>
        public Document(Stream stream, Loading.LoadOptions loadOptions) { DocxStore.Read(this, stream); }

        public Document(string fileName) { using var fs = File.OpenRead(fileName); DocxStore.Read(this, fs); }

        public override NodeType NodeType => NodeType.Document;
        public SectionCollection Sections => new SectionCollection(this);
        public Section FirstSection => Children.OfType<Section>().FirstOrDefault();
        public Section LastSection => Children.OfType<Section>().LastOrDefault();
        public CustomXmlPartCollection CustomXmlParts { get; set; } = new CustomXmlPartCollection();
        public BuiltInDocumentProperties BuiltInDocumentProperties { get; set; } = new BuiltInDocumentProperties();
        public ListCollection Lists { get; } = new ListCollection();
        public bool AutomaticallyUpdateStyles { get; set; }
        public bool TrackRevisions { get; set; }
        public string RevisionAuthor { get; private set; }
        /// <summary>
        /// Estimated from the section count plus form-feed characters in the text; Aspose.Words
        /// counts pages from a real page layout.
        /// </summary>
        public int PageCount => Math.Max(1, Sections.Count + GetText().Count(c => c == '\f'));

        public Document Clone() => (Document)CloneTo(null, true);

        internal override Node CloneTo(DocumentBase doc, bool deep)
        {
            var copy = new Document(true)
            {
                CustomXmlParts = CustomXmlParts.Clone(),
                BuiltInDocumentProperties = BuiltInDocumentProperties.Clone(),
                AutomaticallyUpdateStyles = AutomaticallyUpdateStyles,
            };
            copy.Lists.AddRange(Lists);
            return CloneChildren(copy, deep);
        }

        public void Save(Stream stream, SaveFormat saveFormat) => DocxStore.Save(this, stream, saveFormat);

        /// <summary>
        /// Only the format from the options is used; Aspose.Words honours the other save settings
        /// as well.
        /// </summary>
        public void Save(Stream stream, SaveOptions saveOptions) => DocxStore.Save(this, stream, saveOptions?.SaveFormat ?? SaveFormat.Docx);

        public void Save(string fileName) => Save(fileName, FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(fileName)));

        public void Save(string fileName, SaveFormat saveFormat)
        {
            using var fs = File.Create(fileName);
            Save(fs, saveFormat);
        }

        public void Save(string fileName, SaveOptions saveOptions) => Save(fileName, saveOptions?.SaveFormat ?? SaveFormat.Docx);

        /// <summary>
        /// Does nothing, whereas Aspose.Words accepts every tracked revision into the text.
        /// </summary>
        public void AcceptAllRevisions() { }

        public void StartTrackRevisions(string author) { TrackRevisions = true; RevisionAuthor = author; }

        /// <summary>
        /// Drops the date, which Aspose.Words stamps on tracked revisions.
        /// </summary>
        public void StartTrackRevisions(string author, DateTime dateTime) => StartTrackRevisions(author);

        public void StopTrackRevisions() => TrackRevisions = false;

        // Drops list definitions that no paragraph refers to.
        public void Cleanup(CleanupOptions options)
        {
            // Only UnusedLists is honoured; Aspose.Words also acts on other options, such as
            // unused styles.
            if (options?.UnusedLists != true) return;
            var used = Descendants().OfType<Paragraph>().Select(p => p.ListFormat.List).Where(l => l != null).ToHashSet();
            Lists.RemoveAll(l => !used.Contains(l));
        }

        /// <summary>
        /// Empty, unlike Aspose.Words, which copies the template's styles into the document.
        /// </summary>
        public void CopyStylesFromTemplate(Document template) { }

        /// <summary>
        /// Empty; Aspose.Words recomputes field results here.
        /// </summary>
        public void UpdateFields() { }

        /// <summary>
        /// Empty; Aspose.Words rebuilds the page layout here.
        /// </summary>
        public void UpdatePageLayout() { }

        /// <summary>
        /// Empty; Aspose.Words recalculates table layout here.
        /// </summary>
        public void UpdateTableLayout() { }

        public void EnsureMinimum()
        {
            var section = FirstSection ?? AppendChild(new Section(this));
            section.EnsureMinimum();
        }

        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode) => AppendDocument(srcDoc, importFormatMode, null);

        /// <summary>
        /// Both format arguments are ignored and sections are imported as they are; Aspose.Words
        /// applies the mode and options to styles and lists.
        /// </summary>
        public void AppendDocument(Document srcDoc, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            foreach (var s in srcDoc.Sections.ToList()) AppendChild((Section)ImportNode(s, true));
        }
    }

    public class SectionCollection : NodeCollection<Section>
    {
        internal SectionCollection(Document doc) : base(doc, NodeType.Section, false) { }
    }

    public class Section : CompositeNode
    {
        public Section(DocumentBase doc) : base(doc) { }

        public override NodeType NodeType => NodeType.Section;
        public Body Body => Children.OfType<Body>().FirstOrDefault();
        public HeaderFooterCollection HeadersFooters => new HeaderFooterCollection(this);
        public PageSetup PageSetup { get; set; } = new PageSetup();

        public void ClearHeadersFooters() { foreach (var hf in Children.OfType<HeaderFooter>().ToList()) hf.RemoveAllChildren(); }

        public void ClearContent() => Body?.RemoveAllChildren();

        public void EnsureMinimum()
        {
            var body = Body ?? AppendChild(new Body(Document));
            if (body.FirstParagraph == null) body.AppendChild(new Paragraph(Document));
        }

        public Section Clone() => (Section)Clone(true);

        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Section(doc) { PageSetup = PageSetup.Clone() }, deep);

        public override string GetText() => Body?.GetText() ?? "";
    }

    public abstract class Story : CompositeNode
    {
        protected Story(DocumentBase doc) : base(doc) { }

        public NodeCollection<Paragraph> Paragraphs => new NodeCollection<Paragraph>(this, NodeType.Paragraph, false);
        public NodeCollection<Tables.Table> Tables => new NodeCollection<Tables.Table>(this, NodeType.Table, false);
        public Paragraph FirstParagraph => Children.OfType<Paragraph>().FirstOrDefault();
        public Paragraph LastParagraph => Children.OfType<Paragraph>().LastOrDefault();

        public void DeleteShapes() { foreach (var s in Descendants().OfType<Drawing.Shape>().ToList()) s.Remove(); }
    }

    public class Body : Story
    {
        public Body(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Body;
        public Section ParentSection => ParentNode as Section;
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Body(doc), deep);
        public void EnsureMinimum() { if (FirstParagraph == null) AppendChild(new Paragraph(Document)); }
    }

    public class HeaderFooter : Story
    {
        public HeaderFooter(DocumentBase doc, HeaderFooterType headerFooterType) : base(doc) { HeaderFooterType = headerFooterType; }
        public override NodeType NodeType => NodeType.HeaderFooter;
        public HeaderFooterType HeaderFooterType { get; }
        public bool IsHeader => HeaderFooterType is HeaderFooterType.HeaderPrimary or HeaderFooterType.HeaderFirst or HeaderFooterType.HeaderEven;
        public bool IsLinkedToPrevious { get; set; }
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new HeaderFooter(doc, HeaderFooterType) { IsLinkedToPrevious = IsLinkedToPrevious }, deep);
    }

    public class HeaderFooterCollection : IEnumerable<HeaderFooter>
    {
        private readonly Section section;
        internal HeaderFooterCollection(Section section) { this.section = section; }

        private List<HeaderFooter> Items => section.Children.OfType<HeaderFooter>().ToList();
        public int Count => Items.Count;
        public HeaderFooter this[int index] => Items[index];
        public HeaderFooter this[HeaderFooterType type] => Items.FirstOrDefault(h => h.HeaderFooterType == type);
        public void Add(HeaderFooter headerFooter) => section.AppendChild(headerFooter);
        public void Clear() { foreach (var h in Items) h.Remove(); }
        public void LinkToPrevious(bool isLinkToPrevious) { foreach (var h in Items) h.IsLinkedToPrevious = isLinkToPrevious; }
        public void LinkToPrevious(HeaderFooterType type, bool isLinkToPrevious) { if (this[type] is { } h) h.IsLinkedToPrevious = isLinkToPrevious; }
        public IEnumerator<HeaderFooter> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Paragraph : CompositeNode
    {
        public Paragraph(DocumentBase doc) : base(doc) { }

        public override NodeType NodeType => NodeType.Paragraph;
        public ParagraphFormat ParagraphFormat { get; set; } = new ParagraphFormat();
        public ListFormat ListFormat { get; set; } = new ListFormat();
        public NodeCollection<Run> Runs => new NodeCollection<Run>(this, NodeType.Run, false);
        public bool IsEndOfSection => ParentNode is Body b && b.LastChild == this && b.ParentNode?.NextSibling != null;
        public bool IsInCell => GetAncestor(NodeType.Cell) != null;
        public Story ParentStory => GetAncestor(typeof(Story)) as Story;

        public override string GetText() => base.GetText() + (IsEndOfSection ? "\f" : "\r");

        internal override Node CloneTo(DocumentBase doc, bool deep) =>
            CloneChildren(new Paragraph(doc) { ParagraphFormat = ParagraphFormat.Clone(), ListFormat = ListFormat.Clone() }, deep);

        public void Remove(bool keepContent) => Remove();
    }

    public class Run : Node
    {
        public Run(DocumentBase doc) : base(doc) { }
        public Run(DocumentBase doc, string text) : base(doc) { Text = text; }

        public override NodeType NodeType => NodeType.Run;
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font();
        public Paragraph ParentParagraph => ParentNode as Paragraph;
        public override string GetText() => Text;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new Run(doc, Text) { Font = Font.Clone() };
    }

    public class Comment : CompositeNode
    {
        private static int nextId;

        public Comment(DocumentBase doc) : base(doc) { Id = Interlocked.Increment(ref nextId); }

        public Comment(DocumentBase doc, string author, string initial, DateTime dateTime) : this(doc)
        {
            Author = author; Initial = initial; DateTime = dateTime;
        }

        public override NodeType NodeType => NodeType.Comment;
        public NodeCollection<Paragraph> Paragraphs => new NodeCollection<Paragraph>(this, NodeType.Paragraph, false);
        public Paragraph FirstParagraph => Children.OfType<Paragraph>().FirstOrDefault();
        public int Id { get; internal set; }
        public string Author { get; set; }
        public string Initial { get; set; }
        public DateTime DateTime { get; set; }
        /// <summary>
        /// Always empty in this stub, whereas Aspose.Words returns the text of the comment's
        /// paragraphs.
        /// </summary>
        public override string GetText() => "";
        public void SetText(string text) { RemoveAllChildren(); AppendChild(new Paragraph(Document)).AppendChild(new Run(Document, text)); }
        internal override Node CloneTo(DocumentBase doc, bool deep) =>
            CloneChildren(new Comment(doc, Author, Initial, DateTime) { Id = Id }, deep);
    }

    public class CommentRangeStart : Node
    {
        public CommentRangeStart(DocumentBase doc, int id) : base(doc) { Id = id; }
        public int Id { get; set; }
        public override NodeType NodeType => NodeType.CommentRangeStart;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new CommentRangeStart(doc, Id);
    }

    public class CommentRangeEnd : Node
    {
        public CommentRangeEnd(DocumentBase doc, int id) : base(doc) { Id = id; }
        public int Id { get; set; }
        public override NodeType NodeType => NodeType.CommentRangeEnd;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new CommentRangeEnd(doc, Id);
    }

    public class BookmarkStart : Node
    {
        public BookmarkStart(DocumentBase doc, string name) : base(doc) { Name = name; }
        public string Name { get; set; }
        public Bookmark Bookmark => new Bookmark(this);
        public override NodeType NodeType => NodeType.BookmarkStart;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new BookmarkStart(doc, Name);
    }

    public class BookmarkEnd : Node
    {
        public BookmarkEnd(DocumentBase doc, string name) : base(doc) { Name = name; }
        public string Name { get; set; }
        public override NodeType NodeType => NodeType.BookmarkEnd;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new BookmarkEnd(doc, Name);
    }

    public class Bookmark
    {
        internal Bookmark(BookmarkStart start) { BookmarkStart = start; }
        public BookmarkStart BookmarkStart { get; }
        public BookmarkEnd BookmarkEnd =>
            (BookmarkStart.Document as CompositeNode)?.Descendants().OfType<BookmarkEnd>().FirstOrDefault(e => e.Name == Name);
        public string Name { get => BookmarkStart.Name; set { var end = BookmarkEnd; BookmarkStart.Name = value; if (end != null) end.Name = value; } }

        // The text between the bookmark's start and end.
        public string Text
        {
            get
            {
                var sb = new StringBuilder();
                var root = BookmarkStart.Document;
                for (var n = BookmarkStart.NextPreOrder(root); n != null && !(n is BookmarkEnd e && e.Name == Name); n = n.NextPreOrder(root))
                    if (n is Run r) sb.Append(r.Text);
                return sb.ToString();
            }
        }

        public void Remove() { BookmarkEnd?.Remove(); BookmarkStart.Remove(); }
    }

    public class BookmarkCollection : IEnumerable<Bookmark>
    {
        private readonly Node node;
        internal BookmarkCollection(Node node) { this.node = node; }
        private List<Bookmark> Items => (node as CompositeNode)?.Descendants().OfType<BookmarkStart>().Select(b => b.Bookmark).ToList() ?? new List<Bookmark>();
        public int Count => Items.Count;
        public Bookmark this[int index] => Items[index];
        public Bookmark this[string name] => Items.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase));
        public void Remove(string name) => this[name]?.Remove();
        public void Remove(Bookmark bookmark) => bookmark?.Remove();
        public void Clear() { foreach (var b in Items) b.Remove(); }
        public IEnumerator<Bookmark> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
