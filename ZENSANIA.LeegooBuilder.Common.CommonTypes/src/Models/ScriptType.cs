/*
 * Vertical text position used by IFontInfo.Script: baseline, superscript or subscript.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum ScriptType
    {
        Baseline,
        Superscript,
        Subscript
    }
}
