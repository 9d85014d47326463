/*
 * CRM document formats. The trailing members are aliases that share the numbers of earlier
 * members, so PdfA2b equals Pdfa (1) and Text equals PlainText (7).
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Specifies the available CRM document format
    /// </summary>
    [IsScriptRelevant]
    public enum CrmDocumentFormat
    {
        Pdf = 0,
        Pdfa = 1,
        Html = 2,
        Internal = 3,
        InternalAnsi = 4,
        MSWord = 5,
        MSWordDoc = 6,
        PlainText = 7,
        PlainAnsiText = 8,
        Rtf = 9,
        Unknown = -1,
        PdfA2b = Pdfa,
        Docx = MSWord,
        Doc = MSWordDoc,
        Text = PlainText
    }
}
