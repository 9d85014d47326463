/*
 * Holds the names of calculation fields and two predicates that sort a field name into description
 * groups. Both predicates return false for null before calling EqualsAny, so callers can pass
 * unchecked names.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    public static class CalculationFieldNames
    {
        public const string DescriptionFieldName = "Description";

        public const string QuantityFieldName = "Quantity";

        public const string AOSelectFieldName = "Aoselect";

        public const string SubstitutedDescriptionFieldName = "SubstitutedDescription";
        public const string SubstitutedDescriptionWithQuantity = "SubstitutedDescriptionWithQuantity";
        public const string SubstitutedDescriptionWithQuantityTotalEffective = "SubstitutedDescriptionWithQuantityTotalEffective";
        public const string PrefixCustomDefinitionFieldName = "ConfigurationItem.CustomDefinition";
        public const string CustomUserSettingsContext = "CalculationViewModel";

        /// <summary>
        /// Matches the plain Description field and the three substituted variants.
        /// </summary>
        public static bool IsDescriptionFieldName(string fieldName)
        {
            if (fieldName == null)
            {
                return false;
            }

            return fieldName.EqualsAny(DescriptionFieldName, SubstitutedDescriptionFieldName, SubstitutedDescriptionWithQuantity, SubstitutedDescriptionWithQuantityTotalEffective);
        }

        /// <summary>
        /// Matches the same set as IsDescriptionFieldName without plain Description. So
        /// "Description" gives true there and false here, while "SubstitutedDescription" gives true
        /// in both.
        /// </summary>
        public static bool IsSubstitutedDescriptionFieldName(string fieldName)
        {
            if (fieldName == null)
            {
                return false;
            }

            return fieldName.EqualsAny(SubstitutedDescriptionFieldName, SubstitutedDescriptionWithQuantity, SubstitutedDescriptionWithQuantityTotalEffective);
        }

    }
}
