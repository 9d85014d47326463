/*
 * Provides the save helpers and the master-data refresh for configuration items, plus a few small
 * lookups. Each save overload writes through the configuration repository and, only when that
 * returns no error, runs the SQL statements collected for configurations; the whole-configuration
 * overload can first create a protocol. RefreshConfigurationWithMasterData raises a program event
 * for ignore and force lists, then walks every component. It loads each linked element once
 * through a cache and copies master-data fields unless the component's value source is Manually.
 * Extra properties are opt-in through a semicolon-separated name string whose format
 * GetAvailableAdditionalPropertiesForRefreshWithMasterData produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Autofac;

using Microsoft.EntityFrameworkCore;

using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

/// <summary>
/// Service for all kind of Configuration specific tasks
/// </summary>
public partial class ConfigurationService : ServiceBase, IConfigurationService
{
    /// <summary>
    /// Initializes the given configuration tree item and all the relations
    /// </summary>
    /// <param name="configurationTreeItem"></param>
    /// <param name="proposal">The proposal the configurationTreeItem shall belong to.</param>
    /// <param name="doNotInitialize"></param>
    private void InitializeNewConfigurationItem(TreeStructureItem<ConfigurationItem> configurationTreeItem, DataAccess.Core.Proposals.Proposal proposal, bool doNotInitialize)
    {
        // ParentID is kept in step with the tree parent's ComponentID; if Parent is null despite
        // HasParent, ParentID becomes null.
        if (configurationTreeItem.Value.HasParent)
        {
            configurationTreeItem.Value.ParentID = configurationTreeItem.Value.Parent?.ComponentID;
        }

        // Only configurator items are flagged CheckNeeded, and callers can suppress this with
        // doNotInitialize.
        if (!doNotInitialize && configurationTreeItem.Value.HasConfigurator)
        {
            configurationTreeItem.Value.ConfiguratorValidity = ConfiguratorValidityStatus.CheckNeeded;
        }

        // Items created while the script engine is running are tagged with the Script origin.
        if(CommonUtils.IsCalledByScriptEngine())
        {
            configurationTreeItem.Value.Origin = ConfigurationItemOrigins.Script;
        }
    }

    /// <summary>
    /// Inits field custom definition values from element info
    /// </summary>
    /// <param name="configurationItem"></param>
    /// <param name="element"></param>
    /// <param name="propertyName"></param>
    private void InitializeCustomDefinitionValues(ConfigurationItem configurationItem, Element element, string propertyName = null)
    {
        // Fetches the component's custom values container and fills it from the element's custom
        // definition values, passing propertyName through unchanged.
        var customValues = customDefinitionsService.GetComponentCustomValues(configurationItem);

        customValues.InitializeFromElementCustomDefinitionValue(element, propertyName);
    }

    /// <summary>
    /// Returns the Guid with the text ifo for the given proposal
    /// TRUE = component has specialized text
    /// FALSE = component has not specialized text
    /// </summary>
    /// <param name="proposalId"></param>
    /// <returns></returns>
    private Dictionary<Guid, bool> GetSpecializedTextState(Guid proposalId)
    {
        var documentGenerationMode = _sysSettingsService.GetParameterValue(SysSettingsParameter.DocumentGeneratorMode);
        // Enum.Parse throws if the stored setting text is not a member name of
        // DocumentGeneratorMode.
        var generatorMode = Enum.Parse<Common.CommonTypes.Enums.DocumentGeneratorMode>(documentGenerationMode);
        var generatorModeIsLegacyRfQ = generatorMode == Common.CommonTypes.Enums.DocumentGeneratorMode.LegacyRfqMode;
        var generatorModeIsEuroTools = generatorMode == Common.CommonTypes.Enums.DocumentGeneratorMode.EuroToolsNew;

        var possibleSpecializedTexts = new Dictionary<Guid, bool>();

        // Only LegacyRfq and EuroToolsNew modes seed the result from the repository's component
        // text status; other modes start from an empty dictionary.
        if (generatorModeIsLegacyRfQ || generatorModeIsEuroTools)
        {
            possibleSpecializedTexts = _documentCreatorRepository.LoadComponentTextStatus(proposalId);
        }

        // In LegacyRfq mode the repository result is final and the ComponentDocument table is not
        // queried.
        if (generatorModeIsLegacyRfQ)
        {
            return possibleSpecializedTexts;
        }

        using var context = _dbFactory.Create();

        // Read-only projection of component ID and edit status for all documents of the proposal;
        // AsNoTracking avoids attaching them to the context.
        var documentInfos = context.ComponentDocument
                                   .Where(x => x.ConfigurationItem.InternalProposalID == proposalId)
                                   .Select(x => new
                                       {
                                           x.ComponentID,
                                           x.EditStatus,
                                       })
                                   .AsNoTracking()
                                   .ToList();

        foreach (var element in documentInfos)
        {
            // Documents not bound to a component cannot be keyed and are skipped.
            if (!element.ComponentID.HasValue)
            {
                continue;
            }

            // A component stays true only while every entry is true, seed included; e.g. seed
            // true, one Saved document, then one non-Saved document gives true, then false. A null
            // EditStatus compares as the enum's default value.
            if (possibleSpecializedTexts.ContainsKey(element.ComponentID.Value))
            {
                possibleSpecializedTexts[element.ComponentID.Value] = possibleSpecializedTexts[element.ComponentID.Value] && element.EditStatus.GetValueOrDefault() == EditStatus.Saved;
            }
            else
            {
                possibleSpecializedTexts.Add(element.ComponentID.Value, element.EditStatus.GetValueOrDefault() == EditStatus.Saved);
            }
        }

        return possibleSpecializedTexts;
    }

    /// <summary>
    /// Runs protocol, save and collected SQL in that order, each step only if the previous one
    /// returned null; the first error is returned, or null on success.
    /// </summary>
    private CoreErrorInfo ExecuteSaveConfiguration(Configuration configuration, bool skipCreatingProtocol = false)
    {
        CoreErrorInfo result = null;

        // Problem: Das Protokoll wird mit diversen Operationen verwendet, wie hinzufügen, kopieren, extern ändern etc.
        // Aktuell wird das Protokoll nur beim normalen "Speichern" erstellt
        if (!skipCreatingProtocol)
        {
            // A protocol error stops the save entirely, so nothing is written.
            result = _configurationProtocolService.CreateProtocolForConfiguration(configuration);
        }

        if (result == null)
        {
            result = IdentityService.Repository<IConfigurationRepository>().Save(configuration);
        }

        // Alle SQL-Statements nach dem aktuellen Speichervorgang per ComplementTableService ausführen lassen.
        if (result == null)
        {
            // Collected statements run only after a successful save, so they never apply to data
            // that failed to persist.
            complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.Configuration);
        }

        return result;
    }

    /// <summary>
    /// Executes the save configuration using the given list.
    /// </summary>
    /// <param name="configurationItems"></param>
    /// <returns></returns>
    private CoreErrorInfo ExecuteSaveConfiguration(List<ConfigurationItem> configurationItems)
    {
        // The list overload skips protocol creation and goes straight to the repository save.
        var result = IdentityService.Repository<IConfigurationRepository>().Save(configurationItems);

        // Alle SQL-Statements nach dem aktuellen Speichervorgang per ComplementTableService ausführen lassen.
        if (result == null)
        {
            complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.Configuration);
        }

        return result;
    }

    private CoreErrorInfo ExecuteSaveConfiguration(ConfigurationItem configurationItem)
    {
        // The single-item overload likewise skips protocol creation.
        var result = IdentityService.Repository<IConfigurationRepository>().Save(configurationItem);

        // Alle SQL-Statements nach dem aktuellen Speichervorgang per ComplementTableService ausführen lassen.
        if (result == null)
        {
            complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.Configuration);
        }

        return result;
    }

    public void SetSubconfigurationValidity(Configuration configuration)
    {
        // ToList snapshots the matching items before their validity is assigned; items whose
        // TreeItem is null get a null validity.
        foreach (var item in configuration.InDepth.Where(item => item.HasConfigurator).ToList())
        {
            item.SubconfigurationValidity = item.TreeItem?.GetSubconfigurationValidity();
        }
    }

    public string GetGlobalAttributeValueByName(ConfigurationItem configurationItem, string attributeName)
    {
        return SpecialExpressionEvaluatorAttributeLogic.GetGlobalAttributeValueByName(IdentityService, configurationItem, attributeName);
    }

    /// <summary>
    /// Decision order: a null component is never filled; the ignore list wins over the force list;
    /// a forced property is filled even if set manually; otherwise only non-manual values are
    /// filled. With null return args only the value source decides.
    /// </summary>
    private bool CheckMustFillFromMasterData(RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs, ConfigurationItem componentToCheck, ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource)
    {
        if(componentToCheck == null)
            return false;

        if(refreshingConfigurationWithMasterDataReturnArgs != null)
        {
            if(refreshingConfigurationWithMasterDataReturnArgs.IgnorePropertiesList.Contains(componentToCheck.ComponentID, configurationItemPropertyWithValueSource))
                return false;

            if(refreshingConfigurationWithMasterDataReturnArgs.SkipCheckingManuallyList.Contains(componentToCheck.ComponentID, configurationItemPropertyWithValueSource))
                return true;
        }

        return !componentToCheck.IsValueSourceManually(configurationItemPropertyWithValueSource);
    }

    private bool CheckMustFillCustomDefinitionFromMasterData(RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs, ConfigurationItem componentToCheck, string customDefinitionPropertyName)
    {
        // Without custom values there is nothing to write into, so the property is not filled.
        if(componentToCheck?.CustomDefinitionValues == null)
            return false;

        if(refreshingConfigurationWithMasterDataReturnArgs != null)
        {
            if(refreshingConfigurationWithMasterDataReturnArgs.CustomDefinitionIgnorePropertiesList.Contains(componentToCheck.ComponentID, customDefinitionPropertyName))
                return false;

            if(refreshingConfigurationWithMasterDataReturnArgs.CustomDefinitionSkipCheckingManuallyList.Contains(componentToCheck.ComponentID, customDefinitionPropertyName))
                return true;
        }

        // A missing field for this name counts as fillable; an existing one is fillable unless its
        // value source is Manually.
        var defnitionsValueField = componentToCheck.CustomDefinitionValues[customDefinitionPropertyName];

        if(defnitionsValueField == null)
            return true;

        return !(defnitionsValueField.PropertyValueSource == PropertyValueSource.Manually);
    }

    /// <summary>
    /// Refreshes every field in the configuration which can be refreshed with master data
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="additionalPropertyNames">Values are passed as keys, property names of <see cref="ConfigurationItem"/> concatenated with ';'  <h2>WARNING: This does not include wether calculating the <b>Costgroup</b> or not</h2></param>
    /// <inheritdoc />
    public void RefreshConfigurationWithMasterData(Configuration configuration, string additionalPropertyNames)
    {
        // Any value source other than Manually may be overwritten by master data.
        bool CheckValueSource(PropertyValueSource valueSource)
        {
            return valueSource != PropertyValueSource.Manually;
        }

        var refreshingConfigurationWithMasterDataArgs = new RefreshingConfigurationWithMasterDataArgs(configuration);

        // Event handlers may return per-component ignore and force lists; if the event reports
        // errors those lists are discarded and only value sources decide.
        var hasError = ProgramEventService.RefreshingConfigurationWithMasterData(refreshingConfigurationWithMasterDataArgs, out var refreshingConfigurationWithMasterDataReturnArgs).HasErrors;

        if(hasError)
            refreshingConfigurationWithMasterDataReturnArgs = null;

        var componentsToRefresh = configuration.ToList();

        //Dictionary for caching already loaded elements
        var cachedElements = new Dictionary<Guid, Element>();
        // Entries starting with "CustomDefinition." lose that 17-character prefix, so
        // "CustomDefinition.Foo" becomes "Foo". A null name string leaves both lists null and
        // disables custom definition refresh.
        var additionalProperties = additionalPropertyNames?.Split(";");
        var customDefinitionPropertiesToGet =
            additionalProperties?.Where(item => item.StartsWith("CustomDefinition."))
                               .Select(item => item[17..])
                               .ToList();

        var hasCustomDefinitionPropertiesToGet = customDefinitionPropertiesToGet?.Any() == true;

        foreach (var componentToCheck in componentsToRefresh)
        {
            // Components without a linked element, or read-only because of concurrent engineering,
            // are left untouched.
            if(!componentToCheck.InternalElementID.HasValue || componentToCheck.IsReadOnlyByConcurrentEngineering)
            {
                continue;
            }

            var id = componentToCheck.InternalElementID.Value;

            // Elements are cached by internal ID so a shared element is loaded once; a null result
            // is cached too and not retried. Custom definition values are loaded only on that
            // first load and only when requested.
            if(!cachedElements.TryGetValue(id, out var element))
            {
                element = IdentityService.Repository<IElementsRepository>().LoadByInternalElementID(id);

                cachedElements.Add(id, element);

                if(hasCustomDefinitionPropertiesToGet)
                {
                    IdentityService.Repository<IElementsRepository>().LoadCustomDefinitionValues(element);
                }
            }

            if(element == null)
            {
                continue;
            }

            //Special mapping, Element: Locked, ConfigurationItem: Locked

            componentToCheck.Locked = element.Flag11_Locked;
            // Locked and DifferingQuantitySource are copied without any value-source or
            // ignore-list check.
            componentToCheck.DifferingQuantitySource = element.DifferingQuantitySource;

            // Refreshes the dictionary entry of the component's own Element for the login
            // language.
            if(element.Dictionary != null)
            {
                var loginLanguage = IdentityService.LoginLanguage;

                componentToCheck.Element.FillCurrentDictionaryEntry(loginLanguage);
            }

            // Uses the enum member name as the property name and marks "<Name>ValueSource" as
            // None; e.g. MaterialNumber writes MaterialNumber and MaterialNumberValueSource. Enum
            // members must therefore match property names exactly.
            void FillFromMasterData(ConfigurationItemPropertyWithValueSource configurationItemPropertyWithValueSource, object value)
            {
                if(!CheckMustFillFromMasterData(refreshingConfigurationWithMasterDataReturnArgs, componentToCheck, configurationItemPropertyWithValueSource))
                    return;

                var name = Enum.GetName(typeof(ConfigurationItemPropertyWithValueSource), configurationItemPropertyWithValueSource);

                if(!string.IsNullOrEmpty(name))
                {
                    Extensions.SetPropertyValue(componentToCheck, name, value);
                    Extensions.SetPropertyValue(componentToCheck, name + "ValueSource", PropertyValueSource.None);
                }
            }

            // These fields are always considered, subject to the checks in
            // CheckMustFillFromMasterData.
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.MaterialNumber, element.MaterialNumber);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.TechnicalArea, element.TechnicalArea);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.TechnicalData, element.TechnicalData);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.TypeOfProcurement, element.TypeOfProcurement);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.IsLongLeadItem, element.IsLongLeadItem);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.OutputLevel, element.OutputLevel);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.ProductPriceGroup, element.ProductPriceGroup);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.IsExternalSupplyItem, element.IsExternalSupply);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.Department, element.Department);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.ConstructionType, element.ConstructionType);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.Unit, element.Unit);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.MultipleCallableFlags, element.MultipleCallableFlags);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.ElementGroup, element.ElementGroup);
            FillFromMasterData(ConfigurationItemPropertyWithValueSource.DeliveryTime, element.DeliveryTime);

            // The following properties are refreshed only when named in additionalPropertyNames.
            if(additionalProperties != null && additionalProperties.Any())
            {
                if(additionalPropertyNames.Contains(nameof(ConfigurationItem.CostGroup)))
                {
                    FillFromMasterData(ConfigurationItemPropertyWithValueSource.CostGroup, element.CostGroup);
                }

                if(additionalPropertyNames.Contains(nameof(ConfigurationItem.WeightPerPiece)))
                {
                    FillFromMasterData(ConfigurationItemPropertyWithValueSource.WeightPerPiece, element.WeightPerPiece);
                }

                if(additionalPropertyNames.Contains(nameof(ConfigurationItem.CatalogueID)))
                {
                    FillFromMasterData(ConfigurationItemPropertyWithValueSource.CatalogueID, element.CatalogueID);
                }

                if(additionalPropertyNames.Contains(nameof(ConfigurationItem.GroupCharacteristics)))
                {
                    // Builds a map keyed "1".."n": element bits first, then false for positions
                    // beyond the element's length up to the component's length. E.g. element
                    // length 3, component length 5 gives keys 1-3 from the element and 4-5 false.
                    // Non-manual positions are then overwritten and marked None.
                    var groupCharacteristics = new Dictionary<string, bool>();

                    if(element.GroupCharacteristics != null)
                    {
                        for(var index = 1; index <= element.GroupCharacteristics.Length; index++)
                        {
                            groupCharacteristics.Add(index.ToString(), element.GroupCharacteristicsField[index]);
                        }
                    }

                    if(componentToCheck.GroupCharacteristics != null)
                    {
                        for(var index = element.GroupCharacteristics == null ? 1 : element.GroupCharacteristics.Length + 1; index <= componentToCheck.GroupCharacteristics.Length; index++)
                        {
                            groupCharacteristics.Add(index.ToString(), false);
                        }
                    }

                    for(var index = 1; index <= groupCharacteristics.Count; index++)
                    {
                        var stringIndex = index.ToString();

                        if(CheckValueSource(componentToCheck.GroupCharacteristicsValueSourceField[stringIndex]))
                        {
                            componentToCheck.GroupCharacteristicsField[stringIndex] = groupCharacteristics[stringIndex];
                            componentToCheck.GroupCharacteristicsValueSourceField[stringIndex] = PropertyValueSource.None;
                        }
                    }
                }

                // The pricing flag is copied directly, with no value-source or list check.
                if(additionalPropertyNames.Contains(nameof(ConfigurationItem.IsPricingItem)))
                    componentToCheck.Flag9_PricingItem = element.Flag9_PricingItem;

                if(hasCustomDefinitionPropertiesToGet)
                {
                    foreach(var customDefinitionPropertyName in customDefinitionPropertiesToGet)
                    {
                        // A fillable custom value is cleared and marked None before
                        // reinitialising, so the element's value replaces it rather than merging.
                        if(CheckMustFillCustomDefinitionFromMasterData(refreshingConfigurationWithMasterDataReturnArgs, componentToCheck, customDefinitionPropertyName))
                        {
                            //This resets the custom value before initializing from the element's custom values
                            var customDefinitionValue = componentToCheck.CustomDefinitionValues[customDefinitionPropertyName];
                            if(customDefinitionValue != null)
                            {
                                customDefinitionValue.StringValue = null;
                                customDefinitionValue.PropertyValueSource = PropertyValueSource.None;
                            }

                            InitializeCustomDefinitionValues(componentToCheck, element, customDefinitionPropertyName);
                        }
                    }
                }
            }
        }
    }

    public IEnumerable<string> GetAvailableAdditionalPropertiesForRefreshWithMasterData()
    {
        // These names, plus the "CustomDefinition." entries added below, form the vocabulary
        // RefreshConfigurationWithMasterData parses from its semicolon-separated string.
        var result = new List<string>
            {
                nameof(ConfigurationItem.CatalogueID),
                nameof(ConfigurationItem.CostGroup),
                nameof(ConfigurationItem.GroupCharacteristics),
                nameof(ConfigurationItem.IsPricingItem),
                nameof(ConfigurationItem.WeightPerPiece),
            };

        // Only component custom definitions linked to an element custom definition qualify, since
        // only those have a master-data source.
        foreach(var customDefinitionInfo in customDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component, false).Where(item => item is ComponentBaseCustomDefinitionInfo { ElementCustomDefinitionID: not null }))
        {
            result.Add("CustomDefinition." + customDefinitionInfo.CustomPropertyName);
        }

        return result;
    }

    public bool RepresentsBooleanValue(string fieldName)
    {
        return _booleanRepresentatingProperties.Contains(fieldName);
    }

    public bool RepresentsDoubleValue(string fieldName)
    {
        return _doubleRepresentatingProperties.Contains(fieldName);
    }

    public List<Guid?> ConfiguratorVersionIDsByConfiguratorName(string configuratorName)
    {
        var configuratorIDs = new List<Guid?>();
        // The DebugStopWatch times the lookup for the duration of the using block.
        using(new DebugStopWatch("ConfiguratorVersionIDsByConfiguratorName"))
        {
            var configuratorRepository = IdentityService.Repository<IConfiguratorRepository>();

            var item = configuratorRepository.Load(configuratorName);

            // An unknown configurator name yields an empty list rather than null.
            if(item != null)
                configuratorIDs = configuratorRepository.LoadAllConfiguratorVersionGuids(item.ConfiguratorID);
        }

        return configuratorIDs;
    }

    public void SetComponentsAsSourceConfiguration(Configuration configuration)
    {
        // Every component in the configuration is flagged as belonging to the source
        // configuration.
        foreach(var item in configuration.ToList())
        {
            item.IsSourceConfiguration = true;
        }
    }
}
