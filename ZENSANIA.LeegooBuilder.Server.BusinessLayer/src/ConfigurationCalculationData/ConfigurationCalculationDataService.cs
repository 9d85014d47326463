/*
 * Builds the column layout of calculation-data grid views from system view definitions, and writes
 * edited cell values back onto configuration items of the current proposal. LoadViews gets view
 * names and column definitions through SystemViewsService and turns each definition into a typed
 * column with CreateConfigurationCalculationColumn. It numbers and substitutes the headers and
 * stores the finished views in session data. SetValue sends an edit, by column type, to a setter
 * (regular calculation field, local attribute, item property, syscode and others), raises the
 * calculation-data-changed program event and writes back what the script asks for. It then fetches
 * the base calculation data again for the item and its subtree. Header helpers resolve
 * ":Proposal.X", ":SystemQuery.Name" and "<|Proposal.X|>" placeholders, the SystemQuery ones by
 * running stored Database custom queries.
 */
using Autofac;

using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.PropertyExtensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

using NLog;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using FieldDataType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType;
using ICheckSubstitutionFieldSyntax = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution.ICheckSubstitutionFieldSyntax;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfigurationCalculationData
{
    using ConfigurationCalculationData = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationData;

    /// <summary>
    /// The class keeps two kinds of state. Syscode lists and custom queries are cached lazily per
    /// instance. The loaded view set lives in session data, and header rebuilding and custom script
    /// field collection read it back from there.
    /// </summary>
    [IsScriptRelevant]
    public class ConfigurationCalculationDataService : ServiceBase, IConfigurationCalculationDataService
    {
        /// <summary>
        /// Session-scoped store; the CalculationData property reads and writes the loaded views
        /// through it, so everything using the same session data sees the same views.
        /// </summary>
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Supplies the custom definition container that is consulted when a view column names a
        /// CustomDefinition field.
        /// </summary>
        private readonly ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;
        /// <summary>
        /// Written to only when a numeric local attribute value cannot be parsed in either the
        /// login culture or the invariant culture.
        /// </summary>
        private readonly NLog.ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Collaborators are set once in the constructor. Several operations dereference
        /// ProposalService.CurrentProposal directly and therefore need a current proposal to be
        /// set.
        /// </summary>
        private IProposalService ProposalService { get; }
        private IConfigurationService ConfigurationService { get; }
        private IProgramEventService ProgramEventService { get; }
        private ILocalAttributesService LocalAttributesService { get; }
        private IElementsService ElementsService { get; set; }
        public ISysCodesService SysCodesService { get; }
        private ICustomDefinitionsService CustomDefinitionsService { get; }
        private ISystemViewsService SystemViewsService { get; }
        private ICalculationDataService CalculationDataService { get; }
        /// <summary>
        /// Not cached: each access asks the syscode service for the login-language cache again. The
        /// lazily built lists below keep the cache object they obtained on first use.
        /// </summary>
        private SysCodes SysCodesCache => SysCodesService.GetSysCodesCacheLoginLanguage();

        private IEnumerable<SysCodeItem> _sysCodesDataRange;
        /// <summary>
        /// Built on first access and kept for the life of the instance. GetSysCodeItems returns a
        /// deferred query, so the data group and language filter runs again on every enumeration
        /// while the underlying syscode list stays the one taken first. This list maps calculation
        /// field names (ShortText) to range specifications (Text).
        /// </summary>
        private IEnumerable<SysCodeItem> SysCodeDataRange => _sysCodesDataRange ?? (_sysCodesDataRange = GetSysCodeItems("CALCDATA_RANGE"));

        private IEnumerable<SysCodeItem> _sysCodesGroupCharacteristics;
        /// <summary>
        /// Group characteristic captions, looked up by numeric code when a GroupCharacteristic(n)
        /// column is built; cached on first use like the range list.
        /// </summary>
        private IEnumerable<SysCodeItem> SysCodeGroupCharacteristics => _sysCodesGroupCharacteristics ?? (_sysCodesGroupCharacteristics = GetSysCodeItems("CB_BASE"));

        private IEnumerable<SysCodeItem> _sysCodeTextbausteinArt;
        /// <summary>
        /// Text block kinds; a Longtext column matches its first argument against ShortText here to
        /// get a numeric code.
        /// </summary>
        private IEnumerable<SysCodeItem> SysCodeTextbausteinArt => _sysCodeTextbausteinArt ?? (_sysCodeTextbausteinArt = GetSysCodeItems("TEXTBAUSTEINART"));

        private CustomQueries _customQueries;
        /// <summary>
        /// Custom queries of type Database, loaded once per instance on first use and searched by
        /// exact name, both for range lists and for SystemQuery header placeholders.
        /// </summary>
        private CustomQueries CustomQueries => _customQueries ??
            (_customQueries = IdentityService.Repository<ICustomQueriesRepository>().GetCustomQueriesByType(CustomQueryType.Database));

        /// <summary>
        /// Re-entrancy guard: while the ComputeCustomScriptFields program event runs, any regular
        /// field write it triggers skips a second invocation instead of recursing.
        /// </summary>
        private bool _isComputeCustomScriptFieldsRunning;
        /// <summary>
        /// The loaded views live in session data under the key "ConfigurationCalculationData".
        /// LoadViews writes them, and GetCalculationViewHeaders and InvokeComputeCustomScriptFields
        /// read them back.
        /// </summary>
        private ConfigurationCalculationData CalculationData { get => _cachingService.SessionData.Get<ConfigurationCalculationData>("ConfigurationCalculationData"); set => _cachingService.SessionData.Store("ConfigurationCalculationData", value); }

        public ConfigurationCalculationDataService(IProposalService proposalService,
            IConfigurationService configurationService,
            IProgramEventService programEventService,
            ILocalAttributesService localAttributeService,
            IElementsService elementsService,
            ISysCodesService sysCodesService,
            ICustomDefinitionsService customDefinitionsService,
            ISystemViewsService systemViewsService,
            ICalculationDataService calculationDataService,
            IIdentityService identityService,
            ICachingService cachingService,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax)
            : base(identityService)
        {
            ProposalService = proposalService;
            ConfigurationService = configurationService;
            ProgramEventService = programEventService;
            LocalAttributesService = localAttributeService;
            ElementsService = elementsService;
            SysCodesService = sysCodesService;
            CustomDefinitionsService = customDefinitionsService;
            SystemViewsService = systemViewsService;
            CalculationDataService = calculationDataService;
            _cachingService = cachingService;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            // Every construction overwrites the session entry with an empty
            // ConfigurationCalculationData, so views loaded through an earlier instance are gone
            // until LoadViews runs again.
            CalculationData = new ConfigurationCalculationData();
        }

        /// <summary>
        /// Turns one view column definition into a typed grid column, or returns null when the
        /// field path is not supported. FieldName is a dot path whose first segment must be
        /// ConfigurationItem or Additional in any case. Two segments name a field at configuration
        /// item level; three name a category and a field in it. Once the type-specific column
        /// exists, the common settings from the definition are applied on top of whatever that code
        /// set.
        /// </summary>
        private ConfigurationCalculationDataColumnBase CreateConfigurationCalculationColumn(string viewName, IViewColumnDefinition columnDefinition)
        {
            ConfigurationCalculationDataColumnBase column = null;
            // Example: "ConfigurationItem.Quantity" gives two segments and takes the first case of
            // the switch, "Additional.CalculationData.X" gives three, and a name without a dot
            // returns null right away.
            string[] fieldPath = columnDefinition.FieldName.Split('.');

            if (fieldPath.Length < 2)
            {
                return null;
            }

            // In a two-segment path the category and the field name are the same segment.
            string displayType = fieldPath[0];
            string fieldCategory = fieldPath[1];

            string fieldName = string.Empty;

            if (!displayType.EqualsAny("ConfigurationItem", "Additional", StringComparison.InvariantCultureIgnoreCase))
            {
                return null;
            }

            // Paths of four or more segments fall into the default case and yield null.
            switch (fieldPath.Length)
            {
                case 2:
                    // The checks below run in a fixed order and the first match decides the column
                    // type. The named special fields are tested before the syscode, double and
                    // boolean lookups, so a special name never reaches those services.
                    fieldName = fieldPath[1];

                    if (fieldName.Equals("Aoselect", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnAOSelect
                        {
                            TextAlignment = ColumnTextAlignment.Left
                        };
                        break;
                    }

                    if (fieldName.StartsWith("GroupCharacteristic(", StringComparison.InvariantCultureIgnoreCase) ||
                        fieldName.StartsWith("GroupCharacteristics(", StringComparison.InvariantCultureIgnoreCase))
                    {
                        //Substring:  "GroupCharacteristic(17)" -> 17
                        string index = Regex.Match(fieldName, @"(?:.*)\((\d*)\)").Groups[1].Value;
                        // Empty parentheses leave an empty string, which Convert.ToInt16 rejects
                        // with a FormatException; digits beyond the short range raise an
                        // OverflowException.
                        short indexShort = Convert.ToInt16(index);

                        // The caption comes from the CB_BASE syscode whose code equals the index
                        // and is null when none exists; a HeaderText in the column definition
                        // replaces it further down.
                        column = new ConfigurationCalculationDataColumnGroupCharacteristic(indexShort)
                        {
                            TextAlignment = ColumnTextAlignment.Center,
                            HeaderText = SysCodeGroupCharacteristics.FirstOrDefault(item => item.Code == indexShort)?.Text,
                        };

                        break;
                    }

                    if (fieldName.Equals("ConstructionType", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnConstructionType
                        {
                            TextAlignment = ColumnTextAlignment.Left
                        };
                        break;
                    }

                    if (fieldName.Equals("Origin", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnOrigin
                        {
                            TextAlignment = ColumnTextAlignment.Left
                        };
                        break;
                    }

                    // The argument list is taken between the nine-character prefix "Longtext(" and
                    // the last character, so "Longtext(Kind, Name)" gives "Kind, Name". The first
                    // argument is matched to a text block kind by ShortText, falling back to code
                    // 1. The last argument, trimmed, is the text block name. With a single
                    // argument both come from that one value. No text alignment is set for this
                    // column.
                    if (fieldName.StartsWith("Longtext(", StringComparison.InvariantCultureIgnoreCase))
                    {
                        var arguments = fieldName.Substring(9, fieldName.Length - 9 - 1).Split(',');
                        var textBausteinArt = arguments.First()?.Trim();
                        var textBausteinArtKey = SysCodeTextbausteinArt.FirstOrDefault(item => item.ShortText.Equals(textBausteinArt, StringComparison.InvariantCultureIgnoreCase))?.Code ?? 1;
                        var textBausteiName = arguments.Last()?.Trim();

                        column = new ConfigurationCalculationDataColumnLongtext(textBausteinArtKey, textBausteiName);

                        break;
                    }

                    // When the service reports the field as a syscode field, the column gets that
                    // data group's syscodes in the login language, and isShortCode and the
                    // definition's SysCodeFunction choose how codes are shown. From here the
                    // checks form one else-if chain that ends at the shared break.
                    if (SysCodesService.RepresentsSysCode(SysCodePropertyCategory.CalculationData, fieldName, out string assignedDataGrp, out bool isShortCode))
                    {
                        var sysCodes = new SysCodes(SysCodesCache.Where(item => item.DataGroup == assignedDataGrp && item.Language == IdentityService.LoginLanguage));
                        column = new ConfigurationCalculationDataColumnSysCodes(fieldName, assignedDataGrp, sysCodes)
                        {
                            TextAlignment = ColumnTextAlignment.Left,
                        };

                        (column as ConfigurationCalculationDataColumnSysCodes).UseShortForm = isShortCode;

                        (column as ConfigurationCalculationDataColumnSysCodes).SysCodeFunction = columnDefinition.SysCodeFunction;
                    }
                    else if (fieldName.Equals("EditStateIndication", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnEditStateIndication { TextAlignment = ColumnTextAlignment.Center };
                    }
                    else if (ConfigurationService.RepresentsDoubleValue(fieldName))
                    {
                        column = new ConfigurationItemDoubleProperty(fieldName)
                        {
                            TextAlignment = ColumnTextAlignment.Right
                        };
                    }
                    else if (ConfigurationService.RepresentsBooleanValue(fieldName))
                    {
                        column = new ConfigurationItemBooleanProperty(fieldName)
                        {
                            TextAlignment = ColumnTextAlignment.Center
                        };
                    }
                    else if (fieldName.EqualsAny("IsPricingItem", "Flag9_PricingItem", "IsPricingItemEffective", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationItemRealBooleanProperty(fieldName)
                        {
                            TextAlignment = ColumnTextAlignment.Center
                        };
                    }
                    else
                    {
                        // Fallback is a generic configuration item property, left aligned. If the
                        // definition carries a FieldDataType, the mapped data type sets the
                        // alignment: Text and StammComponentIdText stay left, and every other
                        // result, Undefined included, goes right.
                        column = new ConfigurationCalculationDataColumnConfigurationItemProperty(fieldName)
                        {
                            TextAlignment = ColumnTextAlignment.Left
                        };

                        if (columnDefinition.FieldDataType != null)
                        {
                            ConfigurationCalculationDataType dataType = GetDataTypeFromColumnDefinition(columnDefinition);
                            column.DataType = dataType;
                            bool isTextAlignedToLeft = dataType == ConfigurationCalculationDataType.Text || dataType == ConfigurationCalculationDataType.StammComponentIdText;
                            column.TextAlignment = isTextAlignedToLeft ? ColumnTextAlignment.Left : ColumnTextAlignment.Right;
                        }
                    }
                    break;

                // In three-segment paths the middle segment picks the column family. The category
                // tests are separate ifs on distinct names, so at most one applies. An unknown
                // category leaves column null, and the method returns null below.
                case 3:
                    fieldName = fieldPath[2];

                    // Regular calculation data fields take their data type from the definition.
                    // GetRangeValues may then give them a range list, which can turn them into an
                    // integer combo box.
                    if (fieldCategory.Equals("CalculationData", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnRegularField(fieldName)
                        {
                            DataType = GetDataTypeFromColumnDefinition(columnDefinition)
                        };
                        GetRangeValues((ConfigurationCalculationDataColumnRegularField)column);
                    }

                    // Component variable fields are handled as plain configuration item
                    // properties, with no type or alignment set here.
                    if (fieldCategory.Equals("ComponentVarField", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnConfigurationItemProperty(fieldName);
                    }

                    // The definition is looked up by CustomFieldName first and by
                    // CustomPropertyName only if that finds nothing; SingleOrDefault throws
                    // InvalidOperationException when two definitions share the name. Without a
                    // data group, the first type flag that is set decides the data type. With no
                    // definition or no flag set, the column keeps its default type.
                    if (fieldCategory.Equals("CustomDefinition", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnConfigurationItemProperty(fieldName);
                        IEnumerable<BaseCustomDefinitionInfo> definedFieldList = _checkSubstitutionFieldSyntax.CustomDefinitionsContainer.ConfigurationItemCustomDefinitions.Values;
                        BaseCustomDefinitionInfo baseCustomDefinitionInfo = definedFieldList.SingleOrDefault(item => item.CustomFieldName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                            ?? definedFieldList.SingleOrDefault(item => item.CustomPropertyName.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase));

                        // A definition bound to a syscode data group becomes a text combo box
                        // whose values are the codes as strings. The display list is built from
                        // the same filtered sequence, so entry i of RangeDisplayNames belongs to
                        // entry i of Range. SysCodeFunction picks ShortText, the code itself, or
                        // Text by default.
                        if (!string.IsNullOrEmpty(baseCustomDefinitionInfo?.DataGroup))
                        {
                            column.DataType = ConfigurationCalculationDataType.Text;

                            column.ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.ComboBox;
                            string language = IdentityService.LoginLanguage;

                            var sysCodes = SysCodesCache.Where(item => item.DataGroup == baseCustomDefinitionInfo.DataGroup && item.Language == language);
                            column.Range = sysCodes.Select(item => item.Code.ToString()).ToList();

                            IEnumerable<string> rangeDisplayNames;
                            switch (columnDefinition.SysCodeFunction)
                            {
                                case SysCodeFunctionsType.FieldShowsCodes:
                                    rangeDisplayNames = sysCodes.Where(x => x.Language == language).Select(item => item.ShortText); break;

                                case SysCodeFunctionsType.FieldShowsConvertedValues:
                                    rangeDisplayNames = sysCodes.Where(x => x.Language == language).Select(item => Convert.ToString(item.Code)); break;

                                default:
                                    rangeDisplayNames = sysCodes.Where(x => x.Language == language).Select(item => item.Text); break;
                            }

                            column.RangeDisplayNames = rangeDisplayNames.ToList();
                        }
                        else if (baseCustomDefinitionInfo?.IsText ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Text;
                        }
                        else if (baseCustomDefinitionInfo?.IsFloat ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Float;
                        }
                        else if (baseCustomDefinitionInfo?.IsInteger ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Integer;
                        }
                        else if (baseCustomDefinitionInfo?.IsDateTime ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Datetime;
                        }
                        else if (baseCustomDefinitionInfo?.IsDate ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Date;
                        }
                        else if (baseCustomDefinitionInfo?.IsBoolean ?? false)
                        {
                            column.DataType = ConfigurationCalculationDataType.Bool;
                        }
                    }

                    // Syscode fields of the element get a syscode column in the login language.
                    // Then the element service's boolean test gives a centered boolean column, and
                    // everything else gets a plain element property column.
                    if (fieldCategory.Equals("Element", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (SysCodesService.RepresentsSysCode(SysCodePropertyCategory.ElementData, fieldName, out string dataGroupName, out bool isElementShortCode))
                        {
                            SysCodes sysCodes = SysCodesService.GetSysCodes(dataGroupName, IdentityService.LoginLanguage);
                            column = new ConfigurationCalculationDataColumnSysCodes(fieldName, dataGroupName, sysCodes)
                            {
                                TextAlignment = ColumnTextAlignment.Left,
                            };

                            (column as ConfigurationCalculationDataColumnSysCodes).UseShortForm = isElementShortCode;

                            (column as ConfigurationCalculationDataColumnSysCodes).SysCodeFunction = columnDefinition.SysCodeFunction;
                        }
                        else if (ElementsService.RepresentsBooleanValue(fieldName))
                        {
                            column = new ConfigurationCalculationDataColumnElementBooleanProperty(fieldName)
                            {
                                TextAlignment = ColumnTextAlignment.Center
                            };
                        }
                        else
                        {
                            column = new ConfigurationCalculationDataColumnElementProperty(fieldName);
                        }
                    }

                    if (fieldCategory.Equals("LocalAttribute", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Local attribute columns take the definition's DataType as it stands,
                        // without mapping.
                        column = new ConfigurationCalculationDataColumnLocalAttribute(fieldName, columnDefinition.DataType);
                    }

                    if (fieldCategory.Equals("VKFields", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Two decimal places by default; a Digits value in the definition replaces
                        // this further down.
                        column = new ConfigurationCalculationDataColumnVkField(fieldName)
                        {
                            DecimalPlaces = 2,
                        };
                    }

                    if (fieldCategory.Equals("VKText", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnTxtField(fieldName);
                    }

                    // Only the Anchor field of TreeStructureItem is supported; other fields in
                    // that category give null.
                    if (fieldCategory.Equals("TreeStructureItem", StringComparison.InvariantCultureIgnoreCase) &&
                        fieldName.Equals("Anchor", StringComparison.InvariantCultureIgnoreCase))
                    {
                        column = new ConfigurationCalculationDataColumnAnchor("Anchor");
                    }

                    break;

                default:
                    return null;
            }

            // Catches both unknown three-segment categories and tree-structure fields other than
            // Anchor.
            if (column == null)
            {
                return null;
            }

            // The settings from here apply to every column type and override the type-specific
            // values. For example, a definition HeaderText replaces a syscode caption, and Digits
            // replaces the two decimals of VK fields.
            if (columnDefinition.Digits != null)
            {
                column.DecimalPlaces = (byte)columnDefinition.Digits;
            }

            column.ShouldBeReadOnly = columnDefinition.IsViewOnly;

            column.ColumnDefinition = columnDefinition;

            if (columnDefinition.Fixed != null)
            {
                // Fixed is cast straight to ColumnFixation, so the stored number must be a value
                // of that enum.
                column.FixedStyle = (ColumnFixation)columnDefinition.Fixed;
            }

            // Empty strings do not override; the value set by the type-specific code stays.
            if (!string.IsNullOrEmpty(columnDefinition.HeaderText))
            {
                column.HeaderText = columnDefinition.HeaderText;
            }

            if (!string.IsNullOrEmpty(columnDefinition.ToolTip))
            {
                column.ToolTip = columnDefinition.ToolTip;
            }

            if (!string.IsNullOrEmpty(columnDefinition.Comment))
            {
                column.Comment = columnDefinition.Comment;
            }

            // Some columns need initial width
            if (columnDefinition.FieldName.ToLower().Contains("description"))
            {
                // The test runs on the full dotted path in lower case, so any segment containing
                // "description" in any case triggers the width.
                column.Width = 300;
            }

            // FullyQualifiedFieldName keeps the whole path, and SetValue later passes it to
            // ProcessStammCalculationDataItemFilterCriterion. ColumnId is the definition id, which
            // LoadViews uses as the key for the unsubstituted header text.
            column.FullyQualifiedFieldName = columnDefinition.FieldName;
            column.ColumnId = columnDefinition.Id;
            // For string columns, LoadViews has already filled MaxLength from the mapped property
            // before this method runs.
            column.MaxLength = columnDefinition.MaxLength;
            if (columnDefinition.FieldDataType.HasValue)
            {
                column.FieldDataType = columnDefinition.FieldDataType.Value;
            }

            return column;
        }

        /// <summary>
        /// Fills a regular field column's Range and RangeDisplayNames from the range specification
        /// for its field name. A syscode range makes the column an integer combo box with codes as
        /// values and Text or ShortText as display names. A text range uses the same strings for
        /// both and aligns right. Without a specification the column is left unchanged.
        /// </summary>
        private void GetRangeValues(ConfigurationCalculationDataColumnRegularField column)
        {
            var calculationDataRegularFieldRangeValues = GetCalculationDataRegularFieldRangeValues(column.FieldName);

            if (calculationDataRegularFieldRangeValues != null)
            {
                if (calculationDataRegularFieldRangeValues.SysCodeItemValues != null)
                {
                    // New lists, so the blank entry inserted below never touches the syscode data.
                    column.Range = new List<string>();
                    column.RangeDisplayNames = new List<string>();

                    column.DataType = ConfigurationCalculationDataType.Integer;
                    column.TextAlignment = ColumnTextAlignment.Center;

                    column.ConfigurationCalculationDataColumnType = ConfigurationCalculationDataColumnType.ComboBox;

                    foreach (var syscodeItem in calculationDataRegularFieldRangeValues.SysCodeItemValues)
                    {
                        string valueToDisplay = calculationDataRegularFieldRangeValues.UseShortText ? syscodeItem.ShortText : syscodeItem.Text;
                        column.Range.Add(syscodeItem.Code.ToString());
                        column.RangeDisplayNames.Add(valueToDisplay);
                    }
                }
                else
                {
                    // Range reuses the returned list while the display names get a copy. Keeping
                    // them separate means the blank entry below is added once to each list instead
                    // of twice to one.
                    column.Range = calculationDataRegularFieldRangeValues.TextValues;
                    column.RangeDisplayNames = new List<string>(calculationDataRegularFieldRangeValues.TextValues);
                    column.TextAlignment = ColumnTextAlignment.Right;
                }
            }

            // A leading empty entry is prepended so a value can be cleared, unless the first entry
            // is already empty. Example: "A|B" gives Range ["", "A", "B"], while an empty range
            // gets nothing.
            if (column.Range?.Count > 0 && !string.IsNullOrEmpty(column.Range.First()))
            {
                column.Range.Insert(0, string.Empty);

                if (column.RangeDisplayNames?.Count > 0)
                {
                    column.RangeDisplayNames.Insert(0, string.Empty);
                }
            }
        }

        /// <summary>
        /// The CALCDATA_RANGE syscode whose ShortText equals the field name (current culture,
        /// ignoring case) holds the range specification in its Text. Three forms are tried in
        /// order: a pipe list, a SysCodes table reference and a colon-prefixed custom query name.
        /// Null means there is no such syscode, or its Text fits none of the forms.
        /// </summary>
        public CalculationDataRegularFieldRangeValues GetCalculationDataRegularFieldRangeValues(string fieldName)
        {
            var sysCodeItem = SysCodeDataRange.FirstOrDefault(item => item.ShortText.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase));

            if (sysCodeItem == null)
            {
                return null;
            }

            // List separated with pipe character
            string[] splitWithPipeChar = sysCodeItem?.Text?.Split('|');
            // The pipe list comes first, so "1.5|2.5" is taken as two text values even though it
            // contains dots. A single value without a pipe is not a list and falls through.
            if (splitWithPipeChar is { Length: > 1 })
            {
                return new CalculationDataRegularFieldRangeValues
                {
                    TextValues = splitWithPipeChar.ToList()
                };
            }

            // List from table
            string[] splitArray = sysCodeItem?.Text?.Split('.');
            // Table form "SysCodes.group[.ShortText]" (or SYS_CODES): the group name is
            // upper-cased, and the optional third segment selects ShortText for display and
            // sorting. For example, "SysCodes.unit.ShortText" reads group UNIT sorted by
            // ShortText. Dotted text with another first segment, such as a query name, falls
            // through.
            if (splitArray is { Length: > 1 })
            {
                bool syscodesTable = splitArray[0].Equals("SysCodes", StringComparison.OrdinalIgnoreCase) ||
                                     splitArray[0].Equals("SYS_CODES", StringComparison.OrdinalIgnoreCase);
                if (syscodesTable)
                {
                    string dataGroupName = splitArray[1].ToUpper();
                    bool useShortText = splitArray.Length >= 3 && splitArray[2].Equals("ShortText", StringComparison.InvariantCultureIgnoreCase);

                    var sysCodeItems = SysCodesService.GetSysCodes(dataGroupName, IdentityService.LoginLanguage).OrderBy(item => useShortText ? item.ShortText : item.Text);

                    return new CalculationDataRegularFieldRangeValues
                    {
                        SysCodeItemValues = sysCodeItems.ToList(),
                        UseShortText = useShortText
                    };
                }
            }

            // List from scrip: ":Print.Alu.MaschinZU.RangeQuery"
            if (sysCodeItem?.Text != null && sysCodeItem.Text.StartsWith(":"))
            {
                // The text after the colon is the exact, case-sensitive name of a Database custom
                // query.
                string queryName = sysCodeItem.Text.Remove(0, 1);

                var query = CustomQueries.FirstOrDefault(item => item.Name == queryName);

                // An unknown query name still returns a result, with an empty list, rather than
                // null.
                List<string> textItems = [];

                if (query != null)
                {
                    try
                    {
                        using var idr = DataRepository.Provider.ExecuteReader(CommandType.Text, query.Statement);
                        // Every row adds the pipe-split text of its first column, so rows "A|B"
                        // and "C" give ["A", "B", "C"]. A database null turns into an empty string
                        // and adds one empty entry.
                        while (idr.Read())
                        {
                            string newRange = idr[0].ToString();

                            if (newRange != null)
                            {
                                var values = newRange.Split("|").ToList();
                                textItems.AddRange(values);
                            }
                        }

                        idr.Close();
                    }
                    catch (Exception ex)
                    {
                        // Errors do not propagate: the message goes to the console and an error
                        // line is added as a range value, so the column still gets a list.
                        Console.WriteLine("Error executing SQL script {0}: {1}", queryName, ex.Message);
                        textItems.Add($"Error fetching range values of field '{fieldName}' using query '{queryName}'\t{ex.Message}");
                    }
                }

                return new CalculationDataRegularFieldRangeValues
                {
                    TextValues = textItems.ToList()
                };
            }

            return null;
        }

        /// <summary>
        /// Maps the definition's FieldDataType by asking FieldDataTypeHelper in the order float,
        /// integer, string, date-time, date, with a missing type treated as Unknown. A type matched
        /// by none of the helpers gives Undefined, and this method never returns Bool or
        /// StammComponentIdText.
        /// </summary>
        private ConfigurationCalculationDataType GetDataTypeFromColumnDefinition(IViewColumnDefinition columnDefinition)
        {
            var fieldDataType = columnDefinition.FieldDataType ?? FieldDataType.Unknown;

            if (FieldDataTypeHelper.IsFloat(fieldDataType))
            {
                return ConfigurationCalculationDataType.Float;
            }

            if (FieldDataTypeHelper.IsInteger(fieldDataType))
            {
                return ConfigurationCalculationDataType.Integer;
            }

            if (FieldDataTypeHelper.IsString(fieldDataType))
            {
                return ConfigurationCalculationDataType.Text;
            }

            if (FieldDataTypeHelper.IsDateTime(fieldDataType))
            {
                return ConfigurationCalculationDataType.Datetime;
            }

            if (FieldDataTypeHelper.IsDate(fieldDataType))
            {
                return ConfigurationCalculationDataType.Date;
            }

            return ConfigurationCalculationDataType.Undefined;
        }

        /// <summary>
        /// The opposite direction, used when a new CalculationField needs a FieldDataType; both
        /// text kinds map to Cues256. Undefined, or any other value not listed, throws
        /// NotSupportedException. That is how SetRegularFieldValue fails for a brand-new field of
        /// Undefined type when there is no base field to copy the type from.
        /// </summary>
        private FieldDataType ConfigurationCalculationDataTypeToFieldDataType(ConfigurationCalculationDataType dataType)
        {
            return dataType switch
            {
                ConfigurationCalculationDataType.StammComponentIdText => FieldDataType.Cues256,
                ConfigurationCalculationDataType.Bool => FieldDataType.Boolean,
                ConfigurationCalculationDataType.Datetime => FieldDataType.DateTime,
                ConfigurationCalculationDataType.Date => FieldDataType.Date,
                ConfigurationCalculationDataType.Float => FieldDataType.Double,
                ConfigurationCalculationDataType.Integer => FieldDataType.Int32,
                ConfigurationCalculationDataType.Text => FieldDataType.Cues256,
                _ => throw new NotSupportedException("Unknown dataType"),
            };
        }

        /// <summary>
        /// Fügt eine fortlaufende Nummer in die angefügte Liste mit den Calculationdaten Spalten ein.
        /// Fortlaufende Nummer bedeutet hier, auch die vorher eingefügten Spaltennamen werden neu nummeriert.
        /// Diese Lösung bietet sich an, da die Calculationdaten sowohl benannte Spalten enthalten, als auch als Liste dargestellt werden müssen.
        /// Für das Summenschema wird aber die Liste benötigt.
        /// </summary>
        /// <param name="configurationCalculationDataColumnView"></param>
        /// <param name="column"></param>
        /// <param name="webMode"></param>
        private void SubstituteColumnHeader(ConfigurationCalculationDataColumnView configurationCalculationDataColumnView, ConfigurationCalculationDataColumnBase column, bool webMode = false)
        {
            // The number is Columns.Count + 1, so this must run before the column is added.
            // LoadViews adds it right afterwards, which numbers the columns 1, 2, 3 in definition
            // order before the icon column is inserted.
            column.HeaderText = Substitute(configurationCalculationDataColumnView.Columns.Count + 1, column.HeaderText, webMode);
        }

        /// <summary>
        /// Outside web mode the column number goes on its own first line.
        /// "&lt;|Proposal.Field|&gt;" placeholders are replaced with the current proposal's field
        /// as text, and then, outside web mode, every remaining pipe becomes a line break. Example:
        /// number 3 and "Net|&lt;|Proposal.Name|&gt;" give "3\nNet|V", with V the field text, and
        /// finally "3\nNet\nV".
        /// </summary>
        private string Substitute(int number, string input, bool webMode = false)
        {
            var headerText = webMode ? input : $"{number}\n{input}";

            var matches = Regex.Matches(headerText, @"<\|(.*?)\|>");
            // Matches are replaced from last to first, so the indexes of earlier matches stay
            // valid while the string changes length.
            for (int i = matches.Count - 1; i >= 0; i--)
            {
                var match = matches[i];
                // Strips the leading "<|" and the trailing "|>" and splits on dots. Only the last
                // segment is used as the proposal field, so "Proposal.A.B" reads B.
                var fieldPath = match.ToString().Remove(0, 2);
                var fieldPathArray = fieldPath.Remove(fieldPath.Length - 2, 2).Split('.');
                if (fieldPathArray.Length < 2)
                {
                    throw new InvalidExpressionException("Substitution fields need syntax 'class.property'");
                }

                if (!fieldPathArray[0].Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidExpressionException("Only proposal properties are accepted");
                }

                var substituteValue = SubstituteProposal.GetProposalField(fieldPathArray.Last(), ProposalService.CurrentProposal, SysCodesCache, SysCodesSubstituteModeEnums.SubstituteMode.Text, null);

                // A null field value leaves the placeholder in place; outside web mode its pipes
                // are then turned into line breaks too.
                if (substituteValue != null)
                {
                    string value = substituteValue.ToString();
                    headerText = headerText.Remove(match.Index, match.Length).Insert(match.Index, value);
                }
            }

            if (!webMode)
                headerText = headerText.Replace('|', '\n');

            return headerText;
        }

        /// <summary>
        /// Gibt eine Liste von string zurück, als Anzahl sollten die in der Datenbank eingegebenen Spalten sein.
        /// Ist die Überschrift leer, so liegt die Spalte auf der nächsten Zeile vor.
        /// Die Liste muss aufgefüllt werden auf die höchste benötigte Spaltenanzahl.
        /// </summary>
        public Dictionary<Guid, string> GetCalculationViewHeaders(string calculationDataColumnViewName, Guid internalProposalId)
        {
            // check for existing viewName
            var view = CalculationData.Views.FirstOrDefault(item => item.Name == calculationDataColumnViewName);
            // Looks in the views that LoadViews stored in session data, so LoadViews must have run
            // since this service was created; an unknown name throws KeyNotFoundException.
            if (view == null)
            {
                throw new KeyNotFoundException("CalculationData data column view '" + calculationDataColumnViewName + "' not found");
            }

            // Each unsubstituted header is resolved against the given proposal, then numbered and
            // expanded by Substitute. At the end every header is padded with trailing line breaks
            // to the height of the tallest one, so the headers line up.
            var output = new Dictionary<Guid, string>();
            // Numbering starts at 1 and follows the enumeration order of OriginalHeaderTexts,
            // which LoadViews fills in the same order in which it numbers the columns.
            int columnNumber = 1;
            int maxLines = 0;

            foreach (var item in view.OriginalHeaderTexts)
            {
                var columnId = item.Key;
                var headerText = item.Value;

                // ersetze variablen in der Überschrift
                try
                {
                    // Colon placeholders come first. Substitute then handles "<|...|>"
                    // placeholders, which read ProposalService.CurrentProposal rather than
                    // internalProposalId.
                    headerText = SubstituteFields(headerText, internalProposalId);
                }
                catch (Exception e)
                {
                    // Every exception from the substitution, not only syntax errors, is rethrown
                    // as InvalidExpressionException carrying the view name, the unsubstituted
                    // header and the inner message.
                    throw new InvalidExpressionException($"Substitution fields need syntax 'class.property'\nView name: '{calculationDataColumnViewName}'\nHeader text: '{item.Value}'\nField: '{e.Message}'");
                }

                string result = Substitute(columnNumber, headerText, false);
                // Lines are counted by splitting on line breaks, so "3\nNet\nV" counts 3.
                int lineCount = result.Split('\n').Length;
                if (maxLines < lineCount)
                {
                    maxLines = lineCount;
                }

                output.Add(columnId, result);
                columnNumber++;
            }

            // auffüllen
            for (int i = 0; i < output.Count; i++)
            {
                var kvp = output.ElementAt(i);
                var value = kvp.Value;
                // Example: with maxLines 4, a two-line header gets two more "\n", so all headers
                // end up four lines high.
                var actualLineCount = value.Split('\n').Length;
                var result = value;

                // enough lines in this column
                for (int j = 0; j < maxLines - actualLineCount; j++)
                {
                    result += '\n';
                }

                output[kvp.Key] = result;
            }

            return output;
        }

        /// <summary>
        /// Replaces colon placeholders such as ":Proposal.Name" or ":SystemQuery.Q". The regex
        /// takes a colon and the following characters other than ')', '|', line breaks and
        /// whitespace, so in ":Proposal.Name|Net" only ":Proposal.Name" matches. Any such colon
        /// counts: "Time:10" yields ":10", which has one segment and throws. With isSqlText, values
        /// come out as quoted SQL string literals.
        /// </summary>
        private string SubstituteFields(string headerText, Guid internalProposalId, bool isSqlText = false)
        {
            var fieldPathMatches = Regex.Matches(headerText, @":([^)\r\n|\s]+)");

            // Last match first, so earlier match positions stay correct after each replacement.
            for (int i = fieldPathMatches.Count - 1; i >= 0; i--)
            {
                var fieldPathMatch = fieldPathMatches[i];
                var fieldPathArray = fieldPathMatch.ToString().Remove(0, 1).Split('.');
                if (fieldPathArray.Length < 2)
                {
                    throw new InvalidExpressionException(fieldPathMatch.Value);
                }

                // The second segment names a custom query, and the placeholder is replaced with
                // the first value that query returns.
                if (fieldPathArray[0].Equals("SystemQuery", StringComparison.InvariantCultureIgnoreCase))
                {
                    var substituteValue = ProcessSystemQuerySubstitution(fieldPathArray[1], internalProposalId);
                    headerText = headerText.Remove(fieldPathMatch.Index, fieldPathMatch.Length).Insert(fieldPathMatch.Index, substituteValue);
                    continue;
                }

                if (!fieldPathArray[0].Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new InvalidExpressionException("Only proposal properties are accepted.");
                }

                // Loaded for each placeholder by the given id, independently of the current
                // proposal.
                var proposal = ProposalService.GetProposal(internalProposalId, false);

                string substituteValue2 = null;
                // Only in SQL mode is the whole path first offered to
                // ExpressionSubstituter.SubstituteNonStandard. Otherwise, or when that declines,
                // the proposal field is read with SubstituteMode.Code, whereas Substitute reads
                // with SubstituteMode.Text.
                if (isSqlText && ExpressionSubstituter.SubstituteNonStandard(fieldPathMatch.ToString().Remove(0, 1), proposal, out object expressionResult))
                {
                    substituteValue2 = $"{expressionResult}";
                }
                else
                {
                    substituteValue2 = SubstituteProposal.GetProposalField(fieldPathArray[1], proposal, SysCodesCache, SysCodesSubstituteModeEnums.SubstituteMode.Code, null).ToString();
                }

                if (isSqlText)
                {
                    // Turns the value into an SQL string literal: single quotes are doubled and
                    // the whole value is quoted, so a'b becomes 'a''b'.
                    substituteValue2 = "'" + substituteValue2.Replace("'", "''") + "'";
                }

                headerText = headerText.Remove(fieldPathMatch.Index, fieldPathMatch.Length).Insert(fieldPathMatch.Index, substituteValue2);
            }

            return headerText;
        }

        /// <summary>
        /// Runs a named Database custom query and returns the first column of its first row as
        /// text. The statement first goes through SubstituteFields in SQL mode, so proposal
        /// placeholders become quoted literals and nested SystemQuery placeholders run their own
        /// queries. An unknown name, an empty result or any exception, substitution included, comes
        /// back as text that ends up in the header.
        /// </summary>
        private string ProcessSystemQuerySubstitution(string queryName, Guid internalProposalId)
        {
            var query = CustomQueries.FirstOrDefault(item => item.Name == queryName);

            if (query == null)
            {
                return "Query " + queryName + " not found";
            }

            try
            {
                using var idr = DataRepository.Provider.ExecuteReader(CommandType.Text, SubstituteFields(query.Statement, internalProposalId, true));
                if (idr.Read())
                {
                    return idr[0].ToString();
                }
                // With no rows, the query's ElseValue is used when set, else a fixed message.
                return !string.IsNullOrEmpty(query.ElseValue) ? query.ElseValue : "no rows selected";
            }
            catch (Exception e)
            {
                return "Error executing " + queryName + ": " + e.Message;
            }
        }

        /// <summary>
        /// Entry point for callers holding a web identity or a module name. A web identity switches
        /// to the web view and supplies the login language, and the module string is parsed into
        /// ModuleName. The method returns only the loaded data, or null on failure, dropping the
        /// result's error details.
        /// </summary>
        public ConfigurationCalculationData LoadViews(Common.Security.Definitions.LbWebIdentity webIdentity = null, string functionModule = null)
        {
            var parameter = new LoadViewColumnsParameter()
            {
                LoginLanguage = webIdentity?.LoginLanguage ?? IdentityService.LoginLanguage,
                UseWebView = webIdentity != null, // WebView if WebIdentity is available
                TabName = null
            };
            parameter.Module = ModuleName.Undefined;

            // Enum.TryParse without the ignoreCase flag is case-sensitive, so the text must match
            // a ModuleName member exactly; text that fails to parse leaves Undefined.
            if (!string.IsNullOrEmpty(functionModule) && Enum.TryParse(functionModule, out ModuleName moduleName))
            {
                parameter.Module = moduleName;
            }


            // Weil RefreshWebDraft im DesingMode den CurrentProposal löscht (wegen ApplyChanges)
            // damit es einmal consistent ist haben wir uns entschlossen nur eine Property zu nehmen
            // Die auch im Backend auf Web gesetzt wird. Es wird nur gesetzt beim anzeigen des Drafts.
            if (ProposalService.CurrentProposal == null && webIdentity != null)
            {
                // Only when no proposal is current does the proposal named by the identity become
                // current, which Substitute needs when LoadViews resolves "<|Proposal...|>"
                // headers.
                if (webIdentity.CurrentProposalId != null)
                {
                    ProposalService.CurrentProposal = ProposalService.GetProposal((Guid)webIdentity.CurrentProposalId, false);
                }
            }

            var result = LoadViews(parameter);

            if (!result.Successful)
                return null;

            return result.Value;
        }

        /// <summary>
        /// For each view, in sorted order, loads the column definitions, builds the columns and
        /// numbered headers and, outside web mode, adds the icon column at the front. The complete
        /// list replaces the session views and is returned in a new ConfigurationCalculationData
        /// sharing the same list. parameter.TabName is overwritten for each view and holds the last
        /// view name afterwards.
        /// </summary>
        public Result<ConfigurationCalculationData> LoadViews(LoadViewColumnsParameter parameter)
        {
            var calculationDataColumnViews = new List<ConfigurationCalculationDataColumnView>();
            // The same header id is passed for both the regular and the web header.
            var loadParam = new LoadViewNamesParameter
            {
                ModuleName = parameter.Module,
                SystemViewHeaderId = parameter.SystemViewHeaderId,
                SystemViewWebHeaderId = parameter.SystemViewHeaderId,
                UseWebView = parameter.UseWebView,
            };

            var viewNamesResult = SystemViewsService.LoadViewNames(loadParam);
            
            if (!viewNamesResult.Successful)
            {
                // A failed name load is passed on with its error, and the session views stay as
                // they were.
                return new Result<ConfigurationCalculationData>(viewNamesResult);
            }

            // Sorted with the default string comparer, which fixes the order of the views in the
            // result.
            var viewNames = viewNamesResult.Value.OrderBy(item => item).ToList();

            foreach (var viewName in viewNames)
            {
                // Each load assigns new view ids, so ids are not stable from one load to the next.
                var calcutationDataColumnView = new ConfigurationCalculationDataColumnView
                {
                    Id = Guid.NewGuid(),
                    Name = viewName
                };
                calculationDataColumnViews.Add(calcutationDataColumnView);

                parameter.TabName = viewName;
                // TabName selects the view whose columns are loaded; the nested Value holds the
                // definitions.
                var columnDefinitions = SystemViewsService.LoadViewColumns(parameter).Value.Value.ToList();

                // For string-typed definitions, MaxLength comes from CoreHelper.GetFieldMaxLength
                // on the property that the field path maps to. It is 0 when the path maps to no
                // property or no length is found.
                columnDefinitions.Where(columnDefinition => columnDefinition.DataType == TypeOfHelper.TypeOfString).ForEach(
                columnDefinition =>
                {
                    PropertyInfo fieldPropertyInfo = SystemViewsService.ParsePropertyInfo(columnDefinition.FieldName);
                    columnDefinition.MaxLength = fieldPropertyInfo == null ? 0 : CoreHelper.GetFieldMaxLength([fieldPropertyInfo])?.FirstOrDefault().Value ?? 0;
                });

                foreach (var columnDefinition in columnDefinitions)
                {
                    // Definitions without a field name are skipped.
                    if (string.IsNullOrEmpty(columnDefinition.FieldName))
                        continue;

                    // Font attributes are parsed from the definition before the column stores the
                    // definition as ColumnDefinition.
                    FontPropertiesHelper.ParseFontAttributes(columnDefinition);

                    var column = CreateConfigurationCalculationColumn(viewName, columnDefinition);

                    if (column != null)
                    {
                        // The unsubstituted header is kept by column id so
                        // GetCalculationViewHeaders can later resolve it for another proposal;
                        // only the displayed header is substituted here.
                        calcutationDataColumnView.OriginalHeaderTexts.Add(column.ColumnId, column.HeaderText);
                        SubstituteColumnHeader(calcutationDataColumnView, column, parameter.UseWebView);
                        calcutationDataColumnView.Columns.Add(column);
                    }
                }

                if (!parameter.UseWebView)
                {
                    // Inserted after all columns are numbered, so the icon column gets no number
                    // and moves the others one position right.
                    InsertIconColumn(calcutationDataColumnView);
                }
            }

            // The session copy and the returned object share the same list, so later changes made
            // through one are visible through the other.
            CalculationData.Views = calculationDataColumnViews;

            // Return
            return new ConfigurationCalculationData
            {
                Views = calculationDataColumnViews
            };
        }

        private void InsertIconColumn(ConfigurationCalculationDataColumnView calculationDataColumnView)
        {
            var iconColumn = new ConfigurationCalculationDataColumnIcon();

            // Icon column has always first position 
            calculationDataColumnView.Columns.Insert(0, iconColumn);
        }

        /// <summary>
        /// Finds the component in the current proposal's configuration with FindInDepth and
        /// forwards to the overload that takes the item. An unknown id returns null with both out
        /// values null.
        /// </summary>
        public ConditionalCalculationDataChanges SetCalculationDataValue(Guid componentId, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, string value, string oldValue, PropertyValueSource valueSource, ConfigurationCalculationDataColumnView calculationDataColumnView, out object resultValue, out CoreErrorInfo errorInfo)
        {
            var treeItem = ProposalService.CurrentProposal.Configuration.FindInDepth(i => i.ComponentID == componentId);
            if (treeItem != null)
            {
                return SetCalculationDataValue(treeItem, configurationCalculationDataColumn, value, oldValue, valueSource, calculationDataColumnView, out resultValue, out errorInfo);
            }

            errorInfo = null;
            resultValue = null;
            return null;
        }

        /// <summary>
        /// Thin wrapper: the string value goes to SetValue as an object, with event firing enabled.
        /// </summary>
        public ConditionalCalculationDataChanges SetCalculationDataValue(ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, string value, string oldValue, PropertyValueSource valueSource, ConfigurationCalculationDataColumnView calculationDataColumnView, out object resultValue, out CoreErrorInfo errorInfo)
        {
            return SetValue(configurationCalculationDataColumn, configurationItem, value, oldValue, valueSource, calculationDataColumnView, out resultValue, out errorInfo);
        }

        /// <summary>
        /// Writes replaceValue into every listed component with value source None. searchValue is
        /// not compared with the current value; it is only passed on as the old value reported to
        /// the change event. Results and error infos are discarded.
        /// </summary>
        public void ReplaceCalculationValues(IEnumerable<Guid> componentIds, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, ConfigurationCalculationDataColumnView calculationDataColumnView, object searchValue, object replaceValue)
        {
            componentIds.ForEach(item =>
            {
                var treeItem = ProposalService.CurrentProposal.Configuration.FindInDepth(i => i.ComponentID == item);
                SetValue(configurationCalculationDataColumn, treeItem, replaceValue, searchValue, PropertyValueSource.None, calculationDataColumnView, out var _, out _);
            });
        }

        /// <summary>
        /// Central write path for one grid cell; read-only columns return an empty change list
        /// without touching anything. Otherwise the column's type picks the setter, the
        /// CalculationDataChanged program event runs unless suppressed, and the base calculation
        /// data is fetched again for the item and its subtree. The result holds the script's
        /// conditional changes plus an update per matching column for each changed base field; null
        /// means nothing to report.
        /// </summary>
        public ConditionalCalculationDataChanges SetValue(
            ConfigurationCalculationDataColumnBase configurationCalculationDataColumn,
            ConfigurationItem configurationItem,
            object value,
            object oldValue,
            PropertyValueSource valueSource,
            ConfigurationCalculationDataColumnView calculationDataColumnView,
            out object resultValue,
            out CoreErrorInfo errorInfo,
            bool doNotFireOnCalculationDataChangedEvent = false)
        {
            errorInfo = null;
            resultValue = null;

            if (configurationCalculationDataColumn.IsReadOnly)
            {
                return [];
            }

            ConditionalPropertyDataChanges conditionalPropertyDataChanges;

            // Type checks run in this order and the first match wins; a column type that matches
            // none of them throws NotSupportedException.
            if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnRegularField)
            {
                SetRegularFieldValue(configurationItem, configurationCalculationDataColumn.FieldName, value, configurationCalculationDataColumn.DataType, out resultValue);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnLocalAttribute)
            {
                SetLocalAttributeValue(configurationItem, configurationCalculationDataColumn.FieldName, value, valueSource, out resultValue);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnConfigurationItemProperty)
            {
                SetValueOnConfigurationItemField(configurationItem, configurationCalculationDataColumn, value, out resultValue, out errorInfo);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnAOSelect)
            {
                SetValueOnConfigurationItemAOSelectField(configurationItem, configurationCalculationDataColumn, value, out resultValue, out errorInfo);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnGroupCharacteristic)
            {
                SetValueOnConfigurationItemGroupCharacteristic(configurationItem, configurationCalculationDataColumn, value, out resultValue, out errorInfo);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnConstructionType)
            {
                SetValueOnConfigurationItemConstructionTypeField(configurationItem, configurationCalculationDataColumn, value, out resultValue, out errorInfo);
            }
            else if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnSysCodes)
            {
                SetValueOnConfigurationItemSysCodesField(configurationItem, configurationCalculationDataColumn, value, out resultValue, out errorInfo);
            }
            else
            {
                throw new NotSupportedException($"Unable to set value!\nUnknown type of configurationCalculationDataColumn '{configurationCalculationDataColumn?.GetType().FullName}' (FieldName: '{configurationCalculationDataColumn?.FieldName ?? "n/a"}').");
            }

            ConditionalCalculationDataChanges retVal = null;
            // The recursive calls below set doNotFireOnCalculationDataChangedEvent, so values
            // written on behalf of the script do not raise the event again.
            if (!doNotFireOnCalculationDataChangedEvent)
            {
                //ProgramEvent(): ProgramEventMethod
                if (!ProgramEventService.CalculationDataChanged(
                    new CalculationDataChangedArgs(
                        configurationCalculationDataColumn,
                        configurationItem.TreeItem,
                        value,
                        oldValue,
                        (resultValue ?? value),
                        calculationDataColumnView),
                    out var programEventMethodArgs).HasErrors)
                {
                    // The event is told the setter's result as the new value when there is one,
                    // and the raw input otherwise. When it reports no errors, a value set by the
                    // script replaces the user's value through a recursive SetValue with source
                    // Script, and resultValue then holds the script's result.
                    if (programEventMethodArgs?.SettedValue != null)
                    {
                        var errorInfo2 = SetValue(configurationCalculationDataColumn, configurationItem, programEventMethodArgs.SettedValue?.ToString(), null, PropertyValueSource.Script, calculationDataColumnView, out resultValue, out var errorInfo3, true);
                        // The receiver of the assignment is evaluated before the interpolated
                        // message. When errorInfo was null it first becomes errorInfo3, and the
                        // Reason quotes errorInfo3's own message. When errorInfo was already set,
                        // that earlier error gets the new text with its previous message as the
                        // Reason.
                        if (errorInfo3 != null)
                            (errorInfo ?? (errorInfo = errorInfo3)).Message = $"unable to set value to '{programEventMethodArgs.SettedValue}' within the program event script 'OnCalculationDataChangedEvent()'.\nReason:\n{errorInfo?.Message ?? "n/a"}";
                    }

                    // Each conditional change from the script is written to its own column and
                    // tree item, again with the event suppressed, and their errors are ignored.
                    programEventMethodArgs?.ConditionalChanges?.ForEach(
                        item =>
                        {
                            var errorInfo2 = SetValue(
                                item.ConfigurationCalculationDataColumn,
                                item.ConfigurationTreeItem.Value,
                                WcfObjectToStringConvertHelper.Convert(item.Value),
                                null,
                                PropertyValueSource.Script,
                                calculationDataColumnView,
                                out var _,
                                out _,
                                true);
                        });

                    // The script's change list becomes the return value, so the caller can refresh
                    // those cells.
                    retVal = programEventMethodArgs?.ConditionalChanges;
                }
            }

            //ProgramEvent(): ProcessStammCalculationDataItemFilterCriterion
            conditionalPropertyDataChanges = ProcessStammCalculationDataItemFilterCriterion(configurationItem.ComponentID, configurationCalculationDataColumn.FullyQualifiedFieldName);
            // Runs even when the event was suppressed or reported errors. Each changed base field
            // is reported for every column of the given view whose FieldName equals the property
            // name, ignoring case. The tree item is looked up in the current proposal and may be
            // null.
            if (conditionalPropertyDataChanges != null && conditionalPropertyDataChanges.Any())
            {
                // Created only when there is something to add.
                retVal ??= [];

                conditionalPropertyDataChanges.ForEach(item =>
                {
                    var viewColumns = calculationDataColumnView.Columns.Where(x => x.FieldName.Equals(item.PropertyName, StringComparison.InvariantCultureIgnoreCase));
                    var treeItem = ProposalService.CurrentProposal?.Configuration?.FindInDepth(x => x.Value.ComponentID == item.ConfigurationItemId);

                    if (viewColumns == null)
                        return;

                    viewColumns.ForEach(column => retVal.Add(new CalculationDataUpdate(column, treeItem, item.Value)));
                });
            }

            return retVal;
        }

        // https://stackoverflow.com/questions/2901886/c-sharp-3-0-getting-a-properties-name
        private string GetPropertyName<T>(Expression<Func<T>> propertyLambda)
        {
            // The lambda body must be a plain member access such as () => item.Quantity, which
            // gives "Quantity".
            var me = propertyLambda.Body as MemberExpression;
            return me.Member.Name;
        }

        /// <summary>
        /// A single non-breaking space (character 160) counts as empty, so it clears the field like
        /// an empty string. Afterwards the AO select value source is Manually for a non-empty value
        /// and None after clearing.
        /// </summary>
        private void SetValueOnConfigurationItemAOSelectField(ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase dataColumn, object value, out object resultValue, out CoreErrorInfo errorInfo)
        {
            string newValue = value is string && ((string)value) == Convert.ToChar(160).ToString() ? string.Empty : (string)value;

            SetValueOnConfigurationItemField(configurationItem, dataColumn, newValue, out resultValue, out errorInfo);

            PropertyValueSource valueSource = !string.IsNullOrEmpty(newValue) ? PropertyValueSource.Manually : PropertyValueSource.None;

            configurationItem.AoSelectPropertyValueSource = valueSource;
        }

        /// <summary>
        /// The text "-1" is passed on as null, so SetValueOnConfigurationItemField tries the
        /// element's default for the field.
        /// </summary>
        private void SetValueOnConfigurationItemConstructionTypeField(ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase dataColumn, object value, out object resultValue, out CoreErrorInfo errorInfo)
        {
            object newValue = (string)value == "-1" ? null : value;
            SetValueOnConfigurationItemField(configurationItem, dataColumn, newValue, out resultValue, out errorInfo);
        }

        /// <summary>
        /// Syscode cells need no conversion of their own and go straight to the generic property
        /// setter.
        /// </summary>
        private void SetValueOnConfigurationItemSysCodesField(ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase dataColumn, object value, out object resultValue, out CoreErrorInfo errorInfo)
        {
            SetValueOnConfigurationItemField(configurationItem, dataColumn, value, out resultValue, out errorInfo);
        }

        /// <summary>
        /// Writes one group characteristic flag. Only the strings "1" and "True", in any case, give
        /// true; any other value, a non-string included, gives false.
        /// </summary>
        private void SetValueOnConfigurationItemGroupCharacteristic(ConfigurationItem configurationItem, ConfigurationCalculationDataColumnBase column, object value, out object resultValue, out CoreErrorInfo errorInfo)
        {
            int index = ((ConfigurationCalculationDataColumnGroupCharacteristic)column).Index;

            bool newValue = value is string && (((string)value).Equals("1", StringComparison.InvariantCultureIgnoreCase) || ((string)value).Equals("True", StringComparison.InvariantCultureIgnoreCase));
            configurationItem.GroupCharacteristicsField[index] = newValue;

            // The source is Manually when the flag differs from the element's flag at the same
            // index and None when it matches. For an element flag of false, "1" gives Manually and
            // "0" gives None.
            configurationItem.GroupCharacteristicsValueSourceField[index] = configurationItem.Element.GroupCharacteristicsField[index] != newValue
                ? PropertyValueSource.Manually : PropertyValueSource.None;

            resultValue = newValue;

            errorInfo = null;
        }

        /// <summary>
        /// Writes a column value onto the ConfigurationItem property of the same name, found by
        /// reflection. Empty input first tries to restore a default; otherwise the value is
        /// converted to the property type, written, and its value source set. Description fields go
        /// to the specialized description store instead, and names that are not ConfigurationItem
        /// properties become custom values. resultValue is filled only on the default and
        /// custom-value paths.
        /// </summary>
        private void SetValueOnConfigurationItemField(
            ConfigurationItem configurationItem, 
            ConfigurationCalculationDataColumnBase dataColumn, 
            object value, 
            out object resultValue, 
            out CoreErrorInfo errorInfo)
        {
            resultValue = null;
            errorInfo = null;
            var propertyInfo = typeof(ConfigurationItem).GetProperty(dataColumn.FieldName);

            if (propertyInfo != null)
            {
                // For Nullable<T> the conversions below work on T.
                var isNullable = FieldDataTypeHelper.IsNullable(propertyInfo.PropertyType);
                var propertyType = isNullable
                    ? propertyInfo.PropertyType.GetGenericArguments()[0]
                    : propertyInfo.PropertyType;

                // Null or empty input first goes to UnSpecializeConfigurationItemField. If that
                // restores a default (Quantity 1 or the element's value), nothing else happens.
                if ((value == null || value is string str && string.IsNullOrEmpty(str)) &&
                    UnSpecializeConfigurationItemField(configurationItem, dataColumn.FieldName, value, propertyInfo, out resultValue))
                {
                    return;
                }

                object newValue = value;

                // Null cannot be stored in a non-nullable value type other than PricingField, so
                // the property is left unchanged and no value source is set.
                if (!isNullable && value == null 
                                && propertyType != typeof(string) 
                                && propertyType != typeof(PricingField))
                {
                    return;
                }

                // Nullable properties take null for null or empty input.
                if ((value == null || value.Equals(string.Empty)) && isNullable)
                {
                    newValue = null;
                }
                else
                {
                    // The conversion checks are independent ifs, so a type that matches none, such
                    // as string, keeps the input as it is. Doubles use the invariant culture,
                    // whose parse here allows group separators: "1.5" gives 1.5 and "1,5" gives
                    // 15. The integer types convert with the current culture.
                    if (propertyType == typeof(double))
                        newValue = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    
                    if (propertyType == typeof(short))
                        newValue = Convert.ToInt16(value);
                    
                    if (propertyType == typeof(int))
                        newValue = Convert.ToInt32(value);
                    
                    if (propertyType == typeof(long))
                        newValue = Convert.ToInt64(value);

                    // Only the exact strings "1" and "True" give true (case-sensitive, unlike
                    // group characteristics); everything else, "true" included, gives false.
                    if (propertyType == typeof(bool))
                        newValue = (value is string boolText && (boolText == "1" || boolText == "True"));

                    // A missing PricingField object is first created with the column definition's
                    // rule. The write is then redirected, as a decimal, to the companion property
                    // named FieldName + "Value". If no such property exists, propertyInfo becomes
                    // null and the write below is skipped.
                    if (propertyType == typeof(PricingField) && value != null)
                    {
                        if (propertyInfo.GetValue(configurationItem) == null)
                        {
                            propertyInfo.SetValue(configurationItem, new PricingField(dataColumn.ColumnDefinition.Rule));
                        }

                        propertyInfo = typeof(ConfigurationItem).GetProperty(dataColumn.FieldName + "Value");
                        newValue = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    }

                    // Eight-digit yyyyMMdd text is tried first, then a general parse with the
                    // current culture; anything else stores default(DateTime).
                    if (propertyType == typeof(DateTime))
                    {
                        if (value != null && DateTime.TryParseExact(value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                            newValue = result;
                        else if (value != null && DateTime.TryParse(value.ToString(), out DateTime result2))
                            newValue = result2;
                        else
                            newValue = default(DateTime);
                    }
                }

                // Check description fields
                if (CalculationFieldNames.IsDescriptionFieldName(dataColumn.FieldName))
                {
                    // Description fields never go through the property. Empty input clears the
                    // specialized description for the login language; anything else is saved as
                    // the specialized description, with any error returned in errorInfo. Empty
                    // input gets this far only when UnSpecializeConfigurationItemField found no
                    // default.
                    if ((string)value == string.Empty || value == null)
                    {
                        ConfigurationService.ClearSpecializedDescription(ProposalService.CurrentProposal, configurationItem.ComponentID, IdentityService.LoginLanguage);
                        return;
                    }

                    ConfigurationService.SaveSpecializedDescription(ProposalService.CurrentProposal, configurationItem.ComponentID, IdentityService.LoginLanguage, value.ToString(), out errorInfo);
                    return;
                }

                // Null-conditional because the PricingField redirect can leave propertyInfo null.
                propertyInfo?.SetValue(configurationItem, newValue);
                // The value source is Manually unless
                // ConfigurationItemHelper.MustSetValueSourceToNone says the new value counts as
                // none.
                PropertyValueSource propertyValueSource = !ConfigurationItemHelper.MustSetValueSourceToNone(newValue) ? PropertyValueSource.Manually : PropertyValueSource.None;
                ConfigurationItemHelper.SetValueSourceOnConfigurationItemProperty(configurationItem, dataColumn.FieldName, propertyValueSource);

            }
            else
            {
                // Not a ConfigurationItem property: the value is assigned as text to the
                // component's custom values with source Manually, and whatever AssignValue returns
                // becomes the result.
                var customValues = CustomDefinitionsService.GetComponentCustomValues(configurationItem);
                resultValue = customValues.AssignValue(dataColumn.FieldName, value?.ToString(), PropertyValueSource.Manually);
            }
        }

        /// <summary>
        /// Restores a default for an emptied field and reports whether it did. Quantity always
        /// falls back to 1, and any other field takes the value of the element property with the
        /// same name, if the element type has one. Both paths set the value source to None. False
        /// means no default exists, and the caller goes on with normal handling.
        /// </summary>
        private bool UnSpecializeConfigurationItemField(ConfigurationItem configurationItem, string fieldName, object value, PropertyInfo propertyInfo, out object resultValue)
        {
            resultValue = null;

            // Ordinal, case-sensitive comparison with the name "Quantity".
            if (fieldName.Equals(GetPropertyName(() => configurationItem.Quantity)))
            {
                // Quantity must not be empty. Set it to 1
                propertyInfo.SetValue(configurationItem, 1d);
                resultValue = 1d;
                ConfigurationItemHelper.SetValueSourceOnConfigurationItemProperty(configurationItem, fieldName, PropertyValueSource.None);
                return true;
            }

            // The lookup uses the element's runtime type, so properties declared on derived
            // element types count too.
            if (configurationItem.Element.GetType().GetProperty(fieldName) != null)
            {
                //Default from element
                var elementInfo = configurationItem.Element.GetType().GetProperty(fieldName);
                resultValue = elementInfo.GetValue(configurationItem.Element);
                propertyInfo.SetValue(configurationItem, resultValue);
                ConfigurationItemHelper.SetValueSourceOnConfigurationItemProperty(configurationItem, fieldName, PropertyValueSource.None);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Die regulären Felder (die man in der DataView Tabelle einstellen kann), 
        /// werden in den ConfigCalculationDataItem Objekt gespeichert.
        /// </summary>
        private void SetRegularFieldValue(ConfigurationItem configurationItem, string regularFieldName, object value, ConfigurationCalculationDataType dataType, out object resultValue)
        {
            // Writes a regular calculation field into the first ConfigCalculationDataItem of the
            // item, creating the list and the item when needed. Clearing input empties the field
            // and may mark the item deleted. Any other input is converted according to dataType
            // and stored, reviving a deleted item. Every call ends by recomputing custom script
            // fields and returns the value the field now holds.
            configurationItem.ConfigCalculationData ??= new ConfigCalculationData();

            if (configurationItem.ConfigCalculationData.Count == 0)
            {
                // The new item gets its id from the repository and takes the component and element
                // ids of the configuration item.
                ConfigCalculationDataItem calculationDataItem = new ConfigCalculationDataItem
                {
                    ComponentCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    ComponentID = configurationItem.ComponentID,
                    ElementID = configurationItem.ElementID
                };

                configurationItem.ConfigCalculationData.Add(calculationDataItem);
            }

            // Only the first item of ConfigCalculationData is read and written here.
            var configCalculationDataItem = configurationItem.ConfigCalculationData[0];

            // A null first entry is replaced, for this call, by a new item appended to the list.
            if (configCalculationDataItem == null)
            {
                configCalculationDataItem = new ConfigCalculationDataItem();
                configurationItem.ConfigCalculationData.Add(configCalculationDataItem);
            }

            object previousValue = null;

            CalculationField calculationField = configCalculationDataItem.CalculationFields[regularFieldName];

            //Handle NULL values
            //When a regular field is set to NULL it will be driven to its AssignedDataGroup DataGroup with a dataTyp of Integer.
            //With this handling we assure that it will be deleted rather than set to zero.
            if ((calculationField != null && value == null) ||
                (dataType == ConfigurationCalculationDataType.Integer && (string.IsNullOrEmpty(value as string) || Convert.ToInt32(value) == int.MinValue)))
            {
                // Example: for an Integer column, empty text or "-2147483648" clears the field,
                // and Convert.ToInt32 runs only on non-empty strings. For other types only null
                // clears, and only when the field already exists.
                if (calculationField != null)
                {
                    calculationField.AcceptChanges();
                    calculationField.Value = null;

                    // once all fields are null, the CalculationDataItem object should be deleted
                    if (configCalculationDataItem.CalculationFields.Count(x => x.Value.HasValue) == 0)
                    {
                        // The item stays in the list; a later non-empty write revives it through
                        // ReviveConfigCalculationDataItemChangeTrackerState.
                        configCalculationDataItem.MarkAsDeleted();
                    }
                }
            }
            else
            {
                // MarkAsDeleted needs a change tracker state
                var wasMarkedDeleted = configCalculationDataItem.State() == ObjectState.Deleted;
                // A deleted item is brought back to Modified or Added before the field is written.
                if (wasMarkedDeleted)
                {
                    ReviveConfigCalculationDataItemChangeTrackerState(configurationItem, configCalculationDataItem);
                }

                // Construct CalculationField
                if (calculationField == null)
                {
                    // A new field copies its FieldDataType from the base calculation data item's
                    // field of the same name when the base has fields. Otherwise, or when that
                    // field is missing, the type comes from dataType, which throws for Undefined.
                    FieldDataType fieldDataType = FieldDataType.Unknown;

                    if (configurationItem.BaseCalculationDataItem != null && configurationItem.BaseCalculationDataItem.CalculationFields.Count > 0)
                        fieldDataType = configurationItem.BaseCalculationDataItem.CalculationFields[regularFieldName]?.DataType ?? ConfigurationCalculationDataTypeToFieldDataType(dataType);
                    else
                        fieldDataType = ConfigurationCalculationDataTypeToFieldDataType(dataType);

                    calculationField = new CalculationField(regularFieldName, fieldDataType, null);
                    // This raw value is replaced by the typed conversion below wherever one
                    // applies.
                    calculationField.Value = value;
                    configCalculationDataItem.CalculationFields.Add(regularFieldName, calculationField);
                }
                else
                    previousValue = calculationField.Value;


                // Set Value
                if (dataType == ConfigurationCalculationDataType.Float)
                {
                    // Float uses the invariant culture. Integer and Bool use the Convert defaults,
                    // so Bool text must read "True" or "False" in any case.
                    calculationField.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                else if (dataType == ConfigurationCalculationDataType.Integer)
                {
                    calculationField.Value = Convert.ToInt32(value);
                }
                else if (dataType == ConfigurationCalculationDataType.Bool)
                {
                    calculationField.Value = Convert.ToBoolean(value);
                }
                else if (dataType == ConfigurationCalculationDataType.Datetime)
                {
                    try
                    {
                        if (value is string dateTimeAsString)
                        {
                            // The format is the prefix of yyyyMMddHHmmss as long as the text, so 8
                            // characters give yyyyMMdd and 12 give yyyyMMddHHmm. Text longer than
                            // 14 characters makes Substring throw, which, like any parse failure,
                            // falls back to Convert.ToDateTime.
                            var format = "yyyyMMddHHmmss".Substring(0, dateTimeAsString.Length);
                            calculationField.Value = DateTime.ParseExact(dateTimeAsString, format, CultureInfo.InvariantCulture);
                        }
                    }
                    catch
                    {
                        calculationField.Value = Convert.ToDateTime(value);
                    }
                }
                else if (dataType == ConfigurationCalculationDataType.Date)
                {
                    try
                    {
                        // Null clears the date. Text must be yyyyMMdd; otherwise
                        // Convert.ToDateTime is tried and its time part dropped.
                        calculationField.Value = (value == null) ? null : DateTime.ParseExact((string)value, "yyyyMMdd", CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        calculationField.Value = Convert.ToDateTime(value).Date;
                    }
                }
                else
                {
                    calculationField.Value = value;
                }

                //Handle unmodified calculation field because the value is already assigned.
                if (ShouldEnsureCalculationFieldPersisted(configCalculationDataItem, wasMarkedDeleted, calculationField))
                {
                    // The field is replaced by a fresh CalculationField carrying the same value.
                    // The replacement is passed back by ref, so resultValue reads it.
                    EnsureCalculationFieldMarkedModified(configCalculationDataItem, regularFieldName, ref calculationField);
                }
            }

            // Runs for clears and writes alike; after a clear, the old value passed is null.
            InvokeComputeCustomScriptFields(configurationItem, regularFieldName, previousValue, value);

            // Null when the field never existed and the input only cleared.
            resultValue = calculationField?.Value;
        }

        /// <summary>
        /// A deleted item is revived as Modified when the repository holds a stored row for the
        /// component, and as Added otherwise.
        /// </summary>
        private void ReviveConfigCalculationDataItemChangeTrackerState(ConfigurationItem configurationItem, ConfigCalculationDataItem configCalculationDataItem)
        {
            if (IdentityService.Repository<IConfigCalculationDataRepository>().LoadByComponentID(configurationItem.ComponentID) != null)
                configCalculationDataItem.MarkAsModified();
            else
                configCalculationDataItem.MarkAsAdded();
        }

        /// <summary>
        /// Decides whether an unmodified field must be replaced. Null or already modified fields
        /// never are. Fields of an item that had been marked deleted always are. Otherwise only
        /// when the item is Unchanged and the field holds a value.
        /// </summary>
        private static bool ShouldEnsureCalculationFieldPersisted(ConfigCalculationDataItem configCalculationDataItem, bool rowWasMarkedDeleted, CalculationField calculationField)
        {
            if (calculationField == null || calculationField.IsModified)
                return false;

            if (rowWasMarkedDeleted)
                return true;

            return configCalculationDataItem.State() == ObjectState.Unchanged && calculationField.HasValue;
        }

        /// <summary>
        /// Repeats the guard of ShouldEnsureCalculationFieldPersisted. The new field gets its value
        /// after construction and is returned through the ref parameter.
        /// </summary>
        private static void EnsureCalculationFieldMarkedModified(ConfigCalculationDataItem configCalculationDataItem, string regularFieldName, ref CalculationField calculationField)
        {
            if (calculationField == null || calculationField.IsModified)
                return;

            object releasedValue = calculationField.Value;
            CalculationField newCalculationField = new CalculationField(regularFieldName, calculationField.DataType, null);
            configCalculationDataItem.CalculationFields[regularFieldName] = newCalculationField;
            newCalculationField.Value = releasedValue;
            calculationField = newCalculationField;
        }

        /// <summary>
        /// Writes a local attribute of the item. The attribute is found by exact name among those
        /// of the component and its internal element in the login language, so InternalElementID
        /// must have a value; an unknown name does nothing. The updated info is saved through
        /// LocalAttributesService against the current proposal, and resultValue is always null.
        /// </summary>
        private void SetLocalAttributeValue(ConfigurationItem configurationItem, string localAttributeName, object value, PropertyValueSource valueSource, out object resultValue)
        {
            resultValue = null;
            var localAttributeInfo = LocalAttributesService.GetLocalAttributes(configurationItem.ComponentID, configurationItem.InternalElementID.Value, IdentityService.LoginLanguage).FirstOrDefault(attr => attr.AttributeName == localAttributeName);
            if (localAttributeInfo == null)
            {
                return;
            }

            object convertedValue = value;
            
            // Parse numeric values if needed
            if (localAttributeInfo.AttributeType == "R") // Numeric attribute
            {
                // Type "R" holds numbers: text is parsed with the login culture, then with the
                // invariant culture. Under de-DE, "1,5" parses in the first step and "1.5" only in
                // the second, both giving 1.5. Text that fails both, and empty or non-string
                // input, stores null.
                if (value is string stringValue && !string.IsNullOrEmpty(stringValue))
                {
                    // Try to parse based on current culture first
                    var currentCulture = IdentityService.LoginCulture ?? CultureInfo.InvariantCulture;
                    if (double.TryParse(stringValue, NumberStyles.Float, currentCulture, out double parsedValue))
                    {
                        localAttributeInfo.DataValue = parsedValue;
                    }
                    // If that fails, try parsing with invariant culture (US format)
                    else if (double.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
                    {
                        localAttributeInfo.DataValue = parsedValue;
                    }
                    else
                    {
                        _logger.Debug($"Failed to parse value '{stringValue}' as double for local attribute");
                        localAttributeInfo.DataValue = null; // Avoid string values for numeric attributes
                    }
                }
                else
                {
                    localAttributeInfo.DataValue = null;
                }
            }
            else
            {
                // Other attribute types store the input unchanged.
                localAttributeInfo.DataValue = convertedValue;
            }

            // The source follows the raw input: non-null input keeps the requested source even
            // when the number could not be parsed and null was stored.
            localAttributeInfo.PropertyValueSource = convertedValue != null ? valueSource : PropertyValueSource.None;
            localAttributeInfo.PropertyValueSourceRequested = localAttributeInfo.PropertyValueSource;

            LocalAttributesService.SetLocalAttribute(ProposalService, ProposalService.CurrentProposal.InternalProposalID, configurationItem.ComponentID, localAttributeInfo);

            resultValue = null;
        }

        /// <summary>
        /// Lets the ComputeCustomScriptFields program event recompute custom script fields after a
        /// regular field write. The script gets every custom script field column of every session
        /// view, each seeded with 0 under its field name. Its results replace the item's
        /// CustomScriptFields entirely. The guard flag skips nested calls made while the script
        /// runs.
        /// </summary>
        private void InvokeComputeCustomScriptFields(ConfigurationItem configurationItem, string regularFieldName, object oldValue, object newValue)
        {
            if (_isComputeCustomScriptFieldsRunning)
            {
                return;
            }

            var arguments = new ComputeCustomScriptFieldsArgs
                                    {
                                        CurrentProposal = ProposalService.CurrentProposal,
                                        CurrentConfigurationItem = configurationItem,
                                        FieldName = regularFieldName,
                                        OldValue = oldValue,
                                        NewValue = newValue
                                    };

            var customScriptFields = new CustomScriptFields();

            foreach (var calculationDataColumnView in CalculationData.Views)
            {
                foreach (var configurationCalculationDataColumn in calculationDataColumnView.Columns)
                {
                    if (configurationCalculationDataColumn is ConfigurationCalculationDataColumnCustomScriptField)
                    {
                        customScriptFields.Add(configurationCalculationDataColumn.FieldName, new CustomScriptField { Value = 0 });
                    }
                }
            }

            arguments.CustomScriptFields = customScriptFields;

            _isComputeCustomScriptFieldsRunning = true;
            ProgramEventService.ComputeCustomScriptFields(arguments);
            _isComputeCustomScriptFieldsRunning = false;

            // Cleared and refilled from the event arguments, so fields the script removed
            // disappear from the item.
            configurationItem.CustomScriptFields.Clear();

            foreach (var kvp in arguments.CustomScriptFields)
            {
                configurationItem.CustomScriptFields.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// OnCalculationViewInit-Ereignis auslösen.
        /// </summary>
        public void FireOnCalculationViewInitialized(CalculationGridDataSource calculationGridDataSource)
        {
            // Passes the current proposal to the event together with the grid data source.
            ProgramEventService.CalculationViewInitialized(ProposalService.CurrentProposal, calculationGridDataSource);
        }

        /// <summary>
        /// Writes a regular calculation field by component id, outside the grid. A double is stored
        /// as Float; any other value goes in with an Undefined type. That works for existing fields
        /// and for new fields the base calculation data defines, but throws for other new fields.
        /// Exceptions come back as CoreErrorInfo, and null means success.
        /// </summary>
        public CoreErrorInfo SetSpecializedCalculationDataFieldValue(Guid componentID, string fieldName, object value)
        {
            var configurationItem = ProposalService.CurrentProposal?.Configuration?.FindInDepth(item => item.ComponentID == componentID);

            if (configurationItem == null)
            {
                // A component missing from the current proposal, or no current proposal at all,
                // gives a ComponentNotFound error.
                return new CoreErrorInfo(new BusinessLayerException("ComponentNotFound"));
            }

            var dataType = ConfigurationCalculationDataType.Undefined;
            if (value is double)
                dataType = ConfigurationCalculationDataType.Float;

            try
            {
                SetRegularFieldValue(configurationItem, fieldName, value, dataType, out var _);
            }
            catch (Exception ex)
            {
                return new CoreErrorInfo(ex);
            }

            return null;
        }

        /// <summary>
        /// Clears every regular field of the component's first calculation data item, then empties
        /// the item and marks it deleted. Each field is cleared through SetRegularFieldValue with
        /// null, so the custom script computation runs once per field. An item without calculation
        /// data makes the index access throw, which comes back as CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo UnspecializeAllCalculationData(Guid componentID)
        {
            var configurationItem = ProposalService.CurrentProposal?.Configuration?.FindInDepth(item => item.ComponentID == componentID);

            if (configurationItem == null)
            {
                return new CoreErrorInfo(new BusinessLayerException("ComponentNotFound"));
            }

            try
            {
                var baseItem = configurationItem.ConfigCalculationData[0];

                // The keys are copied to a list first, so the loop works on a snapshot of the
                // field names.
                baseItem.CalculationFields.Keys.ToList().ForEach(fieldName => { SetRegularFieldValue(configurationItem, fieldName, null, ConfigurationCalculationDataType.Undefined, out var _); });

                baseItem.CalculationFields.Clear();
                baseItem.MarkAsDeleted();
            }
            catch (Exception e)
            {
                return new CoreErrorInfo(e);
            }

            return null;
        }

        /// <summary>
        /// Fetches the base calculation data again for a component and reports changes. Each
        /// fetched field whose value differs from the previous base item's gives a
        /// PropertyDataUpdate with the new value; if nothing is fetched, every previous field is
        /// reported as null. The fetched item becomes the new base item, and children are handled
        /// recursively with their updates appended. An unknown component gives an empty list.
        /// </summary>
        public ConditionalPropertyDataChanges ProcessStammCalculationDataItemFilterCriterion(Guid componentId, string propertyBreadCrumb)
        {
            var filterTreeItem = ProposalService.CurrentProposal?.Configuration?.FindInDepth(item => item.Value.ComponentID == componentId);
            var configurationItem = filterTreeItem?.Value;
            var result = new ConditionalPropertyDataChanges();

            if (configurationItem != null)
            {
                StammCalculationDataItem oldCalculationDataItem = configurationItem.BaseCalculationDataItem;

                // The fetch is asked to load the element's base items only when the element has
                // none yet.
                bool loadStammCalculationDataItems = configurationItem.Element.StammCalculationDataItems == null;

                StammCalculationDataItem fetchedCalculationDataItem = CalculationDataService.Fetch(ProposalService?.CurrentProposal, configurationItem, loadStammCalculationDataItems);

                fetchedCalculationDataItem?.CalculationFields?.ForEach(item =>
                    {
                        CalculationField oldCalculationField = null;
                        oldCalculationDataItem?.CalculationFields?.TryGetValue(item.Key, out oldCalculationField);
                        var newCalculationField = fetchedCalculationDataItem.CalculationFields[item.Key];
                        // A field missing from the previous base item counts as null, so every
                        // field that is new to the base item and has a value is reported.
                        if (oldCalculationField?.Value != newCalculationField?.Value)
                        {
                            var update = new PropertyDataUpdate(item.Key, configurationItem.ComponentID, newCalculationField?.Value);
                            result.Add(update);
                        }
                    });

                if (fetchedCalculationDataItem == null)
                {
                    oldCalculationDataItem?.CalculationFields?.ForEach(item => result.Add(new PropertyDataUpdate(item.Key, configurationItem.ComponentID, null)));
                }

                configurationItem.BaseCalculationDataItem = fetchedCalculationDataItem;

                configurationItem.Children?.ForEach(child =>
                {
                    // Children get the same breadcrumb, and their updates follow the parent's.
                    result.AddRange(ProcessStammCalculationDataItemFilterCriterion(child.ComponentID, propertyBreadCrumb));
                });
            }

            return result;
        }

        /// <summary>
        /// A deferred query: the syscode cache is taken once when this is called, while the data
        /// group and login language filter is applied on each enumeration.
        /// </summary>
        private IEnumerable<SysCodeItem> GetSysCodeItems(string dataGroup)
        {
            return SysCodesCache.Where(item => item.DataGroup == dataGroup && item.Language == IdentityService.LoginLanguage);
        }
    }
}
