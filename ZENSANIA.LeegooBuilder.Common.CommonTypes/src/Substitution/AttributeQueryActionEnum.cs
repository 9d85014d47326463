/*
 * Nests the enum of substitution actions: none, marking, or deleting an attribute, paragraph,
 * text, table row, cell content, cell or table.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// An eunumeration containing the different options of subsitutions
    /// </summary>
    public static class AttributeQueryActionEnums
    {
        [Flags]
        public enum AttributeQueryActionEnum
        {
            /// <summary>
            /// NONE is 0, the value an unset field of this type holds.
            /// </summary>
            NONE,
            MARKER,
            DELETE_ATTRIBUTE,
            DELETE_PARAGRAPH,
            DELETE_TEXT,
            DELETE_TABLEROW,
            DELETE_TABLECELLCONTENT,
            DELETE_TABLECELL,
            DELETE_TABLE


        }

    }
}
