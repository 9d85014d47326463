/*
 * Maps a CRM document format to the SaveFormat used when saving, falling back to PDF for Unknown,
 * Rtf and any value the switch does not name.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public static class FormatConverter
    {
        public static SaveFormat CrmDocumentFormatToSaveFormat(CrmDocumentFormat crmFormat)
        {
            // Unknown, both PDF variants and Rtf fall through to Pdf; Html, Text, Docx and Doc map
            // to the SaveFormat of the same name.
            switch (crmFormat)
            {
                case CrmDocumentFormat.Unknown:
                case CrmDocumentFormat.Pdf:
                case CrmDocumentFormat.PdfA2b:
                case CrmDocumentFormat.Rtf:
                    // Pdf/A-2b export delivered for conformance at least, Rtf is on other hand waste of time
                    return SaveFormat.Pdf;
                case CrmDocumentFormat.Html:
                    return SaveFormat.Html;
                case CrmDocumentFormat.Text:
                    return SaveFormat.Text;
                case CrmDocumentFormat.Docx:
                    return SaveFormat.Docx;
                case CrmDocumentFormat.Doc:
                    return SaveFormat.Doc;
            }
            // Reached only for values not named in the switch, such as an integer cast to the enum
            // outside its defined members.
            return SaveFormat.Pdf;
        }
    }
}
