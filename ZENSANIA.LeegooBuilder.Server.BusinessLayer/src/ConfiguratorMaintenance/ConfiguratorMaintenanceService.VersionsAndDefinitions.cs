/*
 * Maintains a configurator's construction kit flags, versions, definitions and attribute
 * definitions for the service's currently loaded ConfiguratorItem. Most public operations first
 * run a _serverValidator prerequisite check and turn a failed check into a CoreErrorInfo carrying
 * the returned resource key. Otherwise they delegate to ConfiguratorDefinitionBuilder or to a
 * repository obtained from IdentityService, and callers treat a null CoreErrorInfo as success.
 * State shared across calls lives in ConfiguratorItem, ActiveConfiguratorVersionItem and
 * AttributeDefinition; the value lookup reuses AttributeDefinition when the requested ID matches.
 * Changes to attributes, logic or the construction kit call SetAttributesAndLogicChanged before
 * persisting or copying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
  public partial class ConfiguratorMaintenanceService : ServiceBase, IConfiguratorMaintenanceService
  {
    /// <summary>
    /// Builds a ConstructionKitItemInfo subtree that mirrors a ConstructionKitItem subtree, depth
    /// first, adding each parent before its children. The tree argument is read only when
    /// parentConstructionKitItemInfo is null, to attach the top item under the root.
    /// hashtableDistinctRuleHeaders maps a MasterStructureItemID to a RuleHeader.
    /// </summary>
    private void AddConstructionKitItemInfo(TreeStructureItem<ConstructionKitItem> constructionKitTreeItemSource, TreeStructureItem<ConstructionKitItemInfo> parentConstructionKitItemInfo, TreeStructure<ConstructionKitItemInfo> tree, Hashtable hashtableDistinctRuleHeaders)
    {
      ConstructionKitItemInfo constructionKitItemInfo = new ConstructionKitItemInfo();
      constructionKitItemInfo.AssignFromConstructionKitItem(constructionKitTreeItemSource.Value);
      {
        // A missing key yields null from the Hashtable indexer, so the pattern match fails and
        // HasRules keeps its default. When a header is found, ActiveConfiguratorVersionItem must
        // be set, because its Version is checked against the header's ValidFrom and ValidTo.
        object value = hashtableDistinctRuleHeaders[constructionKitItemInfo.MasterStructureItemID];
        if (value is RuleHeader ruleHeader) { constructionKitItemInfo.HasRules = ConfiguratorHelper.MatchToLimits(ruleHeader.ValidFrom, ruleHeader.ValidTo, ActiveConfiguratorVersionItem.Version); }
      }
      // The null-conditional covers items without an Element. Only a present ScriptID triggers a
      // script load, and the name is copied only when the script is found.
      if (constructionKitTreeItemSource.Value.Element?.ScriptID != null)
      {
        CustomScriptDto customScript = ScriptingService.LoadScript(constructionKitTreeItemSource.Value.Element.ScriptID.Value, false);
        if (customScript != null) { constructionKitItemInfo.ElementScriptName = customScript.Name; }
      }
      TreeStructureItem<ConstructionKitItemInfo> newParentItem;
      // Children.Add returns the new tree node, which becomes the parent for this item's children
      // below.
      if (parentConstructionKitItemInfo == null) { newParentItem = tree.Root.RootTreeItem.Children.Add(constructionKitItemInfo); }
      else { newParentItem = parentConstructionKitItemInfo.Children.Add(constructionKitItemInfo); }

      foreach (TreeStructureItem<ConstructionKitItem> childConstructionKitTreeItemSource in constructionKitTreeItemSource.Children)
      {
        // Recursive calls pass null for tree because they always supply a non-null parent, so the
        // root branch above is never taken for them.
        AddConstructionKitItemInfo(childConstructionKitTreeItemSource, newParentItem, null, hashtableDistinctRuleHeaders);
      }

    }

    /// <summary>
    /// Copies IsAlwaysSelected and MustBeConfirmed from each info onto the construction kit item
    /// with the same MasterStructureItemID, storing true as 1 and false as 0; the match is found by
    /// a depth search of the loaded kit. Infos with no match are skipped. The whole kit is saved
    /// afterwards, even when items is empty or nothing matched.
    /// </summary>
    public CoreErrorInfo SaveConstructionKitItemInfos(IEnumerable<ConstructionKitItemInfo> items)
    {
      foreach (ConstructionKitItemInfo constructionKitItemInfo in items)
      {
        Guid searchID = constructionKitItemInfo.MasterStructureItemID;
        ConstructionKitItem relatedConstructionKitElement = ConfiguratorItem.ConstructionKitHeader.ConstructionKit.FindInDepth(item => item.MasterStructureItemID == searchID);
        if (relatedConstructionKitElement != null)
        {
          relatedConstructionKitElement.IsAlwaysSelected = constructionKitItemInfo.IsAlwaysSelected ? 1 : 0;
          relatedConstructionKitElement.MustBeConfirmed = constructionKitItemInfo.MustBeConfirmed ? 1 : 0;
        }
      }
      SetAttributesAndLogicChanged();
      return IdentityService.Repository<IConstructionKitRepository>().Save(ConfiguratorItem.ConstructionKitHeader.ConstructionKit);
    }

    public CoreErrorInfo SaveConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem)
    {
      // Only new objects get a fresh ID; existing versions keep theirs.
      if (configuratorVersionItem.State() == ObjectState.New) { configuratorVersionItem.ConfiguratorVersionID = GetNewGuid(); }
      return IdentityService.Repository<IConfiguratorVersionsRepository>().Save(configuratorVersionItem);
    }

    /// <summary>
    /// On validation failure the out parameter is null and the error carries the validator's
    /// resource key. After a successful build, the new version becomes the active one, which also
    /// loads its GUI definitions when the configurator has a GUI configurator.
    /// </summary>
    public CoreErrorInfo CreateConfiguratorVersionItem(ConfiguratorVersionItemSettings configuratorVersionItemSettings, out ConfiguratorVersionItem configuratorVersionItem)
    {
      if (!_serverValidator.ValidatePrerequisitesCreateConfiguratorVersion(ConfiguratorItem, configuratorVersionItemSettings, out string errorMessageResourceKey))
      {
        configuratorVersionItem = null;
        return new CoreErrorInfo(new BusinessLayerException(errorMessageResourceKey));
      }
      CoreErrorInfo coreErrorInfo = ConfiguratorDefinitionBuilder.CreateConfiguratorVersionItem(IdentityService, ConfiguratorItem, configuratorVersionItemSettings, out configuratorVersionItem);
      if (coreErrorInfo == null) { ChangeActiveConfiguratorVersion(configuratorVersionItem.ConfiguratorVersionID); }
      return coreErrorInfo;
    }

    public void ChangeActiveConfiguratorVersion(Guid activeConfiguratorVersionID)
    {
      // Reselecting the version that is already active returns early, so its GUI definitions are
      // not reloaded.
      if (ActiveConfiguratorVersionItem != null && ActiveConfiguratorVersionItem.ConfiguratorVersionID == activeConfiguratorVersionID) { return; }
      // The previous active version is replaced even when no version matches, so an unknown ID
      // leaves ActiveConfiguratorVersionItem null.
      ActiveConfiguratorVersionItem = ConfiguratorItem.ConfiguratorVersions.FirstOrDefault(versionItem => versionItem.ConfiguratorVersionID == activeConfiguratorVersionID);
      if (ActiveConfiguratorVersionItem == null) { return; }
      // Gives the version a back reference to the configurator that owns it.
      ActiveConfiguratorVersionItem.ConfiguratorItem = ConfiguratorItem;
      if (ConfiguratorItem.HasGUIConfigurator) { ActiveConfiguratorVersionItem.GuiDefinitions = LoadGUIDefinitions(ActiveConfiguratorVersionItem.ConfiguratorVersionID); }
    }

    /// <summary>
    /// The validator check runs first. A version referenced by any proposal is then refused with
    /// the "VersionIsUsedInConfigurations" resource key. Only when both checks pass is deletion
    /// delegated to the builder.
    /// </summary>
    public CoreErrorInfo DeleteConfiguratorVersion(Guid configuratorVersionID)
    {
      if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorVersion(ConfiguratorItem, configuratorVersionID, out string errorMessageResourceKey))
      {
        return new CoreErrorInfo(new BusinessLayerException(errorMessageResourceKey));
      }
      if (LoadProposalIDsContainingConfiguratorVersion(configuratorVersionID).Any())
      {
        return new CoreErrorInfo(new BusinessLayerException("VersionIsUsedInConfigurations"));
      }
      return ConfiguratorDefinitionBuilder.DeleteConfiguratorVersion(IdentityService, configuratorVersionID, ConfiguratorItem);
    }

    public CoreErrorInfo SaveConfiguratorDefinition(ConfiguratorItem configuratorDefinition)
    {

      // New definitions get a fresh ConfiguratorID. SetAttributesAndLogicChanged runs before the
      // save for both new and existing definitions.
      if (configuratorDefinition.State() == ObjectState.New) { configuratorDefinition.ConfiguratorID = GetNewGuid(); }
      SetAttributesAndLogicChanged();
      return IdentityService.Repository<IConfiguratorRepository>().Save(configuratorDefinition);
    }

    /// <summary>
    /// Creates a definition from scratch by passing false for isCopyOfExistingDefinition, so the
    /// validator does not treat the input as a copy.
    /// </summary>
    public CoreErrorInfo CreateConfiguratorDefinition(ConfiguratorItem configuratorItemInput, out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem)
    {
      return CreateConfiguratorDefinition(configuratorItemInput, false, out newConfiguratorItem, out newConfiguratorVersionItem);
    }

    private CoreErrorInfo CreateConfiguratorDefinition(ConfiguratorItem configuratorItemInput, bool isCopyOfExistingDefinition, out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem)
    {
      if (!_serverValidator.ValidatePrerequisitesCreateConfiguratorDefinition(configuratorItemInput, isCopyOfExistingDefinition, out string errorMessageResourceKey))
      {
        newConfiguratorItem = null;
        newConfiguratorVersionItem = null;
        return new CoreErrorInfo(new BusinessLayerException(errorMessageResourceKey));
      }
      CoreErrorInfo coreErrorInfo = ConfiguratorDefinitionBuilder.CreateConfiguratorDefinition(IdentityService, configuratorItemInput, out newConfiguratorItem, out newConfiguratorVersionItem);
      if (coreErrorInfo == null)
      {
        // After a successful create, the new item is completed with its root element, construction
        // kit header and attribute definition. The loaded map covers all configurators and is
        // keyed by ConfiguratorID; if the new ID is absent, RootElement is left as the builder set
        // it.
        IDictionary<Guid, Guid> configuratorRootInternalElements = IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadRootInternalElementIDsForConfigurators();
        if (configuratorRootInternalElements.TryGetValue(newConfiguratorItem.ConfiguratorID, out Guid rootInternalElementID)) { newConfiguratorItem.RootElement = IdentityService.Repository<IElementsRepository>().LoadByInternalElementID(rootInternalElementID); }
        ConfiguratorDefinitionBuilder.LoadAndAssignConstructionKitHeaderToConfiguratorItem(IdentityService, newConfiguratorItem);
        ConfiguratorDefinitionBuilder.AssignAttributeDefinitionToConfiguratorItem(IdentityService, newConfiguratorItem, null);
      }
      return coreErrorInfo;
    }

    public CoreErrorInfo DeleteConfiguratorDefinition(Guid configuratorID)
    {
      ConfiguratorItem configuratorItem;
      // Reuses the already loaded ConfiguratorItem when it is the one being deleted, so it is not
      // loaded a second time. Any other ID is loaded from the repository and handed to the
      // validator as returned.
      if (ConfiguratorItem != null && ConfiguratorItem.ConfiguratorID == configuratorID) { configuratorItem = ConfiguratorItem; }
      else { configuratorItem = IdentityService.Repository<IConfiguratorRepository>().LoadByPrimaryKey(configuratorID); }
      if (!_serverValidator.ValidatePrerequisitesDeleteConfiguratorDefinition(configuratorItem, out string errorMessageResourceKey))
      {
        return new CoreErrorInfo(new BusinessLayerException(errorMessageResourceKey));
      }
      return ConfiguratorDefinitionBuilder.DeleteConfiguratorDefinition(IdentityService, configuratorItem);
    }

    public IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID)
    {
      IConfiguratorMaintenanceRepository configuratorMaintenanceRepository = IdentityService.Repository<IConfiguratorMaintenanceRepository>();
      return configuratorMaintenanceRepository.LoadProposalIDsContainingConfigurator(configuratorID);
    }

    /// <summary>
    /// DeleteConfiguratorVersion uses this to refuse deleting a version that any proposal still
    /// references.
    /// </summary>
    public IEnumerable<Guid> LoadProposalIDsContainingConfiguratorVersion(Guid configuratorVersionID)
    {
      IConfiguratorMaintenanceRepository configuratorMaintenanceRepository = IdentityService.Repository<IConfiguratorMaintenanceRepository>();
      return configuratorMaintenanceRepository.LoadProposalIDsContainingConfiguratorVersion(configuratorVersionID);
    }

    /// <summary>
    /// Builds a detached ConfiguratorItem that holds only the attribute groups and attributes of
    /// the given ID, with groups linked and basic-language dictionary entries set. The using block
    /// times the load through DebugStopWatch.
    /// </summary>
    private ConfiguratorItem LoadAttributeDefinition(Guid configuratorID)
    {
      using (new DebugStopWatch("LoadAttributeDefinition"))
      {
        ConfiguratorItem attributeDefinition = new ConfiguratorItem
        {
          ConfiguratorID = configuratorID,
          ConfiguratorAttributeGroups = IdentityService.Repository<IConfiguratorAttributeGroupsRepository>().Load(configuratorID),
          ConfiguratorAttributes = LoadAttributes(configuratorID)
        };
        for (int i = 0; i < attributeDefinition.ConfiguratorAttributes.Count; i++)
        {
          ConfiguratorAttribute configuratorAttribute = attributeDefinition.ConfiguratorAttributes[i];
          // Links each attribute to its group by AttributeGroupID, searching nested groups too; an
          // attribute whose group ID matches no group gets null.
          configuratorAttribute.ConfiguratorAttributeGroup = attributeDefinition.ConfiguratorAttributeGroups.FindInDepth(item => item.AttributeGroupID == configuratorAttribute.AttributeGroupID);
          SetCurrentDictionaryEntry(configuratorAttribute, BasicLanguage);
        }

        //新增AttributeGroupDictionary中含有语言内容被删掉的属性群组时需要重建语言内容
        foreach (var attGroup in attributeDefinition.ConfiguratorAttributeGroups.InDepth)
        {
          // A group lacking a BasicLanguage entry gets one created and added to its Dictionary, so
          // every group leaves this loop with a non-null CurrentDictionaryEntry.
          attGroup.CurrentDictionaryEntry = attGroup.Dictionary.FirstOrDefault(item => item.Language == BasicLanguage);
          if (attGroup.CurrentDictionaryEntry == null)
          {
            attGroup.CurrentDictionaryEntry = AttributesCreator.CreateConfiguratorAttributeGroupDictionaryEntry(attGroup, BasicLanguage);
            attGroup.Dictionary.Add(attGroup.CurrentDictionaryEntry);
          }
        }

        return attributeDefinition;
      }
    }

    public ConfiguratorItemInfos LoadAttributeDefinitionInfos(Guid configuratorID, bool mustCheckUsedInConfigurators = false)
    {
      // Replaces the cached AttributeDefinition, which
      // LoadConfiguratorAttributeValuesFromAttributeDefinition later reuses for the same ID.
      AttributeDefinition = LoadAttributeDefinition(configuratorID);
      if (mustCheckUsedInConfigurators)
      {
        foreach (ConfiguratorAttributeGroup configuratorAttributeGroup in AttributeDefinition.ConfiguratorAttributeGroups.InDepth)
        {
          // A group counts as used when at least one dependent configurator is found for its name.
          // This makes one lookup per group, nested groups included.
          IEnumerable <string> dependentConfigurators = GetDependentConfiguratorsWithAttributeGroup(configuratorID, configuratorAttributeGroup.Name);
          configuratorAttributeGroup.IsUsedInConfigurators = dependentConfigurators.Any();
        }

        // The repository returns the IDs of attributes that exist only in the attribute
        // definition. Those attributes are marked unused and every other attribute is marked used.
        // Example: for the list {A} and attributes A and B, A gets false and B gets true.
        List<Guid> configuratorAttributeIDs = IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadConfiguratorAttributeIDsOnlyExistingInAttributeDefinition(configuratorID);

        foreach (ConfiguratorAttribute configuratorAttribute in AttributeDefinition.ConfiguratorAttributes)
        {
          configuratorAttribute.IsUsedInConfigurators = !configuratorAttributeIDs.Contains(configuratorAttribute.ConfiguratorAttributeID);
        }
      }
      return ConfiguratorHelper.GetConfiguratorItemInfos(AttributeDefinition, false);
    }

    /// <summary>
    /// Sets the BasicLanguage dictionary entry as current for an attribute and each of its values.
    /// A missing attribute entry is created but only assigned as current, not added to Dictionary,
    /// unlike the group handling above. A value without an entry keeps a null
    /// CurrentDictionaryEntry.
    /// </summary>
    private static void SetCurrentDictionaryEntry( ConfiguratorAttribute configuratorAttribute, string basicLanguage)
    {
      // ReSharper disable once PossibleNullReferenceException
      configuratorAttribute.CurrentDictionaryEntry = configuratorAttribute.Dictionary.FirstOrDefault(item => item.Language == basicLanguage);
      if (configuratorAttribute.CurrentDictionaryEntry == null) { configuratorAttribute.CurrentDictionaryEntry = AttributesCreator.CreateConfiguratorAttributeDictionaryEntry(configuratorAttribute, basicLanguage); }

      foreach (ConfiguratorAttributeValue configuratorAttributeValue in configuratorAttribute.ConfiguratorAttributeValues)
      {
        configuratorAttributeValue.CurrentDictionaryEntry = configuratorAttributeValue.Dictionary.FirstOrDefault(item => item.Language == basicLanguage);
      }
    }

    /// <summary>
    /// Loads the source attribute definition and the target configurator, then delegates the copy
    /// to an AttributesCreator built with the target and the language returned by
    /// GetConfiguratorItem.
    /// </summary>
    public CoreErrorInfo CopyConfiguratorAttributesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeIDsToCopy, Guid? targetConfiguratorAttributeGroupID)
    {
      ConfiguratorItem source = GetAttributeDefinition(sourceAttributeDefinitionID);

      ConfiguratorItem target = GetConfiguratorItem(targetConfiguratorID, out string initialLanguage);
      // A target that is not yet linked to an attribute definition is linked to the source; an
      // existing link is kept even when it names a different definition.
      if (target != null) { if (target.AttributeDefinitionID == null) { target.AttributeDefinitionID = sourceAttributeDefinitionID; } }
      AttributesCreator attributesCreator = new AttributesCreator(target, initialLanguage);
      // The change flag is set before copying, so it is set even when the copy returns an error.
      SetAttributesAndLogicChanged();
      return attributesCreator.CopyConfiguratorAttributesFromAttributeDefinition(IdentityService, source, configuratorAttributeIDsToCopy, targetConfiguratorAttributeGroupID);
    }

    public IEnumerable<ConfiguratorAttributeValue> LoadConfiguratorAttributeValuesFromAttributeDefinition(Guid attributeDefinitionID, string attributeName)
    {
      // ReSharper disable once InvertIf
      if (AttributeDefinition == null || AttributeDefinition.ConfiguratorID != attributeDefinitionID)
      {
        AttributeDefinition = new ConfiguratorItem { ConfiguratorID = attributeDefinitionID };
        AttributeDefinition.ConfiguratorAttributes = LoadAttributes(attributeDefinitionID);
        foreach (ConfiguratorAttribute configuratorAttribute in AttributeDefinition.ConfiguratorAttributes)
        {
          SetCurrentDictionaryEntry(configuratorAttribute, BasicLanguage);
        }
      }
      // The first attribute whose name is exactly equal wins. An unknown name returns null rather
      // than an empty sequence.
      return AttributeDefinition.ConfiguratorAttributes.FirstOrDefault(item => item.Name == attributeName)?.ConfiguratorAttributeValues;
    }

    public CoreErrorInfo CopyAttributeValuesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, string attributeName, IEnumerable<Guid> configuratorAttributeValueIDsToCopy)
    {
      ConfiguratorItem target = GetConfiguratorItem(targetConfiguratorID, out string lastLanguage);
      // targetAttribute is null when the target is missing or has no attribute of that name, and
      // it is passed on as is.
      ConfiguratorAttribute targetAttribute = target?.ConfiguratorAttributes?.FirstOrDefault(item => item.Name == attributeName);
      ConfiguratorItem source = GetAttributeDefinition(sourceAttributeDefinitionID);
      ConfiguratorAttribute sourceAttribute = source?.ConfiguratorAttributes?.FirstOrDefault(item => item.Name == attributeName);
      // When the source definition lacks the attribute, it is loaded directly by name with its
      // values and dictionaries in BasicLanguage.
      if (sourceAttribute == null)
      {
        sourceAttribute = LoadAttributeByNameWithValuesAndDictionaries(sourceAttributeDefinitionID, attributeName, BasicLanguage);
      }
      AttributesCreator attributesCreator = new AttributesCreator(target, lastLanguage);
      SetAttributesAndLogicChanged();
      return attributesCreator.CopyAttributeValuesFromAttributeDefinition(IdentityService, sourceAttribute, targetAttribute, configuratorAttributeValueIDsToCopy);
    }

  }
}
