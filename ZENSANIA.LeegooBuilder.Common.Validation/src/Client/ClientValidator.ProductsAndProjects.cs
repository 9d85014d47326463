/*
 * Decides whether the current user may copy a product configuration item or act on projects
 * (create, create sub-project, edit, delete, view, remove a lock). Each public check returns a
 * bool and reports a failure key through an out string, chaining small helpers that set the key on
 * failure. The project checks pair a claims-based right, tested against
 * IdentityService.ClaimsPrincipal, with an ownership test on the project. The ownership tests
 * cover the creator, the supplier or customer company, the business field, and creator or owner
 * ids found in the caller's associate list. Most ownership helpers exist twice, once for
 * ProjectInfo and once for Project, with the same rules.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using CompanyTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.CompanyType;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
		/// <summary>
		/// Succeeds only if the item can be copied, a target exists, and the item can be inserted
		/// as the target's last child; errorMessage holds the key of the first check that failed.
		/// </summary>
		public bool ValidateCanExecuteCopyProductConfigurationItem(
			Proposal proposal,
			TreeStructureItem<ConfigurationItem> itemToCopy,
			bool runningInTravelMode,
			TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem, out string errorMessage)
        {
			// The single item is wrapped in a one-element list so the list-based copy check can be
			// reused. Because of &&, the target check runs only after the copy check passed, and
			// the insert check only after both passed, so an earlier key is never overwritten by a
			// later check.
			if (ValidateCanExecuteCopyConfigurationItem(new List<TreeStructureItem<ConfigurationItem>> { itemToCopy }, out errorMessage) &&
				IsProductInsertingTargetAvailable(targetConfigurationTreeItem, out errorMessage))
            {
				return ValidateCanExecuteInsertConfigurationItemLastChild(proposal, targetConfigurationTreeItem, itemToCopy, runningInTravelMode, null, out errorMessage);
            }
            return false;
        }

        /// <summary>
        /// A null ProductInfo means nothing is selected. On success the message is null here, while
        /// the project permission checks below leave string.Empty, so callers must read the return
        /// value rather than test the message.
        /// </summary>
        protected bool IsProductInfoSelected(ProductInfo productInfo, out string errorMessage)
        {
            if (productInfo != null)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "NoProductSelected";
            return false;
        }

        /// <summary>
        /// productInfo and relevantInternalElementIDs must both be non-null, since both are
        /// dereferenced. An element without an InternalElementID is never relevant. For example, an
        /// id of 5 checked against the list {5, 7} passes, while a null id fails whatever the list
        /// holds.
        /// </summary>
        protected bool IsProductInfoElementRelevant(ProductInfo productInfo, List<Guid> relevantInternalElementIDs, out string errorMessage)
        {
            if (productInfo.InternalElementID.HasValue && relevantInternalElementIDs.Contains(productInfo.InternalElementID.Value))
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "ProductNotForInserting";
            return false;
        }

        /// <summary>
        /// The exact opposite of IsProductInfoFavorite: it passes only for products that are not
        /// yet favorites, for example before one is added.
        /// </summary>
        private bool IsProductInfoNoFavorite(ProductInfo productInfo, out string errorMessage)
        {
            if (!productInfo.IsFavorite)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "ProductIsAlreadyFavorite";
            return false;
        }

        private bool IsProductInfoFavorite(ProductInfo productInfo, out string errorMessage)
        {
            if (productInfo.IsFavorite)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "ProductIsNotFavorite";
            return false;
        }

        /// <summary>
        /// Passes only when the product reports external documents; productInfo must not be null.
        /// </summary>
        private bool HasProductInfoExternalDocuments(ProductInfo productInfo, out string errorMessage)
        {
            if (productInfo.HasExternalDocuments)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "ProductHasNoExternalDocuments";
            return false;
        }

        /// <summary>
        /// Fails both for a missing tree item and for a tree item whose Value is null, because the
        /// insert step needs an actual configuration item.
        /// </summary>
        private bool IsProductInsertingTargetAvailable(TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem, out string errorMessage)
        {
            if (targetConfigurationTreeItem?.Value != null)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "InsertingTargetComponentNotAvailable";
            return false;
        }

        /// <summary>
        /// Only the Project.Create right is consulted; no project or ownership is involved.
        /// </summary>
        public bool ValidateCanExecuteNewProject(out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.Create))
            {
                errorMessage = "NotAllowedToCreateProject";
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Falls back to the Project.CreateByCrm right when the plain create check fails with its
        /// permission key. A user lacking Create but holding CreateByCrm therefore gets true with
        /// an empty message.
        /// </summary>
        public bool ValidateCanExecuteNewProjectIncludeCrmCheck(out string errorMessage)
        {
            if (!ValidateCanExecuteNewProject(out errorMessage))
            {
                if (errorMessage == "NotAllowedToCreateProject")
                {
                    if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.CreateByCrm))
                    {
                        errorMessage = "NotAllowedToCreateProject";
                        return false;
                    }
                }
            }
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// A sub-project needs the create right plus a selected parent; a null selectedProjectInfo
        /// yields NoProjectSelected through the null-conditional access.
        /// </summary>
        public bool ValidateCanExecuteCreateNewSubProject(ProjectInfo selectedProjectInfo, out string errorMessage)
        {
            if (ValidateCanExecuteNewProject(out errorMessage))
            {
                return IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage);
            }
            return false;
        }

        /// <summary>
        /// The permission test runs before the selection test. With a null projectInfo,
        /// CheckAccessManageProject only asks whether any manage right exists, so such a user gets
        /// NoProjectSelected instead of the permission key.
        /// </summary>
        public bool ValidateCanExecuteEditProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!CheckAccessManageProject(selectedProjectInfo, user, associateIds))
            {
                errorMessage = "NotAllowedToEditProject";
                return false;
            }
            return IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage);
        }

        /// <summary>
        /// Selection is checked first, so a missing project reports NoProjectSelected. The cascade
        /// then tries DeleteAll, DeleteOwn, DeleteOwnSupplier, DeleteOwnUserGroup and
        /// DeleteOwnUserGroupOwner, each paired with its ownership test. Passing at any level
        /// returns true, with the null message left by IsProjectSelected.
        /// </summary>
        public bool ValidateCanExecuteDeleteProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage))
            {
                return false;
            }
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.DeleteAll))
            {
                // The userid claim value must equal the text of the creator's Guid as produced by
                // ToString. When the creator is missing, the comparison is made against an empty
                // string.
                if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.DeleteOwn)
                    || !IdentityService.ClaimsPrincipal.HasClaim("http://zensania/leegoobuilder/claims/userid", selectedProjectInfo?.Creator?.ToString() ?? string.Empty))
                {
                    if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.DeleteOwnSupplier)
                        || !IsProjectOfOwnSupplier(selectedProjectInfo, user))
                    {
                        if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.DeleteOwnUserGroup)
                            || !IsProjectOfOwnUserGroup(selectedProjectInfo, associateIds))
                        {
                            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.DeleteOwnUserGroupOwner)
                                || !IsProjectOfOwnUserGroupRegardingOwner(selectedProjectInfo, associateIds))
                            {
                                errorMessage = "NotAllowedToDeleteProject";
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike delete, viewing has no creator-only level but adds a business-field level.
        /// Permissions are checked before selection. With a null selectedProjectInfo, every
        /// ownership helper returns false, so a user without ViewAll gets NotAllowedToViewProject,
        /// while a ViewAll user gets NoProjectSelected.
        /// </summary>
        public bool ValidateCanExecuteViewProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ViewAll))
            {
                if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ViewOwnSupplier)
                    || !IsProjectOfOwnSupplier(selectedProjectInfo, user))
                {
                    if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ViewOwnUserGroup)
                        || !IsProjectOfOwnUserGroup(selectedProjectInfo, associateIds))
                    {
                        if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ViewOwnBusifield)
                            || !IsProjectOfOwnBusifield(selectedProjectInfo, user))
                        {
                            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ViewOwnUserGroupOwner)
                                || !IsProjectOfOwnUserGroupRegardingOwner(selectedProjectInfo, associateIds))
                            {
                                errorMessage = "NotAllowedToViewProject";
                                return false;
                            }
                        }
                    }
                }
            }
            return IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage);
        }

        /// <summary>
        /// After the RemoveLock right, the project must be selected and locked. &amp;&amp; stops at
        /// the first failure, so its key is the one returned.
        /// </summary>
        public bool ValidateCanExecuteRemoveLockOnProject(ProjectInfo selectedProjectInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.RemoveLock))
            {
                errorMessage = "NotAllowedToRemoveLockProject";
                return false;
            }
            return IsProjectSelected(selectedProjectInfo?.InternalProjectID, out errorMessage) && IsProjectLocked(selectedProjectInfo, out errorMessage);
        }

        /// <summary>
        /// Only the presence of an id is tested, not whether such a project exists.
        /// </summary>
        protected bool IsProjectSelected(Guid? internalProjectID, out string errorMessage)
        {
            if (internalProjectID != null)
            {
                errorMessage = null;
                return true;
            }

            errorMessage = "NoProjectSelected";
            return false;
        }

        /// <summary>
        /// A project without a business field never matches, even when the user also has none.
        /// </summary>
        protected bool IsProjectOfOwnBusifield(Project selectedProject, LBUser user)
        {
            if (selectedProject != null)
            {
                return selectedProject.BusinessField != null && selectedProject.BusinessField.Equals(user?.Person?.BusinessField);
            }

            return false;
        }

        protected bool IsProjectOfOwnBusifield(ProjectInfo selectedProjectInfo, LBUser user)
        {
            if (selectedProjectInfo != null)
            {
                return selectedProjectInfo.BusinessField != null && selectedProjectInfo.BusinessField.Equals(user?.Person?.BusinessField);
            }

            return false;
        }

        /// <summary>
        /// A company's own projects are identified by SupplierId, but for a user whose company is
        /// of the Customer type, CustomerID is compared instead. Example: a customer company with
        /// id C matches a project whose CustomerID is C, whatever its SupplierId is.
        /// </summary>
        protected bool IsProjectOfOwnSupplier(ProjectInfo selectedProjectInfo, LBUser user)
        {
            if (selectedProjectInfo == null)
            {
                return false;
            }

            Guid? supplierId = selectedProjectInfo.SupplierId;

            // When the user, person or company is null, the lifted comparison is false and
            // SupplierId stays in use.
            if (user?.Person?.Company?.CompanyType == (int)CompanyTypes.Customer)
            {
                supplierId = selectedProjectInfo.CustomerID;
            }

            if (supplierId != null)
            {
                // Nullable Equals with a null right-hand side is false when supplierId has a
                // value, so a user without a company never matches.
                return supplierId.Equals(user?.Person?.Company?.InternalCompanyID);
            }

            return false;
        }

        /// <summary>
        /// Same rule as the ProjectInfo overload, with Company1ID in the supplier role and
        /// Company2ID in the customer role.
        /// </summary>
        protected bool IsProjectOfOwnSupplier(Project selectedProject, LBUser user)
        {
            if (selectedProject == null)
            {
                return false;
            }

            Guid? supplierId = selectedProject.Company1ID;

            if (user?.Person?.Company?.CompanyType == (int)CompanyTypes.Customer)
            {
                supplierId = selectedProject.Company2ID;
            }

            if (supplierId != null)
            {
                return supplierId.Equals(user?.Person?.Company?.InternalCompanyID);
            }

            return false;
        }

        /// <summary>
        /// Matches when the project's creator is one of the caller's associate ids; a null list or
        /// a missing creator gives false.
        /// </summary>
        protected bool IsProjectOfOwnUserGroup(ProjectInfo selectedProjectInfo, List<Guid> associateIds)
        {
            if ((selectedProjectInfo != null) && (selectedProjectInfo.Creator != null))
            {
                return (associateIds != null) && associateIds.Contains((Guid)selectedProjectInfo.Creator);
            }
            return false;
        }

        /// <summary>
        /// Same rule as the ProjectInfo overload; the null checks come first so the cast of
        /// CreatorID cannot fail.
        /// </summary>
        protected bool IsProjectOfOwnUserGroup(Project selectedProject, List<Guid> associateIds)
        {
            if ((selectedProject?.CreatorID != null) && (associateIds != null))
            {
                return associateIds.Contains((Guid)selectedProject.CreatorID);
            }
            return false;
        }

        /// <summary>
        /// Like the user-group test, but it compares the project's owner instead of its creator.
        /// </summary>
        protected bool IsProjectOfOwnUserGroupRegardingOwner(ProjectInfo selectedProjectInfo, List<Guid> associateIds)
        {
            if ((selectedProjectInfo != null) && (selectedProjectInfo.OwnerID != null))
            {
                return (associateIds != null) && associateIds.Contains((Guid)selectedProjectInfo.OwnerID);
            }

            return false;
        }

        /// <summary>
        /// Same owner rule for Project: a missing owner or a null associate list never matches.
        /// </summary>
        protected bool IsProjectOfOwnUserGroupRegardingOwner(Project selectedProject, List<Guid> associateIds)
        {
            if (selectedProject != null)
            {
                if ((selectedProject.OwnerID == null) || (associateIds == null))
                {
                    return false;
                }

                return associateIds.Contains((Guid)selectedProject.OwnerID);
            }

            return false;
        }

        /// <summary>
        /// projectInfo must not be null, since Creator is read without a check.
        /// CheckAccessManageProject calls it only after its own null test. The creator is compared
        /// directly with the user's id.
        /// </summary>
        protected bool IsOwnProject(ProjectInfo projectInfo, LBUser user)
        {
            if ((projectInfo.Creator != null) && (user != null))
            {
                return user.UserID == projectInfo.Creator.Value;
            }
            return false;
        }

        /// <summary>
        /// Same creator comparison for Project; project must not be null.
        /// </summary>
        protected bool IsOwnProject(Project project, LBUser user)
        {
            if ((project.CreatorID != null) && (user != null))
            {
                return user.UserID == project.CreatorID.Value;
            }
            return false;
        }

        /// <summary>
        /// Without a project, holding any one of the six manage rights is enough, which lets a
        /// caller know whether managing is possible at all. With a project, ManageAll alone
        /// suffices, and each scoped right counts only together with its ownership test. For
        /// example, a user with only ManageOwnSupplier passes for a project whose SupplierId equals
        /// the user's company id and fails otherwise.
        /// </summary>
        protected bool CheckAccessManageProject(ProjectInfo projectInfo, LBUser user, List<Guid> associateIds)
        {
            if (projectInfo == null)
            {
                return LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageAll)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwn)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnBusifield)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnSupplier)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnUsergroup)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnUsergroupOwner);
            }
            // The checks run in order and return at the first grant. Since the results are only
            // ORed, reordering them changes which tests are evaluated, not the outcome.
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageAll))
            {
                return true;
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwn)
                && IsOwnProject(projectInfo, user))
            {
                return true;
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnBusifield)
                && IsProjectOfOwnBusifield(projectInfo, user))
            {
                return true;
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnSupplier)
                && IsProjectOfOwnSupplier(projectInfo, user))
            {
                return true;
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnUsergroup)
                && IsProjectOfOwnUserGroup(projectInfo, associateIds))
            {
                return true;
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Project.ManageOwnUsergroupOwner)
                && IsProjectOfOwnUserGroupRegardingOwner(projectInfo, associateIds))
            {
                return true;
            }

            return false;
        }
    }
}
