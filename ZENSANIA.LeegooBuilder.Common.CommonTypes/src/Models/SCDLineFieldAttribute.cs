/*
 * Attribute that tags a member with an integer line field index, kept in the settable
 * LineFieldIndex property.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class SCDLineFieldAttribute : Attribute
    {
        public SCDLineFieldAttribute(int lineFieldIndex)
        {
            LineFieldIndex = lineFieldIndex;
        }

        public int LineFieldIndex { get; set; }
    }
}
