/*
 * Resolves substitution fields for a ConfigurationItem. A property found by reflection wins;
 * otherwise the item's component custom definition values are used, loaded through a
 * caller-supplied delegate when absent. The result also reports the value's type. Coded fields are
 * then mapped to sys code text, dates are formatted for the current culture, and values inside
 * repetition areas lose Unicode characters. The second GetConfigurationItemField overload wraps
 * the first: it adds POSITION(...) substring extraction and replaces null with an empty string.
 */
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteConfigurationItem
    {
        /// <summary>
        /// valueType starts as string and is replaced by the property type or the custom
        /// definition's data type when a source is found. value stays null when nothing matches.
        /// </summary>
        public static object GetConfigurationItemField(string substField, ConfigurationItem configurationItem, SysCodes sysCodes, LoadConfigurationItemCustomDefinitionValuesDelegate loadCustomDefinitionValues, out Type valueType, Enum mode, bool startsFromRepetitionArea, SubstitutionReflectionHelper substitutionReflectionHelper = null)
        {
            // The nullable flag derived from mode is passed to every sys code lookup below.
            bool? toShortText = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(mode);
            valueType = typeof(string);
            object value = null;
            PropertyInfo piConfigurationItemType;
            // A cached lookup from the helper is preferred. A null result falls back to plain
            // reflection, so the helper only ever adds matches.
            if(substitutionReflectionHelper != null)
            {
                piConfigurationItemType = substitutionReflectionHelper.GetPropertyInfo<ConfigurationItem>(substField) ?? typeof(ConfigurationItem).GetProperty(substField);
            }
            else
            {
                piConfigurationItemType = typeof(ConfigurationItem).GetProperty(substField);
            }
            if(piConfigurationItemType != null)
            {
                object pivalue = piConfigurationItemType.GetValue(configurationItem, null);
                if(pivalue != null)
                {
                    value = pivalue;
                }
                // valueType reports the declared property type even when the formatting below
                // turns value into a string.
                valueType = piConfigurationItemType.PropertyType;
                if(value != null && value.ToString() != "" && piConfigurationItemType.PropertyType.FullName.Contains("System.DateTime"))
                {
                    // The date is written with the current culture's long date pattern in
                    // ToLongText mode and its short pattern in every other mode.
                    DateTimeFormatInfo mFormatInfo = (ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode)mode == SysCodesSubstituteModeEnums.SubstituteMode.ToLongText ? 
                        DateTimeExtensions.GetTranslatedDateTimeFormatInfo(CultureInfo.CurrentCulture.IetfLanguageTag, CultureInfo.CurrentCulture.IetfLanguageTag): DateTimeExtensions.GetTranslatedDateTimeFormatInfo(CultureInfo.CurrentCulture.IetfLanguageTag, CultureInfo.CurrentCulture.IetfLanguageTag);
                    string useThisFormat = (SysCodesSubstituteModeEnums.SubstituteMode)mode == SysCodesSubstituteModeEnums.SubstituteMode.ToLongText ? mFormatInfo.LongDatePattern : mFormatInfo.ShortDatePattern;
                    value = ((DateTime)value).ToString(useThisFormat, CultureInfo.CurrentCulture);
                }
            }
            else
            {
                // The values are loaded only when the collection is null or empty. Without a
                // loader delegate this path throws, so callers that can reach custom fields must
                // supply one.
                if(configurationItem.ComponentCustomDefinitionValues ==null || configurationItem.ComponentCustomDefinitionValues.Count == 0)
                {
                    if(loadCustomDefinitionValues != null)
                    {
                        loadCustomDefinitionValues(configurationItem);
                    }
                    else
                    {
                        throw new NotImplementedException("LoadConfigurationItemCustomDefinitionValues-Delegate is null");
                    }
                }
                // Custom property names are matched with exact, case-sensitive comparison. No
                // match leaves value null and valueType string.
                ComponentCustomDefinitionValueItem customProperty = configurationItem.ComponentCustomDefinitionValues?.FirstOrDefault(item => item.CustomPropertyName == substField);
                if(customProperty != null)
                {
                    value = SubstitutionFieldEvaluator.SubstituteFromSysCodesIfNecessary(customProperty.StringValue, customProperty.DataGroup, sysCodes, toShortText);
                    // Throws NotSupportedException for a custom data type outside the mapped set.
                    valueType = GetCustomDefinitionDataType(customProperty);
                }
            }
            // Aoselect is the one field whose absence becomes an empty string here; other
            // unmatched fields stay null for the caller.
            if(substField == "Aoselect" && value == null)
            {
                value = string.Empty;
            }

            #region SubstituteCodeFromSysCodes
            // Each coded field maps its value, which must unbox to an int code, to text from its
            // sys code group. The null guard skips fields that resolved to nothing.
            if (substField == "TechnicalArea" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int) value, sysCodes, "SACHBER", toShortText);
            }
            if (substField == "TypeOfProcurement" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BESCHART", toShortText);
            }
            if (substField == "ProductPriceGroup" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PRODPRGRP", toShortText);
            }
            if (substField == "Deliver1" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DELIVER1", toShortText);
            }
            if (substField == "DeliverTyp1" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DELIVERTYP1", toShortText);
            }
            if (substField == "Deliver2" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DELIVER2", toShortText);
            }
            if (substField == "DeliverTyp2" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DELIVERTYP2", toShortText);
            }
            if (substField == "Department" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DEPARTMENT", toShortText);
            }
            if (substField == "Incoterm" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOTERMS", toShortText);
            }
            if (substField == "PricePeriod" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PRICEPERIOD", toShortText);
            }
            if (substField == "IncotermSourceLocation" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOTLOC", toShortText);
            }

            if (substField == "IncotermDestinationLocation" && value != null)
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOTOLOC", toShortText);
            }
            #endregion

            // Unit is mapped only when its text is non-empty.
            if (substField == "Unit" && value != null)
            {
                if (value?.ToString() != "")
                {
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "MENGENEINHEIT", toShortText);
                }
            }
            // Only string values are converted. Inside a repetition area, any Unicode characters
            // are replaced using UniCodeToPlain with false.
            if(!string.IsNullOrEmpty(value as string) && startsFromRepetitionArea && DocumentHelperClass.ContainsUnicodeCharacter(value.ToString()))
            {
                value = DocumentHelperClass.UniCodeToPlain(value.ToString(),false);
            }
            return value;
        }
        /// <summary>
        /// The parameter order differs from the overload above: startsFromRepetitionArea comes
        /// before mode. This overload never returns null.
        /// </summary>
        public static object GetConfigurationItemField(string substField, ConfigurationItem configurationItem, SysCodes sysCodes, LoadConfigurationItemCustomDefinitionValuesDelegate loadCustomDefinitionValues, bool startsFromRepetitionArea,Enum mode)
        {
            // Matched case-insensitively, so "position(" also counts. The Position field is read,
            // and a slice of its text is returned in place of the whole value.
            if (substField.StartsWith("POSITION(", StringComparison.InvariantCultureIgnoreCase))
            {
                object positionValue = GetConfigurationItemField("Position", configurationItem, sysCodes, loadCustomDefinitionValues,out Type valueType,mode, startsFromRepetitionArea);
                if(string.IsNullOrEmpty(positionValue?.ToString()))
                {
                    return string.Empty;
                }
                int start,length;
                // Both start and length are parsed from the field text itself.
                DocumentSubstituteHelperClass.SetGetCrunchPosi(substField, out start, out length);
                string positionPart = DocumentSubstituteHelperClass.SetCopyPosi((string)positionValue, start, length);
                // An empty slice does not return here. It falls through to the general lookup with
                // the whole POSITION(...) text as the field name.
                if (!String.IsNullOrEmpty(positionPart))
                {
                    positionPart = DocumentSubstituteHelperClass.SetPositionOffSet(substField, positionPart);
                    return positionPart;
                }
            }
            // The value type is discarded. A null result, for example an unmatched field, becomes
            // string.Empty.
            return GetConfigurationItemField(substField, configurationItem, sysCodes, loadCustomDefinitionValues, out Type _, mode, startsFromRepetitionArea) ?? string.Empty;

        }

        /// <summary>
        /// Maps the custom data type name, upper-cased first, to a CLR type. For example "nvarchar"
        /// gives string, and both DATETIME and DATE give DateTime.
        /// </summary>
        private static Type GetCustomDefinitionDataType(ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
        {
            switch (componentCustomDefinitionValueItem.ComponentCustomDefinitionItem.CustomDataType.ToUpper())
            {
                case "INT":
                    return typeof(int);
                case "FLOAT":
                    return typeof(double);
                case "NVARCHAR":
                    return typeof(string);
                case "DATETIME":
                case "DATE":
                    return typeof(DateTime);
                case "BOOLEAN":
                    return typeof(bool);
                default:
                    throw new NotSupportedException($"unsupported custom data type {componentCustomDefinitionValueItem.ComponentCustomDefinitionItem.CustomDataType}");
            }
        }
    }
}
