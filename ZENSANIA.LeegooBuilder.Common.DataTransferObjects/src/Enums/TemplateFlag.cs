/*
 * Template options with three distinct bits, so ShowInDocumentGenerator | IsSubsequent has the
 * value 3.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    [Flags]
    public enum TemplateFlag
    {
        None                       = 0b0000,
        ShowInDocumentGenerator    = 0b0001,
        IsSubsequent               = 0b0010,
        NeedsScopeOfServiceIndex   = 0b0100,
    }
}
