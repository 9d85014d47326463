/*
 * Groups character and paragraph formatting values for text-control output: font name and size,
 * baseline, fore and background colors, bold, italic, strikeout, underline style, and list and
 * paragraph formats.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using System.Drawing;
	using TXTextControl;

	public class DocumentFormatSettings
	{
		public ParagraphFormat ParagraphFormat { get; set; }

		public string FontName { get; set; }

		public int Baseline { get; set; }

		public bool Bold { get; set; }

		public Color ForeColor { get; set; }

		public bool Italic { get; set; }

		public ListFormat ListFormat { get; set; }

		public bool Strikeout { get; set; }

		public Color TextBackColor { get; set; }

		public int FontSize { get; set; }

		public FontUnderlineStyle Underline { get; set; }
	}
}
