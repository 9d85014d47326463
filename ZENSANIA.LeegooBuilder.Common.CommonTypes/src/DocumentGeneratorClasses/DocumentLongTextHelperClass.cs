/*
 * Pairs long-text file bytes with integer type and source codes and a flag for whether editing is
 * allowed.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentLongTextHelperClass
    {
        public byte[] FileData { get; set; }
        public int DocumentLongTextTypeEnum { get; set; }
        public int DocumentSourceEnum { get; set; }
        public bool AllowEditing { get; set; }
    }
}
