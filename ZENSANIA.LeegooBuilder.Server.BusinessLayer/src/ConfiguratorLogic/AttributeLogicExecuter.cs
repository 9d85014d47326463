/*
 * Runs a configurator's attribute rules over the logic attributes and then updates the validity
 * status of configuration items that depend on changed values. Each attribute is evaluated only
 * after its influencing attributes are processed; after it is set, its dependent and bidirectional
 * partner attributes are evaluated recursively, under a counter that stops endless bidirectional
 * loops. Suspension depth, the running flag, the bidirectional counters and the GetAttr usage
 * cache live in the AttributeLogicExecuterStatus of OwnerLogicService, not in this instance.
 * Callers bracket bulk changes with BeginUpdateLogic and EndUpdateLogic, and the final run only
 * does work once the suspension depth falls back to zero.
 */
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.AttributeConfiguration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Evaluates attribute logic rules for the current configurator. Status is read from and
    /// written to the owner's shared status object, so OwnerLogicService must be set before any
    /// run, suspension or wait method is called; otherwise the wrapper properties below dereference
    /// null.
    /// </summary>
    public class AttributeLogicExecuter : LogicExecuter, IAttributeLogicExecuter
    {
        // ReSharper disable RemoveToList.3
        // ReSharper disable ConvertIfStatementToNullCoalescingExpression

        #region fields

        private readonly IIdentityService _identityService;

        // for bidirectional dependet attributes
        private int LimitBidirectionalEvaluations { get; set; } = 200;

        /// <summary>
        /// Starts as null and is resolved from the container the first time ScriptEvaluator is
        /// used, which happens only when a formula contains Execute.
        /// </summary>
        private IConfiguratorScriptEvaluator _scriptEvaluator;
        /// <summary>
        /// Kept only so the script evaluator can be resolved lazily.
        /// </summary>
        private readonly IComponentContext _componentContext;
        #endregion

        #region properties

        /// <summary>
        /// Null when no owner logic service is set. Every wrapper property below dereferences this
        /// value directly.
        /// </summary>
        private AttributeLogicExecuterStatus AttributeLogicExecuterStatus => this.OwnerLogicService?.AttributeLogicExecuterStatus;
        /// <summary>
        /// Nesting depth of BeginUpdateLogic calls. Run does nothing while it is above zero.
        /// </summary>
        private int SuspendLogicCounter
        {
            get => AttributeLogicExecuterStatus.SuspendLogicCounter;
            set => AttributeLogicExecuterStatus.SuspendLogicCounter = value;
        }
        /// <summary>
        /// Holds the attribute name only while RunForSingleAttribute is active, and is passed to
        /// the ClearManual formula handler. Every exit path of that method sets it back to null.
        /// </summary>
        private string AttributeNameForSingleLogicRun
        {
            get => AttributeLogicExecuterStatus.AttributeNameForSingleLogicRun;
            set => AttributeLogicExecuterStatus.AttributeNameForSingleLogicRun = value;
        }
        /// <summary>
        /// Polled by WaitForLogicFinished. While it is true, SnapshotLogicAttributeValue records
        /// nothing, so snapshots keep the value from before the run.
        /// </summary>
        private bool IsLogicRunning
        {
            get => AttributeLogicExecuterStatus.IsLogicRunning;
            set => AttributeLogicExecuterStatus.IsLogicRunning = value;
        }
        /// <summary>
        /// Counts bidirectional re-evaluations since the last reset in RunEvaluateAttribute.
        /// EvaluateBidirectionalAttributes fails once it passes LimitBidirectionalEvaluations.
        /// </summary>
        private int BidirectionalEvaluationCount
        {
            get => AttributeLogicExecuterStatus.BidirectionalEvaluationCount;
            set => AttributeLogicExecuterStatus.BidirectionalEvaluationCount = value;
        }
        /// <summary>
        /// Names of the attributes met during the last 20 bidirectional evaluations before the
        /// limit. They are put into the overflow error so the loop can be identified.
        /// </summary>
        private List<string> LastEvaluatedBidirectionalAttributes
        {
            get => AttributeLogicExecuterStatus.LastEvaluatedBidirectionalAttributes;
            set => AttributeLogicExecuterStatus.LastEvaluatedBidirectionalAttributes = value;
        }

        /// <summary>
        /// Built on first use by SetValidityStatusOfConfiguratorsByGetAttrAssignments and reused
        /// for as long as the status object lives.
        /// </summary>
        private GetAttrUsageInfos GetAttrUsageInfos
        {
            get => AttributeLogicExecuterStatus.GetAttrUsageInfos;
            set => AttributeLogicExecuterStatus.GetAttrUsageInfos = value;
        }

        /// <summary>
        /// Resolves the evaluator once and caches it in the field.
        /// </summary>
        private IConfiguratorScriptEvaluator ScriptEvaluator => _scriptEvaluator ?? (_scriptEvaluator = _componentContext.Resolve<IConfiguratorScriptEvaluator>());
        private IClientCommunicationService Client { get; }
        /// <summary>
        /// True only for a positive depth. A depth driven to zero or below by extra EndUpdateLogic
        /// calls counts as not suspended.
        /// </summary>
        public bool IsLogicSuspended => this.SuspendLogicCounter > 0;
        /// <summary>
        /// Zero when no attribute collection is loaded.
        /// </summary>
        public int InvalidAttributeCount => LogicAttributes?.CountInvalid ?? default;

        /// <summary>
        /// Reads and writes the attribute trace in the shared executer settings, not in this
        /// instance.
        /// </summary>
        public override TreeStructure<LogicTraceInfo> TreeLogicTrace
        {
            get => LogicExecuterSettings.AttributeLogicTraceInfos;
            set => this.LogicExecuterSettings.AttributeLogicTraceInfos = value;
        }
        #endregion

        #region construction and destruction

        /// <summary>
        /// Passes the shared services on to the base executer. The client, identity service and
        /// container are kept here for messages, inheritance lookups and lazy script resolution.
        /// </summary>
        public AttributeLogicExecuter(
            IComponentContext componentContext,
            ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax,
            IClientCommunicationService client,
            ISysSettingsService sysSettingsService,
            ICustomDefinitionsService customDefinitionsService,
            ILBUsersService lbUsersService,
            IIdentityService identityService,
            ICachingService cachingService) : base(componentContext, checkSubstitutionFieldSyntax, sysSettingsService, customDefinitionsService, lbUsersService, identityService, cachingService)
        {
            this._componentContext = componentContext;
            this.Client = client;
            this._identityService = identityService;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Evaluates every unprocessed attribute until a full pass brings no progress, then updates
        /// configurator validity. With resetProcessed true, all attributes are first marked
        /// unprocessed, the trace is cleared and every value becomes the baseline for change
        /// detection. Exceptions are returned as Error. The running flag is cleared on every exit.
        /// </summary>
        public Result Run(bool resetProcessed)
        {
            // While updates are suspended, nothing is evaluated. EndUpdateLogic calls Run(false)
            // later, so attributes left unprocessed are picked up then.
            if (IsLogicSuspended)
            {
                return new Ok();
            }
            try
            {
                if (resetProcessed)
                {
                    LogicAttributes.ResetIsProcessed();

                    ClearLogicTrace();

                    foreach (LogicAttribute logicAttribute in LogicAttributes)
                    {
                        // Resetting the changed state here means DoAdjustmentsAfterLogicRun only
                        // sees changes made by this run.
                        logicAttribute.SetAttributeValueUnchanged();
                    }
                }

                IsLogicRunning = true;
                // Each loop iteration runs two passes and repeats while the second pass still
                // lowers the number of unprocessed attributes. For example, if 5 remain after the
                // first pass and 2 after the second, the loop repeats; if the next two passes give
                // 2 and 2, it stops. Attributes whose influencing attributes never get processed
                // stay unprocessed. An error from either pass ends the run at once.
                int tobeProcessedCount;
                int remainingTobeProcessedCount;
                // in first loop set ValueSources for all attributes and set General and Scope dependet attributes
                do
                {
                    (Result error, tobeProcessedCount) = EvaluateAllAttributes();
                    if (error != null)
                    {
                        return error;
                    }
                    (error, remainingTobeProcessedCount) = EvaluateAllAttributes();
                    if (error != null)
                    {
                        return error;
                    }
                } while (tobeProcessedCount != remainingTobeProcessedCount);

                // This is a full run, so validity is only downgraded when the status is Undefined
                // or a relevant, non-fixed attribute changed.
                DoAdjustmentsAfterLogicRun(isLogicForSingleAttribute: false);

                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
            finally
            {
                IsLogicRunning = false;
            }
        }

        /// <summary>
        /// Re-evaluates one attribute and everything reachable from it, then sweeps any attributes
        /// still unprocessed once and updates validity as a single-attribute change. An unknown
        /// name skips evaluation but still runs the validity adjustments.
        /// </summary>
        public Result RunForSingleAttribute(string attributeName)
        {
            try
            {
                this.ClearLogicTrace();
                this.AttributeNameForSingleLogicRun = attributeName;

                LogicAttribute logicAttribute = LogicAttributes.FindByName(attributeName, false);
                if (logicAttribute != null)
                {
                    foreach (LogicAttribute attribute in this.LogicAttributes)
                    {
                        // Every attribute starts from an unchanged baseline, except the requested
                        // one when it was entered manually. That attribute keeps its changed state
                        // so the change is detected downstream.
                        if (attribute != logicAttribute || !logicAttribute.IsValueManually)
                        {
                            attribute.SetAttributeValueUnchanged();
                        }
                    }

                    logicAttribute.IsProcessed = false; // when changing GET AttrCount Table in MasterData Attribute page this must be set to false
                    // Marking the full dependent set as unprocessed forces it to be recomputed
                    // from the new value and not skipped as already processed.
                    ResetIsProcessedOfDependentAttributes(logicAttribute);

                    // The flags set above remain, so a later Run(false) from EndUpdateLogic
                    // evaluates this attribute and its dependents.
                    if (IsLogicSuspended)
                    {
                        this.AttributeNameForSingleLogicRun = null;
                        return new Ok();
                    }
                    try
                    {
                        IsLogicRunning = true;
                        // Goes through RunEvaluateAttribute, so the bidirectional counter starts
                        // again from zero for this request.
                        Result result = RunEvaluateAttribute(logicAttribute);
                        if (!result.Successful)
                        {
                            this.AttributeNameForSingleLogicRun = null;
                            return result;
                        }

                        // Only one extra pass is made here, unlike the repeated loop in Run.
                        // Attributes still waiting for influencing attributes after it stay
                        // unprocessed.
                        if (LogicAttributes.CountUnProcessed > 0)
                        {
                            // The count of remaining attributes is ignored. Only success matters
                            // here.
                            Result<int> evaluateResult = EvaluateAllAttributes();
                            if (!evaluateResult.Successful)
                            {
                                this.AttributeNameForSingleLogicRun = null;
                                return new Error(evaluateResult);
                            }
                        }
                    }
                    finally
                    {
                        IsLogicRunning = false;
                    }
                }

                this.AttributeNameForSingleLogicRun = null;

                // Runs even when the name was not found, so validity is still updated after a
                // single-attribute request.
                DoAdjustmentsAfterLogicRun(isLogicForSingleAttribute: true);

                return new Ok();
            }
            catch (Exception ex)
            {
                this.AttributeNameForSingleLogicRun = null;
                // Cleared here as well, because the inner finally is not reached when an exception
                // comes from code before it.
                IsLogicRunning = false; // sometimes logic seems still to run eoth IsLogicRunning = true, but later this property is necessary for checking
                return new Error(ex);
            }
        }

        /// <summary>
        /// Re-evaluates an attribute whose value was changed by a script. When logic is already
        /// running, the bidirectional counter is not reset, so nested evaluations count toward the
        /// outer run's limit, and the running flag is left for the outer run to clear. Validity
        /// adjustments happen only when no outer run is active.
        /// </summary>
        public Result RunForAttributeSetByScript(string attributeName)
        {
            try
            {
                // Not null-checked. If no attribute is found, the next line throws and the catch
                // returns the exception as an Error.
                LogicAttribute logicAttribute = LogicAttributes.FindByName(attributeName, false);

                logicAttribute.IsProcessed = false; // when changing GET AttrCount Table in MasterData Attribute page this must be set to false
                ResetIsProcessedOfDependentAttributes(logicAttribute);

                // When suspended, the attribute and its dependents stay marked unprocessed for the
                // next unsuspended run.
                if (IsLogicSuspended)
                {
                    return new Ok();
                }

                bool wasLogicAlreadyRunning = IsLogicRunning;
                IsLogicRunning = true;
                try
                {
                    Result result = RunEvaluateAttribute(logicAttribute, skipResetBidirectionalCount: wasLogicAlreadyRunning);
                    if (!result.Successful)
                    {
                        return result;
                    }
                }
                finally
                {
                    if (!wasLogicAlreadyRunning)
                    {
                        IsLogicRunning = false;
                    }
                }

                // False here only when this call started the run itself. A nested call leaves
                // validity work to the outer run.
                if (!IsLogicRunning)
                {
                    DoAdjustmentsAfterLogicRun(isLogicForSingleAttribute: true);
                }

                return new Ok();
            }
            catch (Exception ex)
            {
                IsLogicRunning = false;
                return new Error(ex);
            }
        }

        /// <summary>
        /// Sets defaults for one attribute or for all of them. An empty or null name means all. In
        /// the loop, the first failure stops processing and is returned, so later attributes keep
        /// their values.
        /// </summary>
        public Result SetDefaultsForAttributes(string attributeName = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(attributeName))
                {
                    // If the name is not found, a null attribute reaches SetDefaultForAttribute,
                    // throws there, and is returned as an Error by the catch.
                    LogicAttribute logicAttribute = LogicAttributes.FindByName(attributeName, false);
                    return SetDefaultForAttribute(logicAttribute);
                }

                foreach (LogicAttribute logicAttribute in LogicAttributes)
                {
                    Result result = SetDefaultForAttribute(logicAttribute);
                    if (!result.Successful)
                    {
                        return result;
                    }
                }
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Resets one attribute or, for an empty name, all of them (optionally leaving fixed ones
        /// alone). A snapshot is taken first so DoAdjustmentsAfterLogicRun can later detect the
        /// change. An unknown single name is ignored and returns Ok.
        /// </summary>
        public Result ResetAttributeValues(string attributeName, bool ignoreFixedAttributes, bool snapShotAttributeValues = true)
        {
            try
            {
                if (string.IsNullOrEmpty(attributeName))
                {
                    foreach (LogicAttribute logicAttribute in LogicAttributes)
                    {
                        if (ignoreFixedAttributes && logicAttribute.IsFixed)
                        {
                            continue;
                        }
                        if (snapShotAttributeValues)
                        {
                            // The first snapshot failure stops the loop, so the remaining
                            // attributes are neither snapshotted nor reset.
                            Result result = SnapshotLogicAttributeValue(logicAttribute);
                            if (!result.Successful)
                            {
                                return result;
                            }
                        }
                        logicAttribute.ResetValue();
                    }
                    return new Ok();
                }

                LogicAttribute logicAttr = LogicAttributes.FindByName(attributeName, false);
                if (logicAttr == null)
                {
                    return new Ok();
                }

                if (snapShotAttributeValues)
                {
                    Result result = SnapshotLogicAttributeValue(logicAttr);
                    if (!result.Successful)
                    {
                        return result;
                    }
                }

                logicAttr.ResetValue();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Increases the suspension depth, so Run and the single-attribute runs leave attributes
        /// unevaluated until the matching EndUpdateLogic.
        /// </summary>
        public Result BeginUpdateLogic()
        {
            try
            {
                SuspendLogicCounter++;
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Reduces the depth and calls Run(false). For example, Begin, Begin, End leaves depth 1
        /// and Run returns at once; the second End brings it to 0 and the run evaluates everything
        /// still unprocessed.
        /// </summary>
        public Result EndUpdateLogic()
        {
            try
            {
                SuspendLogicCounter--;
                return Run(false);
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Clears any nesting depth at once without triggering a run, so pending attributes wait
        /// until the next Run call.
        /// </summary>
        public Result ResetLogicSuspension()
        {
            try
            {
                SuspendLogicCounter = 0;
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Polls the shared running flag every 2 ms. After 100 waits, which is at least about 200
        /// ms, it clears the flag itself and returns a timeout error. It returns Ok at once when no
        /// logic is running.
        /// </summary>
        public async Task<Result> WaitForLogicFinished()
        {
            try
            {
                int counter = 0;

                while (IsLogicRunning)
                {
                    counter++;

                    if (counter > 100)
                    {
                        IsLogicRunning = false;
                        return new Error("AttributeLogicWaitTimeout",
                            "Timeout waiting for logic to be finished. Check if UpdateConfiguratorAttributesOnClient was called in script by attribute logic.");
                    }

                    await Task.Delay(2);
                }

                return new Ok();
            }
            catch (Exception ex)
            {
                IsLogicRunning = false;
                return new Error(ex);
            }
        }

        /// <summary>
        /// Builds per-language texts for a non-empty text attribute, from the configurator's text
        /// dictionary when the value came from the default, or from the matched rule's assignment
        /// otherwise. Each text is substituted against the attribute. Returns true only when at
        /// least one text was found. Duplicate language keys make ToDictionary throw, and no catch
        /// is present here.
        /// </summary>
        public bool TryGetTextAttributeValuesByLanguage(LogicAttribute logicAttribute, out Dictionary<string, string> textAttributeValuesByLanguage)
        {
            textAttributeValuesByLanguage = null;

            if (logicAttribute.LogicAttributeType == LogicAttributeType.Text && !string.IsNullOrEmpty(logicAttribute.AttributeValue))
            {
                if (logicAttribute.IsSetByDefault)
                {
                    textAttributeValuesByLanguage =
                        ((ConfiguratorAttribute)logicAttribute.ConfiguratorAttribute).TextAttributeDictionary
                        ?.ToDictionary(item => item.Language, item => item.Description);
                }
                else if (logicAttribute.RuleNumberResult != null)
                {
                    // RuleNumberResult is the number of the rule that set the value in
                    // EvaluateAttribute, so its assignment holds the texts for this value.
                    AttributeRuleAssignment assignment = logicAttribute.AttributeLogicRules
                          .FindRuleByRuleNumber(logicAttribute.RuleNumberResult).Assignment as AttributeRuleAssignment;
                    if (assignment != null && !string.IsNullOrEmpty(assignment.Value))
                    {
                        if (assignment.TextAttributeDictionary?.Count > 0)
                        {
                            // Assignment texts can cover several rules, so only the entries
                            // written for the matched rule number are kept.
                            IEnumerable<ConfiguratorTextAttributeDictionaryEntry> filteredDictionary =
                                assignment.TextAttributeDictionary?.Where(item => item.RuleNumber == logicAttribute.RuleNumberResult);
                            // A literal assignment value that equals the current value uses every
                            // text of the rule.
                            if (assignment.Value == logicAttribute.AttributeValue)
                            {
                                textAttributeValuesByLanguage = filteredDictionary
                                    ?.ToDictionary(item => item.Language, item => item.Description);
                            }
                            else if (assignment.Value.StartsWith("GetAttr"))
                            {
                                // For a GetAttr assignment, the value comes from another
                                // attribute, so only texts whose source value equals the current
                                // value are kept.
                                textAttributeValuesByLanguage = filteredDictionary
                                    ?.Where(x => x.SourceAttributeValue == logicAttribute.AttributeValue)
                                    .ToDictionary(item => item.Language, item => item.Description);
                            }
                        }
                    }
                }
            }

            // Substitution results are copied into a new dictionary so placeholders in the texts
            // are resolved for this attribute.
            if (textAttributeValuesByLanguage?.Count > 0)
            {
                Dictionary<string, string> substitutetTextAttributeValuesByLanguage = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> keyValuePair in textAttributeValuesByLanguage)
                {
                    substitutetTextAttributeValuesByLanguage.Add(keyValuePair.Key, Substituter.Substitute(keyValuePair.Value, logicAttribute));
                }
                textAttributeValuesByLanguage = substitutetTextAttributeValuesByLanguage;

                return true;
            }
            textAttributeValuesByLanguage = null;

            return false;
        }
        #endregion

        #region non public methods

        /// <summary>
        /// Records the current value as the snapshot that IsSnapshotAttributeValueChanged compares
        /// against. During a run, nothing is recorded, so the snapshot keeps the value from before
        /// the run.
        /// </summary>
        public Result SnapshotLogicAttributeValue(LogicAttribute logicAttribute)
        {
            try
            {
                if (IsLogicRunning)
                {
                    return new Ok();
                }

                logicAttribute.SnapshotAttributeValue();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Makes one pass in collection order, evaluating each unprocessed attribute through
        /// RunEvaluateAttribute. It then counts those still unprocessed, including ones skipped
        /// because an influencing attribute is pending. The first failure ends the pass and is
        /// returned.
        /// </summary>
        private Result<int> EvaluateAllAttributes()
        {
            // evaluate all attributes
            int tobeProcessedCount = 0;
            foreach (LogicAttribute logicAttribute in LogicAttributes)
            {
                if (!logicAttribute.IsProcessed)
                {
                    Result evalResult = RunEvaluateAttribute(logicAttribute);
                    if (!evalResult.Successful)
                    {
                        return new Error<int>(evalResult);
                    }
                }
                if (!logicAttribute.IsProcessed)
                {
                    tobeProcessedCount++;
                }
            }

            return new Ok<int>(tobeProcessedCount);
        }

        /// <summary>
        /// Gives each top-level evaluation a fresh bidirectional budget by zeroing the counter and
        /// reloading the limit from RuntimeDefaults. Nested evaluations started from a running
        /// script pass skipResetBidirectionalCount, so they share the caller's budget.
        /// </summary>
        private Result RunEvaluateAttribute(LogicAttribute attribute, bool skipResetBidirectionalCount = false)
        {
            try
            {
                if (!skipResetBidirectionalCount)
                {
                    BidirectionalEvaluationCount = 0;
                    LimitBidirectionalEvaluations = RuntimeDefaults.LimitBidirectionalEvaluations;
                }
                return EvaluateAttribute(attribute);
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Returns false as soon as a known influencing attribute is still unprocessed. Names with
        /// no matching logic attribute are ignored, and an attribute with no influencing attributes
        /// can always be evaluated.
        /// </summary>
        private bool CheckIfCanEvaluateByInfluencingAttributes(LogicAttribute logicAttribute)
        {
            foreach (KeyValuePair<string, MasterDataLogicAttribute> influencingAttribute in logicAttribute.MasterDataLogicAttribute.InfluencingAttributes)
            {
                if (LogicAttributes.TryFindByName(influencingAttribute.Key, out LogicAttribute influencingLogicAttribute))
                {
                    if (!influencingLogicAttribute.IsProcessed)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Computes one attribute's value from defaults, inheritance or its rules, marks it
        /// processed, and then by default evaluates its dependent and bidirectional attributes. An
        /// already processed attribute returns Ok at once, which bounds the recursion.
        /// </summary>
        private Result EvaluateAttribute(LogicAttribute attribute, bool evaluateDependentAttributes = true)
        {
            if (attribute.IsProcessed)
            {
                return new Ok();
            }

            // set RuleNUmberResult to null, is necessary if no rule match
            attribute.RuleNumberResult = null;

            // Range selectability and numeric range are cleared so only the rule that matches in
            // this evaluation restricts them.
            attribute.RangeItems.SetSelectableForAllItems(true);
            attribute.NumericRange = null;

            attribute.IsSpecialRequirementDisabled = false;

            // Manual and script values are not replaced by defaults or inherited values.
            if ((!attribute.IsValueManually) && (!attribute.IsValueSetByScript))
            {
                // set to start defaults (i.e. "" for validation rules) when not evaluated first time and no normal rule
                if (!attribute.HasRules())
                {
                    // Attributes without rules get their value from the default here, because no
                    // rule will set one.
                    Result result = attribute.SetValueFromDefault();
                    if (!result.Successful)
                    {
                        return result;
                    }
                }

                // If the inheritance flag is no longer set but the value still came from
                // inheritance, the value source is cleared so later steps may set it again.
                if (attribute.MustInheritValue)
                {
                    SetValueByInheritance(attribute);
                }
                else if (attribute.IsValueInherited)
                {
                    attribute.ValueSource = LogicAttributeValueSource.None;
                }
            }

            // The attribute is left unprocessed and Ok is returned, so a later pass or an
            // influencing attribute's dependents loop evaluates it once its inputs are ready. The
            // resets above have already been applied.
            if (attribute.HasRules() && !CheckIfCanEvaluateByInfluencingAttributes(attribute))
            {
                return new Ok();
            }

            TreeStructureItem<LogicTraceInfo> attributeTraceTreeItem = AddLogicTraceInfo(null, "{0} [{1}]", attribute.Name, attribute.Description);
            attributeTraceTreeItem.Value.Expression = attribute.AttributeValue;

            // Lets substitutions inside rule evaluation resolve references relative to this
            // attribute. It is cleared once the rules are done.
            Substituter.ActiveLogicAttribute = attribute;
            if (attribute.HasRules())
            {
                bool ruleMatch = false;
                List<string> attributeValues = null;
                string oldAttributeValue = attribute.AttributeValue;
                // Only multiple-rule Range attributes collect values from all matching rules. For
                // any other attribute the list stays null and each assignment writes the value
                // directly.
                if (attribute.RuleHeader.IsMultipleRule && attribute.LogicAttributeType == LogicAttributeType.Range)
                {
                    attributeValues = new List<string>();
                }
                foreach (LogicRule globalAttributeLogicRule in attribute.AttributeLogicRules)
                {
                    // After a match, reaching an else rule ends the loop, so else rules apply only
                    // when no earlier rule matched.
                    if (ruleMatch && globalAttributeLogicRule.IsElseRule())
                    {
                        break;
                    }

                    if (EvaluateRule(globalAttributeLogicRule, attributeTraceTreeItem))
                    {
                        ruleMatch = true;
                        attribute.RuleNumberResult = globalAttributeLogicRule.RuleNumber;
                        Result result = SetAssignments(
                                            attribute,
                                            (AttributeRuleAssignment)globalAttributeLogicRule.Assignment,
                                            attributeTraceTreeItem,
                                            attributeValues);
                        if (!result.Successful)
                        {
                            return result;
                        }

                        // A single-rule attribute takes the first matching rule. A multiple-rule
                        // attribute goes on and collects values from every match.
                        if (!attribute.RuleHeader.IsMultipleRule)
                        {
                            break;
                        }
                    }
                }

                // Collected values are joined into one pipe-separated value. For example, matches
                // giving A and B set the attribute to their pipe-joined form. If the result equals
                // the value before the rules, the attribute is marked unchanged so no change is
                // reported.
                if (attribute.RuleHeader.IsMultipleRule)
                {
                    if (attribute.IsRelevant && attributeValues?.Count > 0)
                    {
                        attribute.AttributeValue = ExpressionComparer.JoinExpressionByPipe(attributeValues.ToArray());
                        AddLogicTraceInfo(attributeTraceTreeItem, "Result value from multiple rule logic", null, attribute.AttributeValue);
                    }
                    if (attribute.AttributeValue == oldAttributeValue)
                    {
                        attribute.SetAttributeValueUnchanged();
                    }
                }

                // When no rule matched and nothing else set the value, the default is used so the
                // attribute does not keep a stale value.
                if (!ruleMatch && attribute.ValueSource == LogicAttributeValueSource.None)
                {
                    Result result = attribute.SetValueFromDefault();
                    if (!result.Successful)
                    {
                        return result;
                    }
                }
            }
            attribute.IsProcessed = true;

            Substituter.ActiveLogicAttribute = null;
            // Must run after the value is final. A changed leading value releases manual inputs of
            // dependent attributes.
            ResetManuallyForLeadingAttribute(attribute);

            // Special values are checked for validity again once the final value is known.
            if (attribute.HasSpecialValues)
            {
                attribute.CheckValidity(true);
            }

            AddLogicTraceInfo(attributeTraceTreeItem, "ValueSource", null, $"{attribute.ValueSource}", string.Empty);
            attributeTraceTreeItem.Value.IsValid = attribute.IsValid;
            attributeTraceTreeItem.Value.IsRelevant = attribute.IsRelevant;

            // EvaluateBidirectionalAttributes passes false, so a partner is evaluated without its
            // dependents; its dependents are handled there only if its value changed.
            if (evaluateDependentAttributes)
            {
                return EvaluateDependentAttributes(attribute);
            }

            return new Ok();
        }

        /// <summary>
        /// Reads the value named attribute name plus ".BASEVALUE" from the start configuration
        /// item's inheritance. For example, attribute WIDTH looks up WIDTH.BASEVALUE. A found
        /// non-empty value makes the attribute inherited and view-only; a found empty value reverts
        /// to the old value. Nothing happens without a start configuration item.
        /// </summary>
        private void SetValueByInheritance(LogicAttribute attribute)
        {
            if (this.StartConfigurationItem == null)
            {
                return;
            }
            AttributeInheritance attributeInheritance = new AttributeInheritance(_identityService, this.StartConfigurationItem);
            if (attributeInheritance.FindInheritedValue(attribute.Name + ".BASEVALUE", out string inheritedValue, true, _identityService.LoginLanguage, out _))
            {
                attribute.AttributeValue = inheritedValue;
                // An empty inherited value does not count as inheritance, so the source is cleared
                // and the previous value is restored.
                if (attribute.AttributeValue == "")
                {
                    attribute.ValueSource = LogicAttributeValueSource.None;
                    attribute.ResetToOldValue();
                }
                else
                {
                    // A value that was only a default before inheritance replaced it is not
                    // reported as a change.
                    if (attribute.IsValueChanged && attribute.IsSetByDefault)
                    {
                        attribute.SetAttributeValueUnchanged();
                    }

                    attribute.ValueSource = LogicAttributeValueSource.Inheritance;
                    attribute.IsViewOnly = true;

                    // The special requirement is inherited the same way, using the
                    // ".SPECIALREQUIREMENT" suffix.
                    if (attributeInheritance.FindInheritedValue(
                            attribute.Name + ".SPECIALREQUIREMENT",
                            out inheritedValue,
                            true,
                            _identityService.LoginLanguage,
                            out _))
                    {
                        attribute.SpecialRequirement = inheritedValue;
                    }
                }
            }
            else if (attribute.IsValueInherited)
            {
                // Inheritance no longer supplies a value, so the source is cleared and rules or
                // defaults may set the value again.
                attribute.ValueSource = LogicAttributeValueSource.None;
            }
        }

        private Result EvaluateDependentAttributes(LogicAttribute attribute)
        {
            // Dependents are visited only after this attribute is processed, or when it has no
            // rules to wait for.
            if (attribute.IsProcessed || attribute.AttributeLogicRules.Count == 0) // evaluate dependent attributes after rules are processed
            {
                // The entries are copied to an array before the loop, so recursive evaluation that
                // changes the dependency dictionary does not affect this iteration.
                foreach (KeyValuePair<string, MasterDataLogicAttribute> entry in attribute.MasterDataLogicAttribute.DependentAttributes.ToArray())
                {
                    if (LogicAttributes.TryFindByName(entry.Key, out LogicAttribute dependentAttribute))
                    {
                        if (CheckIfCanEvaluateByInfluencingAttributes(dependentAttribute))
                        {
                            Result result = EvaluateAttribute(dependentAttribute);
                            if (!result.Successful)
                            {
                                return result;
                            }
                        }
                    }
                }

                // Bidirectional partners are handled after all direct dependents.
                return EvaluateBidirectionalAttributes(attribute);
            }

            return new Ok();
        }

        /// <summary>
        /// Re-evaluates the partner attributes of a changed attribute. When a partner's value then
        /// changes, its dependents are evaluated too, which can lead back here. The shared counter
        /// ends such cycles with a BidirectionalOverflowException listing the attributes seen near
        /// the limit.
        /// </summary>
        private Result EvaluateBidirectionalAttributes(LogicAttribute attribute)
        {
            if (attribute.MasterDataLogicAttribute.BidirectionalAttributes.Count > 0)
            {
                // Without a new value the partners cannot change, so recursion stops here.
                if (!attribute.HasNewValue())
                {
                    return new Ok();
                }

                // With the default limit of 200, names are recorded from count 180 onward. The
                // call that finds the count at 201 fails, so 201 bidirectional evaluations
                // succeed. A limit below 20 starts recording at count 0.
                int limitWithOffset = LimitBidirectionalEvaluations;
                int safetyDistance = Math.Max(0, limitWithOffset - 20);
                // The list is started again exactly at the threshold, so it holds only names from
                // the final stretch before the limit, each once.
                if (BidirectionalEvaluationCount >= safetyDistance)
                {
                    if (BidirectionalEvaluationCount == safetyDistance || LastEvaluatedBidirectionalAttributes == null)
                    {
                        LastEvaluatedBidirectionalAttributes = new List<string>();
                    }
                    if (LastEvaluatedBidirectionalAttributes.All(item => item != attribute.Name))
                    {
                        LastEvaluatedBidirectionalAttributes.Add(attribute.Name);
                    }
                }

                // The running flag is cleared here too, so WaitForLogicFinished does not wait for
                // a run that has ended with this error.
                if (BidirectionalEvaluationCount > limitWithOffset)
                {
                    string lastAttributesString = LastEvaluatedBidirectionalAttributes != null
                        ? string.Join(" - ", LastEvaluatedBidirectionalAttributes)
                        : attribute.Name;
                    IsLogicRunning = false;

                    return new Error(new BidirectionalOverflowException(lastAttributesString));

                }

                BidirectionalEvaluationCount++;

                // Each partner is forced to be unprocessed and evaluated again. This calls
                // EvaluateAttribute directly, so the counter is not reset in between.
                foreach (string bidirectionalAttributeName in attribute.MasterDataLogicAttribute.BidirectionalAttributes.Keys)
                {
                    if (LogicAttributes.TryFindByName(bidirectionalAttributeName, out LogicAttribute bidirectionalAttribute))
                    {
                        bidirectionalAttribute.IsProcessed = false;
                        var oldValue = bidirectionalAttribute.AttributeValue;
                        Result result = EvaluateAttribute(bidirectionalAttribute, false);
                        if (!result.Successful)
                        {
                            return result;
                        }

                        // Only a partner that was actually processed and changed its value spreads
                        // the change to its dependents.
                        if (bidirectionalAttribute.IsProcessed && bidirectionalAttribute.AttributeValue != oldValue)
                        {
                            ResetIsProcessedOfDependentAttributes(bidirectionalAttribute);
                            result = EvaluateDependentAttributes(bidirectionalAttribute);
                            if (!result.Successful)
                            {
                                return result;
                            }
                        }
                    }
                }
            }

            return new Ok();
        }

        /// <summary>
        /// Applies a matched rule's assignment to the attribute in a fixed order: range, pre-value
        /// formula commands, value, Relevant, MultiSelect, ViewOnly, Visible, post-value formula
        /// commands, info text. When selectedValues is given, the value is added to that list and
        /// not written to the attribute.
        /// </summary>
        private Result SetAssignments(
            LogicAttribute attribute,
            AttributeRuleAssignment attributeRuleAssignment,
            TreeStructureItem<LogicTraceInfo> attributeTraceTreeItem,
            ICollection<string> selectedValues)
        {
            // A matching rule makes the attribute relevant unless its Relevant expression later
            // turns it off.
            attribute.IsRelevant = true;

            TreeStructureItem<LogicTraceInfo> resultTraceTreeItem = AddLogicTraceInfo(attributeTraceTreeItem, "Result");

            // A rule without an assignment only marks the attribute relevant and adds the Result
            // trace node.
            if (attributeRuleAssignment == null)
            {
                return new Ok();
            }

            SetRangeFromAssignment(attribute, attributeRuleAssignment.Range, resultTraceTreeItem);

            // Only ClearManual and ClearScriptValueSource act in this first formula pass. They
            // must run before the value checks below, which depend on the manual and script flags.
            if (!string.IsNullOrEmpty(attributeRuleAssignment.Formula))
            {
                EvaluateExpressionOfFormula(attributeRuleAssignment.Formula, attribute, true, resultTraceTreeItem);
            }

            // Values entered manually, inherited or set by a script are kept; the rule only adds a
            // trace entry for them.
            if (!attribute.IsValueManually &&
                !attribute.IsValueInherited &&
                !attribute.IsValueSetByScript)
            {
                string newAttributeValue = null;
                if (!string.IsNullOrEmpty(attributeRuleAssignment.Value))
                {
                    // set ValueSource to attribute rule should avoid overwrittng of value when subsequent rules overrule, which is the cause in BC1787 line 40.
                    attribute.ValueSource = LogicAttributeValueSource.RuleAssignment;
                    // GetInheritAttr and GetAttr-style values are resolved by
                    // EvaluateSpecialExpression. Any other value is split and substituted in the
                    // else branch.
                    if (EvaluateSpecialExpression(attributeRuleAssignment.Value, out ExpressionValueAssignment expressionValueAssignment))
                    {
                        if (!string.IsNullOrEmpty(expressionValueAssignment.Value))
                        {
                            newAttributeValue = expressionValueAssignment.Value;
                        }
                        if (!string.IsNullOrEmpty(expressionValueAssignment.SpecialRequirement))
                        {
                            attribute.SpecialRequirement = expressionValueAssignment.SpecialRequirement;
                        }
                        if (expressionValueAssignment.ValueSource != LogicAttributeValueSource.None)
                        {
                            attribute.ValueSource = expressionValueAssignment.ValueSource;
                            if (expressionValueAssignment.ValueSource == LogicAttributeValueSource.Inheritance)
                            {
                                attribute.IsViewOnly = !expressionValueAssignment.IsElseValueUsed;
                            }
                        }
                        // A special expression can ask for the default value, for example when no
                        // inherited value exists.
                        if (expressionValueAssignment.MustSetFromDefault)
                        {
                            Result result = attribute.SetValueFromDefault();
                            if (!result.Successful)
                            {
                                return result;
                            }
                        }
                    }
                    else
                    {
                        // Values are split at '|' outside quoted parts, each part is substituted
                        // on its own, and the parts are joined again, so a pipe inside quotes
                        // stays in the value.
                        string[] attributeRuleValues = attributeRuleAssignment.Value.SplitTextIgnoreQuotedParts(new[] { '|' });

                        for (int i = 0; i < attributeRuleValues.Length; i++)
                        {
                            attributeRuleValues[i] = Substituter.Substitute(attributeRuleValues[i], attribute);
                        }

                        newAttributeValue = ExpressionComparer.JoinExpressionByPipe(attributeRuleValues);
                    }

                    // Numeric attributes store the calculated result, converted to this attribute
                    // type's string form. Text that cannot be calculated, or a failed conversion,
                    // is stored as "0".
                    if (attribute.IsNumericType && !string.IsNullOrEmpty(newAttributeValue))
                    {
                        if (Substituter.CalculateFormula(newAttributeValue.Trim('\"', ' '), out decimal result))
                        {
                            Result<string> convertResult = AttributeValueConverter.ConvertAttributeValueToString(result, attribute.LogicAttributeType, isMultiselect: false);
                            newAttributeValue = convertResult.Successful ? convertResult.Value : "0";
                        }
                        else
                        {
                            newAttributeValue = "0";
                        }
                    }

                    // In multiple-rule collection, a single-select attribute keeps only the latest
                    // match, so the last matching rule wins. A multiselect attribute collects each
                    // distinct value once.
                    if (selectedValues != null)
                    {
                        if (!attribute.IsMultiselect)
                        {
                            selectedValues.Clear();
                        }
                        if (!selectedValues.Contains(newAttributeValue))
                        {
                            selectedValues.Add(newAttributeValue);
                        }

                    }
                    else
                    {
                        // A single-select range value that is not one of the range items is
                        // replaced by the default. The exception is a US-format number whose local
                        // form is an item; for example, with a comma decimal separator, 1.5 is
                        // stored as 1,5.
                        bool setDefaultValiue = false;
                        if (newAttributeValue != "" &&
                            attribute.LogicAttributeType == LogicAttributeType.Range &&
                            !attribute.IsMultiselect &&
                            !attribute.RangeItems.ContainsValue(newAttributeValue))
                        {
                            // set default value if value is not in range
                            setDefaultValiue = true;
                            if (AttributeValueConverter.IsNumberUSFormat(newAttributeValue) && attribute.RangeItems.ContainsValue(ExpressionSubstituter.ConvertToLocalFormat(newAttributeValue)))
                            {
                                // assign value in local format when value with US format is in the range.
                                newAttributeValue = ExpressionSubstituter.ConvertToLocalFormat(newAttributeValue);
                                setDefaultValiue = false;
                            }
                        }
                        if (setDefaultValiue)
                        {
                            Result result = attribute.SetValueFromDefault();
                            if (!result.Successful)
                            {
                                return result;
                            }
                        }
                        else if (newAttributeValue != null)
                        {
                            // A null value means the special expression produced no value, so the
                            // current value is kept.
                            attribute.AttributeValue = newAttributeValue;
                        }
                    }

                    AddLogicTraceInfo(resultTraceTreeItem, "Value", isValid: null, expression: attributeRuleAssignment.Value, substitutedExpression: newAttributeValue);

                    // Values over 120 characters are still stored, but the trace marks them
                    // invalid and the client gets a status message.
                    if (newAttributeValue != null &&
                        !attribute.IsMultiselect &&
                        newAttributeValue.Length > 120)
                    {
                        AddLogicTraceInfo(resultTraceTreeItem, "LengthOfValueExceedsLimit", isValid: false, expression: null, substitutedExpression: $"Length={newAttributeValue.Length}");
                        ShowConfiguratorStatusOnClient("LengthOfAttributeValueExceedsLimit", this.StartConfigurationItem?.TreeItem, $"{attribute.Name} -> {newAttributeValue.Length}");
                    }
                }
                else if (attribute.ValueSource != LogicAttributeValueSource.RuleAssignment)
                {
                    // An assignment without a value falls back to the default, unless an earlier
                    // rule of this evaluation already set the value.
                    Result result = attribute.SetValueFromDefault();
                    if (!result.Successful)
                    {
                        return result;
                    }
                }
                else if (attribute.LogicAttributeType == LogicAttributeType.Text) // check length of textvalue after setting string for GetAttr
                {
                    // A GetAttr text value set by an earlier rule is checked again here, including
                    // its length.
                    attribute.CheckValidity(false);
                }
            }
            else
            {
                // when value is manually or inherited means we have found our result. No value assignments are made any more, so assignment value is set to substituted value just for information
                if (!string.IsNullOrEmpty(attributeRuleAssignment.Value))
                {
                    // The trace records the assignment that was skipped and the value source that
                    // blocked it.
                    AddLogicTraceInfo(resultTraceTreeItem, "Value", false, attributeRuleAssignment.Value, $"Value source ({attribute.ValueSource}) prevents setting value");
                }
            }

            if (!string.IsNullOrEmpty(attributeRuleAssignment.Relevant))
            {
                // A Relevant expression that does not substitute to true clears the value and the
                // value source, so a non-relevant attribute holds no value and no change is
                // reported if it came from the default.
                if (!Substituter.CheckIfSubstitutedValueIsTrueString(attributeRuleAssignment.Relevant))
                {
                    attribute.AttributeValue = "";
                    attribute.IsRelevant = false;
                    if (attribute.IsSetByDefault)
                    {
                        attribute.SetAttributeValueUnchanged();
                    }
                    attribute.ValueSource = LogicAttributeValueSource.None;
                }

                AddBoolLogicTraceInfo(resultTraceTreeItem, "Relevant", attributeRuleAssignment.Relevant, attribute.IsRelevant);
            }

            // Only Range attributes take MultiSelect. An expression that is neither true nor false
            // leaves the flag as it was.
            if (!string.IsNullOrEmpty(attributeRuleAssignment.MultiSelect) && attribute.LogicAttributeType == LogicAttributeType.Range)
            {
                bool? isMultiselect = null;
                if (Substituter.CheckIfSubstitutedValueIsTrueString(attributeRuleAssignment.MultiSelect))
                {
                    isMultiselect = true;
                }
                else if (Substituter.CheckIfSubstitutedValueIsFalseString(attributeRuleAssignment.MultiSelect))
                {
                    isMultiselect = false;
                }

                if (isMultiselect != null)
                {
                    attribute.IsMultiselect = (bool)isMultiselect;
                    attribute.CheckValidity(true);
                }

                AddBoolLogicTraceInfo(resultTraceTreeItem, "MultiSelect", attributeRuleAssignment.MultiSelect, attribute.IsMultiselect);
            }

            // An inherited attribute stays view-only unless ViewOnly is explicitly false. Any
            // other attribute is view-only only when ViewOnly is explicitly true.
            if (attribute.IsValueInherited)
            {
                if (!string.IsNullOrEmpty(attributeRuleAssignment.ViewOnly) &&
                    Substituter.CheckIfSubstitutedValueIsFalseString(attributeRuleAssignment.ViewOnly))
                {
                    attribute.IsViewOnly = false;
                }
            }
            else
            {
                attribute.IsViewOnly = !string.IsNullOrEmpty(attributeRuleAssignment.ViewOnly) && Substituter.CheckIfSubstitutedValueIsTrueString(attributeRuleAssignment.ViewOnly);
            }

            if (!string.IsNullOrEmpty(attributeRuleAssignment.ViewOnly))
            {
                AddBoolLogicTraceInfo(resultTraceTreeItem, "ViewOnly", attributeRuleAssignment.ViewOnly, attribute.IsViewOnly);
            }

            // An empty Visible expression means visible.
            attribute.IsVisible = string.IsNullOrEmpty(attributeRuleAssignment.Visible) ||
                                  Substituter.CheckIfSubstitutedValueIsTrueString(attributeRuleAssignment.Visible);

            if (!string.IsNullOrEmpty(attributeRuleAssignment.Visible))
            {
                AddBoolLogicTraceInfo(resultTraceTreeItem, "Visible", attributeRuleAssignment.Visible, attribute.IsVisible);
            }

            // The second formula pass runs after the value and flags are set, so SetInvalid,
            // SetManual, Execute and DisableSpecialReq see the final state.
            if (!string.IsNullOrEmpty(attributeRuleAssignment.Formula))
            {
                EvaluateExpressionOfFormula(attributeRuleAssignment.Formula, attribute, false, resultTraceTreeItem);
            }

            if (!string.IsNullOrEmpty(attributeRuleAssignment.InfoText))
            {
                // The info text is shown in a message box every time this rule matches.
                Client.ShowMessageBox($"Information for rule of attribute\n'{attribute}':\n\n{Substituter.Substitute(attributeRuleAssignment.InfoText, attribute)}", "Information");
                AddLogicTraceInfo(resultTraceTreeItem, "Information", isValid: null, expression: attributeRuleAssignment.InfoText);
            }

            return new Ok();
        }

        /// <summary>
        /// Returns true with the resolved value when the expression is a GetInheritAttr with a
        /// found value or contains GetAttr, GetAttrCount or GetAttrTotal calls. Otherwise returns
        /// false, and the caller treats the text as a plain value.
        /// </summary>
        private bool EvaluateSpecialExpression(string expression, out ExpressionValueAssignment expressionValueAssignment)
        {
            // Callers always get an instance, even on false, so they can read the fields without a
            // null check.
            expressionValueAssignment = new ExpressionValueAssignment();
            expression = expression?.Trim();

            if (!ExpressionSubstituter.IsAnySpecialExpression(expression))
            {
                return false;
            }

            var specialExpressionEvaluator = new SpecialExpressionEvaluatorAttributeLogic(_identityService, this.StartConfigurationItem);
            if (ExpressionSubstituter.IsSpecialExpression(expression, "GetInheritAttr"))
            {
                if (this.StartConfigurationItem != null)
                {
                    AttributeInheritance attributeInheritance = new AttributeInheritance(_identityService, this.StartConfigurationItem);
                    // GetInheritAttr is resolved from the start configuration item's inheritance.
                    // The fallback (else) value is substituted only when it was used.
                    if (attributeInheritance.FindInheritedValueByAlias(expression, _identityService.LoginLanguage, out expressionValueAssignment))
                    {
                        if (expressionValueAssignment.IsElseValueUsed)
                        {
                            expressionValueAssignment.Value = Substituter.Substitute(expressionValueAssignment.Value);
                        }

                        return true;
                    }
                }
            }
            else
            {
                // Builds the result left to right: each recognised function is replaced by its
                // evaluated result, and the text between functions is copied unchanged.
                bool hasSubexpressionWithResult = false;
                string newExpression = "";

                while (!string.IsNullOrEmpty(expression))
                {
                    // Each evaluator receives the full remaining expression, not just the
                    // extracted function.
                    string nextExpression = ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out string subExpression, out _);

                    // The specific GetAttrTotal and GetAttrCount names are checked before plain
                    // GetAttr. Totals and counts are written as US-format numbers so later numeric
                    // calculation reads them the same way.
                    if (ExpressionSubstituter.IsSpecialExpressionFunctionName(subExpression, "GetAttrTotal"))
                    {
                        newExpression += AttributeValueConverter.ConvertNumberToTextUSFormat(specialExpressionEvaluator.EvaluateAttributeTotal(expression));
                        hasSubexpressionWithResult = true;
                    }
                    else if (ExpressionSubstituter.IsSpecialExpressionFunctionName(subExpression, SpecialExpressionGetAttrCount))
                    {
                        newExpression += AttributeValueConverter.ConvertNumberToTextUSFormat(specialExpressionEvaluator.EvaluateAttributeCount(expression));
                        hasSubexpressionWithResult = true;
                    }
                    else if (ExpressionSubstituter.IsSpecialExpressionFunctionName(subExpression, "GetAttr"))
                    {
                        newExpression += specialExpressionEvaluator.EvaluateFirstAttributeValue(expression, Substituter);
                        hasSubexpressionWithResult = true;
                    }

                    if (string.IsNullOrEmpty(nextExpression))
                    {
                        break;
                    }

                    // The text before the next GetAttr is copied, and the loop continues from that
                    // call. When the index is -1 (not found) or 0, the loop ends and the remainder
                    // is appended as text.
                    int indexOfGetAttr = nextExpression.IndexOf("GetAttr", StringComparison.OrdinalIgnoreCase);
                    if (indexOfGetAttr <= 0)
                    {
                        newExpression += nextExpression;
                        break;
                    }

                    newExpression += nextExpression[..indexOfGetAttr];
                    expression = nextExpression[indexOfGetAttr..];
                }

                // True only when at least one function produced output. Otherwise false is
                // returned and the caller splits and substitutes the value.
                if (hasSubexpressionWithResult)
                {
                    expressionValueAssignment.Value = newExpression;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs the ';'-separated commands of a rule's formula in one of two passes. The first pass
        /// handles ClearManual and ClearScriptValueSource without tracing. The second pass handles
        /// SetInvalid, SetManual, Execute and DisableSpecialReq, adding one trace entry per
        /// command. For example, "SetInvalid(...);Execute(...)" yields "Formula [1]" and "Formula
        /// [2]".
        /// </summary>
        private void EvaluateExpressionOfFormula(string expression, LogicAttribute attribute, bool beforeSettingAttributeValue, TreeStructureItem<LogicTraceInfo> resultTraceTreeItem)
        {
            if (string.IsNullOrEmpty(expression))
            {
                return;
            }

            // Commands are split at every ';' without regard to quotes, so a command's own text
            // must not contain ';'.
            string[] formulaExpressions = expression.Split(';');
            for (int expressionIndex = 0; expressionIndex < formulaExpressions.Length; expressionIndex++)
            {
                string formulaExpression = formulaExpressions[expressionIndex].Trim();
                // Execute commands go to the script evaluator unsubstituted. Every other command
                // is substituted first, in each of the two passes.
                if (!formulaExpression.StartsWith("Execute", StringComparison.OrdinalIgnoreCase))
                {
                    formulaExpression = Substituter.Substitute(formulaExpression);
                }

                if (beforeSettingAttributeValue)
                {
                    if (formulaExpression.StartsWith("ClearManual", StringComparison.OrdinalIgnoreCase))
                    {
                        SpecialExpressionEvaluatorAttributeLogic.EvaluateClearManual(attribute, AttributeNameForSingleLogicRun);
                    }
                    if (formulaExpression.StartsWith("ClearScriptValueSource", StringComparison.OrdinalIgnoreCase))
                    {
                        SpecialExpressionEvaluatorAttributeLogic.EvaluateClearScriptValueSource(attribute);
                    }
                }
                else
                {
                    string scriptResult = null;
                    if (formulaExpression.StartsWith("SetInvalid", StringComparison.OrdinalIgnoreCase))
                    {
                        SpecialExpressionEvaluatorAttributeLogic.EvaluateSetInvalid(attribute, formulaExpression);
                    }
                    else if (formulaExpression.StartsWith("SetManual", StringComparison.OrdinalIgnoreCase))
                    {
                        SpecialExpressionEvaluatorAttributeLogic.EvaluateSetManual(attribute, formulaExpression, Substituter);
                    }
                    else if (formulaExpression.StartsWith("Execute", StringComparison.OrdinalIgnoreCase))
                    {
                        // A non-empty script result is treated as an error message and shown in
                        // the trace as "Error: " plus that text.
                        scriptResult = ScriptEvaluator.Run(formulaExpression, this);
                    }
                    else if (formulaExpression.StartsWith("DisableSpecialReq", StringComparison.OrdinalIgnoreCase))
                    {
                        SpecialExpressionEvaluatorAttributeLogic.EvaluateDisableSpecialRequirement(attribute, formulaExpression);
                    }

                    bool successful = string.IsNullOrEmpty(scriptResult);
                    string substitutedResult = successful ? formulaExpression : "Error: " + scriptResult;

                    // Commands that match no known prefix are still traced as successful with
                    // their substituted text.
                    AddLogicTraceInfo(
                        resultTraceTreeItem,
                        $"Formula [{expressionIndex + 1}]",
                        isValid: successful,
                        expression: formulaExpressions[expressionIndex],
                        substitutedExpression: substitutedResult);
                }

            }
        }

        /// <summary>
        /// Restricts which range items are selectable, or which numeric range applies, from the
        /// rule's range expression, then checks the attribute's validity. An empty expression only
        /// re-checks validity.
        /// </summary>
        private void SetRangeFromAssignment(
            LogicAttribute attribute,
            string range,
            TreeStructureItem<LogicTraceInfo> resultTraceTreeItem)
        {
            if (string.IsNullOrEmpty(range))
            {
                attribute.CheckValidity(false);
                return;
            }

            TreeStructureItem<LogicTraceInfo> rangeTraceTreeItem = AddLogicTraceInfo(resultTraceTreeItem, "Range");
            rangeTraceTreeItem.Value.Expression = range;

            if (attribute.LogicAttributeType == LogicAttributeType.Range)
            {
                // A leading '-' marks an exclusion list: every item becomes selectable and the
                // listed ones are disabled. Otherwise every item is disabled and the listed ones
                // are enabled. For example, "-A|B" disables A and B, while "A|B" leaves only A and
                // B selectable.
                bool valueSelectable = range[0] != '-';
                attribute.RangeItems.SetSelectableForAllItems(!valueSelectable);

                if (range != "")
                {
                    if (range[0] is '+' or '-')
                    {
                        range = range.Remove(0, 1);
                    }
                }
                // Empty parts, such as those from a doubled pipe, are skipped.
                foreach (string expression in range.SplitText(new[] { '|' }))
                {
                    if (expression == "")
                    {
                        continue;
                    }

                    string substitutedAttributeValue = Substituter.Substitute(expression, attribute);

                    // When a substituted value is not itself an item but carries its own sign, the
                    // sign decides for the rest. For example, +C enables C and -C disables it,
                    // whatever the list's own mode.
                    if (substitutedAttributeValue != null &&
                        !attribute.RangeItems.SetSelectableForValue(substitutedAttributeValue, valueSelectable))
                    {
                        if (substitutedAttributeValue.Length > 1 && (substitutedAttributeValue[0] == '+' || substitutedAttributeValue[0] == '-'))
                        {
                            attribute.RangeItems.SetSelectableForValue(substitutedAttributeValue.Remove(0, 1), substitutedAttributeValue.StartsWith('+'));
                        }
                    }
                }
                // The trace shows the items left selectable, joined by '|'.
                rangeTraceTreeItem.Value.SubstitutedExpression = string.Join("|", attribute.RangeItems.Where(x => x.IsSelectable));
            }

            // For numeric attributes the same expression, already stripped of its sign when the
            // type is Range, is substituted and its computed values become the numeric range.
            if (attribute.IsNumericType)
            {
                attribute.NumericRange = Substituter.SubstituteNumericRange(range);
                attribute.NumericRange = ExpressionComparer.ComputeValuesInRangeExpressions(attribute.NumericRange);
                rangeTraceTreeItem.Value.SubstitutedExpression = attribute.NumericRange;
            }

            attribute.CheckValidity(false);
        }

        /// <summary>
        /// Only attributes without any value source get the default. It is then marked unchanged so
        /// applying a default is not reported as a change. Attributes that already have a source
        /// are just re-checked.
        /// </summary>
        private static Result SetDefaultForAttribute(LogicAttribute attribute)
        {
            if (attribute.ValueSource != LogicAttributeValueSource.None)
            {
                attribute.CheckValidity(false);
                return new Ok();
            }

            Result result = attribute.SetValueFromDefault();
            if (!result.Successful)
            {
                return result;
            }

            attribute.SetAttributeValueUnchanged();

            return new Ok();
        }

        private void ResetManuallyForLeadingAttribute(LogicAttribute attribute)
        {
            // When a relevant leading attribute gets a new value, manual inputs of all its
            // dependent attributes lose their manual source, so rules can overwrite them on
            // evaluation.
            if (attribute.HasNewLeadingAttributeValue() && attribute.IsRelevant)
            {
                foreach (string depAttributName in attribute.MasterDataLogicAttribute.CompleteDependentAttributes.Keys)
                {
                    if (LogicAttributes.TryFindByName(depAttributName, out LogicAttribute dependentAttribute))
                    {
                        if (dependentAttribute.ValueSource == LogicAttributeValueSource.ManuallyInput)
                        {
                            dependentAttribute.ValueSource = LogicAttributeValueSource.None;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the configuration tree below an item and downgrades configurators whose inherited
        /// global attributes no longer match the changed attributes' values. Released or
        /// technically-OK items are not changed, but their children are still visited. Each child
        /// is visited once on every path.
        /// </summary>
        private void SetValidityStatusOfConfigurators(TreeStructureItemCollection<ConfigurationItem> configurationTreeItems, List<LogicAttribute> changedAttributes)
        {
            if (!changedAttributes.Any())
            {
                return;
            }

            foreach (TreeStructureItem<ConfigurationItem> configurationTreeItem in configurationTreeItems)
            {
                ConfigurationItem configurationItem = configurationTreeItem.Value;
                if (configurationItem.HasConfigurator)
                {
                    if (configurationItem.IsEditStateReleasedOrTechnicalOkInherited)
                    {
                        SetValidityStatusOfConfigurators(configurationTreeItem.Children, changedAttributes);
                        continue;
                    }

                    // Global attributes are loaded on demand. If they are still null after
                    // loading, the item is skipped and only its children are visited.
                    if (configurationItem.GlobalAttributes == null)
                    {
                        this._identityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationItem);
                    }
                    if (configurationItem.GlobalAttributes != null)
                    {
                        // Only globals whose value came from inheritance can become stale when the
                        // source attribute changes.
                        List<GlobalAttribute> validityAttributes =
                            configurationItem.GlobalAttributes.ToList().Where(item => item.ValueSource == (int)LogicAttributeValueSource.Inheritance).ToList();
                        if (!validityAttributes.Any())
                        {
                            SetValidityStatusOfConfigurators(configurationTreeItem.Children, changedAttributes);
                            continue;
                        }

                        foreach (LogicAttribute changedAttribute in changedAttributes)
                        {
                            // Compares all stored inherited values with that name to the changed
                            // attribute's current value. Attributes with no stored value are
                            // ignored.
                            string[] validityAttributeValues = validityAttributes.Where(item => item.Name == changedAttribute.Name)
                                                                                  .Select(item => item.AttributeValue).ToArray();
                            if (validityAttributeValues.Any() && !changedAttribute.HasEqualAttributeValues(validityAttributeValues))
                            {
                                // Only ValidValues is downgraded, so the client message is sent
                                // once per status change and not again for an already invalid
                                // item.
                                if (configurationItem.ConfiguratorValidity == ConfiguratorValidityStatus.ValidValues)
                                {
                                    SetConfigurationItemValidity(configurationItem, ConfiguratorValidityStatus.InvalidValues);
                                    ShowConfiguratorStatusOnClient("ValidityChangedToNotConfigured", configurationItem.TreeItem, $"{changedAttribute.Name}: '{string.Join("|", validityAttributeValues)}' -> '{changedAttribute.AttributeValue}'");
                                }
                            }
                        }
                    }
                }
                SetValidityStatusOfConfigurators(configurationTreeItem.Children, changedAttributes);
            }
        }

        /// <summary>
        /// Sets the start configuration item's validity after a run, then spreads changes to
        /// inheriting and GetAttr-using configurators and clears the snapshots. Nothing happens
        /// without a start item or when it is released or technically OK by inheritance.
        /// </summary>
        private void DoAdjustmentsAfterLogicRun(bool isLogicForSingleAttribute)
        {
            if (this.StartConfigurationItem == null)
            {
                return;
            }

            if (this.StartConfigurationItem.IsEditStateReleasedOrTechnicalOkInherited)
            {
                return;
            }

            // Any invalid attribute makes the status Undefined. Otherwise a single-attribute run,
            // an Undefined status or a changed relevant non-fixed attribute marks the values as
            // not yet confirmed.
            if (InvalidAttributeCount > 0)
            {
                SetConfigurationItemValidity(this.StartConfigurationItem, ConfiguratorValidityStatus.Undefined);
            }
            else if (isLogicForSingleAttribute ||
                     this.StartConfigurationItem.ConfiguratorValidity == ConfiguratorValidityStatus.Undefined ||
                     this.LogicAttributes.Any(item => item.IsRelevant && !item.IsFixed && item.IsValueChanged))
            {
                SetConfigurationItemValidity(this.StartConfigurationItem, ConfiguratorValidityStatus.InvalidValues);
            }

            // A change is either a value changed in this run or a value differing from the
            // snapshot taken before a reset. Each attribute is listed once.
            List<LogicAttribute> changedAttributes =
                this.LogicAttributes.Where(item => item.IsRelevant && item.IsValueChanged).ToList();
            List<LogicAttribute> snapshotAttributes = this.LogicAttributes
                                                          .Where(item => item.IsRelevant && item.IsSnapshotAttributeValueChanged())
                                                          .ToList();
            foreach (var snapshotAttribute in
                     snapshotAttributes.Where(snapshotAttribute => !changedAttributes.Contains(snapshotAttribute)))
            {
                changedAttributes.Add(snapshotAttribute);
            }

            // The start item's node is found in the proposal tree by component ID, so only
            // configurators below it are checked for stale inherited values.
            TreeStructureItem<ConfigurationItem> configurationTreeItem =
                this.CurrentProposal?.Configuration?.FindInBreadth(item => item.Value.ComponentID == this.StartConfigurationItem.ComponentID);
            if (configurationTreeItem != null)
            {
                SetValidityStatusOfConfigurators(configurationTreeItem.Children, changedAttributes);
            }


            SetValidityStatusOfConfiguratorsByGetAttrAssignments(changedAttributes);

            foreach (LogicAttribute logicAttribute in snapshotAttributes)
            {
                // Please don't remove ClearSnapshotAtrributeValue. After Copy&Paste
                // IsSnapshotAttributeValueChanged wasn't working as well
                logicAttribute.ClearSnapshotAttributeValue();
            }
        }

        private void SetValidityStatusOfConfiguratorsByGetAttrAssignments(List<LogicAttribute> changedAttributes)
        {
            if (!changedAttributes.Any())
            {
                return;
            }
            // The usage infos are built once and kept in the shared status for later runs.
            if (this.GetAttrUsageInfos == null)
            {
                this.GetAttrUsageInfos = new GetAttrUsageInfos();
                this.GetAttrUsageInfos.BuildUsageInfos();
            }

            IEnumerable<string> changedAttributeNames = changedAttributes.Select(item => item.Name);
            // Keeps usages whose source is the start item's catalogue (when it has one) or
            // element, and whose source attribute changed.
            List<GetAttrUsageInfo> usageInfos = this.GetAttrUsageInfos.Where(item =>
                    ((!string.IsNullOrEmpty(this.StartConfigurationItem.CatalogueID) && item.SourceCatalogueID == this.StartConfigurationItem.CatalogueID)
                     || item.SourceElementID == this.StartConfigurationItem.ElementID)
                && changedAttributeNames.Contains(item.SourceAttributeName)).ToList();
            if (!usageInfos.Any())
            {
                return;
            }

            List<ConfigurationItem> allConfigurationItems;
            // With this system setting, only configurators in the subtree of the start item's
            // parent and in that parent's ancestors are checked. Otherwise every configurator in
            // the proposal is checked.
            if (this.SysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.LogicOnlySubconfigurationEREP))
            {
                var currentPosition = this.StartConfigurationItem.Parent.TreeItem;
                List<TreeStructureItem<ConfigurationItem>> positionsAndParents =
                    currentPosition.GetFlatList();
                positionsAndParents.AddRange(currentPosition.ParentList());
                allConfigurationItems = positionsAndParents.Where(item => item.Value.HasConfigurator).Select(item => item.Value).ToList();
            }
            else
            {
                allConfigurationItems = this.CurrentProposal.Configuration.InDepth
                                   .Where(item => item.HasConfigurator).ToList();
            }

            foreach (GetAttrUsageInfo usageInfo in usageInfos)
            {
                // Usages without configurator version IDs affect nothing.
                if (usageInfo.ConfiguratorVersionIDs != null && usageInfo.ConfiguratorVersionIDs.Count != 0)
                {
                    foreach (ConfigurationItem configurationItem in allConfigurationItems.Where(item => item.ConfiguratorVersionID.HasValue && usageInfo.ConfiguratorVersionIDs.Contains(item.ConfiguratorVersionID.Value)))
                    {
                        // A non-negative SearchLevelUp limits the effect to configurators whose
                        // ancestor that many levels up, or the root if it comes first, contains
                        // the start item. For example, with 2, an item's grandparent subtree must
                        // contain it. A null value matches no case here, so no limit applies.
                        if (usageInfo.SearchLevelUp is >= 0)
                        {
                            ConfigurationItem startConfigurationItem = configurationItem;
                            for (int i = 0; i < usageInfo.SearchLevelUp; i++)
                            {
                                ConfigurationItem parentConfigurationItem = startConfigurationItem?.Parent;
                                if (parentConfigurationItem == null)
                                {
                                    break;
                                }
                                startConfigurationItem = parentConfigurationItem;
                            }

                            if (startConfigurationItem?.TreeItem.FindInDepth(x => x.ComponentID == this.StartConfigurationItem.ComponentID) == null)
                            {
                                continue;
                            }
                        }

                        // As in the inheritance check, only released-state exceptions are skipped,
                        // and only ValidValues is downgraded with a client message.
                        if (!configurationItem.IsEditStateReleasedOrTechnicalOkInherited)
                        {
                            if (configurationItem.ConfiguratorValidity == ConfiguratorValidityStatus.ValidValues)
                            {
                                SetConfigurationItemValidity(configurationItem, ConfiguratorValidityStatus.InvalidValues);
                                ShowConfiguratorStatusOnClient("ValidityChangedToNotConfigured", configurationItem.TreeItem, $"{usageInfo.SourceAttributeName} -> GetAttr");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In a view-only proposal, change tracking is switched off while the status is set, so the
        /// update is not recorded as a change. The previous tracking state is then restored.
        /// </summary>
        private void SetConfigurationItemValidity(ConfigurationItem configurationItem, ConfiguratorValidityStatus configuratorValidity)
        {
            bool changeTrackingEnabled = configurationItem.ChangeTracker.ChangeTrackingEnabled;
            if (this.CurrentProposal != null && this.CurrentProposal.ProposalViewOnly)
            {
                configurationItem.ChangeTracker.ChangeTrackingEnabled = false;
            }

            configurationItem.ConfiguratorValidity = configuratorValidity;
            configurationItem.ChangeTracker.ChangeTrackingEnabled = changeTrackingEnabled;
        }

        private void ShowConfiguratorStatusOnClient(string message, TreeStructureItem<ConfigurationItem> configurationTreeItem, string additionalInformation = null)
        {
            // Without a client connection, status messages are dropped.
            if (Client == null)
            {
                return;
            }

            // The message is a key marked for translation. The tree path, the item's description
            // and the configurator name tell the user where the change happened.
            var configuratorStatusMessage = new ConfiguratorStatusMessage
            {
                Message = message,
                MustTranslateMessage = true,
                AdditionalInformation = additionalInformation,
                ConfigurationItemPositionNumber = configurationTreeItem?.PathAsString,
                ConfigurationItemDescription = configurationTreeItem?.Value.SubstitutedDescription,
                ConfiguratorName = LogicConfiguratorItem?.Name
            };

            Client.UpdateConfiguratorStatus(configuratorStatusMessage);
        }

        /// <summary>
        /// Marks every attribute in the complete dependent set as unprocessed, so the next
        /// evaluation recomputes them. A null set does nothing, and names without a logic attribute
        /// are ignored.
        /// </summary>
        private void ResetIsProcessedOfDependentAttributes(LogicAttribute logicAttribute)
        {
            // reset dependent set by depentent 
            if (logicAttribute.MasterDataLogicAttribute.CompleteDependentAttributes == null)
            {
                return;
            }

            foreach (string attrName in logicAttribute.MasterDataLogicAttribute.CompleteDependentAttributes.Keys)
            {
                if (LogicAttributes.TryFindByName(attrName, out LogicAttribute dependentAttribute))
                {
                    dependentAttribute.IsProcessed = false; // when changing GET AttrCount Table in MasterData Attribute page this must be set to false
                }
            }
        }

        #endregion
    }
}
