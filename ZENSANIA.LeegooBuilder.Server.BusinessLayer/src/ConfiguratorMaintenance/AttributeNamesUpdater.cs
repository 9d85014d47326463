using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
  /// <summary>
  /// Renames attributes of one attribute definition and carries each new name into the
  /// configurators that use it. Each name is saved separately. A failure stops the run, but names
  /// processed before it stay saved.
  /// </summary>
  public class AttributeNamesUpdater
  {
    private readonly Guid _attributeDefinitionID;
    private readonly Dictionary<string, string> _attributeNameChanges;
    private List<Guid> _dependendConfiguratorIDs;
    // Pair of the old attribute name and the configuratorID in which it is used
    private List<KeyValuePair<string, Guid>> _dependendAttributesFromOtherDefinition;
    private readonly List<object> _changedConfiguratorObjects;
    private readonly IIdentityService _identityService;

    /// <summary>
    /// attributeNameChanges maps each old name to its new name. Every entry is handled as one unit
    /// of work that is saved on its own.
    /// </summary>
    public AttributeNamesUpdater(IIdentityService identityService, Guid attributeDefinitionID, Dictionary<string, string> attributeNameChanges)
    {
      _identityService = identityService;
      _attributeDefinitionID = attributeDefinitionID;
      _attributeNameChanges = attributeNameChanges;
      _changedConfiguratorObjects = new List<object>();
    }

    private void BuildDependendConfiguratorAndAttributesList()
    {
      _dependendConfiguratorIDs = _identityService.Repository<IConfiguratorMaintenanceRepository>().LoadDependendConfiguratorIDs(_attributeDefinitionID);
      _dependendAttributesFromOtherDefinition = _identityService.Repository<IConfiguratorMaintenanceRepository>().LoadDependendAttributeNamesFromOtherDefinition(_attributeDefinitionID, _dependendConfiguratorIDs);
      // Keeps only the usages whose old name is one being renamed, so later lookups by old name
      // see only relevant pairs.
      _dependendAttributesFromOtherDefinition.RemoveAll(item => !_attributeNameChanges.ContainsKey(item.Key));
    }

    /// <summary>
    /// Returns null when every name was renamed and saved. Otherwise it returns the first error,
    /// and the remaining names are not processed.
    /// </summary>
    public CoreResponse<ConfiguratorObjectUsageInfo> Run()
    {
      BuildDependendConfiguratorAndAttributesList();

      CoreResponse<ConfiguratorObjectUsageInfo> returnValue = null;
      foreach (KeyValuePair<string, string> item in _attributeNameChanges)
      {
        // Each name collects and saves its own objects, so clearing here keeps a failed name from
        // mixing its objects into the next save.
        _changedConfiguratorObjects.Clear();

        string oldAttributeName = item.Key;
        string newAttributeName = item.Value;

        // Replace function of the attribite has to be modified within attribute definition
        returnValue = ChangeAttributeName(oldAttributeName, newAttributeName, _attributeDefinitionID);

        // Replace attribite name in all configurators which are based on the attribute definition
        if (returnValue == null)
        {
          // Stops at the first configurator that reports a duplicate. Objects already collected
          // for this name are then not saved, because the save step below is skipped.
          foreach (Guid configuratorID in _dependendConfiguratorIDs)
          {
            returnValue = ChangeAttributeName(oldAttributeName, newAttributeName, configuratorID);
            if (returnValue != null)
              break;
          }
        }

        // Replace attribite name in all configurators which are not based on the attribute definition
        // but use the attribite defitions attributes anyway (what they should never do of curse)
        if (returnValue == null)
        {
          // Only configurators recorded for this old name are visited. The same configurator may
          // appear once per matching pair.
          foreach (Guid configuratorID in _dependendAttributesFromOtherDefinition.Where(dependendAttribute => dependendAttribute.Key == oldAttributeName).Select(id => id.Value))
          {
            returnValue = ChangeAttributeName(oldAttributeName, newAttributeName, configuratorID);
            if (returnValue != null)
              break;
          }
        }

        // Save modified configurator objects for the processed attribite name
        if (returnValue == null)
        {
          // The save runs only after every configurator accepted the new name, so a duplicate
          // anywhere means nothing for this name is written.
          CoreErrorInfo errorInfo = _identityService.Repository<IConfiguratorMaintenanceRepository>().SaveConfiguratorObjects(_changedConfiguratorObjects);
          if (errorInfo != null)
            returnValue = new CoreResponse<ConfiguratorObjectUsageInfo> { ErrorInfo = errorInfo };
        }

        // If any configurator object was refused to save or any assigned configurator was not found 
        // break processing of the modified attribite names, otherwise proceed
        if (returnValue != null)
          break;
      }

      return returnValue;
    }
    private CoreResponse<ConfiguratorObjectUsageInfo> ChangeAttributeName(string oldAttributeName, string newAttributeName, Guid configuratorID)
    {
      // Configurator must not always contain modified attribute
      ConfiguratorAttribute configuratorAttribute = _identityService.Repository<IConfiguratorAttributesRepository>().LoadByName(configuratorID, oldAttributeName);
      // A missing attribute, or one with no owning configurator, is not an error. It simply means
      // this configurator has nothing to rename.
      if (configuratorAttribute == null || configuratorAttribute.ConfiguratorID == null)
        return null;

      // Inherited attributes need not be processed. They are processed individually in this loop 
      // by their ConfiguratorID. 
      bool isOwnDependendAttribute = _dependendConfiguratorIDs.Contains(configuratorAttribute.ConfiguratorID.Value)
                                     && configuratorAttribute.SourceConfiguratorID == null;
      // Accepts the definition's own attribute and attributes copied from it. Attributes inherited
      // from any other source are left to their own configurator's pass.
      bool isDefinitionAttribute = configuratorAttribute.SourceConfiguratorID == _attributeDefinitionID
                                   || configuratorAttribute.ConfiguratorID == _attributeDefinitionID;
      if (!isOwnDependendAttribute && !isDefinitionAttribute)
        return null;

      // Attempt to configure the newly descovered duplicate name has to be shown
      if (_identityService.Repository<IConfiguratorAttributesRepository>().LoadByName(configuratorID, newAttributeName) != null)
      {
        // The error carries the new name and the configurator ID so the caller can report where
        // the duplicate lies.
        CoreResponse<ConfiguratorObjectUsageInfo> result = new CoreResponse<ConfiguratorObjectUsageInfo>
        {
          ErrorInfo = new CoreErrorInfo(new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.BusinessLayerException("AttributeWithNewNameAlreadyExists")) 
        };

        result.ObjectData = new ConfiguratorObjectUsageInfo
        {
          Name = newAttributeName,
          ReferenceID = configuratorID
        };
        return result;
      }

      // Change attribte name within attribite and store changed attribute afterwards
      configuratorAttribute.Name = newAttributeName;
      // The attribute is only queued here. It is written later by SaveConfiguratorObjects in Run,
      // together with everything else for this name.
      _changedConfiguratorObjects.Add(configuratorAttribute);

      // If you execute the following loops when the attribute is in the attribute definition, you will get an endless loop
      // => attribute definitions are not supposed to have rules of formulas, so we can skip these loops in this case
      if (configuratorID != _attributeDefinitionID)
      { 
        // Change attribute name in rules which are based on this configurator
        foreach (RuleHeader ruleHeader in _identityService.Repository<IRuleHeadersRepository>().Load(configuratorID))
        {
          ChangeAttributeNameInRule(oldAttributeName, newAttributeName, ruleHeader);
        }

        // Change attribute name in formulas which are based on this configurator
        foreach (ConfiguratorFormula configuratorFormula in _identityService.Repository<IConfiguratorFormulasRepository>().Load(configuratorID))
        {
          ChangeAttributeNameInFormula(oldAttributeName, newAttributeName, configuratorFormula);
        }

        // Change attribute name in lookups which are based on this configurator
        foreach (ConfiguratorLookup configuratorLookup in _identityService.Repository<IConfiguratorLookupsRepository>().Load(configuratorID))
        {
          ChangeAttributeNameInLookup(oldAttributeName, newAttributeName, configuratorLookup);
        }

        // Change attribute name in guis definition which are available for this configurator
        foreach (ConfiguratorVersionItem version in _identityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorID))
        {
          // Every version's GUI definitions are updated, not just the current version's.
          foreach (GUIDefinition guiDefinition in _identityService.Repository<IGUIDefinitionsRepository>().LoadGUIDefinitions(version.ConfiguratorVersionID).ToList())
          {
            ChangeAttributeNameInGuiDefinition(oldAttributeName, newAttributeName, guiDefinition);
          }
        }
      }

      // All returned values have been handled already. This method returns null in an OK case.
      return null;
    }

    /// <summary>
    /// Changes the attribute name in the ruleHeader
    /// </summary>
    /// <param name="oldAttributeName"></param>
    /// <param name="newAttributeName"></param>
    /// <param name="ruleHeader"></param>
    private void ChangeAttributeNameInRule(string oldAttributeName, string newAttributeName, RuleHeader ruleHeader)
    {
      // Change attribute name in fields of the rule header
      foreach (RuleConditionAttribute ruleConditionAttribute in ruleHeader.RuleConditionAttributes.Where(item => item.AttributeName == oldAttributeName))
      {
        ruleConditionAttribute.AttributeName = newAttributeName;
        _changedConfiguratorObjects.Add(ruleConditionAttribute);
      }

      // Change attribute name in the value of the condition value if the 
      // value refers to the atribute name or one of his values
      foreach (RuleConditionValue ruleConditionValue in ruleHeader.RuleConditionValues.Where(item => LogicExpressionSearcher.FindWholeWordInText(item.Value, oldAttributeName, "")))
      {
        // Load configurator attribute values and configurator attributes to decide the validity
        // of the found text point => if the text point refers to a configurator attribute value
        // of the attribute, it is ok and it can remain.
        RuleConditionAttribute conditionAttribute = ruleHeader.RuleConditionAttributes.FirstOrDefault(item => item.ConditionNumber == ruleConditionValue.ConditionNumber);
        ConfiguratorAttribute configuratorAttribute = null;
        // Without a configurator or a matching condition, no attribute values are loaded, and the
        // check below has no values to exempt.
        if (ruleHeader.ConfiguratorID != null && conditionAttribute != null)
        {
          configuratorAttribute = _identityService.Repository<IConfiguratorAttributesRepository>()
            .LoadByNameWithValuesAndDictionaries(ruleHeader.ConfiguratorID.Value, conditionAttribute.AttributeName, null);
        }

        // A match that is really one of the condition attribute's values, equal to the old name,
        // is not an attribute reference and must stay unchanged.
        if (LogicExpressionSearcher.FindWholeWordInTextIfNotAttributeValue(ruleConditionValue.Value, oldAttributeName, configuratorAttribute?.ConfiguratorAttributeValues))
        {
          ruleConditionValue.Value = LogicExpressionSearcher.ReplaceWholeWordInText(ruleConditionValue.Value, oldAttributeName, newAttributeName, "");
          _changedConfiguratorObjects.Add(ruleConditionValue);
        }
      }

      // Change attribute name in the field attribute range if the attribute, referenced 
      // by the attribute range definition, is the attribute we are just processing
      ConfiguratorAttributeValues configuratorAttributeValues = null;
      // The values of the rule's own attribute are used to exempt value literals from renaming in
      // both Range and Value.
      if (ruleHeader.ConfiguratorAttributeID != null)
      {
        configuratorAttributeValues = _identityService.Repository<IConfiguratorAttributeValuesRepository>().LoadByAttributeID(ruleHeader.ConfiguratorAttributeID.Value);
      }
      // Range and Value are handled by separate passes. The same assignment can match both, which
      // is why the Value pass below checks for it before adding.
      foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments.Where(item => LogicExpressionSearcher.FindWholeWordInTextIfNotAttributeValue(item.Range, oldAttributeName, configuratorAttributeValues)))
      {
        attributeRuleAssignment.Range = LogicExpressionSearcher.ReplaceWholeWordInText(attributeRuleAssignment.Range, oldAttributeName, newAttributeName, "");
        _changedConfiguratorObjects.Add(attributeRuleAssignment);
      }

      // Change attribute name (IF BEING the attribute subject of the rule, not the value range...)
      // in the field value of the attribute rule assignment
      foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments.Where(item => LogicExpressionSearcher.FindWholeWordInTextIfNotAttributeValue(item.Value, oldAttributeName, configuratorAttributeValues)))
      {
        attributeRuleAssignment.Value = LogicExpressionSearcher.ReplaceWholeWordInText(attributeRuleAssignment.Value, oldAttributeName, newAttributeName, "");
        // The Range pass may already have queued this assignment. The check keeps it from being
        // saved twice.
        if (!_changedConfiguratorObjects.Contains(attributeRuleAssignment))
          _changedConfiguratorObjects.Add(attributeRuleAssignment);
      }

      // Change attribute name in the 4 formula fields in the structure item rule assignment
      var structureItemRuleAssignments = ruleHeader.StructureItemRuleAssignments.Where(item =>
        LogicExpressionSearcher.FindWholeWordInText(item.Quantity, oldAttributeName, "") ||
        LogicExpressionSearcher.FindWholeWordInText(item.PricePerPiece, oldAttributeName, "") ||
        LogicExpressionSearcher.FindWholeWordInText(item.Weight, oldAttributeName, "") ||
        LogicExpressionSearcher.FindWholeWordInText(item.CostPerPiece, oldAttributeName, ""));
      // All four fields are reassigned once any one of them matches.
      foreach (StructureItemRuleAssignment structureItemRuleAssignment in structureItemRuleAssignments)
      {
        structureItemRuleAssignment.Quantity = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.Quantity, oldAttributeName, newAttributeName, "");
        structureItemRuleAssignment.PricePerPiece = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.PricePerPiece, oldAttributeName, newAttributeName, "");
        structureItemRuleAssignment.Weight = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.Weight, oldAttributeName, newAttributeName, "");
        structureItemRuleAssignment.CostPerPiece = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.CostPerPiece, oldAttributeName, newAttributeName, "");
        _changedConfiguratorObjects.Add(structureItemRuleAssignment);
      }

      // Change attribite name in formula source code of the ruleHeader
      // Change attribite name in formula source code of the ruleHeader that is in the first position of the expression;
      // but this appearence must be proceeded for each prefix type
      var structureItemRuleAssignments2 = ruleHeader.StructureItemRuleAssignments.Where(item => LogicExpressionSearcher.FindWholeWordInText(item.Formula, oldAttributeName, ":"));
      // The formula is scanned once for each prefix (":", "=", "SetAO("), because a name reference
      // may follow any of them. An assignment matched by several passes is queued only once.
      foreach (StructureItemRuleAssignment structureItemRuleAssignment in structureItemRuleAssignments2)
      {
        structureItemRuleAssignment.Formula = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.Formula, oldAttributeName, newAttributeName, ":");
        if (!_changedConfiguratorObjects.Contains(structureItemRuleAssignment))
          _changedConfiguratorObjects.Add(structureItemRuleAssignment);
      }
      var structureItemRuleAssignments3 = ruleHeader.StructureItemRuleAssignments.Where(item => LogicExpressionSearcher.FindWholeWordInText(item.Formula, oldAttributeName, "="));
      foreach (StructureItemRuleAssignment structureItemRuleAssignment in structureItemRuleAssignments3)
      {
        structureItemRuleAssignment.Formula = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.Formula, oldAttributeName, newAttributeName, "=");
        if (!_changedConfiguratorObjects.Contains(structureItemRuleAssignment))
          _changedConfiguratorObjects.Add(structureItemRuleAssignment);
      }
      // The parenthesis is escaped because the prefix is used as a pattern.
      var structureItemRuleAssignments4 = ruleHeader.StructureItemRuleAssignments.Where(item => LogicExpressionSearcher.FindWholeWordInText(item.Formula, oldAttributeName, "SetAO\\("));
      foreach (StructureItemRuleAssignment structureItemRuleAssignment in structureItemRuleAssignments4)
      {
        structureItemRuleAssignment.Formula = LogicExpressionSearcher.ReplaceWholeWordInText(structureItemRuleAssignment.Formula, oldAttributeName, newAttributeName, "SetAO\\(");
        if (!_changedConfiguratorObjects.Contains(structureItemRuleAssignment))
          _changedConfiguratorObjects.Add(structureItemRuleAssignment);
      }
    }

    private void ChangeAttributeNameInFormula(string oldAttributeName, string newAttributeName, ConfiguratorFormula configuratorFormula)
    {
      // Change attribute name in formulatext of formula
      if (LogicExpressionSearcher.FindWholeWordInText(configuratorFormula.FormulaText, oldAttributeName, ""))
      {
        configuratorFormula.FormulaText = LogicExpressionSearcher.ReplaceWholeWordInText(configuratorFormula.FormulaText, oldAttributeName, newAttributeName, "");
        _changedConfiguratorObjects.Add(configuratorFormula);
      }
    }

    private void ChangeAttributeNameInLookup(string oldAttributeName, string newAttributeName, ConfiguratorLookup configuratorLookup)
    {
      // Change attribute name in statement of lookup
      string prefix = ":";
      // Lookup statements reference attributes with a ":" prefix, so bare words equal to the name
      // are left alone.
      if (LogicExpressionSearcher.FindWholeWordInText(configuratorLookup.Statement, oldAttributeName, prefix))
      {
        configuratorLookup.Statement = LogicExpressionSearcher.ReplaceWholeWordInText(configuratorLookup.Statement, oldAttributeName, newAttributeName, prefix);
        _changedConfiguratorObjects.Add(configuratorLookup);
      }
    }

    private void ChangeAttributeNameInGuiDefinition(string oldAttributeName, string newAttributeName, GUIDefinition guiDefinition)
    {
      // Change attribute name
      // - in the name of edit fields that contains the name of the attribute
      string ZENSANIAEdit = "ZENSANIAEdit_";
      // An edit field is tied to its attribute by an exact object name such as
      // "ZENSANIAEdit_Width" for attribute Width. Only that exact name is renamed, so a different
      // attribute whose name merely starts with the old name is not affected.
      if (guiDefinition.ObjectName == ZENSANIAEdit + oldAttributeName)
      {
        guiDefinition.ObjectName = ZENSANIAEdit + newAttributeName;

        // - in the hint properties of edit fields that contains the the attributes name between separators "<" ">"
        ZENSANIAEdit = "Hint=";
        // Only occurrences after "Hint=" in the properties are replaced. The object is queued even
        // if the hint held no match.
        guiDefinition.GUIProperties = LogicExpressionSearcher.ReplaceWholeWordInText(guiDefinition.GUIProperties, oldAttributeName, newAttributeName, ZENSANIAEdit);
        _changedConfiguratorObjects.Add(guiDefinition);
        // An edit field is finished here, so the LinkedAttribute and image checks below never run
        // for it.
        return;
      }
      // - in the LinkedAttribute property of structure checkbox items
      else
      {
        // Checkbox items refer to an attribute through "LinkedAttribute=" in their properties.
        ZENSANIAEdit = "LinkedAttribute=";
        if (LogicExpressionSearcher.FindWholeWordInText(guiDefinition.GUIProperties, oldAttributeName, ZENSANIAEdit))
        {
          guiDefinition.GUIProperties = LogicExpressionSearcher.ReplaceWholeWordInText(guiDefinition.GUIProperties, oldAttributeName, newAttributeName, ZENSANIAEdit);
          _changedConfiguratorObjects.Add(guiDefinition);
        }
      }

      // - in the picture property of image items if the source is a picture attribute
      if (guiDefinition.ObjectType == "TImage" && guiDefinition.GUIProperties.Contains("Source=Attribute"))
      {
        // Image items are only checked when their source is an attribute. The picture reference
        // follows "Picture=".
        ZENSANIAEdit = "Picture=";
        if (LogicExpressionSearcher.FindWholeWordInText(guiDefinition.GUIProperties, oldAttributeName, ZENSANIAEdit))
        {
          guiDefinition.GUIProperties = LogicExpressionSearcher.ReplaceWholeWordInText(guiDefinition.GUIProperties, oldAttributeName, newAttributeName, ZENSANIAEdit);
          // The LinkedAttribute branch may already have queued this definition, so it is added
          // only once.
          if (!_changedConfiguratorObjects.Contains(guiDefinition))
            _changedConfiguratorObjects.Add(guiDefinition);
        }
      }
    }
  }
}
