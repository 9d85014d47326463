// Stand-in for Aspose.Words tables: Table, Row and Cell nodes.
namespace Aspose.Words.Tables
{
    public class Table : CompositeNode
    {
        public Table(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Table;
        public RowCollection Rows => new RowCollection(this);
        public Row FirstRow => Children.OfType<Row>().FirstOrDefault();
        public Row LastRow => Children.OfType<Row>().LastOrDefault();
        public Story ParentStory => GetAncestor(typeof(Story)) as Story;
        public void EnsureMinimum() { if (FirstRow == null) AppendChild(new Row(Document)).EnsureMinimum(); }
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Table(doc), deep);
    }

    public class RowCollection : NodeCollection<Row>
    {
        internal RowCollection(Table table) : base(table, NodeType.Row, false) { }
    }

    public class Row : CompositeNode
    {
        public Row(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Row;
        public Table ParentTable => ParentNode as Table;
        public NodeCollection<Cell> Cells => new NodeCollection<Cell>(this, NodeType.Cell, false);
        public Cell FirstCell => Children.OfType<Cell>().FirstOrDefault();
        public Cell LastCell => Children.OfType<Cell>().LastOrDefault();
        public RowFormat RowFormat { get; set; } = new RowFormat();
        public bool IsFirstRow => ParentTable?.FirstRow == this;
        public bool IsLastRow => ParentTable?.LastRow == this;
        public void EnsureMinimum() { if (FirstCell == null) AppendChild(new Cell(Document)).EnsureMinimum(); }
        public override string GetText() => base.GetText() + "\a";
        /// <summary>
        /// A clone keeps the heading and break-across-pages settings but not Height, which starts
        /// again at 0; Aspose.Words copies all row formatting when it clones a row.
        /// </summary>
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Row(doc) { RowFormat = new RowFormat { HeadingFormat = RowFormat.HeadingFormat, AllowBreakAcrossPages = RowFormat.AllowBreakAcrossPages } }, deep);
    }

    public class RowFormat
    {
        public bool HeadingFormat { get; set; }
        public bool AllowBreakAcrossPages { get; set; } = true;
        public double Height { get; set; }
    }

    public class Cell : CompositeNode
    {
        public Cell(DocumentBase doc) : base(doc) { }
        public override NodeType NodeType => NodeType.Cell;
        public Row ParentRow => ParentNode as Row;
        public NodeCollection<Paragraph> Paragraphs => new NodeCollection<Paragraph>(this, NodeType.Paragraph, false);
        public Paragraph FirstParagraph => Children.OfType<Paragraph>().FirstOrDefault();
        public Paragraph LastParagraph => Children.OfType<Paragraph>().LastOrDefault();
        public CellFormat CellFormat { get; set; } = new CellFormat();
        public void EnsureMinimum() { if (FirstParagraph == null) AppendChild(new Paragraph(Document)); }
        public override string GetText() => base.GetText().TrimEnd('\r') + "\a";
        internal override Node CloneTo(DocumentBase doc, bool deep) => CloneChildren(new Cell(doc) { CellFormat = new CellFormat { Width = CellFormat.Width } }, deep);
    }

    public class CellFormat
    {
        public double Width { get; set; }
    }
}
