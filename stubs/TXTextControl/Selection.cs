// Stand-in for TX Text Control's Selection: the current range of a text part, its text and formatting.
using System.Drawing;
using System.Text;

namespace TXTextControl
{
    public class Selection
    {
        private readonly TextPart part;
        private int start;

        internal Selection(TextPart part) { this.part = part; }

        public int Start
        {
            get => Math.Min(start, part.Content.Length);
            set { start = Math.Max(0, Math.Min(value, part.Content.Length)); Length = 0; }
        }

        public int Length { get; set; }

        public string Text
        {
            get
            {
                int s = Start, l = Math.Max(0, Math.Min(Length, part.Content.Length - s));
                return part.Content.ToString(s, l);
            }
            set
            {
                int s = Start;
                part.Replace(s, Length, value);
                start = s + (value ?? "").Length;
                Length = 0;
            }
        }

        /// <summary>
        /// Setting Bold, FontName or the other formats here only stores the value and formats no
        /// text, unlike TX Text Control, which formats the selection.
        /// </summary>
        public int Baseline { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Strikeout { get; set; }
        public FontUnderlineStyle Underline { get; set; }
        public string FontName { get; set; } = "Arial";
        public int FontSize { get; set; } = 200;
        public Color ForeColor { get; set; } = Color.Black;
        public Color TextBackColor { get; set; } = Color.White;
        public string FormattingStyle { get; set; } = "[Normal]";
        public ListFormat ListFormat { get; set; } = new ListFormat();
        public ParagraphFormat ParagraphFormat
        {
            get => part.Paragraphs.GetItem(Start)?.Format ?? new ParagraphFormat();
            set { var p = part.Paragraphs.GetItem(Start); if (p != null) p.Format = value; }
        }

        internal void InsertPart(DocumentPart loaded)
        {
            int s = Start, l = Math.Max(0, Math.Min(Length, part.Content.Length - s));
            int length = loaded.Content.Length;
            part.InsertPart(loaded, s, l);
            start = s + length;
            Length = 0;
        }

        public void Load(byte[] data, BinaryStreamType type) => Load(data, type, null);

        public void Load(byte[] data, BinaryStreamType type, LoadSettings settings) => part.LoadContent(data, (int)type, settings, false);

        public void Load(string data, StringStreamType type) => Load(data, type, null);

        /// <summary>
        /// Whatever the type, the string loads as plain text, while TX Text Control reads it in the
        /// format the type names.
        /// </summary>
        public void Load(string data, StringStreamType type, LoadSettings settings) =>
            part.LoadContent(Encoding.UTF8.GetBytes(data ?? ""), FormatStore.PlainText, settings, false);

        private TextPart Selected()
        {
            if (Length <= 0) return part;
            int s = Start;
            return part.Extract(s, Math.Min(Length, part.Content.Length - s));
        }

        public void Save(out byte[] data, BinaryStreamType type) => Save(out data, type, null);

        public void Save(out byte[] data, BinaryStreamType type, SaveSettings settings) => data = FormatStore.Write(Selected(), (int)type);

        public void Save(out string data, StringStreamType type) => Save(out data, type, null);

        public void Save(out string data, StringStreamType type, SaveSettings settings) => data = Selected().Text;
    }
}
