/*
 * Decides whether the current user may manage or view a proposal, and whether each custom-script
 * editor command may run, returning a bool plus an error key through an out parameter. Proposal
 * checks combine rights read from IdentityService.ClaimsPrincipal with ownership tests (own,
 * supplier, user group, owners 1–3, business field). The ManageAll right alone goes through
 * CheckProposalRoleAccess, where the settable HasProposalClaim delegate can decide per proposal
 * before the principal is asked. Most script validators share one order: IsScriptSelected, then
 * the view-only check, then type rules and HasUserRightToEditThisScript, stopping at the first
 * failure.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System;
using System.Linq;
using CommonTypesDefinitions = ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using System.Linq.Expressions;
using Autofac;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator 
    {
        /// <summary>
        /// Tries each manage right in a fixed order and returns true at the first one whose scope
        /// matches the proposal. A right the principal holds but whose ownership test fails does
        /// not end the check; the next right is still tried.
        /// </summary>
        protected bool CheckAccessManageProposal(Proposal proposal, LBUser user, List<Guid> associateIds)
        {
            // With no proposal there is nothing to match, so holding any one of the eight manage
            // rights is enough. For example, a user with only ManageOwnBusifield gets true here.
            if (proposal == null)
            {
                return LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageAll)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwn)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnSupplier)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroup)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner1)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner2)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner3)
                    || LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnBusifield);
            }


            // Only ManageAll is resolved per proposal: a non-null answer from HasProposalClaim for
            // InternalProposalID overrides the principal's rights. The scoped rights below are
            // read from the principal alone.
            if(CheckProposalRoleAccess<SecurityResource>(proposal.InternalProposalID,() => SecurityAction.Proposal.ManageAll))
            {
                return true;
            }
            // The right is checked before the ownership helper, so the helper runs only for users
            // who hold that right.
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwn))
            {
                if (IsOwnProposal(proposal, user))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnSupplier))
            {
                if (IsProposalOfOwnSupplier(proposal, user))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroup))
            {
                if (IsProposalOfOwnUserGroup(proposal, associateIds))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner1))
            {
                if (IsProposalOfOwnUserGroupRegardingOwner1(proposal, associateIds))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner2))
            {
                if (IsProposalOfOwnUserGroupRegardingOwner2(proposal, associateIds))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnUsergroupOwner3))
            {
                if (IsProposalOfOwnUserGroupRegardingOwner3(proposal, associateIds))
                {
                    return true;
                }
            }
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ManageOwnBusifield))
            {
                if (IsProposalOfOwnBusifield(proposal, user))
                {
                    return true;
                }
            }
            // Reached only when no held right matched the proposal's ownership.
            return false;
        }
        /// <summary>
        /// The nested negations are equivalent to ViewAll OR (ViewOwnSupplier AND own supplier) OR
        /// (ViewOwnUserGroup AND own group) and so on through ViewOwnBusifield. The method returns
        /// false only when every pair fails.
        /// </summary>
        protected bool CheckAccessViewProposal(Proposal proposal, LBUser user, List<Guid> associateIds)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewAll))
            {
                // Because || short-circuits, IsProposalOfOwnSupplier is called only when the user
                // holds ViewOwnSupplier. The same holds for each ownership test nested below.
                if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnSupplier) || !IsProposalOfOwnSupplier(proposal, user))
                {
                    if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroup) || !IsProposalOfOwnUserGroup(proposal, associateIds))
                    {
                        if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner1) || !IsProposalOfOwnUserGroupRegardingOwner1(proposal, associateIds))
                        {
                            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner2) || !IsProposalOfOwnUserGroupRegardingOwner2(proposal, associateIds))
                            {
                                if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnUserGroupOwner3) || !IsProposalOfOwnUserGroupRegardingOwner3(proposal, associateIds))
                                {
                                    if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.ViewOwnBusifield) || !IsProposalOfOwnBusifield(proposal, user))
                                    {
                                        // Innermost branch: every right was missing or its scope
                                        // did not match the proposal.
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fails when the proposal's ProposalID equals the given container ID. The comparison is C#
        /// string ==, so it is ordinal and case-sensitive. On success errorMessage is null.
        /// </summary>
        private bool IsProposalNotContainer(Proposal proposal, string containerProposalID, out string errorMessage)
        {
            if (proposal.ProposalID == containerProposalID)
            {
                errorMessage = "ProposalIsMarkedAsContainerProposal";
                return false;
            }
            errorMessage = null;
            return true;
        }


        /// <summary>
        /// Optional per-project override, called with the project ID and the resource and action
        /// names taken from the security expression. A null result means no decision, and the
        /// principal's rights are checked instead.
        /// </summary>
        public Func<Guid, string, string, bool?> HasProjectClaim { get; set; }
        /// <summary>
        /// Same contract as HasProjectClaim, keyed by an internal proposal ID; used by
        /// CheckProposalRoleAccess.
        /// </summary>
        public Func<Guid, string, string, bool?> HasProposalClaim { get; set; }

        /// <summary>
        /// Resolution chain: when both the delegate and the ID are present, the delegate's non-null
        /// answer is returned as the access result. In every other case, including a null answer,
        /// the principal's rights decide.
        /// </summary>
        private bool CheckProjectRoleAccess<T>(Guid? internalProjectId, Expression<Func<T>> propertyExpression)
              where T : SecurityResource
        {
            if (HasProjectClaim != null && internalProjectId.HasValue)
            {
                // Turns the property expression, such as () => SecurityAction.Proposal.ManageAll,
                // into the resource and action strings passed to the delegate.
                LeegooBuilderPrincipalPermission.GetResourceAction<T>(propertyExpression, out string resource, out string action);
                var accessIsPrevented = HasProjectClaim(internalProjectId.Value, resource, action);
                if (accessIsPrevented.HasValue)
                {
                    return accessIsPrevented.Value;
                }
            }
            // Fallback when the delegate is unset, the ID is null, or the delegate returned null.
            return LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, propertyExpression);
    }

    /// <summary>
    /// Mirrors CheckProjectRoleAccess but consults HasProposalClaim with the proposal ID.
    /// </summary>
    private bool CheckProposalRoleAccess<T>(Guid? internalProposalId, Expression<Func<T>> propertyExpression)
        where T : SecurityResource
        {
            if (HasProposalClaim != null && internalProposalId.HasValue)
            {
                LeegooBuilderPrincipalPermission.GetResourceAction<T>(propertyExpression, out string resource, out string action);
                var accessIsPrevented = HasProposalClaim(internalProposalId.Value, resource, action);
                if (accessIsPrevented.HasValue)
                {
                    return accessIsPrevented.Value;
                }
            }
            return LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, propertyExpression);
        }

        /// <summary>
        /// return true if Permission is missed
        /// </summary>
        private bool MissesProjectRolePermission<T>(Guid? internalProjectId, Expression<Func<T>> resource) where T : SecurityResource
        {
            // A null project ID skips the delegate, so the result is the negated principal check.
            return !CheckProjectRoleAccess(internalProjectId, resource);
        }

        /// <summary>
        /// return true if Permission is missed
        /// </summary>
        private bool MissesProposalRolePermission<T>(Guid? internalProposalId, Expression<Func<T>> resource) where T : SecurityResource
        {
            return !CheckProposalRoleAccess(internalProposalId, resource);
        }

        /// <summary>
        /// The rights check comes before the type checks. A user without edit rights therefore gets
        /// NotAllowedToCompileScript even for a snippet or a program event.
        /// </summary>
        public bool ValidateCanExecuteCompileCustomScript(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            // Clears whatever IsScriptSelected left in the out parameter, so a passing result
            // reports null.
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToCompileScript";
                return false;
            }
            // Snippets and program events pass the rights check but still cannot be compiled from
            // here.
            if (customScript.Type == CustomScriptType.Snippet)
            {
                errorMessage = "SnippetsCouldNotBeStarted";
                return false;
            }
            if (customScript.Type == CustomScriptType.ProgramEvent)
            {
                errorMessage = "ProgramEventsCouldNotBeStarted";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as compile without the type restrictions, so snippets and program events may be
        /// syntax-checked.
        /// </summary>
        public bool ValidateCanExecuteCheckSyntaxOfCustomScript(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToCheckSyntaxOfAScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes only a type because no script exists yet. ProgramEvent is refused before rights
        /// are checked, so that key wins over the rights error.
        /// </summary>
        public bool ValidateCanExecuteCreateNewCustomScript(CustomScriptType customScriptType, out string errorMessage)
        {
            if (customScriptType == CustomScriptType.ProgramEvent)
            {
                errorMessage = "SystemScriptsArePredetermined";
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScriptType))
            {
                errorMessage = "NotAllowedToCreateScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Order is selection, then view-only mode, then edit rights; the first failure sets
        /// errorMessage.
        /// </summary>
        public bool ValidateCanExecuteSaveCustomScript(CustomScriptDto customScript, bool isViewOnly, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            // IsEditorInViewOnlyMode returns true when the editor is read-only, which blocks the
            // save with the key it supplies.
            if (IsEditorInViewOnlyMode(isViewOnly, out errorMessage))
            {
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToSaveScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save-as has no view-only check, unlike Save. Program events are refused before the
        /// rights check.
        /// </summary>
        public bool ValidateCanExecuteSaveCustomScriptAs(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            if (customScript.Type == CustomScriptType.ProgramEvent)
            {
                errorMessage = "NotAllowedToRenameProgramEvent";
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToRenameScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Printing requires the same edit right as saving.
        /// </summary>
        public bool ValidateCanExecutePrintCustomScript(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToPrintScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Delete is the strictest script command: it needs selection, an editable editor, a type
        /// other than ProgramEvent and edit rights, checked in that order.
        /// </summary>
        public bool ValidateCanExecuteDeleteCustomScript(CustomScriptDto customScript, bool isViewOnly, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            if (IsEditorInViewOnlyMode(isViewOnly, out errorMessage))
            {
                return false;
            }
            if (customScript.Type == CustomScriptType.ProgramEvent)
            {
                errorMessage = "NotAllowedToDeleteProgramEvent";
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToDeleteScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Needs only a selected script; no rights or mode checks apply.
        /// </summary>
        public bool ValidateCanExecuteRefreshRating(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allowed only when the script is being edited by this user. A null script, another
        /// status, or another modifier all give the same key.
        /// </summary>
        public bool ValidateCanExecuteCancelScriptEditing(CustomScriptDto customScript, Guid userId, out string errorMessage)
        {
            errorMessage = null;
            if (customScript != null && customScript.Status == CustomScriptStatus.Editing && customScript.ModifierId == userId)
            {
                return true;
            }
            errorMessage = "ScriptIsNotInEditingModeByCurrentUser";
            return false;
        }

        /// <summary>
        /// Fails for a null script or for an editing script whose Version is 1. Any other non-null
        /// script passes regardless of status or modifier.
        /// </summary>
        public bool ValidateCanExecuteToggleTestMode(CustomScriptDto customScript, Guid userId, out string errorMessage)
        {
            errorMessage = null;
            // Version 1 while editing is treated as having no released version to switch to.
            // Version 2 while editing passes.
            if (customScript != null && customScript.Status == CustomScriptStatus.Editing && customScript.Version == 1)
            {
                errorMessage = "ScriptHasNoReleasedVersion";
                return false;
            }
            if (customScript == null)
            {
                errorMessage = "NoScriptSelected";
            }
            // Success is signalled by errorMessage still being null after both checks.
            return errorMessage == null;
        }

        /// <summary>
        /// Passes when at least one item is in Editing status and was modified by this user. An
        /// empty collection gives false; a null collection makes Any throw ArgumentNullException.
        /// </summary>
        public bool ValidateCanExecuteReleaseAllScriptVersions(ObservableCollection<CustomScriptInfo> customScriptInfos, Guid userId, out string errorMessage)
        {
            errorMessage = null;
            if (customScriptInfos.Any(item => item.Status == CustomScriptStatus.Editing && item.ModifierId == userId))
            {
                return true;
            }
            errorMessage = "NoScriptsInEditingModeInThisCategoryByTheCurrentUser";
            return false;
        }

        public bool ValidateCanExecuteShowScriptVersionHistory(CustomScriptDto customScript, out string errorMessage)
        {
            errorMessage = null;
            // The null-conditional lifts Version to a nullable, and a null compared with > 1 is
            // false, so a null script fails. Version 1 also fails; Version 2 passes.
            if (customScript?.Version > 1)
            {
                return true;
            }
            errorMessage = "NoFurtherScriptVersionsExisting";
            return false;
        }

        /// <summary>
        /// Same condition and error key as ValidateCanExecuteCancelScriptEditing.
        /// </summary>
        public bool ValidateCanExecuteReleaseScriptVersion(CustomScriptDto customScript, Guid userId, out string errorMessage)
        {
            errorMessage = null;
            if (customScript != null && customScript.Status == CustomScriptStatus.Editing && customScript.ModifierId == userId)
            {
                return true;
            }
            errorMessage = "ScriptIsNotInEditingModeByCurrentUser";
            return false;
        }

        /// <summary>
        /// Same chain as save: selection, view-only mode, then edit rights.
        /// </summary>
        public bool ValidateCanExecuteExecuteEditScriptProperties(CustomScriptDto customScript, bool isViewOnly, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            if (IsEditorInViewOnlyMode(isViewOnly, out errorMessage))
            {
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToEditScriptProperties";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Export needs a selected script and edit rights but ignores view-only mode.
        /// </summary>
        public bool ValidateCanExecuteExportToFile(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            errorMessage = null;
            if (!HasUserRightToEditThisScript(customScript.Type))
            {
                errorMessage = "NotAllowedToImportScript";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Import checks selection and view-only mode only; no edit right is checked here.
        /// </summary>
        public bool ValidateCanExecuteImportFromFile(CustomScriptDto customScript, bool isViewOnly, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            if (IsEditorInViewOnlyMode(isViewOnly, out errorMessage))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Depends only on the principal's ModifyCustomTools right, not on any selected script.
        /// </summary>
        public bool ValidateCanExecuteOpenToolsEditor(out string errorMessage)
        {
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Scripting.ModifyCustomTools))
            {
                errorMessage = null;
                return true;
            }
            errorMessage = "NotAllowedToModifyCustomTools";
            return false;
        }

        /// <summary>
        /// Same pattern as the tools editor, using the ModifyTemplates right.
        /// </summary>
        public bool ValidateCanExecuteOpenTemplatesEditor(out string errorMessage)
        {
            if (LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.Scripting.ModifyTemplates))
            {
                errorMessage = null;
                return true;
            }
            errorMessage = "NotAllowedToModifyTemplates";
            return false;
        }

        /// <summary>
        /// Enabled only when at least one warning exists. A null compilerMessages is not guarded
        /// and would throw.
        /// </summary>
        public bool ValidateCanExecuteShowCompilerWarnings(CompilerMessagesBase compilerMessages, out string errorMessage)
        {
            if (compilerMessages.Warnings().Messages.Count == 0)
            {
                errorMessage = "NoCompilerwarnings";
                return false;
            }
            // Unlike most validators here, success sets string.Empty rather than null, so callers
            // testing for null will see a non-null value.
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Same as the warnings check, but counts Errors().Messages.
        /// </summary>
        public bool ValidateCanExecuteShowCompilerErrors(CompilerMessagesBase compilerMessages, out string errorMessage)
        {
            if (compilerMessages.Errors().Messages.Count == 0)
            {
                errorMessage = "NoCompilererrors";
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Only requires a loaded proposal; no rights are checked.
        /// </summary>
        public bool ValidateCanExecuteOpenObjectHierarchy(Proposal proposal, out string errorMessage)
        {
            if (proposal == null)
            {
                errorMessage = "ProposalNotLoaded";
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Only a selected script is required; the font size commands have no rights or mode
        /// checks.
        /// </summary>
        public bool ValidateCanExecuteIncreaseFontSize(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            return true;
        }

        public bool ValidateCanExecuteDecreaseFontSize(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// After the selection check, only ProgramEvent scripts are accepted. Success sets
        /// errorMessage to string.Empty.
        /// </summary>
        public bool ValidateCanExecuteInterceptProgramEvent(CustomScriptDto customScript, out string errorMessage)
        {
            if (!IsScriptSelected(customScript, out errorMessage))
            {
                return false;
            }
            if (customScript.Type != CustomScriptType.ProgramEvent)
            {
                errorMessage = "JustProgramEventScriptsCanBeIntercepted";
                return false;
            }
            errorMessage = string.Empty;
            return true;
        }
    }
}
