/*
 * Evaluates logic commands that write to a single configuration item: SetAO, SetQtx,
 * SetInheritAttr, SetField, SetBools, SetAttr and SetCalcData. It also answers GetAlt, a lookup of
 * alternative elements. A caller first stores the raw command text and the target item through
 * SetExpression. Each Evaluate method then splits that text with the base class's GetParameters
 * and resolves values through the ExpressionSubstituter. It writes them to item properties, custom
 * values, local attributes, group flags or calculation data, and appends LogicTraceInfo entries to
 * ResultTraceInfos. Custom definition infos and calculation column definitions are loaded lazily
 * and cached for the life of the instance.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation
{
    /// <summary>
    /// Holds per-command state (_expression, _configurationItem), so an instance evaluates one
    /// command at a time: SetExpression, then the matching Evaluate method, then read
    /// ResultTraceInfos.
    /// </summary>
    internal class SpecialExpressionEvaluatorStructureItemLogic : SpecialExpressionEvaluatorBase
    {

        /// <summary>
        /// Sentinel value text that clears a property or custom value. SetField compares it
        /// ignoring case for real properties but exactly for custom definitions and descriptions.
        /// </summary>
        private const string NullExpression = "NULL";
        /// <summary>
        /// Prefix for per-language description fields; the rest of the field name is the language,
        /// e.g. "Description_DE" writes a "DE" dictionary entry.
        /// </summary>
        private const string SpecializedDescriptionExpression = "Description_";
        private readonly ExpressionSubstituter _substituter;

        private readonly ISysSettingsService _sysSettingsService;
        private readonly ICustomDefinitionsService _customDefinitionsService;
        private readonly ISysCodesService _sysCodesService;
        private readonly IIdentityService _identityService;
        private readonly IElementsService _elementsService;

        /// <summary>
        /// Set only through SetExpression and read by every Evaluate method; a null item makes most
        /// of them return early or produce an error result.
        /// </summary>
        private string _expression;
        private ConfigurationItem _configurationItem;

        /// <summary>
        /// Lazily filled by the CalculationDataColumns property and never reset, so column
        /// definitions are fetched at most once per instance.
        /// </summary>
        private CalculationDataColumns _calculationDataColumns;
        /// <summary>
        /// Lazily filled by ComponentCustomDefinitionInfos and reused for every custom-definition
        /// lookup of this instance.
        /// </summary>
        private CustomDefinitionInfos _componentCustomDefinitionInfos;

        public SpecialExpressionEvaluatorStructureItemLogic(ExpressionSubstituter substituter, ISysSettingsService sysSettingsService,
            ICustomDefinitionsService customDefinitionsService, ISysCodesService sysCodesService, IIdentityService identityService,
            IElementsService elementsService) : base(identityService)
        {
            _substituter = substituter;
            _sysSettingsService = sysSettingsService;
            _customDefinitionsService = customDefinitionsService;
            _sysCodesService = sysCodesService;
            _identityService = identityService;
            _elementsService = elementsService;
            // Entries accumulate across all Evaluate calls on this instance; nothing in this class
            // clears the list.
            ResultTraceInfos = new List<LogicTraceInfo>();
        }

        /// <summary>
        /// Uses only the first parameter as the Aoselect value and defaults to "NULL" when there is
        /// none or it is empty, so SetAO() clears the field. The value goes through the full
        /// SetField path, so substitution and the letter-code check in IsValidAOExpression both
        /// apply.
        /// </summary>
        internal void EvaluateSetAO()
        {
            var parameters = GetParameters(_expression);

            var value = NullExpression;
            var hasParameter = false;
            if (parameters.Any() && !string.IsNullOrEmpty(parameters[0]))
            {
                value = parameters[0];
                hasParameter = true;
            }

            // Builds e.g. "Aoselect=A" so that SetAO shares parsing, substitution, validation and
            // value-source handling with SetField.
            var result = EvaluateSetFieldParameter(BuildSetFieldParameterExpression(nameof(ConfigurationItem.Aoselect), value));
            if (result.Successful)
            {
                // Replaces the "Aoselect=A" result text with just the substituted value, so the
                // trace reads SetAO(A) instead of repeating the field name.
                result.Value = SubstituteParameter(value);
            }

            // Passing null when no parameter was given makes AddTraceInfo show the raw expression
            // rather than the "NULL" default.
            AddTraceInfo("SetAO", hasParameter ? value : null, result);
        }

        /// <summary>
        /// Stores the whole unparsed expression text in AttributeInheritance; the parameters are
        /// only traced, each as a success, since nothing here validates them.
        /// </summary>
        internal void EvaluateSetInheritAttr()
        {
            if (_configurationItem != null)
                _configurationItem.AttributeInheritance = _expression;
            var parameters = GetParameters(_expression);
            foreach (var parameter in parameters)
            {
                var result = new Ok(parameter);
                AddTraceInfo("SetInheritAttr", parameter, result);
            }
        }

        /// <summary>
        /// Takes the quantity from the second parameter; the first parameter is not read here. With
        /// fewer than two parameters the value stays null, giving "DifferingQuantity=", which
        /// EvaluateSetFieldParameter rejects as a missing parameter.
        /// </summary>
        internal void EvaluateSetQtx()
        {
            var parameters = GetParameters(_expression);
            string value = null;
            int? sourceExpression = null;
            if (parameters.Count > 1)
            {
                value = parameters[1];
            }

            // Any value other than the literal "NULL" marks the source as 1; a "NULL" quantity
            // also clears DifferingQuantitySource.
            if (value != NullExpression)
            {
                sourceExpression = 1;
            }

            var result = EvaluateSetFieldParameter(BuildSetFieldParameterExpression(nameof(ConfigurationItem.DifferingQuantity), value));
            if (result.Successful)
            {
                // Runs only after the quantity write succeeded, and its own result is discarded,
                // so the trace reflects only the quantity. Example: SetQtx(x, 2.5) writes
                // "DifferingQuantity=2.5" and then "DifferingQuantitySource=1".
                EvaluateSetFieldParameter(BuildSetFieldParameterExpression(nameof(ConfigurationItem.DifferingQuantitySource), sourceExpression.HasValue ? sourceExpression : NullExpression));
            }

            AddTraceInfo("SetQtx", null, result);
        }

        /// <summary>
        /// The service call runs on first access only; later calls return the cached infos even if
        /// definitions change meanwhile.
        /// </summary>
        private CustomDefinitionInfos ComponentCustomDefinitionInfos => _componentCustomDefinitionInfos ?? (_componentCustomDefinitionInfos =
            _customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component, false));

        /// <summary>
        /// Column definitions of the configuration calculation-data table, cached after the first
        /// repository call.
        /// </summary>
        private CalculationDataColumns CalculationDataColumns => _calculationDataColumns ??
        (_calculationDataColumns = _identityService.Repository<ICalculationDataAdminRepository>().GetCalculationDataColumns(CalculationDataTableType.KonfigCalculationdata));

        public List<LogicTraceInfo> ResultTraceInfos { get; }

        /// <summary>
        /// Must precede each Evaluate call. Both fields are replaced, so omitting the item clears
        /// any item from a previous command.
        /// </summary>
        public void SetExpression(string expression, ConfigurationItem configurationItem = null)
        {
            _expression = expression;
            _configurationItem = configurationItem;
        }

        /// <summary>
        /// Example: ("IsPricingItem", 1) gives "IsPricingItem=1". A null value gives "Name=", which
        /// splits into an empty value.
        /// </summary>
        private string BuildSetFieldParameterExpression(string propertyName, object value)
        {
            return $"{propertyName}={value}";
        }

        /// <summary>
        /// Resolves one parameter value. A quoted constant has its surrounding quote characters
        /// trimmed and is returned without substitution. Otherwise a single leading colon is
        /// dropped and the rest is handed to the substituter, e.g. ":Width" is substituted as
        /// "Width".
        /// </summary>
        private string SubstituteParameter(string text)
        {
            //string constant
            if (ExpressionSubstituter.IsConstantStringExpression(text))
            {
                return text.Trim('"');
            }

            if (!string.IsNullOrEmpty(text) && text.StartsWith(":"))
            {
                text = text.Remove(0, 1);
            }

            return _substituter.Substitute(text);
        }

        /// <summary>
        /// Asks the sys-code service whether the property is code-backed and which data group it
        /// uses; properties that are not code-backed return false without any lookup.
        /// </summary>
        private bool TryParseFromSysCodes(SysCodePropertyCategory sysCodePropertyCategory, string propertyName, string value, out int? code)
        {
            code = null;

            if (!_sysCodesService.RepresentsSysCode(sysCodePropertyCategory, propertyName, out var dataGroup, out _))
            {
                return false;
            }

            return TryParseFromSysCodes(dataGroup, value, out code);
        }

        /// <summary>
        /// Maps display text to a numeric sys code within one data group using default-language
        /// items. ShortText is tried before Text, both with exact case-sensitive equality, and the
        /// first match wins. An empty group or value returns false with code null.
        /// </summary>
        private bool TryParseFromSysCodes(string dataGroup, string value, out int? code)
        {
            code = null;

            if (string.IsNullOrEmpty(dataGroup) || string.IsNullOrEmpty(value))
            {
                return false;
            }

            var sysCodeItems = _substituter.SysCodesDefaultLanguage.GetSysCodeItemsForDataGroup(dataGroup).ToList();

            // Exact match on ShortText first
            var foundItem = sysCodeItems.FirstOrDefault(item => item.ShortText == value);

            // Fallback: exact match on Text
            if (foundItem == null)
            {
                foundItem = sysCodeItems.FirstOrDefault(item => item.Text == value);
            }

            if (foundItem != null)
            {
                code = foundItem.Code;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds one trace entry. With a parameter, Expression is reconstructed, e.g.
        /// "SetField(Width=:W|ReplaceNull)", and on success SubstitutedExpression becomes
        /// "SetField(Width=12|ReplaceNull)"; on failure it holds the error message and IsValid is
        /// false.
        /// </summary>
        private void AddTraceInfo(string setCommand, string parameter, Result<string> result, bool replaceNull = false)
        {
            var replaceNullText = replaceNull ? "|ReplaceNull" : null;
            var expression = parameter == null ? _expression : $"{setCommand}({parameter}{replaceNullText})";
            var traceInfo = new LogicTraceInfo
            {
                Expression = expression,
                SubstitutedExpression = result.Successful ? $"{setCommand}({result.Value}{replaceNullText})" : result.ShortMessage,
                IsValid = result.Successful
            };
            this.ResultTraceInfos.Add(traceInfo);
        }

        /// <summary>
        /// Splits on the first '=' only, so values may contain '=': "Text=a=b" gives ["Text",
        /// "a=b"]. "Name=" gives ["Name", ""], and text without '=' is a syntax error.
        /// </summary>
        private Result<string[]> SplitParameterForSetExpression(string setParameter)
        {
            var nameAndValue = setParameter.Split(new char[] { '=' }, 2);
            if (nameAndValue.Length != 2)
            {
                return new Error<string[]>("Syntax error for parameter '" + setParameter + "'.");
            }

            return new Ok<string[]>(nameAndValue);
        }

        /// <summary>
        /// ReplaceNull is a flag that may appear anywhere in the parameter list and applies to
        /// every other parameter. The pricing baseline is read once before the loop, so each
        /// parameter is judged against the item's state before this command changed it.
        /// </summary>
        internal void EvaluateSetField()
        {
            if (_configurationItem == null || _expression == null)
            {
                return;
            }

            var parameters = GetParameters(_expression);
            var replaceNull = parameters.Any(item => item.Equals("ReplaceNull", StringComparison.OrdinalIgnoreCase));
            var pricingItemBaseline = GetPricingItemBaseline();

            // parse all configitem properties and set corresponding db fields
            foreach (var parameter in parameters)
            {

                // The flag is skipped here so that it produces no trace entry of its own; it shows
                // up as the |ReplaceNull suffix on the other entries instead.
                if (parameter.Equals(value: "ReplaceNull", StringComparison.OrdinalIgnoreCase))
                {
                    // The sub expression "ReplaceNull" must be hidden in evaluation results
                    continue;
                }

                var result = EvaluateSetFieldParameter(parameter, replaceNull, pricingItemBaseline);
                AddTraceInfo("SetField", parameter, result, replaceNull);
            }
        }

        /// <summary>
        /// Sets configuration item property via <see cref="PropertyValueSource.Logic"/>; same-value set can reactivate LogicLock via change tracker.
        /// See <see cref="ConfigurationItemHelper.ApplyPricingItemValueSourceAfterSetFieldFromLogic(ConfigurationItem, string, object)"/>.
        /// </summary>
        private void SetValueWithChangeTracker(PropertyInfo configurationItemProperty, object value)
        {
            // When the new value equals the current one, an intermediate different value is
            // written first so that the final set is seen as a real change. Example: a string
            // property holding null set to null is written "" and then null; an int? holding 5 set
            // to 5 is written null and then 5.
            var current = configurationItemProperty.GetValue(_configurationItem);
            // Uses object.Equals on boxed values, so an int 5 and a double 5.0 count as different
            // and skip the intermediate write.
            if ((current == null && value == null) || (current != null && current.Equals(value)))
            {
                if (value == null)
                {
                    // A null target cannot be preceded by null, so a non-null placeholder is
                    // written first; reference types other than string get no placeholder and are
                    // simply set to null.
                    var placeholder = GetChangeTrackerPlaceholder(configurationItemProperty.PropertyType);
                    if (placeholder != null)
                    {
                        configurationItemProperty.SetValue(_configurationItem, placeholder);
                    }
                }
                else if (!configurationItemProperty.PropertyType.IsValueType || configurationItemProperty.PropertyType.IsNullable())
                {
                    // For nullable types, set to null to ensure property change notification.
                    // This is necessary for the CLEARED value source on basedata deletion.
                    // Only applies to reference types (string, object) and nullable value types,
                    // not non-nullable value types (int, bool, etc.) which remain unchanged when set to null.
                    configurationItemProperty.SetValue(_configurationItem, null);
                }
            }

            // Always runs, so the requested value ends up on the property whether or not an
            // intermediate write happened.
            configurationItemProperty.SetValue(_configurationItem, value);
        }

        /// <summary>
        /// Returns a placeholder value for string and nullable types to pass as new parameter value in Set-method call.
        /// Used to change configuration item data before configuration item property is set to null
        /// </summary>
        private static object GetChangeTrackerPlaceholder(Type propertyType)
        {
            // Placeholder for reference types to trigger change event with new value
            if (propertyType == typeof(string))
            {
                return string.Empty;
            }

            // Placeholder for nullable value types to trigger change event with new value
            var underlyingType = Nullable.GetUnderlyingType(propertyType);
            if (underlyingType != null)
            {
                return Activator.CreateInstance(underlyingType);
            }

            // For other reference types, no placeholder
            if (!propertyType.IsValueType)
            {
                return null;
            }

            // For non-nullable value types, use the default value as placeholder
            return Activator.CreateInstance(propertyType);
        }

        /// <summary>
        /// For an item backed by a master element, the effective pricing flag is the baseline; for
        /// an item without one, IsPricingItemIgnoreBaseData is used instead.
        /// </summary>
        private bool GetPricingItemBaseline()
        {
            if (_configurationItem.Element != null)
            {
                return _configurationItem.IsPricingItemEffective;
            }

            return this._configurationItem.IsPricingItemIgnoreBaseData;
        }

        /// <inheritdoc cref="EvaluateSetField" />
        private Result<string> EvaluateSetFieldParameter(string setFieldParameter, bool replaceNull = false, bool? pricingItemBaseline = null)
        {
            if (_configurationItem == null)
            {
                return new Error<string>("ConfigurationItem not set.");
            }

            // SetAO and SetQtx pass no baseline, so it is read fresh at each call; SetField passes
            // the value it captured before its loop.
            var itemBaseline = pricingItemBaseline ?? GetPricingItemBaseline();

            // Format: <NAME> = <VALUE>
            var splitResult = SplitParameterForSetExpression(setFieldParameter);
            if (!splitResult.Successful)
            {
                return new Error<string>(splitResult.ShortMessage);
            }

            var configurationItemPropertyName = splitResult.Value[0];
            var parameter = splitResult.Value[1];
            // An empty right side is rejected; clearing a field needs an explicit NULL.
            if (string.IsNullOrEmpty(parameter))
            {
                return new Error<string>("Missing parameter.");
            }

            var value = SubstituteParameter(parameter);

            //fields that need special treatment
            if (replaceNull && double.TryParse(value, out var valueAsDouble) && valueAsDouble.Equals(0))
            {
                value = NullExpression;
            }

            var configurationItemProperty = typeof(ConfigurationItem).GetProperty(configurationItemPropertyName);
            if (configurationItemProperty != null)
            {
                // Read-only properties are reported as errors instead of being skipped, so the
                // command's trace shows the rejected name.
                if (!configurationItemProperty.CanWrite)
                {
                    return new Error<string>($"Property '{configurationItemPropertyName}' cannot be written (no setter).");
                }

                //standard properties
                //special phase flag field
                if (configurationItemPropertyName == nameof(ConfigurationItem.IsPricingItem) &&
                    !value.Equals(NullExpression, StringComparison.OrdinalIgnoreCase))
                {
                    if (!int.TryParse(value.Trim('"'), out var intValue))
                    {
                        return new Error<string>($"Value '{value}' cannot be converted to integer number.");
                    }

                    ConfigurationItemHelper.WritePricingItemFlag(_configurationItem, intValue != 0);
                    SetValueWithChangeTracker(configurationItemProperty, intValue);

                    ConfigurationItemHelper.ApplyPricingItemValueSourceAfterSetFieldFromLogic(
                        _configurationItem,
                        nameof(ConfigurationItem.IsPricingItemEffective),
                        itemBaseline);
                    return new Ok<string>(string.Join("=", configurationItemPropertyName, value));
                }

                // This check ignores case, so "null" and "NULL" both clear a real property.
                if (value.Equals(NullExpression, StringComparison.OrdinalIgnoreCase))
                {
                    SetValueWithChangeTracker(configurationItemProperty, null);
                }
                else if (configurationItemProperty.PropertyType == typeof(double?) || configurationItemProperty.PropertyType == typeof(double))
                {
                    //QtxAddition can have different fommats depending on the editor culture. Need format change conversion to covert for DB
                    var valueAsString = value.Trim('"');
                    // The converter returns null for text it cannot read, and that null is
                    // reported as a conversion error rather than written.
                    var valueAsDoubleParsed = AttributeValueConverter.ConvertTextToNumberUSFormat(valueAsString);
                    if (valueAsDoubleParsed == null)
                    {
                        return new Error<string>($"Value '{value}' cannot be converted to floating point number.");
                    }

                    SetValueWithChangeTracker(configurationItemProperty, valueAsDoubleParsed);
                }
                else if (configurationItemProperty.PropertyType == typeof(int?) || configurationItemProperty.PropertyType == typeof(int))
                {
                    if (int.TryParse(value.Trim('"'), out var intValue))
                    {
                        // Direct integer value
                        SetValueWithChangeTracker(configurationItemProperty, intValue);
                    }
                    else
                    {
                        // Try to parse from SysCodes
                        if (TryParseFromSysCodes(SysCodePropertyCategory.ConfigurationItems, configurationItemProperty.Name, value, out int? code))
                        {
                            SetValueWithChangeTracker(configurationItemProperty, code);
                        }
                        else
                        {
                            return new Error<string>($"Value '{value}' cannot be converted to integer number.");
                        }
                    }
                }
                else if (configurationItemProperty.PropertyType == typeof(bool?) || configurationItemProperty.PropertyType == typeof(bool))
                {
                    // bool.TryParse accepts "true" or "false" in any letter case after quotes are
                    // trimmed. Pricing-item fields always update the flag but write the property
                    // itself only when the item has a master element.
                    if (bool.TryParse(value.Trim('"'), out var boolValue))
                    {
                        var isPricingItemSetFieldPropertyName = ConfigurationItemHelper.IsPricingItemSetFieldPropertyName(configurationItemPropertyName);
                        if (isPricingItemSetFieldPropertyName)
                        {
                            ConfigurationItemHelper.WritePricingItemFlag(_configurationItem, boolValue);
                        }

                        if (!isPricingItemSetFieldPropertyName || _configurationItem.Element != null)
                        {
                            SetValueWithChangeTracker(configurationItemProperty, boolValue);
                        }
                    }
                    else
                    {
                        return new Error<string>($"Value '{value}' cannot be converted to boolean value.");
                    }
                }
                else
                {
                    // sonderfall AOSelect matcht nicht mit 'ao'
                    if (configurationItemPropertyName == nameof(ConfigurationItem.Aoselect) && !string.IsNullOrEmpty(value) && !IsValidAOExpression(value))
                    {
                        return new Error<string>($"Invalid AOSelect Type '{value}'.");
                    }

                    SetValueWithChangeTracker(configurationItemProperty, value);
                }

                // Pricing-item fields get a value source derived from the baseline; every other
                // property is marked as set by logic. This also runs after a NULL write.
                if (ConfigurationItemHelper.IsPricingItemSetFieldPropertyName(configurationItemPropertyName))
                {
                    ConfigurationItemHelper.ApplyPricingItemValueSourceAfterSetFieldFromLogic(_configurationItem, configurationItemPropertyName, itemBaseline);
                }
                else
                {
                    ConfigurationItemHelper.SetValueSourceOnConfigurationItemProperty(
                        _configurationItem,
                        configurationItemPropertyName,
                        PropertyValueSource.Logic);
                }
            }
            else if (configurationItemPropertyName.StartsWith(SpecializedDescriptionExpression))
            {
                // The remainder after the prefix is taken as the language code; an empty language
                // or value writes nothing yet still returns success.
                var language = configurationItemPropertyName.Remove(0, SpecializedDescriptionExpression.Length);
                if (!string.IsNullOrEmpty(language) && !string.IsNullOrEmpty(value))
                {
                    var languageDictionaryEntry = new ComponentDictionaryEntry
                    {
                        Language = language,
                        Description = value == NullExpression ? string.Empty : value
                    };

                    if (_configurationItem.Dictionary == null)
                    {
                        _configurationItem.Dictionary = new ComponentDictionary();
                    }

                    // The entry is added to the item's dictionary, creating that dictionary on
                    // first use, and HasSpecializedDescription is set to 1.
                    _configurationItem.Dictionary.Add(languageDictionaryEntry);
                    _configurationItem.HasSpecializedDescription = 1; // Langtext vorhanden
                }
            }
            else
            {
                //Custom definitions
                var componentCustomDefinitionInfos = ComponentCustomDefinitionInfos;
                // Custom definitions are matched by exact CustomPropertyName. The value is written
                // into the collection returned by the service for this item, not onto a
                // ConfigurationItem property.
                var customDefinitionInfo = componentCustomDefinitionInfos.FirstOrDefault(item => item.CustomPropertyName == configurationItemPropertyName);
                if (customDefinitionInfo != null)
                {
                    var componentCustomValues = _customDefinitionsService.GetComponentCustomValues(_configurationItem);
                    if (value == NullExpression)
                    {
                        componentCustomValues[configurationItemPropertyName] = null;
                    }
                    else if (customDefinitionInfo.IsFloat)
                    {
                        var valueAsDoubleParsed = AttributeValueConverter.ConvertTextToNumberUSFormat(value);
                        if (valueAsDoubleParsed != null)
                        {
                            // Float custom values use the same number converter as double
                            // properties, and the parsed value is stored as double.
                            componentCustomValues[configurationItemPropertyName] = (double)valueAsDoubleParsed;
                        }
                        else
                        {
                            return new Error<string>($"Custom definition field '{configurationItemPropertyName}' must be set with value of type float.");
                        }
                    }
                    else if (customDefinitionInfo.IsInteger)
                    {
                        // Integer custom values accept a plain number first, then a sys code
                        // looked up in the definition's own data group.
                        if (int.TryParse(value, out var valueAsInt))
                        {
                            componentCustomValues[configurationItemPropertyName] = valueAsInt;
                        }
                        else
                        {
                            // Try to parse from SysCodes
                            if (TryParseFromSysCodes(customDefinitionInfo.DataGroup, value, out int? code))
                            {
                                componentCustomValues[configurationItemPropertyName] = code;
                            }
                            else
                            {
                                return new Error<string>($"Custom definition field '{configurationItemPropertyName}' must be set with value of type integer.");
                            }
                        }
                    }
                    else
                    {
                        // Any other custom definition type stores the substituted text unchanged.
                        componentCustomValues[configurationItemPropertyName] = value;
                    }
                }
                else
                {
                    return new Error<string>($"Field '{configurationItemPropertyName}' not found.");
                }
            }

            return new Ok<string>(string.Join("=", configurationItemPropertyName, value));
        }

        public static bool IsValidAOExpression(string expression)
        {
            // Aoselect accepts only these six single-letter codes.
            return expression.EqualsAny("A", "O", "E", "I", "C", "F");
        }

        /// <summary>
        /// Each parameter has the form "number=boolean" and sets one entry of the item's group
        /// characteristics; every parameter gets its own trace entry.
        /// </summary>
        internal void EvaluateSetBools()
        {
            if (_configurationItem == null || _expression == null)
            {
                return;
            }
            var parameters = GetParameters(_expression);
            foreach (var parameter in parameters)
            {
                var result = EvaluateSetBoolsParameter(parameter);
                AddTraceInfo("SetBools", parameter, result);
            }
        }

        private Result<string> EvaluateSetBoolsParameter(string setBoolsParameter)
        {
            if (_configurationItem == null)
            {
                return new Error<string>("ConfigurationItem not set.");
            }
            var splitResult = SplitParameterForSetExpression(setBoolsParameter);
            if (!splitResult.Successful)
            {
                return new Error<string>(splitResult.ShortMessage);
            }
            var result = splitResult.Value;

            // The integer parse only validates the key; the original key text is what indexes the
            // characteristics and is echoed in the result.
            if (!int.TryParse(result[0], out var varNumber))
            {
                return new Error<string>($"Parameter '{result[0]}' cannot be converted to an integer value.");
            }

            // The value is substituted first and must then read as "true" or "false"; anything
            // else is an error naming the unsubstituted text.
            var value = SubstituteParameter(result[1]);
            if (!bool.TryParse(value, out var boolValue))
            {
                return new Error<string>($"Parameter '{result[1]}' cannot be converted to an boolean value.");
            }


            // Works around a bug: the field is first set to the opposite value, then to the wanted one.
            _configurationItem.GroupCharacteristicsField[result[0]] = !boolValue;
            _configurationItem.GroupCharacteristicsField[result[0]] = boolValue;

            // Marks the characteristic as set by logic, in the same way SetField marks properties.
            _configurationItem.GroupCharacteristicsValueSourceField[result[0]] = PropertyValueSource.Logic;

            return new Ok<string>(string.Join("=", result[0], value));
        }

        /// <summary>
        /// Only items linked to an element are handled, because the settable local attributes are
        /// looked up through that element's ID.
        /// </summary>
        internal void EvaluateSetAttr()
        {
            if (_configurationItem?.InternalElementID == null)
            {
                return;
            }

            var parameters = GetParameters(_expression);
            if (!parameters.Any())
            {
                return;
            }

            var replaceNull = parameters.Any(item => item.Equals("ReplaceNull", StringComparison.OrdinalIgnoreCase));

            // Attribute infos are loaded once per command in the login language and shared by all
            // parameters.
            var baseLocalAttributeInfos = _elementsService.GetElementBaseLocalAttributeInfos((Guid)_configurationItem.InternalElementID, _identityService.LoginLanguage);

            //parse all settings for configitem properties and db fields
            foreach (var parameter in parameters)
            {

                if (parameter.Equals(value: "ReplaceNull", StringComparison.OrdinalIgnoreCase))
                {
                    // The sub expression "ReplaceNull" must be hidden in evaluation results
                    continue;
                }

                var result = EvaluateSetAttrParameter(parameter, baseLocalAttributeInfos, replaceNull);
                AddTraceInfo("SetAttr", parameter, result, replaceNull);
            }
        }

        /// <summary>
        /// Resolves the attribute name to its base info, then to its definition in
        /// LocalAttributeDefinitionItems, then to the item's local attribute. The local attribute
        /// is created from the definition when missing. After that the value is converted and
        /// validated, and the attribute is written even if warnings arise.
        /// </summary>
        private Result<string> EvaluateSetAttrParameter(string setAttrParameter, BaseLocalAttributeInfos baseLocalAttributeInfos, bool replaceNull)
        {
            // Format: <NAME> = <VALUE>
            var splitResult = SplitParameterForSetExpression(setAttrParameter);
            if (!splitResult.Successful)
            {
                return new Error<string>(splitResult.ShortMessage);
            }

            // Unlike SetField, the value is not passed through SubstituteParameter; substitution
            // happens only in the colon branch below.
            var attributeName = splitResult.Value[0];
            var value = splitResult.Value[1];

            var baseLocalAttributeInfo = baseLocalAttributeInfos.FirstOrDefault(item => item.AttributeName == attributeName);
            if (baseLocalAttributeInfo == null)
            {
                return new Error<string>($"Local attribute '{attributeName}' not found.");
            }

            var attributeDefinitionItem = LocalAttributeDefinitionItems.FirstOrDefault(item => item.LocalAttributeID == baseLocalAttributeInfo.LocalAttributeId);
            if (attributeDefinitionItem == null)
            {
                return new Error<string>($"Master data for '{attributeName}' not found.");
            }

            // all attributes are in the LocalAttributes collection (from GetElementBaseLocalAttributes)
            var localAttribute = _configurationItem?.LocalAttributes.FirstOrDefault(item => item.LocalAttributeID == attributeDefinitionItem.LocalAttributeID);
            if (localAttribute == null)
            {
                localAttribute = new LocalAttribute
                {
                    LocalAttributeID = attributeDefinitionItem.LocalAttributeID,
                    AttributeDefinitionItem = attributeDefinitionItem,
                    VariableDataType = attributeDefinitionItem.AttributeType,
                    Unit = attributeDefinitionItem.Unit
                };
                // The new attribute is added before the value is known, so it stays on the item
                // even when the value is later rejected.
                _configurationItem?.LocalAttributes.Add(localAttribute);
            }

            var warnings = new List<string>();

            // Klammern und Operatoren vorhanden?
            if (value.Contains(":"))
            {
                // Splits on every colon. The first segment is kept literally unless the value
                // starts with ':'; each later segment is substituted, and empty segments are
                // skipped. Example: "10*:W" with W substituting to 5 gives "10*5", which a numeric
                // attribute computes to "50".
                var substitutedExpression = string.Empty;
                var isLeadingSingleColon = value.StartsWith(":");
                var splitter = value.Split(new[] { ":" }, StringSplitOptions.None);

                if (splitter.Length > 0)
                {
                    for (var idx = 0; idx < splitter.Length; idx++)
                    {
                        var subExpression = splitter[idx];
                        if (string.IsNullOrEmpty(subExpression))
                        {
                            continue;
                        }

                        if (idx == 0 && !isLeadingSingleColon)
                        {
                            substitutedExpression += subExpression;
                            continue;
                        }

                        var substitution = _substituter.Substitute(subExpression);
                        // An unchanged substitution means no match, so the colon is put back and a
                        // warning makes the whole result an error.
                        if (substitution == subExpression)
                        {
                            substitutedExpression += ":";
                            warnings.Add($"Substitution for '{subExpression}' not found.");
                        }

                        substitutedExpression += substitution;
                    }
                }

                // A null return from ComputeMathExpression means success; the computed number is
                // then rewritten in US format.
                if (localAttribute.IsNumericType && ExpressionSubstituter.ComputeMathExpression(substitutedExpression, out var substitutedExpressionAsDecimal) == null)
                {
                    // substituted expression is numeric -> change local format to US number format - Bug: only one level of substitution is allowed
                    substitutedExpression = AttributeValueConverter.ConvertNumberToTextUSFormat(substitutedExpressionAsDecimal);
                }

                value = substitutedExpression;
            }
            // String?
            else if (ExpressionSubstituter.IsConstantStringExpression(value))
            {
                // Removes exactly one character at each end of a quoted constant, with no
                // substitution.
                value = value.Substring(1, value.Length - 2);
            }
            // Zahl
            else 
            {

                // Plain values of numeric attributes are evaluated as math expressions and
                // normalized to US format; other plain text is stored verbatim.
                if (!string.IsNullOrEmpty(value) && localAttribute.IsNumericType &&
                    ExpressionSubstituter.ComputeMathExpression(value, out var valueAsDecimal) == null)
                {
                    // substituted expression is numeric -> change local format to US number format
                    value = AttributeValueConverter.ConvertNumberToTextUSFormat(valueAsDecimal);
                }
            }

            if (string.IsNullOrEmpty(value))
            {
                // This branch uses the "<NULL>" marker, not the "NULL" sentinel of SetField, for
                // empty values and ReplaceNull zeros.
                value = "<NULL>";
            }
            else
            {
                if (replaceNull)
                {
                    if (double.TryParse(value, out var valueAsDouble) && valueAsDouble.Equals(0))
                    {
                        //fields that need special treatment
                        value = "<NULL>";
                    }
                }
            }

            // Ist Nummerisch
            if (localAttribute.IsNumericType && value != "<NULL>" && !value.IsNumberUSFormat())
            {
                warnings.Add($"Invalid value for numeric attribute: {value}");
                value = null;
            }   

            // Values longer than 120 characters are dropped; the length warning is added only when
            // no earlier warning exists.
            if (value != null && value.Length > 120)
            {
                if (warnings.Count == 0)
                {
                    warnings.Add($"Length of attribute value exceeds the limit : {value}");
                }
                value = null;
            }

            // Runs even when warnings exist, so a rejected value leaves the attribute null and
            // marked as set by logic, while the trace shows the warnings joined by newlines.
            localAttribute.AttributeValue = value;
            localAttribute.LocalAttributeValueID = baseLocalAttributeInfo.LocalAttributeValueID;
            localAttribute.PropertyValueSource = PropertyValueSource.Logic;

            if (warnings.Any())
            {
                return new Error<string>(string.Join(Environment.NewLine, warnings));
            }

            return new Ok<string>(string.Join("=", attributeName, value));
        }

        /// <summary>
        /// Each parameter names a calculation-data column and its value; every parameter gets its
        /// own trace entry.
        /// </summary>
        internal void EvaluateSetCalcData()
        {
            if (_configurationItem == null)
            {
                return;
            }

            //parse settings
            var parameters = GetParameters(_expression);
            foreach (var parameter in parameters)
            {
                var result = EvaluateSetCalcDataParameter(parameter);
                AddTraceInfo("SetCalcData", parameter, result);
            }
        }

        private Result<string> EvaluateSetCalcDataParameter(string setCalcDataParameter)
        {
            if (_configurationItem == null)
            {
                return new Error<string>("ConfigurationItem not set.");
            }

            // Format: <NAME> = <VALUE>
            var splitResult = SplitParameterForSetExpression(setCalcDataParameter);
            if (!splitResult.Successful)
            {
                return new Error<string>(splitResult.ShortMessage);
            }

            var fieldName = splitResult.Value[0];
            var value = splitResult.Value[1];


            if (!string.IsNullOrEmpty(value))
            {
                // Only non-empty values are trimmed and substituted; an empty value stays empty
                // and, for text columns, is stored as an empty string.
                value = SubstituteParameter(value.Trim());
            }

            if (_configurationItem.ConfigCalculationData == null)
            {
                // The collection is created before the column check, so it exists even when the
                // field name is rejected.
                _configurationItem.ConfigCalculationData = new ConfigCalculationData();
            }

            var columnDefinitions = CalculationDataColumns;
            var columnDefinition = columnDefinitions.FirstOrDefault(item => item.ColumnName == fieldName);
            if (columnDefinition == null)
            {
                return new Error<string>($"Fieldname not found in KONFIG_CALCULATIONDATA: '{fieldName}'.");
            }

            var valueAsObject = (object)value;

            var fieldDataType = columnDefinition.FieldDataType;
            // NULL in any letter case becomes the "<NULL>" marker regardless of column type.
            if (value.Equals(NullExpression, StringComparison.OrdinalIgnoreCase))
            {
                valueAsObject = "<NULL>";
            }
            else if (fieldDataType.IsFloat())
            {
                // Float columns convert to the local format and parse with the current culture,
                // then fall back to a math expression, e.g. "3*1.5" gives 4.5 as a decimal.
                value = ExpressionSubstituter.ConvertToLocalFormat(value);
                if (double.TryParse(value, out var valueAsDouble))
                {
                    valueAsObject = valueAsDouble;
                }
                else if (ExpressionSubstituter.ComputeMathExpression(value, out var valueAsDecimal) == null)
                {
                    valueAsObject = valueAsDecimal;
                }
                else
                {
                    return new Error<string>($"Invalid type for field '{fieldName}', valid field type is double.");
                }
            }
            else if (fieldDataType.IsInteger())
            {
                if (int.TryParse(value, out var valueAsInt))
                {
                    valueAsObject = valueAsInt;
                }
                else if (ExpressionSubstituter.ComputeMathExpression(value, out var valueAsDecimal) == null)
                {
                    // The decimal result of a math expression is cast to int, which drops any
                    // fraction toward zero: "7/2" gives 3.
                    valueAsObject = (int)valueAsDecimal;
                }
                else
                {
                    return new Error<string>($"Invalid type for field '{fieldName}', valid field type is integer.");
                }
            }

            // Only the first calculation-data item is used, created when absent; writing a field
            // again replaces its earlier value by name.
            var configCalculationDataItem = _configurationItem.ConfigCalculationData.FirstOrDefault();
            if (configCalculationDataItem == null)
            {
                configCalculationDataItem = new ConfigCalculationDataItem();
                _configurationItem.ConfigCalculationData.Add(configCalculationDataItem);
            }

            var calculationField = new CalculationField(fieldName, fieldDataType, valueAsObject);
            configCalculationDataItem.CalculationFields[fieldName] = calculationField;

            return new Ok<string>(string.Join("=", fieldName, valueAsObject));
        }

        /// <summary>
        /// Builds conditions of the form attribute=value from the parameters, collects the element
        /// and the elements that have it as master, and keeps those whose attributes satisfy all
        /// conditions. Success returns their ElementIDs joined with '|', e.g. "E1|E7".
        /// </summary>
        internal bool EvaluateGetAlt(Element element, out string result)
        {
            result = string.Empty;

            if (element == null)
            {
                result = $"Element is not set";
                return false;
            }

            var parameters = GetParameters(_expression);

            // parse all conditions
            var conditions = new Dictionary<string, string>();
            foreach (var parameter in parameters)
            {
                // This split uses every '=', so a value containing '=' is a syntax error here,
                // unlike in the Set commands.
                var splitter = parameter.Split(new[] { '=' }, StringSplitOptions.None);
                if (splitter.Length != 2)
                {
                    result = $"Syntax error for parameter '{parameter}'.";
                    return false;
                }

                var attributeName = splitter[0];
                var value = splitter[1];
                if (!string.IsNullOrEmpty(value))
                {
                    value = SubstituteParameter(value);
                }

                // Dictionary.Add throws when the same attribute name appears twice.
                conditions.Add(attributeName, value);
            }

            // parse "standard" conditions
            var filter = new FilterElementInfoWhereMasterElements { ElementMasterID = element.InternalElementID };

            var foundElements = _identityService.Repository<IElementsRepository>().GetElementInfos(filter);
            // The given element is inserted as the first candidate, so it can appear in the result
            // alongside its alternatives.
            foundElements.Insert(0, new ElementInfo { InternalElementID = element.InternalElementID, ElementID = element.ElementID });
            if (!foundElements.Any())
            {
                result = "No alternative elements found";
                return false;
            }

            var loginLanguage = _identityService.LoginLanguage;
            var languageForSubstitution = _sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);

            // Attribute values are read in the login language, with the default language passed
            // for substitution, and only elements meeting every condition are kept.
            var matchingElementAttributeValues =
                _identityService.Repository<IElementsRepository>().GetElementAttributeValuesForElements(foundElements.Select(item => item.InternalElementID), loginLanguage, languageForSubstitution)
                .Where(item => MatchesAttributeValueCondition(item.Value, conditions)).ToList();

            if (!matchingElementAttributeValues.Any())
            {
                result = "No matching attributes found in alternative elements";
                return false;
            }

            var matchingIds = new List<string>();
            foreach (var matchingElementAttributeValue in matchingElementAttributeValues)
            {
                // IDs follow the order of the matching attribute values, and elements missing from
                // the candidate list are ignored.
                var matchingElementInfo = foundElements.FirstOrDefault(item => item.InternalElementID == matchingElementAttributeValue.Key);
                if (matchingElementInfo != null)
                {
                    matchingIds.Add(matchingElementInfo.ElementID);
                }
            }

            result = string.Join("|", matchingIds);
            return true;
        }

        /// <summary>
        /// All conditions must hold, each one matched by attribute name and value; with no
        /// conditions, every candidate element matches.
        /// </summary>
        private bool MatchesAttributeValueCondition(ElementAttributeValues elementAttributeValues, Dictionary<string, string> conditions)
        {
            foreach (var condition in conditions)
            {
                if (!elementAttributeValues.Any(item => item.AttributeName == condition.Key && MatchesCompareValue(item, condition.Value)))
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool MatchesCompareValue(ElementAttributeValue elementAttributeValue, string compareValue)
        {
            // Missing or empty attribute values never match, even against an empty compare value.
            var value = elementAttributeValue.Value?.ToString();
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            // Real values are converted to US format before comparison, so the compare value must
            // be written like "2.5"; all comparisons are exact and case-sensitive.
            if (elementAttributeValue.IsReal)
            {
                return ExpressionSubstituter.ConvertToUSFormat(value) == compareValue;
            }

            return value == compareValue;
        }


    }
}
