/*
 * Holds a snapshot of a selection's character, indent, list, paragraph and section formatting as
 * plain settable properties. Nothing shown here reads the values from a text control or applies
 * them back.
 */
using System.Drawing;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

internal class SelectionTextFormatting
{
    public int BaseLine { get; set; }

    public bool Bold { get; set; }

    public bool DecreaseIndent { get; set; }

    public string FontName { get; set; }

    public int FontSize { get; set; }

    /// <summary>
    /// This is a System.Drawing.Color struct, so an instance that is never set holds Color.Empty.
    /// </summary>
    public Color ForeColor { get; set; }

    public string FormattingStyle { get; set; }

    public bool IncreaseIndent { get; set; }

    public bool Italic { get; set; }

    public ListFormat ListFormat { get; set; }

    public ParagraphFormat ParagraphFormat { get; set; }

    public SectionFormat SectionFormat { get; set; }

    public bool StrikeOut { get; set; }

    public Color TextBackColor { get; set; }

    public FontUnderlineStyle Underline { get; set; }
}
