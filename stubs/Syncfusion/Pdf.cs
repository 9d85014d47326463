// Stand-in for Syncfusion.Pdf: documents as lists of pages with bookmarks. Loaded PDFs are read for their page
// count; saving writes a plain PDF with empty A4 pages (drawn images are not embedded) and the bookmarks as outline.
using System.Text;
using System.Text.RegularExpressions;
using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Pdf
{
    public class PdfPageBase
    {
        internal PdfPageBase() { }
    }

    public class PdfPage : PdfPageBase
    {
        public PdfGraphics Graphics { get; } = new PdfGraphics();
    }

    public class PdfPageCollection : IEnumerable<PdfPageBase>
    {
        internal readonly List<PdfPageBase> Items = new List<PdfPageBase>();
        public int Count => Items.Count;
        public PdfPageBase this[int index] => Items[index];
        public PdfPage Add() { var page = new PdfPage(); Items.Add(page); return page; }
        public IEnumerator<PdfPageBase> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class PdfDocumentBase
    {
        internal readonly PdfPageCollection PageList = new PdfPageCollection();
        public PdfBookmarkBase Bookmarks { get; } = new PdfBookmarkBase();
        public virtual void Close(bool completely) { }
        public void Close() => Close(false);
    }

    public class PdfDocument : PdfDocumentBase
    {
        public bool EnableMemoryOptimization { get; set; }
        public PdfPageCollection Pages => PageList;

        // Appends the source's pages; its bookmarks point at the appended pages.
        public static void Merge(PdfDocumentBase destination, PdfDocumentBase source)
        {
            destination.PageList.Items.AddRange(source.PageList.Items);
            foreach (var b in source.Bookmarks.Items) destination.Bookmarks.Items.Add(b);
        }

        /// <summary>
        /// Every page is written as an empty A4 page and the bookmarks as a flat outline, whereas
        /// Syncfusion writes each page's content, including drawn images.
        /// </summary>
        public void Save(Stream stream)
        {
            var pages = PageList.Items;
            if (pages.Count == 0) pages.Add(new PdfPage());
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R{0} >>", null };
            var kids = new List<int>();
            foreach (var _ in pages)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>");
                kids.Add(objects.Count);
            }
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids.Select(k => k + " 0 R"))}] /Count {kids.Count} >>";
            var marks = Bookmarks.Items;
            string outlines = "";
            if (marks.Count > 0)
            {
                int outlineRoot = objects.Count + 1, first = outlineRoot + 1;
                objects.Add($"<< /Type /Outlines /First {first} 0 R /Last {first + marks.Count - 1} 0 R /Count {marks.Count} >>");
                for (int i = 0; i < marks.Count; i++)
                {
                    int page = Math.Max(0, pages.IndexOf(marks[i].Destination?.Page));
                    var entry = $"<< /Title ({Escape(marks[i].Title)}) /Parent {outlineRoot} 0 R /Dest [{kids[page]} 0 R /XYZ 0 842 0]";
                    if (i > 0) entry += $" /Prev {first + i - 1} 0 R";
                    if (i + 1 < marks.Count) entry += $" /Next {first + i + 1} 0 R";
                    objects.Add(entry + " >>");
                }
                outlines = $" /Outlines {outlineRoot} 0 R";
            }
            objects[0] = string.Format(objects[0], outlines);
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Encoding.ASCII.GetByteCount(sb.ToString()));
                sb.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = Encoding.ASCII.GetByteCount(sb.ToString());
            sb.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append($"{o:D10} 00000 n \n");
            sb.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string Escape(string text) =>
            new string((text ?? "").Select(c => c < 128 ? c : '?').ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
    }
}

namespace Syncfusion.Pdf.Parsing
{
    public class PdfLoadedDocument : PdfDocumentBase
    {
        // Counts the page objects of the file.
        public PdfLoadedDocument(Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            var text = Encoding.Latin1.GetString(ms.ToArray());
            // Pages are found by a regex over the raw bytes and keep none of the source content,
            // whereas Syncfusion parses the file's page tree and keeps each page's content.
            int count = Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
            for (int i = 0; i < count; i++) PageList.Items.Add(new PdfPage());
        }

        public PdfPageCollection Pages => PageList;
    }
}

namespace Syncfusion.Pdf.Graphics
{
    public class PdfGraphics
    {
        public SizeF ClientSize { get; } = new SizeF(515, 762);
        internal readonly List<PdfImage> Images = new List<PdfImage>();
        /// <summary>
        /// Only records the image: the position and size are ignored and Save does not draw it,
        /// whereas Syncfusion places the image on the page at the given bounds.
        /// </summary>
        public void DrawImage(PdfImage image, float x, float y, float width, float height) => Images.Add(image);
    }

    public abstract class PdfImage
    {
        public byte[] Data { get; protected set; }
        public float Width { get; protected set; }
        public float Height { get; protected set; }

        public static PdfImage FromStream(Stream stream)
        {
            using var ms = new MemoryStream();
            stream.CopyTo(ms);
            return new PdfBitmap(ms.ToArray());
        }
    }

    // Reads the pixel size of PNG and JPEG data.
    public class PdfBitmap : PdfImage
    {
        public PdfBitmap(byte[] data)
        {
            Data = data;
            if (data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                Width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                Height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return;
            }
            for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8;)
            {
                if (data[i] != 0xFF) break;
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    Height = (data[i + 5] << 8) | data[i + 6];
                    Width = (data[i + 7] << 8) | data[i + 8];
                    return;
                }
                i += 2 + length;
            }
        }
    }
}

namespace Syncfusion.Pdf.Interactive
{
    public class PdfDestination
    {
        public PdfDestination(PdfPageBase page, PointF location) { Page = page; Location = location; }
        public PdfPageBase Page { get; }
        public PointF Location { get; }
    }

    public class PdfBookmark
    {
        internal PdfBookmark(string title) { Title = title; }
        public string Title { get; set; }
        public PdfDestination Destination { get; set; }
    }

    public class PdfBookmarkBase
    {
        internal readonly List<PdfBookmark> Items = new List<PdfBookmark>();
        public int Count => Items.Count;
        public PdfBookmark Insert(int index, string title)
        {
            var bookmark = new PdfBookmark(title);
            Items.Insert(index, bookmark);
            return bookmark;
        }
        public PdfBookmark Add(string title) => Insert(Items.Count, title);
    }
}
