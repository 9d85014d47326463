using ZENSANIA.DataTransfer.DTO.Common;
using Microsoft.IdentityModel.Tokens;
using ZENSANIA.BasicHelpers.Utilities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using System.Text.RegularExpressions;
using System.Collections.ObjectModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using TXTextControl.DocumentServer.OCXMerge;
using ProposalDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ProposalDocument;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Defines the contract for validating whether client-side operations may be executed.
/// </summary>
/// <remarks>
/// Implementations check whether an operation is allowed and return the reason for a denial
/// via an <c>out</c> parameter or as a returned status text.
/// </remarks>
public interface IClientValidator
{
    /// <summary>
    /// Gets the identity service instance passed to or owning this validator.
    /// </summary>
    IIdentityService IdentityService { get; }


    #region ProposalDocument interactions

    /// <summary>
    /// Checks whether a proposal document can be deleted by the current user.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to delete.</param>
    /// <param name="errorMessage">The reason if the deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be modified by the current user.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to modify.</param>
    /// <param name="errorMessage">The reason if the modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether a new proposal document can be created for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal for which the document should be created.</param>
    /// <param name="errorMessage">The reason if the creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateProposalDocument(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether proposal documents can be generated for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to generate documents for.</param>
    /// <param name="errorMessage">The reason if generation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteGenerateProposalDocument(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether proposal documents can be generated, considering whether this is a subsequent generation.
    /// </summary>
    /// <param name="proposal">The proposal to generate documents for.</param>
    /// <param name="isSubsequent">Whether this is a repeated generation (same version).</param>
    /// <param name="errorMessage">The reason if generation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteGenerateProposalDocument(Proposal proposal, bool isSubsequent, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be saved by the current user.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to save.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be printed.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to print.</param>
    /// <param name="errorMessage">The reason if printing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePrintProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether import/export is possible for the given proposal document.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to import/export.</param>
    /// <param name="errorMessage">The reason if the operation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportExportProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether the change-mode (toggle) can be executed.
    /// </summary>
    /// <param name="errorMessage">The reason if switching is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteChangeModeOnOff(out string errorMessage);


    /// <summary>
    /// Checks whether import/export is possible for the given repetition area item.
    /// </summary>
    /// <param name="textRepetitionAreaItem">The repetition area item to import/export.</param>
    /// <param name="errorMessage">The reason if the operation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportExportRepetitionArea(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be exported to Word.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to export.</param>
    /// <param name="errorMessage">The reason if the export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToWordProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be exported to PDF.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalDocument">The document to export.</param>
    /// <param name="errorMessage">The reason if the export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToPDFProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage);


    /// <summary>
    /// Checks whether the generated document can be specialized for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to check.</param>
    /// <returns>The specialization status code or message, typically empty if allowed.</returns>
    string CanSpecializeGeneratedDocument(Proposal proposal);


    /// <summary>
    /// Checks whether chapter templates can be shown in the UI.
    /// </summary>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowChapterTemplates(out string errorMessage);


    /// <summary>
    /// Checks whether document debugging can be executed.
    /// </summary>
    /// <param name="errorMessage">The reason if debugging is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDocumentDebugging(out string errorMessage);


    /// <summary>
    /// Checks whether a document can be edited (status).
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="document">The document to check.</param>
    /// <returns>Status code or message, empty if editing is allowed.</returns>
    string CanEditDocument(Proposal proposal, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether chapter templates can be shown (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanSeeChapterTemplates();


    /// <summary>
    /// Checks whether a long-text configuration item can be specialized for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to check.</param>
    /// <param name="item">The configuration item of type long text.</param>
    /// <returns>Status code or message, empty if specialization is allowed.</returns>
    string CanSpecializeLongtext(Proposal proposal, ConfigurationItem item);


    /// <summary>
    /// Checks whether a text template item can be modified by the current user.
    /// </summary>
    /// <param name="textModulItem">The text template to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyTemplateDocument(TextModulItemInfo textModulItem, out string errorMessage);


    /// <summary>
    /// Checks whether a text template item can be deleted by the current user.
    /// </summary>
    /// <param name="textModulItem">The text template to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteTemplateDocument(TextModulItemInfo textModulItem, out string errorMessage);


    /// <summary>
    /// Checks whether a repetition area item can be modified by the current user.
    /// </summary>
    /// <param name="textRepetitionAreaItem">The repetition area item to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyRepetitionArea(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage);


    /// <summary>
    /// Checks whether document sets can be modified by the current user.
    /// </summary>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyDocumentSet(out string errorMessage);


    /// <summary>
    /// Checks whether document/text template management is allowed.
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanManageTemplates();


    /// <summary>
    /// Checks whether advanced document template editing is allowed.
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanAdvancedEditDocumentTemplates();
    #endregion


    #region ProposalClaims interactions

    /// <summary>
    /// Checks whether proposal claims can be modified by the current user.
    /// </summary>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyClaims(out string errorMessage);


    /// <summary>
    /// Checks whether a custom claim can be added by the current user.
    /// </summary>
    /// <param name="errorMessage">The reason if adding is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteAddCustomClaim(out string errorMessage);


    /// <summary>
    /// Checks whether a custom claim can be removed by the current user.
    /// </summary>
    /// <param name="claimInfo">The claim to remove.</param>
    /// <param name="errorMessage">The reason if removal is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveCustomClaim(ClaimInfo claimInfo, out string errorMessage);


    /// <summary>
    /// Checks whether proposal claims can be exported by the current user.
    /// </summary>
    /// <param name="isClaimEditorEnabled">Whether the claim editor is properly enabled.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportRights(bool isClaimEditorEnabled, out string errorMessage);


    /// <summary>
    /// Checks whether proposal claims can be imported by the current user.
    /// </summary>
    /// <param name="isClaimEditorEnabled">Whether the claim editor is properly enabled.</param>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportRights(bool isClaimEditorEnabled, out string errorMessage);

    #endregion


    #region Company Interactions

    /// <summary>
    /// Checks whether a new company can be created by the current user.
    /// </summary>
    /// <param name="Company">The company to create.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateCompany(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether a company can be deleted by the current user.
    /// </summary>
    /// <param name="Company">The company to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteCompany(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether a company can be modified by the current user.
    /// </summary>
    /// <param name="Company">The company to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyCompany(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether the current user has modify rights for companies.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasModifyCompanyAccessRights();


    /// <summary>
    /// Checks whether an interested party (contact) can be created.
    /// </summary>
    /// <param name="Company">The company to receive the contact.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateInterestedParty(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether an interested party can be modified.
    /// </summary>
    /// <param name="Company">The company of the contact.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyInterestedParty(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether an interested party can be deleted.
    /// </summary>
    /// <param name="Company">The company of the contact.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteInterestedParty(CompanyItem Company, out string errorMessage);


    /// <summary>
    /// Checks whether the current user has create rights for interested parties.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasCreateInterestedPartyAccessRights();


    /// <summary>
    /// Checks whether the current user has modify rights for interested parties.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasModifyInterestedPartyAccessRights();


    #endregion


    #region ConcurrentEngineering Interactions

    /// <summary>
    /// Checks whether a Concurrent Engineering entry point can be checked out.
    /// </summary>
    /// <param name="concurrentEngineeringEntryPointInfo">The entry point to check out.</param>
    /// <param name="concurrentEngineeringEntryPointInfos">All visible entry points.</param>
    /// <param name="proposal">The relevant proposal.</param>
    /// <param name="runningInTravelMode">Whether the application is in travel mode.</param>
    /// <param name="errorMessage">The reason if checkout is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCheckoutConcurrentEngineeringEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, Proposal proposal, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Checks whether a Concurrent Engineering entry point can be checked in.
    /// </summary>
    /// <param name="concurrentEngineeringEntryPointInfo">The entry point to check in.</param>
    /// <param name="errorMessage">The reason if check-in is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCheckinConcurrentEngineeringEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, out string errorMessage);

    /// <summary>
    /// Checks whether a module can be called by Concurrent Engineering.
    /// </summary>
    /// <param name="concurrentEngineeringEntryPointInfos">All relevant entry points.</param>
    /// <param name="errorMessage">The reason if calling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCallModuleByConcurrentEngineering(List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, out string errorMessage);

    /// <summary>
    /// Checks whether a read-only view of a Concurrent Engineering entry point can be accessed.
    /// </summary>
    /// <param name="concurrentEngineeringEntryPointInfo">The entry point.</param>
    /// <param name="concurrentEngineeringEntryPointInfos">All visible entry points.</param>
    /// <param name="proposal">The relevant proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if access is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCheckoutConcurrentEngineeringViewOnlyEntryPoint(ConcurrentEngineeringEntryPointInfo concurrentEngineeringEntryPointInfo, List<ConcurrentEngineeringEntryPointInfo> concurrentEngineeringEntryPointInfos, Proposal proposal, bool runningInTravelMode, out string errorMessage);

    #endregion


    #region ConfigurationCalculationData Interactions

    /// <summary>
    /// Checks whether calculation can be executed for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to calculate.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDoCalculate(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether grid data updates can be paused or resumed.
    /// </summary>
    /// <param name="isCalculationDataEditorPaused">Current pause state.</param>
    /// <param name="errorMessage">The reason if the toggle is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteTogglePauseCalculationDataGridUpdates(bool isCalculationDataEditorPaused, out string errorMessage);


    /// <summary>
    /// Checks whether special requirements can be checked for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to check.</param>
    /// <param name="errorMessage">The reason if the check is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCheckSpecialRequirements(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether pricing can be executed for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to price.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if pricing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePricing(Proposal proposal, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Checks whether the navigator can be opened for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to navigate.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenNavigator(Proposal proposal, bool runningInTravelMode, out string errorMessage);

    #endregion


    #region ConfigurationTree

    /// <summary>
    /// Checks whether elements can be quick-loaded via drag and drop.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="elements">The dragged element collection.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if quick-loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ExecuteQuickloadElementsDragDrop(Proposal proposal, Elements elements, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether elements can be quick-loaded using the configurator.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadElementsWithConfigurator(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether elements can be quick-loaded using a price list.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadElementsWithPriceList(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether elements of the current product group can be quick-loaded.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="configurationItem">The product-group node.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadElementsOfCurrentProductgroup(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether elements of the current class can be quick-loaded.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="configurationItem">The class node.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadElementsOfCurrentClass(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether free elements can be quick-loaded.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadFreeElements(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether free items of the proposal can be found and displayed.
    /// </summary>
    /// <param name="proposal">The proposal to search.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if the search is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadFindFreeItems(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether elements can be quick-loaded from a project template.
    /// </summary>
    /// <param name="proposal">The proposal to load into.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteQuickloadProjectTemplate(Proposal proposal, bool runningInTravelMode, out string errorMessage);



    /// <summary>
    /// Checks whether the price list of a product group can be opened.
    /// </summary>
    /// <param name="configurationItem">The product-group node.</param>
    /// <param name="selectedItems">The selected configuration tree items (optional).</param>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenPriceList(ConfigurationItem configurationItem, List<TreeStructureItem<ConfigurationItem>> selectedItems, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be loaded into the target configuration via drag-and-drop.
    /// </summary>
    /// <param name="proposal">The target proposal.</param>
    /// <param name="sourceProposal">The source proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ExecuteQuickloadConfigurationItemsDragDrop(Proposal proposal, Proposal sourceProposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be pasted (copy/cut) into the target proposal.
    /// </summary>
    /// <param name="configurationItem">The sibling/target item (product group or configuration item folder).</param>
    /// <param name="configurationItemsToBeCopied">Copied items (optional).</param>
    /// <param name="configurationItemsToBeCutted">Cut items (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteConfigurationItem(ConfigurationItem configurationItem, List<TreeStructureItem<ConfigurationItem>> configurationItemsToBeCopied, List<TreeStructureItem<ConfigurationItem>> configurationItemsToBeCutted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be cut.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if cutting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCutConfigurationItem(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be copied.
    /// </summary>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyConfigurationItem(List<TreeStructureItem<ConfigurationItem>> selectedItems, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be deleted.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfigurationItem(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be assigned an edit state.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if the change is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetEditStates(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the edit state of configuration items can be set to "Editing".
    /// </summary>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if the change is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetEditStateToEditing(List<TreeStructureItem<ConfigurationItem>> selectedItems, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the edit state of configuration items can be set to "Technical ok".
    /// </summary>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if the change is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetEditStateToTechnicalOk(List<TreeStructureItem<ConfigurationItem>> selectedItems, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the edit state of configuration items can be set to "Released".
    /// </summary>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if the change is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetEditStateToReleased(List<TreeStructureItem<ConfigurationItem>> selectedItems, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the edit state of configuration items can be cleared.
    /// </summary>
    /// <param name="selectedItems">The selected configuration tree items.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteClearEditState(List<TreeStructureItem<ConfigurationItem>> selectedItems, List<Guid> sourceConfigurationIds, out string errorMessage);

    #region Insertion

    /// <summary>
    /// Checks whether configuration items can be inserted after the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item after which the configuration item is to be loaded.</param>
    /// <param name="itemToBeInserted">The configuration item to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted after the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item after which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="isCutOrMove">Whether the configuration items are loaded using move or cut action.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemsAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted after the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item after which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="itemsToBeMoved">The configuration items to be loaded by using the move action.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted before the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item before which the configuration item is to be loaded.</param>
    /// <param name="itemToBeInserted">The configuration item to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted before the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item before which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="isCutOrMove">Whether the configuration items are loaded using move or cut action.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemsBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted before the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item before which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="itemsToBeMoved">The configuration items to be loaded by using the move action.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemBeforeCommand(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last item which the configuration item is to be loaded.</param>
    /// <param name="itemToBeInserted">The configuration item to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last item which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertConfigurationItemsLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last item which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="itemsToBeMoved">The configuration items to be loaded by using the move action.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as first child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as first child which the configuration item is to be loaded.</param>
    /// <param name="itemToBeInserted">The configuration item to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as first child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as first child which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="isCutOrMove">Whether the configuration items are loaded using move or cut action.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertConfigurationItemsFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, bool isCutOrMove, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as first child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as first child which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="itemsToBeMoved">The configuration items to be loaded by using the move action.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last child which the configuration item is to be loaded.</param>
    /// <param name="itemToBeInserted">The configuration item to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last child which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertConfigurationItemsLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can be inserted as last child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last child which the configuration items are to be loaded.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="itemsToBeMoved">The configuration items to be loaded by using the move action.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether configuration items can replace the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item to be replaced.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if replacement is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteReplaceConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items from the clipboard can replace the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item to be replaced.</param>
    /// <param name="itemsToBeInserted">The configuration items to be loaded.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if replacement is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>	
    bool ValidateCanExecuteInsertClipBoardConfigurationItemReplace(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    #endregion

    /// <summary>
    /// Checks whether a cross-search can be executed from the given configuration node.
    /// </summary>
    /// <param name="configurationItem">The node from which the search is to be executed.</param>
    /// <param name="errorMessage">The reason if the search is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSearchCrossReferenceCommand(ConfigurationItem configurationItem, out string errorMessage);


    #region Elements

    /// <summary>
    /// Checks whether elements can be inserted after the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item after which the elements are to be inserted.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertElementsAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether elements can be inserted before the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item before which the elements are to be inserted.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertElementsBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether elements can be inserted as last item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last item for insertion.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertElementsLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether elements can be inserted as first child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as first child for insertion.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertElementsFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether elements can be inserted as last child.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item as last child for insertion.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertElementsLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether elements can replace the reference item.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="referenceConfigurationItem">The reference item to be replaced.</param>
    /// <param name="elementsToBeInserted">The elements to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if replacement is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteReplaceElement(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether the source configuration can be cleared.
    /// </summary>
    /// <param name="sourceConfigurationIds">The source configuration identifiers to clear, or <c>null</c>.</param>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteClearSourceConfiguration(List<Guid> sourceConfigurationIds, out string errorMessage);

    #endregion

    /// <summary>
    /// Checks whether proposal changes can be saved for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal to save.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveProposalChanges(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether characteristics can be toggled for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="isUpperRegionVisible">Whether the upper region is currently visible.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleCharacteristics(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage);


    /// <summary>
    /// Checks whether source activity can be toggled for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="isUpperRegionVisible">Whether the upper region is currently visible.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleSource(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage);


    /// <summary>
    /// Checks whether the sub-view can be maximized for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="isCaracteristicsVisible">Whether the characteristics area is visible.</param>
    /// <param name="errorMessage">The reason if maximizing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteMaximizeSubView(ConfigurationItem configurationItem, bool isCaracteristicsVisible, out string errorMessage);


    /// <summary>
    /// Checks whether hidden regions can be toggled for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="isUpperRegionVisible">Whether the upper region is currently visible.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleHiddenRegions(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage);

    /// <summary>
    /// Checks whether unspecialize can be executed for the given proposal and configuration item.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if the operation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteUnspecialize(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Checks whether the view selection (find calculation) dialog can be opened.
    /// </summary>
    /// <param name="availableCalculationViews">The list of available calculation views.</param>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenFindCalculationViewDialog(List<ConfigurationCalculationDataColumnView> availableCalculationViews, out string errorMessage);

    /// <summary>
    /// Checks whether calculation data can be exported to Excel.
    /// </summary>
    /// <param name="calculationGridDataSource">The calculation grid data source.</param>
    /// <param name="errorMessage">The reason if exporting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportCalculationDataToExcel(CalculationGridDataSource calculationGridDataSource, out string errorMessage);


    /// <summary>
    /// Checks whether the configuration item can be selected in the configuration tree.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="errorMessage">The reason if selection is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSelectThisItemInConfigurationTree(ConfigurationItem configurationItem, out string errorMessage);


    /// <summary>
    /// Checks whether the find-and-replace of calculation data can be opened.
    /// </summary>
    /// <param name="usedProposal">The proposal to check.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="filteredCalculationItems">The filtered calculation items (optional).</param>
    /// <param name="currentColumn">The current column (optional).</param>
    /// <param name="calculationDataStillLoading">Whether calculation data is still loading (optional).</param>
    /// <param name="isSourceConfiguration">Whether the relevant configuration is a source configuration.</param>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenFindAndReplaceCalculationDataDialog(Proposal usedProposal, bool runningInTravelMode, ConfigurationItem configurationItem, CalculationGridDataSource filteredCalculationItems, ConfigurationCalculationDataColumnBase currentColumn, bool calculationDataStillLoading, bool isSourceConfiguration, out string errorMessage);


    /// <summary>
    /// Checks whether free items can be inserted into a proposal.
    /// </summary>
    /// <param name="proposal">The proposal to insert into.</param>
    /// <param name="freeItemsCount">The number of free items to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if inserting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertFreeItems(Proposal proposal, int freeItemsCount, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether the AO-select of selected items can be set.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAoSelect(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    /// <summary>
    /// Checks whether AO-select can be set to alternative for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToAlternative(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be set to option for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToOption(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be set to customer-supplied for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToCustomerSupplied(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be set to existing for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToExisting(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be set to included for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToIncluded(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be set to future for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to set AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteSetAOSelectToFuture(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether AO-select can be cleared for selected items.
    /// </summary>
    /// <param name="proposal">The proposal to clear AO-select in.</param>
    /// <param name="selectedItems">The selected tree structure items.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool CanExecuteClearAOSelect(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the material list can be shown for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="errorMessage">The reason if the view is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowMaterialList(ConfigurationItem configurationItem, out string errorMessage);


    /// <summary>
    /// Checks whether the material list can be edited for the given configuration item.
    /// </summary>
    /// <param name="proposalKind">The kind of proposal.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the material list can be copied for the given configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyMaterialList(ConfigurationItem configurationItem, out string errorMessage);


    /// <summary>
    /// Checks whether the material list can be pasted for the given configuration item.
    /// </summary>
    /// <param name="proposalKind">The kind of proposal.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="materialItemInfos">The material items to paste.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem, bool runningInTravelMode, IEnumerable<MaterialItemInfo> materialItemInfos, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the material list can be deleted for the given configuration item.
    /// </summary>
    /// <param name="proposalKind">The kind of proposal.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteMaterialList(ProposalKind proposalKind, ConfigurationItem configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether configuration items can be refreshed with master data.
    /// </summary>
    /// <param name="proposal">The proposal to refresh.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if refreshing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRefreshConfigurationWithMasterData(Proposal proposal, bool runningInTravelMode, out string errorMessage);

    /// <summary>
    /// Checks whether the configuration editor can be opened.
    /// </summary>
    /// <param name="internalProposalId">The internal proposal ID, or <c>null</c>.</param>
    /// <returns>The result of the operation.</returns>
    Result ValidateCanOpenConfigurationEditor(Guid? internalProposalId);


    /// <summary>
    /// Checks whether a standard attribute property of a configuration item can be edited.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <param name="column">The calculation data column (optional).</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanEditConfigurationItemStandardProperty(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage, ConfigurationCalculationDataColumnBase column = null);


    /// <summary>
    /// Checks whether the description of a configuration item can be edited.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="isSourcePorposal">Whether the relevant configuration is a source configuration.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanEditConfigurationItemDescription(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, bool isSourcePorposal, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the AO-select of a configuration item can be edited.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanEditConfigurationItemAOSelect(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);

    #endregion


    #region Configurator Interactions

    /// <summary>
    /// Checks whether the GUI definitions can be saved.
    /// </summary>
    /// <param name="configuratorVersionItem">The configurator version to save to.</param>
    /// <param name="guiDefinitions">The GUI definitions to save.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveGUIDefinitions(ConfiguratorVersionItem configuratorVersionItem, GUIDefinitions guiDefinitions, out string errorMessage);


    /// <summary>
    /// Checks whether a rule header can be created for the given attribute.
    /// </summary>
    /// <param name="configuratorAttribute">The attribute to create a rule header for.</param>
    /// <param name="existingRuleHeadersForAttribute">Existing rule headers for the attribute.</param>
    /// <param name="startVersion">The start version.</param>
    /// <returns>Status code or message, empty if allowed.</returns>
    string ValidateCanExecuteCreateAttributeRuleHeader(ConfiguratorAttribute configuratorAttribute, IEnumerable<RuleHeader> existingRuleHeadersForAttribute, string startVersion);

    /// <summary>
    /// Checks whether a rule header can be deleted.
    /// </summary>
    /// <param name="ruleHeader">The rule header to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteRuleHeader(RuleHeader ruleHeader, out string errorMessage);


    /// <summary>
    /// Checks whether a rule header can be copied.
    /// </summary>
    /// <param name="ruleHeader">The rule header to copy.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyRuleHeader(RuleHeader ruleHeader, out string errorMessage);


    /// <summary>
    /// Checks whether a rule header can be pasted.
    /// </summary>
    /// <param name="ruleHeader">The target rule header.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteRuleHeader(RuleHeader ruleHeader, out string errorMessage);


    /// <summary>
    /// Checks whether a structure-item rule header can be created.
    /// </summary>
    /// <param name="constructionKitInfoTreeItem">The construction kit item.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateStructureItemRuleHeader(TreeStructureItem<ConstructionKitItemInfo> constructionKitInfoTreeItem, out string errorMessage);


    /// <summary>
    /// Checks whether a rule condition row can be created for the given rule header.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateRuleConditionRow(RuleHeader ruleHeader, out string errorMessage);


    /// <summary>
    /// Checks whether a rule condition row can be deleted for the given rule header.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="configuratorConditionRow">The condition row to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteRuleConditionRow(RuleHeader ruleHeader, ConfiguratorConditionRow configuratorConditionRow, out string errorMessage);


    /// <summary>
    /// Checks whether a rule column can be created for the given rule header.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateRuleColumn(RuleHeader ruleHeader, out string errorMessage);


    /// <summary>
    /// Checks whether a rule column can be deleted for the given rule header.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="ruleNumber">The rule number to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteRuleColumn(RuleHeader ruleHeader, int ruleNumber, out string errorMessage);


    /// <summary>
    /// Checks whether the configurator version can be modified.
    /// </summary>
    /// <param name="configuratorVersionItem">The configurator version to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage);


    /// <summary>
    /// Checks whether a new configurator version can be created.
    /// </summary>
    /// <param name="configuratorItem">The parent configurator definition.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConfiguratorVersion(ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether the configurator definition can be modified.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether a new configurator definition can be created.
    /// </summary>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConfiguratorDefinition(out string errorMessage);


    /// <summary>
    /// Checks whether the configurator definition can be deleted.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether the configurator objects can be modified.
    /// </summary>
    /// <param name="configuratorVersionItem">The configurator version to edit.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyConfiguratorObjects(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage);


    /// <summary>
    /// Checks whether the GUI controls can be modified.
    /// </summary>
    /// <param name="configuratorVersionItem">The configurator version to edit.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyGUIControls(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute can be deleted.
    /// </summary>
    /// <param name="configuratorAttribute">The attribute to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorAttribute(ConfiguratorAttribute configuratorAttribute, out string errorMessage);


    /// <summary>
    /// Checks whether values can be inserted for a configurator attribute.
    /// </summary>
    /// <param name="configuratorAttribute">The attribute to insert values for.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertConfiguratorAttributeValues(ConfiguratorAttribute configuratorAttribute, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute value can be deleted.
    /// </summary>
    /// <param name="configuratorAttributeValue">The attribute value to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorAttributeValue(ConfiguratorAttributeValue configuratorAttributeValue, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute can be created in the given group.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition.</param>
    /// <param name="configuratorAttributeGroupTreeItem">The target attribute group.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConfiguratorAttribute(ConfiguratorItem configuratorItem, TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute can be copied to the given group.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition.</param>
    /// <param name="configuratorAttributeGroupTreeItem">The target attribute group.</param>
    /// <param name="sourceConfiguratorAttribute">The attribute to copy.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyConfiguratorAttribute(ConfiguratorItem configuratorItem, TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem, ConfiguratorAttribute sourceConfiguratorAttribute, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute group can be created.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConfiguratorAttributeGroup(ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute group can be deleted.
    /// </summary>
    /// <param name="configuratorAttributeGroupTreeItem">The attribute group to delete.</param>
    /// <param name="configuratorAttributes">The attributes in the group.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorAttributeGroup(TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem, IEnumerable<ConfiguratorAttribute> configuratorAttributes, out string errorMessage);


    /// <summary>
    /// Checks whether a name can be used for a configurator attribute group.
    /// </summary>
    /// <param name="name">The name to check.</param>
    /// <param name="configuratorAttributeGroups">The existing attribute groups.</param>
    /// <param name="errorMessage">The reason if the name is unsuitable; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseNameForConfiguratorAttributeGroup(string name, ConfiguratorAttributeGroups configuratorAttributeGroups, out string errorMessage);


    /// <summary>
    /// Checks whether a name can be used for a configurator attribute.
    /// </summary>
    /// <param name="name">The name to check.</param>
    /// <param name="configuratorAttributes">The existing attributes.</param>
    /// <param name="configuratorFormulas">The existing formulas.</param>
    /// <param name="configuratorLookups">The existing lookups.</param>
    /// <param name="reservedFunctionNames">Additional reserved function names.</param>
    /// <param name="errorMessage">The reason if the name is unsuitable; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseNameForConfiguratorAttribute(string name, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorFormula> configuratorFormulas, IEnumerable<ConfiguratorLookup> configuratorLookups, List<string> reservedFunctionNames, out string errorMessage);


    /// <summary>
    /// Checks whether a text can be used for a configurator attribute value.
    /// </summary>
    /// <param name="text">The text to check.</param>
    /// <param name="configuratorAttributeValues">The existing attribute values.</param>
    /// <param name="errorMessage">The reason if the text is unsuitable; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseTextForConfiguratorAttributeValue(string text, IEnumerable<ConfiguratorAttributeValue> configuratorAttributeValues, out string errorMessage);


    /// <summary>
    /// Checks whether configurator attribute values can be sorted.
    /// </summary>
    /// <param name="configuratorAttributeValues">The attribute values to sort.</param>
    /// <param name="errorMessage">The reason if sorting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanSortConfiguratorAttributeValues(IEnumerable<ConfiguratorAttributeValue> configuratorAttributeValues, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute value can be created.
    /// </summary>
    /// <param name="configuratorAttribute">The attribute to add a value to.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConfiguratorAttributeValue(ConfiguratorAttribute configuratorAttribute, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute value can be copied.
    /// </summary>
    /// <param name="configuratorAttribute">The parent attribute.</param>
    /// <param name="sourceConfiguratorAttributeValue">The value to copy.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyConfiguratorAttributeValue(ConfiguratorAttribute configuratorAttribute, ConfiguratorAttributeValue sourceConfiguratorAttributeValue, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator attribute can be created and saved with the given settings.
    /// </summary>
    /// <param name="configuratorAttributeCreationSettings">The creation settings.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings, out string errorMessage);


    /// <summary>
    /// Checks whether a name can be used for a configurator formula.
    /// </summary>
    /// <param name="name">The name to check.</param>
    /// <param name="configuratorFormulas">The existing formulas.</param>
    /// <param name="configuratorAttributes">The existing attributes.</param>
    /// <param name="configuratorLookups">The existing lookups.</param>
    /// <param name="errorMessage">The reason if the name is unsuitable; empty if allowed.</param>
    /// <param name="reservedFunctionNames">Additional reserved function names.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseNameForConfiguratorFormula(string name, IEnumerable<ConfiguratorFormula> configuratorFormulas, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorLookup> configuratorLookups, out string errorMessage, List<string> reservedFunctionNames);


    /// <summary>
    /// Checks whether a name can be used for a configurator query.
    /// </summary>
    /// <param name="name">The name to check.</param>
    /// <param name="configuratorQueries">The existing queries.</param>
    /// <param name="configuratorAttributes">The existing attributes.</param>
    /// <param name="configuratorFormulas">The existing formulas.</param>
    /// <param name="errorMessage">The reason if the name is unsuitable; empty if allowed.</param>
    /// <param name="reservedFunctionNames">Additional reserved function names.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseNameForConfiguratorQuery(string name, IEnumerable<ConfiguratorLookup> configuratorQueries, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorFormula> configuratorFormulas, out string errorMessage, List<string> reservedFunctionNames);


    /// <summary>
    /// Checks whether a configurator formula can be deleted.
    /// </summary>
    /// <param name="formula">The formula to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorFormula(ConfiguratorFormula formula, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator query can be deleted.
    /// </summary>
    /// <param name="query">The query to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteConfiguratorQuery(ConfiguratorLookup query, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator query can be saved.
    /// </summary>
    /// <param name="query">The query to save.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveConfiguratorQuery(ConfiguratorLookup query, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator formula can be saved.
    /// </summary>
    /// <param name="formula">The formula to save.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveConfiguratorFormula(ConfiguratorFormula formula, out string errorMessage);


    /// <summary>
    /// Checks whether an attribute definition can be edited.
    /// </summary>
    /// <param name="attributeDefinition">The attribute definition to edit.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditAttributeDefinition(ConfiguratorItem attributeDefinition, out string errorMessage);


    /// <summary>
    /// Checks whether a new attribute definition can be created.
    /// </summary>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateAttributeDefinition(out string errorMessage);


    /// <summary>
    /// Checks whether an attribute definition can be deleted.
    /// </summary>
    /// <param name="attributeDefinition">The attribute definition to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteAttributeDefinition(ConfiguratorItem attributeDefinition, out string errorMessage);


    /// <summary>
    /// Checks whether a rule condition row can be pasted.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="referenceConfiguratorConditionRow">The reference condition row.</param>
    /// <param name="copiedConfiguratorConditionRow">The condition row to paste.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteRuleConditionRow(RuleHeader ruleHeader, ConfiguratorConditionRow referenceConfiguratorConditionRow, ConfiguratorConditionRow copiedConfiguratorConditionRow, out string errorMessage);


    /// <summary>
    /// Checks whether a rule column can be pasted.
    /// </summary>
    /// <param name="ruleHeader">The rule header.</param>
    /// <param name="referenceRuleNumber">The reference rule number.</param>
    /// <param name="copiedRuleColumnInfo">The rule column to paste.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteRuleColumn(RuleHeader ruleHeader, int referenceRuleNumber, ConfiguratorRuleColumnInfo copiedRuleColumnInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a product data card can be edited.
    /// </summary>
    /// <param name="configuratorItem">The configurator definition.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditProductDataCard(ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether the debug window can be shown.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorItem">The configurator definition.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowDebugWindow(Proposal proposal, ConfiguratorItem configuratorItem, out string errorMessage);


    /// <summary>
    /// Checks whether a configurator definition can be copied with the given settings.
    /// </summary>
    /// <param name="copyConfiguratorDefinitionSettings">The copy settings.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, out string errorMessage);


    /// <summary>
    /// Checks whether structure item logic can be executed for the given configuration.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorVersionItem">The configurator version.</param>
    /// <param name="invalidAttributeCount">The number of invalid attributes.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRunStructureItemLogic(Proposal proposal, ConfiguratorVersionItem configuratorVersionItem, int invalidAttributeCount, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether structure item logic can be executed for the given configuration.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorInfo">The configurator information.</param>
    /// <param name="invalidAttributeCount">The number of invalid attributes.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRunStructureItemLogic(Proposal proposal, ConfiguratorInfo configuratorInfo, int invalidAttributeCount, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether sub-configurations can be configured for the selected configuration node.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="startConfigurationTreeItem">The start configuration tree item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="invalidAttributeCount">The number of invalid attributes.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteConfigureSubConfigurations(Proposal proposal, TreeStructureItem<ConfigurationItem> startConfigurationTreeItem, bool runningInTravelMode, int invalidAttributeCount, out string errorMessage);


    /// <summary>
    /// Checks whether configurator attribute logic can be executed for the given attribute.
    /// </summary>
    /// <param name="configuratorVersionItem">The configurator version.</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRunConfiguratorAttributeLogic(ConfiguratorVersionItem configuratorVersionItem, string attributeName, out string errorMessage);


    /// <summary>
    /// Checks whether configurator attribute logic can be executed for the given attribute.
    /// </summary>
    /// <param name="configuratorInfo">The configurator information.</param>
    /// <param name="attributeName">The attribute name.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRunConfiguratorAttributeLogic(ConfiguratorInfo configuratorInfo, string attributeName, out string errorMessage);


    /// <summary>
    /// Checks whether the default value of an attribute can be set.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorInfo">The configurator information.</param>
    /// <param name="attributeInfo">The attribute information.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAttributeDefaultValue(Proposal proposal, ConfiguratorInfo configuratorInfo, ConfiguratorAttributeInfo attributeInfo, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether all attributes can be set to their default values.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorInfo">The configurator information.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAllAttributeDefaults(Proposal proposal, ConfiguratorInfo configuratorInfo, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether sub-configurations can be continued for the selected configuration node.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="startConfigurationTreeItem">The start configuration tree item.</param>
    /// <param name="subConfigurationStatus">The status of the sub-configurations.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="invalidAttributeCount">The number of invalid attributes.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteContinueSubConfigurations(Proposal proposal, TreeStructureItem<ConfigurationItem> startConfigurationTreeItem, SubConfigurationStatus subConfigurationStatus, bool runningInTravelMode, int invalidAttributeCount, out string errorMessage);



    /// <summary>
    /// Checks whether the configurator version can be changed for the given configuration.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="configuratorInfo">The configurator information.</param>
    /// <param name="configurationItem">The configuration item (optional).</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if changing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteChangeConfiguratorVersion(Proposal proposal, ConfiguratorInfo configuratorInfo, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether the special requirement of an attribute can be edited.
    /// </summary>
    /// <param name="attributeInfo">The attribute information.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditAttributeSpecialRequirement(ConfiguratorAttributeInfo attributeInfo, out string errorMessage);


    /// <summary>
    /// Checks whether the ignore-configuration flag may be set on valid configurators.
    /// </summary>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanSetIgnoreConfigurationOnValidConfigurators(out string errorMessage);


    /// <summary>
    /// Checks whether a construction kit header can be created.
    /// </summary>
    /// <param name="item">The construction kit header to create.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateConstructionKitHeader(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader item, out string errorMessage);


    /// <summary>
    /// Returns the construction kit user rights.
    /// </summary>
    /// <returns>The construction kit user rights.</returns>
    List<Enum> GetConstructionKitUserRights();

    #endregion


    #region CrmGatewayClient Interactions

    /// <summary>
    /// Checks whether the CRM gateway client connection can be toggled.
    /// </summary>
    /// <param name="connecting">Whether the client is currently connecting.</param>
    /// <param name="requiredLoginCredentialProperties">The required login credential properties (optional).</param>
    /// <param name="crmStartId">The CRM start ID (optional).</param>
    /// <param name="crmStartObjectClassName">The CRM start object class name (optional).</param>
    /// <param name="errorMessage">The reason if the toggle is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteConnectCrmGatewayClientCommand(bool connecting, CrmGatewayLoginProperties requiredLoginCredentialProperties, string crmStartId, string crmStartObjectClassName, out string errorMessage);

    /// <summary>
    /// Checks whether an available item can be assigned to a LeegooBuilder target.
    /// </summary>
    /// <param name="selectedCrmGatewayImportDataItem">The selected CRM gateway import data item.</param>
    /// <param name="selectedLeegooBuilderDataItem">The selected LeegooBuilder data item.</param>
    /// <param name="errorMessage">The reason if assigning is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteAssignAvailableItemCommand(TreeStructureItem<CrmGatewayImportDataItem> selectedCrmGatewayImportDataItem, TreeStructureItem<CrmGatewayLeegooBuilderDataItem> selectedLeegooBuilderDataItem, out string errorMessage);

    /// <summary>
    /// Checks whether the available items can be updated.
    /// </summary>
    /// <param name="availableCrmItems">The available items.</param>
    /// <param name="isWebserviceBusy">Whether the webservice is busy.</param>
    /// <param name="errorMessage">The reason if updating is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteUpdateAvailableItemsCommand(TreeStructure<CrmGatewayImportDataItem> availableCrmItems, bool isWebserviceBusy, out string errorMessage);

    /// <summary>
    /// Checks whether an assigned item can be removed.
    /// </summary>
    /// <param name="selectedAssignedDataItem">The selected assigned data item.</param>
    /// <param name="errorMessage">The reason if removal is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteUnAssignAvailableItemCommand(CrmGatewayAssignedDataItem selectedAssignedDataItem, out string errorMessage);


    /// <summary>
    /// Checks whether the CRM gateway test add-or-import action can be executed.
    /// </summary>
    /// <param name="assignedItems">The assigned items.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCrmGatewayTestAddOrImportDataCommand(IEnumerable<CrmGatewayAssignedDataItem> assignedItems, out string errorMessage);

    /// <summary>
    /// Checks whether the CRM gateway test export action can be executed.
    /// </summary>
    /// <param name="assignedItems">The assigned items.</param>
    /// <param name="errorMessage">The reason if execution is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCrmGatewayTestExportDataCommand(IEnumerable<CrmGatewayAssignedDataItem> assignedItems, out string errorMessage);

    /// <summary>
    /// Checks whether a CRM gateway configuration can be exported.
    /// </summary>
    /// <param name="selectedCrmSystem">The selected CRM system (optional).</param>
    /// <param name="errorMessage">The reason if exporting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportCrmGatewayCommand(CrmSystem? selectedCrmSystem, out string errorMessage);


    /// <summary>
    /// Checks whether a CRM gateway configuration can be imported.
    /// </summary>
    /// <param name="selectedCrmSystem">The selected CRM system (optional).</param>
    /// <param name="errorMessage">The reason if importing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportCrmGatewayCommand(CrmSystem? selectedCrmSystem, out string errorMessage);

    #endregion


    #region CustomTools

    /// <summary>
    /// Checks whether a ribbon category can be inserted.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertRibbonCategoryCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);


    /// <summary>
    /// Checks whether a ribbon command group can be inserted.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertRibbonCommandGroupCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);


    /// <summary>
    /// Checks whether a ribbon command can be inserted.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertRibbonCommandCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);


    /// <summary>
    /// Checks whether a ribbon page group can be inserted.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if insertion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertRibbonPageGroupCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);


    /// <summary>
    /// Checks whether a ribbon object can be deleted.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteRibbonObjectCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);


    /// <summary>
    /// Checks whether an image can be assigned to a ribbon object.
    /// </summary>
    /// <param name="focusedCustomToolItem">The focused custom tool item.</param>
    /// <param name="errorMessage">The reason if assigning is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteAssignImageCommand(TreeStructureItem<CustomToolInfo> focusedCustomToolItem, out string errorMessage);

    #endregion


    #region Document_Info

    /// <summary>
    /// Checks whether all documentation files can be seen (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanSeeAllDocumentationFiles();


    /// <summary>
    /// Checks whether all documentation files can be managed (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanManageAllDocumentationFiles();


    /// <summary>
    /// Checks whether script documentation can be seen (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanSeeScriptDocumentation();


    /// <summary>
    /// Checks whether script documentation can be managed (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanManageScriptDocumentation();


    /// <summary>
    /// Checks whether a proposal document can be deleted.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be modified by the current user.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether proposal documents can be managed by the current user.
    /// </summary>
    /// <param name="errorMessage">The reason if management is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteManageProposalDocument(out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be printed.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if printing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePrintProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a folder can be created for the given proposal and folder.
    /// </summary>
    /// <param name="proposal">The proposal to create the folder in.</param>
    /// <param name="documentItem">The parent folder.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateFolder(Proposal proposal, TreeStructureItem<DocumentItem> documentItem, out string errorMessage);


    /// <summary>
    /// Checks whether a subfolder can be created.
    /// </summary>
    /// <param name="documentItem">The parent folder.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateSubFolder(TreeStructureItem<DocumentItem> documentItem, out string errorMessage);


    /// <summary>
    /// Checks whether a folder can be renamed.
    /// </summary>
    /// <param name="documentItem">The folder to rename.</param>
    /// <param name="standardFolder">The standard folder name (optional).</param>
    /// <param name="errorMessage">The reason if renaming is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRenameFolder(TreeStructureItem<DocumentItem> documentItem, string standardFolder, out string errorMessage);


    /// <summary>
    /// Checks whether a folder can be deleted.
    /// </summary>
    /// <param name="documentItem">The folder to delete.</param>
    /// <param name="standardFolder">The standard folder name (optional).</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteFolder(TreeStructureItem<DocumentItem> documentItem, string standardFolder, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be exported to Word.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToWordProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be exported to PDF.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToPDFProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be exported.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be sent.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if sending is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSendProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be imported.
    /// </summary>
    /// <param name="proposal">The proposal that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportProposalDocument(Proposal proposal, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be deleted.
    /// </summary>
    /// <param name="project">The project that owns the document.</param>
    /// <param name="projectDocument">The document item.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProjectDocument(Project project, DocumentItem projectDocument, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be modified.
    /// </summary>
    /// <param name="project">The project that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be exported.
    /// </summary>
    /// <param name="project">The project that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be sent.
    /// </summary>
    /// <param name="projectInfo">The project that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if sending is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSendProjectDocument(ProjectInfo projectInfo, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be imported.
    /// </summary>
    /// <param name="project">The project that owns the document.</param>
    /// <param name="proposalAndProjectDocumentInfo">The document item.</param>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportProjectDocument(Project project, DocumentItem proposalAndProjectDocumentInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project document can be saved.
    /// </summary>
    /// <param name="projectInfo">The project that owns the document.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveProjectDocument(Project projectInfo, out string errorMessage);


    /// <summary>
    /// Checks whether proposal documents can be merged.
    /// </summary>
    /// <param name="errorMessage">The reason if merging is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteMergeProposalDocuments(out string errorMessage);


    /// <summary>
    /// Checks whether a proposal document can be edited (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if editing is allowed.</returns>
    string CanEditProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether a proposal document can be saved (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if saving is allowed.</returns>
    string CanSaveProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether a project document can be edited (status).
    /// </summary>
    /// <param name="projectInfo">The project.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if editing is allowed.</returns>
    string CanEditProjectDocument(Project projectInfo, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument document);


    /// <summary>
    /// Checks whether a proposal document can be printed (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if printing is allowed.</returns>
    string CanPrintProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether a proposal document can be deleted (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if deletion is allowed.</returns>
    string CanDeleteProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether a project document can be deleted (status).
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if deletion is allowed.</returns>
    string CanDeleteProjectDocument(Project project, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument document);


    /// <summary>
    /// Checks whether a proposal document can be imported (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <returns>Status code or message, empty if import is allowed.</returns>
    string CanImportProposalDocument(Proposal proposal);


    /// <summary>
    /// Checks whether a project document can be imported (status).
    /// </summary>
    /// <param name="projectInfo">The project.</param>
    /// <returns>Status code or message, empty if import is allowed.</returns>
    string CanImportProjectDocument(Project projectInfo);


    /// <summary>
    /// Checks whether a proposal document can be exported (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <param name="saveFormat">The target save format (optional).</param>
    /// <returns>Status code or message, empty if export is allowed.</returns>
    string CanExportProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document, SaveFormat? saveFormat = default);


    /// <summary>
    /// Checks whether a project document can be exported (status).
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if export is allowed.</returns>
    string CanExportProjectDocument(Project project, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument document);


    /// <summary>
    /// Checks whether a proposal document can be sent (status).
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if sending is allowed.</returns>
    string CanSendProposalDocument(Proposal proposal, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument document);


    /// <summary>
    /// Checks whether a project document can be sent (status).
    /// </summary>
    /// <param name="project">The project.</param>
    /// <param name="document">The document.</param>
    /// <returns>Status code or message, empty if sending is allowed.</returns>
    string CanSendProjectDocument(Project project, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument document);
    #endregion


    #region ConstructionKit UI Stuff

    /// <summary>
    /// Checks whether an attribute definition can be deleted.
    /// </summary>
    /// <param name="item">The attribute definition to delete.</param>
    /// <param name="errorMessage">Term id and parameters of the reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteAttributeDefinitionItem(AttributeDefinitionItem item, out CoreTermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether an element class can be deleted.
    /// </summary>
    /// <param name="item">The element class to delete.</param>
    /// <param name="errorMessage">Term id and parameters of the reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteElementClassItem(ElementClassItem item, out CoreTermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether an attribute definition can be copied.
    /// </summary>
    /// <param name="item">The attribute definition to copy.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyAttributeDefinition(AttributeDefinitionItem item, out string errorMessage);


    /// <summary>
    /// Checks whether the current user has modify rights for element classes.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasModifyElementClassesAccessRights();

    #endregion


    #region Elements UI Stuff

    /// <summary>
    /// Checks whether an element can be created.
    /// </summary>
    /// <param name="element">The element to create.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateElement(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether an element can be deleted.
    /// </summary>
    /// <param name="element">The element to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteElement(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether an element can be modified.
    /// </summary>
    /// <param name="element">The element to modify.</param>
    /// <param name="errorMessage">The reason if modification is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteModifyElement(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether element calculation data can be edited.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanEditElementCalculationData(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether an element text can be edited (status).
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="text">The element text.</param>
    /// <returns>Status code or message, empty if editing is allowed.</returns>
    string CanEditElementText(Element element, ElementText text);


    /// <summary>
    /// Checks whether the current user has modify rights for elements.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasModifyElementAccessRights();


    /// <summary>
    /// Checks whether the current user has delete rights for elements.
    /// </summary>
    /// <returns><c>true</c> if the rights exist; otherwise <c>false</c>.</returns>
    bool HasDeleteElementAccessRights();


    /// <summary>
    /// Checks whether an element can be copied.
    /// </summary>
    /// <param name="element">The element to copy.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyElement(Element element, out string errorMessage);


    /// <summary>
    /// Returns the elements user rights.
    /// </summary>
    /// <returns>The elements user rights.</returns>
    List<Enum> GetElementsUserRights();


    /// <summary>
    /// Checks whether all elements can be viewed.
    /// </summary>
    /// <param name="errorMessage">The reason if viewing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanViewAllElements(out string errorMessage);


    /// <summary>
    /// Checks whether a material list can be copied for the given element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyMaterialListForElement(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether a material list can be pasted for the given element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="materialItemInfos">The material items to paste.</param>
    /// <param name="errorMessage">The reason if pasting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePasteMaterialListForElement(Element element, IEnumerable<MaterialItemInfo> materialItemInfos, out string errorMessage);


    /// <summary>
    /// Checks whether a query can be edited on the elements filter dialog.
    /// </summary>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanEditQueryOnElementsFilterDialog(out string errorMessage);


    /// <summary>
    /// Checks whether a lock can be executed on an element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if locking is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteLockElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a lock can be removed on an element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if removal is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveLockOnElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether an element is not locked by a different user.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The reason if the element is locked; empty if not locked.</param>
    /// <returns><c>true</c> if not locked by another user; otherwise <c>false</c>.</returns>
    bool IsElementNotLockedByDifferentUser(Element element, out string errorMessage);


    /// <summary>
    /// Checks whether a material list can be added to a copied element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="hasMaterialItemInfos">Whether material item infos are present.</param>
    /// <param name="errorMessage">The reason if adding is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanAddMaterialListToCopyElement(Element element, bool hasMaterialItemInfos, out string errorMessage);


    /// <summary>
    /// Checks whether custom definitions can be added to a copied element.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="hasCustomDefinitions">Whether custom definitions are present.</param>
    /// <param name="errorMessage">The reason if adding is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanAddCustomDefinitionsToCopyElement(Element element, bool hasCustomDefinitions, out string errorMessage);


    /// <summary>
    /// Checks whether the elements sub-view can be maximized.
    /// </summary>
    /// <param name="isMaximized">Whether the sub-view is currently maximized.</param>
    /// <param name="errorMessage">The reason if maximizing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanMaximizeElementsSubview(bool isMaximized, out string errorMessage);


    /// <summary>
    /// Checks whether the priced-and-text mutual exclusivity is maintained.
    /// </summary>
    /// <param name="element">The element.</param>
    /// <param name="errorMessage">The reason if the check fails; empty if it succeeds.</param>
    /// <returns><c>true</c> if valid; otherwise <c>false</c>.</returns>
    bool ValidateIsPricedAndTextMutualExclusivity(Element element, out string errorMessage);

    #endregion


    #region Projects UI Stuff

    /// <summary>
    /// Checks whether the project favorite flag can be toggled by the current user.
    /// </summary>
    /// <param name="selectedProjectInfo">The project info to toggle.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleProjectFavorite(ProjectInfo selectedProjectInfo, out string errorMessage);


    /// <summary>
    /// Checks whether the project favorite flag can be toggled by the current user.
    /// </summary>
    /// <param name="selectedProject">The EF project to toggle.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleProjectFavoriteEf(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project selectedProject, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal favorite flag can be toggled by the current user.
    /// </summary>
    /// <param name="proposal">The proposal to toggle.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleProposalFavorite(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether the find-item dialog can be opened.
    /// </summary>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenFindItemDialog(out string errorMessage);


    /// <summary>
    /// Checks whether a jump to an item can be executed.
    /// </summary>
    /// <param name="errorMessage">The reason if jumping is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteJumpToItem(out string errorMessage);

    #endregion


    #region CustomScripts UI/Actions

    /// <summary>
    /// Checks whether a find can be executed in the script editor.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if the find is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteFind(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a replace can be executed in the script editor.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if the replace is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteReplace(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a find-next can be executed.
    /// </summary>
    /// <param name="matches">The match collection.</param>
    /// <param name="positionInFindAndReplaceResults">The current position in the result list.</param>
    /// <param name="errorMessage">The reason if find-next is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteFindNext(MatchCollection matches, int positionInFindAndReplaceResults, out string errorMessage);


    /// <summary>
    /// Checks whether a find-previous can be executed.
    /// </summary>
    /// <param name="matches">The match collection.</param>
    /// <param name="positionInFindAndReplaceResults">The current position in the result list.</param>
    /// <param name="errorMessage">The reason if find-previous is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteFindPrevious(MatchCollection matches, int positionInFindAndReplaceResults, out string errorMessage);

    /// <summary>
    /// Checks whether a find-next can be executed when only the search text is at hand, not a match
    /// collection. Returns true if allowed; otherwise false, with the reason in errorMessage, which
    /// is empty when allowed. This overload has the same name, parameter count and return type as
    /// the one taking a MatchCollection, so a null literal passed as the first argument is
    /// ambiguous between the two and needs a cast to pick one.
    /// </summary>
    bool ValidateCanExecuteFindNext(string textToFind, int positionInFindAndReplaceResults, out string errorMessage);

    /// <summary>
    /// Checks whether a find-previous can be executed when only the search text is at hand, not a
    /// match collection. Returns true if allowed; otherwise false, with the reason in errorMessage,
    /// which is empty when allowed. As with find-next, a null literal as the first argument matches
    /// both this overload and the MatchCollection one and must be cast to choose between them.
    /// </summary>
    bool ValidateCanExecuteFindPrevious(string textToFind, int positionInFindAndReplaceResults, out string errorMessage);

    /// <summary>
    /// Checks whether a jump to a row can be executed in the script editor for the given script.
    /// Returns true if allowed; otherwise false, with the reason in errorMessage, which is empty
    /// when allowed.
    /// </summary>
    bool ValidateCanExecuteJumpToRow(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether the scripting API help can be opened in a browser from the given URL string.
    /// Returns true if allowed; otherwise false, with the reason in errorMessage, which is empty
    /// when allowed. The URL arrives as a plain string, so nothing in the signature ensures it is
    /// well formed or non-empty.
    /// </summary>
    bool ValidateCanExecuteOpenHelpInBrowser(string scriptingApiHelpUrl, out string errorMessage);


    /// <summary>
    /// Checks whether script debugging can be used (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanUseScriptDebugging();


    /// <summary>
    /// Checks whether produced images can be opened.
    /// </summary>
    /// <param name="errorMessage">Term id and parameters of the reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenImage(out TermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether a produced image can be deleted.
    /// </summary>
    /// <param name="imageId">The id of the image to delete.</param>
    /// <param name="errorMessage">Term id and parameters of the reason if deleting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteImage(Guid imageId, out TermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether a produced image can be rotated.
    /// </summary>
    /// <param name="imageId">The id of the image to rotate.</param>
    /// <param name="errorMessage">Term id and parameters of the reason if rotating is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRotateImage(Guid imageId, out TermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether the description of a produced image can be edited.
    /// </summary>
    /// <param name="imageId">The id of the image.</param>
    /// <param name="errorMessage">Term id and parameters of the reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditDescription(Guid imageId, out TermIdParameterInfo errorMessage);


    /// <summary>
    /// Checks whether the selected metric can be cleared.
    /// </summary>
    /// <param name="selectedMetric">The metric to clear.</param>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteClearSelectedMetric(Metric selectedMetric, out string errorMessage);


    /// <summary>
    /// Checks whether all metrics of a user can be cleared.
    /// </summary>
    /// <param name="yourMetricItemIds">The ids of the user's metrics.</param>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteClearYourMetrics(List<Guid> yourMetricItemIds, out string errorMessage);


    /// <summary>
    /// Checks whether all metrics can be cleared.
    /// </summary>
    /// <param name="errorMessage">The reason if clearing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteClearAllMetrics(out string errorMessage);


    /// <summary>
    /// Checks whether metrics can be shown.
    /// </summary>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowMetrics(out string errorMessage);


    /// <summary>
    /// Checks whether a plugin localisation term can be deleted.
    /// </summary>
    /// <param name="selectedPluginTerm">The plugin term to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCanExecuteDeletePluginLocalisationTerm(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation.CustomLocalisationInfo selectedPluginTerm, out string errorMessage);


    /// <summary>
    /// Checks whether a price list can be reset.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="sourceConfigurationIds">Optional restriction to a specific source proposal.</param>
    /// <param name="errorMessage">The reason if resetting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteResetPriceList(ConfigurationItem configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage);


    /// <summary>
    /// Checks whether the last price list can be undone.
    /// </summary>
    /// <param name="errorMessage">The reason if undoing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteUndoPriceList(out string errorMessage);


    /// <summary>
    /// Checks whether prices can be loaded.
    /// </summary>
    /// <param name="pricesAlreadyLoaded">Whether prices are already loaded.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteLoadPrices(bool pricesAlreadyLoaded, out string errorMessage);


    /// <summary>
    /// Checks whether invalids can be hidden.
    /// </summary>
    /// <param name="errorMessage">The reason if hiding is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteHideInvalids(out string errorMessage);


    /// <summary>
    /// Checks whether price list texts can be viewed (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanViewPriceListTexts();


    /// <summary>
    /// Checks whether pricing can be applied for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if applying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteApplyPricing(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether the applied pricing can be undone.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if undoing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteUndoPricing(Proposal proposal, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether the pricing can be reset.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if resetting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteResetPricing(Proposal proposal, bool runningInTravelMode, out string errorMessage);

    #endregion


    #region ProductGroups UI Stuff

    /// <summary>
    /// Checks whether a product group can be deleted.
    /// </summary>
    /// <param name="pgItem">The product group to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProductGroup(ProductGroupItem pgItem, out string errorMessage);


    /// <summary>
    /// Checks whether a product group can be created.
    /// </summary>
    /// <param name="pgItem">The product group to create.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateProductGroup(ProductGroupItem pgItem, out string errorMessage);


    /// <summary>
    /// Returns the product group user rights.
    /// </summary>
    /// <returns>The product group user rights.</returns>
    List<Enum> GetProductGroupsUserRights();

    #endregion


    #region Master Data: ProductSearch

    /// <summary>
    /// Checks whether a product can be inserted into a configuration.
    /// </summary>
    /// <param name="productInfo">The product to insert.</param>
    /// <param name="relevantInternalElementIDs">The relevant internal element IDs.</param>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="targetConfigurationTreeItem">The target configuration tree item.</param>
    /// <param name="errorMessage">The reason if inserting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertProductInConfiguration(ProductInfo productInfo, List<Guid> relevantInternalElementIDs, Proposal proposal, bool runningInTravelMode, TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem, out string errorMessage);


    /// <summary>
    /// Checks whether a product can be set as a favorite.
    /// </summary>
    /// <param name="productInfo">The product to set as favorite.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetProductAsFavorite(ProductInfo productInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a product can be removed from the favorites.
    /// </summary>
    /// <param name="productInfo">The product to remove from favorites.</param>
    /// <param name="errorMessage">The reason if removing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveProductFromFavorites(ProductInfo productInfo, out string errorMessage);


    /// <summary>
    /// Checks whether product info can be shown.
    /// </summary>
    /// <param name="productInfo">The product to show information for.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowInfoForProduct(ProductInfo productInfo, out string errorMessage);


    /// <summary>
    /// Checks whether free items can be inserted into a product configuration.
    /// </summary>
    /// <param name="proposal">The proposal of the target configuration.</param>
    /// <param name="freeItemsCount">The number of free items to be inserted.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="targetConfigurationTreeItem">The target configuration tree item.</param>
    /// <param name="errorMessage">The reason if inserting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInsertFreeItemsInProductConfiguration(Proposal proposal, int freeItemsCount, bool runningInTravelMode, TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem, out string errorMessage);


    /// <summary>
    /// Checks whether a product configuration item can be copied.
    /// </summary>
    /// <param name="proposal">The proposal of the selected items.</param>
    /// <param name="itemToCopy">The configuration tree item to copy.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="targetConfigurationTreeItem">The target configuration tree item.</param>
    /// <param name="errorMessage">The reason if copying is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCopyProductConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> itemToCopy, bool runningInTravelMode, TreeStructureItem<ConfigurationItem> targetConfigurationTreeItem, out string errorMessage);
    #endregion


    #region Projects UI Stuff

    /// <summary>
    /// Checks whether a new project can be created.
    /// </summary>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteNewProject(out string errorMessage);


    /// <summary>
    /// Checks whether a new sub-project can be created for the given project info.
    /// </summary>
    /// <param name="selectedProjectInfo">The parent project info.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateNewSubProject(ProjectInfo selectedProjectInfo, out string errorMessage);


    /// <summary>
    /// Checks whether a project can be edited by the given user.
    /// </summary>
    /// <param name="selectedProjectInfo">The project info to edit.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a project can be deleted by the given user.
    /// </summary>
    /// <param name="selectedProjectInfo">The project info to delete.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a project can be viewed by the given user.
    /// </summary>
    /// <param name="selectedProjectInfo">The project info to view.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if viewing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteViewProject(ProjectInfo selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a lock can be removed from a project.
    /// </summary>
    /// <param name="selectedProjectInfo">The project info to unlock.</param>
    /// <param name="errorMessage">The reason if unlocking is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveLockOnProject(ProjectInfo selectedProjectInfo, out string errorMessage);


    /// <summary>
    /// Checks whether an EF project can be deleted by the given user.
    /// </summary>
    /// <param name="selectedProjectInfo">The EF project to delete.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProjectEf(Project selectedProjectInfo, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a lock can be removed from an EF project.
    /// </summary>
    /// <param name="selectedProject">The EF project to unlock.</param>
    /// <param name="errorMessage">The reason if unlocking is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveLockOnProjectEf(Project selectedProject, out string errorMessage);


    /// <summary>
    /// Checks whether an EF project can be viewed by the given user.
    /// </summary>
    /// <param name="selectedProject">The EF project to view.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if viewing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteViewProjectEf(Project selectedProject, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a new EF sub-project can be created for the given EF project.
    /// </summary>
    /// <param name="selectedProject">The parent EF project.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateNewSubProjectEf(Project selectedProject, out string errorMessage);


    /// <summary>
    /// Checks whether an EF project can be edited by the given user.
    /// </summary>
    /// <param name="selectedProject">The EF project to edit.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditProjectEf(Project selectedProject, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether the currently selected EF project can be exported by the given user.
    /// </summary>
    /// <param name="selectedProject">The EF project to export.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportCurrentProject(Project selectedProject, LBUser user, List<Guid> associateIds, out string errorMessage);

    #endregion


    #region Proposals UI Stuff

    /// <summary>
    /// Checks whether a proposal can be edited by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to edit.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditProposal(Proposal proposal, LBUser user, List<Guid> associateIds, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal can be deleted by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to delete.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="containerProposalID">The internal id of the container relevant for the task.</param>
    /// <returns>The reason if deleting is denied; empty if allowed.</returns>
    string ValidateCanExecuteDeleteProposal(Proposal proposal, LBUser user, List<Guid> associateIds, bool runningInTravelMode, string containerProposalID);


    /// <summary>
    /// Checks whether a new proposal can be created in the given project.
    /// </summary>
    /// <param name="internalProjectId">The internal project id.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteNewProposal(Guid internalProjectId, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal can be locked by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to lock.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if locking is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteLockProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a lock can be removed from a proposal.
    /// </summary>
    /// <param name="proposal">The proposal to unlock.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if unlocking is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveLockOnProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether the release of a proposal can be cancelled by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to cancel release for.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if cancelling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCancelReleaseOfProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal can be set to released by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to release.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if releasing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetProposalToReleased(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether an import of a proposal is possible.
    /// </summary>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportProposal(out string errorMessage);


    /// <summary>
    /// Checks whether the current proposal can be exported by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to export.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportCurrentProposal(Proposal proposal, LBUser user, List<Guid> associateIds, bool runningInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether loading all proposal components is allowed.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="errorMessage">The reason if loading is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteLoadAllProposal(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether a proposal can be viewed by the given user.
    /// </summary>
    /// <param name="proposal">The proposal to view.</param>
    /// <param name="user">The current user.</param>
    /// <param name="associateIds">The associate ids relevant for the user.</param>
    /// <param name="errorMessage">The reason if viewing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteViewProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage);


    /// <summary>
    /// Checks whether protocol entries can be deleted for the given proposal.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="runningInTravelMode">Whether travel mode is active.</param>
    /// <param name="protocolInfos">The protocol entries to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteProtocolEntries(Proposal proposal, bool runningInTravelMode, IEnumerable<ConfigurationProtocolInfo> protocolInfos, out string errorMessage);


    /// <summary>
    /// Gets or sets the delegate that checks a project claim.
    /// </summary>
    Func<Guid, String, string, bool?> HasProjectClaim { get; set; }


    /// <summary>
    /// Gets or sets the delegate that checks a proposal claim.
    /// </summary>
    Func<Guid, String, string, bool?> HasProposalClaim { get; set; }

    #endregion


    #region Script Handling

    /// <summary>
    /// Checks whether a custom script can be compiled.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if compiling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCompileCustomScript(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether the syntax of a custom script can be checked.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if the check is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCheckSyntaxOfCustomScript(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a new custom script can be created.
    /// </summary>
    /// <param name="customScriptType">The type of the new script.</param>
    /// <param name="errorMessage">The reason if creation is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCreateNewCustomScript(CustomScriptType customScriptType, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be saved.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="isViewOnly">Whether the script is view-only.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveCustomScript(CustomScriptDto customScript, bool isViewOnly, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be saved under a new name.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveCustomScriptAs(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be printed.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if printing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecutePrintCustomScript(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be deleted.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="isViewOnly">Whether the script is view-only.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteCustomScript(CustomScriptDto customScript, bool isViewOnly, out string errorMessage);


    /// <summary>
    /// Checks whether the rating of a custom script can be refreshed.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if refreshing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRefreshRating(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether editing a custom script can be cancelled.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="userId">The current user id.</param>
    /// <param name="errorMessage">The reason if cancelling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteCancelScriptEditing(CustomScriptDto customScript, Guid userId, out string errorMessage);


    /// <summary>
    /// Checks whether the test mode of a custom script can be toggled.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="userId">The current user id.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleTestMode(CustomScriptDto customScript, Guid userId, out string errorMessage);


    /// <summary>
    /// Checks whether all script versions can be released.
    /// </summary>
    /// <param name="customScriptInfos">All visible script versions.</param>
    /// <param name="userId">The current user id.</param>
    /// <param name="errorMessage">The reason if releasing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteReleaseAllScriptVersions(ObservableCollection<CustomScriptInfo> customScriptInfos, Guid userId, out string errorMessage);


    /// <summary>
    /// Checks whether the version history of a custom script can be shown.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowScriptVersionHistory(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether the current script version can be released.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="userId">The current user id.</param>
    /// <param name="errorMessage">The reason if releasing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteReleaseScriptVersion(CustomScriptDto customScript, Guid userId, out string errorMessage);


    /// <summary>
    /// Checks whether script properties can be edited.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="isViewOnly">Whether the script is view-only.</param>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExecuteEditScriptProperties(CustomScriptDto customScript, bool isViewOnly, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be exported to a file.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToFile(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether a custom script can be imported from a file.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="isViewOnly">Whether the script is view-only.</param>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportFromFile(CustomScriptDto customScript, bool isViewOnly, out string errorMessage);


    /// <summary>
    /// Checks whether the font size can be increased.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if increasing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteIncreaseFontSize(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether the font size can be decreased.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if decreasing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDecreaseFontSize(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether the tools editor can be opened.
    /// </summary>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenToolsEditor(out string errorMessage);


    /// <summary>
    /// Checks whether the templates editor can be opened.
    /// </summary>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenTemplatesEditor(out string errorMessage);


    /// <summary>
    /// Checks whether a program event interception script can be executed.
    /// </summary>
    /// <param name="customScript">The current script.</param>
    /// <param name="errorMessage">The reason if executing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteInterceptProgramEvent(CustomScriptDto customScript, out string errorMessage);


    /// <summary>
    /// Checks whether compiler warnings can be shown.
    /// </summary>
    /// <param name="compilerMessages">The compiler messages.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowCompilerWarnings(CompilerMessagesBase compilerMessages, out string errorMessage);


    /// <summary>
    /// Checks whether compiler errors can be shown.
    /// </summary>
    /// <param name="compilerMessages">The compiler messages.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowCompilerErrors(CompilerMessagesBase compilerMessages, out string errorMessage);


    /// <summary>
    /// Checks whether the object hierarchy can be opened.
    /// </summary>
    /// <param name="proposal">The proposal.</param>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOpenObjectHierarchy(Proposal proposal, out string errorMessage);


    /// <summary>
    /// Checks whether a script documentation file can be renamed (status).
    /// </summary>
    /// <param name="customScript">The script.</param>
    /// <param name="file">The documentation file.</param>
    /// <returns>Status code or message, empty if renaming is allowed.</returns>
    string CanRenameScriptDocumentation(CustomScriptInfo customScript, ScriptDocumentation file);


    /// <summary>
    /// Checks whether a script documentation file can be deleted (status).
    /// </summary>
    /// <param name="customScript">The script.</param>
    /// <param name="file">The documentation file.</param>
    /// <returns>Status code or message, empty if deletion is allowed.</returns>
    string CanDeleteScriptDocumentation(CustomScriptInfo customScript, ScriptDocumentation file);

    #endregion


    #region Common infrastructure, System administration and SlgWebApi

    /// <summary>
    /// Checks whether a custom query can be deleted.
    /// </summary>
    /// <param name="query">The query to delete.</param>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteCustomQuery(CustomQuery query, out string errorMessage);


    /// <summary>
    /// Checks whether a custom query can be saved.
    /// </summary>
    /// <param name="query">The query to save.</param>
    /// <param name="errorMessage">The reason if saving is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSaveCustomQuery(CustomQuery query, out string errorMessage);


    /// <summary>
    /// Checks whether a template can be imported.
    /// </summary>
    /// <param name="errorMessage">The reason if importing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportTemplate(out string errorMessage);


    /// <summary>
    /// Checks whether a template can be exported.
    /// </summary>
    /// <param name="errorMessage">The reason if exporting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportTemplate(out string errorMessage);


    /// <summary>
    /// Checks whether a template can be executed.
    /// </summary>
    /// <param name="errorMessage">The reason if executing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExecuteTemplate(out string errorMessage);


    /// <summary>
    /// Checks whether a template can be deleted.
    /// </summary>
    /// <param name="errorMessage">The reason if deletion is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteDeleteTemplate(out string errorMessage);


    /// <summary>
    /// Checks whether a template description can be edited.
    /// </summary>
    /// <param name="errorMessage">The reason if editing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteEditTemplateDescription(out string errorMessage);


    /// <summary>
    /// Checks whether an assignment can be removed for the given template.
    /// </summary>
    /// <param name="templateId">The template id.</param>
    /// <param name="errorMessage">The reason if removal is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteRemoveAssignmentCommand(Guid templateId, out string errorMessage);


    /// <summary>
    /// Checks whether the translation manager can be opened.
    /// </summary>
    /// <param name="errorMessage">The reason if opening is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteTranslationManager(out string errorMessage);


    /// <summary>
    /// Checks whether the translation manager can be used (status).
    /// </summary>
    /// <returns>Status code or message, empty if allowed.</returns>
    string CanUseTranslationManager();


    /// <summary>
    /// Checks whether an export to Word is possible.
    /// </summary>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToWord(out string errorMessage);


    /// <summary>
    /// Checks whether an import from Word is possible.
    /// </summary>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportFromWord(out string errorMessage);


    /// <summary>
    /// Checks whether an export to Excel is possible.
    /// </summary>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportToExcel(out string errorMessage);


    /// <summary>
    /// Checks whether an import from Excel is possible.
    /// </summary>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportFromExcel(out string errorMessage);


    /// <summary>
    /// Checks whether travel mode can be toggled.
    /// </summary>
    /// <param name="currentlyInTravelMode">Whether travel mode is currently active.</param>
    /// <param name="errorMessage">The reason if toggling is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteToggleTravelMode(bool currentlyInTravelMode, out string errorMessage);


    /// <summary>
    /// Checks whether the test database can be exported.
    /// </summary>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportTestDatabase(out string errorMessage);


    /// <summary>
    /// Checks whether the test database can be imported.
    /// </summary>
    /// <param name="errorMessage">The reason if import is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteImportTestDatabase(out string errorMessage);


    /// <summary>
    /// Checks whether the local base data can be overwritten with the test database.
    /// </summary>
    /// <param name="errorMessage">The reason if overwriting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteOverwriteLocalBaseDataWithTestDatabase(out string errorMessage);


    /// <summary>
    /// Checks whether all travel-mode proposals can be set to full access.
    /// </summary>
    /// <param name="proposalRepository">The travel mode proposal repository.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAllFullAccess(TravelModeProposalRepository proposalRepository, out string errorMessage);


    /// <summary>
    /// Checks whether all travel-mode proposals can be set to view-only.
    /// </summary>
    /// <param name="proposalRepository">The travel mode proposal repository.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAllViewOnly(TravelModeProposalRepository proposalRepository, out string errorMessage);


    /// <summary>
    /// Checks whether all travel-mode proposals can be set to skip.
    /// </summary>
    /// <param name="proposalRepository">The travel mode proposal repository.</param>
    /// <param name="errorMessage">The reason if setting is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteSetAllSkip(TravelModeProposalRepository proposalRepository, out string errorMessage);


    /// <summary>
    /// Checks whether the database can be exported.
    /// </summary>
    /// <param name="errorMessage">The reason if export is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteExportDatabase(out string errorMessage);


    /// <summary>
    /// Checks whether user data can be shown for the given user.
    /// </summary>
    /// <param name="user">The user whose data to show.</param>
    /// <param name="errorMessage">The reason if showing is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanExecuteShowUserData(LBUser user, out string errorMessage);


    /// <summary>
    /// Checks whether feature previews can be used.
    /// </summary>
    /// <param name="errorMessage">The reason if using is denied; empty if allowed.</param>
    /// <returns><c>true</c> if allowed; otherwise <c>false</c>.</returns>
    bool ValidateCanUseFeaturePreviews(out string errorMessage);

    #endregion
}
