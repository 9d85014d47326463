/*
 * Bit flags for proposals, with DisableRevisionTracking as bit 0.
 */
using System;
// using ZENSANIA.LeegooBuilder.Common.CodeGeneratorAttributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    [IsScriptRelevant]
    public enum ProposalFlag
    {
        None                       = 0b0000,
        /// <summary>
        /// ~0 equals -1, so All has every bit set, whether that bit is named here or not.
        /// </summary>
        All                        = ~0,
        DisableRevisionTracking    = 0b0001,
    }
}
