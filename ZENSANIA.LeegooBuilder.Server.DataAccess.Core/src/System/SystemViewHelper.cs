/*
 * Supplies stateless lookup rules for the system views. It maps a module name and field category
 * to a class name, property path prefix and table name. It reads a positional status string as
 * per-field read-only flags. It also turns the numeric SysCode function type from the database
 * into property and function names, through extension methods on int? and SysCodeFunctionsType.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.BasicHelpers.Extension;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Core.DefinitionDatabase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.KnowledgeBase;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Shared;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Technology;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TenantFilter;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Translation;
// using ZENSANIA.Shared.DataTransfer;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public static class SystemViewHelper
    {
        public const string NewColumnPathName = "NewColumn";
        public const string EmptyFieldPathName = "EmptyField";
        public const string TitleLinePathName = "TitleLine";
        /// <summary>
        /// IsFieldReadOnly reads status strings by position. With FullReadOnly, Rule,
        /// PricingRequirement, Fixed, Digits and IsViewOnlyField all come out read-only; with
        /// FullEditable none of them do.
        /// </summary>
        public const string FullReadOnly = "11110";
        public const string FullEditable = "00001";

        // separated classes, properties paths and database tables
        public const string ProjectCustomDefinition = "Project.CustomDefinition";
        public const string ProposalCustomDefinition = "Proposal.CustomDefinition";
        public const string ElementCustomDefinition = "Element.CustomDefinition";
        public const string ConfigurationItemCustomDefinition = "ConfigurationItem.CustomDefinition";
        public const string ConstructionKitCustomDefinition = "ConstructionKit.CustomDefinition";
        public const string CompanyCustomDefinition = "Company.CustomDefinition";

        /// <summary>
        /// Unmatched combinations keep the empty-string data built first, so callers get an empty
        /// class name, path and table rather than an exception. Each property path is the class
        /// name followed by a dot. The module name is compared case-sensitively with
        /// CommonUtils.EnumToString of each ModuleName value.
        /// </summary>
        public static SystemViewClassData GetSystemViewClassData(string moduleName, FieldCategory fieldCategory)
        {
            var data = new SystemViewClassData(string.Empty, string.Empty, string.Empty);
            switch (fieldCategory)
            {
                case FieldCategory.KnowledgeBaseFields:
                    // Knowledge base fields and texts apply to every module and carry no table
                    // name.
                    data = new SystemViewClassData("ConfigurationItem.VKFields", "ConfigurationItem.VKFields.", "");
                    break;

                case FieldCategory.KnowledgeBaseText:
                    data = new SystemViewClassData("ConfigurationItem.VKText", "ConfigurationItem.VKText.", "");
                    break;

                case FieldCategory.LocalAttributes:
                    // Local attributes are recognised only in the calculation editor; any other
                    // module keeps the empty data.
                    if (moduleName == CommonUtils.EnumToString(ModuleName.CalculationEditor))
                        data = new SystemViewClassData("ConfigurationItem.LocalAttribute", "ConfigurationItem.LocalAttribute.", "");
                    break;

                case FieldCategory.CalculationData:
                    // The same category resolves to configuration item data in the calculation
                    // editor. In the calculation master data and element data modules it resolves
                    // to element data with the STAMM table.
                    if (moduleName == CommonUtils.EnumToString(ModuleName.CalculationEditor))
                        data = new SystemViewClassData("ConfigurationItem.CalculationData", "ConfigurationItem.CalculationData.", "KONFIG_CALCULATIONDATA");
                    else if (moduleName == CommonUtils.EnumToString(ModuleName.CalculationMasterData) || moduleName == CommonUtils.EnumToString(ModuleName.ElementData))
                        data = new SystemViewClassData("Element.CalculationData", "Element.CalculationData.", "STAMM_CALCULATIONDATA");
                    break;

                case FieldCategory.CustomDefinition:
                    // Four groups share this category: configuration items, elements, projects and
                    // proposals, each with its own table. A module outside these groups gets empty
                    // data.
                    if (moduleName == CommonUtils.EnumToString(ModuleName.CalculationEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ConfigurationEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.Configurator))
                        data = new SystemViewClassData(ConfigurationItemCustomDefinition, "ConfigurationItem.CustomDefinition.", "KONFIG_BASE_CUSTOMDEFINITION");
                    else if (moduleName == CommonUtils.EnumToString(ModuleName.CalculationMasterData) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ElementData))
                        data = new SystemViewClassData(ElementCustomDefinition, "Element.CustomDefinition.", "STAMM_BASE_CUSTOMDEFINITION");
                    else if (moduleName == CommonUtils.EnumToString(ModuleName.ProjectList) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ProjectEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ProjectSelection))
                        data = new SystemViewClassData(ProjectCustomDefinition, "Project.CustomDefinition.", "KONFIG_PROJEKT_CUSTOMDEFINITION");
                    else if (moduleName == CommonUtils.EnumToString(ModuleName.ProposalList) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ProposalEditor))
                        data = new SystemViewClassData(ProposalCustomDefinition, "Proposal.CustomDefinition.", "KONFIG_BELEG_CUSTOMDEFINITION");
                    break;

                case FieldCategory.Additional:
                    // Additional fields have no table and are recognised only in the pricing,
                    // price list, configuration editor and configurator modules.
                    if (moduleName == CommonUtils.EnumToString(ModuleName.PricingEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.PriceListEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.ConfigurationEditor) ||
                        moduleName == CommonUtils.EnumToString(ModuleName.Configurator))
                        data = new SystemViewClassData("Additional", "Additional.", "");
                    break;
            }

            return data;
        }

        /// <summary>
        /// Reads one character of the status per field name; any other field name is never
        /// read-only, and the first character isn't consulted. Rule and PricingRequirement are
        /// inverted: they are read-only unless the fifth character is 1, so a null or short status
        /// locks them but leaves the other fields editable. Example: status 01000 makes
        /// IsViewOnlyField read-only, keeps Rule read-only because its fifth character is 0, and
        /// leaves Fixed and Digits editable.
        /// </summary>
        public static bool IsFieldReadOnly(string fieldName, string status)
        {
            var result = false;
            if (fieldName == "Rule" || fieldName == "PricingRequirement")
            {
                result = status == null || status.Length < 5 || status.Substring(4, 1) != "1";
            }
            else if (fieldName == "Fixed")
            {
                result = status != null && status.Length > 3 && status.Substring(3, 1) == "1";
            }
            else if (fieldName == "Digits")
            {
                result = status != null && status.Length > 2 && status.Substring(2, 1) == "1";
            }
            else if (fieldName == "IsViewOnlyField")
            {
                result = status != null && status.Length > 1 && status.Substring(1, 1) == "1";
            }

            return result;
        }

        /// <summary>
        /// Maps the number which comes out of the database to a format understandable for the client
        /// </summary>
        public static SysCodeFunctionsType ToSysCodeFunction(this int? sysCodeFunctionType)
        {
            // A null code counts as 0. Enum.TryParse reads the digits as a numeric value, and it
            // also accepts a number that no member carries, returning that undefined value.
            if (!Enum.TryParse<SysCodeFunctionsType>(sysCodeFunctionType.GetValueOrDefault().ToString(), out var type))
            {
                return SysCodeFunctionsType.None;
            }

            return type;
        }

        /// <summary>
        /// Default is replaced by defaultMode before the lookup, and a null result becomes an empty
        /// string. Example: ToNumber with codeAsString true gives CodeAsString; Default with
        /// defaultMode ToShortText gives ShortText; None gives an empty string.
        /// </summary>
        public static string ToSysCodePropertyName(this SysCodeFunctionsType mode, bool codeAsString = false, SysCodeFunctionsType defaultMode = SysCodeFunctionsType.None)
        {
            if (mode == SysCodeFunctionsType.Default)
            {
                mode = defaultMode;
            }

            return ToSysCodePropertyName2(mode, codeAsString) ?? string.Empty;
        }

        /// <summary>
        /// Unlike ToSysCodePropertyName, this keeps None as null and does not resolve Default.
        /// Default and any other unlisted value therefore return defaultValue.
        /// </summary>
        public static string ToSysCodePropertyName2(this SysCodeFunctionsType mode, bool codeAsString = false, string defaultValue = null)
        {
            switch (mode)
            {
                case SysCodeFunctionsType.None:
                    return null;

                case SysCodeFunctionsType.ToLongText:
                    return "Text";

                case SysCodeFunctionsType.ToShortText:
                    return "ShortText";

                case SysCodeFunctionsType.ToNumber:
                    return codeAsString ? "CodeAsString" : "Code";

                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Returns the name of corresponding support function
        /// </summary>
        public static string ToFunctionName(this SysCodeFunctionsType mode, SysCodeFunctionsType defaultMode = SysCodeFunctionsType.None)
        {
            // Default is resolved as in ToSysCodePropertyName. None, an unresolved Default and
            // every other unlisted value give an empty string.
            if (mode == SysCodeFunctionsType.Default)
            {
                mode = defaultMode;
            }

            switch (mode)
            {
                case SysCodeFunctionsType.ToNumber:
                    return "ToNumber";

                case SysCodeFunctionsType.ToShortText:
                    return "ToShortText";

                case SysCodeFunctionsType.ToLongText:
                    return "ToLongText";
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Plain value holder returned by GetSystemViewClassData. A default instance has null fields,
    /// not the empty strings that method starts from.
    /// </summary>
    public struct SystemViewClassData
    {
        public string className;
        public string propertyPath;
        public string tableName;

        /// <summary>
        /// tableName defaults to empty, matching the categories above that pass no table.
        /// </summary>
        public SystemViewClassData(string className, string propertyPath, string tableName = "")
        {
            this.className = className;
            this.propertyPath = propertyPath;
            this.tableName = tableName;
        }
    }
}
