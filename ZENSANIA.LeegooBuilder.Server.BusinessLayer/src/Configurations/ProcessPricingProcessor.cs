/*
 * Applies per-item pricing statements to a configuration tree, reading prices from one VK field
 * key and writing results to another. Execute clears every item's PricingLocked flag, walks the
 * items in reverse of the configuration's enumeration order, and dispatches each item's statement
 * by keyword. PRZ is rewritten into ADD text, ADD on an unpriced item and RND are rewritten into
 * SUB text, and all of these end in ProcessSub. ProcessSub scatters a target price over the item's
 * priced sub-items in proportion to their input prices. Scattering problems are collected as
 * warnings that turn the result status to Error, while FIX and unknown keywords throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.BasicHelpers.Extensions;
using Configuration = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    [IsScriptRelevant]
    public class ProcessPricingProcessor
    {
        private readonly ConfigurationService _configurationService;
        public ProcessPricingProcessor(ConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public ProcessPricingResult Execute(Configuration configuration, string inputVkField, string outputVkField,
            PricingFieldIdentifier pricingFieldIdentifier)
        {
            // The reversed copy fixes the processing order, and ProcessSub locks each item it
            // prices, so the lock state seen by a later statement depends on this order.
            List<ConfigurationItem> allConfigurationItems = configuration.ToList().Reverse().ToList();
            var validationResult = new ProcessPricingResult();
            // Locks left from an earlier run are cleared first, so only statements applied in this
            // run leave items locked.
            foreach (var currentConfigurationItem in allConfigurationItems)
            {
                currentConfigurationItem.PricingLocked = false;
            }

            foreach (var currentConfigurationItem in allConfigurationItems)
            {
                var currentPricingField = currentConfigurationItem.ToPricingField(pricingFieldIdentifier);
                // Items without a pricing field or without a statement are skipped.
                if (currentPricingField?.Statement == null ||
                    currentPricingField == null)
                    continue;
                // Every handler below needs a value, so fields with an empty value are skipped,
                // and COL statements cause no change in this method.
                if (!currentPricingField.Value.HasValue ||
                    currentPricingField.Statement.Equals("COL", StringComparison.InvariantCultureIgnoreCase)) continue;
                // Keywords compare case-insensitively; the handlers build lower-case statement
                // text such as 'sub 120' themselves and call each other directly instead of
                // returning here.
                if (currentPricingField.Statement.Equals("ADD", StringComparison.InvariantCultureIgnoreCase))
                {
                    ProcessAdd(configuration, currentConfigurationItem, inputVkField, outputVkField,
                        currentPricingField, validationResult.Warnings);
                }
                else if (currentPricingField.Statement.Equals("PRZ", StringComparison.InvariantCultureIgnoreCase))
                {
                    ProcessPrz(configuration, currentConfigurationItem, inputVkField, outputVkField,
                        currentPricingField, validationResult.Warnings);
                }
                else if (currentPricingField.Statement.Equals("FIX", StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new NotSupportedException("Command FIX is not implemented, yet!");
                }
                else if (currentPricingField.Statement.Equals("SUB", StringComparison.InvariantCultureIgnoreCase))
                {
                    ProcessSub(configuration, currentConfigurationItem, inputVkField, outputVkField,
                        currentPricingField, validationResult.Warnings);
                }
                else if (currentPricingField.Statement.Equals("RND", StringComparison.InvariantCultureIgnoreCase))
                {
                    ProcessRnd(configuration, currentConfigurationItem, inputVkField, outputVkField,
                        currentPricingField, validationResult.Warnings);
                }
                else
                {
                    // Any other keyword aborts the whole run with an exception, and prices already
                    // written to earlier items stay in place.
                    throw new NotSupportedException("Command " + currentPricingField.Statement + " is not supported!");
                }
            }

            // Any warning, such as a missing scatter target or a negative scattered price, marks
            // the whole result as Error even though every statement was still processed.
            validationResult.Status = (validationResult.Warnings?.Count ?? 0) > 0
                ? ExecuteProcessPricingResult.Error
                : ExecuteProcessPricingResult.Ok;
            return validationResult;
        }

        /// <summary>
        /// Returns 0 for a missing value, so null prices count as zero in sums; otherwise applies
        /// the field's round setting through RoundExt only when the statement carried one.
        /// </summary>
        private decimal RoundIfNeeded(decimal? inputValue, PricingField pricingField)
        {
            return inputValue == null
                ? 0
                : pricingField.HasRoundExpression
                    ? ScriptEngineBase.RoundExt(inputValue.Value, pricingField.Round.Value)
                    : inputValue.Value;
        }

        /// <summary>
        /// For an already priced item the addition is applied directly: input 100 with add 20
        /// writes 120 to the output key. For an unpriced item the same total becomes a 'sub 120'
        /// statement, keeping any rnd suffix, so ProcessSub spreads 120 over the priced sub-items
        /// instead.
        /// </summary>
        private void ProcessAdd(Configuration configuration, ConfigurationItem configurationItem, string inputVkField,
            string outputVkField, PricingField pricingField, List<string> warnings)
        {
            if (configurationItem.IsPriced)
                configurationItem.VKField[outputVkField] =
                    RoundIfNeeded((configurationItem.VKField[inputVkField] + pricingField.Value), pricingField);
            else
            {
                var roundExpression = pricingField.HasRoundExpression
                    ? $" rnd {pricingField.Round}"
                    : string.Empty;
                var transformedPricingField =
                    new PricingField(FormattableString.Invariant($"sub {configurationItem.VKField[inputVkField] + pricingField.Value}{roundExpression}"));
                ProcessSub(configuration, configurationItem, inputVkField, outputVkField,
                    transformedPricingField, warnings);
            }
        }

        /// <summary>
        /// Turns a percentage into an absolute surcharge: input 200 with prz 15 gives 200 * 15 /
        /// 100 = 30, which is passed on as 'add 30' with the same rounding suffix. Reading .Value
        /// on the input throws when the item has no input price.
        /// </summary>
        private void ProcessPrz(Configuration configuration, ConfigurationItem configurationItem, string inputVkField,
            string outputVkField, PricingField pricingField, List<string> warnings)
        {
            const int percentBase = 100;
            var cost = configurationItem.VKField[inputVkField].Value * pricingField.Value;
            var extra = cost / percentBase;
            var roundExpression = pricingField.HasRoundExpression ? $" rnd {pricingField.Round}" : string.Empty;
            var transformedPricingField = new PricingField(FormattableString.Invariant($"add {extra}{roundExpression}"));
            ProcessAdd(configuration, configurationItem, inputVkField, outputVkField, transformedPricingField, warnings);
        }

        /// <summary>
        /// collect all priced sub parts which should be considered for pricing
        /// </summary>
        private void CollectRelevantSubComponents(Configuration configuration, ConfigurationItem configurationItem,
            List<ConfigurationItem> relevantSubComponents, List<ConfigurationItem> excludedSubComponents)
        {
            // Only priced items in the branch of the statement's own item are considered.
            var pricedSubParts = configuration
                .FindInBreadth(item => item.Value == configurationItem)
                .Branch()
                .ToList()
                .Where(item => item.IsPriced);
            foreach (var pricedSubPart in pricedSubParts)
            {
                // A priced item joins the scatter set only if it is not locked, disabled or
                // pricing-locked by inheritance and no item on its path up to the statement's item
                // has an AO selection. Everything else goes to the excluded list, which ProcessSub
                // still uses for copying prices and for the overridden sum.
                if (!pricedSubPart.LockedInherited &&
                    pricedSubPart.EditStateInherited != EditState.Disabled &&
                    !pricedSubPart.PricingLockedInherited &&
                    !HasExplicitAo(configurationItem, pricedSubPart))
                    relevantSubComponents.Add(pricedSubPart);
                else
                {
                    excludedSubComponents.Add(pricedSubPart);
                }
            }
        }

        /// <summary>
        /// Walks from item up through Parent, stopping before parentOfPriceList, and reports
        /// whether any item on that path, item itself included, has a non-empty Aoselect. When item
        /// is parentOfPriceList the loop never runs and the result is false.
        /// </summary>
        private bool HasExplicitAo(ConfigurationItem parentOfPriceList, ConfigurationItem item)
        {
            var result = false;
            var current = item;
            while (current != parentOfPriceList)
            {
                if (!string.IsNullOrEmpty(current.Aoselect))
                {
                    result = true;
                    break;
                }

                current = current.Parent;
            }

            return result;
        }

        /// <summary>
        /// Reads the underlying dictionary instead of the indexer, so a missing key and a stored
        /// null both yield 0.
        /// </summary>
        private decimal ReadVKFieldValue(VKField vkField, string fieldName)
        {
            vkField.Dictionary.TryGetValue(fieldName, out var storedValue);
            return storedValue ?? 0;
        }

        /// <summary>
        /// Distributes the statement's value, the item's target price, over its relevant priced
        /// sub-items in proportion to their input prices, then writes the target to the item itself
        /// and locks it.
        /// </summary>
        private void ProcessSub(Configuration configuration, ConfigurationItem configurationItem, string inputVkField,
            string outputVkField, PricingField pricingField, List<string> warnings)
        {
            const int defaultScatteringFactor = 1;
            var relevantSubComponents = new List<ConfigurationItem>();
            var excludedSubComponents = new List<ConfigurationItem>();
            CollectRelevantSubComponents(configuration, configurationItem, relevantSubComponents,
                excludedSubComponents);
            // Without any sub-item to carry the price, the item keeps its prices, stays unlocked,
            // and only a warning is recorded.
            if (relevantSubComponents.Count == 0)
            {
                warnings.Add("Error processing pricing field " + pricingField.Statement +
                             ": There are no priced sub configuration items to scatter the differing price.");
                return;
            }

            //copy value from time key into validation key for all elements that will not be priced
            if (!inputVkField.Equals(outputVkField))
            {
                // Excluded items that are still editable and not pricing-locked get their input
                // price carried over, so the output key holds a value for them too; when both keys
                // are equal there is nothing to copy.
                foreach (var currentExcludedSubComponent in excludedSubComponents)
                    if (currentExcludedSubComponent.EditStateInherited != EditState.Disabled &&
                        !currentExcludedSubComponent.PricingLockedInherited)
                        currentExcludedSubComponent.VKField[outputVkField] =
                            RoundIfNeeded(currentExcludedSubComponent.VKField[inputVkField], pricingField);
            }

            //some priced sub items are not to be considered in scattering because of explicit AO set
            decimal overriddenSum = excludedSubComponents.Aggregate(0m, (current, excludedSubComponent) =>
                HasExplicitAo(configurationItem, excludedSubComponent)
                    ? current
                    : current + RoundIfNeeded(
                          ReadVKFieldValue(excludedSubComponent.VKField,
                              outputVkField), pricingField));

            //cost sum in input field
            decimal relevantSubTotalInputCost = relevantSubComponents.Aggregate(0m,
                (current, relevantSubComponent) => current +
                                                   RoundIfNeeded(
                                                       ReadVKFieldValue(
                                                           relevantSubComponent.VKField,
                                                           inputVkField), pricingField));
            // Example: target 300, nothing overridden, relevant inputs A=100 and B=50 give a
            // subtotal of 150 and a factor of (300 - 0) / 150 = 2, so A becomes 200 and B 100.
            // Output prices of excluded items without their own AO are taken off the target first,
            // because they count toward the total but are not rescaled. A zero input subtotal
            // falls back to factor 1, leaving the inputs unscaled.
            decimal? scatteringFactor =
                (relevantSubTotalInputCost != 0)
                    ? ((pricingField.Value - overriddenSum) / relevantSubTotalInputCost)
                    : defaultScatteringFactor;

            decimal currentSourceComponentsPriceSum = 0;
            decimal subtotalAddedToSourceComponents = 0;
            ConfigurationItem subComponentWithMaximalPrice = null;
            // The sub-item with the largest scattered price is tracked to absorb any rounding
            // remainder; the strict comparison starting at 0 keeps the first item on ties and
            // picks none when every share is zero or negative.
            foreach (var relevantSubComponent in relevantSubComponents)
            {
                // A sub-item with no input price yields null after the multiplication and is
                // written as 0 by RoundIfNeeded.
                var scatteredCost =
                    RoundIfNeeded(
                        (relevantSubComponent.VKField[inputVkField] * scatteringFactor), pricingField);
                relevantSubComponent.VKField[outputVkField] = scatteredCost;
                subtotalAddedToSourceComponents += scatteredCost;
                if (scatteredCost > currentSourceComponentsPriceSum)
                {
                    currentSourceComponentsPriceSum = scatteredCost;
                    subComponentWithMaximalPrice = relevantSubComponent;
                }

                // A negative share, possible when the overridden sum exceeds the target, is still
                // written and only reported as a warning.
                if (scatteredCost < 0)
                {
                    warnings.Add(
                        $"Error processing pricing field {pricingField.Statement}: Scattering the differing price ends in a negative value {scatteredCost} of configuration item {relevantSubComponent}.");
                }
            }

            // Rounding can make the shares miss the target: with target 100 and three inputs of 1
            // the factor is 33.33…, and if rounding makes each share 33 the difference is 99 - 100
            // = -1, so the first 33 is raised to 34.
            var difference = subtotalAddedToSourceComponents + overriddenSum - RoundIfNeeded(
                pricingField.Value, pricingField);
            if (Math.Abs(difference) > 0 && subComponentWithMaximalPrice != null)
            {
                subComponentWithMaximalPrice.VKField[
                    outputVkField] = subComponentWithMaximalPrice.VKField[
                    outputVkField] - difference;
            }

            // With no input cost to scale, the item's output key is added to DoNotAccumulate,
            // which is created on first use and gets no duplicate entries.
            if (relevantSubTotalInputCost == 0)
            {
                configurationItem.DoNotAccumulate ??= new List<string>();
                configurationItem.DoNotAccumulate.AddIfNotContains(outputVkField);
            }

            // Once scattering has run, the item receives the unrounded target value, and the lock
            // marks it as priced in this run.
            configurationItem.VKField[outputVkField] = pricingField.Value;
            configurationItem.PricingLocked = true;
        }

        /// <summary>
        /// Rounds the item's input price with RoundExt, using the statement's value truncated to
        /// int as the rounding argument. That rounded total is then scattered through a plain 'sub'
        /// statement without a rnd suffix, so the shares are not rounded again. Throws when the
        /// item has no input price.
        /// </summary>
        private void ProcessRnd(Configuration configuration, ConfigurationItem configurationItem, string inputVkField,
            string outputVkField, PricingField pricingField, List<string> warnings)
        {
            // Invariant culture keeps the decimal separator in the statement text as '.'.
            var roundedValue = Convert.ToString(
                ScriptEngineBase.RoundExt(configurationItem.VKField[inputVkField].Value,
                    (int)pricingField.Value.Value), System.Globalization.CultureInfo.InvariantCulture);
            var transformedPricingField = new PricingField("sub " + roundedValue);
            ProcessSub(configuration, configurationItem, inputVkField, outputVkField, transformedPricingField,
                warnings);
        }
    }
}
