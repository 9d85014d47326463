/*
 * Carries one generated document between steps. It holds the first-page and following-page header
 * and footer objects, their byte-array forms, the page margins with their measuring unit, the
 * document bytes and a free-form tag.
 */
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Valueholder zur Übergabe einer Menge von verschiedenen Dokumenten und Doku-Informationen.
/// </summary>
public class GeneratedDocumentResultClass
{
    public HeaderFooter FirstHeader { get; set; }
    public HeaderFooter Header { get; set; }
    public HeaderFooter FirstFooter { get; set; }
    public HeaderFooter Footer { get; set; }

    public byte[] FirstHeaderByteArray { get; set; }
    public byte[] HeaderByteArray { get; set; }
    public byte[] FirstFooterByteArray { get; set; }
    public byte[] FooterByteArray { get; set; }

    public PageMargins PageMargin { get; set; }
    public MeasuringUnit PageUnit { get; set; }
    public byte[] FileData { get; set; }
    public string Tag { get; set; }
}
