/*
 * Declares the comparison operands for attribute queries, and a table that maps each operand's
 * numeric value to the symbol displayed for it. The keys 0 to 8 match the enum values, so, for
 * example, GREATER_OR_EQUAL (5) maps to ">=". A new dictionary is built on each call.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class AttributeQueryOperandEnums
    {
        [Flags]
        public enum AttributeQueryOperandEnum
        {
            NONE = 0,
            EQUAL = 1,
            GREATER = 2,
            LESS = 3,
            UNEQUAL = 4,
            GREATER_OR_EQUAL = 5,
            LESS_OR_EQUAL = 6,
            CONTAINS = 7,
            CONTAINS_NOT = 8,
        }

        public static Dictionary<int, string> AttributeQueryOperand()
        {
            Dictionary<int, string> AttributeQueryOperandEnum = new Dictionary<int, string>();
            if (AttributeQueryOperandEnum.Count == 0)
            {
                // NONE maps to an empty string, so no symbol is shown when no operand is chosen.
                AttributeQueryOperandEnum.Add(0, string.Empty);
                AttributeQueryOperandEnum.Add(1, "=");
                AttributeQueryOperandEnum.Add(2, ">");
                AttributeQueryOperandEnum.Add(3, "<");
                AttributeQueryOperandEnum.Add(4, "<>");
                AttributeQueryOperandEnum.Add(5, ">=");
                AttributeQueryOperandEnum.Add(6, "<=");
                // The two contains operands use the broken-bar character followed by + or -,
                // rather than a word.
                AttributeQueryOperandEnum.Add(7, "¦+");
                AttributeQueryOperandEnum.Add(8, "¦-");
            }

            return AttributeQueryOperandEnum;
        }
    }
}
