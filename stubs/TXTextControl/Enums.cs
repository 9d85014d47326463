// Stand-in for TX Text Control: the enumerations the callers name.
namespace TXTextControl
{
    public enum TextFieldPosition { Start }
    public enum BinaryStreamType { InternalFormat = 1, InternalUnicodeFormat = 2, InternalAnsi = 3, InternalUnicode = 4, MSWord = 5, MSWordDoc = 6, WordprocessingML = 7, RichTextFormat = 8, TextFormat = 9, AdobePDF = 10, AdobePDFA = 11 }

    public enum StreamType { InternalAnsi = 1, InternalUnicode = 2, MSWord = 3, MSWordDoc = 4, WordprocessingML = 5, RichTextFormat = 6, HTMLFormat = 7, AnsiText = 8, PlainText = 9, AdobePDF = 10, AdobePDFA = 11 }

    public enum StringStreamType { RichTextFormat = 1, HTMLFormat = 2, PlainText = 3 }

    [Flags]
    public enum FindOptions { None = 0, MatchCase = 1, NoMessageBox = 2, Reverse = 4, ReverseSearch = 4, MatchWholeWord = 8 }

    [Flags]
    public enum HeaderFooterType { Header = 1, FirstHeader = 2, Footer = 4, FirstFooter = 8, FirstPageHeader = 16, FirstPageFooter = 32 }

    [Flags]
    public enum AppendSettings { None = 0, StartWithNewSection = 1, UseSectionHeaderFooter = 2, AddTextAtEnd = 4, ResolveConflictOptions = 8 }

    public enum ListType { None = 0, Bulleted = 1, Numbered = 2, NoNumber = 3 }

    public enum TableAddPosition { Before = 0, After = 1 }

    [Flags]
    public enum TextFieldType { Normal = 1, DropDown = 2, All = 0xFF }

    public enum ApplicationFieldFormat { None = 0, Text = 1, MSWord = 2 }

    public enum MeasuringUnit { Twips = 0, Inch = 1, Centimeters = 2, Points = 3 }

    public enum HorizontalAlignment { Left = 0, Right = 1, Center = 2, Justify = 3 }

    public enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2 }

    public enum TabType { LeftTab = 1, RightTab = 2, CenterTab = 3, DecimalTab = 4 }


    public enum FontUnderlineStyle { None = 0, Single = 1, Double = 2, Dotted = 3 }

    public enum ReadingDirection { LeftToRight = 0, RightToLeft = 1 }
}
