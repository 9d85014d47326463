/*
 * Fills attribute placeholder fields in TX Text Control documents built from a proposal, then
 * strips the marker strings that matched query conditions leave behind. Local attribute values
 * come from a configuration item's own attribute list or from its element's attribute definitions.
 * Global values come from AttributeInheritance lookups, first on the given item and then on each
 * configurator item of the proposal. SubstituteLocalAndGlobalAttributeFields handles one field: it
 * resolves the value, runs the QUERY condition from the field name, formats numbers or dates for
 * the culture profile, and writes the result. A matched condition writes a marker such as <*DR*>
 * in place of the value, and DeleteQueryConditionActionFlag, run later on the saved document
 * bytes, turns each marker into the removal of a paragraph, row, cell, table or field.
 */
using System.Diagnostics;
using System.Globalization;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using TXTextControl;
using TXTextControl.DocumentServer;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// Holds only the two services injected through the constructor. The parser constants and the
    /// marker-deletion helpers are static, and the substitution methods work on the proposal,
    /// configuration items and text control objects passed to them.
    /// </summary>
    public class DocumentSubstituteAttributeFields
    {
        #region internal constants for the $-code parser
        /// <summary>
        /// Property names that follow the attribute name in a field text, as in LENGTH.VALUE.
        /// GetLocalAttributeValue uppercases the property before matching. Only VALUE, VALUE2,
        /// UNIT, UNIT2 and DESCRIPTION produce text there; any other name yields an empty string.
        /// </summary>
        internal const string PropertyNameValue = "VALUE";
        internal const string PropertyNameSpecialRequirement = "SPECIALREQUIREMENT";
        internal const string PropertyNameDescription = "DESCRIPTION";
        internal const string PropertyNameGroup = "GROUP";
        internal const string PropertyNameQuantity = "QUANTITY";
        internal const string PropertyNameUnit = "UNIT";
        internal const string PropertyNameValue2 = "VALUE2";
        internal const string PropertyNameUnit2 = "UNIT2";
        internal const string PropertyNameValueC = "VALUEC";
        internal const string PropertyNameInformation = "INFORMATION";
        /// <summary>
        /// Trailing segment that the parsers drop before splitting attribute from property, so
        /// LENGTH.DOWN is read as LENGTH with property VALUE.
        /// </summary>
        internal const string ExpressionFlagDown = "DOWN";
        /// <summary>
        /// Value that CheckForQueryConditions treats as matching an empty condition, so a query
        /// such as X= holds for a value of ???.
        /// </summary>
        internal const string ValueUnknown = "???";

        /// <summary>
        /// Action words taken from the uppercased text after ';' in a QUERY condition. When the
        /// condition holds, each word is replaced by its marker below, and MARKER by the letter X.
        /// </summary>
        internal const string ActionCrunch = "CRUNCH";
        internal const string ActionMarker = "MARKER";
        internal const string ActionCrunchAttribute = "CRUNCHATTRIBUTE";
        internal const string ActionCrunchParagraph = "CRUNCHPARAGRAPH";
        internal const string ActionCrunchAll = "CRUNCHALL";
        internal const string ActionCrunchRow = "CRUNCHROW";
        internal const string ActionCrunchCellText = "CRUNCHCELLTEXT";
        internal const string ActionCrunchCell = "CRUNCHCELL";
        internal const string ActionCrunchTable = "CRUNCHTABLE";

        /// <summary>
        /// Comparison operators recognised by CheckForQueryConditions. The two-character forms are
        /// built from one of &lt;, &gt; or = followed by = or &gt;, so &lt;&gt; means unequal.
        /// </summary>
        internal const string OperandEqual = "=";
        internal const string OperandGreater = ">";
        internal const string OperandLess = "<";
        internal const string OperandUnEqual = "<>";
        internal const string OperandGreaterOrEqual = ">=";
        internal const string OperandLessOrEqual = "<=";

        /// <summary>
        /// List operators. ¦+ holds when any item of the value appears among the ║-separated
        /// condition items, and ¦- holds when none does.
        /// </summary>
        internal const string OperandContains = "¦+";
        internal const string OperandContainsNot = "¦-";

        /// <summary>
        /// Marker strings written into the document in place of a value whose condition matched.
        /// DeleteQueryConditionActionFlag searches for these and passes each one it handles to the
        /// routine that removes the paragraph, row, cell, table or field around it.
        /// </summary>
        internal const string AttribKeychar = "€¤€";
        internal const string ParagraphKeychar = "<*DP*>";
        internal const string AllKeychar = "<*DA*>";
        internal const string RowKeychar = "<*DR*>";
        internal const string TableKeychar = "<*DT*>";
        internal const string CellTextKeychar = "<*DC*>";
        internal const string CellKeychar = "<*DZ*>";
        internal const string DeleteLineFeed = "<*LF*>";
        /// <summary>
        /// When this is the compared value and bEDITLT is set, the condition holds whatever the
        /// operator is. It is also among the markers removed together with their text field.
        /// </summary>
        internal const string CrunchAttribute = "?$?";
        internal const string Keychar = "<*D*>";

        #endregion

        /// <summary>
        /// Used to reach repositories and startup info when attribute definitions and global
        /// attributes have to be loaded.
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Supplies the units conversion table used for VALUE2 and UNIT2 and passed to every
        /// inheritance lookup.
        /// </summary>
        private readonly ISysCodesService _sysCodesService;

        public DocumentSubstituteAttributeFields(IIdentityService identityService, ISysCodesService sysCodesService)
        {
            _identityService = identityService;
            _sysCodesService = sysCodesService;
        }

        /// <summary>
        /// Returns the data type code stored in a field name whose segments are separated by '|'.
        /// The first segment containing DATTYP= supplies everything after its first seven
        /// characters, so $3|DATTYP=R|FORMAT[0.00] gives R. A bare DATTYP= segment, no such segment
        /// or an empty name give an empty string, and callers then take the type from the
        /// attribute.
        /// </summary>
        internal static string GetDataTypeFromTextFieldName(string txFieldName)
        {
            if (string.IsNullOrEmpty(txFieldName)) return string.Empty;

            foreach (var itemAttributes in txFieldName.Split('|'))
            {
                if (!itemAttributes.Contains("DATTYP=")) continue;

                return itemAttributes.Length > 7 ? itemAttributes.Substring(7, itemAttributes.Length - 7) : string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves a global attribute as plain text, without a text control. A name without a dot
        /// gets .Value appended. The uppercased name is then looked up through AttributeInheritance
        /// on configItem and, if that misses, on each configurator item of the proposal's
        /// configuration in InDepth order. The first hit returns its ResultValue; a miss everywhere
        /// returns an empty string.
        /// </summary>
        public string SubstituteGlobalAttributeField(Proposal proposal, string attribute, ConfigurationItem? configItem, string language)
        {
            if (attribute.Split(".").Length <= 1)
                attribute += ".Value";

            GlobalAttributeOutParameter globalAttributeOutParameter;
            string attributeValue;
            if (configItem is not null)
            {
                var gla = new AttributeInheritance(_identityService, configItem);
                // Global attributes are loaded on demand before the inheritance lookup reads them
                // from the item.
                if (configItem.GlobalAttributes is null)
                {
                    _identityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(configItem, null);
                }
                // On success the display form in the out parameter's ResultValue is returned
                // rather than the attributeValue string.
                if (gla.FindInheritedValue(attribute.ToUpper(), out attributeValue, false, language, out globalAttributeOutParameter, _sysCodesService.GetUnitsConversion()))
                {
                    return globalAttributeOutParameter.ResultValue;
                }

                if (configItem.Parent != null) SubstituteGlobalAttributeField(proposal, attribute, configItem.Parent, language);
            }

            // Fallback search over the whole configuration. Only items with a configurator are
            // asked, and the first one whose lookup succeeds decides the result.
            foreach (var item in  proposal.Configuration.InDepth.Where(x => x.HasConfigurator))
            {
                var gla = new AttributeInheritance(_identityService, item);
                if (item.GlobalAttributes is null)
                {
                    _identityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(item, null);
                }

                if (!gla.FindInheritedValue(attribute.ToUpper(), out attributeValue, false, language, out globalAttributeOutParameter, _sysCodesService.GetUnitsConversion())) continue;

                attributeValue = globalAttributeOutParameter.ResultValue;

                return attributeValue;
            }

            return string.Empty;
        }

          public string SubstituteLocalAttributeField(Proposal? proposal, string attribute, ConfigurationItem? configItem, string language, SysCodes sysCodes, string cultureProfile)
        {
            // Appending .Value makes a bare name such as LENGTH read as LENGTH.Value.
            if (attribute.Split(".").Length <= 1) attribute += ".Value";

            string result = "";
            if (configItem is null) return string.Empty;
            
            // With neither source present nothing can match, so the method returns early.
            if (configItem.LocalAttributes is null && configItem.Element.AttributeDefinitionValues is null) return string.Empty;
            if (configItem.LocalAttributes is not null)
            {
                // Fills in the definition of each local attribute that lacks one, because the
                // later lookup matches on AttributeDefinitionItem.AttributeName.
                foreach (var localAttribute in configItem.LocalAttributes)
                {
                    if (localAttribute.AttributeDefinitionItem is not null) continue;

                    localAttribute.AttributeDefinitionItem = DataRepository.Repository<IAttributeDefinitionsRepository>(_identityService.ToCoreStartupInfo()).LoadByPrimaryKey(localAttribute.LocalAttributeID.Value);
                }
            }
            
            var attr = string.Empty;
            var prop = string.Empty;

            var attributeList = attribute.Split('.').ToList();
            // Only one to four dot-separated segments are accepted; more segments yield an empty
            // string.
            if (!attributeList.Count.EqualsAny(new object[] { 1, 2, 3, 4 })) return string.Empty;

            // A trailing DOWN is dropped, so LENGTH.DOWN becomes the single segment LENGTH with
            // property VALUE.
            if (attributeList.Last().Equals(ExpressionFlagDown, StringComparison.CurrentCultureIgnoreCase))
                attributeList.Remove(attributeList.Last());

            // Only one or two remaining segments set attr and prop. With three or four segments
            // both stay empty, no property matches in the lookup, and the result is an empty
            // string.
            if (attributeList.Count() == 1)
            {
                attr = attributeList[0];
                prop = PropertyNameValue;
            }
            else if (attributeList.Count() == 2)
            {
                attr = attributeList[0];
                prop = attributeList[1];
            }

            string dataType = string.Empty;
            var valueFormat = string.Empty;

            // dataType and valueFormat come back from the attribute definition, or from the local
            // attribute's variable type, and drive the formatting below.
            result = GetLocalAttributeValue(configItem, language, sysCodes, ref dataType, ref valueFormat, attr, prop);
            if (string.IsNullOrEmpty(result)) return string.Empty;

            string attribDataType = string.Empty;
            string attribValueFormat = string.Empty;
            if (attribDataType == string.Empty)
                attribDataType = dataType;

            // Numeric values are first normalised by ConvertToUSFormat so that they can be parsed
            // with the invariant culture.
            if (attribDataType == "I" || attribDataType == "R")
            {
                result = ExpressionSubstituter.ConvertToUSFormat(result);

                if (!string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(attribValueFormat))
                    attribValueFormat = valueFormat;

                // Without a definition format, the number is rewritten in the culture whose name
                // equals cultureProfile, with up to eight decimals and no trailing zeros, so 3.50
                // under de-DE becomes 3,5. If no culture has exactly that name, the US-format text
                // is kept.
                if (string.IsNullOrEmpty(attribValueFormat))
                {
                    if (double.TryParse(result, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                    {
                        var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                        if (culture != null)
                        {
                            result = valDouble == 0
                            ? valDouble.ToString("0.########", culture)
                            : valDouble.ToString("0.########", culture);
                        }

                    }
                }
            }

            // With a definition format, the parsed number is formatted with that format in the
            // profile culture, so format 0.00 turns 2.5 into 2,50 under de-DE. Text that does not
            // parse as a number is left as it is.
            if (attribDataType == "I" || attribDataType == "R")
            {
                if (!string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(attribValueFormat))
                    attribValueFormat = valueFormat;

                if (!string.IsNullOrEmpty(attribValueFormat))
                {
                    result = ExpressionSubstituter.ConvertToUSFormat(result);

                    
                    if (double.TryParse(result, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                    {
                        var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                        if (culture != null)
                        {
                            result = valDouble.ToString(attribValueFormat, culture);
                        }

                    }
                }
            }
            else if (attribDataType == "T")
            {
                if (!string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(attribValueFormat))
                    attribValueFormat = valueFormat;

                // Type T values are dates stored as eight digits in yyyyMMdd order. Other lengths
                // and non-numeric text pass through unchanged, and so does a valid date when no
                // format is defined.
                if (result.Length == 8)
                {
                    if (double.TryParse(result, out var valDouble))
                    {
                        // attribValueFormat is taken from the attribute's format for type T.
                        if (!string.IsNullOrEmpty(attribValueFormat))
                        {
                            var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                            var structDate = valDouble.ToString();
                            var dateTime = DateTime.Now;
                            if (culture != null)
                            {
                                // The digits are cut into year, month and day and formatted with
                                // the definition format in a CultureInfo built from
                                // cultureProfile. An impossible value such as month 13 makes the
                                // DateTime constructor throw, and the catch falls back to the
                                // plain digits.
                                try
                                {
                                    dateTime = new DateTime(
                                        structDate.Substring(0, 4).ToInt32(),
                                        structDate.Substring(4, 2).ToInt32(),
                                        structDate.Substring(6, 2).ToInt32()
                                    );
                                    var newCulture = new CultureInfo(cultureProfile);
                                    result = dateTime.ToString(attribValueFormat, newCulture);
                                }
                                catch
                                {
                                    result = valDouble.ToString();
                                }

                            }
                        }
                    }
                }
            }

            return result;
        }

         
         /// <summary>
         /// Resolves the text of a $3 or $8 global attribute field. The field text, optionally
         /// wrapped as GLOBALATTRIB(...), is reduced to NAME.PROPERTY and split. The value is
         /// looked up on configTreeItem and then on each configurator item of the proposal. Besides
         /// the result, it reports the data type, the attribute's format for use when formatString
         /// is empty, and, for type S, the raw Value in baseValue, which CheckForQueryConditions
         /// later splits on '|'.
         /// </summary>
         public string SubstituteGlobalAttributeFieldInTextControl(IClientCommunicationService client,
             ServerTextControl tx, Proposal proposal, TextField textField, string formatString,
             TreeStructureItem<ConfigurationItem>? configTreeItem, string firstLanguage, string secondLanguage,
             SysCodes sysCodes, out string dataType, out string valueFormat, out string baseValue)
        {
            var propertyName = "";
            valueFormat = string.Empty;
            dataType = string.Empty;
            baseValue = string.Empty;
            var fieldText = textField.Text;
            // Strips the 13-character GLOBALATTRIB( prefix and the last character, so
            // GLOBALATTRIB(WIDTH.UNIT) becomes WIDTH.UNIT.
            if (fieldText.Length >= 13 && fieldText.Substring(0, 13).ToUpper() == "GLOBALATTRIB(")
            {
                fieldText = fieldText.Substring(13);
                fieldText = fieldText.Remove(fieldText.Length - 1);
            }

            if (fieldText.IndexOf(".") == -1) // only $3.ATTRIBUTE or $8.ATTRIBUTE, $3.ATTRIBUTE$SPEC  ...
            {
                fieldText += ".VALUE";
            }

            var attributeList = fieldText.Split('.').ToList();
            // More than four segments give an empty result before any lookup is made.
            if (!attributeList.Count.EqualsAny(new object[] { 1, 2, 3, 4 })) return string.Empty;

            var element = string.Empty;

            if (attributeList.Last().Equals(ExpressionFlagDown, StringComparison.CurrentCultureIgnoreCase))
                attributeList.Remove(attributeList.Last());

            // With three or four segments the first is the attribute and the third is the
            // property, so A.B.UNIT reads attribute A with property UNIT. The lookup itself still
            // receives the whole fieldText.
            if (attributeList.Count() == 1)
            {
                element = attributeList[0];
                propertyName = PropertyNameValue;
            }
            else if (attributeList.Count() == 2)
            {
                element = attributeList[0];
                propertyName = attributeList[1];
            }
            else
            {
                element = attributeList[0];
                propertyName = attributeList[2];
            }

            // When the system of units is SINone, VALUE is read as VALUE2 and UNIT as UNIT2. Only
            // propertyName is switched; fieldText, which the lookup and the format choice below
            // read, keeps the original property.
            if (DocumentHelperClass.SystemOfUnitsImperialOrMetric?.ToString() == DocumentGeneratorSystemOfUnitsEnums.SystemOfUnit.SINone.ToString())
            {
                if (propertyName == PropertyNameValue) propertyName = PropertyNameValue2;
                if (propertyName == PropertyNameUnit) propertyName = PropertyNameUnit2;
            }

            string s = "";
            GlobalAttributeOutParameter? result1;
            if (configTreeItem is not null)
            {
                var gla = new AttributeInheritance(_identityService, configTreeItem.Value);
                if (gla.FindInheritedValue(fieldText, out s, false, firstLanguage, out result1, _sysCodesService.GetUnitsConversion()))
                {
                    //test if property name Unit and getting Unit-Code-Description to substituting
                    if (SetUnitCodeToUnitDevs(firstLanguage, sysCodes, ref dataType, propertyName, result1, out var stringUnitCode)) return stringUnitCode;

                    // The format comes from the attribute only when the caller passed none. VALUE2
                    // fields take Value2Format. Because VALUE2 also contains VALUE, ValueFormat is
                    // used only if that step left valueFormat empty.
                    if (string.IsNullOrEmpty(formatString) && fieldText.Contains(PropertyNameValue2)) valueFormat = result1.Value2Format;
                    if (string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(formatString) && fieldText.Contains(PropertyNameValue)) valueFormat = result1.ValueFormat;

                    dataType = result1.DataType;
                    // For string attributes the raw Value is kept next to the displayed
                    // ResultValue, so that list conditions split the stored Value instead of
                    // ResultValue.
                    if (dataType == "S") baseValue = result1.Value;

                    return result1.ResultValue;
                }
            }

            // Fallback over all configurator items in InDepth order. The same unit, format and
            // type handling is applied to the first item whose lookup succeeds.
            foreach (var item in proposal.Configuration.InDepth.Where(x => x.HasConfigurator))
            {
                var gla = new AttributeInheritance(_identityService, item);

                if (!gla.FindInheritedValue(fieldText, out s, false, firstLanguage, out result1, _sysCodesService.GetUnitsConversion())) continue;


                if (SetUnitCodeToUnitDevs(firstLanguage, sysCodes, ref dataType, propertyName, result1, out var strUnitCode)) return strUnitCode;

                if (string.IsNullOrEmpty(formatString) && fieldText.Contains(PropertyNameValue2)) valueFormat = result1.Value2Format;
                if (string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(formatString) && fieldText.Contains(PropertyNameValue)) valueFormat = result1.ValueFormat;

                dataType = result1.DataType;
                if (dataType == "S") baseValue = result1.Value;

                return result1.ResultValue;
            }

            return string.Empty;
        }

        /// <summary>
        /// Resolves the text of a $2 local attribute field for the item held by configTreeItem.
        /// :AttributeValue( is rewritten to :LocalAttrib(. A leading 12-character LOCALATTRIB(
        /// wrapper and the last character are stripped. The rest is split as in
        /// SubstituteLocalAttributeField before GetLocalAttributeValue reads the value and reports
        /// its data type and definition format.
        /// </summary>
        public string SubstituteLocalAttributeFieldInTextControl(
         ServerTextControl tx, Proposal proposal, TextField textField, string formatString,
         TreeStructureItem<ConfigurationItem>? configTreeItem, string firstLanguage, string secondLanguage, SysCodes sysCodes, out string dataType, out string valueFormat)
        {
            var attr = string.Empty;
            var prop = string.Empty;
            valueFormat = string.Empty;
            dataType = string.Empty;
            var fieldText = textField.Text;
            if (fieldText.Contains(":AttributeValue("))
                fieldText = fieldText.Replace(":AttributeValue(", ":LocalAttrib(");

            if (fieldText.Length >= 12 && fieldText.Substring(0, 12).ToUpper() == "LOCALATTRIB(")
            {
                fieldText = fieldText.Substring(12);
                fieldText = fieldText.Remove(fieldText.Length - 1);
            }

            if (fieldText.IndexOf(".") == -1)
            {
                fieldText += ".VALUE";
            }

            var attributeList = fieldText.Split('.').ToList();
            if (!attributeList.Count.EqualsAny(new object[] { 1, 2, 3, 4 })) return string.Empty;

            if (attributeList.Last().Equals(ExpressionFlagDown, StringComparison.CurrentCultureIgnoreCase))
                attributeList.Remove(attributeList.Last());

            if (attributeList.Count() == 1)
            {
                attr = attributeList[0];
                prop = PropertyNameValue;
            }
            else if (attributeList.Count() == 2)
            {
                attr = attributeList[0];
                prop = attributeList[1];
            }

            // The type and format reported here are what SubstituteLocalAndGlobalAttributeFields
            // formats the value with.
            return GetLocalAttributeValue(configTreeItem.Value, firstLanguage, sysCodes, ref dataType, ref valueFormat, attr, prop);
        }

        /// <summary>
        /// Reads one property of a named attribute from configItem. A local attribute with that
        /// definition name takes precedence; otherwise the element's attribute definition values
        /// are loaded if missing and then searched. The chosen source also gives the data type, the
        /// definition format and the unit code. A null item, an empty value or an unknown property
        /// yields an empty string.
        /// </summary>
        private string GetLocalAttributeValue(ConfigurationItem configItem, string firstLanguage, SysCodes sysCodes, ref string dataType, ref string valueFormat, string attributeName, string propertyName)
        { 
            if (configItem is not null)
            {
                string attributeValue = string.Empty;
                string attributeType = string.Empty;

                string attributeDesc = string.Empty;
                int? unit = null;

                // Definitions are loaded here as well, because the match below dereferences
                // AttributeDefinitionItem for every local attribute.
                if (configItem?.LocalAttributes != null)
                {
                    foreach (var localAttribute in configItem.LocalAttributes)
                    {
                        if (localAttribute.AttributeDefinitionItem != null) continue;
                        localAttribute.AttributeDefinitionItem = _identityService.Repository<IAttributeDefinitionsRepository>().LoadByPrimaryKey(localAttribute.LocalAttributeID.Value);
                    }
                }
                // The attribute name comparison is exact and case-sensitive.
                var localAttribItem = configItem?.LocalAttributes?.FirstOrDefault((x) => x.AttributeDefinitionItem.AttributeName == attributeName);
                if (localAttribItem is null)
                {
                    if (configItem?.Element?.AttributeDefinitionValues is null)
                    {
                        // Element definition values are loaded only when the element has none yet.
                        configItem?.Element.LoadAttributeDefinitionValues(_identityService.ToCoreStartupInfo());
                    }

                    var attribDefValItem = configItem?.Element?.AttributeDefinitionValues?.FirstOrDefault((x) => x.AttributeDefinitionItem.AttributeName == attributeName);

                    if (attribDefValItem is not null)
                    {
                        attributeValue = attribDefValItem.Value;
                        attributeType = attribDefValItem.AttributeDefinitionItem?.AttributeType;
                        valueFormat = attribDefValItem.AttributeDefinitionItem?.Format;
                        attributeDesc = attribDefValItem.AttributeDefinitionItem?.Dictionary?.FirstOrDefault((x) => x.Language == firstLanguage)?.Description;
                        unit = attribDefValItem.AttributeDefinitionItem?.Unit;
                    }
                }
                else
                {
                    attributeValue = localAttribItem.AttributeValue;
                    // A local attribute's own variable data type wins, and the definition's type
                    // is the fallback when it is empty.
                    attributeType = localAttribItem.VariableDataType;
                    if (string.IsNullOrEmpty(attributeType)) attributeType = localAttribItem.AttributeDefinitionItem?.AttributeType;
                    valueFormat = localAttribItem.AttributeDefinitionItem?.Format;
                    attributeDesc = localAttribItem.AttributeDefinitionItem?.Dictionary?.FirstOrDefault((x) => x.Language == firstLanguage)?.Description;
                    unit = localAttribItem.Unit;
                }


                if (!string.IsNullOrEmpty(attributeValue))
                {
                    // dataType is reported before the switch, so a VALUE2, UNIT or DESCRIPTION
                    // request still returns the attribute's own type.
                    dataType = attributeType;

                    switch (propertyName.ToUpper())
                    {
                        case PropertyNameValue:
                            {
                                break;
                            }

                        case PropertyNameValue2:
                            {
                                string newAttributeValue = string.Empty;
                                if (attributeType == "R" || attributeType == "I")
                                {
                                    newAttributeValue = attributeValue;
                                }

                                string strTemp = string.Empty;
                                var unitItem = _sysCodesService.GetUnitsConversion()?.FirstOrDefault(x => x.SysUnit == unit);
                                if (unitItem != null)
                                {
                                    if (double.TryParse(newAttributeValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var dblValue))
                                    {
                                        dblValue *= unitItem.ConvertFrom;
                                        // ToString() without a culture uses the current thread
                                        // culture, so the decimal separator here follows the
                                        // server culture and not cultureProfile.
                                        strTemp = dblValue.ToString();
                                    }

                                    valueFormat = unitItem.Format;
                                }

                                attributeValue = strTemp;
                                break;
                            }

                        // UNIT returns the short text of the MENGENEINHEIT system code whose Code
                        // equals the attribute's unit, or an empty string if there is no such
                        // code.
                        case PropertyNameUnit:
                            {
                                var tempData = sysCodes?.GetSysCodeItemsForDataGroup("MENGENEINHEIT").FirstOrDefault(x => x.Code == unit);
                                if (tempData != null)
                                    attributeValue = tempData.ShortText;
                                else
                                    attributeValue = string.Empty;

                                break;
                            }

                        // UNIT2 first finds the conversion entry for the unit and then the
                        // MENGENEINHEIT2 system code that matches that entry's SysUnit2. A miss at
                        // either step gives an empty string.
                        case PropertyNameUnit2:
                            {
                                var unitItem = _sysCodesService.GetUnitsConversion()?.FirstOrDefault(x => x.SysUnit == unit);
                                if (unitItem != null)
                                {
                                    var tempData = sysCodes?.GetSysCodeItemsForDataGroup("MENGENEINHEIT2").FirstOrDefault(x => x.Code == unitItem.SysUnit2);
                                    if (tempData != null)
                                        attributeValue = tempData.ShortText;
                                    else
                                        attributeValue = string.Empty;
                                }
                                else
                                    attributeValue = string.Empty;
                                break;
                            }

                        // DESCRIPTION is the definition's dictionary text for firstLanguage, or
                        // null when no entry has that language. The field substitution treats null
                        // like no value.
                        case PropertyNameDescription:
                            {
                                attributeValue = attributeDesc;
                                break;
                            }

                        // Any other property name, including SPECIALREQUIREMENT, GROUP, QUANTITY
                        // and an empty name, produces an empty string.
                        default:
                            return string.Empty;
                    }

                    return attributeValue;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Handles the UNIT and UNIT2 properties of a global attribute whose ResultValue holds a
        /// unit code. UNIT, compared case-insensitively, maps the code through
        /// SubstituteCodeFromSysCodes in the MENGENEINHEIT group, and UNIT2 in MENGENEINHEIT2. The
        /// text goes to s, dataType is taken from the lookup result, and true tells the caller to
        /// return s as the field value. Any other property, or a null ResultValue, returns false
        /// with s empty.
        /// </summary>
        public static bool SetUnitCodeToUnitDevs(string firstLanguage, SysCodes sysCodes, ref string dataType, string propertyName, GlobalAttributeOutParameter globalAttributeOutParameter, out string s)
        {
            s = string.Empty;
            if (propertyName.Equals(PropertyNameUnit, StringComparison.CurrentCultureIgnoreCase))
            {
                sysCodes.FirstOrDefault((item) => item.DataGroup.Equals("Mengeneinheit", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                if (globalAttributeOutParameter.ResultValue != null)
                {
                    dataType = globalAttributeOutParameter.DataType;
                    // Convert.ToInt32 expects the code as an integer string; non-numeric text
                    // throws a FormatException.
                    var value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(globalAttributeOutParameter.ResultValue),
                        sysCodes,
                        "MENGENEINHEIT", true);
                    s = value;
                    return true;
                }
            }

            if (propertyName.Equals(PropertyNameUnit2, StringComparison.CurrentCultureIgnoreCase))
            {
                sysCodes.FirstOrDefault((item) => item.DataGroup.Equals("Mengeneinheit2", StringComparison.CurrentCultureIgnoreCase) && item.Language == firstLanguage);
                if (globalAttributeOutParameter.ResultValue != null)
                {
                    dataType = globalAttributeOutParameter.DataType;
                    var value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(globalAttributeOutParameter.ResultValue),
                        sysCodes,
                        "MENGENEINHEIT2", true);
                    s = value;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Substitute field that contain local and global and attribute declarations
        /// </summary>
        public void SubstituteLocalAndGlobalAttributeFields(IClientCommunicationService client,
            DocumentsDataAccess documentsDataAccess,
            ServerTextControl tx,
            Proposal? proposal,
            string formatString,
            TreeStructureItem<ConfigurationItem> configTreeItem,
            string firstLanguage,
            string secondLanguage,
            SysCodes sysCodes,
            TextField txField,
            string value,
            Stopwatch stopwatch,
            TextFieldCollection textFieldCollection,
            string cultureProfile,
  
            out string baseValue,
            HeaderFooter? headerFooter = null,
            bool isQueryField = false)
        {
            // Substitutes one text field. The interpolated strings $"${2}", $"${3}" and $"${8}"
            // evaluate to "$2", "$3" and "$8", and a field name containing them selects local ($2)
            // or global ($3 or $8) resolution; a name containing both runs both blocks in turn. A
            // resolved value is formatted by data type and written into the field, while an
            // unresolved one blanks the field and removes it from the collection. baseValue
            // returns the raw string value found by the global lookup.
            baseValue = string.Empty;
            // Query fields resolve in the document's default language and are not recoloured.
            // Other fields get the change colour before substitution, in the header or footer when
            // one is given.
            if (isQueryField)
            {
                firstLanguage = documentsDataAccess.GetDefaultLanguage();
            }
            else
            {
                if (headerFooter is not null)
                {
                    DocumentSetTextFieldColor.SetTextFieldColor(headerFooter, txField, DocumentGeneratorProperties.ChangeFieldColor);
                }
                else
                {
                    DocumentSetTextFieldColor.SetTextFieldColor(tx, txField, DocumentGeneratorProperties.ChangeFieldColor);
                }
            }


            // Local substitution applies only when the field text holds a dot, as in LENGTH.VALUE.
            // The field is made deletable and editable before its text is replaced.
            if (txField.Name.Contains($"${2}") && txField.Text != "" && txField.Text.Contains('.'))
            {
                txField.Deleteable = true;
                txField.Editable = true;

                // A DATTYP= segment in the field name overrides the attribute's own data type for
                // formatting.
                var dataType = GetDataTypeFromTextFieldName(txField.Name);

                DocumentShowMessages.DocGenMessageUserGenerate(client, "SubstituteLocalAttributeFieldInTextControl.Local Begin: " + txField.Text);
                value = SubstituteLocalAttributeFieldInTextControl(
                    tx,
                    proposal,
                    txField,
                    formatString,
                    configTreeItem,
                    firstLanguage,
                    secondLanguage,
                    sysCodes,
                    out var dataType1,
                    out var valueFormat1);

                DocumentShowMessages.DocGenMessageUserGenerate(client, "SubstituteLocalAttributeFieldInTextControl.Local End: " + txField.Text);
                // GetLocalAttributeValue returns an empty string, not the field text, when nothing
                // is found, so an unresolved field still passes this check and ends up with empty
                // text. Only null, from a missing DESCRIPTION, or a value equal to the field text
                // takes the else branch.
                if (value != null && value != txField.Text)
                {
                    if (dataType == string.Empty) dataType = dataType1;

                    // Same number handling as SubstituteLocalAttributeField: normalise to US
                    // format, then apply either eight-decimal culture formatting when no format is
                    // known, or the known format. A formatString from the caller takes precedence
                    // over the definition's format.
                    if (dataType == "I" || dataType == "R")
                    {
                        value = ExpressionSubstituter.ConvertToUSFormat(value);

                        if (!string.IsNullOrEmpty(valueFormat1) && string.IsNullOrEmpty(formatString))
                            formatString = valueFormat1;

                        if (string.IsNullOrEmpty(formatString))
                        {
                            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                            {
                                var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                if (culture != null)
                                {
                                    value = valDouble == 0
                                    ? valDouble.ToString("0.########", culture)
                                    : valDouble.ToString("0.########", culture);
                                }

                            }
                        }
                    }

                    var isReal = dataType == "I" || dataType == "R";
                    if (isReal)
                    {
                        if (!string.IsNullOrEmpty(valueFormat1) && string.IsNullOrEmpty(formatString))
                            formatString = valueFormat1;

                        if (!string.IsNullOrEmpty(formatString))
                        {
                            value = ExpressionSubstituter.ConvertToUSFormat(value);

                            if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                            {
                                var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                if (culture != null)
                                {
                                    value = valDouble.ToString(formatString, culture);
                                }

                            }
                        }
                    }
                    else if (dataType == "T")
                    {
                        // Eight-digit T values are read as yyyyMMdd and formatted with
                        // formatString in the profile culture. An invalid date falls back to the
                        // digits.
                        if (value.Length == 8)
                        {
                            if (double.TryParse(value, out var valDouble))
                            {
                                if (!string.IsNullOrEmpty(formatString))
                                {
                                    var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                    var structDate = valDouble.ToString();
                                    var dateTime = DateTime.Now;
                                    if (culture != null)
                                    {
                                        try
                                        {
                                            dateTime = new DateTime(
                                                structDate.Substring(0, 4).ToInt32(),
                                                structDate.Substring(4, 2).ToInt32(),
                                                structDate.Substring(6, 2).ToInt32()
                                            );
                                            var newCulture = new CultureInfo(cultureProfile);
                                            value = dateTime.ToString(formatString, newCulture);
                                        }
                                        catch
                                        {
                                            value = valDouble.ToString();
                                        }

                                    }
                                }
                            }
                        }
                    }

                    // Fields whose name lacks $8 are removed from the collection after filling,
                    // using Remove with true, which in TX Text Control keeps the filled text in
                    // the document. $8 fields remain fields.
                    txField.Text = value;
                    if (!txField.Name.Contains("$8")) textFieldCollection.Remove(txField, true);
                    stopwatch.Stop();
                }
                else
                {
                    // Unresolved value: the miss is logged for named worker threads, then the
                    // field text is cleared and the field is removed.
                    if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    {
                        DocumentShowMessages.DocGenMessageRepetitionArea(client,
                            $"SubstituteLongTextField  ({txField.Text} = <null>) {Thread.CurrentThread?.Name})");
                    }

                    stopwatch.Start();
                    {
                        txField.Text = "";
                        textFieldCollection.Remove(txField);
                        stopwatch.Stop();
                    }
                }
            }

            // Global substitution for $3 and $8 fields. The value is resolved first, then passed
            // through the QUERY condition in the field name, and only then formatted.
            if (txField.Name.Contains($"${3}") || txField.Name.Contains($"${8}"))
            {
                txField.Deleteable = true;
                txField.Editable = true;

                //here a real $3 substitution is done
                value = SubstituteGlobalAttributeFieldInTextControl(client, tx, proposal, txField, formatString,
                    configTreeItem, firstLanguage, secondLanguage, sysCodes, out var dataType, out var valueFormat, out baseValue);

                // A changed value goes on to condition checking and formatting. Null, or a value
                // equal to the field text, blanks and removes the field in the else branch.
                if (value != null && value != txField.Text)
                {
                    if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    {
                        DocumentShowMessages.DocGenMessageRepetitionArea(client,
                            $"SubstituteLongTextField  ({txField.Text} = {value}) {Thread.CurrentThread?.Name})");
                    }
                    stopwatch.Start();

                    {
                        txField.Editable = true;
                        var fieldText = txField.Text;
                        {
                            txField.Text = "";

                            tx.Selection.Length = 0;
                            // TextField.Start is one-based in TX Text Control, so subtracting one
                            // places the collapsed selection at the field's first character.
                            tx.Selection.Start = txField.Start - 1;

                            var structTagFields = txField.Name;
                            var valueFormatFromTag = string.Empty;
                            var dataTypeFromTextFieldName = GetDataTypeFromTextFieldName(structTagFields);
                            var queryString = string.Empty;

                            var suppress = false;
                            // The field name carries options as '|'-separated segments.
                            // SUPPRESS=TRUE sets suppress; the text after the nine-character
                            // prefix is compared case-insensitively. FORMAT[...] gives a format
                            // that overrides the attribute's format, so FORMAT[0.00] yields 0.00.
                            // QUERY[...] gives the condition, so QUERY[QTY>5;CRUNCH] yields
                            // QTY>5;CRUNCH. Each is extracted by cutting the leading keyword and
                            // the closing bracket.
                            foreach (var itemAttributes in structTagFields.Split("|"))
                            {
                                if (itemAttributes.Contains("SUPPRESS=") && itemAttributes.Substring(9, itemAttributes.Length - 9).ToUpper() == "TRUE") suppress = true;
                                if (itemAttributes.Contains("FORMAT["))
                                {
                                    valueFormatFromTag = itemAttributes.Substring(7, itemAttributes.Length - 8);
                                }

                                if (itemAttributes.Contains("QUERY["))
                                {
                                    queryString = itemAttributes.Substring(6, itemAttributes.Length - 7);
                                    if (queryString.Contains(".VALUE["))
                                    {
                                        int pos1 = queryString.IndexOf(".VALUE[") + 6;
                                        int pos2 = queryString.IndexOf("]", pos1);
                                        int pos3 = queryString.IndexOf(",", pos1);
                                        queryString = queryString.Substring(0, pos1).Trim() + queryString.Substring((pos3 + 1), pos2 - pos3 - 1).Trim() + queryString.Substring(pos2 + 1).Trim();
                                    }
                                }
                            }

                            // The type from DATTYP= in the name wins; otherwise the attribute's
                            // type from the lookup is used.
                            if (dataTypeFromTextFieldName == string.Empty) dataTypeFromTextFieldName = dataType;

                            {
                                // The condition runs before formatting, with inTable and bEDITLT
                                // both true, so a matching condition returns a marker string.
                                // Markers do not parse as numbers and are not eight characters
                                // long, so the formatting below leaves them intact.
                                value = CheckForQueryConditions(tx, fieldText, configTreeItem?.Value?.ElementID, queryString, value, baseValue, true, firstLanguage, true, suppress, out var errorMessage);

                                if (dataTypeFromTextFieldName == "I"
                                    || dataTypeFromTextFieldName == "R")
                                {
                                    value = ExpressionSubstituter.ConvertToUSFormat(value);
                                    // FORMAT[...] from the name has priority; the attribute's
                                    // format is used only when the name gives none.
                                    if (!string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(valueFormatFromTag))
                                        valueFormatFromTag = valueFormat;

                                    if (string.IsNullOrEmpty(valueFormatFromTag))
                                    {
                                        if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                                        {
                                            var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                            if (culture != null)
                                            {
                                                value = valDouble == 0
                                                ? valDouble.ToString("0.########", culture)
                                                : valDouble.ToString("0.########", culture);
                                            }

                                        }
                                    }
                                }

                                var _dataTypeDouble = dataTypeFromTextFieldName == "I" || dataTypeFromTextFieldName == "R";
                                if (_dataTypeDouble)
                                {
                                    if (!string.IsNullOrEmpty(valueFormat) && string.IsNullOrEmpty(valueFormatFromTag))
                                        valueFormatFromTag = valueFormat;

                                    if (!string.IsNullOrEmpty(valueFormatFromTag))
                                    {
                                        value = ExpressionSubstituter.ConvertToUSFormat(value);
                                        if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var valDouble))
                                        {
                                            var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                            if (culture != null)
                                            {
                                                value = valDouble.ToString(valueFormatFromTag, culture);
                                            }

                                        }
                                    }
                                }
                                else if (dataTypeFromTextFieldName == "T")
                                {
                                    if (value.Length == 8)
                                    {
                                        if (double.TryParse(value, out var valDouble))
                                        {
                                            if (!string.IsNullOrEmpty(valueFormatFromTag))
                                            {
                                                var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).SingleOrDefault((item) => item.Name == cultureProfile);
                                                var structDate = valDouble.ToString();
                                                var dateTime = DateTime.Now;
                                                if (culture != null)
                                                {
                                                    try
                                                    {
                                                        dateTime = new DateTime(
                                                            structDate.Substring(0, 4).ToInt32(),
                                                            structDate.Substring(4, 2).ToInt32(),
                                                            structDate.Substring(6, 2).ToInt32()
                                                        );
                                                        var newCulture = new CultureInfo(cultureProfile);
                                                        value = dateTime.ToString(valueFormatFromTag, newCulture);
                                                    }
                                                    catch
                                                    {
                                                        value = valDouble.ToString();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                txField.Text = value;
                                if (!txField.Name.Contains("$8")) textFieldCollection.Remove(txField, true);
                                stopwatch.Stop();
                            }
                        }

                    }

                }
                else
                {
                    if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    {
                        DocumentShowMessages.DocGenMessageRepetitionArea(client,
                            $"SubstituteLongTextField  ({txField.Text} = <null>) {Thread.CurrentThread.Name})");
                    }

                    stopwatch.Start();
                    {
                        txField.Text = "";
                        textFieldCollection.Remove(txField);
                        stopwatch.Stop();
                    }
                }
            }
        }


        /// <summary>
        /// Applies a field's QUERY condition to its value and returns the text to put in the field.
        /// The query has the form NAME OPERATOR CONDITION;ACTION, for example QTY&gt;=5;CRUNCHROW.
        /// When the action is a known action word and the condition holds, the value is replaced by
        /// that action's marker inside tables, or by an empty string outside them; otherwise the
        /// value stays. suppress empties any result that still equals the original value.
        /// errorMessage is always empty.
        /// </summary>
        private string CheckForQueryConditions(ServerTextControl tx,
        string fieldText,
        string? elementID,
        string? queryString,
        string orgValue, string baseValue,
        bool inTable,
        string language,
        bool bEDITLT,
        bool suppress,
        out string errorMessage)
        {
            var attribName = "";
            var strComp = "";
            var strCond = "";

            var strModifiedValue = orgValue;

            // Comparisons use baseValue, the raw stored value of a string attribute, when it is
            // present, and otherwise the displayed value.
            var strValue = orgValue;
            if (!string.IsNullOrEmpty(baseValue)) strValue = baseValue;

            errorMessage = string.Empty;
            // With no query, the value is returned unchanged, or as an empty string when suppress
            // is set.
            if (string.IsNullOrEmpty(queryString)) return suppress ? string.Empty : strModifiedValue;

            var strActionSpec = string.Empty;
            var query = string.Empty;
            // Without a ';', both query and action stay empty, so nothing is compared and only the
            // suppress rule applies.
            if (queryString.Contains(';'))
            {
                strActionSpec = queryString.Substring(queryString.IndexOf(';') + 1);
                strActionSpec = strActionSpec.ToUpper();
                query = queryString.Substring(0, queryString.IndexOf(';'));
            }

            // The attribute name is every character up to the first <, >, =, ; or ¦. The first
            // character is taken unconditionally, so QTY>=5 gives QTY.
            var i = 0;
            if (!string.IsNullOrEmpty(query))
            {
                do
                {
                    attribName += query[i];
                    i++;
                    if (i >= query.Length) break;
                }
                while (!query[i].ToString().EqualsAny(new[] { OperandLess, OperandGreater, OperandEqual, ";", "¦" }));
            }

            if (query.Length > i)
            {
                // One operator character is taken, plus a second one if it is =, >, + or -. A + or
                // - after <, > or = is instead left as the sign of the condition. So QTY>=5 gives
                // >= and 5, X<>A gives <> and A, X=-3 gives = and -3, and X¦+A║B gives ¦+ and A║B.
                if (query[i].ToString().EqualsAny(new[] { OperandLess, OperandGreater, OperandEqual, ";", "¦", "+", "-" }))
                {
                    strComp += query[i++];
                    if (query.Length > i)
                    {
                        var signFollowsOperand = strComp.EqualsAny(new[] { OperandLess, OperandGreater, OperandEqual })
                            && query[i].ToString().EqualsAny(new[] { "+", "-" });
                        if (!signFollowsOperand && query[i].ToString().EqualsAny(new[] { OperandEqual, OperandGreater, "+", "-" }))
                        {
                            strComp += query[i++];
                        }
                    }

                    // The rest of the query, up to a ';', is the condition text.
                    while (query.Length > i)
                    {
                        strCond += query[i++];
                        if (query.Length <= i) break;
                        if (query[i].ToString().Equals(";")) break;
                    }
                }
            }

            // Value and condition are converted with ConvertToLocalFormat and parsed with the
            // current culture. The converted text replaces the original only when it parses.
            var strNormalizedLocalValue = ExpressionSubstituter.ConvertToLocalFormat(strValue);
            var bCompValueIsNumeric = double.TryParse(strNormalizedLocalValue, out var valDblValue);
            if (bCompValueIsNumeric) strValue = strNormalizedLocalValue;

            var strNormalizedLocalCond = ExpressionSubstituter.ConvertToLocalFormat(strCond.Trim());
            var bCondValueIsNumeric = double.TryParse(strNormalizedLocalCond, out var valDblCond);
            if (bCondValueIsNumeric) strCond = strNormalizedLocalCond;

            // When both are numeric they are right-aligned to the same width, so value 5 and
            // condition 12 become " 5" and "12". The string tests below then see text of equal
            // length.
            if (bCompValueIsNumeric & bCondValueIsNumeric)
            {
                var maxLength = strValue.Length;
                if (maxLength < strCond.Length) maxLength = strCond.Length;
                strValue = string.Format("{0," + maxLength.ToString() + "}", strValue);

                strCond = string.Format("{0," + maxLength.ToString() + "}", strCond);
            }

            // Conditions are evaluated only when the action is one of the nine action words; any
            // other or missing action leaves the value as it is.
            if (strActionSpec == ActionCrunch || strActionSpec == ActionCrunchAttribute || strActionSpec == ActionCrunchParagraph || strActionSpec == ActionCrunchAll ||
               strActionSpec == ActionCrunchRow || strActionSpec == ActionMarker || strActionSpec == ActionCrunchCellText || strActionSpec == ActionCrunchCell || strActionSpec == ActionCrunchTable)
            {
                var bCompareOk = false;

                // Numeric comparison for two numbers with any operator except the list operators.
                // With no operator at all, a non-empty value counts as a match.
                if (bCompValueIsNumeric & bCondValueIsNumeric &
                    strComp != OperandContains &
                strComp != OperandContainsNot)     // in Change Distributor
                {
                    if (strComp == OperandLess) bCompareOk = valDblValue < valDblCond;
                    if (strComp == OperandGreater) bCompareOk = valDblValue > valDblCond;
                    if (strComp == OperandLessOrEqual) bCompareOk = valDblValue <= valDblCond;
                    if (strComp == OperandGreaterOrEqual) bCompareOk = valDblValue >= valDblCond;
                    if (strComp == OperandUnEqual) bCompareOk = valDblValue != valDblCond;
                    if (strComp == OperandEqual) bCompareOk = valDblValue == valDblCond;
                    if (strComp == string.Empty)
                        if (strValue != string.Empty) bCompareOk = true;                    //if $8/$3 has value and a compare operator is not used
                }
                else
                {
                    // Otherwise a text comparison, case-insensitive in ordinal order. The
                    // CrunchAttribute value matches whenever bEDITLT is set, and the list
                    // operators test substring containment here.
                    if ((strValue == CrunchAttribute & bEDITLT) || (strComp == OperandLess & string.Compare(strValue, strCond, StringComparison.OrdinalIgnoreCase) < 0) ||
                    (strComp == OperandGreater & string.Compare(strValue, strCond, StringComparison.OrdinalIgnoreCase) > 0) ||
                    (strComp == OperandLessOrEqual & (string.Compare(strValue, strCond, StringComparison.OrdinalIgnoreCase) < 0 | strValue.ToUpper() == strCond.ToUpper())) ||
                    (strComp == OperandGreaterOrEqual & (string.Compare(strValue, strCond, StringComparison.OrdinalIgnoreCase) > 0 | strValue.ToUpper() == strCond.ToUpper())) ||
                    (strComp == OperandUnEqual & string.Compare(strValue, strCond, StringComparison.OrdinalIgnoreCase) != 0) ||
                    (strComp == OperandContains & strValue.Contains(strCond)) ||   // in Change Distributor
                    (strComp == OperandContainsNot & !strValue.Contains(strCond)) ||   // in Change Distributor
                    (strComp == string.Empty & strValue != string.Empty))                                       //if $8/$3 has value and a compare operator is not used
                    {
                        bCompareOk = true;
                    }
                }

                // = with a ║-separated condition requires every condition item to be among the
                // '|'-separated items of the value, or of baseValue if present. Condition A║B
                // matches A|B|C but not A|C, and this result replaces any earlier one.
                if ((strComp == OperandEqual) && (strCond.Contains("║")))
                {
                    var tempArray = strCond.Split("║");
                    var valueArray = string.IsNullOrEmpty(baseValue)
                        ? strValue.Split('|')
                        : baseValue.Split('|');

                    var multiBoolResult = true;
                    foreach (var item in tempArray)
                    {
                        if (valueArray.Contains(item)) continue;
                        multiBoolResult = false;
                    }

                    bCompareOk = multiBoolResult;
                }
                else
                {
                    // A failed = still matches on case-insensitive equality, or when the condition
                    // is empty and the value is ??? or the attribute name itself.
                    if (!bCompareOk & strComp == OperandEqual)
                    {
                        if (strValue.ToUpper() == strCond.ToUpper() ||
                            ((strValue.ToUpper() == ValueUnknown || strValue.ToUpper() == attribName.ToUpper()) && strCond.ToUpper() == string.Empty))
                        {
                           
                                bCompareOk = true;
                           
                        }
                    }
                }

                // ¦+ compares item lists. Condition items are split on ║, and value items on ','
                // (or baseValue items on '|'). Any exactly equal, case-sensitive shared item is a
                // match, so value a,b with condition b║c matches.
                if (!bCompareOk & strComp == OperandContains)
                {
                    var conArray = strCond.Split("║");
                    var valueArray = string.IsNullOrEmpty(baseValue)
                        ? strValue.Split(',')
                        : baseValue.Split('|');

                    if (conArray != null && valueArray != null && valueArray.Any(value => conArray.Contains(value)))
                    {
                        bCompareOk = true;
                    }
                }

                // ¦- matches when no value item appears among the condition items. It is evaluated
                // only when no earlier test already matched.
                if (!bCompareOk & strComp == OperandContainsNot)
                {
                    var conArray = strCond.Split("║");

                    var multiBoolResult = false;
                    var valueArray = string.IsNullOrEmpty(baseValue)
                        ? strValue.Split(',')
                        : baseValue.Split('|');

                    if (conArray != null && valueArray != null)
                    {
                        foreach (var item in valueArray)
                        {
                            if (conArray.Contains(item))
                            {
                                multiBoolResult = true;
                            }
                        }
                    }

                    bCompareOk = !multiBoolResult;
                }

                if (bCompareOk)
                {
                    // CRUNCHATTRIBUTE returns its marker at once, so the suppress rule below never
                    // empties it. The other actions set their marker, and MARKER sets the letter
                    // X. Outside a table a match simply empties the value.
                    if (inTable)
                    {
                        if (strActionSpec == ActionCrunchAttribute)
                        {
                            return AttribKeychar;
                        }

                        if (strActionSpec == ActionCrunch || strActionSpec == ActionCrunchParagraph)
                        {
                            strModifiedValue = ParagraphKeychar;
                        }
                        else if (strActionSpec == ActionCrunchAll)
                        {
                            strModifiedValue = AllKeychar;
                        }
                        else if (strActionSpec == ActionCrunchRow)
                        {
                            strModifiedValue = RowKeychar;
                        }
                        else if (strActionSpec == ActionCrunchCellText)
                        {
                            strModifiedValue = CellTextKeychar;
                        }
                        else if (strActionSpec == ActionCrunchCell)
                        {
                            strModifiedValue = CellKeychar;
                        }
                        else if (strActionSpec == ActionMarker)
                        {
                            strModifiedValue = "X";
                        }
                        else if (strActionSpec == ActionCrunchTable)
                        {
                            strModifiedValue = TableKeychar;
                        }
                    }
                    else
                    {
                        strModifiedValue = string.Empty;
                    }
                }
            }

            // suppress blanks a value that the condition did not replace; the comparison ignores
            // case.
            if ((strModifiedValue.ToUpper() == orgValue.ToUpper()) & suppress)
                strModifiedValue = string.Empty;

            return strModifiedValue;
        }

        /// <summary>
        /// Removes query markers from a finished document given as InternalUnicodeFormat bytes. The
        /// bytes are loaded into a fresh ServerTextControl. For each marker in list order, its
        /// first occurrence decides whether its handler runs, and the handler then loops over all
        /// occurrences itself. The document is saved back only if a handler ran; otherwise the same
        /// array is returned. bKonfigEditor selects the editor-mode behaviour of the row and
        /// cell-text handlers.
        /// </summary>
        public byte[] DeleteQueryConditionActionFlag(IClientCommunicationService client, byte[] documentAsByteArray, bool bKonfigEditor)
        {
            // This list fixes the order in which markers are processed. DeleteLineFeed and Keychar
            // have no case in the switch below, so finding them changes nothing.
            var keychars = new List<string>
            {
                AttribKeychar,
                ParagraphKeychar,
                AllKeychar,
                RowKeychar,
                CellTextKeychar,
                CellKeychar,
                TableKeychar,
                DeleteLineFeed,
                CrunchAttribute,
                Keychar
            };

            // The using declaration disposes the control when the method returns.
            using var tx = new ServerTextControl();

            DocumentShowMessages.DocGenMessageOnlyTextControl(client,
                "Create ServerTextControl in DocumentSubstituteAttributeFields.DeleteQueryConditionActionFlag. ThreadName: " +
                   Thread.CurrentThread.Name);

            // Create is retried until the control reports IsCreated, polling every 50 ms.
            tx.Create();
            while (!tx.IsCreated)
            {
                tx.Create();
                while (!tx.IsCreated)
                {
                    Thread.Sleep(50);
                }

                Thread.Sleep(50);
            }

            var loadSettings = new LoadSettings
            {
                ValidateFormat = true
            };

            // A failed load is tried once more, and a second failure is reported to the client
            // before the method goes on. A null array skips loading, finds no markers and is
            // returned as null.
            try
            {                
                if (documentAsByteArray != null) tx.Load(documentAsByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
            }
            catch (Exception)
            {
                try
                {
                    if (documentAsByteArray != null) tx.Load(documentAsByteArray, BinaryStreamType.InternalUnicodeFormat, loadSettings);
                }
                catch (Exception e)
                {
                    if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, $"ERROR in Methode DeleteQueryConditionActionFlag ({e.Message})");
                }
            }

            var deleted = false;

            var actionPosition = -99;

            foreach (var action in keychars.Where(action => !string.IsNullOrEmpty(action)))
            {
                // Only the first occurrence is located here. It supplies the start position passed
                // to some handlers, which then search again themselves.
                actionPosition = tx.Text.IndexOf(action);
                if (actionPosition == -1) continue;

                tx.Selection.Start = actionPosition;
                tx.Selection.Length = 0;

                var actionWord = tx.Text.Substring(actionPosition, action.Length);
                string strTemp;
                        // The tick count tags the begin and end log lines of one handler run so
                        // that the two can be paired.
                        var dateTime=DateTime.Now.Ticks.ToString();
                switch (actionWord)
                {
                    case ParagraphKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteParagraphKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteParagraphKeychar(client, tx, actionPosition, action, bKonfigEditor);
                            strTemp = $"DeleteParagraphKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case AllKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteAllKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteAllKeychar(client, tx, actionPosition, action, bKonfigEditor);
                            strTemp = $"DeleteAllKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case RowKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteRowKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteRowKeychar(client, tx, actionPosition, action, bKonfigEditor);
                            strTemp = $"DeleteRowKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case CellTextKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteCellTextKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteCellTextKeychar(client, tx, actionPosition, action, bKonfigEditor);
                            strTemp = $"DeleteCellTextKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case CellKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteCellKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteCellKeychar(client, tx, action, bKonfigEditor);
                            strTemp = $"DeleteCellKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case TableKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteTableKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteTableKeychar(client, tx, action, bKonfigEditor);
                            strTemp = $"DeleteTableKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case CrunchAttribute:
                        {
                            deleted = true;
                            strTemp = $"DeleteCrunchAttributeKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteCrunchAttributeKeychar(client, tx, actionPosition, action);
                            strTemp = $"DeleteCrunchAttributeKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;

                    case AttribKeychar:
                        {
                            deleted = true;
                            strTemp = $"DeleteCrunchAttributeKeychar ({dateTime}) Begin: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                            DeleteCrunchAttributeKeychar(client, tx, actionPosition, action);
                            strTemp = $"DeleteCrunchAttributeKeychar ({dateTime}) End: (ThreadId:{Thread.CurrentThread.ManagedThreadId})";
                            if (client is not null) DocumentShowMessages.DocGenMessageUserGenerate(client, strTemp);
                        }
                        break;
                }
            }

            // Saving only after a handler ran returns an untouched document exactly as it was
            // passed in.
            if (deleted)
            {
                tx.Save(out documentAsByteArray, BinaryStreamType.InternalUnicodeFormat);
            }

            return documentAsByteArray;
        }


        /// <summary>
        /// delete all request flags (ActionSpec CRUNCH) <*DP*>
        /// </summary>
        static private void DeleteParagraphKeychar(IClientCommunicationService client, ServerTextControl tx, int actionPosition, string action, bool bKonfig_Editor)
        {
            // Each pass handles the last <*DP*> in the document, searching backwards from the end.
            // The loop runs while a marker is found at a new position or the previous pass changed
            // the text. initialPosition stops it when the same position turns up twice, so a
            // marker that cannot be removed does not loop forever.
            var documentLength = tx.Text.Length;

            var initialPosition = 0;

            var withInTable = false;
            var strFindztemp = string.Empty;
            TableCell? tableCell = null;

            while ((tx.Find(ParagraphKeychar) != -1 && tx.Find(ParagraphKeychar, documentLength, FindOptions.Reverse) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(ParagraphKeychar, tx.Text.Length, FindOptions.Reverse);

                if (documentLength == -1 || documentLength == initialPosition) break;

                initialPosition = documentLength;
                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;
                // The paragraph holding the marker is selected and its list formatting removed.
                // Its content is cleared unless it consists of a newline only.
                var paragraph = tx.Paragraphs.GetItem(documentLength);

                var position = paragraph.Start;
                var length = paragraph.Length;

                paragraph.Select();
                paragraph.ListFormat.Type = ListType.None;

                if (paragraph.Text != Environment.NewLine) tx.Clear();

                // The table cell at the cleared position is remembered. After stepping one
                // character back, Clear runs there if the cell start is the same, which also holds
                // when both positions lie outside any table. Otherwise one character at the
                // original position is selected and cleared.
                var table = tx.Tables?.GetItem();
                tableCell = table?.Cells?.GetItem();

                var returnValue = 1;
                tx.Selection.Start--;
                
                //case 1: Something like: "<*DP*> $3-Description <*DP*>Newline $3-Quantity Newline" should output "$3-Descritption <new-line> $3-Quantity"
                //case 2: Last Row in Table with Keychain QUERTRUE
                if (tableCell?.Start == tx.Tables?.GetItem()?.Cells?.GetItem()?.Start)
                {
                    tx.Clear();
                }
                else
                {
                    tx.Selection.Start++;
                    tx.Selection.Length = 1;
                    if (tx.Selection.Length == 1) tx.Clear();
                }

                // The end of the selection becomes the reference position for the reverse search
                // in the loop condition.
                documentLength = tx.Selection.Start + tx.Selection.Length;

                if (returnValue == 0)
                    withInTable = true;

                // For a marker that was inside a table cell, DeleteLastNewLineInTableCell is then
                // applied to that cell.
                if (!withInTable && tableCell is not null)
                    DocumentHelperClass.DeleteLastNewLineInTableCell(tableCell, tx);
            }
        }

        /// <summary>
        ///  delete all the keywords for the first table cell
        /// </summary>
        static private void DeleteAllKeychar(IClientCommunicationService client, ServerTextControl tx, int actionPosition, string action, bool bKonfig_Editor)
        {
            // Handles each <*DA*>, searched from the start of the document. The loop ends once no
            // marker is found and the last pass left the text unchanged, or when the marker turns
            // up at the position found by the previous pass.
            var documentLength = -99;

            var strFindztemp = string.Empty;

            while ((tx.Find(AllKeychar) != -1 && tx.Find(AllKeychar) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(AllKeychar);

                if (documentLength == -1) continue;

                var position = documentLength;

                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;

                // A marker inside a nested table first removes that whole nested table. The
                // position then moves back one character at a time until it lies in a top-level
                // table or outside all tables.
                var rowTable = tx.Tables.GetItem();
                if (rowTable is not null)
                    if (rowTable.NestedLevel != 1)
                    {
                        rowTable.Select();
                        tx.Tables?.Remove();
                        rowTable = tx.Tables.GetItem();
                    }

                while (rowTable is not null && rowTable.NestedLevel != 1)
                {
                    position--; ;
                    tx.Selection.Start = position;
                    tx.Selection.Length = 0;
                    rowTable = tx.Tables.GetItem();
                }

                // In a single-column top-level table the current row is removed; with more columns
                // only the content of the current cell is cleared.
                if (rowTable is not null)
                {
                    if (rowTable.Columns.Count == 1)
                    {
                        rowTable.Rows.GetItem().Select();
                        rowTable.Rows.Remove();
                    }
                    else
                    {
                        // Cell start positions are one-based, so subtracting one selects the
                        // cell's content from its first character.
                        var cell = rowTable.Cells.GetItem();
                        tx.Selection.Start = cell.Start - 1;
                        tx.Selection.Length = cell.Length;
                        tx.Clear();
                    }
                }
                else
                {
                    // Outside any table, ResetContents empties the whole document.
                    tx.ResetContents();
                }
            }
        }

        /// <summary>
        /// Removes the table row around each &lt;*DR*&gt;, searched from the start, until a pass
        /// finds no marker and changes nothing. In editor mode or in a nested table, the row is
        /// removed if the table allows it; if not, editor mode empties the whole document, and
        /// otherwise the marker's paragraph is cleared and an error is sent to the client. In a
        /// top-level table outside editor mode, the marker text is deleted before the row, so a row
        /// that cannot be removed is not found again. Outside tables the marker's paragraph is
        /// cleared.
        /// </summary>
        static private void DeleteRowKeychar(IClientCommunicationService client, ServerTextControl tx, int actionPosition, string action, bool bKonfig_Editor)
        {
            var documentLength = -99;

            var strFindztemp = string.Empty;

            while ((tx.Find(RowKeychar) != -1 && tx.Find(RowKeychar) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(RowKeychar);
                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;

                if (documentLength == -1) continue;

                var table = tx.Tables.GetItem();

                var cells = table?.Rows?.GetItem();
                if (table != null)
                {
                    // Nested tables and editor mode remove the row directly, together with the
                    // marker text inside it.
                    if (bKonfig_Editor || table.NestedLevel > 1)
                    {
                        var rowTable = tx.Tables.GetItem();

                        if (rowTable.Rows.CanRemove)
                        {
                            rowTable.Rows.Remove();
                            continue;
                        }

                        if (bKonfig_Editor)
                        {
                            tx.ResetContents();
                            continue;
                        }

                        var paragraph = tx.Paragraphs.GetItem(documentLength);

                        var position = paragraph.Start;
                        var length = paragraph.Length;

                        paragraph.Select();
                        paragraph.ListFormat.Type = ListType.None;

                        if (!bKonfig_Editor)
                        {
                            var strError = $"ERROR (The table row could not be deleted. {Environment.NewLine} Instead of the table line, " +
                                        $"the paragraph ({paragraph.Text}) is deleted.)";
                            DocumentShowMessages.DocGenMessageError(client, strError);
                        }

                        tx.Clear();
                        tx.Selection.Length = 1;
                        continue;
                    }
                }

                if (!bKonfig_Editor)
                {
                    tx.Selection.Length = 0;
                    tx.Selection.Start = documentLength;
                    tx.Selection.Length = RowKeychar.Length;
                    tx.Selection.Text = string.Empty;
                    var table1 = tx.Tables.GetItem();
                    var row = table1?.Rows?.GetItem();
                    if (row is not null)
                    {
                        row.Select();
                        if (table1.Rows.CanRemove) table1.Rows.Remove();

                    }
                    else
                    {
                        var paragraph = tx.Paragraphs.GetItem(documentLength);

                        var position = paragraph.Start;
                        var length = paragraph.Length;

                        paragraph.Select();
                        paragraph.ListFormat.Type = ListType.None;

                        tx.Clear();
                        tx.Selection.Length = 1;
                    }
                }
                else
                {
                    var paragraph = tx.Paragraphs.GetItem(documentLength);

                    var position = paragraph.Start;
                    var length = paragraph.Length;

                    paragraph.Select();
                    paragraph.ListFormat.Type = ListType.None;

                    tx.Clear();
                    tx.Selection.Length = 1;
                }
            }
        }

        /// <summary>
        /// Removes the table cell holding each &lt;*DZ*&gt;, searched from the start of the
        /// document. A cell is removed only if the table allows it, and a marker outside any table
        /// is left in place.
        /// </summary>
        static private void DeleteCellKeychar(IClientCommunicationService client, ServerTextControl tx, string action, bool bKonfig_Editor)
        {
            var documentLength = 0;

            var strFindztemp = string.Empty;

            while ((tx.Find(CellTextKeychar) != -1 && tx.Find(CellKeychar) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(CellKeychar);

                if (documentLength == -1) continue;

                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;

                var table = tx.Tables.GetItem();
                if (table is null) continue;
                var cell = table.Cells.GetItem();
                if (cell is null) continue;
                cell.Select();

                // A cell that CanRemove rejects stays, together with its marker.
                if (table.Cells.CanRemove)
                    table.Cells.Remove();
            }
        }

        /// <summary>
        /// Each &lt;*DT*&gt;, searched from the start of the document, removes the whole table it
        /// lies in, selected by table ID. Outside a table only the marker text is deleted.
        /// </summary>
        static private void DeleteTableKeychar(IClientCommunicationService client, ServerTextControl tx, string action, bool bKonfigEditor)
        {
            var documentLength = 0;

            var strFindztemp = string.Empty;

            while ((tx.Find(TableKeychar) != -1 && tx.Find(TableKeychar) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(TableKeychar);

                if (documentLength == -1) continue;

                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;

                var table = tx.Tables.GetItem();
                if (table is null)
                {
                    tx.Selection.Length = TableKeychar.Length;
                    tx.Clear();
                }
                else
                {
                    table.Select();
                    tx.Tables?.Remove(table.ID);
                }
            }
        }

        /// <summary>
        /// Each &lt;*DC*&gt; empties the text of the cell it lies in, addressed by the current row
        /// and column, while the cell itself stays. A marker outside any table empties the whole
        /// document in editor mode and is left alone otherwise.
        /// </summary>
        static private void DeleteCellTextKeychar(IClientCommunicationService client, ServerTextControl tx, int actionPosition, string action, bool bKonfig_Editor)
        {
            var documentLength = 0;

            var strFindztemp = string.Empty;

            while ((tx.Find(CellTextKeychar) != -1 && tx.Find(CellTextKeychar) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;
                tx.Selection.Length = 0;
                tx.Selection.Start = 0;
                documentLength = tx.Find(CellTextKeychar);

                if (documentLength == -1) continue;

                tx.Selection.Length = 0;
                tx.Selection.Start = documentLength;

                var row = 0;
                var column = 0;
                if (tx.Tables is not null)
                    if (tx.Tables.GetItem() is not null)
                    {
                        // Row and column numbers are one-based, so 0 means no current cell was
                        // found and the pass is skipped.
                        row = tx.Tables.GetItem().Rows.GetItem().Row;
                        column = tx.Tables.GetItem().Columns.GetItem().Column;
                    }

                if (tx.Tables.GetItem() is not null)
                {
                    if (bKonfig_Editor || !bKonfig_Editor)
                    {
                        if (row == 0 || column == 0) continue;
                        var s = tx.Tables.GetItem().Cells.GetItem(row, column).Text;
                        // Assigning empty text clears the whole cell, marker included, so the next
                        // search moves on to the following marker.
                        tx.Tables.GetItem().Cells.GetItem(row, column).Text = string.Empty;
                        continue;
                    }
                }

                if (tx.Tables.GetItem() is null && bKonfig_Editor)
                    tx.ResetContents();

            }
        }

        /// <summary>
        /// Removes each &lt;*?*&gt; marker. If it lies in a text field, the field is removed,
        /// otherwise the marker text is cleared. This handler is used for both CrunchAttribute and
        /// AttribKeychar and searches for the marker passed as action.
        /// </summary>
        static private void DeleteCrunchAttributeKeychar(IClientCommunicationService client, ServerTextControl tx, int actionPosition, string action)
        {
            var documentLength = -99;

            var strFindztemp = string.Empty;

            // The loop stops when no marker is left, or when the marker reappears at the previous
            // position and the text is unchanged.
            while ((tx.Find(action) != -1 && tx.Find(action) != documentLength) || strFindztemp != tx.Text)
            {
                strFindztemp = tx.Text;

                tx.Selection.Length = 0;
                tx.Selection.Start = 0;

                documentLength = tx.Find(action);

                if (documentLength < 0)
                    break;

                tx.Selection.Length = action.Length;
                tx.Selection.Start = documentLength;

                if (tx.TextFields.GetItem() is not null)
                    tx.TextFields.Remove(tx.TextFields.GetItem());
                else
                    tx.Selection.Text = string.Empty;
            }
        }
    }
}
