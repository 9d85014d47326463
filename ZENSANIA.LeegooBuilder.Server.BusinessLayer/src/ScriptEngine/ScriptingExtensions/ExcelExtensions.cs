using System.IO;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using Syncfusion.XlsIO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

/// <summary>
/// These are extension methods for Syncfusion XlsIO to make it easier to use in scripts
/// </summary>
[IsScriptRelevant]
public static class ExcelExtensions
{
    /// <summary>
    /// Opens an Excel file via a filename.
    /// </summary>
    /// <param name="workbooks">A list of <see cref="IWorkbook"/></param>
    /// <param name="filename">A filename to open</param>
    /// <returns></returns>
    public static IWorkbook Open(this IWorkbooks workbooks, string filename)
    {
        // The file is opened read-only and must already exist; a missing file fails instead of
        // being created empty.
        using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            // The stream is disposed as soon as Open returns, so the workbook must not need it
            // after loading.
            return workbooks.Open(stream);
        }
    }

    /// <summary>
    /// Opens an Excel file via byte array.
    /// </summary>
    /// <param name="workbooks">A list of <see cref="IWorkbook"/></param>
    /// <param name="excelData">The Excel file in a byte[] presentation</param>
    /// <returns></returns>
    public static IWorkbook Open(this IWorkbooks workbooks, byte[] excelData)
    {
        // Open reads from the byte array without copying it; the stream is disposed once Open
        // returns.
        using (var stream = new MemoryStream(excelData))
        {
            return workbooks.Open(stream);
        }
    }

    /// <summary>
    /// Saves a current workbook to a filename
    /// </summary>
    /// <param name="workbook"><see cref="IWorkbook"/> to save to a filename </param>
    /// <param name="filename">The filename to save to</param>
    public static void SaveAs(this IWorkbook workbook, string filename)
    {
        // FileMode.Create truncates an existing file before saving.
        using (var stream = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite))
        {
            workbook.SaveAs(stream);
        }
    }
}
