/*
 * Rewrites the boolean tokens "false" and "true" into numeric values inside the rule condition
 * values, assignment values and assignment ranges that belong to numeric attributes of one
 * configurator item, and saves the changed objects. It then marks every not yet deleted attribute
 * value of the numeric attributes as deleted, saves them and drops them from the in-memory
 * collections. Run drives the two phases in that order and returns the first non-null
 * CoreErrorInfo. The static helpers work on plain strings: they split at '|' and keep an optional
 * leading sign on ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    /// <summary>
    /// Corrects legacy data for numeric attributes:
    /// <list type="number">
    ///   <item><description>
    ///   The rule condition values of numeric attributes and the values / ranges of attribute value assignments
    ///   on numeric attributes are corrected by replacing boolean tokens ("false"/"true") with their numeric values.
    ///   </description></item>
    ///   <item><description>
    ///   All not yet deleted ConfiguratorAttributeValue of numeric attributes are deleted.
    ///   </description></item>
    /// </list>
    /// </summary>
    public class NumericAttributeStringValuesCorrector
    {
        /// <summary>
        /// The item's rule headers and attributes are read and modified in place, so callers see
        /// the corrected objects after Run.
        /// </summary>
        private readonly ConfiguratorItem _configuratorItem;
        /// <summary>
        /// Used both to build the condition rows and to resolve the repositories that save the
        /// changes.
        /// </summary>
        private readonly IIdentityService _identityService;

        /// <summary>
        /// Number of deleted ConfiguratorAttributeValue
        /// </summary>
        public int DeletedAttributeValueCount { get; private set; }

        /// <summary>
        /// Number of corrected rule condition values
        /// </summary>
        public int CorrectedConditionValueCount { get; private set; }

        /// <summary>
        /// Number of corrected rule assignments
        /// </summary>
        public int CorrectedAssignmentCount { get; private set; }

        /// <summary>
        /// Only stores the references; no work is done until Run is called.
        /// </summary>
        public NumericAttributeStringValuesCorrector(ConfiguratorItem configuratorItem, IIdentityService identityService)
        {
            _configuratorItem = configuratorItem;
            _identityService = identityService;
        }

        /// <summary>
        /// Runs the corrector
        /// </summary>
        public CoreErrorInfo Run()
        {
            // The counters are reset so that a repeated Run on the same instance reports only that
            // run.
            this.DeletedAttributeValueCount = 0;
            this.CorrectedConditionValueCount = 0;
            this.CorrectedAssignmentCount = 0;

            // Corrections are saved before anything is deleted; if that save fails, the deletion
            // phase is skipped, but the counters still include objects already changed in memory.
            var errorInfo = this.CorrectConditionAndAssignmentValues();
            if (errorInfo != null)
            {
                return errorInfo;
            }

            // Returns null when there is nothing to delete or when the save succeeds.
            return this.DeleteOrphanStringAttributeValues();
        }

        #region Rule expression / range rewriting

        /// <summary>
        /// Rewrites the boolean tokens of the rule condition values of numeric attributes and of the
        /// values / ranges of attribute value assignments on numeric attributes, then saves the corrected items.
        /// </summary>
        private CoreErrorInfo CorrectConditionAndAssignmentValues()
        {
            // Changed objects are gathered here so that each repository gets a single batch save.
            var correctedConditionValues = new List<RuleConditionValue>();
            var correctedAssignments = new List<AttributeRuleAssignment>();

            foreach (var ruleHeader in _configuratorItem.RuleHeaders)
            {
                var attributeRuleBuilder = new AttributeRuleBuilder(ruleHeader, _identityService);
                foreach (var conditionRow in attributeRuleBuilder.BuildConditionRows())
                {
                    // The condition row's attribute is matched by name against the item's
                    // attributes; only rows on numeric attributes are rewritten.
                    if (!_configuratorItem.ConfiguratorAttributes
                        .FirstOrDefault(item => item.Name == conditionRow.AttributeName).IsNumericAttribute)
                    {
                        continue;
                    }

                    // Only the value object of each operator/value pair is looked at, and values
                    // with blank text are skipped.
                    foreach (var ruleConditionValue in conditionRow.OperatorAndValueInfos.Select(operatorAndValueInfo => operatorAndValueInfo.Value)
                        .Where(ruleConditionValue => !string.IsNullOrWhiteSpace(ruleConditionValue.Value)))
                    {
                        if (TryRewriteBooleanTokensInExpression(ruleConditionValue.Value, out var rewrittenValue))
                        {
                            // The same object is changed in place and also queued for saving.
                            ruleConditionValue.Value = rewrittenValue;
                            correctedConditionValues.Add(ruleConditionValue);
                            CorrectedConditionValueCount++;
                        }
                    }
                }

                // Assignments are corrected only for value-assignment headers whose target
                // attribute, matched by ID, is numeric. Conditions of every header were already
                // handled above.
                if (ruleHeader.RuleHeaderLogicType != RuleHeaderLogicType.AttributeValueAssignment
                    || !_configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == ruleHeader.ConfiguratorAttributeID).IsNumericAttribute)
                {
                    continue;
                }

                foreach (var attributeRuleAssignment in ruleHeader.AttributeRuleAssignments)
                {
                    // An assignment is counted and saved once, even when both its value and its
                    // range were rewritten.
                    var isCorrected = false;
                    if (!string.IsNullOrWhiteSpace(attributeRuleAssignment.Value)
                        && TryRewriteBooleanTokensInExpression(attributeRuleAssignment.Value, out var rewrittenValue))
                    {
                        attributeRuleAssignment.Value = rewrittenValue;
                        isCorrected = true;
                    }

                    if (!string.IsNullOrWhiteSpace(attributeRuleAssignment.Range)
                        && TryRewriteBooleanTokensInRange(attributeRuleAssignment.Range, out var rewrittenRange))
                    {
                        attributeRuleAssignment.Range = rewrittenRange;
                        isCorrected = true;
                    }

                    if (isCorrected)
                    {
                        correctedAssignments.Add(attributeRuleAssignment);
                        CorrectedAssignmentCount++;
                    }
                }
            }

            // Condition values are saved first; on error the assignments are not saved, although
            // they were already changed in memory.
            var errorInfo = _identityService.Repository<IRuleConditionValuesRepository>().Save(correctedConditionValues);
            if (errorInfo != null)
            {
                return errorInfo;
            }

            // The list may be empty, and the repository is still called with it.
            return _identityService.Repository<IAttributeRuleAssignmentsRepository>().Save(correctedAssignments);
        }

        /// <summary>
        /// A range is an expression optionally preceded by a sign (+ or -)
        /// </summary>
        internal static bool TryRewriteBooleanTokensInRange(string range, out string rewrittenRange)
        {
            rewrittenRange = range;
            // An empty range has no first character to test for a sign, so it is returned
            // unchanged.
            if (string.IsNullOrEmpty(range))
            {
                return false;
            }

            // Only the first character is checked. For "-false|true" the sign is '-' and the
            // expression is "false|true"; without a sign, the null char? interpolates as an empty
            // string below.
            char? sign = range[0] is '+' or '-' ? range[0] : (char?)null;
            // If no token inside the expression was mapped, the method reports false and the range
            // keeps its original text.
            if (!TryRewriteBooleanTokensInExpression(sign.HasValue ? range.Substring(1) : range, out var rewrittenExpression))
            {
                return false;
            }

            rewrittenRange = $"{sign}{rewrittenExpression}";
            return true;
        }

        /// <summary>
        /// The expression is split into its parts (divider symbol is |) and boolean tokens "false"/"true"
        /// are mapped to their numeric values
        /// </summary>
        internal static bool TryRewriteBooleanTokensInExpression(string expression, out string rewrittenExpression)
        {
            // The input is the default output, so callers get the unchanged string whenever false
            // is returned.
            rewrittenExpression = expression;
            if (string.IsNullOrWhiteSpace(expression))
            {
                return false;
            }

            // Each part is mapped on its own. For "false|5", only the first part can be replaced;
            // if the helper maps no part, the expression counts as not corrected.
            var expressionParts = ExpressionSubstituter.SplitText(expression, '|');
            var wasCorrected = false;
            for (var index = 0; index < expressionParts.Length; index++)
            {
                // This initial value is always overwritten by the out parameter of the following
                // call.
                var rewrittenPart = string.Empty;
                if (ConfiguratorHelper.TryMapBooleanAttributeValueToNumeric(expressionParts[index], out rewrittenPart))
                {
                    expressionParts[index] = rewrittenPart;
                    wasCorrected = true;
                }
            }

            if (!wasCorrected)
            {
                return false;
            }

            // The parts are rejoined with the same divider, so the number and order of parts are
            // kept.
            rewrittenExpression = string.Join('|', expressionParts);
            return true;
        }

        #endregion

        #region ConfiguratorAttributeValue deletion

        /// <summary>
        /// For numeric attributes: deletes all ConfiguratorAttributeValue that are not yet deleted.
        /// </summary>
        private CoreErrorInfo DeleteOrphanStringAttributeValues()
        {
            // Collects the values marked deleted across all numeric attributes for one batch save.
            var modifiedValueExampleList = new ConfiguratorAttributeValues();
            // Attributes with a null value collection are skipped, both here and in the cleanup
            // loop below.
            foreach (var numericAttribute in _configuratorItem.ConfiguratorAttributes
                .Where(ConfiguratorHelper.IsNumericAttribute)
                .Where(item => item.ConfiguratorAttributeValues != null))
            {
                // The filter is materialised with ToList before any value is marked, so the loop
                // does not run over a query whose IsNotDeleted condition changes while it
                // iterates.
                foreach (var ruleAttributeValue in numericAttribute.ConfiguratorAttributeValues.Where(item => item.IsNotDeleted).ToList())
                {
                    ruleAttributeValue.MarkAsDeleted();
                    modifiedValueExampleList.Add(ruleAttributeValue);
                    DeletedAttributeValueCount++;
                }
            }

            // When nothing was marked, no repository call is made and the method reports success.
            if (modifiedValueExampleList.Count == 0)
            {
                return null;
            }

            // Values are removed from the collections only after the save succeeds; on error the
            // marked objects stay in their collections.
            var errorInfo = _identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(modifiedValueExampleList);
            if (errorInfo != null)
            {
                return errorInfo;
            }

            // remove deleted values from the collections
            foreach (var attrib in _configuratorItem.ConfiguratorAttributes
                .Where(ConfiguratorHelper.IsNumericAttribute)
                .Where(item => item.ConfiguratorAttributeValues != null))
            {
                // The loop runs backwards so that RemoveAt does not shift indices that have not
                // been visited yet. Any value whose State() is Deleted at this point is removed,
                // not only those marked in this run.
                for (var i = attrib.ConfiguratorAttributeValues.Count - 1; i >= 0; i--)
                {
                    if (attrib.ConfiguratorAttributeValues[i].State() == ObjectState.Deleted)
                    {
                        attrib.ConfiguratorAttributeValues.RemoveAt(i);
                    }
                }
            }

            // A null result means success, as Run expects.
            return null;
        }

        #endregion
    }
}
