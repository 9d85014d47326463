/*
 * Decides whether configuration-tree commands (open as price list, drag-drop quickload, cut, copy,
 * paste, delete and the edit-state changes) may run for the current selection. Each public method
 * runs an ordered chain of checks and stops at the first failure, returning false with
 * errorMessage set; some messages go through Translator.TranslateMessage, others are assigned as
 * plain keys. Cut reuses the whole delete chain. The three set-edit-state-to methods share one
 * pattern: the general ValidateCanExecuteSetEditState check plus a per-state role check on the
 * proposal of the first selected item, then rules on the items' inherited edit states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.HelperClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        #region ConfigurationItem

        /// <summary>
        /// Checks run from cheapest and most general (selection, permission) to item-specific
        /// properties, so the message reports the first rule broken.
        /// </summary>
        public bool ValidateCanExecuteOpenPriceList(ConfigurationItem configurationItem, List<TreeStructureItem<ConfigurationItem>> selectedItems, out string errorMessage)
        {
            // On failure the helper's own errorMessage is passed through unchanged.
            if (IsConfigurationItemSelected(configurationItem, out errorMessage) == false)
                return false;

            if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Configuration.OpenPriceList) == false)
            {
                errorMessage = Translator.TranslateMessage("NotAllowedToOpenPriceList");
                return false;
            }

            // A null list gives a null Count, the comparison is false and the check passes, so
            // only a selection of two or more items is rejected.
            if (selectedItems?.Count > 1)
            {
                errorMessage = Translator.TranslateMessage("OperationDisabledInMultiselectionMode");
                return false;
            }

            if (configurationItem.IsPriceList == false)
            {
                errorMessage = Translator.TranslateMessage("NoPriceListConfigurationItemSelected");
                return false;
            }

            // A price-list item that has a configurator is still rejected.
            if (configurationItem.HasConfigurator)
            {
                errorMessage = Translator.TranslateMessage("ConfiguratorsCannotBeOpenedAsPriceList");
                return false;
            }

            // Fails both when Element is null and when it has no MasterStructureID, because the
            // null-conditional turns a missing Element into null.
            if (configurationItem.Element?.MasterStructureID == null)
            {
                errorMessage = Translator.TranslateMessage("PriceListWithoutMasterStructure");
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        #endregion

        #region ComponentCollection

        /// <summary>
        /// Only the target proposal's editability and the non-emptiness of the dropped source
        /// configuration are checked; the individual dropped items are not inspected.
        /// </summary>
        public bool ExecuteQuickloadConfigurationItemsDragDrop(Proposal proposal, Proposal sourceProposal, bool runningInTravelMode, out string errorMessage)
        {
            if (IsProposalEditable(proposal, runningInTravelMode, out errorMessage) == false)
                return false;

            // Covers both a null source proposal or configuration and an empty one, for example a
            // dragged proposal whose Configuration has Count 0.
            if (sourceProposal?.Configuration == null || sourceProposal.Configuration.Count == 0)
            {
                errorMessage = "NoConfigurationItemsDropped";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        #endregion

        #region Configuration Item

        /// <summary>
        /// The paste target is the single selected item; copied and cut lists come from the
        /// clipboard and at least one of them must be non-empty.
        /// </summary>
        public bool ValidateCanExecutePasteConfigurationItem(
            ConfigurationItem configurationItem,
            List<TreeStructureItem<ConfigurationItem>> configurationItemsToBeCopied,
            List<TreeStructureItem<ConfigurationItem>> configurationItemsToBeCutted,
            bool runningInTravelMode,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            if (IsConfigurationItemSelected(configurationItem, out errorMessage) == false)
                return false;

            // Note the inverted sense: this helper returns true when the item is listed among the
            // source configurations, and that case blocks the paste.
            if (IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem, sourceConfigurationIds, out errorMessage))
                return false;

            if (IsProposalEditable(configurationItem.Proposal, runningInTravelMode, out errorMessage) == false)
                return false;

            if (IsConfigurationItemSelected(configurationItem, out errorMessage) == false)
                return false;

            if (configurationItemsToBeCopied.Count == 0 && configurationItemsToBeCutted.Count == 0)
            {
                errorMessage = "NoConfigurationItemToBePasted";
                return false;
            }

            // Moving a cut subtree under one of its own nodes is refused. Example: cut A with
            // children B and C, paste target C; the flattened IDs are {A, B, C}, C is contained,
            // so the paste fails with CannotMoveComponentUnderneathItself.
            if (configurationItemsToBeCutted.Count > 0)
            {
                // Flattening each cut tree covers every descendant, not just the top-level cut
                // nodes; nodes with no value map to Guid.Empty.
                var ids = configurationItemsToBeCutted.SelectMany(x => x.GetFlatList()).Select(x => x?.Value?.ComponentID ?? Guid.Empty).ToHashSet();
                if (ids.Contains(configurationItem.ComponentID))
                {
                    errorMessage = "CannotMoveComponentUnderneathItself";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true (no conflict) when any input is missing or there is nothing to move, so
        /// callers see an empty errorMessage in that case.
        /// </summary>
        private bool IsDropTargetOutsideDragSubtree(TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (referenceConfigurationItem == null || itemsToBeMoved == null || itemsToBeMoved.Count == 0)
                return true;

            // Each dragged tree is expanded to all its nodes, so a drop on any descendant of a
            // dragged item is caught, not only a drop on the item itself.
            var flatDraggedItems = itemsToBeMoved
                .SelectMany(x => x.GetFlatList())
                .Select(x => x?.Value?.ComponentID ?? Guid.Empty);

            // A target without a value becomes Guid.Empty; it is then rejected if any dragged node
            // also lacked a value, since those also map to Guid.Empty.
            var targetId = referenceConfigurationItem.Value?.ComponentID ?? Guid.Empty;

            var affectedIds = new HashSet<Guid>(flatDraggedItems);

            if (affectedIds.Contains(targetId))
            {
                errorMessage = "CannotMoveComponentUnderneathItself";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Cut is allowed exactly when delete would be allowed for the same selection, because cut
        /// removes the items from their current place.
        /// </summary>
        public bool ValidateCanExecuteCutConfigurationItem(
            Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            bool runningInTravelMode,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            // The delete chain fills errorMessage on failure; on success the message is reset
            // below.
            if (ValidateCanExecuteDeleteConfigurationItem(proposal, selectedItems, runningInTravelMode, sourceConfigurationIds, out errorMessage) == false)
                return false;

            // The cutted component can also be pasted not releated to a component selection.

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Copy only needs a non-empty selection; no editability, edit-state or
        /// source-configuration checks are made.
        /// </summary>
        public bool ValidateCanExecuteCopyConfigurationItem(
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            out string errorMessage)
        {
            if (AreAnyConfigurationItemsSelected(selectedItems, out errorMessage) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Every selected item must pass every rule; the loop stops at the first item that fails,
        /// so the message describes that item only.
        /// </summary>
        public bool ValidateCanExecuteDeleteConfigurationItem(
            Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            bool runningInTravelMode,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            if (AreAnyConfigurationItemsSelected(selectedItems, out errorMessage) == false)
                return false;

            for (int i = 0; i < selectedItems.Count; i++)
            {
                var configurationItem = selectedItems[i];
                if (IsConfigurationItemSelected(configurationItem, out errorMessage) == false)
                    return false;

                // Editability is judged against the given proposal, not the proposal stored on
                // each item.
                if (IsConfigurationItemEditable(proposal, configurationItem?.Value, runningInTravelMode, out errorMessage) == false)
                    return false;

                if (IsEditStateOfConfigurationItemTechnicalOk(configurationItem?.Value, out errorMessage) == false)
                    return false;

                // As in paste, a true result here means the item is a listed source and blocks the
                // delete.
                if (IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out errorMessage))
                    return false;

                if (IsEditStateOfConfigurationItemReleased(configurationItem?.Value, out errorMessage) == false)
                    return false;

                // Subtrees are checked as well, so a deletable parent can still be refused because
                // of its children.
                if (HasReleasedSubConfigurationItems(configurationItem, out errorMessage) == false)
                    return false;

                // An element with the delete-protection flag is refused even when all edit-state
                // rules pass.
                if (configurationItem?.Value.Element.Flag8_DeleteProtection == true)
                {
                    errorMessage = "DeleteProtectionIsSet";
                    return false;
                }

                // The root is checked last, after the per-item edit-state and protection checks.
                if (configurationItem?.Value.IsRoot == true)
                {
                    errorMessage = "TheRootItemCannotBeDeleted";
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// General gate for the edit-state menu: the proposal must be editable and the user needs
        /// at least one edit-state right.
        /// </summary>
        public bool ValidateCanExecuteSetEditStates(
            Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            bool runningInTravelMode,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            if (IsProposalEditable(proposal, runningInTravelMode, out errorMessage) == false)
                return false;

            // Access is denied only if all five checks fail; holding any single right, for example
            // only RemoveEditStateTechnicalOk, lets this check pass.
            if (CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.Configuration.SetEditStateToReleased) == false &&
                CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.Configuration.SetEditStateToTechnicalOk) == false &&
                CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.Configuration.RemoveEditStateEditing) == false &&
                CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.Configuration.RemoveEditStateReleased) == false &&
                CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.Configuration.RemoveEditStateTechnicalOk) == false)
            {
                errorMessage = "NotAllowedToSetEditState";
                return false;
            }

            // The helper's own message is discarded via out _ and replaced with a fixed key; one
            // listed item blocks the whole selection.
            if (selectedItems.Any(configurationItem => IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out _)))
            {
                errorMessage = "ThisComponentIsListedInSourceConfiguration";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The proposal ID is taken from the first selected item, so all items are treated as
        /// belonging to that proposal; an empty list yields a null ID.
        /// </summary>
        public bool ValidateCanExecuteSetEditStateToEditing(
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            var internalProposalId = selectedItems.FirstOrDefault()?.Value?.InternalProposalID;
            // If either the general check or the role check fails, control falls to the end and
            // errorMessage is overwritten with NotAllowedToSetEditStateEditing, replacing any
            // message set by the general check.
            if (ValidateCanExecuteSetEditState(selectedItems, sourceConfigurationIds, out errorMessage) &&
                CheckProposalRoleAccess(internalProposalId, () => SecurityAction.Configuration.SetEditStateToEditing))
            {
                if (selectedItems.Any(configurationItem => IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out _)))
                {
                    errorMessage = "ThisComponentIsListedInSourceConfiguration";
                    return false;
                }

                // Any item already in Editing, TechnicalOk or Released blocks the change, so
                // Editing can only be set on items that are in none of these three states.
                if (selectedItems.Any(x => x?.Value.EditStateInherited == EditState.Editing))
                {
                    errorMessage = "EditStateIsAlreadySet";
                    return false;
                }

                if (selectedItems.Any(item => item?.Value.EditStateInherited == EditState.TechnicalOk))
                {
                    errorMessage = "AlreadySetToTechnicalOk";
                    return false;
                }

                if (selectedItems.Any(item => item?.Value.EditStateInherited == EditState.Released))
                {
                    errorMessage = "AlreadySetToReleased";
                    return false;
                }
                return true;
            }

            errorMessage = "NotAllowedToSetEditStateEditing";
            return false;
        }

        /// <summary>
        /// Same pattern as for Editing, but only TechnicalOk and Released block it; items in
        /// Editing may move to TechnicalOk.
        /// </summary>
        public bool ValidateCanExecuteSetEditStateToTechnicalOk(
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            var internalProposalId = selectedItems.FirstOrDefault()?.Value?.InternalProposalID;
            if (ValidateCanExecuteSetEditState(selectedItems, sourceConfigurationIds, out errorMessage) &&
                CheckProposalRoleAccess(internalProposalId, () => SecurityAction.Configuration.SetEditStateToTechnicalOk))
            {
                if (selectedItems.Any(configurationItem => IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out _)))
                {
                    errorMessage = "ThisComponentIsListedInSourceConfiguration";
                    return false;
                }

                if (selectedItems.Any(x => x?.Value.EditStateInherited == EditState.TechnicalOk))
                {
                    errorMessage = "EditStateIsAlreadySet";
                    return false;
                }

                if (selectedItems.Any(item => item?.Value.EditStateInherited == EditState.Released))
                {
                    errorMessage = "AlreadySetToReleased";
                    return false;
                }

                return true;
            }

            // Reached when the general check or the TechnicalOk role check fails; replaces any
            // earlier message.
            errorMessage = "NotAllowedToSetEditStateTechnicalOk";
            return false;
        }

        /// <summary>
        /// Only items already Released block this change, so items in Editing or TechnicalOk may
        /// all be released.
        /// </summary>
        public bool ValidateCanExecuteSetEditStateToReleased(
            List<TreeStructureItem<ConfigurationItem>> selectedItems,
            List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            var internalProposalId = selectedItems.FirstOrDefault()?.Value?.InternalProposalID;
            if (ValidateCanExecuteSetEditState(selectedItems, sourceConfigurationIds, out errorMessage) &&
                CheckProposalRoleAccess(internalProposalId, () => SecurityAction.Configuration.SetEditStateToReleased))
            {
                if (selectedItems.Any(configurationItem => IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value, sourceConfigurationIds, out _)))
                {
                    errorMessage = "ThisComponentIsListedInSourceConfiguration";
                    return false;
                }

                // EditStateInherited is compared, so an item that takes Released from its context
                // counts as already released.
                if (selectedItems.Any(x => x?.Value.EditStateInherited == EditState.Released))
                {
                    errorMessage = "EditStateIsAlreadySet";
                    return false;
                }

                return true;
            }

            errorMessage = "NotAllowedToSetEditStateReleased";
            return false;
        }
        #endregion
    }
}
