// Stand-in for Aspose.Words: custom XML parts, shapes, structured document tags, save and load options,
// rendering, and the document builder.
using System.Text;
using Aspose.Words.Fields;

namespace Aspose.Words.Markup
{
    public enum SdtType { RichText = 0, PlainText = 1, Checkbox = 2 }

    public class CustomXmlPart
    {
        public string Id { get; set; } = "";
        public byte[] Data { get; set; } = new byte[0];
        public List<string> Schemas { get; } = new List<string>();
        internal CustomXmlPart Clone() { var c = new CustomXmlPart { Id = Id, Data = Data }; c.Schemas.AddRange(Schemas); return c; }
    }

    public class CustomXmlPartCollection : IEnumerable<CustomXmlPart>
    {
        private readonly List<CustomXmlPart> parts = new List<CustomXmlPart>();
        public int Count => parts.Count;
        public CustomXmlPart this[int index] => parts[index];
        public void Add(CustomXmlPart part) => parts.Add(part);
        public CustomXmlPart Add(string id, string xml)
        {
            var part = new CustomXmlPart { Id = id, Data = Encoding.UTF8.GetBytes(xml ?? "") };
            parts.Add(part);
            return part;
        }
        public CustomXmlPart GetById(string id) => parts.FirstOrDefault(p => p.Id == id);
        public void RemoveAt(int index) => parts.RemoveAt(index);
        public void RemoveById(string id) => parts.RemoveAll(p => p.Id == id);
        public void Clear() => parts.Clear();
        public CustomXmlPartCollection Clone() { var c = new CustomXmlPartCollection(); foreach (var p in parts) c.Add(p.Clone()); return c; }
        public IEnumerator<CustomXmlPart> GetEnumerator() => parts.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class StructuredDocumentTag : CompositeNode
    {
        public StructuredDocumentTag(DocumentBase doc, SdtType type) : base(doc) { SdtType = type; }
        public override NodeType NodeType => NodeType.StructuredDocumentTag;
        public SdtType SdtType { get; }
        public string Tag { get; set; } = "";
        public string Title { get; set; } = "";
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new StructuredDocumentTag(doc, SdtType) { Tag = Tag, Title = Title }, deep);
    }
}

namespace Aspose.Words.Drawing
{
    public class Shape : CompositeNode
    {
        public Shape(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Shape;
        public byte[] ImageBytes { get; set; } = new byte[0];
        public double Width { get; set; }
        public double Height { get; set; }
        public bool HasImage => ImageBytes.Length > 0;
        public Rendering.ShapeRenderer GetShapeRenderer() => new Rendering.ShapeRenderer(this);
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Shape(doc) { ImageBytes = ImageBytes, Width = Width, Height = Height }, deep);
    }
}

namespace Aspose.Words.Rendering
{
    // Rendering is not supported; a shape's stored image bytes are handed out as they are.
    public class ShapeRenderer
    {
        private readonly Drawing.Shape shape;
        public ShapeRenderer(Drawing.Shape shape) { this.shape = shape; }

        /// <summary>
        /// The options, the target format included, are ignored and the stored bytes are written
        /// unchanged; Aspose.Words instead renders the shape into the format the options name.
        /// </summary>
        public void Save(Stream stream, Saving.ImageSaveOptions options)
        {
            if (!shape.HasImage) throw new NotSupportedException("The document stand-in does not render shapes.");
            stream.Write(shape.ImageBytes, 0, shape.ImageBytes.Length);
        }
    }
}

namespace Aspose.Words.Saving
{
    public class SaveOptions
    {
        public virtual SaveFormat SaveFormat { get; set; } = SaveFormat.Docx;
    }

    public class OutlineOptions
    {
        public int HeadingsOutlineLevels { get; set; }
        public int ExpandedOutlineLevels { get; set; }
    }

    public class PdfSaveOptions : SaveOptions
    {
        public override SaveFormat SaveFormat { get; set; } = SaveFormat.Pdf;
        public OutlineOptions OutlineOptions { get; } = new OutlineOptions();
    }

    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat) { SaveFormat = saveFormat; }
        public PageSet PageSet { get; set; } = new PageSet(0);
    }

    public class PageSet
    {
        public PageSet(params int[] pages) { Pages = pages ?? new int[0]; }
        public int[] Pages { get; }
    }

    public class OoxmlSaveOptions : SaveOptions { }
}

namespace Aspose.Words.Loading
{
    public class LoadOptions
    {
        public LoadFormat LoadFormat { get; set; }
    }
}

namespace Aspose.Words.BuildingBlocks { internal static class NamespaceMarker { } }

namespace Aspose.Words.Bookmarks { internal static class NamespaceMarker { } }

namespace Aspose.Words
{
    // Writes into a document at a cursor: before a node, or at the end of a paragraph.
    public class DocumentBuilder
    {
        private Paragraph paragraph;
        private Node before;

        public DocumentBuilder() : this(new Document()) { }

        public DocumentBuilder(Document doc)
        {
            Document = doc;
            doc.EnsureMinimum();
            MoveToDocumentStart();
        }

        public Document Document { get; }
        public Font Font { get; } = new Font();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
        public Paragraph CurrentParagraph => paragraph;
        public Node CurrentNode => before;

        public void MoveToDocumentStart()
        {
            paragraph = Document.FirstSection?.Body?.FirstParagraph;
            before = paragraph?.FirstChild;
        }

        public void MoveToDocumentEnd()
        {
            Document.EnsureMinimum();
            var body = Document.LastSection.Body;
            body.EnsureMinimum();
            paragraph = body.LastParagraph;
            before = null;
        }

        public void MoveTo(Node node)
        {
            if (node is Paragraph p) { paragraph = p; before = null; return; }
            if (node is CompositeNode c && !(node.ParentNode is Paragraph))
            {
                paragraph = c.Descendants().OfType<Paragraph>().FirstOrDefault() ?? paragraph;
                before = paragraph?.FirstChild;
                return;
            }
            paragraph = node.ParentNode as Paragraph ?? node.GetAncestor(NodeType.Paragraph) as Paragraph;
            before = node;
        }

        private T Insert<T>(T node) where T : Node
        {
            if (before != null && before.ParentNode == paragraph) paragraph.InsertBefore(node, before);
            else paragraph.AppendChild(node);
            return node;
        }

        public void Write(string text)
        {
            var lines = (text ?? "").Replace("\r\n", "\r").Split('\r', '\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0) InsertParagraph();
                if (lines[i].Length > 0) Insert(new Run(Document, lines[i]) { Font = Font.Clone() });
            }
        }

        public void Writeln(string text) { Write(text); InsertParagraph(); }

        public void Writeln() => InsertParagraph();

        // Splits the current paragraph at the cursor; the cursor goes to the start of the new one.
        public Paragraph InsertParagraph()
        {
            var next = new Paragraph(Document) { ParagraphFormat = paragraph.ParagraphFormat.Clone() };
            paragraph.ParentNode.InsertAfter(next, paragraph);
            if (before != null && before.ParentNode == paragraph)
            {
                var moving = new List<Node>();
                for (var n = before; n != null; n = n.NextSibling) moving.Add(n);
                foreach (var n in moving) next.AppendChild(n);
            }
            paragraph = next;
            before = next.FirstChild;
            return next;
        }

        public void InsertBreak(BreakType breakType)
        {
            if (breakType == BreakType.PageBreak) { Insert(new Run(Document, ControlChar.PageBreak)); return; }
            if (breakType == BreakType.LineBreak) { Insert(new Run(Document, ControlChar.LineBreak)); return; }
            if (breakType == BreakType.ParagraphBreak) { InsertParagraph(); return; }
            // Any other break type adds a new, empty section after the current one and leaves the
            // text after the cursor where it was; Aspose.Words moves that text into the new
            // section and sets the section's start from the break type.
            var section = (Section)paragraph.GetAncestor(NodeType.Section);
            var newSection = new Section(Document) { PageSetup = section.PageSetup.Clone() };
            Document.InsertAfter(newSection, section);
            newSection.AppendChild(new Body(Document)).AppendChild(new Paragraph(Document));
            paragraph = newSection.Body.FirstParagraph;
            before = null;
        }

        public Field InsertField(string fieldCode) => InsertField(fieldCode, null);

        public Field InsertField(string fieldCode, string fieldValue)
        {
            // Only MERGEFIELD, DOCVARIABLE, HYPERLINK and PAGE get their own field type, and any
            // other code gets FieldUnknown; the result is the given text as it stands, empty when
            // none is given, whereas Aspose.Words knows every field type and updates the result
            // when no value is passed.
            var name = (fieldCode ?? "").Trim().Split(' ').FirstOrDefault()?.ToUpperInvariant();
            var type = name switch { "MERGEFIELD" => FieldType.FieldMergeField, "DOCVARIABLE" => FieldType.FieldDocVariable, "HYPERLINK" => FieldType.FieldHyperlink, "PAGE" => FieldType.FieldPage, _ => FieldType.FieldUnknown };
            var start = Insert(new FieldStart(Document, type));
            Insert(new Run(Document, fieldCode ?? ""));
            Insert(new FieldSeparator(Document, type));
            Insert(new Run(Document, fieldValue ?? ""));
            Insert(new FieldEnd(Document, type));
            return start.GetField();
        }

        public BookmarkStart StartBookmark(string bookmarkName) => Insert(new BookmarkStart(Document, bookmarkName));

        public BookmarkEnd EndBookmark(string bookmarkName) => Insert(new BookmarkEnd(Document, bookmarkName));

        /// <summary>
        /// In both InsertImage forms the new shape's Width and Height stay 0, whereas Aspose.Words
        /// sizes an inserted image from the image itself.
        /// </summary>
        public Drawing.Shape InsertImage(Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            return Insert(new Drawing.Shape(Document) { ImageBytes = ms.ToArray() });
        }

        public Drawing.Shape InsertImage(byte[] imageBytes) => Insert(new Drawing.Shape(Document) { ImageBytes = imageBytes ?? new byte[0] });
    }
}
