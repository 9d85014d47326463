/*
 * Works out what the logged-in user may do on a proposal or a project. It follows the user's
 * access rows to system roles, then to role groups, then to group right items. Proposal
 * permissions come from the proposal's own access rows and are then merged with the permissions of
 * the proposal's project, which in turn include those of that project's direct parent. Each load
 * opens its own database context from the factory. Each public method catches exceptions, logs
 * them and returns an error result rather than throwing.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    public class RolePermissionLoader
    {
        /// <summary>
        /// Supplies LoginUserID, which every load reads again, so results always belong to whoever
        /// is logged in at call time.
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Used to open a fresh context per method call, so the nested loads below never share a
        /// context.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;

        private readonly NLog.ILogger _logger;

        public RolePermissionLoader(IIdentityService identityService, LeegooContextFactory dbFactory)
        {
            this._identityService = identityService;
            this._dbFactory = dbFactory;
            this._logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Returns the union of proposal-level and inherited project-level permissions, with
        /// ReferenceID set to the proposal ID.
        /// </summary>
        public async Task<Result<RolePermissionInfo>> LoadProposalPermissionsAsync(Guid internalProposalID)
        {
            try
            {
                await using (var context = this._dbFactory.Create())
                {
                    var userID = this._identityService.LoginUserID;
                    // These are composed queries: nothing runs here. Each later level is a
                    // subquery filtered with Any against the level before it, and the database is
                    // first hit by ToListAsync below.
                    var proposalUserAccess = context.ProposalUserAccess.Where(x => x.InternalProposalID == internalProposalID && x.UserID == userID);
                    var systemRoles = context.SystemUserRole.Where(x => proposalUserAccess.Where(y => y.UserAccessRole == x.UserAccessRole).Any());
                    var userGroups = context.SystemUserRoleGroup.Where(x => systemRoles.Where(y => y.SystemUserRoleID == x.SystemUserRoleID).Any());
                    // The right items are loaded into memory so they can be mapped to ClaimInfo
                    // objects there; roles and header IDs below run as separate synchronous
                    // queries through ToList.
                    var rightsItems = await context.GroupRightItem
                        .Where(x => userGroups.Where(y => y.GroupID == x.UsergroupID).Any()).ToListAsync();

                    // Rows whose SystemViewHeaderID is null are dropped, so a role without a view
                    // header adds nothing to SystemViewHeaderIDs.
                    var proposalPermissions = new RolePermissionInfo
                    {
                        ReferenceID = internalProposalID,
                        UserAccessRoles = proposalUserAccess.Select(x => x.UserAccessRole).Distinct().ToList(),
                        Claims = rightsItems.Select(x => new ClaimInfo { Action = x.Action, Resource = x.Resource }).Distinct().ToList(),
                        SystemViewHeaderIDs = systemRoles.Where(x => x.SystemViewHeaderID != null).Select(x => x.SystemViewHeaderID!.Value).Distinct().ToList()
                    };

                    // Only the project key is fetched. A missing proposal, or one with no project,
                    // skips the merge and yields proposal-level permissions only.
                    var proposalData = await context.Proposal
                        .Where(x => x.InternalProposalID == internalProposalID)
                        .Select(x => new { x.InternalProjectID })
                        .FirstOrDefaultAsync();

                    if (proposalData != null && proposalData.InternalProjectID != null)
                    {
                        // A failed project load, including "Project not found", is not passed on;
                        // the proposal permissions are still returned on their own.
                        var projectPermissionsResult = await this.LoadProjectPermissionsInheritedAsync(proposalData.InternalProjectID.Value);
                        if (projectPermissionsResult.Successful)
                        {
                            // These null guards let the AddRange calls below add items instead of
                            // being skipped by the null-conditional operator.
                            if (proposalPermissions.Claims == null)
                            {
                                proposalPermissions.Claims = new List<ClaimInfo>();
                            }
                            if (projectPermissionsResult.Value.Claims != null)
                            {
                                // Project claims are appended and then passed through Distinct
                                // again, so any claims that Distinct treats as equal appear once.
                                proposalPermissions.Claims?.AddRange(projectPermissionsResult.Value.Claims);
                                proposalPermissions.Claims = proposalPermissions.Claims?.Distinct().ToList();
                            }
                            if (proposalPermissions.UserAccessRoles == null)
                            {
                                proposalPermissions.UserAccessRoles = new List<int>();
                            }
                            if (projectPermissionsResult.Value.UserAccessRoles != null)
                            {
                                // For example, proposal roles [1, 2] and project roles [2, 3]
                                // become [1, 2, 2, 3], and Distinct reduces this to [1, 2, 3].
                                proposalPermissions.UserAccessRoles?.AddRange(projectPermissionsResult.Value.UserAccessRoles);
                                proposalPermissions.UserAccessRoles = proposalPermissions.UserAccessRoles?.Distinct().ToList();
                            }
                            if (proposalPermissions.SystemViewHeaderIDs == null)
                            {
                                proposalPermissions.SystemViewHeaderIDs = new List<Guid>();
                            }
                            if (projectPermissionsResult.Value.SystemViewHeaderIDs != null)
                            {
                                proposalPermissions.SystemViewHeaderIDs?.AddRange(projectPermissionsResult.Value.SystemViewHeaderIDs);
                                proposalPermissions.SystemViewHeaderIDs = proposalPermissions.SystemViewHeaderIDs?.Distinct().ToList();
                            }
                        }
                    }

                    return new Ok<RolePermissionInfo>(proposalPermissions);
                }
            }
            catch (Exception ex)
            {
                // Any database or mapping failure ends up here, logged before it is wrapped in an
                // error result.
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Adds the permissions of the direct parent only; a grandparent's access rows are never
        /// read.
        /// </summary>
        public async Task<Result<RolePermissionInfo>> LoadProjectPermissionsInheritedAsync(Guid internalProjectID)
        {
            try
            {
                await using (var context = this._dbFactory.Create())
                {
                    // The project row is read to get ParentID; an unknown ID returns an error
                    // before any permission query runs.
                    var project = await context.Project.FirstOrDefaultAsync(x => x.InternalProjectID == internalProjectID);
                    if (project == null)
                    {
                        return new Error("Project not found");
                    }

                    var projectPermissionsResult = await this.LoadProjectPermissionsAsync(project.InternalProjectID);
                    // A failure for the project itself is returned unchanged, with its error.
                    if (projectPermissionsResult.Successful == false)
                    {
                        return projectPermissionsResult;
                    }
                    var projectPermissions = projectPermissionsResult.Value;

                    if (project.ParentID.HasValue)
                    {
                        // The parent's permissions come from the user's access rows on the parent,
                        // and each list is appended onto the child's result, which keeps the
                        // child's ReferenceID.
                        var parentPermissionsResult = await this.LoadProjectPermissionsAsync(project.ParentID.Value);
                        // If the parent load fails, the child's own permissions are still
                        // returned.
                        if (parentPermissionsResult.Successful)
                        {
                            if (parentPermissionsResult.Value.Claims != null)
                            {
                                // Claims and roles are appended as they come. Only header IDs are
                                // passed through Distinct below, and the proposal loader applies
                                // Distinct to all three lists after its merge.
                                projectPermissions.Claims?.AddRange(parentPermissionsResult.Value.Claims);
                            }
                            if (parentPermissionsResult.Value.UserAccessRoles != null)
                            {
                                projectPermissions.UserAccessRoles?.AddRange(parentPermissionsResult.Value.UserAccessRoles);
                            }
                            if (parentPermissionsResult.Value.SystemViewHeaderIDs != null)
                            {
                                projectPermissions.SystemViewHeaderIDs?.AddRange(parentPermissionsResult.Value.SystemViewHeaderIDs);
                            }
                        }
                    }

                    if (projectPermissions.SystemViewHeaderIDs != null)
                    {
                        projectPermissions.SystemViewHeaderIDs = projectPermissions.SystemViewHeaderIDs.Distinct().ToList();
                    }

                    return new Ok<RolePermissionInfo>(projectPermissions);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Same query chain as the proposal loader, but starting from ProjectUserAccess for one
        /// project, with no inheritance of its own.
        /// </summary>
        private async Task<Result<RolePermissionInfo>> LoadProjectPermissionsAsync(Guid internalProjectID)
        {
            try
            {
                await using (var context = this._dbFactory.Create())
                {
                    var userID = this._identityService.LoginUserID;
                    // Both conditions are required: only rows for this project and the current
                    // user count, so a user with no rows gets empty lists, not an error.
                    var projectUserAccess = context.ProjectUserAccess.Where(x => x.InternalProjectID == internalProjectID && x.UserID == userID);
                    var systemRoles = context.SystemUserRole.Where(x => projectUserAccess.Where(y => y.UserAccessRole == x.UserAccessRole).Any());
                    var userGroups = context.SystemUserRoleGroup.Where(x => systemRoles.Where(y => y.SystemUserRoleID == x.SystemUserRoleID).Any());
                    var rightsItems = await context.GroupRightItem
                        .Where(x => userGroups.Where(y => y.GroupID == x.UsergroupID).Any()).ToListAsync();
                    var projectPermissions = new RolePermissionInfo
                    {
                        ReferenceID = internalProjectID,
                        UserAccessRoles = projectUserAccess.Select(x => x.UserAccessRole).Distinct().ToList(),
                        Claims = rightsItems.Select(x => new ClaimInfo { Action = x.Action, Resource = x.Resource }).Distinct().ToList(),
                        SystemViewHeaderIDs = systemRoles.Where(x => x.SystemViewHeaderID != null).Select(x => x.SystemViewHeaderID!.Value).Distinct().ToList()
                    };

                    return new Ok<RolePermissionInfo>(projectPermissions);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and returned as an error; the inherited loader then
                // treats it as a failure, as described above.
                _logger.Error(ex);
                return new Error(ex);
            }
        }
    }
}
