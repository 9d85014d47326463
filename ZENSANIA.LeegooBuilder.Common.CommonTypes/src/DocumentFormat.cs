namespace ZENSANIA.LeegooBuilder.Common.CommonTypes
{
    /// <summary>
    /// File format of a stored or exported document (see DocumentInfo.FileExtension). It lives in the
    /// root namespace so that it wins over the DocumentFormat namespace of the OpenXml package; the
    /// numbers are those of CrmDocumentFormat.
    /// </summary>
    public enum DocumentFormat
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
        Txt = PlainText
    }
}
