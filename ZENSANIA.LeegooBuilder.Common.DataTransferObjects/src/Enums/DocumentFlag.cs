/*
 * Bit flags for documents, where None is zero and CopyRelevant is bit 0.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    public enum DocumentFlag
    {
        None                       = 0b0000,
        CopyRelevant               = 0b0001,
    }
}
