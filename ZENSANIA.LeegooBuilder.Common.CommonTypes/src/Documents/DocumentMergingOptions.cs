/*
 * Carries one merge setting, KeepSourceNumbering, and is marked as relevant to scripts.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    [IsScriptRelevant]
    public class DocumentMergingOptions
    {
        public bool KeepSourceNumbering { get; set; }
    }
}
