/*
 * Result of value substitution, offering a text result, a document byte array and merging options;
 * all three start null.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    [IsScriptRelevant]
    public class SubstituteValueResult
    {
        public string Result { get; set; }

        public byte[] Document { get; set; }

        public DocumentMergingOptions MergingOptions { get; set; }

        public SubstituteValueResult()
        {
        }
    }
}
