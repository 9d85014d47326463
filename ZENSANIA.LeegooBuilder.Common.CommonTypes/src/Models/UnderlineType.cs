/*
 * Underline style used by IFontInfo.Underline: none, single or double.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum UnderlineType
    {
        None,
        Single,
        Double
    }
}
