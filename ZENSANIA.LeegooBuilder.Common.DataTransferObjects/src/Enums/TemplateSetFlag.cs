/*
 * Bit flags for template sets, with NeedsScopeOfServiceIndex as the only defined bit.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    public enum TemplateSetFlag
    {
        None                       = 0b0000,
        NeedsScopeOfServiceIndex   = 0b0001,
    }
}
