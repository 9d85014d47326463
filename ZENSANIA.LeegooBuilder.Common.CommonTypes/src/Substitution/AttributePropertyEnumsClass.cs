/*
 * Nests the script-relevant enum of attribute properties, such as value, description and unit,
 * that substitution logic can address.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class AttributePropertyEnumsClass
    {


        #region AttributePropertyType Enum

        [Flags]
        [IsScriptRelevant]
        public enum AttributePropertyType
        {
            VALUE,
            DESCRIPTION,
            UNIT,
            VALUE2,
            UNIT2,
            SPECIALREQUIREMENT,
            VALUEC,
            INFORMATION,
            /// <summary>
            /// Enum names are case-sensitive, so this is a separate member from VALUE: Value is 8,
            /// VALUE is 0.
            /// </summary>
            Value,
            Description,
            Unit,
            ConvertedValue,
            ConvertedUnit
        }

        #endregion AttributePropertyType Enum

    }
}
