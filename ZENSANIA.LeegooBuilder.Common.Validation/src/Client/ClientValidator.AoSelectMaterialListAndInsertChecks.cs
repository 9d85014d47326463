/*
 * Decides whether configuration commands on a proposal may run, returning a boolean and putting a
 * message key in an out parameter when a check fails. The six commands that set an AO code each
 * pass a one-letter code to a shared check. That check excludes items listed in source
 * configurations, runs the common checks on editability, selection, release locks, the disallow
 * flag and checkout state, and then rejects items that already hold that code. Clearing the code
 * instead rejects items that have no code. Material-list checks chain smaller checks with &&, so
 * the first failing check supplies the message and later checks never run. The private insert
 * helpers test single elements, element lists, parent IDs and tree positions, and each one sets a
 * message key next to its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// Contains methods for validating whether operations are allowed in the current context.
    /// </summary>
    public partial class ClientValidator : IClientValidator
    {
        /// <summary>
        /// The order matters: AreAnyConfigurationItemsSelected rejects a null list and any null
        /// entry, so the later lambdas can read item.Value without meeting a null entry. The first
        /// failing check decides the message key.
        /// </summary>
        public bool ValidateCanExecuteSetAoSelect(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage))
            {
                return false;
            }

            if (!AreAnyConfigurationItemsSelected(selectedItems, out errorMessage))
            {
                return false;
            }

            // Values above 1 are tested before the value 1. With one item at LockBitfield 2 and
            // another at 1, the result is therefore "AtLeastOneItemIsReleased".
            if (selectedItems.Any(item => item.Value.Element.LockBitfield > 1)) //ReleaseState
            {
                errorMessage = "AtLeastOneItemIsReleased";
                return false;
            }

            if (selectedItems.Any(item => item.Value.Element.LockBitfield == 1)) //TechnicalReleaseState
            {
                errorMessage = "AtLeastOneItemIsTechnicalReleased";
                return false;
            }

            if (selectedItems.Any(item => item?.Value.Element.Flag12_DisallowAOFlag ?? false))
            {
                errorMessage = "DisallowAOFlagIsSet";
                return false;
            }

            if (selectedItems.Any(item => item?.Value.IsReadOnlyByConcurrentEngineering ?? false))
            {
                errorMessage = "AtLeastOneItemIsNotCheckedOut";
                return false;
            }

            // Only the yes/no answer of the source-configuration lookup is used; its out message
            // is discarded and replaced by a fixed key.
            if (selectedItems.Any(configurationItem =>
                IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value,
                    sourceConfigurationIds, out _)))
            {
                errorMessage = "ThisComponentIsListedInSourceConfiguration";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Shared body of the set-AO commands. aoSelect is the target code, compared with each
        /// item's Aoselect using ordinal string equality.
        /// </summary>
        private bool CheckSetAoSelectCommon(string aoSelect, Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (selectedItems.Any(configurationItem =>
                IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value,
                    sourceConfigurationIds, out _)))
            {
                errorMessage = "ThisComponentIsListedInSourceConfiguration";
                return false;
            }

            // A failure from the common checks passes its message key through unchanged.
            if (!ValidateCanExecuteSetAoSelect(proposal, selectedItems, runningInTravelMode,
                sourceConfigurationIds, out string functionErrorMessage))
            {
                errorMessage = functionErrorMessage;
                return false;
            }

            // The message depends on the selection size. Setting "O" on one item that is already
            // "O" gives "ComponentHasAlreadyThisAOValue". With three items where only one is
            // already "O", the result is "AtLeastOneComponentHasAlreadyThisAOValue".
            if (selectedItems.Any(configurationItem => configurationItem?.Value.Aoselect == aoSelect))
            {
                errorMessage = selectedItems.Count == 1
                    ? "ComponentHasAlreadyThisAOValue"
                    : "AtLeastOneComponentHasAlreadyThisAOValue";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        public bool CanExecuteSetAOSelectToAlternative(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("A", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        public bool CanExecuteSetAOSelectToOption(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("O", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        public bool CanExecuteSetAOSelectToCustomerSupplied(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("C", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        public bool CanExecuteSetAOSelectToExisting(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("E", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        public bool CanExecuteSetAOSelectToIncluded(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("I", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        public bool CanExecuteSetAOSelectToFuture(Proposal proposal,
            List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode,
            List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return CheckSetAoSelectCommon("F", proposal, selectedItems, runningInTravelMode, sourceConfigurationIds,
                out errorMessage);
        }

        /// <summary>
        /// Runs the same source-configuration and common checks as the setters, but then requires
        /// every selected item to already have a code.
        /// </summary>
        public bool CanExecuteClearAOSelect(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems,
            bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (selectedItems.Any(configurationItem =>
                IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem?.Value,
                    sourceConfigurationIds, out _)))
            {
                errorMessage = "ThisComponentIsListedInSourceConfiguration";
                return false;
            }

            if (!ValidateCanExecuteSetAoSelect(proposal, selectedItems, runningInTravelMode,
                    sourceConfigurationIds, out var functionErrorMessage))
            {
                errorMessage = functionErrorMessage;
                return false;
            }

            // A null or empty Aoselect on any selected item rejects the clear. The same message
            // keys as the setters are reused, chosen by the selection count.
            if (selectedItems.Any(configurationItem => string.IsNullOrEmpty(configurationItem?.Value.Aoselect)))
            {
                errorMessage = selectedItems.Count == 1
                    ? "ComponentHasAlreadyThisAOValue"
                    : "AtLeastOneComponentHasAlreadyThisAOValue";

                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Both checks write to the same out variable. Because &amp;&amp; short-circuits, a null
        /// item stops at the selection check and never reaches the priced check.
        /// </summary>
        public bool ValidateCanExecuteShowMaterialList(ConfigurationItem configurationItem, out string errorMessage)
        {
            return IsConfigurationItemSelected(configurationItem, out errorMessage) &&
                   IsConfigurationItemPriced(configurationItem, out errorMessage);
        }

        /// <summary>
        /// Source proposals are refused before the item is examined at all.
        /// </summary>
        public bool ValidateCanExecuteEditMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem,
            bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (proposalKind == ProposalKind.SourceProposal)
            {
                errorMessage = "SourceProposalIsGenerallyViewOnly";
                return false;
            }

            // configurationItem.Proposal is read only after the show check has passed, which has
            // already ruled out a null item.
            return
                ValidateCanExecuteShowMaterialList(configurationItem, out errorMessage) &&
                ValidateCanEditConfigurationItemStandardProperty(configurationItem.Proposal,
                    configurationItem, runningInTravelMode, sourceConfigurationIds, out errorMessage) &&
                IsConfigurationItemCalculationDataEditable(configurationItem, out errorMessage);
        }

        /// <summary>
        /// Copying additionally requires the item to have specialized material data to copy.
        /// </summary>
        public bool ValidateCanExecuteCopyMaterialList(ConfigurationItem configurationItem, out string errorMessage)
        {
            return ValidateCanExecuteShowMaterialList(configurationItem, out errorMessage) &&
                   HasConfigurationItemSpecializedMaterialData(configurationItem, out errorMessage);
        }

        /// <summary>
        /// Paste uses the edit rules plus a check that the material list being pasted is not empty.
        /// </summary>
        public bool ValidateCanExecutePasteMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem,
            bool runningInTravelMode, IEnumerable<MaterialItemInfo> materialItemInfos, List<Guid> sourceConfigurationIds,
            out string errorMessage)
        {
            return
                ValidateCanExecuteEditMaterialList(proposalKind, configurationItem, runningInTravelMode,
                    sourceConfigurationIds, out errorMessage) &&
                IsNotMaterialListEmpty(materialItemInfos, out errorMessage);
        }

        /// <summary>
        /// Delete uses the edit rules plus the same specialized-data requirement as copy.
        /// </summary>
        public bool ValidateCanExecuteDeleteMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem,
            bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            return
                ValidateCanExecuteEditMaterialList(proposalKind, configurationItem, runningInTravelMode,
                    sourceConfigurationIds, out errorMessage) &&
                HasConfigurationItemSpecializedMaterialData(configurationItem, out errorMessage);
        }

        /// <summary>
        /// Unlike the AO checks, this calls IsProposalEditable with an extra true argument. On
        /// success the message is reset to an empty string.
        /// </summary>
        public bool ValidateCanExecuteRefreshConfigurationWithMasterData
        (Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        
        /// <summary>
        /// internalProposalId may be null and is handed as-is to the role check. The result is an
        /// Error carrying the key when access is denied, otherwise Ok.
        /// </summary>
        public Result ValidateCanOpenConfigurationEditor(Guid? internalProposalId)
        {
            // check access
            if (!CheckProposalRoleAccess(internalProposalId, () =>
                    SecurityAction.Configuration.OpenConfigurationEditor))
            {
                return new Error("NotAllowedToOpenConfigurationEditor");
            }

            return new Ok();
        }

        #region null    

        /// <summary>
        /// A true result here means a problem was found, which is the reverse of the Validate and
        /// Can methods above.
        /// </summary>
        private static bool IsInsertingNullElement(Element element, out string errorMessage)
        {
            if (element == null)
            {
                errorMessage = "NoElementSelected";
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Only emptiness is tested: a list holding null entries still returns false.
        /// </summary>
        private static bool IsInsertingNullElements(List<Element> elements, out string errorMessage)
        {
            if (!elements.Any())
            {
                errorMessage = "NoElementSelected";
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// A list of 2 elements returns true with "MoreThanOneElementSelected"; lists of 0 or 1
        /// return false.
        /// </summary>
        private static bool IsInsertingMoreThanOneElement(List<Element> elements, out string errorMessage)
        {
            if (elements.Count > 1)
            {
                errorMessage = "MoreThanOneElementSelected";
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }

        #endregion

        #region locked

        /// <summary>
        /// Only Flag2_WithGeneralLock decides the result; true means the element is locked.
        /// </summary>
        private static bool IsInsertingLockedElement(Element element, out string errorMessage)
        {
            if (element.Flag2_WithGeneralLock)
            {
                errorMessage = "NotAllowedToAddLockedElements";
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Stops at the first locked element and passes its message out. An empty list returns
        /// false with an empty message.
        /// </summary>
        private static bool IsInsertingLockedElements(List<Element> elements, out string errorMessage)
        {
            foreach (var element in elements)
            {
                if (IsInsertingLockedElement(element, out errorMessage))
                {
                    return true;
                }
            }

            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// A null item counts as not locked, so callers may pass one without checking it first.
        /// </summary>
        private static bool IsInsertingLockedConfigurationItem
            (ConfigurationItem configurationItem, out string errorMessage)
        {
            if ((configurationItem != null) && configurationItem.Element.Flag2_WithGeneralLock)
            {
                errorMessage = "NotAllowedToAddLockedConfigurationItems";
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }
        #endregion


        #region parent relationship
        /// <summary>
        /// Returns true when the insert is allowed. An item whose ParentInternalElementID is null
        /// or Guid.Empty passes, as does a null item or a null parent. Example: a parent ID of G1
        /// under a parent whose InternalElementID is G2 fails.
        /// </summary>
        private static bool CheckParentInternalElementID
        (TreeStructureItem<ConfigurationItem> parentConfigurationItem,
            TreeStructureItem<ConfigurationItem> itemToBeInserted, out string errorMessage)
        {
            // the next check was made, because the view model 'ModelUnderlyingTreeStructure' can currently not
            // handle items with ParentInternalElementIDs that are not set with the ID of the parent configuration item

            if (itemToBeInserted != null)
            {
                if (
                    itemToBeInserted.Value.Element.ParentInternalElementID != null &&
                    itemToBeInserted.Value.Element.ParentInternalElementID != Guid.Empty &&
                    parentConfigurationItem != null)
                {
                    if (itemToBeInserted.Value.Element.ParentInternalElementID !=
                        parentConfigurationItem.Value.Element.InternalElementID)
                    {
                        errorMessage = "NotAllowedDueToParentConfigurationItemIsSpecified";
                        return false;
                    }
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        #endregion        

        #region Validate logic

        /// <summary>
        /// On success the message is set to null rather than string.Empty.
        /// </summary>
        protected static bool IsConfigurationItemSelected(ConfigurationItem configurationItem, out string errorMessage)
        {
            if (configurationItem != null)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "NoConfigurationItem";
            return false;
        }

        /// <summary>
        /// `selectedItems?.Count &gt; 0` is false for a null list, because a lifted comparison with
        /// null yields false. So null, [] and [a, null] all fail, while [a, b] passes.
        /// </summary>
        protected static bool AreAnyConfigurationItemsSelected(
            List<TreeStructureItem<ConfigurationItem>> selectedItems, out string errorMessage)
        {
            if ((selectedItems?.Count > 0) && selectedItems.All(item => item != null))
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "NoConfigurationItem";
            return false;
        }

        /// <summary>
        /// Returns true when allowed, despite the name. A reference item directly under the root is
        /// refused. The root itself has no parent, so it passes.
        /// </summary>
        private bool IsInsertingAfterRoot(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            out string errorMessage)
        {
            if ((referenceConfigurationItem?.Parent != null) && referenceConfigurationItem.Parent.IsRoot)
            {
                errorMessage = "NotAllowedToAddAConfigurationItemAfterRoot";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Like the method above, this returns true when the insert is allowed.
        /// </summary>
        private bool IsInsertingBeforeRoot(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            out string errorMessage)
        {
            // when selecting the root item as the reference item then  the 'IsInsertingAfterRoot' check is 
            // skipped, because the index is forced to zero after checking whether the 'item is the root item'
            if ((referenceConfigurationItem?.Parent != null) && referenceConfigurationItem.Parent.IsRoot)
            {
                errorMessage = "NotAllowedToAddAConfigurationItemBeforeRoot";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Refuses when the reference item is priced and sits below a non-root parent. Priced items
        /// directly under the root do not block the insert.
        /// </summary>
        private bool IsInsertingUnderPricedComponent(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            out string errorMessage)
        {
            if ((referenceConfigurationItem?.Parent != null) && !referenceConfigurationItem.Parent.IsRoot &&
                referenceConfigurationItem.Value.IsPriced)
            {
                errorMessage = "NotAllowedToInsertConfigurationItemsBelowPricedConfigurationItems";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The permission is consulted only when the reference item is text and the inserted item
        /// is priced. Every other combination, including a null inserted item, passes.
        /// </summary>
        private bool IsInsertingComponentUnderTextItem(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            TreeStructureItem<ConfigurationItem> itemToBeInserted, out string errorMessage)
        {
            if ((referenceConfigurationItem?.Value?.IsText == true) && (itemToBeInserted != null) &&
                (itemToBeInserted.Value?.IsPriced == true))
            {
                if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () =>
                        SecurityAction.Configuration
                            .InsertPricedComponentesBelowTextComponents))
                {
                    errorMessage = "NotAllowedToInsertConfigurationItemsBelowTextElements";
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// The permission check runs on every call, before the text test. The element list is read
        /// only when the permission is missing and the reference item is text; the insert is then
        /// refused if any element is priced.
        /// </summary>
        private bool IsInsertingElementsUnderTextItem(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<Element> elementsToBeInserted, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () =>
                    SecurityAction.Configuration
                        .InsertPricedComponentesBelowTextComponents) && (referenceConfigurationItem?.Value?.IsText == true))
            {
                if (elementsToBeInserted.Any(item => item.IsPriced))
                {
                    errorMessage = "NotAllowedToInsertElementsBelowTextElements";
                    return false;
                }
            }

            errorMessage = string.Empty;
            return true;
        }

        private bool IsInsertingPriceListUnderPriceList(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            TreeStructureItem<ConfigurationItem> itemToBeInserted, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        private bool IsInsertingPriceListUnderPriceList(TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
            List<Element> elementsToBeInserted, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }
        #endregion
    }
}
