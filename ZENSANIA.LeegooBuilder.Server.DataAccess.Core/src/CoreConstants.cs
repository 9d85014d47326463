/*
 * Maps enum values to the short codes and table names stored in the database. Each enum's integer
 * value is used as an index into a string array, and Array.IndexOf gives the way back. Further
 * lookups match text against an enum's Description.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    [IsScriptRelevant]
    public static class CoreConstants
    {
        public static int defaultCustomFieldLength = 50;
        public static int? defaultCustomFieldScale = 2;

        /// <summary>
        /// The position equals the AttributeType value; for example, value 2 maps to "S" and
        /// GetAttributeType("S") returns 2. Position 0 holds the empty code.
        /// </summary>
        public static string[] attributeTypeValue = new string[]
        {
            string.Empty, "I", "S", "R", "T"
        };

        public static string AttributeTypeValue(this AttributeType aType)
        {
            return attributeTypeValue[(int)aType];
        }

        public static AttributeType GetAttributeType(string aType)
        {
            // Matching is exact and case-sensitive; text not in the array, including null, gives
            // IndexOf -1, which is cast to the enum unchanged.
            return (AttributeType)Array.IndexOf(attributeTypeValue, aType);
        }

        //KeyType	Definition
        //0	        Nichts
        //I	        Ja/Nein
        //S	        Zeichenkette
        //R	        Zahl
        //T	        Datum

        public static string[] customDefinitionTableNames = new string[]
        {
            string.Empty,
            "KONFIG_BASE_CUSTOMDEFINITION",
            "KONFIG_BELEG_CUSTOMDEFINITION",
            "KONFIG_PROJEKT_CUSTOMDEFINITION",
            "STAMM_BASE_CUSTOMDEFINITION",
            "STAMM_BAUKASTEN_CUSTOMDEFINITION",
            "STAMM_FIRMA_CUSTOMDEFINITION",
        };

        public static String CustomDefinitionTableTypeValue(this CustomDefinitionTableType aType)
        {
            return customDefinitionTableNames[(int)aType];
        }

        public static CustomDefinitionTableType GetCustomDefinitionTableType(string aType)
        {
            return (CustomDefinitionTableType)Array.IndexOf(customDefinitionTableNames, aType);
        }

        public static CalculationDataTableType GetCalculationDataTableType(string aType)
        {
            return (CalculationDataTableType)Array.IndexOf(calculationDataTableNames, aType);
        }

        public static string[] calculationDataTableNames = new string[]
        {
            string.Empty,
            "KONFIG_CALCULATIONDATA",
            "STAMM_CALCULATIONDATA",
            "KONFIG_MATERIALDATA",
            "STAMM_MATERIALDATA",
        };

        public static String CalculationDataTableTypeValue(this CalculationDataTableType aType)
        {
            return calculationDataTableNames[(int)aType];
        }

        public static CalculationDataColumnDataType? ToCalculationDataColumnDataType(this string aType)
        {
            // Compares the Description (or member name) from EnumToString with the text,
            // case-sensitively. Distinct drops repeated values, and SingleOrDefault yields null
            // when nothing matches but throws if two distinct values share the text.
            return Enum.GetValues(typeof(CalculationDataColumnDataType))
               .OfType<CalculationDataColumnDataType?>().Distinct()
               .Where(x => x.EnumToString() == aType).SingleOrDefault();
        }

        public static CustomTableColumnDataType? ToColumnDataType(string aType)
        {
            // Same lookup without Distinct, so every entry GetValues returns is tested.
            return Enum.GetValues(typeof(CustomTableColumnDataType))
               .OfType<CustomTableColumnDataType?>()
               .Where(x => x.EnumToString() == aType).SingleOrDefault();
        }
    }
}
