/*
 * Groups a long-text string with a TX Text Control table cell and a byte array; the class has no
 * logic, only settable properties.
 */
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentLongtextInformationParameterClass
    {
        public DocumentLongtextInformationParameterClass()
        {
        }

        public string LongtextInformation { get; set; }
        public TableCell TableCell { get; set; }
        public byte[] ByteArray { get; set; }

    }
}
