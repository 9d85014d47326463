/*
 * Decides whether the current principal may run proposal commands such as delete, create, lock,
 * release, edit, export, view and protocol-entry deletion, and returns an error key instead of
 * showing anything. Each public validator checks role permissions, either through
 * LeegooBuilderPrincipalPermission on the principal or through role-access helpers scoped to a
 * proposal or project. It then chains the protected state checks with &&, so the key of the first
 * failing check lands in errorMessage. These state checks share that out parameter and read
 * proposal fields: lock owner, release state, technical release, archive status, travel-mode lock
 * and view-only flag. Membership helpers compare creator, owner and company IDs with the user's
 * company or with the supplied associate IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client;

public partial class ClientValidator : IClientValidator
{
    #region public methods

    #region Proposal

    /// <summary>
    /// Returns null when deletion is allowed and an error key otherwise. State checks run first, so
    /// a proposal that is released, locked by someone else, marked for archiving or a container is
    /// refused even for a holder of DeleteAll. Only after that does the permission ladder run, and
    /// the first granted rule that matches the proposal returns null.
    /// </summary>
    public string ValidateCanExecuteDeleteProposal(
        Proposal proposal,
        LBUser user,
        List<Guid> associateIds,
        bool runningInTravelMode,
        string containerProposalID)
    {
        // Validate if a proposal is selected
        if (!IsProposalSelected(proposal, out var message))
        {
            return message;
        }

        // Validate if the proposal is editable. To achieve that, we have to check the proposal
        // for selection, lock, release, travelmode and technical release.
        if (!IsProposalEditable(proposal, runningInTravelMode, out message, true))
        {
            // Passing true also blocks technically released proposals, which the protocol-entry
            // validator lets through.
            return message;
        }

        // Checking travelmode dependencies in order to check if access is needed.
        if (!this.CheckTravelModeDependencies(proposal, runningInTravelMode, out message))
        {
            return message;
        }

        // Check whether the proposal is marked for archiving.
        if (!IsProposalNotMarkedForArchiving(proposal, out message))
        {
            return message;
        }

        // Check whether the proposal is a container proposal and stop deletion in this case.
        if (!IsProposalNotContainer(proposal, containerProposalID, out message))
        {
            return message;
        }

        // If user is allowed to delete all proposals anyhow, then return results because 
        // it is ok to delete
        if (this.CheckProposalRoleAccess<SecurityResource>(proposal.InternalProposalID, () => SecurityAction.Proposal.DeleteAll))
        {
            // DeleteAll goes through the proposal-scoped role-access helper keyed by
            // InternalProposalID, while the later rules check the principal directly.
            return null;
        }

        // If user has role DeleteOwn and is owner of proposal, then return results because it's 
        // ok to delete
        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwn) &&
            IdentityService.ClaimsPrincipal.HasClaim($"{ApplicationConstants.ClaimOnUserId}", ((ICreatorModifier)proposal).CreatorID?.ToString() ?? string.Empty))
        {
            // Ownership is proven by a user-id claim whose value equals the creator ID as a
            // string; a proposal without CreatorID is compared against an empty string.
            return null;
        }

        // If user has role DeleteOwnSupplier and his company is the proposal's company of his 
        // company type, then return results because it's ok to delete
        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwnSupplier) &&
            this.IsProposalOfOwnSupplier(proposal, user))
        {
            // IsProposalOfOwnSupplier uses the user's company type to pick which of the proposal's
            // four company slots to compare.
            return null;
        }

        // If user has role DeleteOwnUserGroup and is part of a group working on this proposal,
        // then return results because it's ok to delete
        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwnUserGroup) &&
            this.IsProposalOfOwnUserGroup(proposal, associateIds))
        {
            // Group membership here means the proposal's creator is among associateIds.
            return null;
        }

        // The three owner rules mirror the group rule but test Owner1ID, Owner2ID or Owner3ID
        // against associateIds, each behind its own permission.
        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwnUserGroupOwner1) &&
            this.IsProposalOfOwnUserGroupRegardingOwner1(proposal, associateIds))
        {
            return null;
        }

        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwnUserGroupOwner2) &&
            this.IsProposalOfOwnUserGroupRegardingOwner2(proposal, associateIds))
        {
            return null;
        }

        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteOwnUserGroupOwner3) &&
            this.IsProposalOfOwnUserGroupRegardingOwner3(proposal, associateIds))
        {
            return null;
        }

        // Reached when no permission rule matched, which includes a null associateIds, because
        // each group helper then returns false.
        return "NotAllowedToDeleteProposal";
    }

    /// <summary>
    /// Returns false with the key from IsProjectSelectedEf when no project is selected, or with
    /// NotAllowedToCreateProposal when the project-scoped Create permission is missing. On success
    /// errorMessage is empty.
    /// </summary>
    public bool ValidateCanExecuteNewProposal(Guid internalProjectId, out string errorMessage)
    {
        if (!this.IsProjectSelectedEf(internalProjectId, out errorMessage))
        {
            return false;
        }

        if (!this.CheckProjectRoleAccess<SecurityResource>(internalProjectId, () => SecurityAction.Proposal.Create))
        {
            errorMessage = "NotAllowedToCreateProposal";

            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Checks for an empty project ID itself before delegating. A Create denial without CreateByCrm
    /// becomes NotAllowedToCreateProject; with CreateByCrm the denial is dropped and the method
    /// reports success.
    /// </summary>
    public bool ValidateCanExecuteNewProposalIncludeCrmCheck(Guid internalProjectId, out string errorMessage)
    {
        if (internalProjectId == Guid.Empty)
        {
            errorMessage = "NoProjectSelected";
            return false;
        }

        if (!this.ValidateCanExecuteNewProposal(internalProjectId, out errorMessage))
        {
            if (errorMessage == "NotAllowedToCreateProposal" && !LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.CreateByCrm))
            {
                errorMessage = "NotAllowedToCreateProject";
                return false;
            }
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Management access is checked first. After that the proposal must be selected and must not
    /// carry another user's lock, so locking a proposal the caller already locked still passes.
    /// </summary>
    public bool ValidateCanExecuteLockProposal(Proposal proposal, LBUser user, List<Guid> associateIds,
            out string errorMessage)
    {
        // Validate if the user is allowed to manage the proposal (own proposal or part of a usergroup)
        if (!this.CheckAccessManageProposal(proposal, user, associateIds))
        {
            errorMessage = "NotAllowedToLockProposal";
            return false;
        }

        return IsProposalSelected(proposal, out errorMessage) && IsProposalNotLockedByDifferentUser(proposal, out errorMessage);
    }

    /// <summary>
    /// An unlock needs management access and an existing lock. Holders of RemoveLock may clear any
    /// user's lock. Everyone else may clear only their own, because the || skips the owner check
    /// only when RemoveLock is granted.
    /// </summary>
    public bool ValidateCanExecuteRemoveLockOnProposal(Proposal proposal, LBUser user, List<Guid> associateIds,
            out string errorMessage)
    {
        // Validate if the user is allowed to manage the proposal (own proposal or part of a usergroup)
        if (!this.CheckAccessManageProposal(proposal, user, associateIds))
        {
            errorMessage = "NotAllowedToRemoveLockOnProposal";
            return false;
        }

        return IsProposalSelected(proposal, out errorMessage)
            && IsProposalLocked(proposal, out errorMessage)
            && (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.RemoveLock)
                || IsProposalNotLockedByDifferentUser(proposal, out errorMessage));
    }

    /// <summary>
    /// Cancelling a release needs both management access and the proposal-scoped UndoRelease
    /// permission, then a released proposal that no other user has locked.
    /// </summary>
    public bool ValidateCanExecuteCancelReleaseOfProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage)
    {
        if (proposal == null)
        {
            errorMessage = "NoProposalSelected";
            return false;
        }

        // Validate if the user is allowed to manage the proposal (own proposal or part of a usergroup) or
        // to work on the proposal
        if (!this.CheckAccessManageProposal(proposal, user, associateIds)
            || !this.CheckProposalRoleAccess<SecurityResource>(proposal.InternalProposalID, () => SecurityAction.Proposal.UndoRelease))
        {
            errorMessage = "NotAllowedCancelReleaseProposal";
            return false;
        }

        return IsProposalSelected(proposal, out errorMessage)
            && IsProposalReleased(proposal, out errorMessage)
            && IsProposalNotLockedByDifferentUser(proposal, out errorMessage);
    }

    /// <summary>
    /// Counterpart of the cancel validator: it needs the Release permission plus management access,
    /// and the proposal must not already be released.
    /// </summary>
    public bool ValidateCanExecuteSetProposalToReleased(Proposal proposal, LBUser user,
            List<Guid> associateIds, out string errorMessage)
    {
        if (proposal == null)
        {
            errorMessage = "NoProposalSelected";
            return false;
        }

        // Validate if the user is allowed to manage the proposal (own proposal or part of a usergroup) or
        // to work on the proposal
        if (!this.CheckAccessManageProposal(proposal, user, associateIds)
            || !this.CheckProposalRoleAccess<SecurityResource>(proposal.InternalProposalID, () => SecurityAction.Proposal.Release))
        {
            errorMessage = "NotAllowedToSetProposalToReleased";
            return false;
        }

        return IsProposalSelected(proposal, out errorMessage)
            && IsProposalNotReleased(proposal, out errorMessage)
            && IsProposalNotLockedByDifferentUser(proposal, out errorMessage);
    }

    /// <summary>
    /// Editing needs only management access. Unlike IsProposalEditable, release state is not
    /// checked here. On success errorMessage ends as null, set by the archive check that closes the
    /// chain.
    /// </summary>
    public bool ValidateCanExecuteEditProposal(Proposal proposal, LBUser user,
        List<Guid> associateIds, bool runningInTravelMode, out string errorMessage)
    {
        if (!IsProposalSelected(proposal, out errorMessage))
        {
            return false;
        }

        // Validate if the user is allowed to manage the proposal (own proposal or part of a usergroup) or
        // to work on the proposal
        if (!this.CheckAccessManageProposal(proposal, user, associateIds))
        {
            errorMessage = "NotAllowedToEditProposal";
            return false;
        }

        return IsProposalNotLockedByDifferentUser(proposal, out errorMessage)
            && this.CheckTravelModeDependencies(proposal, runningInTravelMode, out errorMessage)
            && IsProposalNotMarkedForArchiving(proposal, out errorMessage);
    }

    /// <summary>
    /// Depends only on the principal's Import permission; no proposal is involved.
    /// </summary>
    public bool ValidateCanExecuteImportProposal(out string errorMessage)
    {
        if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(this.IdentityService.ClaimsPrincipal,
            () => SecurityAction.Proposal.Import))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "NotAllowedToImportProposal";
        return false;
    }

    /// <summary>
    /// Export requires the Export permission and at least one of view or manage access. The chain
    /// then rejects proposals locked by another user, checked out in a conflicting travel mode or
    /// marked for archiving.
    /// </summary>
    public bool ValidateCanExecuteExportCurrentProposal(Proposal proposal,
        LBUser user, List<Guid> associateIds, bool runningInTravelMode, out string errorMessage)
    {
        if (!IsProposalSelected(proposal, out errorMessage))
        {
            return false;
        }

        if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(this.IdentityService.ClaimsPrincipal,
            () => SecurityAction.Proposal.Export)
        || (!this.CheckAccessViewProposal(proposal, user, associateIds)
            && !this.CheckAccessManageProposal(proposal, user, associateIds)))
        {
            errorMessage = "NotAllowedToExportProposal";
            return false;
        }

        return IsProposalNotLockedByDifferentUser(proposal, out errorMessage)
            && this.CheckTravelModeDependencies(proposal, runningInTravelMode, out errorMessage)
            && IsProposalNotMarkedForArchiving(proposal, out errorMessage);
    }

    /// <summary>
    /// Accepts every input, including a null proposal, and reports an empty message.
    /// </summary>
    public bool ValidateCanExecuteLoadAllProposal(Proposal proposal, out string errorMessage)
    {
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// View access is tested before selection, so a refused caller gets NotAllowedToViewProposal
    /// rather than NoProposalSelected.
    /// </summary>
    public bool ValidateCanExecuteViewProposal(Proposal proposal, LBUser user,
           List<Guid> associateIds, out string errorMessage)
    {
        if (!this.CheckAccessViewProposal(proposal, user, associateIds))
        {
            errorMessage = "NotAllowedToViewProposal";
            return false;
        }

        return IsProposalSelected(proposal, out errorMessage);
    }

    /// <summary>
    /// The permission check comes first, then editability without the technical-release check, then
    /// a non-empty selection; a null or empty protocolInfos yields NoRowsSelected.
    /// </summary>
    public bool ValidateCanExecuteDeleteProtocolEntries(
        Proposal proposal,
        bool runningInTravelMode,
        IEnumerable<ConfigurationProtocolInfo> protocolInfos,
        out string errorMessage)
    {
        if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.DeleteConfigurationProtocolEntries))
        {
            errorMessage = "NotAllowedToDeleteProtocolEntries";
            return false;
        }

        if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
        {
            return false;
        }

        if (protocolInfos == null || !protocolInfos.Any())
        {
            errorMessage = "NoRowsSelected";
            return false;
        }

        errorMessage = string.Empty;
        return true;
    }

    #endregion // Proposal

    #endregion // public methods

    #region protected methods

    #region Proposal

    /// <summary>
    /// Success leaves errorMessage null, so chains that end here report null rather than an empty
    /// string.
    /// </summary>
    protected static bool IsProposalSelected(Proposal proposal, out string errorMessage)
    {
        if (proposal != null)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "NoProposalSelected";
        return false;
    }

    /// <summary>
    /// StatusLK is compared as the ID of the locking user. The check passes when there is no
    /// proposal, when StatusLK is unset, or when the principal has a user-id claim equal to
    /// StatusLK's string form. For example, StatusLK set to another user's ID with no matching
    /// claim yields ProposalIsLockedByAnotherUser.
    /// </summary>
    protected bool IsProposalNotLockedByDifferentUser(Proposal proposal, out string errorMessage)
    {
        if ((proposal == null || !proposal.StatusLK.HasValue) ||
            IdentityService.ClaimsPrincipal.HasClaim($"{ApplicationConstants.ClaimOnUserId}", proposal?.StatusLK?.ToString() ?? string.Empty))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsLockedByAnotherUser";
        return false;
    }

    /// <summary>
    /// A null StatusFixed is read as 0 and compared with Released like any other value. The
    /// proposal is dereferenced, so callers check selection first.
    /// </summary>
    protected static bool IsProposalNotReleased(Proposal proposal, out string errorMessage)
    {
        if (proposal.StatusFixed.GetValueOrDefault() != (int)StatusFixed.Released)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsAlreadyReleased";
        return false;
    }

    /// <summary>
    /// Exact opposite of IsProposalNotReleased, so the two never both succeed for the same
    /// proposal.
    /// </summary>
    protected static bool IsProposalReleased(Proposal proposal, out string errorMessage)
    {
        if (proposal.StatusFixed.GetValueOrDefault() == (int)StatusFixed.Released)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsNotReleased";
        return false;
    }

    /// <summary>
    /// A null proposal, or a flag that is false or null, passes; only an explicit true fails.
    /// </summary>
    protected static bool IsProposalNotTechnicallyReleased(Proposal proposal, out string errorMessage)
    {
        if (proposal is null or { ProposalIsTechnicalReleased: not true })
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsAlreadyTechnicallyReleased";
        return false;
    }

    /// <summary>
    /// An unset archive status, None or RestoredFromArchive passes; every other status value blocks
    /// with ProposalIsMarkedToBeMovedToArchive.
    /// </summary>
    protected static bool IsProposalNotMarkedForArchiving(Proposal proposal, out string errorMessage)
    {
        if (!proposal.ArchiveStatus.HasValue
            || proposal.ArchiveStatus.EqualsAny((int)ArchiveStatus.None, (int)ArchiveStatus.RestoredFromArchive))
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsMarkedToBeMovedToArchive";
        return false;
    }

    /// <summary>
    /// The blocking lock state depends on the mode. In travel mode a view-only checkout blocks;
    /// outside it, a checkout by another user blocks. All other states pass with an empty message.
    /// </summary>
    private bool CheckTravelModeDependencies(Proposal proposal, bool runningInTravelMode, out string errorMessage)
    {
        if (runningInTravelMode)
        {
            if (proposal.TravelModeLockState == TravelModeLockState.CheckedOutForTravelingWithViewOnly)
            {
                errorMessage = "ProposalIsCheckedOutForTravelingWithViewOnlyAccess";
                return false;
            }
        }
        else
        {
            if (proposal.TravelModeLockState == TravelModeLockState.CheckedOutForTravelingByOtherUser)
            {
                errorMessage = "ProposalIsCheckedOutForTravelingByOtherUser";
                return false;
            }
        }

        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Only IsLockedByUser equal to true counts; false and null give ProposalIsNotLocked.
    /// </summary>
    protected static bool IsProposalLocked(Proposal proposal, out string errorMessage)
    {
        if (proposal.IsLockedByUser == true)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsNotLocked";
        return false;
    }

    // Optional overriding should be possible in order to check only cross editable states, e.g.
    // tabs could be edited in standard mode and so the technical release will b checked in the
    // according DB wrapper calls
    protected bool IsProposalEditable(Proposal proposal, bool runningInTravelMode, out string errorMessage, bool considerTechnicalRelease = false)
    {
        // The selection check must stay first because the later checks dereference proposal. &&
        // keeps the key of the first failure, in this order: travel mode, view-only, released,
        // foreign lock, then technical release only when considerTechnicalRelease is true.
        return IsProposalSelected(proposal, out errorMessage)
                && this.CheckTravelModeDependencies(proposal, runningInTravelMode, out errorMessage)
                && IsNotProposalViewOnlyByUser(proposal, out errorMessage)
                && IsProposalNotReleased(proposal, out errorMessage)
                && IsProposalNotLockedByDifferentUser(proposal, out errorMessage)
                && (!considerTechnicalRelease || IsProposalNotTechnicallyReleased(proposal, out errorMessage));
    }

    /// <summary>
    /// Returns false for a null proposal; otherwise compares the user's company ID with one company
    /// slot of the proposal.
    /// </summary>
    protected bool IsProposalOfOwnSupplier(Proposal proposal, LBUser user)
    {
        if (proposal == null)
        {
            return false;
        }

        // Company type 2, 3 or 4 selects Company2ID, Company3ID or Company4ID. Any other type, or
        // a user without a person or company, falls back to Company1ID. For example, a type-3
        // company with ID X matches only when Company3ID equals X.
        var ownProposalSupplier = user.Person?.Company?.CompanyType switch
        {
            2 => proposal.Company2ID,
            3 => proposal.Company3ID,
            4 => proposal.Company4ID,
            _ => proposal.Company1ID
        };

        // An empty slot never matches, even when the user has no company ID either.
        if (ownProposalSupplier.HasValue)
        {
            return ownProposalSupplier.Equals(user?.Person?.Company?.InternalCompanyID);
        }

        return false;
    }

    /// <summary>
    /// The proposal counts as the group's when its creator ID, read through ICreatorModifier, is in
    /// associateIds; a null list or a missing creator gives false.
    /// </summary>
    protected bool IsProposalOfOwnUserGroup(Proposal proposal, List<Guid> associateIds)
    {
        if (proposal != null)
        {
            if (((ICreatorModifier)proposal).CreatorID.HasValue && associateIds != null)
            {
                return associateIds.Contains(((ICreatorModifier)proposal).CreatorID.Value);
            }
        }
        return false;
    }

    /// <summary>
    /// Same membership test on Owner1ID; the Owner2 and Owner3 variants below differ only in the
    /// field they read.
    /// </summary>
    protected bool IsProposalOfOwnUserGroupRegardingOwner1(Proposal proposal, List<Guid> associateIds)
    {
        if (proposal != null)
        {
            if (proposal.Owner1ID.HasValue && associateIds != null)
            {
                return associateIds.Contains(proposal.Owner1ID.Value);
            }
        }
        return false;
    }

    protected bool IsProposalOfOwnUserGroupRegardingOwner2(Proposal proposal, List<Guid> associateIds)
    {
        if (proposal != null)
        {
            if (proposal.Owner2ID.HasValue && associateIds != null)
            {
                return associateIds.Contains(proposal.Owner2ID.Value);
            }
        }
        return false;
    }

    protected bool IsProposalOfOwnUserGroupRegardingOwner3(Proposal proposal, List<Guid> associateIds)
    {
        if (proposal != null)
        {
            if (proposal.Owner3ID.HasValue && associateIds != null)
            {
                return associateIds.Contains(proposal.Owner3ID.Value);
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the Creator field with the user's UserID, whereas the delete rule matches CreatorID
    /// against a claim; a null user or missing Creator gives false.
    /// </summary>
    protected bool IsOwnProposal(Proposal proposal, LBUser user)
    {
        if (proposal != null)
        {
            if (proposal.Creator.HasValue && user != null)
            {
                return user.UserID == proposal.Creator.Value;
            }
        }
        return false;
    }

    protected bool IsProposalOfOwnBusifield(Proposal proposal, LBUser user)
    {
        if (proposal != null)
        {
            // The proposal's business field is compared with the user's. A proposal without one
            // matches no user.
            return proposal.BusinessField != null && proposal.BusinessField.Equals(user?.Person?.BusinessField);
        }
        return false;
    }

    /// <summary>
    /// Reads IsProposalViewOnlyByUser directly, so the proposal must be non-null.
    /// </summary>
    protected static bool IsNotProposalViewOnlyByUser(Proposal proposal, out string errorMessage)
    {
        if (!proposal.IsProposalViewOnlyByUser)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalIsViewOnlyByUser";
        return false;
    }

    /// <summary>
    /// Treats a proposal whose Configuration is null as not loaded.
    /// </summary>
    protected static bool IsProposalConfigurationLoaded(Proposal proposal, out string errorMessage)
    {
        if (proposal.Configuration != null)
        {
            errorMessage = null;
            return true;
        }

        errorMessage = "ProposalNotLoaded";
        return false;
    }
    #endregion // Proposal

    #endregion // protected methods
}
