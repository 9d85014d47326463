/*
 * Tracks role permissions for the currently selected proposal. The constructor registers the
 * inherited HasRolePermissionClaim as the validator's proposal claim check, and
 * FillProposalRolePermissionInfo replaces the cached RolePermissionInfo when the selection
 * changes. The selected ID is not stored separately but read from the cached info's ReferenceID.
 */
using System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    public class ProposalRoleBasedUserAccessHelper : RoleBasedUserAccessHelper
    {
        public Guid? InternalProposalID => RolePermissionInfo?.ReferenceID;

        public ProposalRoleBasedUserAccessHelper(
            IClientValidator clientValidator,
            Func<Guid, Result<RolePermissionInfo>> loadPermissionInfo)
            : base(clientValidator, loadPermissionInfo)
        {
            ClientValidator.HasProposalClaim = HasRolePermissionClaim;
        }

        protected override bool MatchesReferenceId(Guid referenceId) => referenceId == InternalProposalID;

        public Result<RolePermissionInfo> FillProposalRolePermissionInfo(Guid? internalProposalID)
        {
            // With no proposal selected, the validator gets no proposal claim check until a
            // proposal is chosen again.
            ClientValidator.HasProposalClaim = internalProposalID.HasValue ? HasRolePermissionClaim : null;
            // Selecting the same ID again skips the load and returns the cached info.
            if (internalProposalID == InternalProposalID)
                return new Ok<RolePermissionInfo>(RolePermissionInfo);
            if (!internalProposalID.HasValue) // "selected" proposal is "empty list item"
            {
                RolePermissionInfo = null;
                SelectedSystemViewHeaderID = null;
                return new Ok<RolePermissionInfo>(null);
            }
            var result = LoadPermissionInfo(internalProposalID.Value);
            // On failure the cached info is left as it was, so InternalProposalID still reports
            // the previous proposal.
            if (result.Successful)
            {
                RolePermissionInfo = result.Value;
                return new Ok<RolePermissionInfo>(result.Value);
            }
            else
                return new Error<RolePermissionInfo>(result.ShortMessage);
        }
    }
}
