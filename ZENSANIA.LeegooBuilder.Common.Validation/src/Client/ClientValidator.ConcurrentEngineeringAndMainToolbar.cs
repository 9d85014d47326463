using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Linq;
using SecurityActions = ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        #region Address

        /// <summary>
        /// validates if the current Company can be removed
        /// </summary>
        /// <param name="Company">Company which has to be validated</param>
        /// <param name="errorMessage">errorMessage if errors are occurring</param>
        /// <returns>true if address can be validated</returns>
        public bool ValidateCanExecuteDeleteInterestedParty(CompanyItem Company, out string errorMessage)
        {
            // The right is checked before the selection, so a user without it gets
            // "NotAllowedToDeleteInterestedParty" even when no company is selected.
            if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityActions.SecurityAction.Company.DeleteInterestedParty))
            {
                errorMessage = "NotAllowedToDeleteInterestedParty";
                return false;
            }
            // errorMessage comes from the selection check, so its key is reported when no company
            // is given.
            return IsCompanySelected(Company, out errorMessage);
        }

        /// <summary>
        /// validates if the current user has permissions to create interested parties.
        /// </summary>
        /// <returns>true if the current user has permissions to create interested parties.</returns>
        public bool HasCreateInterestedPartyAccessRights()
        {
            return LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityActions.SecurityAction.Company.CreateInterestedParty);
        }

        /// <summary>
        /// validates if the current user has permissions to modify interested parties.
        /// </summary>
        /// <returns>true if the current user has permissions to modify interested parties.</returns>
        public bool HasModifyInterestedPartyAccessRights()
        {
            return LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityActions.SecurityAction.Company.ModifyInterestedParty);
        }

        #endregion Address

        #region ConcurrentEngineering

        /// <summary>
        /// Validates the checkout entry point.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering entry point information.</param>
        /// <param name="concurrentEngineeringEntryPointInfos">The list of Concurrent engineering component infos to open.</param>
        /// <param name="proposal">The proposal.</param>
        /// <param name="runningInTravelMode">true if currently a proposal is opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified comoponent selection is valid; otherwise, false.</returns>
        public bool ValidateCanExecuteCheckoutConcurrentEngineeringEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // The order matters. The editable and selected checks run before any check that reads
            // properties of the entry point, so a null entry point is refused with
            // "NoComponentSelected" instead of throwing. Each step overwrites errorMessage, so the
            // key left behind belongs to the first step that failed.
            return IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true)
                && IsEntryPointSelected(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsEntryPointNotCheckedout(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsEntryPointNotCheckedoutInherited(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsNotAnyEntryPointInBranchCheckedout(concurrentEngineeringEntryPointInfo, concurrentEngineeringEntryPointInfos, out errorMessage);
        }

        /// <summary>
        /// Validates whether the specified checking in conditions are okay.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering entry point information.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true, if checking in for the specified conditions is allowed; otherwise, false.</returns>
        public bool ValidateCanExecuteCheckinConcurrentEngineeringEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // Must run first, because every later step reads CheckoutStatus from the entry point.
            if (!IsEntryPointSelected(concurrentEngineeringEntryPointInfo, out errorMessage))
            {
                return false;
            }

            // The path splits on whether the login user holds the checkout. If this user holds it,
            // the check-in is allowed straight away. Otherwise the user needs the proposal-role
            // right to check in another user's entry point, and the entry point must be in a
            // checked-out state.
            if (!IsEntryPointCheckedoutByLoginUser(concurrentEngineeringEntryPointInfo, out errorMessage))
            {
                // ConfigurationItem may be null, so the proposal id may be null too. The role
                // check then runs with a null id.
                Guid? proposalId = concurrentEngineeringEntryPointInfo.ConfigurationItem?.InternalProposalID;
                // If the role check fails, this expression short-circuits and errorMessage keeps
                // the "ComponentNotCheckedoutByLoginUser" key set by the check just above.
                return CheckProposalRoleAccess(proposalId, () => SecurityActions.SecurityAction.ConcurrentEngineering.CheckinEntrypointOfOtherUser)
                    && IsEntryPointCheckedout(concurrentEngineeringEntryPointInfo, out errorMessage);
            }
            else
            {
                errorMessage = null;
                return true;
            }
        }

        /// <summary>
        ///  Validates whether a module can be called depending from the status of the selected components.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfos">The list of Concurrent engineering component infos to open.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true, if calling the module is allowed; otherwise, false.</returns>
        public bool ValidateCanExecuteCallModuleByConcurrentEngineering(List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, out string errorMessage)
        {
            return IsAnyEntryPointCheckedoutByLoginUser(concurrentEngineeringEntryPointInfos, out errorMessage);
        }

        /// <summary>
        /// Validates the checkout entry point for view only.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering entry point information.</param>
        /// <param name="concurrentEngineeringEntryPointInfos">The list of Concurrent engineering component infos to open.</param>
        /// <param name="proposal">The proposal.</param>
        /// <param name="runningInTravelMode">true if the proposal is currently opened in travel mode; otherwise, false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified comoponent selection is valid; otherwise, false.</returns>
        public bool ValidateCanExecuteCheckoutConcurrentEngineeringViewOnlyEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // Same order as the normal checkout: editable, then selected, then the state checks.
            // The null check must stay ahead of the steps that dereference the entry point.
            return IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true)
                && IsEntryPointSelected(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsEntryPointNotCheckedoutByLoginUser(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsEntryPointNotCheckedOutInheritedByLoginUser(concurrentEngineeringEntryPointInfo, out errorMessage)
                && IsNotAnyEntryPointInBranchCheckedoutViewOnlyByLoginUser(concurrentEngineeringEntryPointInfo, concurrentEngineeringEntryPointInfos, out errorMessage);
        }

        /// <summary>
        /// Determines whether a component is selected.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true, if [is component selected] [the specified concurrent engineering component information]; otherwise, false.</returns>
        private bool IsEntryPointSelected(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // The only null guard for a single entry point. Every validator that takes one calls
            // this before reading its status.
            if (concurrentEngineeringEntryPointInfo == null)
            {
                errorMessage = "NoComponentSelected";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether a component is checked out by login user.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified component is checked out by login user; otherwise, false.</returns>
        private bool IsEntryPointCheckedoutByLoginUser(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // Only CheckedoutNoBranch and CheckedoutBranch count as checked out by the login user.
            // CheckedoutByOtherUser and None both fail this check.
            if (concurrentEngineeringEntryPointInfo.CheckoutStatus != CheckoutStatus.ByLoginUser && concurrentEngineeringEntryPointInfo.CheckoutStatus != CheckoutStatus.ByLoginUserViewOnly)
            {
                errorMessage = "ComponentNotCheckedoutByLoginUser";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether a component is checked out.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified component is checked out; otherwise, false.</returns>
        private bool IsEntryPointCheckedout(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // Only CheckedoutNoBranch and CheckedoutByOtherUser pass as checked out here.
            // CheckedoutBranch and None fail, so this set differs from the login-user set above.
            if (concurrentEngineeringEntryPointInfo.CheckoutStatus != CheckoutStatus.ByLoginUser && concurrentEngineeringEntryPointInfo.CheckoutStatus != CheckoutStatus.ByOtherUser)
            {
                errorMessage = "ComponentNotCheckedout";
                return false;
            }

            errorMessage = null;
            return true;
        }
        /// <summary>
        /// Determines whether a component is not checked out.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified component is not checked out; otherwise, false.</returns>
        private bool IsEntryPointNotCheckedout(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // Because this reuses IsEntryPointCheckedout, an entry point in the CheckedoutBranch
            // state is not treated as already checked out by this test. The inherited and branch
            // checks that follow in the checkout chain cover the related cases.
            if (IsEntryPointCheckedout(concurrentEngineeringEntryPointInfo, out _))
            {
                errorMessage = "ComponentAlreadyCheckedout";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether at least one entry point is checked out.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfos">The ConcurrentEngineeringEntryPointInfos.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if at least one effective component is checked out; otherwise, false.</returns>
        private bool IsAnyEntryPointCheckedoutByLoginUser(List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, out string errorMessage)
        {
            // All returns true on an empty list, so an empty list is refused with
            // "AtLeastOneComponentMustBeCheckedoutByLoginUser". One entry point in
            // CheckedoutNoBranch or CheckedoutBranch is enough to allow the call.
            if (concurrentEngineeringEntryPointInfos.All(item => item.CheckoutStatus != CheckoutStatus.ByLoginUser && item.CheckoutStatus != CheckoutStatus.ByLoginUserViewOnly))
            {
                errorMessage = "AtLeastOneComponentMustBeCheckedoutByLoginUser";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines that not any entry point in the branch is checked out.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering entry point information.</param>
        /// <param name="concurrentEngineeringEntryPointInfos">The list of Concurrent engineering component infos to open.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>
        ///   <c>true</c> if no child entry point is checked out; otherwise, <c>false</c>.
        /// </returns>
        private bool IsNotAnyEntryPointInBranchCheckedout(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, out string errorMessage)
        {
            // Walks upward from every entry point that has any checkout status other than None,
            // following ParentComponentID through the list. If the walk reaches the selected entry
            // point, then that entry point is an ancestor of, or the same as, something already
            // checked out, so checking it out is refused. Example: C is checked out, C's parent is
            // B, and B's parent is A. Selecting A or B fails here, while selecting a sibling of B
            // passes.
            foreach (ConcurrentEngineeringEntryPointInfo checkedoutEntryPoint in concurrentEngineeringEntryPointInfos.Where(item => item.CheckoutStatus != CheckoutStatus.None))
            {
                ConcurrentEngineeringEntryPointInfo checkComponent = checkedoutEntryPoint;
                while (checkComponent != null)
                {
                    if (checkComponent.ComponentID == concurrentEngineeringEntryPointInfo.ComponentID)
                    {
                        errorMessage = "AtLeastOneChildComponentIsAlreadyCheckedOut";
                        return false;
                    }

                    // The walk stops when a component has no parent, or when Find returns null
                    // because the parent is not in the list. An ancestor that is missing from the
                    // list therefore cuts the chain short at that point.
                    checkComponent = checkComponent.ParentComponentID != null ?
                        concurrentEngineeringEntryPointInfos.Find(item => item.ComponentID == checkComponent.ParentComponentID) :
                        null;
                }
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether the inherited checkout status of a entry point is None.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the inherited checkout status of the specified entry point is None; otherwise, false.</returns>
        private bool IsEntryPointNotCheckedoutInherited(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // The inherited status holds what the entry point gets from its ancestors. An ancestor
            // checked out without branch, or checked out by another user, blocks the checkout. An
            // inherited CheckedoutBranch does not block it here.
            if (concurrentEngineeringEntryPointInfo.CheckoutStatusInherited == CheckoutStatus.ByLoginUser || concurrentEngineeringEntryPointInfo.CheckoutStatusInherited == CheckoutStatus.ByOtherUser)
            {
                errorMessage = "ParentComponentAlreadyCheckedout";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether a component is not checked out by login user.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the specified component is not checked out by login user; otherwise, false.</returns>
        private bool IsEntryPointNotCheckedoutByLoginUser(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage)
        {
            // Refuses a view-only checkout when the login user already holds this entry point in
            // either of the user's own checkout states.
            if (IsEntryPointCheckedoutByLoginUser(concurrentEngineeringEntryPointInfo, out _))
            {
                errorMessage = "ComponentAlreadyCheckedout";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines whether the inherited checkout status of a entry point is not CheckedoutNoBranch or not CheckedoutBranch.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfoInfo">The concurrent engineering entry point information to check.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>true if the inherited checkout status of the specified entry point is not CheckedoutNoBranch or not CheckedoutBranch; otherwise, false.</returns>
        private bool IsEntryPointNotCheckedOutInheritedByLoginUser(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfoInfo, out string errorMessage)
        {
            // For view-only checkout, the blocking inherited states are the login user's own two
            // states, CheckedoutNoBranch and CheckedoutBranch. An ancestor held by another user
            // does not block it.
            if (concurrentEngineeringEntryPointInfoInfo.CheckoutStatusInherited == CheckoutStatus.ByLoginUser || concurrentEngineeringEntryPointInfoInfo.CheckoutStatusInherited == CheckoutStatus.ByLoginUserViewOnly)
            {
                errorMessage = "ParentComponentAlreadyCheckedout";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Determines that not any entry point in the branch is checked out.
        /// </summary>
        /// <param name="concurrentEngineeringEntryPointInfo">The concurrent engineering component info.</param>
        /// <param name="concurrentEngineeringEntryPointInfos">The list of Concurrent engineering component infos to open.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        /// <returns>
        ///   <c>true</c> if no child entry point is checked out; otherwise, <c>false</c>.
        /// </returns>
        private bool IsNotAnyEntryPointInBranchCheckedoutViewOnlyByLoginUser(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, out string errorMessage)
        {
            // Same upward walk as the branch check used for normal checkout, but it starts only
            // from entry points whose status is CheckedoutBranch. Entry points in other
            // checked-out states do not block a view-only checkout of an ancestor.
            foreach (ConcurrentEngineeringEntryPointInfo checkedoutEntryPoint in concurrentEngineeringEntryPointInfos.Where(item => item.CheckoutStatus == CheckoutStatus.ByLoginUserViewOnly))
            {
                ConcurrentEngineeringEntryPointInfo checkComponent = checkedoutEntryPoint;
                while (checkComponent != null)
                {
                    if (checkComponent.ComponentID == concurrentEngineeringEntryPointInfo.ComponentID)
                    {
                        errorMessage = "AtLeastOneChildComponentIsAlreadyCheckedOut";
                        return false;
                    }

                    checkComponent = checkComponent.ParentComponentID != null ?
                        concurrentEngineeringEntryPointInfos.Find(item => item.ComponentID == checkComponent.ParentComponentID) :
                        null;
                }
            }

            errorMessage = null;
            return true;
        }
        #endregion ConcurrentEngineering

        #region ProposalMainToolbarView

        /// <summary>
        /// Validates whether an calculation can be executed.
        /// </summary>
        /// <param name="proposal">The proposal which calculation is executed.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">errorMessage if errors are occurring</param>
        /// <returns>true if the calculation can be executed</returns>
        public bool ValidateCanExecuteDoCalculate(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // Checks the right against the roles held on this proposal. A null proposal passes a
            // null id. The role check runs before the editable check, so its key takes priority.
            bool noRolesInProposal = !CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityActions.SecurityAction.Configuration.Calculate);
            if (noRolesInProposal)
            {
                errorMessage = "NotAllowedToCalculate";
                return false;
            }

            // The last argument is false here, unlike the checkout validators, which pass true.
            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            // The success value is an empty string, whereas the private entry-point helpers leave
            // null on success. Callers that test for success should use the return value, not the
            // message.
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Executes the toggle pause calculation data grid updates command.
        /// </summary>
        /// <param name="isCalculationDataEditorPaused">true, pause Calculation, false resume calculation.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteTogglePauseCalculationDataGridUpdates(bool isCalculationDataEditorPaused, out string errorMessage)
        {
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether checking special requirements can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteCheckSpecialRequirements(Proposal proposal, out string errorMessage)
        {
            // Only selection is required here. There is no permission or travel-mode check.
            if (!IsProposalSelected(proposal, out errorMessage))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether pricing can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecutePricing(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // Only the proposal-role right is checked here, and no editable check follows it.
            bool noRolesInProposal = !CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityActions.SecurityAction.Configuration.OpenPricing);
            if (noRolesInProposal)
            {
                errorMessage = "NotAllowedToOpenPricing";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether exporting calculation data to excel can be executed.
        /// </summary>
        /// <param name="calculationGridDataSource">The current calculation data source.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteExportCalculationDataToExcel(CalculationGridDataSource calculationGridDataSource, out string errorMessage)
        {
            // A null source is refused. So is a source whose entries are all hidden, and an empty
            // source is refused as well, because All is true on an empty sequence. A null entry is
            // not counted as hidden, so a single null entry lets the export go ahead to the
            // permission check.
            if (calculationGridDataSource == null || calculationGridDataSource.All(item => item != null && item.IsHidden))
            {
                errorMessage = "NoCalculationdataToBeExported";
                return false;
            }

            // The permission is checked only after the data check, so when there is nothing to
            // export the key is "NoCalculationdataToBeExported" even for users who lack the right.
            if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityActions.SecurityAction.Configuration.ExportCalculationDataToExcel))
            {
                errorMessage = "NotAllowedToOpenExportCalculationData";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether opening LibraryAccess Navigator can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteOpenNavigator(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // These library-access checks use the overload without an explicit principal and run
            // before the editable check, so a disabled library reports its own key first.
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessNavigator))
            {
                errorMessage = "LibraryAccessNavigatorDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Executes the QuickloadElementsDragDrop command.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="elements">The element oder element class items dragged from publication view.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ExecuteQuickloadElementsDragDrop(Proposal proposal, Elements elements, bool runningInTravelMode, out string errorMessage)
        {
            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            // An empty drop is refused as well as a null one. The editable check runs first, so on
            // a read-only proposal its key is reported even when nothing was dropped.
            if (elements == null || !elements.Any())
            {
                errorMessage = "NoElementsDropped";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Validates whether loading with configurator can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadElementsWithConfigurator(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessConfigurators))
            {
                errorMessage = "LibraryAccessConfiguratorsDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading elements with price lists can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadElementsWithPriceList(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessPriceLists))
            {
                errorMessage = "LibraryAccessPriceListsDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading elements for a specified product group can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="configurationItem">The configuration item. Used for calculating the product group id.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadElementsOfCurrentProductgroup(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessProductgroup))
            {
                errorMessage = "LibraryAccessProductgroupDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            // The configuration item must be checked after the permission and editable checks. If
            // any of them fails, errorMessage holds the key of the first failing check.
            if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading elements for a specified element classification can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="configurationItem">The configuration item. Used for calculating the element classification id.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadElementsOfCurrentClass(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessClassification))
            {
                errorMessage = "LibraryAccessClassificationDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
            {
                return false;
            }

            // Safe to dereference configurationItem here only because the selection check above
            // has returned false for a missing item. The classification id must have a value,
            // because quickloading by class needs it.
            if (!configurationItem.Element.InternalClassificationID.HasValue)
            {
                errorMessage = "SelectedComponentHasNoClassDefined";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading favorite items can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadFreeElements(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessFreeElements))
            {
                errorMessage = "LibraryAccessFreeElementsDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading free items can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadFindFreeItems(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // Only the editable check applies, with no library-access right.
            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether quickloading project template can be executed.
        /// </summary>
        /// <param name="proposal">The checked proposal.</param>
        /// <param name="runningInTravelMode">true if proposal is currently opened in travel mode; otherwise false.</param>
        /// <param name="errorMessage">The error message. It is filled with a value that indicates the cause of the potential error, otherwise it will be filled with null.</param>
        public bool ValidateCanExecuteQuickloadProjectTemplate(Proposal proposal, bool runningInTravelMode, out string errorMessage)
        {
            // Permission first, then editable, the same order as the other quickload validators.
            if (!LeegooBuilderPrincipalPermission.CheckAccess(() => SecurityActions.SecurityAction.Configuration.LibraryAccessProposalTemplates))
            {
                errorMessage = "LibraryAccessProposalTemplatesDisabled";
                return false;
            }

            if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
            {
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        #endregion ProposalMainToolbarView
    }
}
