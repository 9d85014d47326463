// Stand-in for TX Text Control's ServerTextControl: a document in memory (text, fields, tables,
// sections with headers and footers), loaded from and saved to .docx.
using System.Text;

namespace TXTextControl
{
    public class ServerTextControl : TextPart, IDisposable
    {
        internal readonly List<Section> SectionList = new List<Section>();

        public ServerTextControl() { SectionList.Add(new Section(this)); }

        internal HeaderFooter ActiveHeaderFooter;

        public bool IsCreated { get; private set; }
        public MeasuringUnit PageUnit { get; set; } = MeasuringUnit.Twips;
        public ParagraphFormat ParagraphFormat => Selection.ParagraphFormat;
        public InlineStyleCollection InlineStyles { get; } = new InlineStyleCollection();
        public HypertextLinkCollection HypertextLinks { get; } = new HypertextLinkCollection();
        public TrackedChangeCollection TrackedChanges { get; } = new TrackedChangeCollection();
        public SectionCollection Sections => new SectionCollection(this);
        public HeaderFooterCollection HeadersAndFooters => Sections.GetItem().HeadersAndFooters;
        public int Pages => PageCollection.Build(this).Count;

        public PageMargins PageMargins
        {
            get => Sections.GetItem().Format.PageMargins;
            set { foreach (var s in SectionList) s.Format.PageMargins = value; }
        }

        public PageSize PageSize
        {
            get => Sections.GetItem().Format.PageSize;
            set { foreach (var s in SectionList) s.Format.PageSize = value; }
        }

        /// <summary>
        /// Only sets IsCreated and returns true, so no control is actually set up here, unlike TX
        /// Text Control's Create.
        /// </summary>
        public bool Create() { IsCreated = true; return true; }

        public void Dispose() => IsCreated = false;

        public void ResetContents() => ClearAll();

        public void Clear() => ClearAll();

        public void Select(int start, int length)
        {
            Selection.Start = start;
            Selection.Length = length;
        }

        public PageCollection GetPages() => PageCollection.Build(this);

        internal override IEnumerable<Span> ExtraSpans() => SectionList.Skip(1).Select(s => s.Span);

        internal override void ClearAll()
        {
            base.ClearAll();
            SectionList.Clear();
            SectionList.Add(new Section(this));
        }

        internal Section SectionAt(int pos)
        {
            SectionList[0].Span.Pos = 0;
            return SectionList.LastOrDefault(s => s.Span.Pos <= pos) ?? SectionList[0];
        }

        internal override void TakeWhole(DocumentPart loaded)
        {
            ClearAll();
            InsertPart(loaded, 0, 0);
            SectionList.Clear();
            AddSections(loaded, 0);
            SectionList[0].Span.Pos = 0;
        }

        private void AddSections(DocumentPart loaded, int offset)
        {
            var sections = loaded.Sections.Count > 0 ? loaded.Sections : new List<SectionData> { new SectionData() };
            foreach (var data in sections)
            {
                var section = new Section(this) { Format = data.Format };
                section.Span.Pos = offset + data.Pos;
                foreach (var hf in data.HeadersFooters)
                {
                    var item = section.HeadersAndFooters.Add(hf.Key);
                    item.InsertPart(hf.Value, 0, 0);
                    if (data.Distances.TryGetValue(hf.Key, out var d)) item.Distance = d;
                }
                SectionList.Add(section);
            }
        }

        public void Load(byte[] data, BinaryStreamType type) => Load(data, type, null);

        public void Load(byte[] data, BinaryStreamType type, LoadSettings settings) => LoadContent(data, (int)type, settings, true);

        public void Load(string data, StringStreamType type) => Load(data, type, null);

        /// <summary>
        /// The type is ignored and the string is always loaded as plain text, whereas TX Text
        /// Control parses it in the format that the type names, such as HTML or RTF.
        /// </summary>
        public void Load(string data, StringStreamType type, LoadSettings settings) =>
            LoadContent(Encoding.UTF8.GetBytes(data ?? ""), FormatStore.PlainText, settings, true);

        public void Load(string fileName, StreamType type) => Load(fileName, type, null);

        public void Load(string fileName, StreamType type, LoadSettings settings) =>
            LoadContent(File.ReadAllBytes(fileName), FormatStore.FromStreamType(type), settings, true);

        public void Save(out byte[] data, BinaryStreamType type) => Save(out data, type, null);

        /// <summary>
        /// The settings argument is ignored here, unlike TX Text Control, which applies it to the
        /// saved document.
        /// </summary>
        public void Save(out byte[] data, BinaryStreamType type, SaveSettings settings) => data = FormatStore.Write(this, (int)type);

        public void Save(out string data, StringStreamType type) => Save(out data, type, null);

        /// <summary>
        /// Gives the plain text whatever the type, where TX Text Control writes the string in the
        /// requested format.
        /// </summary>
        public void Save(out string data, StringStreamType type, SaveSettings settings) => data = Text;

        public void Save(string fileName, StreamType type) => Save(fileName, type, null);

        public void Save(string fileName, StreamType type, SaveSettings settings) =>
            File.WriteAllBytes(fileName, FormatStore.Write(this, FormatStore.FromStreamType(type)));

        public void Append(byte[] data, BinaryStreamType type, AppendSettings settings)
        {
            var loaded = FormatStore.Read(data, (int)type);
            int offset = Content.Length;
            if (settings.HasFlag(AppendSettings.StartWithNewSection))
            {
                if (offset > 0 && Content[offset - 1] != '\n') { Replace(offset, 0, "\n"); offset++; }
                if (!settings.HasFlag(AppendSettings.UseSectionHeaderFooter))
                    foreach (var s in loaded.Sections) s.HeadersFooters.Clear();
                InsertPart(loaded, offset, 0);
                AddSections(loaded, offset);
                return;
            }
            InsertPart(loaded, offset, 0);
        }
    }
}
