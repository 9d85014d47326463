/*
 * Base for role-based access checks. A subclass decides which reference ids it covers, and the
 * stored RolePermissionInfo answers claim queries for them.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public abstract class RoleBasedUserAccessHelper
{
    public Guid? SelectedSystemViewHeaderID { get; set; }

    protected IClientValidator ClientValidator { get; }

    protected Func<Guid, Result<RolePermissionInfo>> LoadPermissionInfo { get; }

    protected RolePermissionInfo? RolePermissionInfo { get; set; }

    protected RoleBasedUserAccessHelper(IClientValidator clientValidator, Func<Guid, Result<RolePermissionInfo>> loadPermissionInfo)
    {
        ClientValidator = clientValidator;
        LoadPermissionInfo = loadPermissionInfo;
    }

    protected abstract bool MatchesReferenceId(Guid referenceId);

    /// <summary>
    /// Yields true or null, never false. It yields null when no permission info is set, when the id
    /// is not covered, or when nothing matches. It yields true when the resource is Project or
    /// Proposal and the user has any access role, or when a claim matches both resource and action
    /// by ordinal comparison.
    /// </summary>
    protected bool? HasRolePermissionClaim(Guid referenceId, string resource, string action)
    {
        if (RolePermissionInfo is null)
        {
            return null;
        }
        if (!MatchesReferenceId(referenceId))
        {
            return null;
        }

        if (resource is "Project" or "Proposal" && RolePermissionInfo.UserAccessRoles?.Any() == true)
        {
            return true;
        }

        if (RolePermissionInfo.Claims != null && RolePermissionInfo.Claims.Any(claim => claim.Resource == resource && claim.Action == action))
        {
            return true;
        }

        return null;
    }
}
