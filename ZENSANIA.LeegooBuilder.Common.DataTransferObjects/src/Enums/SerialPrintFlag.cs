/*
 * Options for serial printing, where each member owns one distinct bit so the members can be
 * combined with OR.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    public enum SerialPrintFlag
    {
        None                   = 0b000000,
        OutputConditionByScript= 0b000001,
        ComponentFilterByScript= 0b000010,
        UsesScopeOfServiceIndex= 0b000100,
        UsesChangeHistory      = 0b001000,
        /// <summary>
        /// For example, Trim | ExcludeEntryComponent gives 0b110000, which is 48.
        /// </summary>
        Trim                   = 0b010000,
        ExcludeEntryComponent  = 0b100000,
    }
}
