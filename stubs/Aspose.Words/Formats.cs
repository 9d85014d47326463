// Stand-in for Aspose.Words: fonts, paragraph and page formats, lists and the enumerations the callers name.
using System.Drawing;

namespace Aspose.Words
{
    public enum SaveFormat { Unknown = 0, Doc = 10, Dot = 11, Docx = 20, Docm = 21, Dotx = 22, Dotm = 23, FlatOpc = 24, Rtf = 30, Text = 70, Pdf = 40, Html = 50, Jpeg = 104, Png = 101 }
    public enum LoadFormat { Auto = 0, Doc = 10, Docx = 20, Rtf = 30, Text = 62 }
    public enum ImportFormatMode { UseDestinationStyles = 0, KeepSourceFormatting = 1, KeepDifferentStyles = 2 }
    public enum HeaderFooterType { HeaderEven = 0, HeaderPrimary = 1, FooterEven = 2, FooterPrimary = 3, HeaderFirst = 4, FooterFirst = 5 }
    public enum BreakType { ParagraphBreak = 0, PageBreak = 1, ColumnBreak = 2, SectionBreakContinuous = 3, SectionBreakNewColumn = 4, SectionBreakNewPage = 5, LineBreak = 6 }
    public enum Orientation { Portrait = 1, Landscape = 2 }
    public enum PaperSize { A3 = 0, A4 = 1, A5 = 2, Letter = 6, Legal = 7, Custom = 16 }
    public enum Margins { Normal = 0, Narrow = 1, Moderate = 2, Wide = 3, Mirrored = 4, Custom = 5 }
    public enum SectionStart { Continuous = 0, NewColumn = 1, NewPage = 2, EvenPage = 3, OddPage = 4 }
    public enum LineSpacingRule { AtLeast = 0, Exactly = 1, Multiple = 2 }
    public enum StyleIdentifier { Normal = 0, Heading1 = 1, Heading2 = 2, Heading3 = 3, User = 4094, Nil = 4095 }
    public enum Underline { None = 0, Single = 1, Double = 3, Dotted = 4 }
    public enum NumberStyle { Arabic = 0, UppercaseRoman = 1, LowercaseRoman = 2, UppercaseLetter = 3, LowercaseLetter = 4, Bullet = 23, None = 255 }
    public enum ParagraphAlignment { Left = 0, Center = 1, Right = 2, Justify = 3 }

    public class Font
    {
        public string Name { get; set; } = "Times New Roman";
        public double Size { get; set; } = 12;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Hidden { get; set; }
        public bool StrikeThrough { get; set; }
        public bool Outline { get; set; }
        public bool Shadow { get; set; }
        public bool SmallCaps { get; set; }
        public bool Subscript { get; set; }
        public bool Superscript { get; set; }
        public double Spacing { get; set; }
        public Color Color { get; set; } = Color.Empty;
        public Color HighlightColor { get; set; } = Color.Empty;
        public Color UnderlineColor { get; set; } = Color.Empty;
        public Underline Underline { get; set; }
        public Style Style { get; set; }
        public StyleIdentifier StyleIdentifier { get; set; } = StyleIdentifier.Normal;
        public string StyleName { get; set; } = "Default Paragraph Font";
        internal Font Clone() => (Font)MemberwiseClone();
    }

    public enum StyleType { Paragraph = 1, Character = 2, Table = 3, List = 4 }

    public class Style
    {
        public string Name { get; set; } = "";
        public StyleType Type { get; set; } = StyleType.Paragraph;
        public StyleIdentifier StyleIdentifier { get; set; }
    }

    public class StyleCollection : List<Style>
    {
        public StyleCollection() { Add(new Style { Name = "Normal", Type = StyleType.Paragraph, StyleIdentifier = StyleIdentifier.Normal }); }
        public Style this[string name] => this.FirstOrDefault(s => s.Name == name);
    }

    // Named by a caller's using alias only.
    public interface IExtensionContext { }

    public class ParagraphFormat
    {
        public double LineSpacing { get; set; } = 12;
        public LineSpacingRule LineSpacingRule { get; set; } = LineSpacingRule.Multiple;
        public ParagraphAlignment Alignment { get; set; }
        public Style Style { get; set; } = new Style { Name = "Normal" };
        public string StyleName { get => Style?.Name; set => Style = new Style { Name = value }; }
        public StyleIdentifier StyleIdentifier { get; set; }
        public bool PageBreakBefore { get; set; }
        public bool KeepWithNext { get; set; }
        public double LeftIndent { get; set; }
        public double SpaceBefore { get; set; }
        public double SpaceAfter { get; set; }
        internal ParagraphFormat Clone() => (ParagraphFormat)MemberwiseClone();
    }

    public class ListFormat
    {
        public Lists.List List { get; set; }
        public int ListLevelNumber { get; set; }
        public bool IsListItem => List != null;
        public Lists.ListLevel ListLevel => List?.ListLevels[ListLevelNumber];
        public void RemoveNumbers() => List = null;
        internal ListFormat Clone() => (ListFormat)MemberwiseClone();
    }

    public class PageSetup
    {
        public double PageWidth { get; set; } = 595.3;
        public double PageHeight { get; set; } = 841.9;
        public double LeftMargin { get; set; } = 70.85;
        public double RightMargin { get; set; } = 70.85;
        public double TopMargin { get; set; } = 70.85;
        public double BottomMargin { get; set; } = 56.7;
        public double HeaderDistance { get; set; } = 35.4;
        public double FooterDistance { get; set; } = 35.4;
        public double Gutter { get; set; }
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public PaperSize PaperSize { get; set; } = PaperSize.A4;
        public Margins Margins { get; set; } = Margins.Custom;
        public SectionStart SectionStart { get; set; } = SectionStart.NewPage;
        public bool DifferentFirstPageHeaderFooter { get; set; }
        public bool RestartPageNumbering { get; set; }
        internal PageSetup Clone() => (PageSetup)MemberwiseClone();

        public void ClearFormatting()
        {
            var d = new PageSetup();
            PageWidth = d.PageWidth; PageHeight = d.PageHeight; LeftMargin = d.LeftMargin; RightMargin = d.RightMargin;
            TopMargin = d.TopMargin; BottomMargin = d.BottomMargin; HeaderDistance = d.HeaderDistance; FooterDistance = d.FooterDistance;
            Gutter = 0; Orientation = d.Orientation; PaperSize = d.PaperSize; SectionStart = d.SectionStart;
        }
    }

    public static class ControlChar
    {
        public const string LineBreak = "\v";
        public const string ParagraphBreak = "\r";
        public const string PageBreak = "\f";
        public const string SectionBreak = "\f";
        public const string Tab = "\t";
        public const string Cell = "\a";
    }

    public static class ConvertUtil
    {
        public static double MillimeterToPoint(double millimeters) => millimeters * 72.0 / 25.4;
        public static double PointToInch(double points) => points / 72.0;
        public static double InchToPoint(double inches) => inches * 72.0;
    }

    public static class FileFormatUtil
    {
        public static string SaveFormatToExtension(SaveFormat saveFormat) => saveFormat switch
        {
            SaveFormat.Doc => ".doc", SaveFormat.Dot => ".dot", SaveFormat.Docm => ".docm", SaveFormat.Dotx => ".dotx",
            SaveFormat.Dotm => ".dotm", SaveFormat.Rtf => ".rtf", SaveFormat.Text => ".txt", SaveFormat.Pdf => ".pdf",
            SaveFormat.Html => ".html", SaveFormat.Jpeg => ".jpeg", SaveFormat.Png => ".png", _ => ".docx",
        };

        public static SaveFormat ExtensionToSaveFormat(string extension) =>
            Enum.GetValues<SaveFormat>().FirstOrDefault(f => f != SaveFormat.Unknown && SaveFormatToExtension(f).Equals(extension, StringComparison.OrdinalIgnoreCase)) is var f && f != SaveFormat.Unknown ? f : SaveFormat.Docx;
    }

    public class CleanupOptions
    {
        public bool UnusedLists { get; set; }
        public bool UnusedStyles { get; set; }
    }

    public class ImportFormatOptions
    {
        public bool SmartStyleBehavior { get; set; }
        public bool KeepSourceNumbering { get; set; }
        public bool IgnoreTextBoxes { get; set; } = true;
    }

    // Copies nodes from one document into another.
    public class NodeImporter
    {
        private readonly DocumentBase destination;

        public NodeImporter(DocumentBase srcDoc, DocumentBase dstDoc, ImportFormatMode importFormatMode) : this(srcDoc, dstDoc, importFormatMode, null) { }

        /// <summary>
        /// This stub ignores the source document, the import format mode and the options; it only
        /// keeps the destination. Aspose.Words uses the mode and options to decide how styles,
        /// formatting and numbering of imported nodes are kept or mapped.
        /// </summary>
        public NodeImporter(DocumentBase srcDoc, DocumentBase dstDoc, ImportFormatMode importFormatMode, ImportFormatOptions importFormatOptions)
        {
            destination = dstDoc;
        }

        public Node ImportNode(Node srcNode, bool isImportChildren) => destination.ImportNode(srcNode, isImportChildren);
    }

    // Licence stand-in: no key is a valid licence here, so every SetLicense call is refused.
    public class License
    {
        private const string Refused = "The given Aspose.Words licence is no valid licence: this stand-in accepts no licence key.";

        public bool IsLicensed => false;

        public void SetLicense(string licenseName) => throw new InvalidOperationException(Refused);

        public void SetLicense(Stream stream) => throw new InvalidOperationException(Refused);
    }
}

namespace Aspose.Words.Lists
{
    public class ListLevel
    {
        public Font Font { get; } = new Font();
        public string NumberFormat { get; set; } = "\x0000.";
        public double NumberPosition { get; set; }
        public NumberStyle NumberStyle { get; set; } = NumberStyle.Arabic;
        public double TextPosition { get; set; }
        public int StartAt { get; set; } = 1;
    }

    public class ListLevelCollection : IEnumerable<ListLevel>
    {
        private readonly List<ListLevel> levels = Enumerable.Range(0, 9).Select(_ => new ListLevel()).ToList();
        public int Count => levels.Count;
        public ListLevel this[int index] => levels[index];
        public IEnumerator<ListLevel> GetEnumerator() => levels.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class List
    {
        private static int nextId;
        public int ListId { get; } = Interlocked.Increment(ref nextId);
        public bool IsMultiLevel { get; set; } = true;
        public ListLevelCollection ListLevels { get; } = new ListLevelCollection();
    }

    public class ListCollection : List<List>
    {
        /// <summary>
        /// This stub copies only IsMultiLevel; the copy gets fresh default levels. In Aspose.Words,
        /// AddCopy also copies the list's level definitions (number format, style, positions and
        /// font) into the new list.
        /// </summary>
        public List AddCopy(List srcList)
        {
            var copy = new List { IsMultiLevel = srcList.IsMultiLevel };
            Add(copy);
            return copy;
        }
    }
}

namespace Aspose.Words.Properties
{
    public class BuiltInDocumentProperties
    {
        public string Title { get; set; } = "";
        public string Author { get; set; } = "";
        public string Subject { get; set; } = "";
        public string Template { get; set; } = "";
        public int Bytes { get; set; }
        public int Pages { get; set; }
        internal BuiltInDocumentProperties Clone() => (BuiltInDocumentProperties)MemberwiseClone();
    }
}
