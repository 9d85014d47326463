/*
 * Client-side permission checks for proposal documents, document templates, repetition areas,
 * claims and companies. Almost every check asks LeegooBuilderPrincipalPermission.CheckAccess
 * whether the current identity's claims principal holds a SecurityAction resource, and some also
 * look at proposal state or whether an item is selected. There are two calling styles.
 * ValidateCanExecute... methods return a bool and put an error identifier in an out string. Can...
 * methods return the error identifier, or null when the action is allowed. Several checks reuse
 * others, such as the claim and company helpers, so a change to one check can affect several
 * actions.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using PrismCompatibility.ServiceLocator;
using System;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
	[Export(typeof(IClientValidator))]
	public partial class ClientValidator : IClientValidator
	{
		/// <summary>
		/// Because this is an expression-bodied property, each read resolves the service through
		/// ServiceLocator.Current again, so every check uses the principal current at call time. It
		/// is virtual, so a subclass can supply another identity service.
		/// </summary>
		public virtual IIdentityService IdentityService => ServiceLocator.Current.GetInstance<IProjectAndConfigurationClientBase>().IdentityService;

		public ClientValidator()
		{
		}

		#region Helpers

		/// <summary>
		/// Inverts CheckAccess so the Can... methods can test for a missing right and return an
		/// error identifier right away.
		/// </summary>
		private bool MissesPermission<T>(Expression<Func<T>> resource) where T : SecurityResource
		{
			return !LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, resource);
		}

		#endregion Helpers

		#region Validate ProposalDocuments

		/// <summary>
		/// Denies only when three things all hold: the Manage right is missing, a document is
		/// given, and that document is active. A null or inactive document therefore passes even
		/// without the right.
		/// </summary>
		public bool ValidateCanExecuteDeleteProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage)
				&& proposalDocument != null && proposalDocument.IsActive)
			{
				errorMessage = "NoRightToDeleteProposalDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// Checks run in this order: the Manage right, then null inputs, then proposal status.
		/// </summary>
		public bool ValidateCanExecuteModifyProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			bool canExecute = false;
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage))
			{
				errorMessage = "NoRightToModifyProposalDocument";
				return false;
			}
			errorMessage = "";
			canExecute = true;
			// If the proposal or document is null, the method ends with false and an empty
			// errorMessage, so the caller cannot tell from the message why it was refused.
			if (proposal != null && proposalDocument != null)
			{
				if (canExecute)
				{
					// A fixed proposal accepts only subsequent documents. For example,
					// ProposalStatusFixed true and IsSubSequent false gives false with
					// "ProposalIsViewOnly", while IsSubSequent true gives true.
					canExecute = canExecute && (!proposal.ProposalStatusFixed || proposalDocument.IsSubSequent);
					if (!canExecute)
					{
						errorMessage = "ProposalIsViewOnly";
						return false;
					}
				}
				errorMessage = "";
				return canExecute;
			}
			return false;
		}

		/// <summary>
		/// Checks only the ProposalDocument.Manage right and takes no proposal or document.
		/// </summary>
		public bool ValidateCanExecuteManageProposalDocument(out string errorMessage)
		{
			bool canExecute = false;
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage))
			{
				errorMessage = "NoRightToModifyProposalDocument";
				return false;
			}
			errorMessage = "";
			canExecute = true;
			return canExecute;
		}

		/// <summary>
		/// The proposal argument is not consulted; only the Manage right decides.
		/// </summary>
		public bool ValidateCanExecuteCreateProposalDocument(Proposal proposal, out string errorMessage)
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage))
			{
				errorMessage = "NoRightToCreateProposalDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteGenerateProposalDocument(Proposal proposal, out string errorMessage)
		{
			// Uses the proposal-scoped role check with the proposal's internal ID. When the
			// proposal is null, that ID is passed as null.
			if (!CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Generate))
			{
				errorMessage = "NoRightToGenerateProposalDocument";
				return false;
			}
			errorMessage = "";
			// Once the right is present, a fixed proposal gives false with an empty message. A
			// null proposal gives true here, unlike the overload below.
			return !(proposal != null && proposal.ProposalStatusFixed);
		}

		/// <summary>
		/// Unlike the other overload, this one tests view-only state and the isSubsequent flag
		/// instead of ProposalStatusFixed, and a null proposal returns false with an empty message.
		/// </summary>
		public bool ValidateCanExecuteGenerateProposalDocument(Proposal proposal, bool isSubsequent, out string errorMessage)
		{
			if (!CheckProposalRoleAccess(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.Generate))
			{
				errorMessage = "NoRightToGenerateProposalDocument";
				return false;
			}
			errorMessage = "";
			if (proposal != null)
			{
				// Technical release wins over view-only. A released, view-only proposal with
				// isSubsequent false still returns true.
				if (proposal.ProposalIsTechnicalReleased)
				{
					return true;
				}
				// Example: a view-only proposal that is not technically released gives
				// "ProposalIsViewOnly" when isSubsequent is false, and true when it is true.
				if (proposal.ProposalViewOnly && !isSubsequent)
				{
					errorMessage = "ProposalIsViewOnly";
					return false;
				}
				return true;
			}
			return false;
		}

		public bool ValidateCanExecuteSaveProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			// Only the Save right is checked; the proposal and document arguments are not read.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Save))
			{
				errorMessage = "NoRightToSaveProposalDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecutePrintProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			// Printing is governed by the general Manage right, not by a print-specific resource.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage))
			{
				errorMessage = "NoRightToPrintProposalDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteImportExportProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			// Shares the ImportExport resource with ValidateCanExecuteImportProposalDocument; only
			// the error identifier differs.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ImportExport))
			{
				errorMessage = "NoRightToExportDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteChangeModeOnOff(out string errorMessage)
		{
			// Toggling the mode depends on the Manage right alone.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.Manage))
			{
				errorMessage = "NoRightToChangeDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteExportToWordProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			// Word and PDF export each have their own resource, so a principal can be allowed one
			// and not the other.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ExportToWord))
			{
				errorMessage = "NoRightToExportDocumentToWord";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteExportToPDFProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ExportToPDF))
			{
				errorMessage = "NoRightToExportDocumentToPDF";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteImportProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
		{
			// Same resource as the combined import/export check, with an import-specific error
			// identifier.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.ImportExport))
			{
				errorMessage = "NoRightToImportDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		#endregion Validate ProposalDocuments

		#region Validate TextModuleImport/Export

		public bool ValidateCanExecuteImportExportRepetitionArea(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
		{
			// Repetition areas are guarded by the TextModulItem.Manage right, not a resource of
			// their own. The item argument is not read.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage))
			{
				errorMessage = "NoRightToImAndExportDocument";
				return false;
			}
			errorMessage = "";
			return true;
		}

		#endregion Validate TextModuleImport/Export

		#region Validate Templates
		public bool ValidateCanExecuteShowChapterTemplates(out string errorMessage)
		{
			// errorMessage starts as null, and success is defined as it still being null after the
			// check.
			errorMessage = null;
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.ProposalDocument.SeeChapters))
			{
				errorMessage = "NoRightToSeeChapterTemplates";
			}
			return (errorMessage == null);
		}
		public bool ValidateCanExecuteDocumentDebugging(out string errorMessage)
		{
			errorMessage = null;
			// Debugging templates reuses TextModulItem.Manage, so anyone who can manage templates
			// can debug them.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage))
			{
				errorMessage = "CannotDebugDocumentTemplates";
			}
			return (errorMessage == null);
		}
		/// <summary>
		/// Takes the DataTransferObjects entity ProposalDocument, not the ProposalDocument type
		/// used by the methods above. The checks run in a fixed order and the first failure is
		/// returned, so a missing proposal is reported before missing rights.
		/// </summary>
		public string CanEditDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document)
		{
			if (proposal == null)
			{
				return "NoProposalSelected";
			}

			if (document == null)
			{
				return "NoDocumentSelected";
			}

			if (proposal.ProposalViewOnly)
			{
				return "ProposalViewOnly";
			}

			if (MissesPermission(() => SecurityAction.ProposalDocument.Manage))
			{
				return "NoRightToChangeDocument";
			}

			return null;
		}
		/// <summary>
		/// Same resource as ValidateCanExecuteShowChapterTemplates, but in the Can... style,
		/// returning null on success.
		/// </summary>
		public string CanSeeChapterTemplates()
		{
			if (MissesPermission(() => SecurityAction.ProposalDocument.SeeChapters))
			{
				return "NoRightToSeeChapterTemplates";
			}
			return null;
		}
		/// <summary>
		/// The checks run in order: proposal present, not view-only, item not released,
		/// proposal-scoped right, long text not fixed. The first one that fails is returned.
		/// </summary>
		public string CanSpecializeLongtext(Proposal proposal, ConfigurationItem item)
		{
			if (proposal == null)
			{
				return "NoProposalSelected";
			}
			if (proposal.ProposalViewOnly)
			{
				return "ProposalViewOnly";
			}
			// With a null item this pattern does not match, so a missing item skips both item
			// checks and is not itself an error.
			if (item?.EditStateInherited is EditState.Released or EditState.ReleasedQuantityStructure)
			{
				return "ItemIsReleased";
			}
			if (MissesProposalRolePermission(proposal?.InternalProposalID, () => SecurityAction.ProposalDocument.SpecializeLongText))
			{
				return "NoRightToSpecializeLongtext";
			}
			// Matches only when Element is an Element whose Flag6_LongTextFixed is true. A null
			// item or element passes.
			if (item?.Element is Element { Flag6_LongTextFixed: true })
			{
				return "LongTextFixed";
			}
			return null;
		}

		/// <summary>
		/// Same proposal and right checks as CanSpecializeLongtext, with no item-level checks.
		/// </summary>
		public string CanSpecializeGeneratedDocument(Proposal proposal)
		{
			if (proposal == null)
			{
				return "NoProposalSelected";
			}
			if (proposal.ProposalViewOnly)
			{
				return "ProposalViewOnly";
			}
			if (MissesProposalRolePermission(proposal.InternalProposalID, () => SecurityAction.ProposalDocument.SpecializeLongText))
			{
				return "NoRightToSpecializeLongtext";
			}
			return null;
		}

		public bool ValidateCanExecuteModifyTemplateDocument(TextModulItemInfo textModulItem, out string errorMessage)
		{
			// Like the proposal document delete check, this denies only for an active, non-null
			// template when the Manage right is missing.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage) &&
				textModulItem != null && textModulItem.IsActive)
			{
				errorMessage = "NoRightToModifyDocumentTemplates";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteDeleteTemplateDocument(TextModulItemInfo textModulItem, out string errorMessage)
		{
			// Identical condition to the modify check; only the error identifier differs.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage) &&
				textModulItem != null && textModulItem.IsActive)
			{
				errorMessage = "NoRightToDeleteDocumentTemplates";
				return false;
			}
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// Needs only the TextModulItem.Manage right; there is no item to inspect.
		/// </summary>
		public bool ValidateCanExecuteCreateTextModulItem(out string errorMessage)
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage))
			{
				errorMessage = "NoRightToCreateDocumentTemplates";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteCreateRepetitionAreaItem(out string errorMessage)
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage))
			{
				errorMessage = "NoRightToCreateRepetitionArea";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteModifyRepetitionArea(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
		{
			// Denies only when an area is given and the right is missing. A null area always
			// passes.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage) &&
				textRepetitionAreaItem != null)
			{
				errorMessage = "NoRightToModifyRepetitionArea";
				return false;
			}
			errorMessage = "";
			return true;
		}

		public bool ValidateCanExecuteModifyDocumentSet(out string errorMessage)
		{
			// Document sets use the TemplateSetHeaderItem.Manage resource rather than
			// TextModulItem.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TemplateSetHeaderItem.Manage))
			{
				errorMessage = "NoRightToModifyDocumentSets";
				return false;
			}
			errorMessage = "";
			return true;
		}

		/// <summary>
		/// Returns null when allowed, following the Can... convention.
		/// </summary>
		public string CanManageTemplates()
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.Manage))
			{
				return "NoRightToManageTemplates";
			}
			return null;
		}

		/// <summary>
		/// AdvancedEditing is a separate resource from Manage, so a template manager may still lack
		/// advanced editing.
		/// </summary>
		public string CanAdvancedEditDocumentTemplates()
		{
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.TextModulItem.AdvancedEditing))
			{
				return "NoRightToAdvancedEditDocumentTemplates";
			}
			return null;
		}

		#endregion Validate Templates

		#region Validate Claims

		/// <summary>
		/// On success errorMessage stays null, not the empty string that the document checks use.
		/// </summary>
		public bool ValidateCanExecuteModifyClaims(out string errorMessage)
		{
			errorMessage = null;

			if (LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Claims.Manage))
				return true;

			errorMessage = "NotAllowedToManageClaims";
			return false;
		}

		/// <summary>
		/// Adding a custom claim needs nothing beyond the general claim-management right.
		/// </summary>
		public bool ValidateCanExecuteAddCustomClaim(out string errorMessage)
		{
			return ValidateCanExecuteModifyClaims(out errorMessage);
		}

		public bool ValidateCanExecuteRemoveCustomClaim(ClaimInfo claimInfo, out string errorMessage)
		{
			// The selection check must come first, because IsCustomClaim reads
			// claimInfo.CustomClaimId without a null test.
			if (!IsClaimSelected(claimInfo, out errorMessage))
				return false;

			if (!IsCustomClaim(claimInfo, out errorMessage))
				return false;

			if (!ValidateCanExecuteModifyClaims(out errorMessage))
				return false;

			return true;
		}

		public bool ValidateCanExecuteExportRights(bool isClaimEditorEnabled, out string errorMessage)
		{
			// The permission is tested before the editor flag, so a principal without rights sees
			// "NotAllowedToManageClaims" even when no group is selected.
			if (!ValidateCanExecuteModifyClaims(out errorMessage))
				return false;

			if (!isClaimEditorEnabled)
			{
				errorMessage = "NoClaimGroupSelected";
				return false;
			}

			return true;
		}

		public bool ValidateCanExecuteImportRights(bool isClaimEditorEnabled, out string errorMessage)
		{
			// Mirrors the export check: the right first, then the claim editor must be enabled.
			if (!ValidateCanExecuteModifyClaims(out errorMessage))
				return false;

			if (!isClaimEditorEnabled)
			{
				errorMessage = "NoClaimGroupSelected";
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns "NoCustomClaimSelected" for a null claim, and null otherwise.
		/// </summary>
		protected static bool IsClaimSelected(ClaimInfo claimInfo, out string errorMessage)
		{
			if (claimInfo != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoCustomClaimSelected";
			return false;
		}

		protected static bool IsCustomClaim(ClaimInfo claimInfo, out string errorMessage)
		{
			// A claim counts as custom only when CustomClaimId is neither null nor Guid.Empty.
			// Both of those cases give "NotACustomClaim".
			if (claimInfo.CustomClaimId != null && claimInfo.CustomClaimId != Guid.Empty)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NotACustomClaim";
			return false;
		}

		#endregion Validate Claims

		#region Validate Company

		/// <summary>
		/// Public so that other checks, and callers, can test the Company.Modify right directly.
		/// </summary>
		public bool HasModifyCompanyAccessRights()
		{
			return LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Company.Modify);
		}

		public bool ValidateCanExecuteDeleteCompany(CompanyItem Company, out string errorMessage)
		{
			// The Delete right is checked before selection. After that, IsCompanySelected sets the
			// message, which is null on success.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Company.Delete))
			{
				errorMessage = "NotAllowedToDeleteCompany";
				return false;
			}

			return IsCompanySelected(Company, out errorMessage);
		}

		public bool ValidateCanExecuteCreateCompany(CompanyItem Company, out string errorMessage)
		{
			// Creating needs both the Create and the Modify rights. Lacking either one gives the
			// same identifier. The Company argument is not read.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(this.IdentityService.ClaimsPrincipal, () => SecurityAction.Company.Create) || !HasModifyCompanyAccessRights())
			{
				errorMessage = "NotAllowedToCreateCompany";
				return false;
			}
			errorMessage = string.Empty;
			return true;
		}

		public bool ValidateCanExecuteModifyCompany(CompanyItem Company, out string errorMessage)
		{
			// Modify right first, then a company must be selected.
			if (!HasModifyCompanyAccessRights())
			{
				errorMessage = "NotAllowedToModifyCompany";
				return false;
			}
			return IsCompanySelected(Company, out errorMessage);
		}

		/// <summary>
		/// Shared by the delete and modify checks. It turns a null company into
		/// "NoCompanySelected".
		/// </summary>
		private bool IsCompanySelected(CompanyItem Company, out string errorMessage)
		{
			if (Company != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoCompanySelected";
			return false;
		}

		public bool ValidateCanExecuteCreateInterestedParty(CompanyItem Company, out string errorMessage)
		{
			// Requires both the create and the modify interested-party rights, and returns
			// string.Empty, not null, on success.
			if (!HasCreateInterestedPartyAccessRights() || !HasModifyInterestedPartyAccessRights())
			{
				errorMessage = "NotAllowedToCreateInterestedParty";
				return false;
			}
			errorMessage = string.Empty;
			return true;
		}

		public bool ValidateCanExecuteModifyInterestedParty(CompanyItem Company, out string errorMessage)
		{
			// The modify right first, then the same company-selected check used for companies.
			if (!HasModifyInterestedPartyAccessRights())
			{
				errorMessage = "NotAllowedToModifyInterestedParty";
				return false;
			}
			return IsCompanySelected(Company, out errorMessage);
		}

		#endregion Validate Company
	}
}
