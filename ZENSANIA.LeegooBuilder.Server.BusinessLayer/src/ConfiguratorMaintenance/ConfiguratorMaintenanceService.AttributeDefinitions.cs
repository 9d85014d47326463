/*
 * Handles maintenance of attribute definitions and their configurators: saving edited groups,
 * attributes, values and dictionary entries; creating a definition, optionally filled from a
 * source definition; pushing definition changes and attribute renames into configurators; creating
 * and deleting entities; reference lookups; adding a new attribute to a configurator's definition
 * and copying it into the configurator; and deleting formulas. A null CoreErrorInfo means success
 * throughout, and each failure is returned, not thrown. Several methods ask _serverValidator first
 * and, on failure, wrap its message in a BusinessLayerException. State shared across calls is the
 * loaded ConfiguratorItem and the cached AttributeDefinition. SetAttributesAndLogicChanged is
 * called after most changes.
 */
#nullable disable warnings

using System;
using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;

/// <summary>
/// Service for creating and changing attribute definitions and configurators.
/// </summary>
public partial class ConfiguratorMaintenanceService : ServiceBase, IConfiguratorMaintenanceService
{
    #region Save Changes

    /// <summary>
    /// Saves all changes in all attribute groups, attributes and dictionaries.
    /// </summary>
    /// <param name="attributeDefinitionInfos"></param>
    /// <returns></returns>
    public CoreErrorInfo SaveConfiguratorAttributeDefinitionInfos(ConfiguratorItemInfos attributeDefinitionInfos)
    {
        // The four info maps are flattened into plain lists and their keys are dropped, because
        // SaveGroupsAndAttributes takes lists of entries, not keyed maps.
        List<ConfiguratorAttributeGroupDictionaryEntry> changedAttributeGroupDictionaryEntries = new();
        foreach (var item in attributeDefinitionInfos.AllConfiguratorAttributeGroupsDictionaries.Values)
            changedAttributeGroupDictionaryEntries.Add(item);
        
        List<ConfiguratorAttributeDictionaryEntry> changedAttributeDictionaryEntries = new();
        foreach (var item in attributeDefinitionInfos.AllConfiguratorAttributeDictionaries.Values)
            changedAttributeDictionaryEntries.Add(item);

        // Each value in this map is itself a per-attribute list of values, so AddRange merges
        // them; for example, two attributes holding 3 and 2 values yield a list of 5.
        List<ConfiguratorAttributeValue> changedAttributeValueInfos = new();
        foreach (var item in attributeDefinitionInfos.AllConfiguratorAttributeValues.Values)
            changedAttributeValueInfos.AddRange(item);

        List<ConfiguratorAttributeValueDictionaryEntry> changedAttributeValueDictionaryEntries = new();
        foreach (var item in attributeDefinitionInfos.AllConfiguratorAttributeValuesDictionaries.Values)
            changedAttributeValueDictionaryEntries.Add(item);

        // Groups and attributes are passed as held by the infos object; only the dictionary
        // entries and values go through the flattened lists built above.
        CoreErrorInfo coreErrorInfo = AttributesCreator.SaveGroupsAndAttributes(IdentityService,
                                                                              attributeDefinitionInfos.ConfiguratorAttributeGroups,
                                                                              changedAttributeGroupDictionaryEntries,
                                                                              attributeDefinitionInfos.ConfiguratorAttributes,
                                                                              changedAttributeDictionaryEntries,
                                                                              changedAttributeValueInfos,
                                                                              changedAttributeValueDictionaryEntries);

        // The cached definition is cleared only on success; after a failed save the previously
        // loaded AttributeDefinition is kept.
        if (coreErrorInfo is null)
            // reload after changes
            AttributeDefinition = null;
        return coreErrorInfo;
    }

    /// <summary>
    /// Copies a list of attribute groups from one attribute definition into the loaded one.
    /// </summary>
    /// <param name="sourceAttributeDefinitionID"></param>
    /// <param name="configuratorAttributeGroupIDsToCopy"></param>
    /// <returns></returns>
    public CoreErrorInfo CopyAttributeGroupsFromAttributeDefinition(Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeGroupIDsToCopy)
    {
        // The source definition is fetched by ID, while the copy target is the currently loaded
        // ConfiguratorItem. The creator gets null where CreateAndSaveConfiguratorAttribute passes
        // a backup-configurator resource ID.
        var attributeDefinition = GetAttributeDefinition(sourceAttributeDefinitionID);
        AttributesCreator creator = new(ConfiguratorItem, null);
        return creator.CopyAttributeGroupsFromAttributeDefinition(IdentityService, attributeDefinition, configuratorAttributeGroupIDsToCopy);
    }

    #endregion Save Changes

    #region Create new objects

    /// <summary>
    /// Creates a new attribute definition and loads it.
    /// </summary>
    /// <param name="attributeDefinitionCreationSettings"></param>
    /// <param name="newAttributeDefinition"></param>
    /// <returns></returns>
    public CoreErrorInfo CreateAttributeDefinition(AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out ConfiguratorItem newAttributeDefinition)
    {
        // When validation fails, the out parameter is set to null so the caller never receives a
        // half-built item.
        if (!_serverValidator.ValidatePrerequisitesCreateAttributeDefinition(attributeDefinitionCreationSettings, out string errorMessage))
        {
            newAttributeDefinition = null;
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        }

        // IsAttributeDefinition = 1 marks the new item as a definition rather than a configurator;
        // it starts with only the settings' name, description, business field and department.
        newAttributeDefinition = new ConfiguratorItem
        {
            IsAttributeDefinition = 1,
            Name = attributeDefinitionCreationSettings.Name,
            Description = attributeDefinitionCreationSettings.Description,
            BusinessField = attributeDefinitionCreationSettings.BusinessField,
            Department = attributeDefinitionCreationSettings.Department
        };

        // The new definition is saved before anything is copied into it. A save error is returned
        // at once and no copy is tried, though the out parameter still refers to the unsaved item.
        var coreErrorInfo = SaveConfiguratorDefinition(newAttributeDefinition);
        if (coreErrorInfo is null)
        {
            // With no source ID the result is the save's own result, so a definition created from
            // scratch returns null on success.
            if (attributeDefinitionCreationSettings.SourceAttributeDefinitionID.HasValue is true)
                coreErrorInfo = CopyAttributeDefinitionObjects(newAttributeDefinition, attributeDefinitionCreationSettings.SourceAttributeDefinitionID.Value);
        }

        return coreErrorInfo;
    }

    /// <summary>
    /// Copies all AttributeGroups and ConfiguratorAttributes of the source AttributeDefinition, without any ConfiguratorAttributeDependencies, into the target AttributeDefinition.
    /// </summary>
    /// <param name="targetAttributeDefinition"></param>
    /// <param name="sourceAttributeDefinitionID"></param>
    /// <returns></returns>
    private CoreErrorInfo CopyAttributeDefinitionObjects(ConfiguratorItem targetAttributeDefinition, Guid sourceAttributeDefinitionID)
    {
        // make sure that the target entities are only a blank canvas so that the source entities are copied safely.
        targetAttributeDefinition.ConfiguratorAttributeGroups = new();
        targetAttributeDefinition.ConfiguratorAttributes = new();

        // The creator is bound to the target definition, which by now holds only empty group and
        // attribute lists.
        AttributesCreator creator = new(targetAttributeDefinition, null);

        var attributeDefinition = LoadAttributeDefinition(sourceAttributeDefinitionID);
        // Null is passed as the group ID filter, whereas
        // CopyAttributeGroupsFromAttributeDefinition passes an explicit list of IDs.
        var coreErrorInfo = creator.CopyAttributeGroupsFromAttributeDefinition(IdentityService, attributeDefinition, null);
        // Attributes are copied only after the groups copied without error. The attribute copy's
        // result is then returned, so either copy's error reaches the caller.
        if (coreErrorInfo is null)
            coreErrorInfo = creator.CopyConfiguratorAttributesFromAttributeDefinition(IdentityService, attributeDefinition, null, null);
        return coreErrorInfo;
    }

    #endregion Create new objects

    #region Updating assigned configurators

    /// <summary>
    /// Aktualisiert die der AttributeDefinition zugeordneten ConfiguratorAssignments (ConfiguratorAttributeDependencies)
    /// </summary>
    /// <param name="attributeDefinitionID"></param>
    /// <param name="attributeValueAssignmentInfos"></param>
    /// <returns></returns>
    public CoreErrorInfo UpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID, IEnumerable<ConfiguratorAttributeValueAssignmentInfo> attributeValueAssignmentInfos)
    {
        // The same validator check is reused by LoadAttributesWithValuesOnlyOccurenceLists, so
        // both methods reject the same definition IDs.
        if (!_serverValidator.ValidatePrerequisitesUpdateAttributeDefinitionChangesInConfigurators(attributeDefinitionID, out string errorMessage))
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        
        // The stopwatch sits in a using block, so it is disposed when the method returns, on the
        // error path as well as on success.
        using (var stopWatch = new DebugStopWatch("UpdateChangesInConfigurators"))
        {
            AttributeDefinitionToConfiguratorsUpdater updater =
                new(IdentityService, attributeDefinitionID, attributeValueAssignmentInfos, BasicLanguage);

            // Attributes and logic are flagged as changed only when the updater reports no error.
            var coreErrorInfo = updater.ExecuteUpdate();
            if (coreErrorInfo is null)
            {
                SetAttributesAndLogicChanged();
            }
            return coreErrorInfo;
        }
    }

    /// <summary>
    /// Runs the same validation as the configurator update. On failure both out maps are set to
    /// null. On success the updater only fills the two maps, so the method always returns null.
    /// Null assignment infos are passed because nothing is written.
    /// </summary>
    public CoreErrorInfo LoadAttributesWithValuesOnlyOccurenceLists(Guid attributeDefinitionID,
                                                           out Dictionary<string, List<string>> attributesWithValuesOnlyInConfigurators,
                                                           out Dictionary<string, List<string>> attributesWithValuesOnlyInAttributeDefinition)
    {
        if (!_serverValidator.ValidatePrerequisitesUpdateAttributeDefinitionChangesInConfigurators(attributeDefinitionID, out string errorMessage))
        {
            attributesWithValuesOnlyInConfigurators = null;
            attributesWithValuesOnlyInAttributeDefinition = null;
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        }

        AttributeDefinitionToConfiguratorsUpdater updater = new(IdentityService, attributeDefinitionID, null, BasicLanguage);
        updater.LoadAttributesWithValuesOnlyOccurenceLists(out attributesWithValuesOnlyInConfigurators, out attributesWithValuesOnlyInAttributeDefinition);
        return null;
    }

    /// <summary>
    /// Aktualisiert die neuen AttributNamen in allen Konfiguratoren zu der Produktattributdefinition.
    /// </summary>
    /// <param name="attributeDefinitionID"></param>
    /// <param name="attributeNameChanges"></param>
    public CoreResponse<ConfiguratorObjectUsageInfo> ChangeConfiguratorAttributeNames(Guid? attributeDefinitionID, Dictionary<string, string> attributeNameChanges)
    {
        // Without a definition ID no updater is created; the response carries only an error built
        // from the key "InvalidAttributeDefinition".
        if (attributeDefinitionID.HasValue is false)
            return new CoreResponse<ConfiguratorObjectUsageInfo> { ErrorInfo = new CoreErrorInfo(new BusinessLayerCoreException("InvalidAttributeDefinition")) };

        AttributeNamesUpdater updater = new(IdentityService, attributeDefinitionID.Value, attributeNameChanges);

        // Only a null response counts as success here and triggers the change flag; any non-null
        // response from Run is passed back to the caller unchanged.
        var response = updater.Run();

        if (response is null)
            SetAttributesAndLogicChanged();
        
        return response;
    }

    #endregion Updating assigned configurators

    #region Delete entities

    /// <summary>
    /// Löscht die AttributeGroup und alle darunter liegenden AttributeGroups und eingehängten ConfiguratorAttributes
    /// </summary>
    /// <param name="configuratorID"></param>
    /// <param name="attributeGroupID"></param>
    /// <returns></returns>
    public CoreErrorInfo DeleteConfiguratorAttributeGroup(Guid configuratorID, Guid attributeGroupID, out Dictionary<Guid, int> changedGroupSequence)
    {
        // The loaded configurator is reused when its ID matches; otherwise the ID is looked up as
        // an attribute definition. This lets the method delete groups in either kind of item.
        ConfiguratorItem configuratorItem;
        if (this.ConfiguratorItem is not null && configuratorID == this.ConfiguratorItem.ConfiguratorID)
            configuratorItem = this.ConfiguratorItem;
        else
            configuratorItem = GetAttributeDefinition(configuratorID);

        if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorAttributeGroup(configuratorItem, attributeGroupID, out string errorMessage))
        {
            changedGroupSequence = null;
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        }
      
        // must set this before deletion, because after deletion there might be not other attributes left.
        SetAttributesAndLogicChanged();

        // The creator fills the out sequence map; the validation failure path above sets it to
        // null instead.
        return AttributesCreator.DeleteConfiguratorAttributeGroup(IdentityService, configuratorItem, attributeGroupID, out changedGroupSequence);
    }

    /// <summary>
    /// Löscht alle AttributeValues des ConfiguratorAttributes mit dieser ConfiguratorAttributeID
    /// </summary>
    /// <param name="configuratorAttributeID"></param>
    public CoreErrorInfo DeleteConfiguratorAttribute(Guid configuratorAttributeID, out Dictionary<Guid, int> changedAttributeSequence)
    {
        // The searcher scans the loaded configurator, and its IsExpressionUsed method is handed to
        // the validator as a callback. This way the validator can reject deleting an attribute
        // that logic expressions still reference.
        LogicExpressionSearcher refChecker = new(ConfiguratorItem, null);
        if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorAttribute(ConfiguratorItem, configuratorAttributeID, refChecker.IsExpressionUsed, out string errorMessage))
        {
            changedAttributeSequence = null;
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        }

        // The change flag is set before the deletion runs, so it stays set even if the deletion
        // then returns an error.
        SetAttributesAndLogicChanged();

        return AttributesCreator.DeleteConfiguratorAttribute(IdentityService, ConfiguratorItem, configuratorAttributeID, out changedAttributeSequence);
    }

    /// <summary>
    /// Löscht einen einzelnen AttributeValue des ConfiguratorAttributes mit dieser ConfiguratorAttributeValueID
    /// </summary>
    /// <param name="configuratorAttributeValueID"></param>
    public CoreErrorInfo DeleteConfiguratorAttributeValue(Guid configuratorAttributeValueID, out Dictionary<Guid, int> changedAttributeValueSequence)
    {
        // Same pattern as attribute deletion, but the validator is given IsAttributeValueUsed so
        // that it checks references to the single value.
        LogicExpressionSearcher refChecker = new(ConfiguratorItem, null);
        if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorAttributeValue(ConfiguratorItem, configuratorAttributeValueID, refChecker.IsAttributeValueUsed, out string errorMessage))
        {
            changedAttributeValueSequence = null;
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));
        }

        SetAttributesAndLogicChanged();

        return AttributesCreator.DeleteConfiguratorAttributeValue(IdentityService, ConfiguratorItem, configuratorAttributeValueID, out changedAttributeValueSequence);
    }

    #endregion Delete entities

    #region Create Entities

    /// <summary>
    /// Builds the group through AttributesCreator in BasicLanguage and hands back both the entity
    /// and its CurrentDictionaryEntry, so the caller can edit the language text separately. This
    /// method calls no save.
    /// </summary>
    public ConfiguratorAttributeGroup CreateConfiguratorAttributeGroup(Guid configuratorID, Guid? parentGroupID, out ConfiguratorAttributeGroupDictionaryEntry currentGroupDictionaryEntry)
    {
        var entity = AttributesCreator.CreateConfiguratorAttributeGroup(configuratorID, parentGroupID, BasicLanguage);
        currentGroupDictionaryEntry = entity.CurrentDictionaryEntry;
        return entity;
    }

    /// <summary>
    /// Same pattern as group creation; startVersion is passed through to AttributesCreator
    /// unchanged.
    /// </summary>
    public ConfiguratorAttribute CreateConfiguratorAttribute(Guid configuratorID, string startVersion, out ConfiguratorAttributeDictionaryEntry currentAttributeDictionaryEntry)
    {
        var entity = AttributesCreator.CreateConfiguratorAttribute(configuratorID, startVersion, BasicLanguage);
        currentAttributeDictionaryEntry = entity.CurrentDictionaryEntry;
        return entity;
    }

    /// <summary>
    /// Same pattern again, keyed by the owning attribute's ID rather than by a configurator ID.
    /// </summary>
    public ConfiguratorAttributeValue CreateConfiguratorAttributeValue(Guid configuratorAttributeID, string startVersion, out ConfiguratorAttributeValueDictionaryEntry currentAttributeValueDictionaryEntry)
    {
        var entity = AttributesCreator.CreateConfiguratorAttributeValue(configuratorAttributeID, startVersion, BasicLanguage);
        currentAttributeValueDictionaryEntry = entity.CurrentDictionaryEntry;
        return entity;
    }

    #endregion Create Entities

    #region Reference Checks

    /// <summary>
    /// A thin pass-through to the maintenance repository; the repository method names are used as
    /// they stand.
    /// </summary>
    public IEnumerable<string> GetDependentConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName)
    {
        return IdentityService.Repository<IConfiguratorMaintenanceRepository>().
            GetDependendConfiguratorsWithAttributeGroup(attributeDefinitionID, groupName);
    }

    public IEnumerable<string> GetDependentConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName)
    {
        return IdentityService.Repository<IConfiguratorMaintenanceRepository>().
            GetDependendConfiguratorsWithAttribute(attributeDefinitionID, attributeName);
    }

    public IEnumerable<string> GetDependentConfiguratorsWithAttributeValues(Guid attributeDefinitionID,
                                                                                   string attributeName,
                                                                                   string attributeValue)
    {
        return IdentityService.Repository<IConfiguratorMaintenanceRepository>().
            GetDependendConfiguratorsWithAttributeValues(attributeDefinitionID,
                                                         attributeName,
                                                         attributeValue);
    }

    /// <summary>
    /// Uses default for the first repository argument and reports true as soon as any global
    /// attribute record refers to this configurator attribute ID.
    /// </summary>
    public bool IsConfiguratorAttributeUsedInConfigurations(Guid configuratorAttributeID)
    {
        var attributes = IdentityService.Repository<IGlobalAttributesRepository>().LoadByConfiguratorAttributeID(default, configuratorAttributeID);
        return attributes.Any();
    }

    #endregion Reference Checks

    #region GUI: New ConfiguratorAttribute

    /// <summary>
    /// Creates and saves a new Configurator Attribute in the Configurator's AttributeDefinition (ConfiguratorID -> ConfiguratorItem.AttributeDefinitionID)
    /// and copies the new Configurator Attribute into all Configurators that use the Configurator's AttributeDefinition
    /// </summary>
    /// <param name="configuratorAttributeCreationSettings"></param>
    /// <returns></returns>
    public CoreErrorInfo CreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings)
    {
        if (!_serverValidator.ValidatePrerequisitesCreateAndSaveConfiguratorAttribute(configuratorAttributeCreationSettings, out string errorMessage))
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));

        // Besides the item, this returns a backup-configurator resource ID that is later given to
        // the AttributesCreator doing the copy into the configurator.
        ConfiguratorItem configuratorItem = GetConfiguratorItem(configuratorAttributeCreationSettings.ConfiguratorID, out string createBackupConfiguratorResourceID);

        if (configuratorItem is null)
            return new CoreErrorInfo(new BusinessLayerException("NoConfiguratorLoaded"));

        // The new attribute is created in the configurator's assigned definition, so a
        // configurator without one cannot take it.
        if (!configuratorItem.AttributeDefinitionID.HasValue)
            return new CoreErrorInfo(new BusinessLayerException("AttributeDefinitionNotAssigned"));

        Guid attributeDefinitionID = configuratorItem.AttributeDefinitionID.Value;

        // mustCheckUsedInConfigurators is false, so the definition infos are loaded without the
        // check for use in configurators.
        var attributeDefinitionInfos = LoadAttributeDefinitionInfos(attributeDefinitionID, mustCheckUsedInConfigurators: false);

        if (attributeDefinitionInfos is null)
            return new CoreErrorInfo(new BusinessLayerException("AttributeDefinitionNotAvailable"));

        // Names must be unique within the definition's attribute list; == is an exact,
        // case-sensitive string comparison.
        if (attributeDefinitionInfos.ConfiguratorAttributes.Any(item => item.Name == configuratorAttributeCreationSettings.Name))
            return new CoreErrorInfo(new BusinessLayerException("AttributeNameAlreadyUsedInAttributeDefinition"));

        // FindInDepth searches the whole group tree by name, so the new attribute can go into a
        // nested group, not only a top-level one.
        ConfiguratorAttributeGroup configuratorAttributeGroup = attributeDefinitionInfos.ConfiguratorAttributeGroups.
            FindInDepth(item => item.Name == configuratorAttributeCreationSettings.GroupName);

        if (configuratorAttributeGroup is null)
            return new CoreErrorInfo(new BusinessLayerException("GroupInAttributeDefinitionNotFound"));

        // The attribute is created against the definition ID, not the configurator ID, because it
        // is first saved into the definition.
        ConfiguratorAttribute configuratorAttribute = AttributesCreator.CreateConfiguratorAttribute(attributeDefinitionID, null, BasicLanguage);

        configuratorAttribute.Name = configuratorAttributeCreationSettings.Name;
        configuratorAttribute.AttributeType = Extensions.Left(configuratorAttributeCreationSettings.AttributeType, 1);
        configuratorAttribute.Unit = configuratorAttributeCreationSettings.Unit;

        // The sequential number is computed from the definition's attributes within the target
        // group, so the new attribute goes after the group's existing ones.
        configuratorAttribute.SequentialNumber =
            ConfiguratorHelper.GetNextAttributeSequentialNumber(attributeDefinitionInfos.ConfiguratorAttributes, configuratorAttributeGroup.AttributeGroupID);

        configuratorAttribute.AttributeGroupID = configuratorAttributeGroup.AttributeGroupID;
        configuratorAttribute.Description = configuratorAttributeCreationSettings.Description;
        // The attribute's dictionary starts out holding just its current entry in BasicLanguage.
        configuratorAttribute.Dictionary = new() { configuratorAttribute.CurrentDictionaryEntry };
        // Starting with an empty list means a non-string attribute is saved with no values.
        configuratorAttribute.ConfiguratorAttributeValues = new();

        // Values are read from the settings text only for string attributes; any values text for
        // other attribute types is ignored.
        if (configuratorAttribute.IsStringAttribute)
        {
            var stringSeparators = new[] { System.Environment.NewLine };
            // The text is split on Environment.NewLine with StringSplitOptions.None, so blank
            // lines survive the split and are filtered out below.
            string[] attributeValues = configuratorAttributeCreationSettings.AttributeValues.Split(stringSeparators, StringSplitOptions.None);

            // count advances only for accepted values, so numbering stays unbroken from 1. For
            // example, lines "A", "", " B ", "A" become A=1 and B=2, with the blank line and the
            // second A skipped.
            int count = 1;

            foreach (string rawAttributeValue in attributeValues)
            {
                string newAttributeValue = rawAttributeValue?.Trim();
                // Values are trimmed before the empty and duplicate checks, so " B " and "B" count
                // as the same value.
                if (!string.IsNullOrEmpty(newAttributeValue) && configuratorAttribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue == newAttributeValue) is false)
                {
                    ConfiguratorAttributeValue configuratorAttributeValue = AttributesCreator.CreateConfiguratorAttributeValue(configuratorAttribute.ConfiguratorAttributeID, null, BasicLanguage);

                    configuratorAttributeValue.AttributeValue = newAttributeValue;
                    // The value text also serves as its description.
                    configuratorAttributeValue.Description = newAttributeValue;
                    configuratorAttributeValue.Dictionary = new() { configuratorAttributeValue.CurrentDictionaryEntry };

                    configuratorAttributeValue.SequentialNumber = count;
                    count++;

                    configuratorAttribute.ConfiguratorAttributeValues.Add(configuratorAttributeValue);
                }
            }

            // Only string attributes get an entry in the values map, so the flattening in
            // SaveConfiguratorAttributeDefinitionInfos picks up their values.
            attributeDefinitionInfos.AllConfiguratorAttributeValues.Add(configuratorAttribute.ConfiguratorAttributeID, configuratorAttribute.ConfiguratorAttributeValues);
        }

        attributeDefinitionInfos.ConfiguratorAttributes.Add(configuratorAttribute);
        // The attribute and its dictionary entry are added to the infos so that the shared save
        // below writes them together with the existing definition content.
        attributeDefinitionInfos.AllConfiguratorAttributeDictionaries.Add(configuratorAttribute.ConfiguratorAttributeID, configuratorAttribute.CurrentDictionaryEntry);

        // On success this save also clears the cached AttributeDefinition.
        CoreErrorInfo coreErrorInfo = SaveConfiguratorAttributeDefinitionInfos(attributeDefinitionInfos);

        if (coreErrorInfo is null)
        {
            // The copy needs the group's ID as it exists in the configurator, so the
            // configurator's own group tree is searched by the same group name.
            configuratorAttributeGroup = configuratorItem.ConfiguratorAttributeGroups.
               FindInDepth(item => item.Name == configuratorAttributeCreationSettings.GroupName);

            // This return comes after the definition save, which stays in effect, and before
            // SetAttributesAndLogicChanged is reached.
            if (configuratorAttributeGroup is null)
                return new CoreErrorInfo(new BusinessLayerException("GroupInConfiguratorNotFound"));

            // A temporary item stands in for the definition as the copy source; it has only the
            // definition's ID and the updated groups and attributes.
            ConfiguratorItem recreator = new()
            {
                ConfiguratorID = attributeDefinitionID,
                ConfiguratorAttributeGroups = attributeDefinitionInfos.ConfiguratorAttributeGroups,
                ConfiguratorAttributes = attributeDefinitionInfos.ConfiguratorAttributes,
            };

            AttributesCreator creator = new(configuratorItem, createBackupConfiguratorResourceID);

            // Only the new attribute's ID is listed, so none of the other definition attributes
            // are copied again.
            List<Guid> configuratorAttributeIDs = new() { configuratorAttribute.ConfiguratorAttributeID };

            // The copy's result replaces the save's null, so a copy error reaches the caller.
            coreErrorInfo = creator.CopyConfiguratorAttributesFromAttributeDefinition(IdentityService, recreator, configuratorAttributeIDs, configuratorAttributeGroup.AttributeGroupID);
        }

        // The change flag is set here whether the save or the copy failed or succeeded.
        SetAttributesAndLogicChanged();

        return coreErrorInfo;
    }

    #endregion

    #region Formulas

    public IEnumerable<ConfiguratorFormula> GetFormulasOfActiveConfigurator()
    {
        // Returns the loaded configurator's formula collection itself, so
        // DeleteConfiguratorFormula's removals show up in what callers already hold.
        return this.ConfiguratorItem.ConfiguratorFormulas;
    }

    public CoreErrorInfo DeleteConfiguratorFormula(Guid formulaID)
    {
        LogicExpressionSearcher refChecker = new(ConfiguratorItem, null);
        // The validator gets IsExpressionUsedByLogic so it can reject deleting a formula that
        // logic still uses.
        if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorFormula(ConfiguratorItem, formulaID, refChecker.IsExpressionUsedByLogic, out string errorMessage))
            return new CoreErrorInfo(new BusinessLayerException(errorMessage));

        // An unknown formula ID passes through to the return with coreErrorInfo still null, so it
        // is reported as success.
        ConfiguratorFormula formulaToDelete = this.ConfiguratorItem.ConfiguratorFormulas.FirstOrDefault(item => item.FormulaID == formulaID);
        CoreErrorInfo coreErrorInfo = null;

        if (formulaToDelete != null)
        {
            // The formula is marked deleted and saved through the formulas repository. It is
            // removed from the in-memory list only after that save succeeds, so a failed save
            // leaves it in the collection.
            formulaToDelete.MarkAsDeleted();
            coreErrorInfo = IdentityService.Repository<IConfiguratorFormulasRepository>().Save(formulaToDelete);
            if (coreErrorInfo == null)
                ConfiguratorItem.ConfiguratorFormulas.Remove(formulaToDelete);
        }

        return coreErrorInfo;
    }

    #endregion Formulas
}
