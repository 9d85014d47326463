/*
 * LogicExecuter is the abstract base for evaluating configurator rules. It keeps almost no state
 * of its own: attributes, lookups, formulas, the proposal and the substituter all live in the
 * LogicExecuterSettings of an owner logic service, which it reaches through the callback stored by
 * Init. It builds LogicAttributes from a configurator item, filtered by version, and fills their
 * values from global attributes. It evaluates rules by substituting both sides of each condition
 * and comparing them, and records every step in a trace tree. Init must run before any member that
 * reads LogicExecuterSettings, and CreateLogicAttributes must run before EvaluateRule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Autofac;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    [IsScriptRelevant]
    public abstract class LogicExecuter : ServiceBase, IDisposable
    {
        //Constants
        #region
        internal const string SpecialExpressionGetMax = "GetMax";
        internal const string SpecialExpressionGetAttrCount = "GetAttrCount";
        #endregion

        //Fields
        #region
        private readonly object _lock = new object();

        private ILBUsersService _lbUsersService;
        private ICheckSubstitutionFieldSyntax _checkSubstitutionFieldSyntax;

        /// <summary>
        /// Backing field for ScriptingService; null until the property is first read.
        /// </summary>
        private IScriptingService clu;
        #endregion


        //Properties
        #region
        private IScriptingService ScriptingService
        {
            // Resolved from the component context on first access only; later reads return the
            // cached instance.
            get { return clu ??= _componentContext.Resolve<IScriptingService>(); }
        }

        /// <summary>
        /// Unlike CurrentProposal, this has no null-conditional, so reading it before Init has
        /// provided an owner with settings throws NullReferenceException. The same holds for
        /// Lookups and Formulas.
        /// </summary>
        public LogicAttributes LogicAttributes
        {
            get { return LogicExecuterSettings.LogicAttributes; }
        }

        public LogicConfiguratorItem LogicConfiguratorItem
        {
            get { return LogicExecuterSettings.LogicConfiguratorItem; }
        }

        public Proposal CurrentProposal
        {
            get
            {
                // Null when no owner service or settings are available yet.
                return LogicExecuterSettings?.CurrentProposal;
            }
        }
        
        public Project ProjectOfCurrentProposal
        {
            get
            {
                return LogicExecuterSettings?.ProjectOfCurrentProposal;
            }
        }
        
        public ConfigurationItem StartConfigurationItem
        {
            get
            {
                return LogicExecuterSettings?.StartConfigurationItem;
            }
        }

        public Hashtable Lookups
        {
            get { return LogicExecuterSettings.Lookups; }
        }

        public Hashtable Formulas
        {
            get { return LogicExecuterSettings.Formulas; }
        }

        internal ConfiguratorLogicServiceBase OwnerLogicService
        {
            // The callback runs on every access. The result is null if Init was not called or if
            // the owner is not a ConfiguratorLogicServiceBase.
            get { return GetOwnerLogicService?.Invoke() as ConfiguratorLogicServiceBase; }
        }

        /// <summary>
        /// Virtual so derived executers can supply settings from somewhere other than the owner
        /// service.
        /// </summary>
        protected virtual LogicExecuterSettings LogicExecuterSettings
        {
            get { return OwnerLogicService?.LogicExecuterSettings; }
        }

        public abstract TreeStructure<LogicTraceInfo> TreeLogicTrace { get; set; }

        /// <summary>
        /// Set by Init. Storing a function rather than a reference means the owner is looked up
        /// again on every access.
        /// </summary>
        private Func<IConfiguratorLogicService> GetOwnerLogicService;
        #endregion

        //Constructors
        #region
        /// <summary>
        /// This class is intended to not be created with the new operator (For example: var x = new LogicExecuter()),
        /// it should be created using the CreateLogicAttributes method of the ConfiguratorLogicServiceBase derived service.
        /// </summary>
        protected LogicExecuter(IComponentContext componentContext,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax,
            ISysSettingsService sysSettingsService,
            ICustomDefinitionsService customDefinitionsService,
            ILBUsersService lbUsersService,
            IIdentityService identityService,
            ICachingService cachingService)
            :base(identityService)
        {
            // The component context is kept so the scripting service can be resolved lazily.
            _componentContext = componentContext;
            _checkSubstitutionFieldSyntax = checkSubstitutionFieldSyntax;
            SysSettingsService = sysSettingsService;
            _lbUsersService = lbUsersService;
        }
        #endregion

        //Methods
        #region
        public void Dispose()
        {
            // Drops the service references before the base disposal; any later use of the
            // substituter or user lookup through this instance will then fail.
            _checkSubstitutionFieldSyntax = null;
            SysSettingsService = null;
            _lbUsersService = null;

            base.Dispose();
        }

        protected void ClearLogicTrace()
        {
            // After this, adding a trace entry with a null parent needs TreeLogicTrace to be
            // assigned again, because AddLogicTraceInfoThreadSafe dereferences its Root.
            TreeLogicTrace = null;
        }

        /// <summary>
        /// Adds a trace entry such as "Rule 3" or "Rule ELSE". An else rule is true at once,
        /// without checking conditions. Any other rule is the AND of its conditions and stops at
        /// the first false one, so later conditions get no trace entry.
        /// </summary>
        protected bool EvaluateRule(LogicRule rule, TreeStructureItem<LogicTraceInfo> parentTraceTreeItem)
        {
            var ruleTraceEntry = AddLogicTraceInfo(parentTraceTreeItem, "Rule {0}", rule.IsElseRule() ? "ELSE" : rule.RuleNumber.ToString());
            ruleTraceEntry.Value.IsValid = true;
            if (rule.IsElseRule()) return true;

            foreach (var condition in rule.Conditions)
            {
                if (!CompareCondition(condition, ruleTraceEntry))
                {
                    ruleTraceEntry.Value.IsValid = false;
                    return false;
                }
            }
            return true;
        }

        private bool CompareCondition(RuleCondition condition, TreeStructureItem<LogicTraceInfo> parentTraceTreeItem)
        {
            // A condition without a condition attribute is false and leaves no trace entry.
            if (condition.RuleConditionAttribute == null) return false;
            var traceTreeItem = AddLogicTraceInfo(parentTraceTreeItem, "Condition {0}", condition.RuleConditionAttribute.ConditionNumber);
            traceTreeItem.Value.Expression = condition.GetConditionAsString();
            traceTreeItem.Value.IsValid = false;
            
            LogicAttribute attr = null;
            // The lookup is skipped for an empty name or the literal "TRUE" in any case. attr then
            // stays null and is passed as null to the second-expression substitution.
            if (!string.IsNullOrEmpty(condition.RuleConditionAttribute.AttributeName) && !condition.RuleConditionAttribute.AttributeName.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
            {
                attr = LogicAttributes.FindByName(condition.RuleConditionAttribute.AttributeName);
            }

            // A condition on an attribute with an empty value is false whatever the operator, even
            // "<>". The trace entry keeps IsValid false.
            if(attr != null && attr.IsValueEmpty())
                return false;


            bool substitutedSecondDecValues;
            // The data type is derived from the first expression only. The out flag, when set
            // together with Checkbox, selects the set comparison further down.
            var type = Substituter.DataTypeOfSubstitutedValue(condition.FirstExpression, out substitutedSecondDecValues);

            var substitutedFirstExpression = Substituter.Substitute(condition.FirstExpression);
            var substitutedSecondExpression = condition.SecondExpression;

            // For a checkbox right side like "A|B", each piece is substituted on its own with the
            // attribute as context and then rejoined with pipes.
            if (type == LogicAttributeType.Checkbox &&
                substitutedSecondExpression.Contains("|")) //checkboxes with multiple values
            {
                var parts = ExpressionComparer.SplitExpressionByPipe(substitutedSecondExpression);
                for (var i = 0; i < parts.Length; i++)
                    parts[i] = Substituter.Substitute(parts[i], attr);
                substitutedSecondExpression = ExpressionComparer.JoinExpressionByPipe(parts);
            }
            else
                substitutedSecondExpression = Substituter.Substitute(condition.SecondExpression, attr);


            // Records the fully substituted form, e.g. "X = A|B", for the trace display.
            traceTreeItem.Value.SubstitutedExpression = $"{substitutedFirstExpression} {condition.Operator} {substitutedSecondExpression}";

            // An empty left side never equals a non-empty right side, whatever the type.
            if (condition.Operator == "=" && substitutedFirstExpression == "" && substitutedSecondExpression != "")
            {
                traceTreeItem.Value.IsValid = false;
                return false;
            }


            // Set comparison: every left/right pair is compared as strings for equality. For left
            // "A|B" and right "B|A", matchedVals is 2, equal to both lengths, so "=" is true. For
            // right "B|C", matchedVals is 1, so "=" is false while "<>" and "I+" are true.
            // Duplicates count more than once: left "A|A" against right "A" gives 2 matches
            // against lengths 2 and 1, so "=" is false. Any other operator yields false.
            if (type == LogicAttributeType.Checkbox && substitutedSecondDecValues)
            {
                var valsOfAttrFirstPart = ExpressionComparer.SplitExpressionByPipe(substitutedFirstExpression);
                var valsOfAttrSecondPart = ExpressionComparer.SplitExpressionByPipe(substitutedSecondExpression);
                var matchedVals = 0;
                foreach (var vOfAttF in valsOfAttrFirstPart)
                {
                    foreach (var vOfAttS in valsOfAttrSecondPart)
                    {
                        var comparer = new ExpressionComparer(vOfAttF, vOfAttS);
                        if (comparer.CompareAsString("="))
                        {
                            matchedVals++;
                        }
                    }
                }

                var result = false;
                switch (condition.Operator)
                {
                    case "=":
                        result = matchedVals == valsOfAttrFirstPart.Length && matchedVals == valsOfAttrSecondPart.Length;
                        break;
                    case "<>":
                        result = matchedVals != valsOfAttrFirstPart.Length || matchedVals != valsOfAttrSecondPart.Length;
                        break;
                    case "I+":
                        result = matchedVals > 0;
                        break;
                    case "I-":
                        result = matchedVals == 0;
                        break;
                    default:
                        result = false;
                        break;
                }

                traceTreeItem.Value.IsValid = result;
                return result;
            }


            // Without set mode, the right side is treated as alternatives: the condition holds as
            // soon as any one pipe piece satisfies the operator as a string comparison.
            if (type == LogicAttributeType.Checkbox || type == LogicAttributeType.PowerCombobox)
            {
                //Al ser expresiones múltiples a la derecha, forzamos a que se comparen todas por separado
                var rightSidePatterns = ExpressionComparer.SplitExpressionByPipe(substitutedSecondExpression);
                foreach (var rightExpression in rightSidePatterns)
                {
                    var comparer = new ExpressionComparer(substitutedFirstExpression, rightExpression);

                    if (comparer.CompareAsString(condition.Operator))
                    {
                        traceTreeItem.Value.IsValid = true;
                        return true;
                    }
                }
            }
            else if (type == LogicAttributeType.Text || type == LogicAttributeType.PowerNumeric)
            {
                // For "=", each pipe piece is first tried for numeric equality, then the whole
                // right side is checked as a numeric range. Any other operator is one numeric
                // comparison against the whole right side.
                if (condition.Operator == "=" )
                {
                    if (substitutedSecondExpression.Contains("|"))
                    {
                        //Los valores decimales en checkboxes son multiples separados por |
                        //En este caso de texto, nunca deberian contemplarse asi, asi que simplemente lo pongo para que
                        //se comparen por separado de todas maneras y sin riesgo a que no lo haga cuando son varios
                        var rightSidePatterns = ExpressionComparer.SplitExpressionByPipe(substitutedSecondExpression);
                        foreach (var rightExpression in rightSidePatterns)
                        {
                            var comparer = new ExpressionComparer(substitutedFirstExpression, rightExpression);

                            if (comparer.CompareAsDouble("="))
                            {
                                traceTreeItem.Value.IsValid = true;
                                return true;
                            }
                        }
                    }

                    if (ExpressionComparer.IsNumericExpressionInRange(substitutedFirstExpression, substitutedSecondExpression))
                    {
                        traceTreeItem.Value.IsValid = true;
                        return true;
                    }
                }
                else
                {
                    var comparer = new ExpressionComparer(substitutedFirstExpression, substitutedSecondExpression);
                    if (comparer.CompareAsDouble(condition.Operator))
                    {
                        traceTreeItem.Value.IsValid = true;
                        return true;
                    }
                }
            }

            // Reached for other types, or when no comparison matched; the trace entry keeps
            // IsValid false.
            return false;
        }

        /// <summary>
        /// Builds from the current LogicConfiguratorItem and stores the result in the shared
        /// settings. On failure the settings are left unchanged and the build error is wrapped.
        /// </summary>
        public Result CreateLogicAttributes(string language, string version = null)
        {
            var resultBuildLogicAttributes = BuildLogicAttributes(LogicConfiguratorItem, language, version);

            if (!resultBuildLogicAttributes.Successful)
                return new Error(resultBuildLogicAttributes);

            LogicExecuterSettings.LogicAttributes = resultBuildLogicAttributes.Value;

            return new Ok();
        }

        /// <summary>
        /// Walks every group against every attribute. An attribute is kept only when its group ID
        /// matches a non-null group and, if a version is given, it is valid for that version.
        /// Attributes whose group is absent are never added. The matching group is written onto the
        /// input attribute. Range items are filled only when Add accepts the attribute. Any
        /// exception becomes an Error result rather than propagating.
        /// </summary>
        public static Result<LogicAttributes> BuildLogicAttributes(LogicConfiguratorItem logicConfiguratorItem, string language, string version)
        {
            try
            {
                var logicAttributes = new LogicAttributes();
                foreach (var attributeGroup in logicConfiguratorItem.ConfiguratorAttributeGroups)
                {
                    if (attributeGroup != null)
                    {
                        foreach (var attribute in logicConfiguratorItem.ConfiguratorAttributes)
                        {
                            if (attribute.AttributeGroupID == attributeGroup.AttributeGroupID)
                            {
                                attribute.ConfiguratorAttributeGroup = attributeGroup;
                                if (string.IsNullOrEmpty(version) ||
                                    ConfiguratorHelper.MatchToLimits(attribute.ValidFrom, attribute.ValidTo, version))
                                {
                                    var logicAttribute = new LogicAttribute(attribute);
                                    if (logicAttributes.Add(logicAttribute))
                                    {
                                        if (logicAttribute.HasRange())
                                        {
                                            // Values are taken in SequentialNumber order, so for
                                            // duplicate codes the kept one is the lowest sequence
                                            // number that passes the version filter.
                                            foreach (var attributeValue in attribute.ConfiguratorAttributeValues
                                                .OrderBy(item => item.SequentialNumber))
                                            {
                                                if (string.IsNullOrEmpty(version) ||
                                                    ConfiguratorHelper.MatchToLimits(attributeValue.ValidFrom,
                                                        attributeValue.ValidTo, version))
                                                {
                                                    // If AttributeValue Codes are duplicated, the first one is kept.
                                                    if (!logicAttribute.RangeItems.ContainsValue(attributeValue.AttributeValue))
                                                    {
                                                        // The description is set on the source value object
                                                        // for the requested language before it is wrapped in
                                                        // a range item.
                                                        attributeValue.SetCurrentDescriptionByLanguage(language);
                                                        logicAttribute.RangeItems.Add(new LogicAttributeRangeItem(attributeValue));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return new Ok<LogicAttributes>(logicAttributes);
            }
            catch (Exception ex)
            {
                return new Error<LogicAttributes>(ex);
            }
        }

        /// <summary>
        /// Groups global attributes by ConfiguratorAttributeID, keeping their original order within
        /// each list. Entries without an ID are skipped. Null input returns null, which
        /// AssignValuesFromGlobalAttributesToLogicAttribute treats as nothing to assign.
        /// </summary>
        public static Dictionary<Guid, List<GlobalAttribute>> BuildConfiguratorAttributeIDsList(GlobalAttributes globalAttributes)
        {
            if (globalAttributes == null)
                return null;

            var dictionary = new Dictionary<Guid, List<GlobalAttribute>>();
            foreach (var item in globalAttributes.ToList())
            {
                if (item.ConfiguratorAttributeID != null)
                {
                    var key = (Guid)item.ConfiguratorAttributeID;
                    if (dictionary.ContainsKey(key))
                    {
                        dictionary[key].Add(item);
                    }
                    else
                    {
                        dictionary.Add(key, new List<GlobalAttribute>(){item});
                    }
                }
            }


            return dictionary;
        }

        /// <summary>
        /// A null dictionary leaves the logic attribute untouched. An ID with no entries gets an
        /// empty list, so AttributeValue and SpecialRequirement become empty strings while
        /// ValueSource and the other metadata stay as they were.
        /// </summary>
        public static void AssignValuesFromGlobalAttributesToLogicAttribute(Dictionary<Guid, List<GlobalAttribute>> configuratorAttributeIDs, LogicAttribute logicAttribute)
        {
            if (configuratorAttributeIDs == null)
                return;

            if (!configuratorAttributeIDs.TryGetValue(logicAttribute.ConfiguratorAttribute.ConfiguratorAttributeID, out var attributes))
            {
                attributes = new List<GlobalAttribute>();
            }

            // For a single-select attribute only the last global value survives. [A,B,C] is
            // reversed to [C,B,A], then indices 2 and 1 are marked deleted and removed, leaving
            // [C]. The list is the one held in the dictionary, so the dictionary entry shrinks
            // too.
            if (attributes.Count > 1 && !logicAttribute.IsMultiselect)
            {
                //delete all the atribute values except the last one
                attributes.Reverse();
                for (var i = attributes.Count - 1; i > 0; i--)
                {
                    var item = attributes[i];
                    item.MarkAsDeleted();
                    attributes.Remove(item);
                }
            }

            var attrColl = new GlobalAttributes(attributes);

            // Multiple values are joined with pipes, e.g. A and B give "A|B". Empty special
            // requirements are left out of their join.
            logicAttribute.AttributeValue = string.Join("|", attrColl.Select(item => item.AttributeValue));
            logicAttribute.SpecialRequirement = string.Join("|", attrColl.Where(item => !string.IsNullOrEmpty(item.SpecialRequirement)).Select(item => item.SpecialRequirement));

            // Metadata is copied from the first remaining entry only, even when a multiselect
            // attribute has several.
            if (attrColl.Count > 0)
            {
                var valueSource = attrColl[0].ValueSource;
                if (valueSource != null)
                    logicAttribute.ValueSource = (LogicAttributeValueSource) valueSource;

                logicAttribute.RequirementStatus = attrColl[0].RequirementStatus;
                logicAttribute.InformationText = attrColl[0].InformationText;

                if (logicAttribute.HasSpecialValues)
                {
                    // Special values count as allowed when at least one range item flagged as a
                    // special value has its code among the assigned global values.
                    logicAttribute.RangeItems.HasSpecialValuesAllowed = logicAttribute.RangeItems.Any(item => item.MasterDataLogicAttributeRangeItem.IsSpecialValue && attrColl.Any(globalAttribute => globalAttribute.AttributeValue == item.AttributeValue));
                }

                logicAttribute.ModifyDate = attrColl[0].ModifyDate;
                logicAttribute.ModifierID = attrColl[0].ModifierID;
            }
        }

        public static void AssignValuesFromGlobalAttributesToLogicAttributes(GlobalAttributes globalAttributes, LogicAttributes logicAttributes)
        {
            // The dictionary is built once and reused for every attribute; ToArray iterates over a
            // snapshot of the collection.
            var configuratorAttributeIDs = BuildConfiguratorAttributeIDsList(globalAttributes);

            foreach (var logicAttribute in logicAttributes.ToArray())
            {
                AssignValuesFromGlobalAttributesToLogicAttribute(configuratorAttributeIDs, logicAttribute);
            }
        }

        /// <summary>
        /// The dependency builder gets the current attributes, this executer and the lazily
        /// resolved scripting service. Exceptions are returned as an Error.
        /// </summary>
        public Result BuildDependencies()
        {
            try
            {
                var depBuilder = new DependencyBuilder(LogicAttributes, this, ScriptingService);
                return depBuilder.BuildDependencies();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        protected TreeStructureItem<LogicTraceInfo> AddLogicTraceInfo(TreeStructureItem<LogicTraceInfo> parentTraceInfo, string description, params object[] arg)
        {
            // string.Format runs only when arguments are given, so a description containing braces
            // can be passed without arguments. The new item is returned so callers can nest
            // children under it.
            var newLogicTraceInfo = new LogicTraceInfo {Description = arg.Any() ? string.Format(description, arg) : description};
            return AddLogicTraceInfoThreadSafe(parentTraceInfo, newLogicTraceInfo);
        }

        protected void AddLogicTraceInfo(TreeStructureItem<LogicTraceInfo> parentTraceInfo,
            string description, bool? isValid, string expression = null, string substitutedExpression = null)
        {
            var newLogicTraceInfo = new LogicTraceInfo { Description = description, IsValid = isValid, Expression = expression, SubstitutedExpression = substitutedExpression };
            AddLogicTraceInfoThreadSafe(parentTraceInfo, newLogicTraceInfo);
        }

        protected void AddBoolLogicTraceInfo(TreeStructureItem<LogicTraceInfo> parentTraceInfo, string description, string expression, bool substitutedExpression)
        {
            // The boolean result is stored as "true" or "false" in SubstitutedExpression, and
            // IsValid stays null.
            AddLogicTraceInfo(parentTraceInfo, description, null, expression,
                substitutedExpression.ToString().ToLower());
        }

        private TreeStructureItem<LogicTraceInfo> AddLogicTraceInfoThreadSafe(TreeStructureItem<LogicTraceInfo> parentTraceInfo, LogicTraceInfo logicTraceInfo)
        {
            lock (_lock)
            {
                // A null parent attaches the entry under the root item of TreeLogicTrace, which
                // must then be set.
                if (parentTraceInfo == null)
                {
                    return TreeLogicTrace.Root.RootTreeItem.Children.Add(logicTraceInfo);
                }

                return parentTraceInfo.Children.Add(logicTraceInfo);
            }

        }

        public ConfiguratorLookup FindLookupByName(string lookupName)
        {
            // The name is upper-cased before the lookup, so the table is expected to hold
            // upper-case keys. A null name throws, and an unknown name returns null.
            lookupName = lookupName.ToUpper();
            if (Lookups.ContainsKey(lookupName))
            {
                return (ConfiguratorLookup)Lookups[lookupName];
            }
            return null;
        }

        public ConfiguratorFormula FindFormulaByName(string formulaName)
        {
            // Same upper-case lookup as FindLookupByName, here against Formulas.
            formulaName = formulaName.ToUpper();
            if (Formulas.ContainsKey(formulaName))
            {
                return (ConfiguratorFormula)Formulas[formulaName];
            }
            return null;
        }
        public virtual Result ClearQueryCache()
        {
            try
            {
                // Reading Substituter may create one first, so this also works before any
                // substitution has run. Exceptions are returned as an Error.
                Substituter?.ClearQueryCache();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        public LBUser FindLBUser(Guid userID)
        {
            // Fetches the full user list on each call and searches it linearly. Returns null when
            // no user has that ID.
            return _lbUsersService.GetAllLBUsers().FirstOrDefault(item => item.UserID == userID);
        }

        public bool IsValidFieldSyntax(string field)
        {
            // Delegates to the shared substituter, creating it if none exists yet.
            return Substituter.IsValidFieldSyntax(field);
        }

        #endregion

        /// <summary>
        /// Only stores the callback. Members that go through LogicExecuterSettings depend on this
        /// having been called.
        /// </summary>
        public Result Init(Func<IConfiguratorLogicService> getOwnerLogicService)
        {
            try
            {
                GetOwnerLogicService = getOwnerLogicService;
                return new Ok();
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }

        private readonly IComponentContext _componentContext;

        /// <summary>
        /// Assigned in the constructor and set to null again in Dispose.
        /// </summary>
        protected ISysSettingsService SysSettingsService { get; private set; }

        /// <summary>
        /// The substituter is cached in the settings, so every executer sharing those settings uses
        /// the same instance. It is created on first access with the SubmissionParameter1 system
        /// setting and Owner set to this, so the first executer to read it becomes its owner.
        /// </summary>
        internal ExpressionSubstituter Substituter
        {
            get
            {
                if (LogicExecuterSettings.Substituter != null)
                {
                    return LogicExecuterSettings.Substituter;
                }

                var submissionParameter1 = SysSettingsService.GetParameterValue(SysSettingsParameter.SubmissionParameter1);

                LogicExecuterSettings.Substituter = new ExpressionSubstituter(_checkSubstitutionFieldSyntax, submissionParameter1, IdentityService)
                {
                    Owner = this
                };
                
                return LogicExecuterSettings.Substituter;
            }
        }
    }
}
