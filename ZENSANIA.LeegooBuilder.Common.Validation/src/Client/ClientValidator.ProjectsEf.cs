/*
 * Decides whether the current user may delete, view, edit, export, unlock or create a child of a
 * project, returning false and a translation resource key name in errorMessage when not. Most
 * checks first ask the claims principal for a broad "all" right, then for narrower rights, each
 * paired with a predicate tying the project to the user: creator, owner or creator among the
 * associate IDs, business field, or company. The Ef delete and manage checks route their "all"
 * right through CheckProjectRoleAccess with the project ID, while CheckAccessManageProject asks
 * the principal directly. Because of the && short-circuit, a predicate runs only when its right is
 * held.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.Text;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
// using DataTransferObject = ZENSANIA.DataTransfer.DataTransferObject;
using Entity = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using CompanyType = ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.CompanyType;
namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        #region Methods

        /// <summary>
        /// Grants management if any held manage right matches the project, trying the rights from
        /// broadest to narrowest and stopping at the first match.
        /// </summary>
        protected bool CheckAccessManageProject(Project? project, LBUser? user, List<Guid>? associateIds)
        {
            // With no project there is nothing to match against, so holding any of the six manage
            // rights is enough.
            if (project is null)
            {
                return IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageAll)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwn)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnBusifield)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnSupplier)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroup)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroupOwner);
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageAll))
            {
                return true;
            }

            // The predicate is evaluated only when the right is held, so a user without ManageOwn
            // never reaches the ownership comparison.
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwn) && IsOwnProject(project, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnBusifield) && IsProjectOfOwnBusifield(project, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnSupplier) && IsProjectOfOwnSupplier(project, user))
            {
                return true;
            }

            // Both user-group rules take the associate ID list rather than the user; the plain
            // rule is paired with IsProjectOfOwnUserGroup and the owner rule with
            // IsProjectOfOwnUserGroupRegardingOwner.
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroup) && IsProjectOfOwnUserGroup(project, associateIds))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroupOwner) && IsProjectOfOwnUserGroupRegardingOwner(project, associateIds))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true with a null message when the info carries a lock user. A null info or a
        /// missing lock yields false with the ProjectNotLocked key.
        /// </summary>
        protected bool IsProjectLocked(ProjectInfo? projectInfo, out string? errorMessage)
        {
            if (projectInfo is not null)
            {
                if (projectInfo.LockUserID.HasValue)
                {
                    errorMessage = null;
                    return true;
                }
            }

            // The message is the resource key name produced by nameof, not translated text.
            errorMessage = nameof(Translation.ProjectNotLocked);
            return false;
        }

        /// <summary>
        /// Validates the action execution of Project Delete
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteDeleteProjectEf(Entity.Project? selectedProject, LBUser? user, List<Guid>? associateIds, out string? errorMessage)
        {
            // Selection is checked before any right, so a null or empty-ID project reports
            // NoProjectSelected. NotNullWhen on the parameter lets selectedProject be dereferenced
            // below without a null check.
            if (!IsProjectSelectedEf(selectedProject, out errorMessage))
            {
                return false;
            }

            // The delete-all right is resolved per project ID rather than only from the
            // principal's claims.
            if (CheckProjectRoleAccess<SecurityResource>(selectedProject.InternalProjectID, () => SecurityAction.Project.DeleteAll))
            {
                return true;
            }

            // Deletion has own, supplier, user-group and user-group-owner rules but no
            // business-field rule.
            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.DeleteOwn) && IsOwnProjectEf(selectedProject, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.DeleteOwnSupplier) && IsProjectOfOwnSupplierEf(selectedProject, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.DeleteOwnUserGroup) && IsProjectOfOwnUserGroupEf(selectedProject, associateIds))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.DeleteOwnUserGroupOwner) && IsProjectOfOwnUserGroupRegardingOwnerEf(selectedProject, associateIds))
            {
                return true;
            }

            // Reached only when every rule failed; errorMessage was set to null by the selection
            // check and is overwritten here.
            errorMessage = nameof(Translation.NotAllowedToDeleteProject);
            return false;
        }

        /// <summary>
        /// Validates the action execution of Remove Lock on the selected project
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteRemoveLockOnProjectEf(Entity.Project? selectedProject, out string? errorMessage)
        {
            // Without the RemoveLock right the project is not inspected at all.
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.RemoveLock))
            {
                errorMessage = nameof(Translation.NotAllowedToRemoveLockProject);
                return false;
            }

            // Both calls write errorMessage, so the second call's value wins when the first
            // passes. A selected but unlocked project returns false with a null message. A locked
            // one returns true, and errorMessage keeps the ProjectIsLocked key set by
            // IsProjectLockedEf.
            return IsProjectSelectedEf(selectedProject?.InternalProjectID, out errorMessage) && IsProjectLockedEf(selectedProject, out errorMessage);
        }

        /// <summary>
        /// Validates the action execution of View Project
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteViewProjectEf(Entity.Project? selectedProject, LBUser? user, List<Guid>? associateIds, out string? errorMessage)
        {
            // Each nested level is entered only when the previous right is missing or its
            // predicate fails, so one matching rule skips the rest. Example: a user holding only
            // ViewOwnUserGroup, whose group contains the creator, passes the second test and never
            // reaches the business-field test.
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ViewAll))
            {
                if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ViewOwnSupplier) || !IsProjectOfOwnSupplierEf(selectedProject, user))
                {
                    if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ViewOwnUserGroup) || !IsProjectOfOwnUserGroupEf(selectedProject, associateIds))
                    {
                        if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ViewOwnBusifield) || !IsProjectOfOwnBusifieldEf(selectedProject, user))
                        {
                            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ViewOwnUserGroupOwner) || !IsProjectOfOwnUserGroupRegardingOwnerEf(selectedProject, associateIds))
                            {
                                // Every scoped predicate returns false for a null project, so
                                // without ViewAll a missing project reports
                                // NotAllowedToViewProject rather than NoProjectSelected.
                                errorMessage = nameof(Translation.NotAllowedToViewProject);
                                return false;
                            }
                        }
                    }
                }
            }
            // With ViewAll, or after a rule matched, the only remaining condition is that a
            // project with a non-empty ID is selected.
            return IsProjectSelectedEf(selectedProject?.InternalProjectID, out errorMessage);
        }

        /// <summary>
        /// Validates the action execution of New Child Project
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteCreateNewSubProjectEf(Entity.Project? selectedProject, out string? errorMessage)
        {
            // The child-project check reuses the new-project validation and then requires a
            // selected parent; its failure message is kept when it fails.
            if (ValidateCanExecuteNewProject(out errorMessage))
            {
                return IsProjectSelected(selectedProject?.InternalProjectID, out errorMessage);
            }
            return false;
        }

        /// <summary>
        /// Validates the action execution of Edit Project
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteEditProjectEf(Entity.Project? selectedProject, LBUser? user, List<Guid>? associateIds, out string? errorMessage)
        {
            // Permission is tested before selection, so a null project with any manage right gets
            // past here and then fails with NoProjectSelected.
            if (!CheckAccessManageProjectEf(selectedProject, user, associateIds))
            {
                errorMessage = nameof(Translation.NotAllowedToEditProject);
                return false;
            }

            return IsProjectSelectedEf(selectedProject?.InternalProjectID, out errorMessage);
        }

        /// <summary>
        /// Validates the action execution of Project Export.
        /// </summary>
        /// <returns><c>true</c> if the action can be executed, else <c>false</c> with the error message to display.</returns>
        public bool ValidateCanExecuteExportCurrentProject(Entity.Project? selectedProject, LBUser? user, List<Guid>? associateIds, out string? errorMessage)
        {
            // Exporting carries exactly the same conditions and messages as viewing.
            return ValidateCanExecuteViewProjectEf(selectedProject, user, associateIds, out errorMessage);
        }

        /// <summary>
        /// Same ladder as CheckAccessManageProject, but for the entity DTO and with the Ef
        /// predicates.
        /// </summary>
        protected bool CheckAccessManageProjectEf(Entity.Project? project, LBUser? user, List<Guid>? associateIds)
        {
            if (project is null)
            {
                return IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageAll)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwn)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnBusifield)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnSupplier)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroup)
                    || IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroupOwner);
            }

            // ManageAll goes through the project-scoped role check instead of the principal's
            // claim.
            if (CheckProjectRoleAccess<SecurityResource>(project.InternalProjectID, () => SecurityAction.Project.ManageAll))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwn) && IsOwnProjectEf(project, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnBusifield) && IsProjectOfOwnBusifieldEf(project, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnSupplier) && IsProjectOfOwnSupplierEf(project, user))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroup) && IsProjectOfOwnUserGroupEf(project, associateIds))
            {
                return true;
            }

            if (IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Project.ManageOwnUsergroupOwner) && IsProjectOfOwnUserGroupRegardingOwnerEf(project, associateIds))
            {
                return true;
            }

            return false;
        }

        protected bool IsOwnProjectEf(Entity.Project? project, LBUser? user)
        {
            // Both a recorded creator and a known user are needed; if either is missing the
            // project is not treated as the user's own.
            if (project.CreatorID.HasValue && user is not null)
            {
                return user.UserID == project.CreatorID.Value;
            }
            return false;
        }

        protected bool IsProjectOfOwnBusifieldEf(Entity.Project? selectedProject, LBUser? user)
        {
            if (selectedProject is not null)
            {
                // The project must have a business field, so a project and person that both lack
                // one do not count as a match.
                return selectedProject.BusinessField is not null && selectedProject.BusinessField == user?.Person?.BusinessField;
            }

            return false;
        }

        protected bool IsProjectOfOwnSupplierEf(Entity.Project? selectedProject, LBUser? user)
        {
            if (selectedProject is null)
            {
                return false;
            }

            // By default the user's company is compared with Company1ID. For a user whose company
            // type is Supplier, Company2ID is used instead. Example: a supplier user's company ID
            // is checked against Company2ID, and Company1ID is ignored.
            Guid? id = selectedProject.Company1ID;
            if (user is not null)
            {
                if (user.Person?.Company?.CompanyType == (int)CompanyType.Supplier)
                {
                    id = selectedProject.Company2ID;
                }
            }

            // A project without an ID on the chosen side never matches. Equals also returns false
            // when the user has no person or company.
            if (id.HasValue)
            {
                return id.Equals(user?.Person?.Company?.InternalCompanyID);
            }
            return false;
        }

        protected bool IsProjectOfOwnUserGroupEf(Entity.Project? selectedProject, List<Guid>? associateIds)
        {
            // The project counts as the user group's when its creator is among the associate IDs.
            // A null or empty list never matches.
            if (selectedProject?.CreatorID is not null && associateIds is not null)
            {
                return associateIds.Contains(selectedProject.CreatorID.Value);
            }
            return false;
        }

        /// <summary>
        /// Delegates to the ID overload, and the NotNullWhen attribute passes its true result on to
        /// the caller's null analysis.
        /// </summary>
        protected bool IsProjectSelectedEf([NotNullWhen(true)] Entity.Project? project, out string? errorMessage)
        {
            return IsProjectSelectedEf(project?.InternalProjectID, out errorMessage);
        }

        protected bool IsProjectSelectedEf(Guid? internalProjectID, out string? errorMessage)
        {
            // Guid.Empty counts as no selection, the same as a null ID.
            if (internalProjectID.HasValue && internalProjectID != Guid.Empty)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = nameof(Translation.NoProjectSelected);
            return false;
        }

        /// <summary>
        /// Like IsProjectOfOwnUserGroupEf, but it compares the project's owner instead of its
        /// creator with the associate IDs.
        /// </summary>
        protected bool IsProjectOfOwnUserGroupRegardingOwnerEf(Entity.Project? selectedProject, List<Guid>? associateIds)
        {
            if (selectedProject is not null)
            {
                if (selectedProject.OwnerID.HasValue && associateIds is not null)
                {
                    return associateIds.Contains(selectedProject.OwnerID.Value);
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when a lock user is recorded and sets the ProjectIsLocked key, so the
        /// message accompanies the true result. A null or unlocked project returns false with a
        /// null message.
        /// </summary>
        protected bool IsProjectLockedEf(Entity.Project? project, out string? errorMessage)
        {
            if (project is null || !project.LockUserID.HasValue)
            {
                errorMessage = null;
                return false;
            }

            errorMessage = nameof(Translation.ProjectIsLocked);
            return true;
        }

        #endregion

    }
}
