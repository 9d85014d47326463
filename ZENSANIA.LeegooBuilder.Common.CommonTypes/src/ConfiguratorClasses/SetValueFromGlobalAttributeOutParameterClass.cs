/*
 * Returns the string for a requested property of a GlobalAttributeOutParameter, choosing the field
 * by a case-insensitive name. The value case goes furthest. A special requirement wins first.
 * Otherwise the pipe-separated selected values are translated through the per-language description
 * dictionary, or shown raw when no dictionary or language entry exists. Multiple values are joined
 * with ", " in both paths. The public string extension does the raw joining and works on any
 * pipe-separated string.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public static class SetValueFromGlobalAttributeOutParameterClass
    {
        /// <summary>
        /// verarbeitet das GlobalAttributeOutParameter und gibt den Wert zurück, der als Ergebnis zurückgegebned werden soll
        /// </summary>
        public static string SetValueFromGlobalAttributeOutParameter(string propertyName, GlobalAttributeOutParameter globalAttributeOutParameter, string language)
        {
            // Names are compared after ToUpper, so "value" also matches, and an empty name means
            // VALUE. propertyName must not be null.
            if (propertyName.ToUpper() == string.Empty || propertyName.ToUpper() == "VALUE")
            {
                //Spezialanforderung hat Vorrang
                if (!globalAttributeOutParameter.SpecialRequirement.IsNullOrEmpty())
                {
                    return globalAttributeOutParameter.SpecialRequirement;
                }
                //Bei Multi-CAV, wo mehrere Values (Z.B. Zulassungen MF|FM|MM) und die 2. Sprache Deutsch kommt, dann ist im GlobalAttributeOutParameter nur das erste (MF) Kurzbenennung in 2. Sprache Deutsch vorhanden usw. Das ist ein Sonderfall, wo man eigentlich die Kurzbenennungen nicht abspalten darf.
                if (globalAttributeOutParameter.AttributeValueDescriptionsByLanguage == null)
                {
                    return GetMultiSelectedAttributeValueWithoutSplitStringForRange(globalAttributeOutParameter);
                }

                if (!globalAttributeOutParameter.AttributeValueDescriptionsByLanguage.TryGetValue(language, out Dictionary<string, string> attributeValueDescriptions))
                {
                    // An unknown language also falls back to the raw values without translation.
                    return GetMultiSelectedAttributeValueWithoutSplitStringForRange(globalAttributeOutParameter);
                }


                //globaleAttributeOut.Value kann mehrere SelectedValue enthalten
                string[] stringArraySelectedValueDesc = globalAttributeOutParameter.Value?.Split('|') ?? new string[0];
                string resultValue = string.Empty;

                // Values missing from the dictionary are skipped: "MF|XX" with only MF translated
                // yields only MF's description.
                foreach (string selectedValue in stringArraySelectedValueDesc)
                {
                    //selectedValueId im entsprechenden Dictionary finden
                    if (attributeValueDescriptions.TryGetValue(selectedValue, out string value))
                    {
                        resultValue += value + ", ";
                    }
                }

                if (!string.IsNullOrEmpty(resultValue))
                {
                    // Drops the trailing separator: "A, B, " trims to "A, B," and losing the last
                    // character gives "A, B".
                    resultValue = resultValue.Trim().Remove(resultValue.Trim().Length - 1);
                }
                return resultValue;
            }
            else if (propertyName.ToUpper() == "SPECIALREQUIREMENT")
            {
                return globalAttributeOutParameter.SpecialRequirement;
            }
            else if (propertyName.ToUpper() == "DESCRIPTION")
            {
                // With no DescriptionsByLanguage, control falls through checks that cannot match
                // and ends at string.Empty. A missing language returns Description instead.
                if (globalAttributeOutParameter.DescriptionsByLanguage != null)
                {
                    if (globalAttributeOutParameter.DescriptionsByLanguage.TryGetValue(language, out string result))
                    {
                        return result;
                    }
                    else
                    {
                        return globalAttributeOutParameter.Description;
                    }
                }
            }
            if (propertyName.ToUpper() == "GROUP")
            {
                return globalAttributeOutParameter.Group;
            }
            else if (propertyName.ToUpper() == "QUANTITY")
            {
                return globalAttributeOutParameter.Quantity;
            }
            else if (propertyName.ToUpper() == "UNIT")
            {
                return globalAttributeOutParameter.Unit;
            }
            else if (propertyName.ToUpper() == "VALUE2")
            {
                return globalAttributeOutParameter.Value2;
            }
            else if (propertyName.ToUpper() == "UNIT2")
            {
                return globalAttributeOutParameter.Unit2;
            }
            else if (propertyName.ToUpper() == "VALUEC")
            {
                return globalAttributeOutParameter.ValueC;
            }
            //WE19070001217 Informationstext im Out
            else if (propertyName.ToUpper() == "INFORMATION")
            {
                return globalAttributeOutParameter.InformationText;
            }
            // Any unrecognized name yields string.Empty rather than null.
            return string.Empty;
        }

        private static string GetMultiSelectedAttributeValueWithoutSplitStringForRange(GlobalAttributeOutParameter globalAttributeOutParameter)
        {
            return GetMultiSelectedAttributeValueWithoutSplitStringForRange(globalAttributeOutParameter.Value);
        }

        /// <summary>
        /// Turns "MF|FM|MM" into "MF, FM, MM", and empty parts are kept, so "A||B" becomes "A, ,
        /// B". Null gives string.Empty. An empty string does too, since its single empty part
        /// becomes ", ", which trims to "," and then to nothing.
        /// </summary>
        public static string GetMultiSelectedAttributeValueWithoutSplitStringForRange(this string attributeValue)
        {
            //globaleAttributeOut.Value kann mehrere SelectedValue enthalten
            string[] stringArraySelectedValueDesc = attributeValue?.Split('|');
            string resultValue = string.Empty;

            if (stringArraySelectedValueDesc != null)
            {
                for (int i = 0; i < stringArraySelectedValueDesc.Length; i++)
                {
                    resultValue += stringArraySelectedValueDesc[i] + ", ";
                }
            }

            if (!string.IsNullOrEmpty(resultValue))
            {
                resultValue = resultValue.Trim().Remove(resultValue.Trim().Length - 1);
            }

            return resultValue;
        }
    }
}
