/*
 * Two enums classify dialog form items by kind and by value type; DropdownList and Int are
 * aliases, not new values.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper
{
    public enum FormItemType
    {
        Label,
        Basic,
        SingleSelection,
        MultiSelection,
        DropdownList = SingleSelection
    }

    public enum FormItemValueType
    {
        String,
        Bool,
        Number,
        Double,
        Int = Number
    }
}
