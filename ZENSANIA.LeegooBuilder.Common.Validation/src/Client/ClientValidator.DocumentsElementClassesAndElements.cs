using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.Security.Claims;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;


namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    ///     Represents the LeegooBuilder client Validator.
    /// </summary>
    public partial class ClientValidator : IClientValidator
    {
        #region ProposalDocuments

        /// <summary>
        /// Determines whether this instance [can edit proposal document] the specified proposal.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be edited; <c>null</c> if it can be edited.
        /// </returns>
        public string CanEditProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document)
        {
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }

            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }

            // The Manage permission is evaluated against this proposal's role assignment, using
            // its InternalProposalID.
            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Manage))
            {
                return ResourceStringIdentifiers.NoRightToModifyProposalDocument;
            }

            // No Edit allowed: Proposal has a fixed status
            if (proposal.ProposalStatusFixed)
            {
                // A fixed proposal status is reported with the view-only identifier.
                return ResourceStringIdentifiers.ProposalIsViewOnly;
            }

            // No Edit allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeEdited;
            }


            return null;
        }

        /// <summary>
        ///     Determines whether an user is allowed to carry out the save action.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be saved; <c>null</c> if it can be saved.
        /// </returns>
        public string CanSaveProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document)
        {
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }

            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }

            // Saving checks only the global Save claim, not a per-proposal role permission. It
            // also does not test the proposal's status or the document's category.
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.ProposalDocument.Save))
            {
                return ResourceStringIdentifiers.NoRightToSaveProposalDocument;
            }

            return null;
        }

        #endregion
        #region ProjectDocuments

        /// <summary>
        /// Determines whether this instance [can edit project document] the specified document.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be edited; <c>null</c> if it can be edited.
        /// </returns>
        public string CanEditProjectDocument(DataTransferObjects.Entity.Project project, DataTransferObjects.Entity.ProjectDocument document)
        {
            string message;
            // IsProjectSelectedEf supplies the refusal identifier through message. That identifier
            // is returned unchanged.
            if (!IsProjectSelectedEf(project?.InternalProjectID, out message))
            {
                return message;
            }
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            // Editing a project document uses the global Manage claim rather than the per-project
            // role permission used by delete, import, export and send.
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.ProjectDocument.Manage))
            {
                return ResourceStringIdentifiers.NoRightToModifyProjectDocument;
            }

            // No Edit allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeEdited;
            }
            return null;
        }
        #endregion

        #region PrintDocument

        /// <summary>
        /// Determines whether this instance [can print proposal document] the specified document.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be printed; <c>null</c> if it can be printed.
        /// </returns>
        public string CanPrintProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document)
        {
            // The document is checked before the permission, so a missing document is reported
            // even when the user lacks the Manage right.
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Manage))
            {
                return ResourceStringIdentifiers.NoRightToPrintDocument;
            }
            // Only generated documents can be printed. Folders and any other category get
            // NoGeneratedDocumentSelected.
            if (document.Category != DocumentCategory.Document)
            {
                return ResourceStringIdentifiers.NoGeneratedDocumentSelected;
            }
            return null;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Determines whether an user is allowed to carry out the item delete action.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be deleted; <c>null</c> if it can be deleted.
        /// </returns>
        public string CanDeleteProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document)
        {
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }

            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }

            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Manage))
            {
                return ResourceStringIdentifiers.NoRightToDeleteProposalDocument;
            }

            // No delete allowed: Proposal is viewonly
            if (proposal.ProposalViewOnly)
            {
                return ResourceStringIdentifiers.ProposalIsViewOnly;
            }

            // Can not change readonly proposal when after release
            if (proposal.StatusFixedReadOnly)
            {
                return ResourceStringIdentifiers.ProposalIsReleased;
            }

            // No Delete allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeDeleted;
            }

            return null;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the item delete action.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be deleted; <c>null</c> if it can be deleted.
        /// </returns>
        public string CanDeleteProjectDocument(DataTransferObjects.Entity.Project project, DataTransferObjects.Entity.ProjectDocument document)
        {
            string message;
            if (!IsProjectSelectedEf(project?.InternalProjectID, out message))
            {
                return message;
            }
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            if (MissesProjectRolePermission(project?.InternalProjectID, () => SecurityAction.ProjectDocument.Manage))
            {
                return ResourceStringIdentifiers.NoRightToDeleteProjectDocument;
            }

            // The lock check comes after the permission check. A user without rights on a locked
            // project is told about the missing right.
            if (IsProjectLockedEf(project, out message))
            {
                return message;
            }

            // No Delete allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeDeleted;
            }

            return null;
        }

        #endregion

        #region Import

        /// <summary>
        /// Determines whether an user is allowed to carry out the item proposal document import action.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <returns>
        ///   The identifier of the reason why no document can be imported; <c>null</c> if the import is allowed.
        /// </returns>
        public string CanImportProposalDocument(Proposal proposal)
        {
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }

            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ImportExport))
            {
                return ResourceStringIdentifiers.NoRightToImportDocument;
            }

            return null;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the item project document import action.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>
        ///   The identifier of the reason why no document can be imported; <c>null</c> if the import is allowed.
        /// </returns>
        public string CanImportProjectDocument(DataTransferObjects.Entity.Project project)
        {
            string message;
            if (!IsProjectSelectedEf(project?.InternalProjectID, out message))
            {
                return message;
            }

            // Here the lock is checked before the permission, so on a locked project the lock
            // message wins even without the ImportExport right.
            if (IsProjectLockedEf(project, out message))
            {
                return message;
            }

            if (MissesProjectRolePermission(project?.InternalProjectID, () => SecurityAction.ProjectDocument.ImportExport))
            {
                return ResourceStringIdentifiers.NoRightToImportDocument;
            }

            return null;
        }

        #endregion

        #region Export

        /// <summary>
        /// Determines whether an user is allowed to carry out the item proposal document export action.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <param name="saveFormat">The save format.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be exported; <c>null</c> if it can be exported.
        /// </returns>
        public string CanExportProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document, SaveFormat? saveFormat = null)
        {
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            // No export allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeExported;
            }

            // An explicit saveFormat takes precedence over the document's own FileType. The
            // format-specific right is checked first, then the general ImportExport right, and
            // both are required. Example: exporting as PDF with ExportToPDF but without
            // ImportExport returns NoRightToExportDocument.
            if (saveFormat != null)
            {
                if (saveFormat == SaveFormat.PDF)
                {
                    if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ExportToPDF))
                    {
                        return ResourceStringIdentifiers.NoRightToExportPDF;
                    }
                }
                if (saveFormat == SaveFormat.Doc)
                {
                    if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ExportToWord))
                    {
                        return ResourceStringIdentifiers.NoRightToExportWord;
                    }
                }
                if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ImportExport))
                {
                    return ResourceStringIdentifiers.NoRightToExportDocument;
                }

                return null;
            }
            // With no saveFormat the document's FileType decides which format-specific right
            // applies. Other file types need only ImportExport.
            if (document.FileType == DocumentFileType.Pdf)
            {
                if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ExportToPDF))
                {
                    return ResourceStringIdentifiers.NoRightToExportPDF;
                }
            }
            if (document.FileType == DocumentFileType.Word)
            {
                if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ExportToWord))
                {
                    return ResourceStringIdentifiers.NoRightToExportWord;
                }
            }

            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.ImportExport))
            {
                return ResourceStringIdentifiers.NoRightToExportDocument;
            }

            return null;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the item project document export action.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be exported; <c>null</c> if it can be exported.
        /// </returns>
        public string CanExportProjectDocument(DataTransferObjects.Entity.Project project, DataTransferObjects.Entity.ProjectDocument document)
        {
            string message;
            if (!IsProjectSelectedEf(project?.InternalProjectID, out message))
            {
                return message;
            }
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            if (MissesProjectRolePermission(project?.InternalProjectID, () => SecurityAction.ProjectDocument.ImportExport))
            {
                return ResourceStringIdentifiers.NoRightToExportDocument;
            }

            // As with delete, the permission is checked before the lock, and the folder rule comes
            // last.
            if (IsProjectLockedEf(project, out message))
            {
                return message;
            }

            // No export allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.NoFoldersCanBeExported;
            }
            return null;
        }

        #endregion

        #region Send

        /// <summary>
        /// Determines whether an user is allowed to carry out the item proposal document send action.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be sent; <c>null</c> if it can be sent.
        /// </returns>
        public string CanSendProposalDocument(Proposal proposal, DataTransferObjects.Entity.ProposalDocument document)
        {
            // The document is checked before the proposal here. When both are null the result is
            // NoDocumentSelected, not NoProposalSelected.
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            if (proposal == null)
            {
                return ResourceStringIdentifiers.NoProposalSelected;
            }
            if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Send))
            {
                return ResourceStringIdentifiers.NoRightToSendDocument;
            }
            // No sending allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.FoldersCannotBeSent;
            }
            return null;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the item project document send action.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        ///   The identifier of the reason why the document cannot be sent; <c>null</c> if it can be sent.
        /// </returns>
        public string CanSendProjectDocument(DataTransferObjects.Entity.Project project, DataTransferObjects.Entity.ProjectDocument document)
        {
            string res;
            if (!IsProjectSelectedEf(project?.InternalProjectID, out res))
            {
                return res;
            }
            if (document == null)
            {
                return ResourceStringIdentifiers.NoDocumentSelected;
            }
            // Sending a project document does not consider whether the project is locked. Only the
            // selection, the Send permission and the folder rule apply.
            if (MissesProjectRolePermission(project?.InternalProjectID, () => SecurityAction.ProjectDocument.Send))
            {
                return ResourceStringIdentifiers.NoRightToSendDocument;
            }
            
            // No sending allowed for folders
            if (document.Category == DocumentCategory.Folder)
            {
                return ResourceStringIdentifiers.FoldersCannotBeSent;
            }
            return null;
        }

        #endregion

        #region ElementClass

        /// <summary>
        /// Check if the user have permission to manage the ElementClass
        /// </summary>
        /// <returns><c>true</c> if the user may modify element classes; otherwise, <c>false</c>.</returns>
        public bool HasModifyElementClassesAccessRights()
        {
            return IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Classes.Modify);
        }
        /// <summary>
        /// A null item passes, with an empty CoreTermIdParameterInfo in errorMessage. No access
        /// right is checked for deleting attribute definitions.
        /// </summary>
        public bool ValidateCanExecuteDeleteAttributeDefinitionItem(AttributeDefinitionItem item, out CoreTermIdParameterInfo errorMessage)
        {
            var result = true;
            errorMessage = new CoreTermIdParameterInfo();

            if (item != null)
            {
                result = IsExists(item.LocalAttributeExists, item.AttributeDefinitionValueExists, errorMessage);
            }

            return result;
        }
        /// <summary>
        /// Collects every reason instead of stopping at the first one. With both flags true the
        /// result is false and errorMessage holds two entries, in this order.
        /// </summary>
        public bool IsExists(bool localAttributeExists, bool attributeDefinitionValueExists, CoreTermIdParameterInfo errorMessage)
        {
            var result = true;
            if (localAttributeExists)
            {
                errorMessage.Add("LocalAttributeExists");
                result = false;
            }
            if (attributeDefinitionValueExists)
            {
                errorMessage.Add("AttributeDefinitionValueExists");
                result = false;
            }
            return result;
        }
        public bool ValidateCanExecuteDeleteElementClassItem(ElementClassItem item, out CoreTermIdParameterInfo errorMessage)
        {
            var result = true;
            errorMessage = new CoreTermIdParameterInfo();

            // A rights failure returns at once without inspecting the item, so errorMessage then
            // holds only NotAllowDeleteElementClassItem.
            if (!HasModifyElementClassesAccessRights())
            {
                errorMessage.Add("NotAllowDeleteElementClassItem");
                return false;
            }
            if (item != null)
            {
                // A class with no parent classification is the root, and the root is never
                // deletable. A null item passes once the rights check has succeeded.
                if (item.ParentInternalClassificationID == null)
                {
                    errorMessage.Add("RootCanNotBeDelete");
                    result = false;
                }
            }

            return result;
        }
        public bool ValidateCanExecuteCopyAttributeDefinition(AttributeDefinitionItem item, out string errorMessage)
        {
            var result = true;
            errorMessage = null;
            return result;
        }
        #endregion

        #region Element

        /// <summary>
        /// Check if the user have permission to delete the parts
        /// </summary>
        /// <returns><c>true</c> if the user may delete elements; otherwise, <c>false</c>.</returns>
        public bool HasDeleteElementAccessRights()
        {
            // Deleting also needs HasAnyUserRightToLoadElements, so the Delete claim alone is not
            // enough.
            return IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Element.Delete)
                && HasAnyUserRightToLoadElements;
        }

        /// <summary>
        /// Check if the user have permission to manage the parts
        /// </summary>
        /// <returns><c>true</c> if the user may modify elements; otherwise, <c>false</c>.</returns>
        public bool HasModifyElementAccessRights()
        {
            // Modify rights likewise need HasAnyUserRightToLoadElements, so every check built on
            // this one inherits that condition.
            return IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Element.Modify)
                && HasAnyUserRightToLoadElements;
        }
        /// <summary>
        /// Determines whether an user is allowed to carry out the element item delete action.
        /// </summary>
        /// <param name="element">The element.</param>        
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute delete element] the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteDeleteElement(Element element, out string errorMessage)
        {
            // The rights check comes first. A user without delete rights gets
            // NotAllowedToDeleteElement even when no element is selected.
            if (!HasDeleteElementAccessRights())
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToDeleteElement;
                return false;
            }
            // The && chain stops at the first failing check, and that check's identifier is left
            // in errorMessage. The order is required: IsElementNotFixed would throw on a null
            // element if it ran before IsElementSelected.
            return IsElementSelected(element, out errorMessage)
            && IsElementNotFixed(element, out errorMessage)
            && IsElementNotLockedByDifferentUser(element, out errorMessage);
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the element item create action.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute create element] the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteCreateElement(Element element, out string errorMessage)
        {
            // Creating needs the Create claim plus the full modify rights, including the load
            // right. Lacking either gives the same create message.
            if (!IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Element.Create) || !HasModifyElementAccessRights())
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToCreateElement;
                return false;
            }

            // On success errorMessage is an empty string, not null, unlike the string-returning
            // Can... methods, which return null when the action is allowed.
            errorMessage = string.Empty;
            return true;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the element item modify action.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can execute modify element] the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteModifyElement(Element element, out string errorMessage)
        {
            if (!HasModifyElementAccessRights())
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToModifyElement;
                return false;
            }

            // Same chain and order as for delete. Selection must be checked before the fixed state
            // so that a null element is never dereferenced.
            return IsElementSelected(element, out errorMessage)
            && IsElementNotFixed(element, out errorMessage)
            && IsElementNotLockedByDifferentUser(element, out errorMessage);
        }

        public bool ValidateCanEditElementCalculationData(Element element, out string errorMessage)
        {
            // Any failure from the modify validation, whether nothing is selected, the element is
            // fixed or another user holds the lock, is replaced by
            // NotAllowedToEditCalculationData. The specific reason is not passed on.
            if (!ValidateCanExecuteModifyElement(element, out errorMessage) ||
                 !IdentityService.ClaimsPrincipal.CheckAccess(() => SecurityAction.Element.EditCalculationData))
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToEditCalculationData;
                return false;
            }
            errorMessage = string.Empty;
            // The out call overwrites the empty string assigned on the line above. A lock held by
            // another user yields ElementIsLockedByAnotherUser here.
            return IsElementNotLockedByDifferentUser(element, out errorMessage);
        }

        /// <summary>
        /// Determines whether this instance [can edit element text] the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="text">The text.</param>
        /// <returns>
        ///   The identifier of the reason why the text cannot be edited; <c>null</c> if it can be edited.
        /// </returns>
        public string CanEditElementText(Element element, DataTransferObjects.Entity.ElementText text)
        {
            // The text-element permission is tested before the modify rights. A user lacking both
            // is told about the text permission.
            if (MissesPermission(() => SecurityAction.Element.EditTextElements))
            {
                return ResourceStringIdentifiers.NotAllowedToEditTextElements;
            }
            string res;
            if (!ValidateCanExecuteModifyElement(element, out res))
            {
                return res;
            }

            if (!IsElementNotLockedByDifferentUser(element, out res))
            {
                return res;
            }
            // A null text is allowed and the method returns null. Only a text whose status is
            // Fixed is refused.
            if (text != null)
            {
                if (text.Status == DataTransferObjects.Enums.ElementTextStatus.Checked)
                {
                    return ResourceStringIdentifiers.TextIsChecked;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the element item lock action.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="user">The user.</param>
        /// <param name="associateIds">The associate ids.</param>
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute lock element the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteLockElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            // Locking needs modify rights, not a separate lock claim. The user and associateIds
            // parameters are not read in this check.
            if (!HasModifyElementAccessRights())
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToLockElement;
                return false;
            }
            return IsElementSelected(element, out errorMessage)
            && IsElementNotLockedByDifferentUser(element, out errorMessage);
        }

        /// <summary>
        /// Determines whether an user is allowed to carry out the element item remove lock action.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="user">The user.</param>
        /// <param name="associateIds">The associate ids.</param>
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute [remove lock on element] the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteRemoveLockOnElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!HasModifyElementAccessRights())
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToRemoveLockOnElement;
                return false;
            }
            // Removing a lock requires that the element is currently locked and not locked by
            // someone else. In practice only the lock holder can remove it.
            return IsElementSelected(element, out errorMessage)
            && IsElementLocked(element, out errorMessage)
            && IsElementNotLockedByDifferentUser(element, out errorMessage);
        }

        /// <summary>
        /// Dereferences element without a null check. Callers put IsElementSelected before it in a
        /// short-circuit &amp;&amp; chain, so it only runs on a non-null element.
        /// </summary>
        protected static bool IsElementLocked(Element element, out string errorMessage)
        {
            // Success here means the element is locked, judged by IsLockedByUser. Who holds the
            // lock is checked separately by IsElementNotLockedByDifferentUser.
            if (element.IsLockedByUser)
            {
                errorMessage = null;
                return true;
            }
            errorMessage = ResourceStringIdentifiers.ElementIsNotLocked;
            return false;
        }

        public bool IsElementNotLockedByDifferentUser(Element element, out string errorMessage)
        {
            // An element that is null or has no LockedByUserID counts as not locked by someone
            // else. Otherwise the current user's UserID claim must equal
            // LockedByUserID.ToString(), so the claim value has to be written in that same string
            // format, or the owner of the lock is refused too.
            if (element == null || element.LockedByUserID == null || IdentityService.ClaimsPrincipal.HasClaim(LeegooBuilderClaimTypes.Userid, element.LockedByUserID.ToString()))
            {
                errorMessage = null;
                return true;
            }
            errorMessage = ResourceStringIdentifiers.ElementIsLockedByAnotherUser;
            return false;
        }

        private bool IsElementSelected(Element element, out string errorMessage)
        {
            if (element != null)
            {
                errorMessage = null;
                return true;
            }
            errorMessage = ResourceStringIdentifiers.NoElementSelected;
            return false;
        }

        /// <summary>
        /// Dereferences element without a null check, so it must stay after IsElementSelected in
        /// every chain that uses it.
        /// </summary>
        private bool IsElementNotFixed(Element element, out string errorMessage)
        {
            if (!element.IsElementFixed)
            {
                errorMessage = null;
                return true;
            }
            errorMessage = ResourceStringIdentifiers.ElementIsFixed;
            return false;
        }

        private bool IsElementPriced(Element element, out string errorMessage)
        {
            if (element.IsPriced)
            {
                errorMessage = null;
                return true;
            }
            errorMessage = ResourceStringIdentifiers.ElementIsNotPriced;
            return false;
        }

        /// <summary>
        /// Determines whether [can execute copy element] [the specified element].
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="errorMessage">Error message in case the action is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance can execute copy element the specified element; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateCanExecuteCopyElement(Element element, out string errorMessage)
        {
            // Selection is checked before rights here, the reverse of delete and modify. A null
            // element reports NoElementSelected even for a user without rights.
            if (!IsElementSelected(element, out errorMessage))
            {
                return false;
            }
            // Copy reuses the create rights. Any create refusal is reported with the copy
            // identifier instead.
            if (!ValidateCanExecuteCreateElement(element, out errorMessage))
            {
                errorMessage = ResourceStringIdentifiers.NotAllowedToCopyElement;
                return false;
            }

            errorMessage = string.Empty;
            return true;
        }
        #endregion
    }
}
