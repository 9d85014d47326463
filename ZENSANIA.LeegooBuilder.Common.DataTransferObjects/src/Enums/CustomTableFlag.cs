/*
 * Bit flags for custom tables, where None is zero and IsDynamicEntityRelevant is bit 0.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    public enum CustomTableFlag
    {
        None                       = 0b0000,
        IsDynamicEntityRelevant    = 0b0001,
    }
}
