/*
 * Decides whether the current user may run commands on the custom-tool ribbon tree and in the
 * document manager for proposals and projects. Each public method runs a fixed sequence of checks
 * and stops at the first one that fails. The checks are a permission test of
 * IdentityService.ClaimsPrincipal through LeegooBuilderPrincipalPermission.CheckAccess, a
 * null-selection test, and a test on the item's type or state. Because of this, the order of the
 * checks decides which error string the caller gets. The ribbon methods share IsNodeSelected and
 * CheckModifyCustomToolsUserRight, and the folder methods share CheckModifyDocumentItemUserRight.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.Validation;
using ZENSANIA.LeegooBuilder.Common.Validation.Server;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Collections.Generic;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using ProjectDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProjectDocument;
using ProposalDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProposalDocument;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    public partial class ClientValidator : IClientValidator
    {
        #region ValidateCanExecuteInsertRibbonCategoryCommand
        /// <summary>
        /// Allows inserting a ribbon category only under a View node. A missing right is reported
        /// before a missing selection, so a user without the right always sees
        /// NotAllowedToModifyCustomTools, even with nothing focused.
        /// </summary>
        public bool ValidateCanExecuteInsertRibbonCategoryCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            // This null check must come before the ToolType test below, because that test
            // dereferences focusedCustomToolItem.Value.
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // Any parent other than a View is rejected. For example, a RibbonPageGroup parent
            // gives CustomToolsMenuInsertRibbonCategoryCommandParentMustBeAView.
            if (focusedCustomToolItem.Value.ToolType != ToolType.View)
            {
                errorMessage = "CustomToolsMenuInsertRibbonCategoryCommandParentMustBeAView";
                return false;
            }

            // On success the ribbon validators clear errorMessage to null, while the document
            // validators further down use an empty string.
            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteInsertRibbonCategoryCommand

        #region ValidateCanExecuteInsertRibbonPageGroupCommand
        /// <summary>
        /// Allows a page group under either kind of category, a custom one or a static
        /// RibbonCategory. Both category kinds are accepted here, although only custom ones can be
        /// deleted.
        /// </summary>
        public bool ValidateCanExecuteInsertRibbonPageGroupCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // A View, command group or command as parent fails here with the category-specific
            // message.
            if (focusedCustomToolItem.Value.ToolType != ToolType.RibbonCustomCategory && focusedCustomToolItem.Value.ToolType != ToolType.RibbonCategory)
            {
                errorMessage = "CustomToolsMenuInsertRibbonPageGroupCommandParentMustBeACategory";
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteInsertRibbonPageGroupCommand

        #region ValidateCanExecuteInsertRibbonCommandGroupCommand
        /// <summary>
        /// A command group may only sit directly under a page group, not under another command
        /// group or a category.
        /// </summary>
        public bool ValidateCanExecuteInsertRibbonCommandGroupCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // Only RibbonPageGroup passes. A focused RibbonCommandGroup gives
            // CustomToolsMenuInsertRibbonCommandGroupParentMustBeARibbonPageGroup.
            if (focusedCustomToolItem.Value.ToolType != ToolType.RibbonPageGroup)
            {
                errorMessage = "CustomToolsMenuInsertRibbonCommandGroupParentMustBeARibbonPageGroup";
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteInsertRibbonCommandGroupCommand

        #region ValidateCanExecuteInsertRibbonCommandCommand
        /// <summary>
        /// Commands may be placed either directly in a page group or inside a command group, so
        /// this check accepts two parent types.
        /// </summary>
        public bool ValidateCanExecuteInsertRibbonCommandCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // Both comparisons must be false for the node to be rejected. A RibbonCommandGroup
            // parent makes the first one true, so the node passes.
            if (focusedCustomToolItem.Value.ToolType != ToolType.RibbonPageGroup && focusedCustomToolItem.Value.ToolType != ToolType.RibbonCommandGroup)
            {
                errorMessage = "CustomToolsMenuInsertRibbonCommandParentMustBeARibbonPageGroupOrARibbonCommandGroup";
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteInsertRibbonCommandCommand

        #region ValidateCanExecuteDeleteRibbonObjectCommand
        /// <summary>
        /// Deletion is checked the other way round from insertion: every node type is allowed
        /// except the two listed below.
        /// </summary>
        public bool ValidateCanExecuteDeleteRibbonObjectCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // View nodes are the roots that categories hang from, and they cannot be deleted from
            // here.
            if (focusedCustomToolItem.Value.ToolType == ToolType.View)
            {
                errorMessage = "CustomToolsMenuDeleteRibbonNotValidOnViews";
                return false;
            }
            // Static RibbonCategory nodes are protected, while RibbonCustomCategory nodes fall
            // through and can be deleted.
            if (focusedCustomToolItem.Value.ToolType == ToolType.RibbonCategory)
            {
                errorMessage = "CustomToolsMenuDeleteRibbonNotValidOnStaticCategories";
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteDeleteRibbonObjectCommand

        #region ValidateCanExecuteAssignImageCommand
        /// <summary>
        /// Image assignment is limited to the two command-level node types. Views, categories and
        /// page groups are all rejected.
        /// </summary>
        public bool ValidateCanExecuteAssignImageCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem,out string errorMessage)
        {
            // Can'T Modify?
            if (!CheckModifyCustomToolsUserRight(out errorMessage)) return false;
            if (!IsNodeSelected(focusedCustomToolItem, out errorMessage)) return false;

            // The node is rejected unless it is a RibbonCommand or a RibbonCommandGroup. For
            // example, a RibbonPageGroup gives
            // CustomToolsMenuAssignImageIsOnlyValidOnRibbonCommands.
            if (focusedCustomToolItem.Value.ToolType != ToolType.RibbonCommand && focusedCustomToolItem.Value.ToolType != ToolType.RibbonCommandGroup)
            {
                errorMessage = "CustomToolsMenuAssignImageIsOnlyValidOnRibbonCommands";
                return false;
            }

            errorMessage = null;
            return true;
        }
        #endregion ValidateCanExecuteAssignImageCommand

        #region Helpers
        /// <summary>
        /// Shared guard for the ribbon validators. It only tests the tree item itself for null and
        /// does not look at its Value.
        /// </summary>
        private bool IsNodeSelected(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage)
        {
            // No Custom Tool selected
            if (focusedCustomToolItem == null)
            {
                errorMessage = "NoCustomToolMenuItemSelected";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Shared right check for every ribbon edit. It tests the Scripting.ModifyCustomTools
        /// action against the current principal.
        /// </summary>
        private bool CheckModifyCustomToolsUserRight(out string errorMessage)
        {
            if(!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.Scripting.ModifyCustomTools))
            {
                errorMessage = "NotAllowedToModifyCustomTools";
                return false;
            }
            errorMessage = null;
            return true;
        }
        #endregion

        #region Document Manager

        /// <summary>
        /// The four Can* methods use a different contract from the rest of the file. They return
        /// null when access is granted and an error string when it is denied.
        /// </summary>
        public string CanSeeAllDocumentationFiles()
        {
            // Checks DocumentationFiles.SeeAll. Nothing else is inspected, so the result depends
            // only on the principal's rights.
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.DocumentationFiles.SeeAll))
            {
                return "NotAllowedToSeeAllDocumentationFiles";
            }
            return null;
        }
        /// <summary>
        /// Same pattern as CanSeeAllDocumentationFiles, but for the ManageAll action.
        /// </summary>
        public string CanManageAllDocumentationFiles()
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.DocumentationFiles.ManageAll))
            {
                return "NotAllowedToManageAllDocumentationFiles";
            }
            return null;
        }
        /// <summary>
        /// Same pattern, but for the SeeScriptDocumentation action.
        /// </summary>
        public string CanSeeScriptDocumentation()
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.DocumentationFiles.SeeScriptDocumentation))
            {
                return "NotAllowedToSeeScriptDocumentation";
            }
            return null;
        }
        /// <summary>
        /// Same pattern, but for the ManageScriptDocumentation action.
        /// </summary>
        public string CanManageScriptDocumentation()
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.DocumentationFiles.ManageScriptDocumentation))
            {
                return "NotAllowedToManageScriptDocumentation";
            }
            return null;
        }
        #endregion

        #region Document Manager Proposal

        /// <summary>
        /// Deleting a proposal document requires, in this order: a selected document, the
        /// ProposalDocument.Manage right, a selected proposal, a proposal that is neither view-only
        /// nor fixed read-only, an unreleased document, and a document that is not a folder.
        /// </summary>
        public bool ValidateCanExecuteDeleteProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            // The document is checked before the right, so with nothing selected the user sees
            // NoDocumentSelected whatever rights they hold.
            if (proposalAndProjectDocumentInfo == null) { errorMessage = "NoDocumentSelected"; return false; }

            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.ProposalDocument.Manage)) { errorMessage = "NoRightToDeleteProposalDocument"; return false; }
            // IsProposalSelected fills errorMessage when it fails, so its message is passed on
            // unchanged. The proposal is dereferenced only after this check.
            if (!IsProposalSelected(proposal,out errorMessage)) return false;
            if (proposal.ProposalViewOnly) { errorMessage = "ProposalIsViewOnly"; return false; }
            if (proposal.StatusFixedReadOnly) { errorMessage = "ProposalIsReleased"; return false; }
            // IsReleased is a nullable flag, and GetValueOrDefault treats an unset value as not
            // released, so such documents can be deleted.
            if (proposalAndProjectDocumentInfo.IsReleased.GetValueOrDefault()) { errorMessage = "DocumentIsReleased"; return false; }
            // TemplateType "F" marks a folder entry. Folders have their own delete command,
            // ValidateCanExecuteDeleteFolder.
            if (proposalAndProjectDocumentInfo.TemplateType == "F") { errorMessage = "NoFoldersCanBeDeleted"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Modifying a proposal document needs a selected document and the ProposalDocument.Manage
        /// right. Once the proposal's status is fixed, only documents flagged IsSubSequent may
        /// still be edited.
        /// </summary>
        public bool ValidateCanExecuteModifyProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            bool canModifyDoc = false;

            if (proposalAndProjectDocumentInfo == null) { errorMessage = "NoDocumentSelected"; return false; }

            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.ProposalDocument.Manage)) { errorMessage = "NoRightToModifyProposalDocument"; return false; }
            errorMessage = ""; canModifyDoc = true;
            // A null proposal returns false with errorMessage already set to the empty string, so
            // the caller gets no message text in this case.
            if (proposal == null) return false;
            // Works out the status rule. For example, ProposalStatusFixed true and IsSubSequent
            // false gives false, so the result is ProposalIsViewOnly. With ProposalStatusFixed
            // false, any document passes.
            if (canModifyDoc) { canModifyDoc = canModifyDoc && (!proposal.ProposalStatusFixed || proposalAndProjectDocumentInfo.IsSubSequent); if (!canModifyDoc) { errorMessage = "ProposalIsViewOnly"; return false; } }
            // The folder test comes after the status test, so a folder in a fixed proposal reports
            // ProposalIsViewOnly rather than NoFoldersCanBeEdited.
            if (proposalAndProjectDocumentInfo.TemplateType == "F") { errorMessage = "NoFoldersCanBeEdited"; return false; }

            if (canModifyDoc) { errorMessage = ""; }

            return canModifyDoc;
        }

        /// <summary>
        /// Printing needs only a selected document and the ProposalDocument.Manage right. The
        /// proposal argument is not inspected.
        /// </summary>
        public bool ValidateCanExecutePrintProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            errorMessage = "";

            if (proposalAndProjectDocumentInfo == null) { errorMessage = "NoDocumentSelected"; return false; }

            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.ProposalDocument.Manage)) { errorMessage = "NoRightToPrintDocument"; return false; }

            return true;
        }

        /// <summary>
        /// Creating a top-level folder first needs a proposal that is not view-only. The right
        /// check then passes when documentItem is null, because CheckModifyDocumentItemUserRight
        /// returns true for null.
        /// </summary>
        public bool ValidateCanExecuteCreateFolder(Proposal proposal, TreeStructureItem<DocumentItem> documentItem, out string errorMessage)
        {
            if (proposal == null) { errorMessage = "NoProposalSelected"; return false; }
            if (proposal.ProposalViewOnly) { errorMessage = "ProposalIsViewOnly"; return false; }

            if (!CheckModifyDocumentItemUserRight(documentItem)) { errorMessage = "NoRightToCreateFolder"; return false; }

            errorMessage = ""; return true;
        }
        /// <summary>
        /// The right check comes first. A null item passes it, then fails the folder test, because
        /// ?. yields null, which differs from "F". The message is then
        /// SubFoldersCanOnlyBeCreatedUnderneathFolders.
        /// </summary>
        public bool ValidateCanExecuteCreateSubFolder(TreeStructureItem<DocumentItem> documentItem, out string errorMessage)
        {
            if (!CheckModifyDocumentItemUserRight(documentItem)) { errorMessage = "NoRightToCreateSubFolder"; return false; }
            if (documentItem?.Value.TemplateType != "F") { errorMessage = "SubFoldersCanOnlyBeCreatedUnderneathFolders"; return false; }

            errorMessage = ""; return true;
        }
        /// <summary>
        /// Renames are allowed only on folders, only with the right that matches the item's origin,
        /// and never on the folder whose Description equals standardFolder.
        /// </summary>
        public bool ValidateCanExecuteRenameFolder(TreeStructureItem<DocumentItem> documentItem, string standardFolder, out string errorMessage)
        {
            // The ?. makes a null item fail this test, which means the later dereference of
            // documentItem.Value is reached only for a non-null item.
            if (documentItem?.Value.TemplateType != "F") { errorMessage = "OnlyFoldersCanBeRenamed"; return false; }
            if (!CheckModifyDocumentItemUserRight(documentItem)) { errorMessage = "NoRightToRenameFolder"; return false; }
            // Standard folders are recognised by an exact, case-sensitive string match between
            // Description and standardFolder.
            if (documentItem.Value.Description == standardFolder) { errorMessage = "DefaultFoldersCanNotBeRenamed"; return false; }

            errorMessage = ""; return true;
        }
        /// <summary>
        /// Uses the same three checks in the same order as ValidateCanExecuteRenameFolder, with
        /// delete-specific messages.
        /// </summary>
        public bool ValidateCanExecuteDeleteFolder(TreeStructureItem<DocumentItem> documentItem, string standardFolder, out string errorMessage)
        {
            if (documentItem?.Value.TemplateType != "F") { errorMessage = "OnlyFoldersCanBeDeleted"; return false; }
            if (!CheckModifyDocumentItemUserRight(documentItem)) { errorMessage = "NoRightToDeleteFolder"; return false; }
            if (documentItem?.Value.Description == standardFolder) { errorMessage = "DefaultFoldersCanNotBeDeleted"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Chooses the right to test from the runtime type of Origin. A ProjectDocument passes with
        /// ProjectDocument.Manage, and otherwise the item passes only if it is a ProposalDocument
        /// and the user holds ProposalDocument.Manage.
        /// </summary>
        private bool CheckModifyDocumentItemUserRight(TreeStructureItem<DocumentItem> documentItem)
        {
            // A null item counts as allowed. Callers that need a selected item must therefore test
            // for it separately.
            if (documentItem != null)
            {
                if (documentItem.Value.Origin is ProjectDocument && LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProjectDocument.Manage)) return true;

                // Any other Origin type fails, whatever rights the user holds.
                return documentItem.Value.Origin is ProposalDocument && LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage);
            }
            return true;
        }

        /// <summary>
        /// The ExportToWord right is checked first. A null document is then rejected, and a folder
        /// entry is rejected after that.
        /// </summary>
        public bool ValidateCanExecuteExportToWordProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ExportToWord)) { errorMessage = "NoRightToExportDocumentToWord"; return false; }

            if (proposalAndProjectDocumentInfo == null) { errorMessage = "NoDocumentSelected"; return false; }
            // At this point the document is known to be non-null, so the ?. never short-circuits.
            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeExported"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Only the ExportToPDF right and the folder test apply. A null document passes, because ?.
        /// yields null, which is not "F".
        /// </summary>
        public bool ValidateCanExecuteExportToPDFProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ExportToPDF)) { errorMessage = "NoRightToExportDocumentToPDF"; return false; }

            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeExported"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Export shares the ImportExport right with import and merge. As with PDF export, a null
        /// document passes the folder test.
        /// </summary>
        public bool ValidateCanExecuteExportProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ImportExport)) { errorMessage = "NoRightToExportDocument"; return false; }

            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeExported"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Sending a proposal document depends only on the ProposalDocument.Send right. Neither the
        /// proposal nor the document is inspected.
        /// </summary>
        public bool ValidateCanExecuteSendProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Send)) { errorMessage = "NoRightToSendDocument"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Import needs the ImportExport right and a selected proposal. On success, errorMessage
        /// keeps whatever IsProposalSelected set.
        /// </summary>
        public bool ValidateCanExecuteImportProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ImportExport)) { errorMessage = "NoRightToImportDocument"; return false; }
            if (!IsProposalSelected(proposal,out errorMessage)) return false;

            return true;
        }
        #endregion

        #region Document Manager Project

        /// <summary>
        /// Deleting a project document requires a selected document whose Origin is exactly a
        /// ProjectDocument. It also requires the ProjectDocument.Manage right, a project that is
        /// not locked, and a document that is not a folder.
        /// </summary>
        public bool ValidateCanExecuteDeleteProjectDocument(Project project, DocumentItem documentItem, out string errorMessage)
        {
            if (documentItem == null) { errorMessage = "NoDocumentSelected"; return false; }
            // The GetType comparison accepts only an exact ProjectDocument. A proposal document
            // selected in the same tree is reported as NoDocumentSelected.
            if (documentItem.Origin.GetType() != typeof(ProjectDocument)) { errorMessage = "NoDocumentSelected"; return false; }

            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.ProjectDocument.Manage) && documentItem != null) { errorMessage = "NoRightToDeleteProjectDocument"; return false; }
            // A null project skips the lock test, so deletion can proceed without a project.
            if (project != null && project.IsLocked) { errorMessage = "ProjectIsLocked"; return false; }
            if (documentItem != null && documentItem.TemplateType == "F") { errorMessage = "NoFoldersCanBeDeleted"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Modifying a project document needs the ProjectDocument.Manage right, a non-null project
        /// and document, and a document that is not a folder.
        /// </summary>
        public bool ValidateCanExecuteModifyProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            bool canModifyDoc = false;
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal,() => SecurityAction.ProjectDocument.Manage)) { errorMessage = "NoRightToModifyProjectDocument"; return false; }
            errorMessage = ""; canModifyDoc = true;
            // If either argument is null, the method returns false with an empty errorMessage, so
            // no message is shown.
            if (project == null || proposalAndProjectDocumentInfo == null) return false;
            if (canModifyDoc) { canModifyDoc = canModifyDoc && (project != null && proposalAndProjectDocumentInfo != null); }
            // The folder test runs last. A folder entry therefore reports NoFoldersCanBeEdited
            // only after the right and null checks have passed.
            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeEdited"; return false; }

            if (canModifyDoc) { errorMessage = ""; }

            return canModifyDoc;
        }

        /// <summary>
        /// Project export needs the ProjectDocument.ImportExport right and a document that is not a
        /// folder. A null document passes.
        /// </summary>
        public bool ValidateCanExecuteExportProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProjectDocument.ImportExport)) { errorMessage = "NoRightToExportDocument"; return false; }

            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeExported"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// Sending takes a ProjectInfo instead of a Project but does not inspect it. Only the Send
        /// right and the folder test decide the result.
        /// </summary>
        public bool ValidateCanExecuteSendProjectDocument(ProjectInfo projectInfo, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProjectDocument.Send)) { errorMessage = "NoRightToSendDocument"; return false; }

            if (proposalAndProjectDocumentInfo?.TemplateType == "F") { errorMessage = "NoFoldersCanBeSended"; return false; }

            errorMessage = ""; return true;
        }

        /// <summary>
        /// The project's InternalProjectID is passed through ?., so a null project hands a null id
        /// to IsProjectSelectedEf, which decides the outcome and the message.
        /// </summary>
        public bool ValidateCanExecuteImportProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProjectDocument.ImportExport)) { errorMessage = "NoRightToImportDocument"; return false; }
            if (!IsProjectSelectedEf(project?.InternalProjectID,out errorMessage)) return false;

            errorMessage = ""; return true;
        }
        /// <summary>
        /// Saving depends only on the ProjectDocument.Save right. The project argument is not
        /// inspected.
        /// </summary>
        public bool ValidateCanExecuteSaveProjectDocument(Project projectInfo, out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProjectDocument.Save)) { errorMessage = "NoRightToSaveProjectDocument"; return false; }

            errorMessage = ""; return true;
        }
        #endregion

        #region Document Manager Merge

        /// <summary>
        /// Merging proposal documents is controlled by the ProposalDocument.ImportExport right and
        /// reuses the export error string NoRightToExportDocument.
        /// </summary>
        public bool ValidateCanExecuteMergeProposalDocuments(out string errorMessage)
        {
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ImportExport)) { errorMessage = "NoRightToExportDocument"; return false; }

            errorMessage = ""; return true;
        }

        #endregion
    }
}
