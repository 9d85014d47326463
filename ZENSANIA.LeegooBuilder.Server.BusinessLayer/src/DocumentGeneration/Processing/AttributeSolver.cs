/*
 * Resolves an attribute placeholder in document generation to display text. Solve sends local
 * attributes to the scope's configuration item or its element, and global attributes to an
 * inherited lookup up the parent chain, with a fallback over the whole proposal. Global results
 * come as a raw and formatted pair, and the scope's evaluation flag chooses between them.
 * FormatAttributeValue then turns unit codes into system-code texts and applies the instruction's
 * own date or number format. Global lookups share one lock, and any exception is returned as a
 * failed Result rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using LocalAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.LocalAttribute;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing
{
    public class AttributeSolver
    {
        /// <summary>
        /// Supplies the unit conversion table and the cached system codes used to name units.
        /// </summary>
        private readonly ISysCodesService _sysCodesService;
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Serializes global lookups on this instance, including the lazy LoadGlobalAttributes
        /// calls that fill configuration items.
        /// </summary>
        private readonly object _globalAttributeLock = new object();

        public AttributeSolver(IIdentityService identityService, ISysCodesService sysCodesService)
        {
            _identityService = identityService;
            _sysCodesService = sysCodesService;
        }


        /// <summary>
        /// Returns an empty string rather than formatting when nothing was found, so a missing
        /// attribute produces blank output, not an error.
        /// </summary>
        public Result<string> Solve(LogNode log, Environment env, Scope scope, AttributeInstruction ins)
        {
            try
            {
                string result = ins.IsLocal ?
                    SolveLocalAttribute(log, env, scope, ins) :
                    SolveGlobalAttribute(log, env, scope, ins);

                if (result.IsNullOrEmpty())
                {
                    return "";
                }

                return FormatAttributeValue(env, scope, ins, result);

            }
            catch (Exception ex)
            {
                // Any failure, including repository loads and culture lookups, becomes a failed
                // Result here instead of reaching the caller.
                return ex;
            }
        }

        private string SolveGlobalAttribute(LogNode log, Environment env, Scope scope, AttributeInstruction ins)
        {
            lock (_globalAttributeLock)
            {
                log.Info("Global Attribute  [" + ins.Attribute + "]");

                // Builds a dotted lookup path. For example, Configurator null, Attribute "WIDTH"
                // and Property null become "WIDTH.Value", because a missing property defaults to
                // the enum name Value.
                var attributeParts = new List<string?>
                {
                    ins.Configurator,
                    ins.Attribute,
                    ins.Property ?? AttributePropertyEnumsClass.AttributePropertyType.Value.ToString()
                };

                // Drops null or empty parts so an absent configurator adds no leading dot.
                attributeParts.RemoveAll(s => s.IsNullOrEmpty());

                string attribute = attributeParts.StringJoin('.');

                (string rawVal, string formattedVal) = FindGlobalAttributeValues(env, scope,
                    scope.ConfigurationItem, attribute, ins);

                // Evaluation scopes need the unformatted value for further computation, while
                // document output takes the formatted one.
                return scope.IsEvaluation ? rawVal : formattedVal;
            }
        }

        private (string, string) FindGlobalAttributeValues(Environment env, Scope scope,
            ConfigurationItem? configItem, string? attribute, AttributeInstruction ins)
        {
            if (attribute == null)
                return ("", "");

            // A single-part path, as when the property was an empty string and got removed, is
            // completed with the Value property so the inherited lookup always sees a property.
            if (attribute.Split(".").Length <= 1)
            {
                attribute += ".Value";
            }

            if (configItem != null)
            {
                var helper = new AttributeInheritance(_identityService, configItem);

                // Global attributes are loaded lazily, only the first time an item is searched.
                if (configItem.GlobalAttributes == null)
                {
                    _identityService.Repository<IConfigurationRepository>()
                        .LoadGlobalAttributes(configItem);
                }

                // The key is uppercased and searched in the first language. The found
                // configuration id is not used further.
                if (helper.FindInheritedValue(
                        attribute.ToUpper(),
                        out var foundConfigId,
                        false,
                        scope.LanguageOptions.First,
                        out GlobalAttributeOutParameter result,
                        _sysCodesService.GetUnitsConversion()))
                {
                    return ApplyAttributeFormat(env, scope, result, ins);
                }
    
                // Recursively search parent tree if inherited search fails
                if (configItem.Parent != null)
                {
                    // The recursion climbs one parent per call. Only the topmost item, which has
                    // no parent, falls through to the proposal-wide loop below.
                    return FindGlobalAttributeValues(env, scope, configItem.Parent, attribute, ins);
                }
            }

            // Fallback for a scope with no item, or when the parent chain had no match: every
            // configurator item in the proposal is tried in depth order, and the first hit wins.
            foreach (var item in env.Proposal.Configuration.InDepth.Where(x => x.HasConfigurator))
            {
                // Initialize helper logic for this specific configuration item
                var helper = new AttributeInheritance(_identityService, item);

                if (item.GlobalAttributes == null)
                {
                    _identityService.Repository<IConfigurationRepository>()
                        .LoadGlobalAttributes(item);
                }

                if (helper.FindInheritedValue(
                        attribute.ToUpper(),
                        out var foundConfigId,
                        false,
                        scope.LanguageOptions.First,
                        out GlobalAttributeOutParameter result,
                        _sysCodesService.GetUnitsConversion()))
                {
                    return ApplyAttributeFormat(env, scope, result, ins);
                }
            }

            return ("", "");
        }

        /// <summary>
        /// Maps the requested property of a local attribute to a string. Unit codes are returned
        /// raw here and named later in FormatAttributeValue.
        /// </summary>
        private string SolveLocalAttribute(LogNode log, Environment env, Scope scope, AttributeInstruction ins)
        {
            var localAttr = GetLocalAttributeValue(log, env, scope, ins);

            if (localAttr == null)
            {
                return "";
            }

            if (ins.Property == null || ins.Property == AttributePropertyEnumsClass.AttributePropertyType.Value.ToString())
            {
                return localAttr.Value ?? "";
            }
            else if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.Description.ToString())
            {
                return localAttr.Description ?? "";
            }
            else if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.ConvertedValue.ToString())
            {
                // Only real or integer data types keep their value. For any other type val stays
                // empty, the parse below fails, and the method returns "".
                var val = string.Empty;

                if (localAttr.DataType is "R" or "I")
                {
                    val = localAttr.Value;
                }

                var units = _sysCodesService.GetUnitsConversion();
                // An attribute whose unit is not in the conversion table yields "", even when its
                // value is numeric.
                var resUnit = units.FirstOrDefault(x => x.SysUnit == localAttr.Unit);

                if (resUnit == null)
                    return "";

                if (double.TryParse(val, NumberStyles.Number, CultureInfo.InvariantCulture, out double resDouble))
                {
                    // For example, "2.5" with a ConvertFrom factor of 1000 gives 2500, printed in
                    // the scope culture.
                    resDouble *= resUnit.ConvertFrom;
                    return resDouble.ToString(new CultureInfo(scope.LanguageOptions.Culture));
                }
            }
            else if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.Unit.ToString())
            {
                // A null int? prints as an empty string, so a unitless attribute yields "".
                return localAttr.Unit.ToString() ?? "";
            }
            else if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.ConvertedUnit.ToString())
            {
                // Same raw unit code as Unit. The two differ only in FormatAttributeValue, which
                // uses a different language and code group.
                return localAttr.Unit.ToString() ?? "";
            }
            return "";
        }

        /// <summary>
        /// Common shape for a local attribute found on a configuration item or on its element, so
        /// SolveLocalAttribute handles both alike.
        /// </summary>
        private record AttributeValue(
            string Value,
            string DataType,
            string ValueFormat,
            string? Description,
            int? Unit);

        private AttributeValue? GetLocalAttributeValue(LogNode log, Environment env, Scope scope, AttributeInstruction ins)
        {
            ConfigurationItem? configItem = scope.ConfigurationItem;

            // A loaded LocalAttributes list takes priority. If the attribute is missing from it,
            // null is returned without checking the element.
            if (configItem.LocalAttributes != null)
            {
                LocalAttribute? localAttr = configItem.LocalAttributes.FirstOrDefault(x => 
                    x.AttributeDefinitionItem.AttributeName == ins.Attribute);

                if (localAttr == null)
                {
                    return null;
                }

                log.Info($"Found local attribute [{ins.Attribute}] in component [{configItem.Position}]");

                return new AttributeValue(
                    Value: localAttr.AttributeValue,
                    DataType: localAttr.VariableDataType,
                    ValueFormat: localAttr.AttributeDefinitionItem?.Format,
                    Description: localAttr.AttributeDefinitionItem?.Dictionary?
                        .FirstOrDefault(x => x.Language == scope.LanguageOptions.First)?.Description,
                    Unit: localAttr.AttributeDefinitionItem?.Unit);
            }
            else if (configItem.Element != null)
            {
                // Element attribute definition values are loaded on first use and stay on the
                // element.
                if (configItem.Element.AttributeDefinitionValues == null)
                {
                    ElementHelper.LoadAttributeDefinitionValues(
                        configItem.Element, _identityService.ToCoreStartupInfo());

                }

                AttributeDefinitionValueItem? attrValue = configItem.Element.AttributeDefinitionValues?.FirstOrDefault(x =>
                    x.AttributeDefinitionItem.AttributeName == ins.Attribute);

                if (attrValue == null)
                {
                    return null;
                }

                log.Info($"Found local attribute [{ins.Attribute}] in element [{configItem.Element.ElementID}]");

                return new AttributeValue(
                    Value: attrValue.Value,
                    DataType: attrValue.AttributeDefinitionItem.AttributeType,
                    ValueFormat: attrValue.AttributeDefinitionItem.Format,
                    Description: attrValue.AttributeDefinitionItem.Dictionary?
                        .FirstOrDefault(x => x.Language == scope.LanguageOptions.First)?.Description,
                    Unit: attrValue.AttributeDefinitionItem.Unit);
            }

            return null;
        }

        /// <summary>
        /// Returns the pair (raw value, formatted value). Reformatting happens only for numeric
        /// attributes with a definition format and no instruction format. Otherwise the lookup's
        /// own ResultValue is kept.
        /// </summary>
        private (string, string) ApplyAttributeFormat(Environment env, Scope scope,
            GlobalAttributeOutParameter results, AttributeInstruction ins)
        {
            if (results.Value.IsNullOrEmpty())
            {
                return (results.Value, results.ResultValue);
            }

            // An instruction format takes precedence and is applied later in FormatAttributeValue,
            // so the definition format is skipped here.
            if (!ins.Format.IsNullOrEmpty())
            {
                return (results.Value, results.ResultValue);
            }

            if (results.DataType is "I" or "R")
            {
                if (string.IsNullOrEmpty(results.ValueFormat))
                {
                    return (results.Value, results.ResultValue);
                }

                // The raw text is normalized before an invariant-culture parse. Text that still
                // does not parse keeps the unformatted pair.
                string updated = ExpressionSubstituter.ConvertToUSFormat(results.Value);

                if (!double.TryParse(updated, NumberStyles.Number, CultureInfo.InvariantCulture, out double valueTemp))
                {
                    return (results.Value, results.ResultValue);
                }

                CultureInfo culture = CultureInfo.GetCultureInfo(scope.LanguageOptions.Culture);
                // For example, a parsed 1234.5 with definition format "N2" and culture "de-DE"
                // becomes "1.234,50". The raw value stays unchanged for evaluation.
                updated = valueTemp.ToString(results.ValueFormat, culture);
                return ( results.Value, updated);
            }

            return (results.Value, results.ResultValue);
        }


        private string FormatAttributeValue(Environment env, Scope scope, AttributeInstruction ins, string value)
        {
            // A unit code that does not parse as an integer skips substitution and falls through
            // to the date and number checks below.
            if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.Unit.ToString())
            {
                if (int.TryParse(value, out int codeUnit1))
                {
                    // The plain unit is named from the first-language system codes in group
                    // "MENGENEINHEIT", as short or long text depending on the instruction.
                    SysCodes sysCodes = _sysCodesService.GetSysCodesCache(scope.LanguageOptions.First);

                    return SubstituteFromSysCodes.SubstituteCodeFromSysCodes(codeUnit1, sysCodes,
                        "MENGENEINHEIT", ins.IsToShortText());
                }
            }
            else if (ins.Property == AttributePropertyEnumsClass.AttributePropertyType.ConvertedUnit.ToString())
            {
                if (int.TryParse(value, out int codeUnit2))
                {
                    // The converted unit uses the second language and the "MENGENEINHEIT2" code
                    // group.
                    SysCodes sysCodes = _sysCodesService.GetSysCodesCache(scope.LanguageOptions.Second);

                    return SubstituteFromSysCodes.SubstituteCodeFromSysCodes(codeUnit2, sysCodes,
                        "MENGENEINHEIT2", ins.IsToShortText());
                }
            }

            // Dates are tested before numbers because an eight-digit yyyyMMdd string would also
            // parse as a number. It is reformatted only when the instruction gives a format.
            if (DateOnly.TryParseExact(value, "yyyyMMdd", out DateOnly date)
                && !ins.Format.IsNullOrEmpty())
            {
                return date.ToString(ins.Format, CultureInfo.GetCultureInfo(scope.LanguageOptions.Culture));
            }

            // NumberStyles.Any with the invariant culture accepts a dot decimal separator,
            // thousands separators and currency symbols. Without an instruction format the value
            // is returned unchanged.
            if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out double number)
                && !ins.Format.IsNullOrEmpty())
            {
                return number
                    .ToString(ins.Format, CultureInfo.GetCultureInfo(scope.LanguageOptions.Culture));
            }

            return value;
        }
    }
}
