/*
 * Copies and moves subtrees of configuration items inside a proposal's configuration tree, as a
 * partial of the configuration service. InsertConfigurationItem places a copy of the first
 * top-level item under or beside a reference item, then copies its descendants with CopyNodesRek.
 * While doing so it fills a map from source ComponentID to new ComponentID. CopyTransactionDataRek
 * later walks that map to copy per-item data, choosing through CopySpecialDataFlags what to copy
 * and what to reset. Moves go through MoveConfigurationItems, which blocks on its async
 * counterpart.
 */
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.Licensing;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlDataStructureHelper.DataSets;
using ZENSANIA.SqlDataStructureHelper.DataSets.Parameter;
using ZENSANIA.SqlDataStructureHelper.Descriptions;
using ScriptingToolsAndUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Caching;
using NLog;
using System.IO.Compression;
using System.Net.Mime;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    public partial class ConfigurationService : Automapper.ServiceWithIdentityCheck.ServiceBase, IConfigurationService
    {
        #region public methods

        /// <summary>
        /// Inserts tree of configuration items (given in itemToBeInserted), using reference item
        /// given via referenceItemId and the corresponding insertMode.
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="insertConfigurationItemParameters"></param>
        /// <param name="errorMessage">Contains the error message, if the insertion failed</param>
        /// <returns></returns>
        public TreeStructureItem<ConfigurationItem> InsertConfigurationItem(Proposal proposal,
            InsertConfigurationItemParameters insertConfigurationItemParameters, out string errorMessage)
        {
            // Unpacks the parameter object once, so the rest of the method reads the options as
            // locals.
            var itemsToBeInserted = insertConfigurationItemParameters.ItemsToBeInserted;
            var referenceItemId = insertConfigurationItemParameters.ReferenceItemId;
            var insertMode = insertConfigurationItemParameters.InsertMode;
            var origin = insertConfigurationItemParameters.Origin;
            var doNotInitialize = insertConfigurationItemParameters.DoNotInitialize;
            var startInsertComponentCheck = insertConfigurationItemParameters.StartInsertComponentCheck;
            var leaveOriginUntouched = insertConfigurationItemParameters.LeaveOriginUntouched;
            var confirmConfigurationItemsPredicate = insertConfigurationItemParameters.ConfirmConfigurationItemsPredicate;

            // errorMessage is only filled by the prerequisite check, so a rejection by the confirm
            // predicate returns null with an empty message.
            errorMessage = String.Empty;

            // Looks up the reference item by ComponentID anywhere in the current configuration;
            // the insert mode decides where the copy lands relative to it.
            TreeStructureItem<ConfigurationItem> referenceItem =
                    proposal.Configuration.FindInDepth(item => item.Value.ComponentID == referenceItemId);

            // Only the first child of the supplied tree's root is inserted; its own descendants
            // follow through CopyNodesRek.
            TreeStructureItem<ConfigurationItem> itemToBeInserted = itemsToBeInserted.Root.RootTreeItem.Children[0];

            // The prerequisite check runs only when the caller asks for it; on failure it supplies
            // errorMessage and nothing is inserted.
            if (startInsertComponentCheck && !ValidatePrerequisitesInsertConfigurationItem(proposal, itemToBeInserted, referenceItem, insertMode, out errorMessage))
                return null;

            // The predicate can veto the whole insertion at the top item; for descendants,
            // CopyNodesRek applies it again child by child.
            if (confirmConfigurationItemsPredicate != null && !confirmConfigurationItemsPredicate(itemToBeInserted))
                return null;

            var changedItems = new List<TreeStructureItem<ConfigurationItem>>();
            // Copies the top item into the proposal and returns the new tree node; the descendant
            // copies are attached under this node.
            var insertedItems = CopyAndInsertConfigurationItem(proposal, itemToBeInserted, referenceItem, insertMode, doNotInitialize);
            changedItems.Add(insertedItems);

            // Filled by CopyNodesRek with source ComponentID to new ComponentID pairs, then read
            // by CopyTransactionDataRek to find each copy's destination.
            var configurationItemAssignments = new Dictionary<Guid, Guid>();
            changedItems.AddRange(CopyNodesRek(proposal, itemToBeInserted, insertedItems, configurationItemAssignments, doNotInitialize, confirmConfigurationItemsPredicate));

            // The null-conditional chain yields a nullable bool, so "== false" holds only when a
            // source proposal ID exists and differs; if any link is null the result is null and
            // the block is skipped.
            if (insertConfigurationItemParameters.ItemsToBeInserted?.Root?.RootTreeItem?.Children?.First()?.Value?.InternalProposalID?.Equals(proposal.InternalProposalID) == false && insertedItems != null)
            {
                // For items taken from another proposal, the differing-quantity reference is
                // cleared on every item in the inserted branch.
                insertedItems.Branch()?.Root?.RootTreeItem?.Children?.First()?.GetFlatList()?.ForEach(item => item.Value._DifferingQuantityReferenceID = null);
            }

            if (!leaveOriginUntouched)
            {
                // For manual insertion, origin and master structure ID are adjusted per item by
                // price-list membership; for any other origin, every inserted item simply gets
                // that origin.
                if (origin == ConfigurationItemOrigins.Manually)
                {
                    AdjustOriginAndMasterStructureItemID(insertedItems, true);
                }
                else
                {
                    foreach (var configurationItem in insertedItems.Branch().ToList())
                    {
                        configurationItem.Origin = (int)origin;
                    }
                }
            }

            // The new items are saved once before transaction data is copied and scripts run, and
            // again at the end; any non-null result is turned into an exception.
            var saveResult = ExecuteSaveConfiguration(proposal.Configuration, false);
            if (saveResult != null)
            {
                throw new InstanceNotFoundException($"Error saving configuration!\n{saveResult.Message}");
            }

            // The top pair is passed directly because only descendants appear in the assignments
            // map.
            CopyTransactionDataRek(proposal, itemToBeInserted, insertedItems, configurationItemAssignments, insertConfigurationItemParameters.CopySpecializedData);

            #region Collect Calculations, that should be recalculated.

            //Calculation is only necessary, if configuration was imported from other proposal

            if (insertConfigurationItemParameters.ItemsToBeInserted?.Root?.RootTreeItem?.Children?.First()?.Value?.InternalProposalID?.Equals(proposal.InternalProposalID) == false && insertedItems != null)

            {
                //Cast to list is necessary to avoid deadlocks in CalculationDataService

                insertedItems.Branch()?.ToList()?.ForEach(item => item.EditState = EditState.None);
            }

            // Runs only when the source proposal ID is known and differs from the target's, the
            // same nullable test as above.
            if (insertConfigurationItemParameters.ItemsToBeInserted?.Root?.RootTreeItem?.Children?.First()?.Value?.InternalProposalID?.Equals(proposal.InternalProposalID) == false)
            {
                // Here the differing-quantity reference is cleared on every changed item, which
                // covers the top copy and all descendant copies returned by CopyNodesRek.
                changedItems.ForEach(item => item.Value._DifferingQuantityReferenceID = null);

                var sourceProposalID = itemsToBeInserted?.Root?.RootTreeItem?.Children?.First()?.Value?.InternalProposalID;

                if (sourceProposalID != null)
                {
                    // Loads the source proposal only to compare reference dates.
                    var sourceProposal = ProposalService.GetProposal((Guid)sourceProposalID, false);

                    // Recalculation is only necessary if the sourceProposal is different and has a reference date different from new proposal.

                    if (sourceProposal?.ReferenceDate?.Date != proposal.ReferenceDate?.Date)
                    {
                        // Example: source reference date 1 March and target 1 April differ, so
                        // calculation data is fetched again for each changed item. If both dates
                        // are null they count as equal and nothing is fetched. If the source
                        // proposal is not found, the left side is null and a dated target still
                        // triggers a fetch.
                        changedItems.ForEach(item =>
                        {
                            item.Value.BaseCalculationDataItem = CalculationDataService.Fetch(proposal, item.Value, true);
                        });
                    }
                }
            }

            #endregion


            // Element scripts run over the new branch unless initialization is suppressed, after
            // transaction data has been copied.
            if (!doNotInitialize)
            {
                RunElementScriptRek(insertedItems, proposal);
            }

            // The second save stores what the data copy, recalculation and scripts changed; it
            // uses true where the first save used false.
            saveResult = ExecuteSaveConfiguration(proposal.Configuration, true);
            if (saveResult != null)
            {
                throw new InstanceNotFoundException($"Error saving configuration!\n{saveResult.Message}");
            }

            // The insert event is raised only after both saves succeeded.
            ProgramEventService.ConfigurationItemInserted(proposal, insertedItems);

            return insertedItems;
        }

        /// <summary>
        /// Kept as a wrapper that moves one item through MoveConfigurationItems and maps the result
        /// back to the old signature.
        /// </summary>
        [Obsolete("Use MoveConfigurationItems() instead")]
        public TreeStructureItem<ConfigurationItem> MoveConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> itemToBeMoved, Guid referenceItemId, TreeStructureItemInsertMode insertMode, [CanBeNull] ConfigurationItemOrigin origin, out string errorMessage)
        {
            // The single item is sent as a one-element ID list; a null origin defaults to
            // Manually.
            var parameters = new MoveConfigurationItemsParameters
            {
                InternalProposalId = proposal.InternalProposalID,
                ConfigurationItemIds = [itemToBeMoved.Value.ComponentID],
                InsertMode = insertMode,
                ReferenceItemId = referenceItemId,
                Origin = origin ?? ConfigurationItemOrigins.Manually,
            };

            var result = MoveConfigurationItems(parameters);
            errorMessage = result.DetailedMessage;

            // On success the same node instance that was passed in is returned, not a fresh
            // lookup; on failure null is returned and errorMessage carries the result's detailed
            // message.
            return !result.Successful ? null : itemToBeMoved;
        }

        public Result<MoveConfigurationItemsReturnParameters> MoveConfigurationItems(MoveConfigurationItemsParameters args)
        {
            // Blocks on the async move; GetAwaiter().GetResult() rethrows the task's own exception
            // rather than an AggregateException.
            return MoveConfigurationItemsAsync(args).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Recursively adjust _ConfigurationOrigin and masterStructureItemID using Entityfunctions of the ConfigurationItem entity.
        /// </summary>
        /// <param name="configurationTreeItem"></param>
        /// <param name="isStartComponent"></param>
        private void AdjustOriginAndMasterStructureItemID(TreeStructureItem<ConfigurationItem> configurationTreeItem, bool isStartComponent)
        {
            // if the given item is a component inserted in the root level the master ID will always be set to null

            if (isStartComponent)
            {
                // The start item always loses its master ID and becomes Manually, even when it
                // lies inside a price list; the checks below may reset it again.
                configurationTreeItem.Value.MasterStructureItemID = null;
                configurationTreeItem.Value.Origin = (int)ConfigurationItemOrigins.Manually;
            }

            // An item with a configurator is reset and its children are not visited, so they keep
            // whatever origin and master ID they were copied with.
            if (configurationTreeItem.Value.HasConfigurator)
            {
                configurationTreeItem.Value.MasterStructureItemID = null;
                configurationTreeItem.Value.Origin = (int)ConfigurationItemOrigins.Manually;
                return;
            }

            // Items outside any price list are reset; items inside one keep their master structure
            // ID and origin. For example, a child whose parent has IsPriceList set keeps its
            // values.
            if (!IsPartOfPriceList(configurationTreeItem))
            {
                configurationTreeItem.Value.MasterStructureItemID = null;
                configurationTreeItem.Value.Origin = (int)ConfigurationItemOrigins.Manually;
            }

            // Children are visited with isStartComponent false, so only the top call forces a
            // reset.
            foreach (var child in configurationTreeItem.Children)
            {
                AdjustOriginAndMasterStructureItemID(child, false);
            }
        }

        /// <summary>
        /// Check, if the given TreeStructureItem is part of a pricelist, or because a parent is a pricelist.
        /// </summary>
        /// <param name="configurationTreeItem"></param>
        public bool IsPartOfPriceList(TreeStructureItem<ConfigurationItem> configurationTreeItem)
        {
            // True if the item itself is flagged as a price list, otherwise true if any item
            // returned by ParentList is. Example: a child of a price list returns true through the
            // Any check.
            if (!configurationTreeItem.Value.IsPriceList)
            {
                return configurationTreeItem.ParentList().Any(item => item.Value.IsPriceList);
            }

            return true;
        }

        /// <summary>
        /// Recursively copies the children of the given 'sourceItem', inserts the copied nodes in the new
        /// 'proposal' (proposal-ref), using the 'referenceItem' node and the 'InsertAsSubItem' mode. 
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="sourceItem"></param>
        /// <param name="referenceItem"></param>
        /// <param name="configurationItemAssignments"></param>
        /// <param name="doNotInitialize"></param>
        /// <param name="confirmConfigurationItemsPredicate"></param>
        /// <returns>List of the added ConfigurationItems</returns>
        private List<TreeStructureItem<ConfigurationItem>> CopyNodesRek(Proposal proposal, TreeStructureItem<ConfigurationItem> sourceItem, TreeStructureItem<ConfigurationItem> referenceItem, Dictionary<Guid, Guid> configurationItemAssignments, bool doNotInitialize = false, Func<TreeStructureItem<ConfigurationItem>, bool> confirmConfigurationItemsPredicate = null)
        {
            // Collects every copy made at this level and below, in depth-first order, for the
            // caller's later recalculation.
            var changedItems = new List<TreeStructureItem<ConfigurationItem>>();

            for (var i = 0; i < sourceItem.Children.Count; i++)
            {
                var childToBeInserted = sourceItem.Children[i];

                // A child rejected by the predicate is skipped together with its whole subtree,
                // because the recursion happens only inside this branch.
                if (confirmConfigurationItemsPredicate == null || confirmConfigurationItemsPredicate(childToBeInserted))
                {
                    // Wraps the source value in a new node bound to the target configuration
                    // before CopyAndInsertConfigurationItem copies it in.
                    var sourceItemCopy = new TreeStructureItem<ConfigurationItem>(proposal.Configuration, childToBeInserted.Value);

                    // AddChild places each copy under the freshly created parent copy, so the
                    // source hierarchy is rebuilt under the new node.
                    var addedChild = CopyAndInsertConfigurationItem(proposal, sourceItemCopy, referenceItem, TreeStructureItemInsertMode.AddChild, doNotInitialize);
                    changedItems.Add(addedChild);

                    // Dictionary.Add throws if the same source ComponentID is met twice in one
                    // insertion.
                    configurationItemAssignments.Add(childToBeInserted.Value.ComponentID, addedChild.Value.ComponentID);

                    // Recurses with the source child and its new copy as the next pair, which
                    // keeps source and destination levels aligned.
                    changedItems.AddRange(CopyNodesRek(proposal, childToBeInserted, addedChild, configurationItemAssignments, doNotInitialize, confirmConfigurationItemsPredicate));
                }
            }

            return changedItems;
        }

        /// <summary>
        /// Recursively copies the transaction data of the given 'sourceItem' too the corresponding 'destItem'.
        /// Iteration step by step along the 'configurationItemAssignments'.
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="sourceItem"></param>
        /// <param name="destItem"></param>
        /// <param name="configurationItemAssignments"></param>
        /// <param name="copySpecialDataFlags"></param>
        /// <returns></returns>
        private void CopyTransactionDataRek(Proposal proposal, TreeStructureItem<ConfigurationItem> sourceItem,
            TreeStructureItem<ConfigurationItem> destItem, Dictionary<Guid, Guid> configurationItemAssignments,
            CopySpecialDataFlags copySpecialDataFlags)
        {
            // The current pair is handled first, then each mapped child, so data is copied
            // top-down.
            CopyTransactionData(proposal, sourceItem, destItem, copySpecialDataFlags);

            for (var i = 0; i < sourceItem.Children.Count; i++)
            {
                var childSourceItem = sourceItem.Children[i];

                // Children without an entry were skipped by the predicate in CopyNodesRek and have
                // no copy, so they get no data either.
                if (configurationItemAssignments.ContainsKey(childSourceItem.Value.ComponentID))
                {
                    var childDesctItemId = configurationItemAssignments[childSourceItem.Value.ComponentID];
                    
                    // The destination node is found again by its new ComponentID through a
                    // breadth-first search of the whole configuration.
                    var childDestItem =
                        proposal.Configuration.FindInBreadth(
                            item => item.Value.ComponentID == childDesctItemId);
                    
                    CopyTransactionDataRek(proposal, childSourceItem, childDestItem,
                        configurationItemAssignments, copySpecialDataFlags);
                }
            }
        }

        /// <summary>
        /// Copies the transaction data of the given 'sourceItem' too the corresponding 'destItem'.
        /// Implemented as switch case regarding the given 'copySpecialDataFlags'.
        /// 
        /// </summary>
        /// <param name="proposal"></param>
        /// <param name="sourceItem"></param>
        /// <param name="destItem"></param>
        /// <param name="copySpecialDataFlags"></param>
        /// <returns></returns>
        private void CopyTransactionData(Proposal proposal, TreeStructureItem<ConfigurationItem> sourceItem,
            TreeStructureItem<ConfigurationItem> destItem, CopySpecialDataFlags copySpecialDataFlags)
        {
            // Check copySpecialDataFlags targeted copy settings
            if (copySpecialDataFlags == CopySpecialDataFlags.SpecialAll ||
                (copySpecialDataFlags & CopySpecialDataFlags.SpecializedDescriptions) == CopySpecialDataFlags.SpecializedDescriptions)
            {
                // The flag test passes for SpecialAll or when the given bit is set; otherwise that
                // kind of data is reset on the destination instead of copied.
                CopySpecializedDescriptions(sourceItem, destItem, false);
            }
            else
            {
                // Without specialized descriptions the dictionary is dropped and the description
                // is substituted again, then the specialized flag is cleared.
                destItem.Value.Dictionary = null;

                SubstituteConfigurationItemDescription(proposal?.Configuration, destItem.Value, true, true);
                destItem.Value.HasSpecializedDescription = 0;
            }

            if (copySpecialDataFlags == CopySpecialDataFlags.SpecialAll ||
                (copySpecialDataFlags & CopySpecialDataFlags.SpecializedLongTexts) == CopySpecialDataFlags.SpecializedLongTexts)
            {
                CopySpecializedLongTexts(proposal, sourceItem, destItem);
            }
            else
            {
                // Only the flag is cleared here; no long-text data is copied.
                destItem.Value.HasAnySpecializedLongText = false;
            }

            if (copySpecialDataFlags == CopySpecialDataFlags.SpecialAll ||
                (copySpecialDataFlags & CopySpecialDataFlags.Calculations) == CopySpecialDataFlags.Calculations)
            {
                CopyCalculationData(sourceItem, destItem);
            }
            else
            {
                // Without the calculations flag the destination gets a new, empty calculation data
                // object rather than null.
                destItem.Value.ConfigCalculationData = new ConfigCalculationData();
            }

            if (copySpecialDataFlags == CopySpecialDataFlags.SpecialAll ||
                (copySpecialDataFlags & CopySpecialDataFlags.LocalAttributes) == CopySpecialDataFlags.LocalAttributes)
            {
                CopyLocalAttributes(sourceItem, destItem);
            }
            else
            {
                destItem.Value.LocalAttributes = null;
            }

            // Global attributes, var fields and custom definition values are copied whatever the
            // flags say.
            CopyGlobalAttributes(sourceItem, destItem);
            CopyVarFields(sourceItem, destItem);
            CopyCustomDefinitionValues(sourceItem, destItem);

            if (copySpecialDataFlags == CopySpecialDataFlags.SpecialAll ||
                (copySpecialDataFlags & CopySpecialDataFlags.MaterialData) == CopySpecialDataFlags.MaterialData)
            {
                CopyMaterialData(sourceItem, destItem);
            }
            else
            {
                // Without the material-data flag both the material data and its specialized flag
                // are reset.
                destItem.Value.ConfigMaterialData = null;
                destItem.Value.HasSpecializedMaterialData = false;
            }
        }

        #endregion

    }

}
