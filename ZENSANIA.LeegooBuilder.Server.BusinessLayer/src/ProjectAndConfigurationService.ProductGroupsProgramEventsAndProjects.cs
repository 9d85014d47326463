/*
 * Serves as a facade that hands product-group, program-event, project and proposal requests to the
 * injected services this class holds. Most methods pass their arguments straight through and
 * return the delegate's result unchanged. The program-event wrappers do more: several fill in
 * CurrentProposal before firing, Calculate runs a fixed sequence of events with an early exit, and
 * a few turn script outputs into simpler results such as Ok/Error, an empty list or a default
 * return object. Some proposal operations also pass other services of this class, such as the
 * scripting service, users service or companies-and-persons service, into the proposal service on
 * each call.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.BaseInterfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConstructionkitConfiguration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.PriceList;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        // declared in another part: private readonly ICompaniesAndPersonsService companiesAndPersonsService;
        // declared in another part: private readonly IProductGroupsService productGroupsService;
        // declared in another part: private readonly IProgramEventService programEventService;
        // declared in another part: private readonly IProjectService projectService;
        // declared in another part: private readonly IProposalService proposalService;
        // declared in another part: private readonly IScriptingService scriptingService;

        /// <summary>
        /// The proposal that the Calculate, CheckSpecialRequirements, price-list, document-export
        /// and configuration-tree events run against. It is get-only, so it is fixed for the
        /// lifetime of this service instance.
        /// </summary>
        // declared in another part: private Proposal CurrentProposal { get; }

        // declared in another part: public IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; }

        // declared in another part: public ILBUsersService LBUsersService { get; }

        // declared in another part: private PriceListService PriceListService { get; }
        /// <summary>
        /// Takes a copy of the calculation data per item under rootItem, keyed by item Guid and
        /// then by field name. The copy can later be given to RestoreConfigurationCalculationData.
        /// Both steps are handled by PriceListService.
        /// </summary>
        public Dictionary<Guid, Dictionary<string, decimal?>> SnapshotConfigurationCalculationData(TreeStructureItem<ConfigurationItem> rootItem)
        {
            return PriceListService.SnapshotConfigurationCalculationData(rootItem);
        }

        /// <summary>
        /// Expects the dictionary shape produced by SnapshotConfigurationCalculationData (item
        /// Guid, then field name, then value) and forwards it to PriceListService without checking
        /// it here.
        /// </summary>
        public void RestoreConfigurationCalculationData(IReadOnlyDictionary<Guid, Dictionary<string, decimal?>> calculationDataSnapshot)
        {
            PriceListService.RestoreConfigurationCalculationData(calculationDataSnapshot);
        }

        #region Product groups
        /// <summary>
        /// Exposes the injected productGroupsService field; the product-group wrappers below call
        /// through this property rather than the field.
        /// </summary>
        public IProductGroupsService ProductGroupsService => productGroupsService;

        /// <summary>
        /// Loads, combines and saves the product groups as <see cref="BusinessFields"/>.
        /// </summary>
        [Obsolete("This method don't use anymore")]
        public BusinessFields LoadAsBusinessFields(string language)
        {
            // Kept with an Obsolete attribute but still forwards the language unchanged to
            // ProductGroupsService.
            return ProductGroupsService.LoadAsBusinessFields(language);
        }

        /// <summary>
        /// The return type is written with its full namespace because ProductGroups is also the
        /// last segment of an imported namespace.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups.ProductGroups GetProductGroups(string language)
        {
            return ProductGroupsService.GetProductGroups(language);
        }

        public ExtendedProductGroups LoadExtendedProductGroups()
        {
            return ProductGroupsService.LoadExtendedProductGroups();
        }

        public SaveExtendedProductGroupResponse SaveProductGroup(ExtendedProductGroupItem item)
        {
            return ProductGroupsService.SaveProductGroup(item);
        }

        /// <summary>
        /// The new item comes back through the out parameter, and the OperationResult reports how
        /// the creation went; both are set by ProductGroupsService.
        /// </summary>
        public OperationResult NewProductGroup(out ExtendedProductGroupItem extendedProductGroupItem)
        {
            return ProductGroupsService.NewProductGroup(out extendedProductGroupItem);
        }
        #endregion Product groups

        #region ProgramEvents
        /// <summary>
        /// Exposes the injected programEventService field; every event wrapper in this region goes
        /// through this property.
        /// </summary>
        public IProgramEventService ProgramEventService => programEventService;

        public ScriptExecuteResult FireOnPriceListClosed(PriceListClosedArgs args, out PriceListClosedReturnArgs returnArgs)
        {
            // Overwrites whatever proposal the caller put on args with CurrentProposal, so the
            // price-list event always sees this service's proposal; the caller's args object is
            // changed in place.
            args.Proposal = CurrentProposal;
            return ProgramEventService.PriceListClosed(args, out returnArgs);
        }

        public string GenerateNewProposalId(NewProposalCreationMode creationMode, Guid destinationProjectId, Guid sourceProposalId, out string proposalIdMainPart, out string proposalIdAppendixPart, out EditableProposalIdDefinition editableProposalIdDefinition)
        {
            // All three out values are produced by the program event and passed back to the caller
            // untouched.
            return ProgramEventService.GenerateNewProposalId(creationMode, destinationProjectId, sourceProposalId, out proposalIdMainPart, 
                out proposalIdAppendixPart, out editableProposalIdDefinition);
        }

        public string GenerateNewProjectId(CreateNewProjectIdArgs inputParameters, out bool isProjectIdValid)
        {
            return ProgramEventService.GenerateNewProjectId(inputParameters, out isProjectIdValid);
        }

        public string GenerateNewElementId(CreateNewElementIdArgs inputParameters)
        {
            return ProgramEventService.GenerateNewElementId(inputParameters);
        }

        public ScriptExecuteResult Calculate()
        {
            // The Calculating event runs first and may ask to cancel through its abort output.
            ProgramEventService.Calculating(CurrentProposal, out var abort);
            if (abort)
            {
                // On abort, a result is built here with one output named "abort" set to true.
                // Calculate, Calculated and SetDivisionNumber are then skipped, so the proposal is
                // left as the Calculating event left it.
                return new ScriptExecuteResult
                {
                    OutputParameterNames = new List<string> { "abort" },
                    ReturnValues = new List<object> { true }
                };
            }

            // The calculation result is held and returned only after the follow-up steps.
            // Calculated and SetDivisionNumber run without this method checking calculateResult
            // for errors.
            var calculateResult = ProgramEventService.Calculate(CurrentProposal);

            ProgramEventService.Calculated(CurrentProposal);
            // The division number is set after the Calculated event, so it works on the proposal
            // as that event left it.
            ProgramEventService.SetDivisionNumber(CurrentProposal);

            return calculateResult;
        }

        public List<SpecialRequirement> CheckSpecialRequirements()
        {
            // Runs against CurrentProposal, so no proposal can be passed in.
            return ProgramEventService.CheckSpecialRequirements(CurrentProposal);
        }

        public ConfiguratorObjectUsageInfos CheckConfiguratorLogic()
        {
            // The returned usage information comes only from the configurator maintenance check.
            // The CheckConfiguratorLogic event that follows gets the current test-mode attribute
            // infos copied into a list, and its result is not used here.
            var result = ConfiguratorMaintenanceService.CheckObjectsOfCurrentConfigurator();

            ProgramEventService.CheckConfiguratorLogic(ConfiguratorMaintenanceService.GetCurrentTestModeAttributeInfos().ToList());

            return result;
        }

        public ScriptExecuteResult GetLatestScriptExecuteResult()
        {
            // Returns whatever result ProgramEventService kept from its most recent script run,
            // which may come from an event fired earlier through this class.
            return ProgramEventService.GetLatestScriptExecuteResult();
        }

        public string GenerateNewCompanyId(CreateNewCompanyIdArgs inputParameters)
        {
            return ProgramEventService.GenerateNewCompanyId(inputParameters);
        }

        public string GenerateNewPersonId(CreateNewPersonIdArgs inputParameters)
        {
            return ProgramEventService.GenerateNewPersonId(inputParameters);
        }

        public NavigateToSettings FireOnNavigatedTo(Proposal proposal, NavigationTargets navigationTarget, string additionalInformation = null)
        {
            // Uses the proposal passed in, not CurrentProposal. Only the NavigateToSettings out
            // value is returned to the caller.
            ProgramEventService.NavigatedTo(proposal, navigationTarget, out var continueNavigate, additionalInformation);
            return continueNavigate;
        }

        public ScriptExecuteResult FireOnNavigatedFrom(object referenceObject, NavigationSource navigationSource)
        {
            return ProgramEventService.NavigatedFrom(referenceObject, navigationSource);
        }

        public ScriptExecuteResult FireProposalEntered(Proposal proposal, NavigationSource navigationSource)
        {
            // The proposal and navigation source are wrapped in ProposalEnteredArgs. The event's
            // out value is discarded, so only the ScriptExecuteResult reaches the caller.
            var proposalEnteredArgs = new ProposalEnteredArgs(proposal, navigationSource);

            return ProgramEventService.ProposalEntered(proposalEnteredArgs, out _);
        }

        public Result FireProposalEntering(Proposal proposal, NavigationSource navigationSource)
        {
            var programmereignismethodenArgs = new ProposalEnteringArgs(proposal, navigationSource);

            // The script reports through outputs whether entering the proposal should be stopped.
            ProgramEventService.ProposalEntering(programmereignismethodenArgs, out var outputs);

            // Entering is blocked only when outputs exist and AbortEntering is true. For example,
            // null outputs or AbortEntering false both give Ok, while AbortEntering true with
            // AbortMessage "x" gives Error("x").
            if (outputs != null && outputs.AbortEntering)
            {
                return new Error(outputs.AbortMessage);
            }

            return new Ok();
        }

        public ScriptExecuteResult FireProposalExit(Proposal proposal, ProposalExitReason exitReason)
        {
            var programmereignismethodenArgs = new ProposalExitArgs(proposal, exitReason);

            return ProgramEventService.ProposalExit(programmereignismethodenArgs, out _);
        }

        public ScriptExecuteResult FireOnInitializingWithBasicConfiguration(Proposal proposal, ConstructionKitHeaders mainConfigurations, out ConstructionKitHeader selectedMainConfiguration)
        {
            // The out parameter gets a value before the event runs, as C# requires every out
            // parameter to be assigned before the method returns.
            selectedMainConfiguration = null;

            var programmereignismethodenArgs = new InitializingWithBasicConfigurationArgs(proposal, mainConfigurations);

            var result = ProgramEventService.InitializingWithBasicConfiguration(programmereignismethodenArgs, out var args);

            // Replaced with the main configuration chosen by the
            // InitializingWithBasicConfiguration event from the mainConfigurations passed in.
            selectedMainConfiguration = args.SelectedMainConfiguration;
            return result;
        }

        /// <summary>
        /// Fires the get ConfigurationItem ids for expanded nodes.
        /// </summary>
        /// <param name="configurationTreeContext">the current context in which the configuration tree is used.</param>
        /// <param name="navigationSource">the navigation source</param>
        public IEnumerable<Guid> GetInitialExpandedComponentIDs(ConfigurationTreeContext configurationTreeContext, NavigationSource? navigationSource = null)
        {
            // The ShowConfigurationTree event runs for CurrentProposal and the given context, and
            // the script supplies the ids of the configuration items to show expanded.
            ProgramEventService.ShowConfigurationTree(CurrentProposal,
                configurationTreeContext,
                navigationSource,
                out var expandedConfigurationItemIds);
            // If the script supplies no ids, an empty list is returned so callers get an empty
            // sequence rather than null.
            if (expandedConfigurationItemIds == null)
            {
                return new List<Guid>();
            }
            return expandedConfigurationItemIds;
        }
        
        public void ShowHelpFileInScript(Proposal proposal, ShowHelpInformationArgs showHelpInformationArgs)
        {
            // Uses the proposal argument rather than CurrentProposal.
            ProgramEventService.ShowHelpInformation(proposal, showHelpInformationArgs);
        }

        public bool HasImplementation(ProgramEventTypes programEventType)
        {
            // Lets callers ask ProgramEventService whether an event type has an implementation,
            // for example before firing it.
            return ProgramEventService.HasImplementation(programEventType);
        }

        public ScriptExecuteResult FireOnDocumentExporting(DocumentExportingArgs args, out DocumentExportingReturnArgs documentExportingReturnArgs)
        {
            // As with the price-list event, any proposal the caller set on args is replaced with
            // CurrentProposal.
            args.Proposal = CurrentProposal;
            // Guid.Empty means no project document. Only a non-empty id is resolved with
            // GetProjectDocument; otherwise ProjectDocument stays as the caller left it.
            if (args.ProjectDocumentId != Guid.Empty)
            {
                args.ProjectDocument = GetProjectDocument(args.ProjectDocumentId);
            }
            // The proposal document follows the same rule, so an export can carry none, one or
            // both documents.
            if (args.ProposalDocumentId != Guid.Empty)
            {
                args.ProposalDocument = GetProposalDocument(args.ProposalDocumentId);
            }
            return ProgramEventService.DocumentExporting(args, out documentExportingReturnArgs);
        }

        public ScriptExecuteResult FireOnExportTranslationManager(ExportTranslationManagerArgs inputParameters, out ExportTranslationManagerReturnArgs exportTranslationManagerReturnArgs)
        {
            return ProgramEventService.ExportTranslationManager(inputParameters, out exportTranslationManagerReturnArgs);
        }

        public ScriptExecuteResult FireOnImportTranslationManager(ImportTranslationManagerArgs inputParameters, out ImportTranslationManagerReturnArgs importTranslationManagerReturnArgs)
        {
            return ProgramEventService.ImportTranslationManager(inputParameters, out importTranslationManagerReturnArgs);
        }

        public ScriptExecuteResult FireOnShowingConfiguratorAttributes(ShowingConfiguratorAttributesArgs inputParameters, out ShowingConfiguratorAttributesReturnArgs showingConfiguratorAttributesReturnArgs, out DisposeScriptContextDelegate disposeScriptContext)
        {
            // The dispose delegate and the return args are passed back unchanged, so the caller
            // decides when the script context is released.
            return ProgramEventService.ShowingConfiguratorAttributes(inputParameters, out showingConfiguratorAttributesReturnArgs, out disposeScriptContext);
        }

        public ScriptExecuteResult FireOnApplicationStarted(ApplicationStartedArgs inputParameters, out ApplicationStartedReturnArgs applicationStartedReturnArgs)
        {
            return ProgramEventService.ApplicationStarted(inputParameters, out applicationStartedReturnArgs);
        }

        public ScriptExecuteResult FireOnApplicationClosing(ApplicationClosingArgs inputParameters, out ApplicationClosingReturnArgs applicationClosingReturnArgs)
        {
            return ProgramEventService.ApplicationClosing(inputParameters, out applicationClosingReturnArgs);
        }

        public ScriptExecuteResult FireGenerateProposalInfoLine(GenerateProposalInfoLineArgs inputParameters, out GenerateProposalInfoLineReturnArgs generateProposalInfoLineReturnArgs)
        {
            return ProgramEventService.GenerateProposalInfoLine(inputParameters, out generateProposalInfoLineReturnArgs);
        }

        #endregion ProgramEvents

        #region Project
        /// <summary>
        /// Exposes the injected projectService field; the project wrappers below call through this
        /// property.
        /// </summary>
        public IProjectService ProjectService => projectService;

        public DataAccess.Core.Projects.Projects GetProjects(bool includeCustomDefinitionValues = false, bool includeCompanies = false)
        {
            // Both flags default to false, so a plain call loads projects without custom
            // definition values or companies.
            return ProjectService.GetProjects(includeCustomDefinitionValues, includeCompanies);
        }

        public Project CreateNewProject(string newProjectId, out MessageInfo errorMessageInfo)
        {
            return ProjectService.CreateNewProject(newProjectId, out errorMessageInfo);
        }

        public bool ExistsProjectId(string projectId)
        {
            return ProjectService.ExistsProjectId(projectId);
        }

        public List<ProjectInfo> GetProjectInfos()
        {
            return ProjectService.GetProjectInfos();
        }

        public Project GetProjectFromDataRepository(Guid projectId)
        {
            return ProjectService.GetProjectFromDataRepository(projectId);
        }

        public Project GetProject(Guid projectId)
        {
            return ProjectService.GetProject(projectId);
        }

        public ProjectInfo GetProjectInfo(Guid projectId)
        {
            return ProjectService.GetProjectInfo(projectId);
        }

        public ProjectInfos GetProjectInfoList(List<Guid> internalProjectIds)
        {
            return ProjectService.GetProjectInfoList(internalProjectIds);
        }

        public CoreErrorInfo SaveProject(Project project)
        {
            // Always passes true as the second argument of ProjectService.SaveProject; callers of
            // this wrapper cannot choose another value.
            return ProjectService.SaveProject(project, true);
        }

        public ProjectCustomDefinitionValues GetProjectCustomDefinitionValues(Guid projectID)
        {
            return ProjectService.GetProjectCustomDefinitionValues(projectID);
        }

        public TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filterProject)
        {
            return ProjectService.GetProjectsWithFilter(filterProject);
        }

        public IEnumerable<ProjectInfo> LoadProjectInfos()
        {
            return ProjectService.LoadProjectInfos();
        }

        public Project BuildInitializedProject(Guid? parentId)
        {
            // A null parentId is forwarded as is.
            return ProjectService.BuildInitializedProject(parentId);
        }

        public CoreErrorInfo DeleteProject(Guid internalProjectID)
        {
            return ProjectService.DeleteProject(internalProjectID);
        }

        public ObservableCollection<ProjectInfo> LoadProjectGridPropertyAndValueList(ProjectGridLoadSettings projectGridLoadSettings)
        {
            return ProjectService.LoadProjectGridPropertyAndValueList(projectGridLoadSettings);
        }

        public ProjectInfo GetSelectedProjectGridPropertyAndValueList(CustomDefinitionInfos customDefinitionInfos, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews systemViewColumnTemplateItemList, Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProjectViewColumnTemplates, Server.DataAccess.Core.Global.SysCodes sysCodes, Guid selectedInternalProjectID, string loginCultureInfoName)
        {
            // All lookup data (custom definitions, system views, column templates, sys codes,
            // login culture) is supplied by the caller and forwarded; nothing is loaded here.
            return ProjectService.GetSelectedProjectGridPropertyAndValueList(customDefinitionInfos, systemViewColumnTemplateItemList, dictionarySystemProjectViewColumnTemplates, sysCodes, selectedInternalProjectID, loginCultureInfoName);
        }

        public List<ProjectComputedField> ComputeProjectFields(ComputeProjectFieldsArgs computeProjectFieldsArgs, out List<ProjectControlItemInfo> projectChangedControlItemInfos)
        {
            // Project field computation is handled by ProgramEventService, not ProjectService,
            // with false as the third argument.
            return ProgramEventService.ComputeProjectFields(computeProjectFieldsArgs, out projectChangedControlItemInfos, false);
        }

        public CoreErrorInfo RemoveLockProject(Guid projectID)
        {
            return ProjectService.RemoveLockProject(projectID);
        }

        public Result SaveProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return ProjectService.SaveProjectUserRoleAssignment(userRoleAssignment);
        }

        public Result<List<UserRoleAssignment>> LoadProjectUserRoleAssignments(Guid internalProjectID)
        {
            return ProjectService.LoadProjectUserRoleAssignments(internalProjectID);
        }

        public Result DeleteProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return ProjectService.DeleteProjectUserRoleAssignment(userRoleAssignment);
        }

        /// <summary>
        /// This overload returns the data-transfer Project wrapped in a Result. The full namespace
        /// keeps it apart from the Project type returned by GetProject(Guid).
        /// </summary>
        public Result<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project> GetProject(GetProjectArgs parameter)
        {
            return ProjectService.GetProject(parameter);
        }

        public Task<Result<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project>> GetProjectAsync(GetProjectArgs parameter)
        {
            // The task from ProjectService is returned without being awaited, so any failure shows
            // up when the caller awaits it.
            return ProjectService.GetProjectAsync(parameter);
        }

        public Task<Result<ApplyQueryResult<List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project>>>> GetProjectListAsync(GetProjectListArgs args)
        {
            // Returned without awaiting, like the other async wrappers; paging or querying is
            // handled by ProjectService through the args.
            return ProjectService.GetProjectListAsync(args);
        }

        public Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetProjectUniqueValuesAsync(GetProjectUniqueValuesArgs args)
        {
            return ProjectService.GetProjectUniqueValuesAsync(args);
        }

        public Task<Result<GetProjectIndexReturnArgs>> GetProjectIndexAsync(GetProjectIndexArgs args)
        {
            return ProjectService.GetProjectIndexAsync(args);
        }

        public Result<RolePermissionInfo> LoadProjectPermissionsInherited(Guid internalProjectID)
        {
            return ProjectService.LoadProjectPermissionsInherited(internalProjectID);
        }

        #endregion Project

        #region Proposal
        /// <summary>
        /// Exposes the injected proposalService field; the proposal wrappers below call through
        /// this property.
        /// </summary>
        public IProposalService ProposalService => proposalService;

        public Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings, ProposalFilterLoadSettings proposalFilterLoadSettings)
        {
            return ProposalService.GetProposalComponentInfosByFilter(proposalGridPropertyAndValueListSettings, proposalFilterLoadSettings);
        }

        public CoreErrorInfo ClearAllLocksForUser(Guid userId, ClientDetails currentClientDetails)
        {
            // Clears the locks of the given user for the given client details; the outcome comes
            // back as CoreErrorInfo.
            return ProposalService.ClearAllLocksForUser(userId, currentClientDetails);
        }

        public void CompanyChangedInProposal(ChangeCompanyArgs changeCompanyArgs, out string errorMessage)
        {
            // Passes the scriptingService field along with the arguments, so ProposalService can
            // run scripts for the company change; any failure text comes back through
            // errorMessage.
            ProposalService.CompanyChangedInProposal(scriptingService, changeCompanyArgs, out errorMessage);
        }

        public List<ProposalComputedField> ComputeProposalFields(Proposal editProposal, string changedPropertyName, List<ProposalControlItemInfo> proposalControlItemInfos, out List<ProposalControlItemInfo> proposalChangedControlItemInfos)
        {
            // Proposal field computation goes to ProgramEventService with the changed property
            // name and the current control infos. Changed control infos come back through the out
            // parameter.
            return ProgramEventService.ComputeProposalFields(editProposal, changedPropertyName, proposalControlItemInfos, out proposalChangedControlItemInfos);
        }

        public Proposal CreateDummyProposal(List<TreeStructureItem<ConfigurationItem>> rootNodes)
        {
            // Builds a proposal around the given root configuration nodes by calling
            // ProposalService.
            return ProposalService.CreateDummyProposal(rootNodes);
        }

        public Proposal CreateNewProposal(CreateNewProposalIdArgs createNewProposalIdArgs, string newProposalId, string proposalIdMainPart, string proposalIdAppendixPart, Guid userId, ClientDetails currentClientDetails, out MessageInfo errorMessageInfo)
        {
            // The id parts are passed in by the caller, for example from GenerateNewProposalId,
            // and forwarded unchanged.
            return ProposalService.CreateNewProposal(createNewProposalIdArgs, newProposalId, proposalIdMainPart, proposalIdAppendixPart, userId, currentClientDetails, out errorMessageInfo);
        }

        public Result<IProposal> CreateNewProposal(CreateNewProposalArgs args)
        {
            // This overload takes a single args object and reports success or failure through a
            // Result instead of an out message.
            return ProposalService.CreateNewProposal(args);
        }

        public bool DeleteProposal(string proposalID, out string errorMessage)
        {
            // Deletion takes the string proposal id and gets the users, companies-and-persons and
            // scripting services on the call; errorMessage reports the reason when the return
            // value is false.
            return ProposalService.DeleteProposal(proposalID, LBUsersService, companiesAndPersonsService, scriptingService, out errorMessage);
        }

        public FindAttributeInfos FindAttributesByDescription(string description, string language = null)
        {
            // A null language is passed on to ProposalService as is.
            return ProposalService.FindAttributesByDescription(description, language);
        }

        public OpenNewProposalDialogReturnArgs FireOnOpenNewProposalDialog(OpenNewProposalDialogArgs parameters)
        {
            // The dialog event's answer is expected as the first entry of ReturnValues.
            var result = ProgramEventService.OnOpenNewProposalDialog(parameters);
            // Script errors and an empty ReturnValues list both give
            // OpenNewProposalDialogReturnArgs(false) instead of a script-supplied object.
            if (result.HasErrors || !result.ReturnValues.Any())
            {
                return new OpenNewProposalDialogReturnArgs(false);
            }

            // Casts the first return value directly; if the script put another type there, the
            // cast throws InvalidCastException.
            return (OpenNewProposalDialogReturnArgs)result.ReturnValues[0];
        }

        public void ForceDeleteProposal(Guid internalProposalId)
        {
            // Unlike DeleteProposal, this takes the internal Guid, gives no error output and
            // passes no other services.
            ProposalService.ForceDeleteProposal(internalProposalId);
        }

        public Tuple<GlobalAttributes, LocalAttributes> GetAttributes(Guid configurationItemID, int[] path)
        {
            // Returns global and local attributes together as a tuple for the configuration item,
            // with the int path forwarded unchanged.
            return ProposalService.GetAttributes(configurationItemID, path);
        }
        #endregion Proposal
    }
}
