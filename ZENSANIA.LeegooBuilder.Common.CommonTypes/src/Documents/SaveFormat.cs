namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    /// <summary>
    /// File formats a document can be saved in.
    /// </summary>
    public enum SaveFormat
    {
        Unknown = 0,
        Doc,
        Dotm,
        Docx,
        OpenXml,
        Pdf,
        PDF = Pdf,
        Html,
        Text,
        Jpeg,
        Png,
        Xlsx
    }
}
