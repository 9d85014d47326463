/*
 * Resolves one named field of an Element into the value a document substitution prints, and
 * reports that value's type through valueType. GetElementField first rewrites alias names. It then
 * reads a public Element property by reflection or, when no property has the name, has the
 * caller's delegate load the element's custom definition values and takes the matching entry.
 * Code-valued fields are then turned into text through the system codes or the product group and
 * classification tables. Null becomes an empty string, and non-empty repetition-area text
 * containing Unicode characters is converted to plain text.
 */
using System;
using System.Linq;
using System.Reflection;
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteElement
    {
        /// <summary>
        /// Expected to fill element.ElementCustomDefinitionValues; GetElementField calls it for
        /// every name that matches no Element property, and throws NotImplementedException instead
        /// when it is null.
        /// </summary>
        public delegate void LoadElementCustomDefinitionValuesDelegate(Element element);

        public static object GetElementField(string substField, Element element, SysCodes sysCodes, LoadElementCustomDefinitionValuesDelegate loadCustomDefinitionValues, out Type valueType, Enum mode, bool startsFromRepetitionArea, LanguageOptions langs = null)
        {
            try
            {
                bool useBasicDescription = false;
                // The nullable flag derived from mode is passed to every system-code lookup below,
                // and classification descriptions are loaded only when it is false.
                bool? sysCodesSubstEntryMode = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(mode);
                valueType = typeof(string);
                object value = "";
                // The aliases rewrite substField, so every later comparison sees the rewritten
                // name: "ProductGroup" reaches the ProductGroupID lookup, and the three
                // classification aliases reach the InternalClassificationID lookup.
                if (substField == "ProductGroup")
                {
                    substField = "ProductGroupID";
                }
                if (substField == "ClassificationDescription")
                {
                    useBasicDescription = false;
                    substField = "InternalClassificationID";
                }
                // Only "CLASSID" is matched ignoring case; every other name here and below must
                // match exactly. The flag selects the basic description instead of the one in the
                // system-code language.
                if ((substField == "ClassificationBasicDescription") || (substField.ToUpper() == "CLASSID"))
                {
                    useBasicDescription = true;
                    substField = "InternalClassificationID";
                }

                // GetProperty without binding flags matches public properties case-sensitively, so
                // "unit" finds no property and is searched among the custom values.
                var prop = typeof(Element).GetProperty(substField);

                if (prop != null)
                {
                    // A null property value leaves value as "" while valueType still becomes the
                    // declared property type.
                    if (prop.GetValue(element, null) != null)
                    {
                        value = prop.GetValue(element, null);
                    }
                    valueType = prop.PropertyType;

                    // The FullName test also matches nullable DateTime properties, whose full name
                    // contains "System.DateTime"; value then becomes whatever the helper returns
                    // for mode and langs.
                    if (value != null && value.ToString() != "" && (prop.PropertyType.FullName.Contains("System.DateTime")))
                    {
                        value = DateTimeFormattingHelper.FormatDateTime(value, mode, langs);
                    }
                }
                else
                {
                    // not a "normal" column, maybe a custom defined column?

                    if (loadCustomDefinitionValues != null)
                    {
                        loadCustomDefinitionValues(element);
                    }
                    else
                    {
                        throw new NotImplementedException("LoadElementCustomDefinitionValues-Delegate is null");
                    }
                    var cdVals = element.ElementCustomDefinitionValues;
                    // Takes the first entry whose CustomPropertyName equals the name exactly; with
                    // no match value stays "" and valueType stays string.
                    var cdValsItem = cdVals?.FirstOrDefault(item => item.CustomPropertyName == substField);
                    if (cdValsItem != null)
                    {
                        // substitute
                        value = SubstitutionFieldEvaluator.SubstituteFromSysCodesIfNecessary(cdValsItem.StringValue, cdValsItem.DataGroup, sysCodes, sysCodesSubstEntryMode);

                        // get the type
                        valueType = GetCustomDefinitionDataType(cdValsItem);
                    }
                }

                // The property value is unboxed as a Guid and used as the product group key; the
                // group's code is translated through "PRODGRP", and when the group has no code
                // value keeps the Guid.
                if ((substField == "ProductGroupID") && (value != null) && value.ToString() != "")
                {
                    var productGroup = DataRepository.Repository<IProductGroupsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)value);
                    if (productGroup.ProductGroup != null)
                        value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(productGroup.ProductGroup.Value, sysCodes, "PRODGRP", sysCodesSubstEntryMode, null);
                    if (value == null)
                        value = string.Empty;
                }

                if ((substField == "InternalClassificationID") && (value != null) && value.ToString() != "")
                {
                    // The classification Guid stays the value unless the mode flag is false; then
                    // it is replaced by a dictionary description, or by an empty string when none
                    // is found.
                    var elementClass = DataRepository.Repository<IElementClassesRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)value);

                    if ((sysCodesSubstEntryMode != null) && (sysCodesSubstEntryMode == false))
                    {
                        if ((!useBasicDescription) && (elementClass != null))
                        {
                            // The description language is that of the first system code entry, so
                            // sysCodes must hold at least one entry here.
                            elementClass.CurrentDictionaryEntry = DataRepository.Repository<IElementClassDictionaryRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)value, sysCodes.First().Language);
                            value = elementClass.CurrentDictionaryEntry?.Description;
                        }
                    }

                    if ((sysCodesSubstEntryMode != null) && (sysCodesSubstEntryMode == false))
                    {
                        if (useBasicDescription && (elementClass != null))
                        {
                            // The basic description uses a language fixed by a system setting,
                            // independent of the system-code language.
                            var classPhaseLanguageIdent = DataRepository.Repository<ISysSettingsRepository>(SqlCoreStartupInfo.Empty).GetParameterValue(SysSettingsParameter.EanContentExportClassBasicDescriptionLanguageIdent);
                            elementClass.CurrentDictionaryEntry = DataRepository.Repository<IElementClassDictionaryRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)value, classPhaseLanguageIdent);
                            value = elementClass.CurrentDictionaryEntry?.Description;
                        }
                    }

                    if (value == null)
                    {
                        value = string.Empty;
                    }
                }

                // Each of these properties holds an int code that is unboxed and replaced by its
                // text from the named code group; an empty value skips the lookup. Example: a Unit
                // of 3 becomes the "MENGENEINHEIT" entry for code 3.
                if ((substField == "ElementGroup") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "MATART", sysCodesSubstEntryMode);

                if ((substField == "BusinessField") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BUSIFIELD", sysCodesSubstEntryMode);

                if ((substField == "TypeOfProcurement") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BESCHART", sysCodesSubstEntryMode);

                if ((substField == "Unit") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "MENGENEINHEIT", sysCodesSubstEntryMode);

                if ((substField == "TechnicalArea") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "SACHBER", sysCodesSubstEntryMode);

                if ((substField == "ProductPriceGroup") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PRODPRGRP", sysCodesSubstEntryMode);

                if ((substField == "Department") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "DEPARTMENT", sysCodesSubstEntryMode);

                if ((substField == "PriceFamily") && (value.ToString() != ""))
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PRICEFAMLIY", sysCodesSubstEntryMode);

                if (value == null)
                {
                    value = string.Empty;
                }

                // Only non-empty strings from a repetition area are converted; other values keep
                // their characters.
                if ((value is string text && text != string.Empty) && startsFromRepetitionArea && DocumentHelperClass.ContainsUnicodeCharacter(value.ToString()))
                {
                    value = DocumentHelperClass.UniCodeToPlain(value.ToString(), false);
                }

                return value;
            }
            catch (Exception ex)
            {
                // The exception is written to the console and rethrown with its stack trace kept,
                // so callers still see the failure.
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Upper-cases the custom type name first, so "nvarchar" gives string and both "DATE" and
        /// "DATETIME" give DateTime. Any other name throws NotSupportedException, which
        /// GetElementField's catch logs and rethrows.
        /// </summary>
        private static Type GetCustomDefinitionDataType(ElementCustomDefinitionValueItem elementCustomDefinitionValueItem)
        {
            switch (elementCustomDefinitionValueItem.ElementCustomDefinitionItem.CustomDataType.ToUpper())
            {
                case "INT":
                    {
                        return typeof(int);
                    }
                case "FLOAT":
                    {
                        return typeof(double);
                    }
                case "NVARCHAR":
                    {
                        return typeof(string);
                    }
                case "DATETIME":
                case "DATE":
                    {
                        return typeof(DateTime);
                    }
                case "BOOLEAN":
                    {
                        return typeof(bool);
                    }

                default:
                    throw new NotSupportedException("unsupported custom data type " + elementCustomDefinitionValueItem.ElementCustomDefinitionItem.CustomDataType);
            }
        }
    }
}
