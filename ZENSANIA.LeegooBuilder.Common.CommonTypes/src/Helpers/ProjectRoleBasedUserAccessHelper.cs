/*
 * Tracks role permissions for the currently selected project. The constructor registers the
 * inherited HasRolePermissionClaim as the validator's project claim check, and
 * FillProjectRolePermissionInfo replaces the cached RolePermissionInfo when the selection changes.
 * The selected ID is not stored separately but read from the cached info's ReferenceID.
 */
using System;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers
{
    public class ProjectRoleBasedUserAccessHelper : RoleBasedUserAccessHelper
    {
        public Guid? InternalProjectID => RolePermissionInfo?.ReferenceID;

        public ProjectRoleBasedUserAccessHelper(
            IClientValidator clientValidator,
            Func<Guid, Result<RolePermissionInfo>> loadPermissionInfo)
            : base(clientValidator, loadPermissionInfo)
        {
            ClientValidator.HasProjectClaim = HasRolePermissionClaim;
        }

        protected override bool MatchesReferenceId(Guid referenceId) => referenceId == InternalProjectID;

        public Result<RolePermissionInfo> FillProjectRolePermissionInfo(Guid? internalProjectID)
        {
            // With no project selected, the validator gets no project claim check until a project
            // is chosen again.
            ClientValidator.HasProjectClaim = internalProjectID.HasValue ? HasRolePermissionClaim : null;
            // Selecting the same ID again skips the load and returns the cached info.
            if (internalProjectID == InternalProjectID)
                return new Ok<RolePermissionInfo>(RolePermissionInfo);
            if (!internalProjectID.HasValue) // "selected" project is "empty list item"
            {
                RolePermissionInfo = null;
                SelectedSystemViewHeaderID = null;
                return new Ok<RolePermissionInfo>(null);
            }
            var result = LoadPermissionInfo(internalProjectID.Value);
            // On failure the cached info is left as it was, so InternalProjectID still reports the
            // previous project.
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
