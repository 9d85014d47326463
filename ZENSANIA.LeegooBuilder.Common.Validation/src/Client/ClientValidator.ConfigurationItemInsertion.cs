/*
 * Decides whether configuration tree commands may run and, if not, which message key explains the
 * refusal. Edit-state checks combine the checkout states of the selected rows with proposal role
 * permissions. Insertion checks come in three layers for each position (after, before, last child,
 * first child): a clipboard entry point picks the inserted or moved items, a list method validates
 * each item, and a single-item method runs an ordered chain of structural checks. Every layer
 * stops at the first failing check and returns that check's message through the out parameter.
 * Nothing is stored between calls.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        #region Public methods
        /// <summary>
        /// Succeeds when at least one selected item is in a given checkout state and the user holds
        /// the matching permission on the proposal. The pairs are Added with
        /// RemoveEditStateEditing, Modified with RemoveEditStateTechnicalOk, and Deleted with
        /// RemoveEditStateReleased. The test is "any", not "all": a selection of one Added item and
        /// one Deleted item passes on the editing permission alone.
        /// </summary>
        public bool ValidateCanExecuteClearEditState(List<TreeStructureItem<ConfigurationItem>> selectedItems,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!AreAnyConfigurationItemsSelected(selectedItems, out errorMessage))
            {
                return false;
            }

            // The helper's own message goes into dummy and is replaced by a fixed key. A null
            // entry passes a null Value to the helper.
            if (selectedItems.Any(configurationItem => IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out var dummy)))
            {
                errorMessage = "ThisComponentIsListedInSourceConfiguration";
                return false;
            }

            // Permissions are checked only against the proposal of the first selected item. A null
            // first entry or null Value passes a null id to CheckProposalRoleAccess.
            var internalQuotationIdB = selectedItems.FirstOrDefault()?.Value?.InternalProposalID;

            if (selectedItems.Any(x => x.Value.InternalCheckoutState == DataRowState.Added) && CheckProposalRoleAccess(internalQuotationIdB, () => Security.SecurityActions.SecurityAction.Configuration.RemoveEditStateEditing))
            {
                return true;
            }
            // Each message is assigned before the next state is tried. A later match still returns
            // true, while a false result carries the last key assigned.
            errorMessage = "NotAllowedToRemoveEditStateEditing";

            if (selectedItems.Any(x => x.Value.InternalCheckoutState == DataRowState.Modified) && CheckProposalRoleAccess(internalQuotationIdB, () => Security.SecurityActions.SecurityAction.Configuration.RemoveEditStateTechnicalOk))
            {
                return true;
            }
            errorMessage = "NotAllowedToRemoveEditStateTechnicalOk";

            if (selectedItems.Any(x => x.Value.InternalCheckoutState == DataRowState.Deleted) && CheckProposalRoleAccess(internalQuotationIdB, () => Security.SecurityActions.SecurityAction.Configuration.RemoveEditStateReleased))
            {
                return true;
            }
            // This is reached only when none of the three state and permission pairs matched.
            errorMessage = "NotAllowedToRemoveEditStateReleased";

            return false;
        }

        /// <summary>
        /// After the selection and concurrent-engineering checks, a single Unchanged item is enough
        /// to allow setting an edit state. Otherwise the selection must pass the clear-edit-state
        /// rule, which then supplies the message.
        /// </summary>
        private bool ValidateCanExecuteSetEditState(List<TreeStructureItem<ConfigurationItem>> selectedItems,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!AreAnyConfigurationItemsSelected(selectedItems, out errorMessage))
            {
                return false;
            }

            // Null entries count as not read-only because of the ?? false fallback.
            if (selectedItems.Any(item => item?.Value.IsReadOnlyByConcurrentEngineering ?? false))
            {
                errorMessage = "AtLeastOneItemIsNotCheckedOut";
                return false;
            }

            return selectedItems.Any(x => x.Value.InternalCheckoutState == DataRowState.Unchanged) || ValidateCanExecuteClearEditState(selectedItems, sourceConfigurationIds, out errorMessage);
        }

        /// <summary>
        /// Runs the checks in a fixed order, and the first failure decides the message. Because the
        /// inserted item lands beside the reference, the parent-level checks use the reference's
        /// Parent rather than the reference itself.
        /// </summary>
        public bool ValidateCanExecuteInsertConfigurationItemAfter(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, itemToBeInserted, TreeStructureItemInsertMode.After, runningInTravelMode, sourceConfigurationIds,
                    out errorMessage))
            {
                return false;
            }

            // Rejects placing a sibling after the tree root.
            if (!IsInsertingAfterRoot(referenceConfigurationItem, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingUnderPricedComponent(referenceConfigurationItem?.Parent, out errorMessage))
            {
                return false;
            }

            // This helper's result has the opposite sense from the others: true means the item is
            // locked, so the insert is rejected.
            if (IsInsertingLockedConfigurationItem(itemToBeInserted?.Value, out errorMessage))
            {
                return false;
            }

            if (!CheckParentInternalElementID(referenceConfigurationItem?.Parent, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            // A false result here means the insert would duplicate the root.
            if (!IsDuplicatingRoot(proposal, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem?.Parent, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            return true;
        }

        public bool ValidateCanExecuteInsertConfigurationItemsAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage)
        {
            // For a cut or move, the drop target must lie outside the dragged subtree. This is
            // checked once for the whole list, before any per-item rule runs.
            if (isCutOrMove && !IsDropTargetOutsideDragSubtree(referenceConfigurationItem, itemsToBeInserted, out errorMessage))
            {
                return false;
            }

            // A null or empty list validates as success. The loop stops at the first item that
            // fails and keeps that item's message.
            if (itemsToBeInserted != null)
            {
                foreach (var itemToBeInserted in itemsToBeInserted)
                {
                    if (!ValidateCanExecuteInsertConfigurationItemAfter(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, sourceConfigurationIds, out errorMessage))
                    {
                        return false;
                    }
                }
            }

            // Explicitly assigned because the out parameter must be set on every path, and the
            // loop may not run at all.
            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteInsertClipBoardConfigurationItemAfter(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            // List.Contains uses the default equality of TreeStructureItem, so a move whose
            // targets include the reference itself is refused.
            if (itemsToBeMoved != null && referenceConfigurationItem != null && itemsToBeMoved.Contains(referenceConfigurationItem))
            {
                errorMessage = "CannotMoveComponentAfterItself";
                return false;
            }

            // Inserting takes precedence over moving. With 2 items to insert and 3 to move, only
            // the 2 are validated and isCutOrMove is false. If the insert list is null or empty,
            // the moved list is used, even when it is null, and isCutOrMove is true.
            bool IsInsertMode = itemsToBeInserted != null && itemsToBeInserted.Any();

            List<TreeStructureItem<ConfigurationItem>> itemsToBeProcessed = IsInsertMode ? itemsToBeInserted : itemsToBeMoved;

            return ValidateCanExecuteInsertConfigurationItemsAfter(proposal, referenceConfigurationItem, itemsToBeProcessed, runningInTravelMode, sourceConfigurationIds, !IsInsertMode, out errorMessage);
        }

        /// <summary>
        /// Mirrors the after-insert chain, except that the root check guards against placing an
        /// item before the root. Parent-level checks again use the reference's Parent.
        /// </summary>
        public bool ValidateCanExecuteInsertConfigurationItemBefore(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, itemToBeInserted, TreeStructureItemInsertMode.Before, runningInTravelMode, sourceConfigurationIds,
                    out errorMessage))
            {
                return false;
            }

            if (!IsInsertingBeforeRoot(referenceConfigurationItem, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingUnderPricedComponent(referenceConfigurationItem?.Parent, out errorMessage))
            {
                return false;
            }

            // True means locked, so the insert is rejected.
            if (IsInsertingLockedConfigurationItem(itemToBeInserted?.Value, out errorMessage))
            {
                return false;
            }

            if (!CheckParentInternalElementID(referenceConfigurationItem?.Parent, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsDuplicatingRoot(proposal, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem?.Parent, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            return true;
        }

        public bool ValidateCanExecuteInsertConfigurationItemsBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage)
        {
            // The subtree check runs once for cut or move, before any per-item validation.
            if (isCutOrMove && !IsDropTargetOutsideDragSubtree(referenceConfigurationItem, itemsToBeInserted, out errorMessage))
            {
                return false;
            }

            // A null or empty list succeeds. The first failing item ends the loop with its
            // message.
            if (itemsToBeInserted != null)
            {
                foreach (var itemToBeInserted in itemsToBeInserted)
                {
                    if (!ValidateCanExecuteInsertConfigurationItemBefore(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, sourceConfigurationIds, out errorMessage))
                    {
                        return false;
                    }
                }
            }

            // Assigned so the out parameter is set even when nothing was iterated.
            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteInsertClipBoardConfigurationItemBeforeCommand(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            // Refuses a move in which the reference is one of the moved items.
            if (itemsToBeMoved != null && referenceConfigurationItem != null && itemsToBeMoved.Contains(referenceConfigurationItem))
            {
                errorMessage = "CannotMoveComponentBeforeItself";
                return false;
            }

            // A non-empty insert list wins over the move list. Only when it is null or empty are
            // the moved items validated, with isCutOrMove set to true.
            bool IsInsertMode = itemsToBeInserted != null && itemsToBeInserted.Any();

            List<TreeStructureItem<ConfigurationItem>> itemsToBeProcessed = IsInsertMode ? itemsToBeInserted : itemsToBeMoved;

            return ValidateCanExecuteInsertConfigurationItemsBefore(proposal, referenceConfigurationItem, itemsToBeProcessed, runningInTravelMode, sourceConfigurationIds, !IsInsertMode, out errorMessage);
        }

        /// <summary>
        /// Here the reference becomes the new parent, so the parent-level checks use the reference
        /// itself. This variant adds a source-list check on the reference and a
        /// price-list-under-price-list check that the sibling inserts do not have.
        /// </summary>
        public bool ValidateCanExecuteInsertConfigurationItemLast(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, itemToBeInserted, TreeStructureItemInsertMode.Last, runningInTravelMode, sourceConfigurationIds,
                    out errorMessage))
            {
                return false;
            }

            // This helper returns true when the reference is listed among the source
            // configurations, so true means rejection.
            if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingAfterRoot(referenceConfigurationItem, out errorMessage))
            {
                return false;
            }

            // The reference is checked directly because it will directly contain the new child.
            if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
            {
                return false;
            }

            if (IsInsertingLockedConfigurationItem(itemToBeInserted?.Value, out errorMessage))
            {
                return false;
            }

            if (!CheckParentInternalElementID(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            // Checks the future parent for a text item. A second call further down checks one
            // level higher.
            if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsDuplicatingRoot(proposal, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            // Repeats the text-item check against the reference's parent, that is, the inserted
            // item's future grandparent.
            if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem?.Parent, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the other list methods, this has no cut-or-move flag and does not run the
        /// drag-subtree check.
        /// </summary>
        public bool ValidateCanExecuteInsertConfigurationItemsLast(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            // A null or empty list succeeds. Validation stops at the first failing item.
            if (itemsToBeInserted != null)
            {
                foreach (var itemToBeInserted in itemsToBeInserted)
                {
                    if (!ValidateCanExecuteInsertConfigurationItemLast(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, sourceConfigurationIds, out errorMessage))
                    {
                        return false;
                    }
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteInsertClipBoardConfigurationItemLast(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            // Of the clipboard entry points, only this one refuses a null reference item.
            if (referenceConfigurationItem == null)
            {
                errorMessage = "NoSourceConfigurationItem";
                return false;
            }

            // The reference is tested against the real source list here, before any per-item
            // validation.
            if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem.Value, sourceConfigurationIds, out errorMessage))
            {
                return false;
            }

            // Moving an item under itself is refused before the item lists are chosen.
            if (itemsToBeMoved != null && itemsToBeMoved.Contains(referenceConfigurationItem))
            {
                errorMessage = "CannotMoveComponentUnderneathItself";
                return false;
            }

            // Insert mode applies whenever the insert list has items. Otherwise the moved items
            // are validated.
            bool IsInsertMode = itemsToBeInserted != null && itemsToBeInserted.Any();

            List<TreeStructureItem<ConfigurationItem>> itemsToBeProcessed = IsInsertMode ? itemsToBeInserted : itemsToBeMoved;

            // sourceConfigurationIds is passed on as null, so the per-item source check in the
            // last-child chain receives null. The reference's own listing was already tested
            // against the real list above.
            return ValidateCanExecuteInsertConfigurationItemsLast(proposal, referenceConfigurationItem, itemsToBeProcessed, runningInTravelMode, null, out errorMessage);
        }

        /// <summary>
        /// Uses the same reference-as-parent checks as the last-child chain, but has no root check
        /// and no check of the reference's Parent for a text item.
        /// </summary>
        public bool ValidateCanExecuteInsertConfigurationItemFirstChild(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, itemToBeInserted, TreeStructureItemInsertMode.AddFirstChild, runningInTravelMode,
                    sourceConfigurationIds, out errorMessage))
            {
                return false;
            }

            // True means the reference is listed as a source configuration, so the insert is
            // rejected.
            if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
            {
                return false;
            }

            // Inverted sense: true means locked, so the insert is rejected.
            if (IsInsertingLockedConfigurationItem(itemToBeInserted?.Value, out errorMessage))
            {
                return false;
            }

            if (!CheckParentInternalElementID(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            if (!IsDuplicatingRoot(proposal, itemToBeInserted, out errorMessage))
            {
                return false;
            }

            return true;
        }

        public bool ValidateCanExecuteInsertConfigurationItemsFirstChild(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage)
        {
            // For cut or move, rejects a drop target inside the dragged subtree before the
            // per-item loop.
            if (isCutOrMove && !IsDropTargetOutsideDragSubtree(referenceConfigurationItem, itemsToBeInserted, out errorMessage))
            {
                return false;
            }

            // A null or empty list succeeds. The first failing item returns its message.
            if (itemsToBeInserted != null)
            {
                foreach (var itemToBeInserted in itemsToBeInserted)
                {
                    if (!ValidateCanExecuteInsertConfigurationItemFirstChild(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode,
                            sourceConfigurationIds, out errorMessage))
                    {
                        return false;
                    }
                }
            }

            // Assigned so the out parameter is always set, even if the loop did not run.
            errorMessage = string.Empty;
            return true;
        }

        public bool ValidateCanExecuteInsertClipBoardConfigurationItemFirstChild(Proposal proposal,
            TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
            List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            // Unlike the last-child entry point, a null reference is not refused here; it passes
            // straight into the per-item checks.
            if (referenceConfigurationItem != null && itemsToBeMoved != null && itemsToBeMoved.Contains(referenceConfigurationItem))
            {
                errorMessage = "CannotMoveComponentUnderneathItself";
                return false;
            }

            // A non-empty insert list is validated as a plain insert. Otherwise the moved list is
            // validated as a cut or move, which turns on the drag-subtree check.
            bool IsInsertMode = itemsToBeInserted != null && itemsToBeInserted.Any();

            List<TreeStructureItem<ConfigurationItem>> itemsToBeProcessed = IsInsertMode ? itemsToBeInserted : itemsToBeMoved;

            return ValidateCanExecuteInsertConfigurationItemsFirstChild(proposal, referenceConfigurationItem, itemsToBeProcessed, runningInTravelMode,
                sourceConfigurationIds, !IsInsertMode, out errorMessage
            );
        }
        #endregion
    }
}
