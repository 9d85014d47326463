// Stand-in for Syncfusion.XlsIO: a workbook is kept as the bytes it was opened from and saved back unchanged;
// the renderer does not convert workbooks to PDF.
namespace Syncfusion.XlsIO
{
    public enum ExcelVersion { Excel97to2003 = 0, Excel2007 = 1, Excel2010 = 2, Excel2013 = 3, Excel2016 = 4, Xlsx = 5 }

    public enum ExcelOpenType { Automatic = 0, CSV = 1, SpreadsheetML = 2 }

    public interface IWorkbook : IDisposable
    {
        byte[] Data { get; }
        void SaveAs(Stream stream);
        void Close();
    }

    public interface IWorkbooks
    {
        int Count { get; }
        IWorkbook Open(Stream stream);
        IWorkbook Open(Stream stream, ExcelOpenType openType);
    }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public class ExcelEngine : IDisposable
    {
        public IApplication Excel { get; } = new Application();
        public void Dispose() { }

        private sealed class Application : IApplication
        {
            public ExcelVersion DefaultVersion { get; set; } = ExcelVersion.Excel2013;
            public IWorkbooks Workbooks { get; } = new WorkbookList();
        }

        private sealed class WorkbookList : IWorkbooks
        {
            private readonly List<IWorkbook> books = new List<IWorkbook>();
            public int Count => books.Count;
            public IWorkbook Open(Stream stream) => Open(stream, ExcelOpenType.Automatic);
            public IWorkbook Open(Stream stream, ExcelOpenType openType)
            {
                using var ms = new MemoryStream();
                stream.CopyTo(ms);
                var book = new Workbook(ms.ToArray());
                books.Add(book);
                return book;
            }
        }

        private sealed class Workbook : IWorkbook
        {
            internal Workbook(byte[] data) { Data = data; }
            public byte[] Data { get; }
            /// <summary>
            /// Writes back the bytes the workbook was opened from, unchanged, whereas Syncfusion
            /// serialises the workbook in the chosen format.
            /// </summary>
            public void SaveAs(Stream stream) => stream.Write(Data, 0, Data.Length);
            public void Close() { }
            public void Dispose() { }
        }
    }
}

namespace Syncfusion.XlsIORenderer
{
    public class XlsIORenderer
    {
        /// <summary>
        /// Always throws, whereas Syncfusion's renderer converts the workbook to a PDF document.
        /// </summary>
        public Syncfusion.Pdf.PdfDocument ConvertToPDF(Syncfusion.XlsIO.IWorkbook workbook) =>
            throw new NotSupportedException("The spreadsheet stand-in does not render workbooks to PDF.");
    }
}
