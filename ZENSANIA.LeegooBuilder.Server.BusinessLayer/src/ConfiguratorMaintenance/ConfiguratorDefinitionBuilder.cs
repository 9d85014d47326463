/*
 * Creates, deletes and copies configurator definitions and their versions, saving each change
 * through repositories obtained from the identity service. Every operation returns a
 * CoreErrorInfo, where null means success, and multi-step methods mostly skip later saves once one
 * returns an error. The copy path in InitConfiguratorDefinitionCopy runs in a fixed order: header
 * fields, then attribute groups and attributes, then GUI definitions, attribute rules,
 * construction kit, element rules, formulas and lookups, and finally the root element's version
 * link. New IDs come from the core utilities repository, one at a time through GetNewGuid or in a
 * batch through GetNewGuids. Several copy steps reuse loaded source objects, giving them new IDs
 * and marking them as added.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance {
  using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
  using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
  using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
  using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  internal static class ConfiguratorDefinitionBuilder {
    /// <summary>
    /// Loads all GUI definitions of the source version and re-keys each one into the target
    /// version. Parent links are remapped through an old-to-new ID map, and the definitions are
    /// saved before their dictionary entries.
    /// </summary>
    internal static CoreErrorInfo CopyGUIDefinitions(IIdentityService identityService, Guid? sourceConfiguratorVersionID, Guid targetConfiguratorVersionID) {
      CoreErrorInfo coreErrorInfo;

      // Having no source version means there is nothing to copy, and this counts as success.
      if (!sourceConfiguratorVersionID.HasValue) {
        return null;
      }

      var guiDefinitions = identityService.Repository<IGUIDefinitionsRepository>().LoadGUIDefinitions(sourceConfiguratorVersionID.Value);
      List<GuidefsDictionaryEntry> guidefDictionaryItemList = new List<GuidefsDictionaryEntry>();

      Dictionary<Guid, Guid> guiDefOldAndNewGuids = new Dictionary<Guid, Guid>();
      // IDs are fetched in one batch of guiDefinitions.Count entries, and allNewGuids[i] pairs
      // with the i-th entry of the in-depth list. The list therefore must not be longer than
      // Count.
      var allNewGuids = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuids(guiDefinitions.Count);
      var guiDefinitionList = guiDefinitions.InDepth.ToList();
      // The map is filled completely before any ID is rewritten, so a child listed before its
      // parent still finds the parent's new ID. For example, if A maps to N1 and B (parent A) maps
      // to N2, B's parent becomes N1. A duplicate source ID makes Add throw.
      for (int i = 0; i < guiDefinitionList.Count; i++) {
        guiDefOldAndNewGuids.Add(guiDefinitionList[i].ConfiguratorGUIDefinitionID, allNewGuids[i]);
      }

      for (int i = 0; i < guiDefinitionList.Count; i++) {
        var x = guiDefinitionList[i];
        x.MarkAsAdded();

        x.ConfiguratorGUIDefinitionID = allNewGuids[i];
        if (x.ParentGUIDefinitionID.HasValue) {
          // Looks up the parent by its old ID. A parent outside the loaded set has no map entry.
          x.ParentGUIDefinitionID = guiDefOldAndNewGuids[x.ParentGUIDefinitionID.Value];
        }
        x.ConfiguratorVersionID = targetConfiguratorVersionID;
        // Audit fields are cleared so the copy does not carry the source's creator, modifier or
        // dates.
        x.Creator = null;
        x.CreateDate = null;
        x.Modifier = null;
        x.ModifyDate = null;

        // Each dictionary entry gets its own fresh ID and points at its definition's new ID. The
        // entries are collected so they can be saved in one call after the definitions.
        foreach (var item in x.Dictionary) {
          item.MarkAsAdded();
          item.ConfiguratorGUIDefinitionDictionaryID = GetNewGuid();
          item.ConfiguratorGUIDefinitionID = allNewGuids[i];
          item.Creator = null;
          item.CreateDate = null;
          item.Modifier = null;
          item.ModifyDate = null;
          guidefDictionaryItemList.Add(item);
        }
      }

      // Dictionary entries reference the new definition IDs, so they are saved only after the
      // definitions were saved without error.
      coreErrorInfo = identityService.Repository<IGUIDefinitionsRepository>().Save(guiDefinitions);
      if (coreErrorInfo == null) {
        coreErrorInfo = identityService.Repository<IGuidefsDictionaryRepository>().Save(guidefDictionaryItemList);
      }
      return coreErrorInfo;
    }

    /// <summary>
    /// The ID comes from DataRepository directly, not from the identity service's repositories.
    /// </summary>
    internal static Guid GetNewGuid() {
      return DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuid();
    }

    /// <summary>
    /// Builds a new version with a fresh ID from the settings and saves it. It then copies GUI
    /// definitions from ConfiguratorVersionIDforGUICopy, if that is set. The version joins the
    /// item's in-memory list only when both steps succeed, although the out parameter is assigned
    /// in every case.
    /// </summary>
    internal static CoreErrorInfo CreateConfiguratorVersionItem(IIdentityService identityService, ConfiguratorItem configuratorItem, ConfiguratorVersionItemSettings configuratorVersionItemSettings, out ConfiguratorVersionItem configuratorVersionItem) {
      configuratorVersionItem = new ConfiguratorVersionItem() {
        ConfiguratorVersionID = GetNewGuid(),
        ConfiguratorReleaseStatus = configuratorVersionItemSettings.ReleaseStatus,
        ConfiguratorID = configuratorItem.ConfiguratorID,
        Remark = configuratorVersionItemSettings.Remark,
        Version = configuratorVersionItemSettings.Version
      };

      CoreErrorInfo coreErrorInfo = identityService.Repository<IConfiguratorVersionsRepository>().Save(configuratorVersionItem);
      if (coreErrorInfo == null) {
        coreErrorInfo = CopyGUIDefinitions(identityService, configuratorVersionItemSettings.ConfiguratorVersionIDforGUICopy, configuratorVersionItem.ConfiguratorVersionID);
      }

      if (coreErrorInfo == null) {
        configuratorItem.ConfiguratorVersions.Add(configuratorVersionItem);
      }

      return coreErrorInfo;
    }

    /// <summary>
    /// Finds the version by ID in the item's in-memory list. If no version matches, nothing is
    /// saved and null is returned.
    /// </summary>
    internal static CoreErrorInfo DeleteConfiguratorVersion(IIdentityService identityService, Guid configuratorVersionID, ConfiguratorItem configuratorItem) {
      CoreErrorInfo coreErrorInfo = null;
      var configuratorVersionItemToDelete = configuratorItem.ConfiguratorVersions.FirstOrDefault(item => item.ConfiguratorVersionID == configuratorVersionID);
      if (configuratorVersionItemToDelete != null) {
        configuratorVersionItemToDelete.MarkAsDeleted();
        coreErrorInfo = identityService.Repository<IConfiguratorVersionsRepository>().Save(configuratorVersionItemToDelete);
        // The version leaves the in-memory list whatever the save returned.
        configuratorItem.ConfiguratorVersions.Remove(configuratorVersionItemToDelete);
      }
      return coreErrorInfo;
    }

    /// <summary>
    /// The input object itself becomes the new configurator, so the caller's instance is changed
    /// and returned. After a successful save, a first version "01.00" with status Released_100 is
    /// created. The out version stays null if the configurator save fails.
    /// </summary>
    internal static CoreErrorInfo CreateConfiguratorDefinition(IIdentityService identityService, ConfiguratorItem configuratorItemInput, out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem) {
      newConfiguratorItem = configuratorItemInput;

      newConfiguratorItem.MarkAsAdded();
      newConfiguratorItem.ConfiguratorID = GetNewGuid();

      newConfiguratorItem.IsAttributeDefinition = 0;
      CoreErrorInfo coreErrorInfo = identityService.Repository<IConfiguratorRepository>().Save(newConfiguratorItem);

      newConfiguratorVersionItem = null;
      if (coreErrorInfo == null) {
        newConfiguratorVersionItem = new ConfiguratorVersionItem {
          ConfiguratorVersionID = GetNewGuid(),
          ConfiguratorID = newConfiguratorItem.ConfiguratorID,
          ConfiguratorReleaseStatus = ConfiguratorReleaseStatus.Released_100,
          Version = "01.00",
          ConfiguratorItem = newConfiguratorItem
        };
        // The version list is replaced by one holding only the new version, and this happens
        // before that version is saved.
        newConfiguratorItem.ConfiguratorVersions = new ConfiguratorVersions { newConfiguratorVersionItem };
        coreErrorInfo = identityService.Repository<IConfiguratorVersionsRepository>().Save(newConfiguratorVersionItem);
      }

      return coreErrorInfo;
    }

    /// <summary>
    /// Proposal assignments for this configurator are cleared first, and that call's result is not
    /// checked. The configurator is then marked deleted and saved.
    /// </summary>
    internal static CoreErrorInfo DeleteConfiguratorDefinition(IIdentityService identityService, ConfiguratorItem configuratorItem) {
      identityService.Repository<IConfiguratorMaintenanceRepository>().ClearConfiguratorAssignmentsInProposals(configuratorItem.ConfiguratorID);

      configuratorItem.MarkAsDeleted();
      return identityService.Repository<IConfiguratorRepository>().Save(configuratorItem);
    }

    /// <summary>
    /// Follows the construction kit root's first child to its internal element and stamps that
    /// element with this version's ID. A missing internal ID or a missing element returns null
    /// without saving.
    /// </summary>
    internal static CoreErrorInfo SetConfiguratorVersionAsStandard(IIdentityService identityService, ConfiguratorVersionItem configuratorVersionItem) {

      if (configuratorVersionItem.ConfiguratorItem.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem.Children[0].Value.InternalElementID == null) {
        return null;
      }

      IElementsRepository elementsRepository = identityService.Repository<IElementsRepository>();
      Element element = elementsRepository.LoadByPrimaryKey(configuratorVersionItem.ConfiguratorItem.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem.Children[0].Value.InternalElementID.Value);
      if (element == null) {
        return null;
      }

      // Variable fields are loaded onto the element before it is saved with the new version ID.
      ElementHelper.LoadVarFields(element, identityService.ToCoreStartupInfo());
      element.ConfiguratorVersionID = configuratorVersionItem.ConfiguratorVersionID;

      return elementsRepository.Save(element);
    }

    /// <summary>
    /// SourceConfiguratorID must have a value, because it is read with .Value. Each step runs only
    /// while no error has been returned, except the else branch of the construction kit step.
    /// </summary>
    public static CoreErrorInfo InitConfiguratorDefinitionCopy(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, ConfiguratorItem sourceConfiguratorItem, ConfiguratorItem newConfiguratorItem,
      ConfiguratorVersionItem newConfiguratorVersionItem, string basicLanguage, IIdentityService identityService) {
      // Copies the descriptive settings only. The new item keeps its own ID, name and versions.
      newConfiguratorItem.BusinessField = sourceConfiguratorItem.BusinessField;
      newConfiguratorItem.Department = sourceConfiguratorItem.Department;
      newConfiguratorItem.BoolProperties = sourceConfiguratorItem.BoolProperties;
      newConfiguratorItem.HasGUI = sourceConfiguratorItem.HasGUI;
      newConfiguratorItem.ProductCodeMask = sourceConfiguratorItem.ProductCodeMask;
      newConfiguratorItem.VariantCodeMask = sourceConfiguratorItem.VariantCodeMask;
      newConfiguratorItem.InfoText = sourceConfiguratorItem.InfoText;
      newConfiguratorItem.ConfiguringExpandLevel = sourceConfiguratorItem.ConfiguringExpandLevel;

      CoreErrorInfo coreErrorInfo = identityService.Repository<IConfiguratorRepository>().Save(newConfiguratorItem);

      // copy attributeGroups, attributes values and references
      if (coreErrorInfo == null) {
        coreErrorInfo = CopyConfiguratorDefinitionObjects(newConfiguratorItem, copyConfiguratorDefinitionSettings.SourceConfiguratorID.Value, basicLanguage, identityService);
      }

      // gui
      if (coreErrorInfo == null && newConfiguratorVersionItem != null) {
        // GUI definitions come from the source version with the greatest Version string, which is
        // compared as text. For example, "02.00" wins over "01.00". A null version list yields a
        // null ID, and CopyGUIDefinitions then returns null.
        coreErrorInfo = CopyGUIDefinitions(identityService, sourceConfiguratorItem.ConfiguratorVersions?.MaxBy((ConfiguratorVersionItem item) => item.Version)?.ConfiguratorVersionID, newConfiguratorVersionItem.ConfiguratorVersionID);
      }

      // copy rules for attributes
      if (coreErrorInfo == null && copyConfiguratorDefinitionSettings.MustCopyAttributeRules) {
        coreErrorInfo = CopyAttributeRules(sourceConfiguratorItem, newConfiguratorItem, newConfiguratorVersionItem, identityService);
      }

      // copy construction kit before the element rules, because element rules refer to masterStructureItems
      if (copyConfiguratorDefinitionSettings.MustCopyConstructionKit) {
        // The ?? keeps an earlier error and then skips the copy.
        coreErrorInfo = coreErrorInfo ?? CopyConstructionKit(sourceConfiguratorItem, newConfiguratorItem, copyConfiguratorDefinitionSettings, identityService);
      }
      else {
        // This branch runs even after an earlier error. It links the chosen existing master
        // structure and loads its header.
        newConfiguratorItem.MasterStructureID = copyConfiguratorDefinitionSettings.MasterStructureID;
        LoadAndAssignConstructionKitHeaderToConfiguratorItem(identityService, newConfiguratorItem);
      }

      // copy rules for elements
      if (coreErrorInfo == null && copyConfiguratorDefinitionSettings.MustCopyElementRules) {
        coreErrorInfo = CopyElementRules(sourceConfiguratorItem, newConfiguratorItem, newConfiguratorVersionItem, identityService);
      }

      // copy formulas and lookups for attribute and element rules
      if (coreErrorInfo == null) {
        // Formulas and lookups are copied only when at least one kind of rule was copied.
        if (copyConfiguratorDefinitionSettings.MustCopyAttributeRules || copyConfiguratorDefinitionSettings.MustCopyElementRules) {
          coreErrorInfo = CopyFormulasAndQueries(sourceConfiguratorItem, newConfiguratorItem, identityService);
        }
      }

      // add root element version
      if (coreErrorInfo == null) {
        // RootElement is set here by CopyConstructionKit or was already present on the item.
        // Without a new version there is nothing to link it to.
        if (newConfiguratorItem?.RootElement != null && newConfiguratorVersionItem != null) {
          newConfiguratorItem.RootElement.ConfiguratorVersionID = newConfiguratorVersionItem.ConfiguratorVersionID;
          coreErrorInfo = identityService.Repository<IElementsRepository>().Save(newConfiguratorItem.RootElement);
        }
      }

      return coreErrorInfo;
    }

    /// <summary>
    /// Resets the target's groups and attributes to empty collections and loads the source as an
    /// edit master. It then fills the dictionaries of groups, attributes and values before
    /// AttributesCreator copies the groups first and the attributes second.
    /// </summary>
    private static CoreErrorInfo CopyConfiguratorDefinitionObjects(ConfiguratorItem targetConfiguratorItem, Guid sourceConfiguratorItemID, string basicLanguage, IIdentityService identityService) {
      targetConfiguratorItem.ConfiguratorAttributeGroups = new ConfiguratorAttributeGroups();
      targetConfiguratorItem.ConfiguratorAttributes = new ConfiguratorAttributes();

      var attributesCreator = new AttributesCreator(targetConfiguratorItem, null);

      ConfiguratorItem sourceConfiguratorItem = identityService.Repository<IConfiguratorRepository>().Load(sourceConfiguratorItemID, basicLanguage, LoadConfiguratorMode.AsEditMaster);
      foreach (var attributeGroup in sourceConfiguratorItem.ConfiguratorAttributeGroups.InDepth) {
        attributeGroup.Dictionary = identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Load(attributeGroup.AttributeGroupID);
      }

      foreach (var attribute in sourceConfiguratorItem.ConfiguratorAttributes) {
        // FindInDepth also searches nested groups, so an attribute in a subgroup gets its group
        // object.
        attribute.ConfiguratorAttributeGroup = sourceConfiguratorItem.ConfiguratorAttributeGroups.FindInDepth(item => item.AttributeGroupID == attribute.AttributeGroupID);
        attribute.Dictionary = identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Load(attribute.ConfiguratorAttributeID);
        foreach (var attributeValue in attribute.ConfiguratorAttributeValues) {
          attributeValue.Dictionary = identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Load(attributeValue._AttributeValueID);
        }
      }

      CoreErrorInfo coreErrorInfo = attributesCreator.CopyAttributeGroupsFromAttributeDefinition(identityService, sourceConfiguratorItem, configuratorAttributeGroupIDsToCopy: null);
      if (coreErrorInfo == null) {
        coreErrorInfo = attributesCreator.CopyConfiguratorAttributesFromConfiguratorItem(identityService, sourceConfiguratorItem);
      }

      return coreErrorInfo;
    }

    /// <summary>
    /// Copies only Load-type rule headers that are valid for the highest source version. Each
    /// header goes to the target attribute with the same Name, and headers without a match are
    /// skipped. All adjusted headers are saved together at the end.
    /// </summary>
    private static CoreErrorInfo CopyAttributeRules(ConfiguratorItem sourceConfiguratorItem, ConfiguratorItem targetConfiguratorItem, ConfiguratorVersionItem targetConfiguratorVersionItem, IIdentityService identityService) {
      List<RuleHeader> sourceMasterStructureItemRuleHeaders = sourceConfiguratorItem.RuleHeaders.Where(item => item.RuleHeaderLogicType == RuleHeaderLogicType.Load).ToList();
      var ruleCopyHelper = new RuleCopyHelper(sourceMasterStructureItemRuleHeaders.Count, targetConfiguratorVersionItem, identityService);

      // Max compares Version as strings. The result is null when the version list is null.
      var maxSourceConfiguratorVersion = sourceConfiguratorItem.ConfiguratorVersions?.Max(item => item.Version);

      foreach (var ruleHeader in sourceMasterStructureItemRuleHeaders) {
        if (ConfiguratorHelper.MatchToLimits(ruleHeader.ValidFrom, ruleHeader.ValidTo, maxSourceConfiguratorVersion)) {
          var sourceAttribute = sourceConfiguratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID);
          if (sourceAttribute != null) {
            var targetAttribute = targetConfiguratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.Name == sourceAttribute.Name);
            if (targetAttribute != null) {
              ruleCopyHelper.AdjustRuleHeader(ruleHeader, targetAttribute, targetConstructionKitItem: null);
            }
          }
        }
      }

      return ruleCopyHelper.SaveAdjustedRuleHeaders();
    }

    /// <summary>
    /// Flattens both construction kit trees and pairs their items by position. The target tree must
    /// list its items in the same order as the source and have at least as many. For each pair,
    /// IsAlwaysSelected is copied along with the first rule header valid for the highest source
    /// version.
    /// </summary>
    private static CoreErrorInfo CopyElementRules(ConfiguratorItem sourceConfiguratorItem, ConfiguratorItem targetConfiguratorItem, ConfiguratorVersionItem targetConfiguratorVersionItem, IIdentityService identityService) {
      var sourceMasterStructureItems = sourceConfiguratorItem.ConstructionKitHeader?.ConstructionKit?.ROOT?.TreeItem.Branch().ToList();
      var targetMasterStructureItems = targetConfiguratorItem.ConstructionKitHeader?.ConstructionKit?.ROOT?.TreeItem.Branch().ToList();
      // A missing kit on either side is an error. This can happen when no master structure ID was
      // given, because the header is then not loaded.
      if (sourceMasterStructureItems == null || targetMasterStructureItems == null) {
        return new CoreErrorInfo(new BusinessLayerException("ConstructionKitNotFound"));
      }

      var ruleCopyHelper = new RuleCopyHelper(sourceMasterStructureItems.Count(), targetConfiguratorVersionItem, identityService);

      var maxSourceConfiguratorVersion = sourceConfiguratorItem.ConfiguratorVersions?.Max(item => item.Version);

      for (int i = 0; i < sourceMasterStructureItems.Count; i++) {
        var sourceConstructionKitItem = sourceMasterStructureItems[i];
        var targetConstructionKitItem = targetMasterStructureItems[i];
        targetConstructionKitItem.IsAlwaysSelected = sourceConstructionKitItem.IsAlwaysSelected;

        // Only the first matching header is copied for each kit item.
        var ruleHeader = sourceConfiguratorItem.RuleHeaders
          .FirstOrDefault(item => item.MasterStructureItemID == sourceConstructionKitItem.MasterStructureItemID &&
            ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, maxSourceConfiguratorVersion));

        if (ruleHeader != null) {
          ruleCopyHelper.AdjustRuleHeader(ruleHeader, targetConfiguratorAttribute: null, targetConstructionKitItem: targetConstructionKitItem);
        }
      }

      // The kit items are saved before the rule headers that refer to them.
      CoreErrorInfo coreErrorInfo = identityService.Repository<IConstructionKitRepository>().Save(targetMasterStructureItems);

      if (coreErrorInfo == null) {
        coreErrorInfo = ruleCopyHelper.SaveAdjustedRuleHeaders();
      }

      return coreErrorInfo;
    }

    /// <summary>
    /// Loads the new root element, then copies the source master structure under the new
    /// configurator name and type with that root. The first returned header and its loaded kit are
    /// attached to the target before it is saved. The source MasterStructureID and
    /// TypeOfMasterStructure must have values.
    /// </summary>
    private static CoreErrorInfo CopyConstructionKit(ConfiguratorItem sourceConfiguratorItem, ConfiguratorItem targetConfiguratorItem, CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, IIdentityService identityService) {
      var newRootElement = identityService.Repository<IElementsRepository>().LoadByElementID(copyConfiguratorDefinitionSettings.NewRootElementID);
      // An element with an empty internal ID counts as not found.
      if (newRootElement == null || newRootElement.InternalElementID == Guid.Empty) {
        return new CoreErrorInfo(new BusinessLayerException("RootElementNotFound"));
      }

      var response = identityService.Repository<IConstructionKitHeadersRepository>().Copy(sourceConfiguratorItem.MasterStructureID.Value, copyConfiguratorDefinitionSettings.NewConfiguratorName,
      sourceConfiguratorItem.ConstructionKitHeader.TypeOfMasterStructure.Value, newRootElement.InternalElementID);
      if (response.ErrorInfo != null) {
        return response.ErrorInfo;
      }

      targetConfiguratorItem.ConstructionKitHeader = response.ObjectData.FirstOrDefault();
      identityService.Repository<IConstructionKitHeadersRepository>().LoadConstructionKit(targetConfiguratorItem.ConstructionKitHeader);
      targetConfiguratorItem.RootElement = newRootElement;

      return identityService.Repository<IConfiguratorRepository>().Save(targetConfiguratorItem);
    }

    /// <summary>
    /// Retargets the source's own formula and lookup objects to the target with new IDs and saves
    /// them one by one. It returns the first error; saves made before that error are not undone.
    /// </summary>
    private static CoreErrorInfo CopyFormulasAndQueries(ConfiguratorItem sourceConfiguratorItem, ConfiguratorItem targetConfiguratorItem, IIdentityService identityService) {
      foreach (var formula in sourceConfiguratorItem.ConfiguratorFormulas) {
        formula.BeginUpdate();
        formula.FormulaID = GetNewGuid();
        formula.ConfiguratorItem = targetConfiguratorItem;
        formula.Creator = null;
        formula.CreateDate = null;
        formula.EndUpdate();

        formula.MarkAsAdded();
        CoreErrorInfo coreErrorInfo = identityService.Repository<IConfiguratorFormulasRepository>().Save(formula);
        if (coreErrorInfo != null) {
          return coreErrorInfo;
        }
      }

      foreach (var item in sourceConfiguratorItem.ConfiguratorLookups) {
        item.BeginUpdate();
        item.LookupID = GetNewGuid();
        item.ConfiguratorItem = targetConfiguratorItem;
        item.Creator = null;
        item.CreateDate = null;
        item.EndUpdate();

        item.MarkAsAdded();
        CoreErrorInfo coreErrorInfo = identityService.Repository<IConfiguratorLookupsRepository>().Save(item);
        if (coreErrorInfo != null) {
          return coreErrorInfo;
        }
      }

      return null;
    }

    /// <summary>
    /// Without a MasterStructureID, any existing header is left unchanged.
    /// </summary>
    public static void LoadAndAssignConstructionKitHeaderToConfiguratorItem(IIdentityService identityService, ConfiguratorItem configuratorItem) {
      if (configuratorItem.MasterStructureID.HasValue) {
        configuratorItem.ConstructionKitHeader = identityService.Repository<IConstructionKitHeadersRepository>().LoadByPrimaryKey(configuratorItem.MasterStructureID.Value);
      }
    }

    /// <summary>
    /// An explicitly passed definition wins. Otherwise the definition is loaded by
    /// AttributeDefinitionID, and if neither is present the property is set to null.
    /// </summary>
    public static void AssignAttributeDefinitionToConfiguratorItem(IIdentityService identityService, ConfiguratorItem configuratorItem, ConfiguratorItem newAttributeDefinition) {
      if (newAttributeDefinition == null) {
        if (configuratorItem.AttributeDefinitionID.HasValue) {
          newAttributeDefinition = identityService.Repository<IConfiguratorRepository>().LoadByPrimaryKey(configuratorItem.AttributeDefinitionID.Value);
        }
      }

      configuratorItem.AttributeDefinition = newAttributeDefinition;
    }
  }
}
