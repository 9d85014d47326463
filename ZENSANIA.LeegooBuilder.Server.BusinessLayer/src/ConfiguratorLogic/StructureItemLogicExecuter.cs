/*
 * Builds a tree of logic structure items that mirrors the construction kit tree, then walks it
 * depth-first to decide which components become configuration items and what values they get.
 * CreateLogicStructureItems fills a dictionary keyed by MasterStructureItemID in the shared
 * LogicExecuterSettings. Run and EvaluateSingleStructureItem both read that dictionary, so it must
 * be built first. If it is missing, Run only traces "Structure item not found" and returns an
 * empty configuration. While one item's rules are evaluated, the Substituter's
 * ActiveLogicStructureItem points at it, and each decision is recorded in the trace tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.Extensions;
using LogicConfiguratorItem = ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses.LogicConfiguratorItem;
using Core = ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
 /// <summary>
 /// Executes structure item rules against the base LogicExecuter state: substituter, current
 /// proposal, settings and trace.
 /// </summary>
 public class StructureItemLogicExecuter : LogicExecuter, IStructureItemLogicExecuter
 {
  private readonly ICustomDefinitionsService _customDefinitionsService;
  private readonly ISysCodesService _sysCodesService;
  private readonly IIdentityService _identityService;
  private readonly IElementsService _elementsService;

  /// <summary>
  /// Lives in LogicExecuterSettings rather than a field, so it can be null until
  /// CreateLogicStructureItems assigns it.
  /// </summary>
  public Dictionary<Guid,LogicStructureItem> DictionaryLogicStructureItems
  {
   get { return LogicExecuterSettings.DictionaryLogicStructureItems; }
  }

  /// <summary>
  /// The construction kit root's RootTreeItem acts as a container, and its first child is taken as
  /// the top component. Returns null when there is no logic configurator item or the container has
  /// no children.
  /// </summary>
  public TreeStructureItem<Core.Constructionkit.ConstructionKitItem> RootConstructionKitTreeItem
  {
   get
   {
    LogicConfiguratorItem logicConfiguratorItem = LogicConfiguratorItem;

    if (logicConfiguratorItem == null)
     return null;

    return logicConfiguratorItem.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem.Children.FirstOrDefault();
   }
  }

  /// <summary>
  /// Returns null when the kit has no top component, when the dictionary was never built, or when
  /// no logic item exists for that component's MasterStructureItemID.
  /// </summary>
  public LogicStructureItem RootLogicStructureItem
  {
   get
   {

    if (RootConstructionKitTreeItem == null || DictionaryLogicStructureItems == null)
     return null;

    if (DictionaryLogicStructureItems.ContainsKey(RootConstructionKitTreeItem.Value.MasterStructureItemID))
    {
     return DictionaryLogicStructureItems[RootConstructionKitTreeItem.Value.MasterStructureItemID];
    }

    return null;
   }
  }

  /// <summary>
  /// Redirects the base trace tree into the shared settings, so ClearLogicTrace and
  /// AddLogicTraceInfo work on the structure item trace.
  /// </summary>
  public override TreeStructure<Common.CommonTypes.ConfiguratorClasses.LogicTraceInfo> TreeLogicTrace
  {
   get { return LogicExecuterSettings.StructureItemLogicTraceInfos; }
   set { LogicExecuterSettings.StructureItemLogicTraceInfos = value; }
  }

  public StructureItemLogicExecuter(IComponentContext componentContext, ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax, ISysSettingsService sysSettingsService, ICustomDefinitionsService customDefinitionsService, ILBUsersService lbUsersService, ISysCodesService sysCodesService, 
  IIdentityService identityService, Common.CommonTypes.Caching.ICachingService cachingService, IElementsService elementsService) : 
  base(componentContext, checkSubstitutionFieldSyntax, sysSettingsService,customDefinitionsService, lbUsersService, identityService, cachingService)
  {
   _customDefinitionsService = customDefinitionsService;
   _sysCodesService = sysCodesService;
   _identityService = identityService;
   _elementsService = elementsService;
  }

  /// <summary>
  /// Always replaces the dictionary, so a second call discards all earlier logic items.
  /// Dictionary.Add throws if two construction kit items share a MasterStructureItemID.
  /// </summary>
  public void CreateLogicStructureItems()
  {
   LogicExecuterSettings.DictionaryLogicStructureItems = new Dictionary<Guid, LogicStructureItem>();

   // Read once into a local because the property walks the construction kit each time it is
   // accessed.
   TreeStructureItem<Core.Constructionkit.ConstructionKitItem> rootConstructionKitTreeItem = RootConstructionKitTreeItem;
   if (rootConstructionKitTreeItem == null)
    return;

   var rootLogicStructureItem = new LogicStructureItem(_identityService) { ConstructionKitItem = rootConstructionKitTreeItem.Value };

   DictionaryLogicStructureItems?.Add(rootLogicStructureItem.MasterStructureItemID, rootLogicStructureItem);

   AddLogicStructureItemChildren(rootConstructionKitTreeItem, rootLogicStructureItem);
  }

  /// <summary>
  /// Each call starts from a fresh trace and an empty configuration. On failure the partly filled
  /// configuration is dropped and only the error is returned.
  /// </summary>
  public Result<Core.Configuration.Configuration> Run()
  {
   using (new DebugStopWatch("StructureItemLogicExecuter.Run"))
   {
    ClearLogicTrace();
    var configuration = new Core.Configuration.Configuration();

    // The top logic item is attached below the configuration's container root item, matching how
    // the construction kit keeps its top component below a container.
    Result result = RunStructureItemLogic(RootLogicStructureItem, configuration.Root.RootTreeItem);

    if (result.Successful == false)
    {
     return new Error<Core.Configuration.Configuration>(result);
    }

    return new Ok<Core.Configuration.Configuration>(configuration);
   }
  }

  /// <summary>
  /// Recurses in pre-order and keeps the construction kit's child order. Run later visits the
  /// children in this same order.
  /// </summary>
  private void AddLogicStructureItemChildren(TreeStructureItem<Core.Constructionkit.ConstructionKitItem> parentConstructionKitItem, LogicStructureItem parentLogicStructureItem)
  {
   foreach (TreeStructureItem<Core.Constructionkit.ConstructionKitItem> constructionKitItem in parentConstructionKitItem.Children)
   {
    var logicStructureItem = new LogicStructureItem(_identityService) { ConstructionKitItem = constructionKitItem.Value};

    parentLogicStructureItem.AddChild(logicStructureItem);
    DictionaryLogicStructureItems?.Add(logicStructureItem.MasterStructureItemID, logicStructureItem);

    AddLogicStructureItemChildren(constructionKitItem, logicStructureItem);
   }
  }

  /// <summary>
  /// Decides whether one structure item becomes a configuration item under parentConfigurationItem,
  /// then recurses into its children. Only a rule without an assignment, or a failing child,
  /// returns an error; skipped or unselected items return Ok.
  /// </summary>
  private Result RunStructureItemLogic(LogicStructureItem logicStructureItem, TreeStructureItem<Core.Configuration.ConfigurationItem> parentConfigurationItem)
  {
   // A missing item is only traced as invalid, so a run without a built dictionary still succeeds.
   if (logicStructureItem == null)
   {
    AddLogicTraceInfo(null, "Structure item not found", false);
    return new Ok();
   }

   string nodeText;
   if (logicStructureItem.Element != null)
    nodeText = $"{logicStructureItem.PositionNumber} {logicStructureItem.Element.DescriptionInLoginLanguage} [{logicStructureItem.Element.ElementID}]";
   else
    nodeText = $"Position {logicStructureItem.PositionNumber}";

   // The node is traced before any check, so even rejected items appear in the trace.
   TreeStructureItem<LogicTraceInfo> traceTreeItem = AddLogicTraceInfo(null, nodeText);
   TreeStructureItem<Core.Configuration.ConfigurationItem> newConfigurationItem = null;

   // The date check only runs when the proposal has a reference date, and the root is exempt.
   // Returning here skips the item and its whole subtree.
   if (CurrentProposal is {ReferenceDate: not null})
   {
    if (logicStructureItem.ConstructionKitItem.IsRoot == false 
     && !ConfiguratorHelper.MatchToDateLimits(logicStructureItem.ConstructionKitItem.DateValidFrom,logicStructureItem.ConstructionKitItem.DateValidTo, CurrentProposal?.ReferenceDate))
    {
     AddLogicTraceInfo(traceTreeItem, "Validity dates do not fit to reference date.", isValid: false);
     return new Ok();
    }
   }

   // A general lock is only traced; it does not stop the item from being selected.
   if (logicStructureItem.Element?.Flag2_WithGeneralLock == true)
    AddLogicTraceInfo(traceTreeItem, "Element is generally locked.", isValid: false);

   // Rule conditions and assignment expressions below are substituted in the context of this item.
   Substituter.ActiveLogicStructureItem = logicStructureItem;

   if (logicStructureItem.HasRules())
   {
    double? multipleRuleQuantity = null;

    foreach (LogicRule rule in logicStructureItem.StructureItemLogicRules)
    {
     // Rules whose condition fails are ignored, and the next rule is tried.
     if (EvaluateRule(rule, traceTreeItem) == false)
      continue;

     var assignment = (StructureItemRuleAssignment)rule.Assignment;
     // A matching rule without a result part aborts the whole Run with a BusinessLayerException.
     if (assignment == null)
      return new Error(new BusinessLayerException($"Incomplete Element Rule (Result part missing) for ElementID={logicStructureItem.Element?.ElementID}, Position={logicStructureItem.PositionNumber}, Rule number={rule.RuleNumber}"));

     // An else rule that sets no quantity adds nothing, so it neither selects the item nor stops
     // the loop.
     if (rule.IsElseRule() && string.IsNullOrEmpty(assignment.Quantity))
      continue;

     if (logicStructureItem.ConstructionKitItem.IsRoot == false)
     {
      // A selection that substitutes to "False" ends rule processing for this item. If no earlier
      // rule created the item, the item stays unselected.
      if (CheckAssignmentSelection(assignment, traceTreeItem) == false)
       break;
     }

     Result<string> checkElementListAssignmentResult = CheckElementListAssignment(assignment.ElementList, logicStructureItem.Element, traceTreeItem);
     // A failed GetAlt evaluation also ends rule processing. The evaluator's error text is already
     // traced.
     if (checkElementListAssignmentResult.Successful == false)
      break;

     // The configuration item is created lazily by the first rule that gets this far, so multiple
     // rules write into the same item.
     if (newConfigurationItem == null)
     {
      newConfigurationItem = AddAndInitConfigurationItem(logicStructureItem, parentConfigurationItem);
     }

     // Null when the construction kit item has no element, in which case the assignments are
     // skipped.
     if (newConfigurationItem != null)
     {
      SetAssignments(assignment, newConfigurationItem.Value, traceTreeItem, checkElementListAssignmentResult.Value);
     }

     // In a non-multiple header, the first applicable rule is the only one applied.
     if (logicStructureItem.RuleHeader.IsMultipleRule == false)
      break;

     multipleRuleQuantity ??= 0;

     // Only rules that assign a quantity add to the sum. For example, rules with quantities 2 and
     // 3 give 2 + 3 = 5, and the second assignment's 3 is later overwritten with 5.
     if (newConfigurationItem != null && newConfigurationItem.Value?.Quantity != null && string.IsNullOrEmpty(assignment.Quantity) == false)
      multipleRuleQuantity += newConfigurationItem.Value.Quantity.Value;
    }

    // The summed quantity replaces the quantity left by the last rule.
    if (logicStructureItem.RuleHeader.IsMultipleRule && newConfigurationItem != null)
    {
     if (logicStructureItem.RuleHeader.IsMultipleRule && multipleRuleQuantity != null)
     {
      newConfigurationItem.Value.Quantity = multipleRuleQuantity;
      AddLogicTraceInfo(traceTreeItem, "Result quantity from multiple rule logic", null, multipleRuleQuantity.Value.ToString("G"));
     }
    }
   }
   else if (logicStructureItem.IsAlwaysSelected)
   {
    newConfigurationItem = AddAndInitConfigurationItem(logicStructureItem, parentConfigurationItem);
   }

   // The root is forced into the configuration even if its rules rejected it, but only when its
   // construction kit item has an element.
   if (newConfigurationItem == null && logicStructureItem.ConstructionKitItem.IsRoot)
   {
    newConfigurationItem = AddAndInitConfigurationItem(logicStructureItem, parentConfigurationItem);
    AddLogicTraceInfo(traceTreeItem, "Root component must always be selected", isValid: true);
   }

   traceTreeItem.Value.IsValid = newConfigurationItem != null;

   // Cleared before recursing, because each child sets its own active item.
   Substituter.ActiveLogicStructureItem = null;

   // Children are evaluated only under a selected item. The first failing child aborts its parent
   // and, in turn, the whole Run.
   if (newConfigurationItem != null)
   {
    foreach (LogicStructureItem childLogicStructureItem in logicStructureItem.Children)           // RECURSION!
    {
     Result result = RunStructureItemLogic(childLogicStructureItem, newConfigurationItem);
     if (result.Successful == false)
      return result;
    }
   }

   return new Ok();
  }

  /// <summary>
  /// Returns false with result 0 for an empty assignment, so that field is left untouched.
  /// Otherwise it returns CalculateFormula's success and the decimal converted to double; callers
  /// only use result when this returns true.
  /// </summary>
  private bool CheckAssignmentSubstitution(string assignmentText, out double result)
  {
   if (string.IsNullOrEmpty(assignmentText) == false)
   {
    bool success = Substituter.CalculateFormula(assignmentText, out decimal dummy);
    result = Convert.ToDouble(dummy);

    return success;
   }

   result = 0;
   return false;
  }

  /// <summary>
  /// An empty selection counts as selected. Otherwise only a substituted text equal to "False" in
  /// any case rejects; any other text, even one that is not a boolean, selects.
  /// </summary>
  private bool CheckAssignmentSelection(StructureItemRuleAssignment structureItemRuleAssignment, TreeStructureItem<LogicTraceInfo> positionTraceTreeItem)
  {
   if (string.IsNullOrEmpty(structureItemRuleAssignment.Selection) == false)
   {
    string traceText = Substituter.Substitute(structureItemRuleAssignment.Selection);
    if (traceText.Equals(false.ToString(), StringComparison.OrdinalIgnoreCase))
    {
     TreeStructureItem<LogicTraceInfo> resultTraceTreeItem = AddLogicTraceInfo(positionTraceTreeItem, "Result");
     AddLogicTraceInfo(resultTraceTreeItem, "Selection", false, structureItemRuleAssignment.Selection, traceText);
     return false;
    }
   }
   return true;
  }

  /// <summary>
  /// Only acts when the EnableExternalConfiguratorSupplies setting is "1" and the list is a GetAlt
  /// expression. In every other case it returns Ok with null, and SetAssignments then uses the raw
  /// list.
  /// </summary>
  private Result<string> CheckElementListAssignment(string elementList, Element element, TreeStructureItem<LogicTraceInfo> positionTraceTreeItem)
  {
   string elementListByGetAltExpression = null;

   if (string.IsNullOrEmpty(elementList) == false)
   {
    string sysSettingEnableExternal = SysSettingsService.GetParameterValue(SysSettingsParameter.EnableExternalConfiguratorSupplies);

    if (sysSettingEnableExternal == "1" && ExpressionSubstituter.IsSpecialExpression(elementList, "GetAlt"))
    {
     SpecialExpressionEvaluatorStructureItemLogic specialExpressionEvaluator = CreateSpecialExpressionEvaluator();

     specialExpressionEvaluator.SetExpression(elementList);

     // The out value carries either the error message or, on success, the element list the
     // expression produced.
     if (specialExpressionEvaluator.EvaluateGetAlt(element, out string expressionError) == false)
     {
      TreeStructureItem<LogicTraceInfo> resultTraceTreeItem = AddLogicTraceInfo(positionTraceTreeItem, "Result");
      AddLogicTraceInfo(resultTraceTreeItem, "ElementList", false, elementList, expressionError);
      return new Error<string>(expressionError);
     }

     elementListByGetAltExpression = expressionError;
    }
   }

   return new Ok<string>(elementListByGetAltExpression);
  }

  /// <summary>
  /// Applies the rule's non-empty parts in a fixed order. The quantity comes before the element
  /// replacement, so sibling items added by the replacement copy the new quantity. Price, cost,
  /// weight and formula come after it, so they override values set from the replacement element.
  /// </summary>
  private void SetAssignments(StructureItemRuleAssignment structureItemRuleAssignment, Core.Configuration.ConfigurationItem configurationItem, TreeStructureItem<LogicTraceInfo> positionTraceTreeItem, string elementListByGetAltExpression)
  {
   TreeStructureItem<LogicTraceInfo> resultTraceTreeItem = AddLogicTraceInfo(positionTraceTreeItem, "Result");

   // Called before any assignment is written.
   configurationItem.AcceptChanges();

   if (CheckAssignmentSubstitution(structureItemRuleAssignment.Quantity, out double result))
   {
    TreeStructureItem<LogicTraceInfo> treeStructureItem = AddLogicTraceInfo(resultTraceTreeItem, "Quantity");
    treeStructureItem.Value.Expression = structureItemRuleAssignment.Quantity;
    treeStructureItem.Value.SubstitutedExpression = result.ToString("G");

    configurationItem.Quantity = null;
    configurationItem.Quantity = result;
   }

   if (string.IsNullOrEmpty(structureItemRuleAssignment.ElementList) == false)
   {
    // A list produced by GetAlt takes precedence over the rule's raw element list.
    string elementListFromSubstitution = elementListByGetAltExpression ?? structureItemRuleAssignment.ElementList;

    string errorMessage = ReplaceComponentWithElementList(configurationItem, elementListFromSubstitution);
    // On failure the trace records the message for the last element ID that could not be loaded.
    if (string.IsNullOrEmpty(errorMessage))
     AddLogicTraceInfo(resultTraceTreeItem, "ReplaceElement", null, structureItemRuleAssignment.ElementList,
      elementListFromSubstitution);
    else
     AddLogicTraceInfo(resultTraceTreeItem, "ReplaceElement", false, structureItemRuleAssignment.ElementList, errorMessage);
   }

   if (string.IsNullOrEmpty(structureItemRuleAssignment.Userfield1) == false)
   {
    // User field assignments are substituted as text and stored without evaluation.
    configurationItem.BU01 =  Substituter.Substitute(structureItemRuleAssignment.Userfield1);
    AddLogicTraceInfo(resultTraceTreeItem, "Userfield1", null, structureItemRuleAssignment.Userfield1, configurationItem.BU01);
   }

   if (string.IsNullOrEmpty(structureItemRuleAssignment.Userfield2) == false)
   { 
    configurationItem.BU02 =  Substituter.Substitute(structureItemRuleAssignment.Userfield2);
    AddLogicTraceInfo(resultTraceTreeItem, "Userfield2", null, structureItemRuleAssignment.Userfield2, configurationItem.BU02);
   }

   if (CheckAssignmentSubstitution(structureItemRuleAssignment.PricePerPiece, out result))
   {
    configurationItem.PricePerPiece = result;
    AddLogicTraceInfo(resultTraceTreeItem, "Price per piece", null, structureItemRuleAssignment.PricePerPiece,result.ToString("G"));
   }

   if (CheckAssignmentSubstitution(structureItemRuleAssignment.CostPerPiece, out result))
   {
    configurationItem.CostPerPiece = result;
    AddLogicTraceInfo(resultTraceTreeItem, "Cost per piece", null, structureItemRuleAssignment.CostPerPiece, result.ToString("G"));
   }

   if (CheckAssignmentSubstitution(structureItemRuleAssignment.Weight, out result))
   {
    configurationItem.WeightPerPiece = result;
    AddLogicTraceInfo(resultTraceTreeItem, "Weight", null, structureItemRuleAssignment.Weight, result.ToString("G"));
   }

   // Formula statements run last, so they see every value assigned above.
   if (string.IsNullOrEmpty(structureItemRuleAssignment.Formula) == false)
   {
    EvaluateExpressionOfFormula(structureItemRuleAssignment.Formula, configurationItem, resultTraceTreeItem);
   }
  }

  /// <summary>
  /// Overwrite an existing configuration item with data from an element definition
  /// </summary>
  /// <param name="elementList">One or several "|"-seperated elements to replace the existing configuration item</param>
  private string ReplaceComponentWithElementList(Core.Configuration.ConfigurationItem configurationItem, string elementList)
  {
   // After substitution, the first element found overwrites this item. Each further one is added
   // as a sibling under the same parent, with the item's quantity and Logic origin. For example,
   // "A|B|C" turns the item into A and adds B and C beside it.
   elementList = Substituter.Substitute(elementList);
   string[] elementListParts = elementList.Split("|");

   bool renameParent = true;
   Core.Configuration.ConfigurationItem parentConfigurationItem = configurationItem.Parent;
   string errorMessage = null;

   foreach (string elementID in elementListParts)
   {
    Element currentElement = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IdentityServiceExtensions.Repository<IElementsRepository>(_identityService).LoadByElementID(elementID);

    // A missing ID is recorded and skipped. If the first ID is missing, renameParent stays true,
    // so the next element found overwrites the item instead.
    if (currentElement == null)
    {
     errorMessage = "Element not found for replacing. ID = " + elementID;
     continue;
    }

    // With a reference date, the element's calculation data is loaded for that date before it is
    // copied.
    if (CurrentProposal?.ReferenceDate != null)
     ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IdentityServiceExtensions.Repository<IElementsRepository>(_identityService).LoadStammCalculationItem(currentElement, CurrentProposal?.ReferenceDate);

    if (renameParent)
    {
     // When the element is unchanged, the listed fields are reset to null before the item is
     // initialized from it again.
     if (configurationItem.InternalElementID == currentElement.InternalElementID)
     {
      // the same element can be reused

      configurationItem.CatalogueID = null;
      configurationItem.TechnicalData = null;
      configurationItem.MaterialNumber = null;
      configurationItem.GroupCharacteristics = null;
      configurationItem.TechnicalArea = null;
      configurationItem.ConfiguratorVersionID = null;
      configurationItem.CostGroup = null;
      configurationItem.TypeOfProcurement = null;
      configurationItem.IsLongLeadItem = null;
      configurationItem.OutputLevel = null;
      configurationItem.ProductPriceGroup = null;
      configurationItem.IsExternalSupplyItem = null;
      configurationItem.Department = null;
      configurationItem.Flags = null;
      configurationItem.ConstructionType = null;
      configurationItem.WeightPerPiece = null;
      configurationItem.Unit = null;
     }

     InitializeConfigurationItemFromElement(configurationItem, currentElement);

     renameParent = false;
    }
    else
    {
     // Without a parent, the helper returns null and no sibling is added.
     TreeStructureItem<Core.Configuration.ConfigurationItem> newTreeStructureItem = AddNewConfigurationItemAsChild(parentConfigurationItem?.TreeItem, currentElement);

     if (newTreeStructureItem != null)
     {
      newTreeStructureItem.Value.Quantity = configurationItem.Quantity;
      newTreeStructureItem.Value.Origin = (int)ConfigurationItemOrigins.Logic;
     }
    }
   }

   return errorMessage;
  }

  /// <summary>
  /// Splits the formula on semicolons outside quoted parts, trims each statement, and dispatches it
  /// by its case-insensitive name prefix. Statements with an empty or unrecognized prefix are set
  /// on the evaluator but not evaluated.
  /// </summary>
  private void EvaluateExpressionOfFormula(string expression, Core.Configuration.ConfigurationItem configurationItem, TreeStructureItem<LogicTraceInfo> resultTraceTreeItem)
  {
   if (string.IsNullOrEmpty(expression))
    return;

   // One evaluator serves all statements, so its ResultTraceInfos collect the results of the whole
   // formula.
   SpecialExpressionEvaluatorStructureItemLogic specialExpressionEvaluator = CreateSpecialExpressionEvaluator();

   List<string> expressions = ExpressionSubstituter.SplitTextIgnoreQuotedParts(expression, ';').ToList();
   foreach (string curExpression in expressions)
   {
    string trimmedExpression = curExpression.Trim();
    if (string.IsNullOrEmpty(trimmedExpression))
     continue;

    specialExpressionEvaluator.SetExpression(trimmedExpression, configurationItem);

    if (trimmedExpression.StartsWith("SetField", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetField();
    else if (trimmedExpression.StartsWith("SetInheritAttr", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetInheritAttr();
    else if (trimmedExpression.StartsWith("SetBools", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetBools();
    else if (trimmedExpression.StartsWith("SetAttr", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetAttr();
    else if (trimmedExpression.StartsWith("SetAO", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetAO();
    else if (trimmedExpression.StartsWith("SetQtx", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetQtx();
    else if (trimmedExpression.StartsWith("SetCalcData", StringComparison.OrdinalIgnoreCase))
     specialExpressionEvaluator.EvaluateSetCalcData();
   }

   // Traced entries are numbered from 1 in the order the evaluator recorded them.
   for (int i = 0; i < specialExpressionEvaluator.ResultTraceInfos.Count; i++)
   {
    LogicTraceInfo logicTraceInfo = specialExpressionEvaluator.ResultTraceInfos[i];
    AddLogicTraceInfo(resultTraceTreeItem, $"Formula [{i + 1}]", logicTraceInfo.IsValid, logicTraceInfo.Expression, logicTraceInfo.SubstitutedExpression);
   }
  }

  /// <summary>
  /// Returns null when the construction kit item has no element, which leaves the structure item
  /// unselected and skips its children.
  /// </summary>
  private TreeStructureItem<Core.Configuration.ConfigurationItem> AddConfigurationItem(LogicStructureItem logicStructureItem, TreeStructureItem<Core.Configuration.ConfigurationItem> parentConfigurationItem)
  {
   TreeStructureItem<Core.Configuration.ConfigurationItem> newTreeItem = null;

   if (logicStructureItem.ConstructionKitItem.Element != null)
   {
    newTreeItem = AddNewConfigurationItemAsChild(parentConfigurationItem, logicStructureItem.ConstructionKitItem.Element);
   }

   return newTreeItem;
  }

  /// <summary>
  /// Quantity and CatalogueID from the kit overwrite the element's values only when they are set.
  /// MasterStructureItemID links the result back to its structure item.
  /// </summary>
  private static void InitConfigurationItemFromConstructionKitItem(Core.Configuration.ConfigurationItem configurationItem, Core.Constructionkit.ConstructionKitItem constructionKitItem)
  {
   if (constructionKitItem.Quantity.HasValue)
    configurationItem.Quantity = constructionKitItem.Quantity;

   if (string.IsNullOrEmpty(constructionKitItem.CatalogueID) == false)
    configurationItem.CatalogueID = constructionKitItem.CatalogueID;

   configurationItem.MasterStructureItemID = constructionKitItem.MasterStructureItemID;
   configurationItem.Origin = (int)ConfigurationItemOrigins.Logic;
  }

  /// <summary>
  /// The element initialization happens inside AddConfigurationItem, before the kit values are
  /// applied, so the kit values win.
  /// </summary>
  private TreeStructureItem<Core.Configuration.ConfigurationItem> AddAndInitConfigurationItem(LogicStructureItem logicStructureItem, TreeStructureItem<Core.Configuration.ConfigurationItem> parentConfigurationItem)
  {
   TreeStructureItem<Core.Configuration.ConfigurationItem> newTreeItem = AddConfigurationItem(logicStructureItem, parentConfigurationItem);

   if (newTreeItem != null)
   {
    InitConfigurationItemFromConstructionKitItem(newTreeItem.Value, logicStructureItem.ConstructionKitItem);
   }

   return newTreeItem;
  }

  /// <summary>
  /// Returns null without a destination. The new item gets its own empty var fields and dictionary
  /// and is initialized from the element before it is inserted. Items that have a configurator are
  /// marked NotYetChecked01.
  /// </summary>
  public TreeStructureItem<Core.Configuration.ConfigurationItem> AddNewConfigurationItemAsChild(TreeStructureItem<Core.Configuration.ConfigurationItem> destTreeItem, Element element)
  {
   if (destTreeItem == null)
    return null;

   var newConfigurationItem = new Core.Configuration.ConfigurationItem(DataRepository.Provider, true)
                              {
                               ComponentVarfields = new ComponentVarFields(),
                               Dictionary = new ComponentDictionary()
                              };
   
   var newTreeItem = new TreeStructureItem<Core.Configuration.ConfigurationItem>(destTreeItem.Owner) { Value = newConfigurationItem };

   if (element != null)
    InitializeConfigurationItemFromElement(newConfigurationItem, element);

   if (newTreeItem.Value.HasConfigurator)
    newTreeItem.Value.ConfiguratorValidity = ConfiguratorValidityStatus.NotYetChecked01;

   destTreeItem.Owner.Insert(newTreeItem, destTreeItem, TreeStructureItemInsertMode.AddChild);

   return newTreeItem;
  }

  /// <summary>
  /// Returns null for an unknown ID, -1 when no rule matches, and otherwise the number of the first
  /// matching rule. The trace item passed in is not part of the trace tree, so the main trace stays
  /// unchanged.
  /// </summary>
  public int? EvaluateSingleStructureItem(Guid masterStructureItemID)
  {
   LogicStructureItem logicStructureItem = null;

   if (DictionaryLogicStructureItems != null && DictionaryLogicStructureItems.ContainsKey(masterStructureItemID))
    logicStructureItem = DictionaryLogicStructureItems[masterStructureItemID];

   if (logicStructureItem == null)
    return null;

   int? ruleNumber = -1;

   foreach (LogicRule rule in logicStructureItem.StructureItemLogicRules)
   {
    var evaluateTraceInfo = new TreeStructureItem<LogicTraceInfo>();
    if (EvaluateRule(rule, evaluateTraceInfo))
    {
     ruleNumber = rule.RuleNumber;
     break;
    }
   }

   return ruleNumber;
  }

  /// <summary>
  /// Each mask is substituted only when it is set. Empty masks leave the proposal's current codes
  /// unchanged.
  /// </summary>
  public void SubstituteProposalHeaderData()
  {
   if (string.IsNullOrEmpty(LogicConfiguratorItem.ProductCodeMask) == false)
    CurrentProposal.ProductCode = Substituter.Substitute(LogicConfiguratorItem.ProductCodeMask);

   if (string.IsNullOrEmpty(LogicConfiguratorItem.VariantCodeMask) == false)
    CurrentProposal.VariantCode = Substituter.Substitute(LogicConfiguratorItem.VariantCodeMask);
  }

  /// <summary>
  /// Attribute definition values are loaded only when the element does not carry them yet.
  /// </summary>
  private void InitializeConfigurationItemFromElement(Core.Configuration.ConfigurationItem newConfigurationItem, Element element)
  {
   if (element.AttributeDefinitionValues == null)
   {
    ElementHelper.LoadAttributeDefinitionValues(element, _identityService.ToCoreStartupInfo());
   }

   newConfigurationItem.Initialize(element, _identityService.LoginLanguage);
   // Custom definition values of the new item are filled from the element after the standard
   // initialization.
   _customDefinitionsService.GetComponentCustomValues(newConfigurationItem).InitializeFromElementCustomDefinitionValue(element);
  }
  

  /// <summary>
  /// A new evaluator is made on each call, but it shares this executer's Substituter and services.
  /// </summary>
  private SpecialExpressionEvaluatorStructureItemLogic CreateSpecialExpressionEvaluator()
  {
   return new SpecialExpressionEvaluatorStructureItemLogic(Substituter, SysSettingsService, _customDefinitionsService, _sysCodesService, _identityService, _elementsService);
  }
 }
}
