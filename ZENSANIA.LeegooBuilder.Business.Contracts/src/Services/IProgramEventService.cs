/*
 * Declares the contract through which the business layer raises program events, with one member
 * per event and no behaviour of its own. Most members return a ScriptExecuteResult and pass
 * event-specific data back through out parameters; a few return plain strings, lists, Result<T>
 * wrappers or nothing at all. Several events come in progressive and past-tense pairs, such as
 * Calculating and Calculated or ProposalEntering and ProposalEntered. Nothing here enforces the
 * order in which they are invoked, so that sequencing rests entirely with the callers. The Load
 * members, and one other, also hand back a DisposeScriptContextDelegate alongside their data.
 */
namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    #region NameSpaces

    using Common.CommonTypes.Constants;
    using Common.CommonTypes.ConstructionKitClasses;
    using Common.CommonTypes.EventTypes.Programmereignismethoden;
    using Common.CommonTypes.Exceptions.BusinessLayer.Scripting;
    using Common.CommonTypes.Models;
    using Common.CommonTypes.ProjectHelper;
    using Common.CommonTypes.ProposalHelper;
    using Common.CommonTypes.ScriptBaseClasses;
    using DataTransfer.DTO.Common;
    using Server.DataAccess.Core;
    using Server.DataAccess.Core.Configuration;
    using Server.DataAccess.Core.Constructionkit;
    using Server.DataAccess.Core.Projects;
    using Server.DataAccess.Core.Proposals;
    using System;
    using System.Collections.Generic;
    #endregion


    /// <summary>
    /// Every implementing class must supply each member below, so adding or changing a signature
    /// here breaks all implementations until they follow. C# requires an implementation to assign
    /// every out parameter before it returns normally, so callers always receive a value for each
    /// out, which for reference types may still be null.
    /// </summary>
    public interface IProgramEventService
    {
        #region Interface-Methods (Default)

        /// <summary>
        /// Returns void and has no out parameter, so the caller gets nothing back from the call
        /// itself beyond what happens to the args object it passed in or an exception.
        /// </summary>
        void AbortImport(AbortImportArgs abortImportArgs);
        ScriptExecuteResult AttributeSpecialRequirementModified(ConfiguratorAttributeInfo configuratorAttributeInfo);
        ScriptExecuteResult Calculate(Proposal proposal);
        ScriptExecuteResult Calculated(Proposal proposal);
        /// <summary>
        /// abortCalculation is an out Boolean, so the implementation must set it on every normal
        /// return. Calculate and Calculated take only the proposal and offer no such flag.
        /// </summary>
        ScriptExecuteResult Calculating(Proposal proposal, out Boolean abortCalculation);
        ScriptExecuteResult CalculationViewInitialized(Proposal proposal, CalculationGridDataSource calculationGridDataSource);
        /// <summary>
        /// Returns neither a ScriptExecuteResult nor an out value, so the attribute list is the
        /// only data exchanged with the caller.
        /// </summary>
        void CheckConfiguratorLogic(List<ConfiguratorAttributeInfo> attributes);
        /// <summary>
        /// Hands its findings back directly as a list instead of wrapping them in a
        /// ScriptExecuteResult.
        /// </summary>
        List<SpecialRequirement> CheckSpecialRequirements(Proposal proposal);
        /// <summary>
        /// Reports through the out String errorMessage rather than a ScriptExecuteResult, and
        /// returns void.
        /// </summary>
        void CompanyChanged(Proposal proposal, ChangeCompanyArgs changeCompanyArgs, out String errorMessage);
        void ComputeCustomScriptFields(ComputeCustomScriptFieldsArgs inputParameters);
        /// <summary>
        /// Optional-parameter defaults are bound at the call site from the static type. A call
        /// through this interface that omits applyChangesToCustomDefinition therefore passes false,
        /// whatever default an implementing class declares.
        /// </summary>
        List<ProjectComputedField> ComputeProjectFields(Project editProject, String changedPropertyName, List<ProjectControlItemInfo> projectControlItemInfos, out List<ProjectControlItemInfo> projectChangedControlItemInfos, Boolean applyChangesToCustomDefinition = false);
        /// <summary>
        /// Overload that bundles the inputs into one args object. The compiler chooses between the
        /// two overloads by the type of the first argument, and both default the flag to false.
        /// </summary>
        List<ProjectComputedField> ComputeProjectFields(ComputeProjectFieldsArgs computeProjectFieldsArgs, out List<ProjectControlItemInfo> projectChangedControlItemInfos, Boolean applyChangesToCustomDefinition = false);
        /// <summary>
        /// Proposal counterpart of ComputeProjectFields: it uses the proposal field and
        /// control-item types and has no applyChangesToCustomDefinition flag.
        /// </summary>
        List<ProposalComputedField> ComputeProposalFields(Proposal editProposal, String changedPropertyName, List<ProposalControlItemInfo> proposalControlItemInfos, out List<ProposalControlItemInfo> proposalChangedControlItemInfos);
        ScriptExecuteResult ConfigurationItemInserted(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem);
        ScriptExecuteResult ConfiguratorLoaded(ConfigurationItem configurationItem, Boolean runningInBatchMode);
        ScriptExecuteResult ConfiguratorLoading(ConfigurationItem configurationItem, Boolean runningInBatchMode);
        ScriptExecuteResult Configured(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem, IConfiguratorLogicService configuratorLogicService);
        ScriptExecuteResult DeleteConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem);
        ScriptExecuteResult DeleteProposal(Proposal proposal);
        /// <summary>
        /// ExportProposal and ImportProposal are the only members that return a Result&lt;T&gt;
        /// wrapper rather than a ScriptExecuteResult.
        /// </summary>
        Result<ExportProposalResultArgs> ExportProposal(ExportProposalArgs exportProposalArgs);
        /// <summary>
        /// The id generators return the new id as a String. Only the project variant adds an out
        /// Boolean, isProjectIdValid, which must also be assigned.
        /// </summary>
        String GenerateNewCompanyId(CreateNewCompanyIdArgs inputParameters);
        String GenerateNewElementId(CreateNewElementIdArgs inputParameters);
        String GenerateNewPersonId(CreateNewPersonIdArgs inputParameters);
        String GenerateNewProjectId(CreateNewProjectIdArgs inputParameters, out Boolean isProjectIdValid);
        /// <summary>
        /// Besides the returned id, three out values are produced: the main part, the appendix part
        /// and an EditableProposalIdDefinition. All three must be set on every normal return.
        /// </summary>
        String GenerateNewProposalId(NewProposalCreationMode creationMode, Guid destinationProjectId, Guid sourceProposalId, out String proposalIdMainPart, out String proposalIdAppendixPart, out EditableProposalIdDefinition editableProposalIdDefinition);
        ScriptExecuteResult GetElementPrices(ElementPriceInfoItems elementPriceInfos, DateTime referenceDate);
        /// <summary>
        /// Takes no arguments, so whatever it returns can only come from state held by the
        /// implementation.
        /// </summary>
        ScriptExecuteResult GetLatestScriptExecuteResult();
        /// <summary>
        /// Takes a ProgramEventTypes value and returns a Boolean. It is the one member keyed by an
        /// event type rather than by event data.
        /// </summary>
        Boolean HasImplementation(ProgramEventTypes programEventType);
        Result<ImportProposalResult> ImportProposal(ImportProposalArgs importProposalArgs);
        /// <summary>
        /// InitializingNewProject and InitializeNewProject have identical signatures and differ
        /// only in name. The compiler cannot catch a call to the wrong one.
        /// </summary>
        ScriptExecuteResult InitializingNewProject(Project newProject);
        ScriptExecuteResult InitializeNewProject(Project newProject);
        /// <summary>
        /// The only member that takes a ScriptExceptionDelegate. Its NewProposalCreationMode
        /// parameter is shared with GenerateNewProposalId.
        /// </summary>
        ScriptExecuteResult InitializeNewProposal(NewProposalCreationMode creationMode, Proposal currentProposal, Proposal newProposal, ScriptExceptionDelegate exceptionDelegate);
        ScriptExecuteResult InsertComponentCheck(Proposal proposal, InsertComponentCheckArgs inputParameters);
        /// <summary>
        /// LoadProjects and LoadProposals each have two overloads, picked at compile time by
        /// whether the args are the plain or the Ef type. Each overload yields its matching
        /// return-args type plus a DisposeScriptContextDelegate.
        /// </summary>
        ScriptExecuteResult LoadProjects(LoadProjectsArgs loadProjectsArgs, out LoadProjectsReturnArgs projectsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult LoadProjects(LoadProjectsEfArgs loadProjectsEfArgs, out LoadProjectsEfReturnArgs projectsEfReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult LoadElements(LoadElementsArgs loadElementsArgs, out LoadElementsReturnArgs elementsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult LoadProposals(LoadProposalsArgs loadProposalsArgs, out LoadProposalsReturnArgs proposalsReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult LoadProposals(LoadProposalsEfArgs loadProposalsEfArgs, out LoadProposalsEfReturnArgs proposalsEfReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult MoveComponentCheck(Proposal proposal, MoveComponentCheckArgs inputParameters);
        /// <summary>
        /// additionalInformation defaults to null at any call made through this interface. settings
        /// is an out value that must be assigned.
        /// </summary>
        ScriptExecuteResult NavigatedTo(Proposal proposal, NavigationTargets navigationTarget, out NavigateToSettings settings, String additionalInformation = null);
        /// <summary>
        /// The reference object is typed as Object, so any reference passes the compiler here and
        /// type checks fall to the implementation.
        /// </summary>
        ScriptExecuteResult NavigatedFrom(Object referenceObject, NavigationSource navigationSource);
        ScriptExecuteResult PriceListLoaded(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem, ConstructionKit constructionKit, TreeStructure<PriceListItemInfo> priceListTreeStructure);
        /// <summary>
        /// navigationSource is a nullable NavigationSource?, so callers may pass null. The Guid
        /// list comes back through an out parameter.
        /// </summary>
        ScriptExecuteResult ShowConfigurationTree(Proposal proposal, ConfigurationTreeContext configurationTreeContext, NavigationSource? navigationSource, out List<Guid> componentIDsToExpand);
        ScriptExecuteResult ShowHelpInformation(Proposal proposal, ShowHelpInformationArgs showHelpInformationArgs);
        ScriptExecuteResult SubconfigurationFinished(ConfigurationItem configurationItem);
        ScriptExecuteResult OnOpenNewProposalDialog(OpenNewProposalDialogArgs parameters);
        ScriptExecuteResult DocumentExporting(DocumentExportingArgs args, out DocumentExportingReturnArgs documentExportingReturnArgs);
        ScriptExecuteResult DocumentEmailSending(DocumentEmailSendingArgs args, out DocumentEmailSendingReturnArgs returnArgs);
        ScriptExecuteResult DocumentEmailSent(DocumentEmailSentArgs args, out DocumentEmailSentReturnArgs returnArgs);
        ScriptExecuteResult Configuring(Proposal proposal, ConfigurationItem configurationItem, IConfiguratorLogicService configuratorLogicService);
        ScriptExecuteResult SetDivisionNumber(Proposal proposal);
        /// <summary>
        /// The four travel-mode members each use their own args and return-args types, so passing
        /// one event's data to another fails to compile.
        /// </summary>
        ScriptExecuteResult ChangingToTravelMode(ChangingToTravelModeArgs changingToTravelModeArgs, out ChangingToTravelModeReturnArgs changingToTravelModeReturnArgs);
        ScriptExecuteResult ChangedToTravelMode(ChangedToTravelModeArgs changedToTravelModeArgs, out ChangedToTravelModeReturnArgs changedToTravelModeReturnArgs);
        ScriptExecuteResult ReturningFromTravelMode(ReturningFromTravelModeArgs returningFromTavelModeArgs, out ReturningFromTravelModeReturnArgs returningFromTravelModeReturnArgs);
        ScriptExecuteResult ReturnedFromTravelMode(ReturnedFromTravelModeArgs returnedFromTavelModeArgs, out ReturnedFromTravelModeReturnArgs returnedFromTravelModeReturnArgs);
        /// <summary>
        /// The CreateNew members share one shape: an input args object in, and a matching
        /// return-args object out next to the ScriptExecuteResult.
        /// </summary>
        ScriptExecuteResult CreateNewConfigurator(CreateNewConfiguratorArgs inputParameters, out CreateNewConfiguratorReturnArgs createNewConfiguratorReturnArgs);
        ScriptExecuteResult CreateNewProductGroup(CreateNewProductGroupArgs inputParameters, out CreateNewProductGroupReturnArgs createNewProductGroupReturnArgs);
        ScriptExecuteResult CreateNewElement(CreateNewElementArgs inputParameters, out CreateNewElementReturnArgs createNewElementReturnArgs);
        ScriptExecuteResult CreateNewElementClass(CreateNewElementClassArgs inputParameters, out CreateNewElementClassReturnArgs createNewElementClassReturnArgs);
        ScriptExecuteResult CreateNewProductConstructionKit(CreateNewProductConstructionKitArgs inputParameters, out CreateNewProductConstructionKitReturnArgs createNewProductConstructionKitReturnArgs);
        ScriptExecuteResult InitializeNewElementCalculationData(InitializeNewElementCalculationDataArgs inputParameters, out InitializeNewElementCalculationDataReturnArgs initializeNewElementCalculationDataReturnArgs);
        /// <summary>
        /// The CRM members pair Importing with Imported and Exporting with Exported, again with
        /// distinct args types per step.
        /// </summary>
        ScriptExecuteResult CrmDataImporting(CrmDataImportingArgs inputParameters, out CrmDataImportingReturnArgs crmDataImportingReturnArgs);
        ScriptExecuteResult CrmDataImported(CrmDataImportedArgs inputParameters, out CrmDataImportedReturnArgs crmDataImportedReturnArgs);
        ScriptExecuteResult CrmDataExporting(CrmDataExportingArgs inputParameters, out CrmDataExportingReturnArgs crmDataExportingReturnArgs);
        ScriptExecuteResult CrmDataExported(CrmDataExportedArgs inputParameters, out CrmDataExportedReturnArgs crmDataExportedReturnArgs);
        ScriptExecuteResult CalculationDataChanged(CalculationDataChangedArgs inputParameters, out CalculationDataChangedReturnArgs calculationDataChangedReturnArgs);
        ScriptExecuteResult ExportTranslationManager(ExportTranslationManagerArgs inputParameters, out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs);
        ScriptExecuteResult ImportTranslationManager(ImportTranslationManagerArgs inputParameters, out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs);
        ScriptExecuteResult ProposalCreated(ProposalCreatedArgs inputParameters, out ProposalCreatedReturnArgs proposalCreatedReturnArgs);
        ScriptExecuteResult ProposalEntered(ProposalEnteredArgs inputParameters, out ProposalEnteredReturnArgs proposalEnteredReturnArgs);
        ScriptExecuteResult ProposalEntering(ProposalEnteringArgs inputParameters, out ProposalEnteringReturnArgs proposalEnteringReturnArgs);
        ScriptExecuteResult ProposalExit(ProposalExitArgs inputParameters, out ProposalExitReturnArgs proposalExitReturnArgs);
        ScriptExecuteResult UserChanged(UserChangedArgs inputParameters, out UserChangedReturnArgs userChangedReturnArgs);
        ScriptExecuteResult DocumentGenerated(DocumentGeneratedArgs inputParameters, out DocumentGeneratedReturnArgs documentGeneratedReturnArgs);
        ScriptExecuteResult OnComponentEditStatusChanged(ComponentEditStateChangedArgs inputParameters, out ComponentEditStateChangedReturnArgs componentChangedReturnArgs);
        ScriptExecuteResult InitializingWithBasicConfiguration(InitializingWithBasicConfigurationArgs inputParameters, out InitializingWithBasicConfigurationReturnArgs initializingWithBasicConfigurationReturnArgs);
        ScriptExecuteResult GetAoSelectValues(GetAoSelectValuesArgs inputParameters, out GetAoSelectValuesReturnArgs getAoSelectValuesReturnArgs);
        ScriptExecuteResult CompareWithReleasedComponent(CompareWithReleasedComponentArgs inputParameters, out CompareWithReleasedComponentReturnArgs compareWithReleasedComponentReturnArgs);
        ScriptExecuteResult ProposalMoving(ProposalMovingArgs inputParameters, out ProposalMovingReturnArgs proposalMovingReturnArgs);
        /// <summary>
        /// The only member outside the Load family that also hands back a
        /// DisposeScriptContextDelegate, alongside its own return args.
        /// </summary>
        ScriptExecuteResult ShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult ApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs);
        ScriptExecuteResult ApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs);
        ScriptExecuteResult GenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs);
        ScriptExecuteResult InitializeNewCompany(InitializeNewCompanyArgs inputParameters, out InitializeNewCompanyReturnArgs initializeNewCompanyReturnArgs);
        ScriptExecuteResult InitializeNewPerson(InitializeNewPersonArgs inputParameters, out InitializeNewPersonReturnArgs initializeNewPersonReturnArgs);
        ScriptExecuteResult ProductConstructionKitItemsInserted(ProductConstructionKitItemsInsertedArgs productConstructionKitItemsInsertedArgs, out ProductConstructionKitItemsInsertedReturnArgs productConstructionKitItemsInsertedReturnArgs);
        /// <summary>
        /// The generic T ties CheckCustomRightsArgs&lt;T&gt; to
        /// CheckCustomRightsReturnArgs&lt;T&gt;, so the compiler forces both to share the same type
        /// argument.
        /// </summary>
        ScriptExecuteResult CheckCustomRights<T>(CheckCustomRightsArgs<T> checkCustomRightsArgs, out CheckCustomRightsReturnArgs<T> checkCustomRightsReturnArgs);
        ScriptExecuteResult RefreshingConfigurationWithMasterData(RefreshingConfigurationWithMasterDataArgs refreshingConfigurationWithMasterDataArgs, out RefreshingConfigurationWithMasterDataReturnArgs refreshingConfigurationWithMasterDataReturnArgs);
        /// <summary>
        /// These five members name their out types with a Result suffix instead of ReturnArgs.
        /// UpdatingComponentConfiguratorVersion and later members return to the ReturnArgs naming.
        /// </summary>
        ScriptExecuteResult DocumentGenerating(DocumentGeneratingArgs args, out DocumentGeneratingResult result);
        ScriptExecuteResult SerialPrintStarting(SerialPrintStartingArgs args, out SerialPrintStartingResult result);
        ScriptExecuteResult SerialPrintComponentFilter(SerialPrintComponentFilterArgs args, out SerialPrintComponentFilterResult result);
        ScriptExecuteResult ValidateNewProposalId(ValidateNewProposalIdArgs args, out ValidateNewProposalIdResult result);
        ScriptExecuteResult SubstituteValue(SubstituteValueArgs args, out SubstituteValueResult result);
        ScriptExecuteResult UpdatingComponentConfiguratorVersion(UpdatingComponentConfiguratorVersionArgs args, out UpdatingComponentConfiguratorVersionReturnArgs result);
        /// <summary>
        /// Like the other Load members, this returns a DisposeScriptContextDelegate alongside its
        /// return args.
        /// </summary>
        ScriptExecuteResult LoadCompanies(LoadCompaniesArgs args, out LoadCompaniesReturnArgs result, out DisposeScriptContextDelegate disposeScriptContext);
        ScriptExecuteResult DocumentMerging(DocumentMergingArgs args, out DocumentMergingReturnArgs returnArgs);
        ScriptExecuteResult PriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs returnArgs);
        /// <summary>
        /// Any member appended after this one must also be implemented by every class that
        /// implements this interface.
        /// </summary>
        ScriptExecuteResult ReleaseStatusChanging(ReleaseStatusChangingArgs args, out ReleaseStatusChangingReturnArgs returnArgs);
        #endregion
    }
}
