using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using UserRoleAssignment = ZENSANIA.DataTransfer.DTO.Common.UserRoleAssignment;
using DataTransferObjects = ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using LoadProposalUserRightEnums = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LoadProposalUserRightEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services;

/// <summary>
/// Contract for proposals: entity access, assigned roles and permissions, configuration loading and
/// locking, attributes, calculation data, customer data, filtered lists and release status. Most
/// members come in a sync and an async form with the same meaning.
/// </summary>
public interface IProposalService
{
    #region Proposal entity

    /// <summary>
    /// Gets a proposal by its internal ID.
    /// </summary>
    /// <param name="parameter">The GetProposalArgs argument package for accessing the server service.</param>
    Result<DataTransferObjects.Entity.Proposal> GetProposal(GetProposalArgs parameter);

    /// <summary>
    /// Gets a proposal by its internal ID.
    /// </summary>
    /// <param name="parameter">The GetProposalArgs argument package for accessing the server service.</param>
    Task<Result<DataTransferObjects.Entity.Proposal>> GetProposalAsync(GetProposalArgs parameter);

    /// <summary>
    /// Returns the index of a proposal within a queried list, for example so a grid can select the
    /// row that holds it.
    /// </summary>
    Task<Result<GetProposalIndexReturnArgs>> GetProposalIndexAsync(GetProposalIndexArgs args);

    /// <summary>
    /// Returns one page of proposals with the query result data, built from the arguments.
    /// </summary>
    Result<ApplyQueryResult<List<DataTransferObjects.Entity.Proposal>>> GetProposalList(GetProposalListArgs parameter);

    /// <summary>
    /// Async form of GetProposalList with the same arguments and result.
    /// </summary>
    Task<Result<ApplyQueryResult<List<DataTransferObjects.Entity.Proposal>>>> GetProposalListAsync(GetProposalListArgs parameter);

    /// <summary>
    /// For each distinct value of a proposal field, returns the value paired with a count, for
    /// example to fill filter drop-downs.
    /// </summary>
    Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetUniqueValuesAsync(GetProposalUniqueValuesArgs args);

    /// <summary>
    /// Creates a proposal from the argument package and returns it as IProposal wrapped in a Result
    /// that carries any error.
    /// </summary>
    Result<IProposal> CreateNewProposal(CreateNewProposalArgs args);

    /// <summary>
    /// Async form of CreateNewProposal(CreateNewProposalArgs).
    /// </summary>
    Task<Result<IProposal>> CreateNewProposalAsync(CreateNewProposalArgs args);

    /// <summary>
    /// Drops cached proposal data selected by the parameter, so that later reads load it again
    /// instead of using stale values.
    /// </summary>
    Result InvalidateCache(InvalidateCacheParameter parameter);

    /// <summary>
    /// Async form of InvalidateCache with the same parameter.
    /// </summary>
    Task<Result> InvalidateCacheAsync(InvalidateCacheParameter parameter);

    #endregion

    #region User roles and permissions

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to save the role for a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Result SaveProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to save the role for a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Task<Result> SaveProposalUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to load the assigned roles for a specific proposal.
    /// </summary>
    /// <param name="internalProposalId">The <see cref="Guid"/> that identifies the requested proposal</param>
    Result<List<UserRoleAssignment>> LoadProposalUserRoleAssignments(Guid internalProposalId);

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to load the assigned roles for a specific proposal.
    /// </summary>
    /// <param name="internalProposalId">The <see cref="Guid"/> that identifies the requested proposal</param>
    Task<Result<List<UserRoleAssignment>>> LoadProposalUserRoleAssignmentsAsync(Guid internalProposalId);

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to delete an assigned role from a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Result DeleteProposalUserRoleAssignment(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Proposals can have persons assigned to them. These can have different roles. Use this method to delete an assigned role from a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Task<Result> DeleteProposalUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Returns the permissions of the current user for the proposal.
    /// </summary>
    /// <param name="internalProposalID">The <see cref="Guid"/> that identifies the requested proposal</param>
    Result<RolePermissionInfo> LoadProposalPermissions(Guid internalProposalID);

    /// <summary>
    /// Returns the permissions of the current user for the proposal.
    /// </summary>
    /// <param name="internalProposalID">The <see cref="Guid"/> that identifies the requested proposal</param>
    Task<Result<RolePermissionInfo>> LoadProposalPermissionsAsync(Guid internalProposalID);

    #endregion

    #region CurrentProposal

    /// <summary>
    /// Returns the proposal that the user has currently chosen to work with.
    /// </summary>
    Proposal CurrentProposal { get; set; }

    #endregion

    #region Get proposals

    /// <summary>
    /// Returns the proposals of one project. Passing project infos that are already loaded lets the
    /// implementation use them instead of loading them again.
    /// </summary>
    Proposals GetProposals(Guid projectID, IEnumerable<ProjectInfo> loadedProjectInfos = null);
    /// <summary>
    /// Returns the favorite proposals of the given user; ClearFavoritesCache exists to discard a
    /// cached result.
    /// </summary>
    Proposals GetFavoriteProposals(LBUser currentUser);
    /// <summary>
    /// Discards cached favorites so that the next GetFavoriteProposals reads them fresh.
    /// </summary>
    void ClearFavoritesCache();
    /// <summary>
    /// Filtered query returning proposal infos for a grid; the grid settings choose the columns and
    /// the filter settings choose the rows.
    /// </summary>
    Result<ProposalInfos> GetProposalInfosByFilter(
        ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
        ProposalFilterLoadSettings proposalFilterLoadSettings);

    /// <summary>
    /// Builds a proposal around the given root configuration nodes, without an ID taken from
    /// storage.
    /// </summary>
    Proposal CreateDummyProposal(List<TreeStructureItem<ConfigurationItem>> rootNodes);
    /// <summary>
    /// Deprecated. Use GetProposal(GetProposalArgs args) instead.
    /// </summary>
    [Obsolete("Use GetProposal(GetProposalArgs parameter) instead")]
    Proposal GetProposal(Guid internalProposalId, bool doNotUseCache = false);



    /// <summary>
    /// Returns the proposal from the data repository. No caching is done in this case and the editor always gets the current values. Method can be used from web client and windows client.
    /// </summary>
    /// <param name="proposalID">The proposal ID that identifies the requested proposal</param>
    /// <returns><see cref="Proposal"/></returns>
    Proposal GetProposalByProposalID(string proposalID);

    /// <summary>
    /// Load a configuration from the current proposal.
    /// </summary>
    /// <returns>An instance of <see cref="CoreErrorInfo"/> or null for success.</returns>
    CoreErrorInfo LoadConfiguration(Proposal proposal, bool dontSetProposalAsCurrentProposal = false,
        bool forceCompleteLoadForConcurrentEngineering = false);

    /// <summary>
    /// Overload that takes all load options as one parameter object. As with the other overload, a
    /// null return means success.
    /// </summary>
    CoreErrorInfo LoadConfiguration(LoadConfigurationParameters loadConfigurationParameters);

    /// <summary>
    /// Loads the configuration in edit mode. The server does not cache any edit states if the configuration has not been loaded or locked. 
    /// When GetConfiguration is called by the editor, the server cannot verify whether the caller has first locked the configuration for editing. 
    /// </summary>
    /// <param name="proposalID">The proposal internal ID <see cref="Guid"/></param>
    /// <param name="errorMessage">The error message or null of response is OK</param>
    /// <returns>If sucesss the loaded configuration, else null. 
    /// The configuration must first be loaded in the editor.</returns>
    Configuration GetConfiguration(Guid proposalID, out string errorMessage);

    /// <summary>
    /// If the configuration has not been loaded before, this method loads the configuration in edit mode.
    /// It is recommended to use this method in the editor, as the server does not cache the state when GetConfiguration is called by the editor.
    /// </summary>
    /// <param name="proposalID">The <see cref="Guid"/> of the proposal for which to load the configuration</param>
    /// <param name="errorMessage">The error message or null of response is OK</param>
    /// <returns>If sucesss the loaded configuration, else null</returns>
    Configuration LoadConfiguration(Guid proposalID, out string errorMessage);

    #endregion

    #region Calculation
    /// <summary>
    /// Get the calculation data for the configuration nodes of the proposal. 
    /// </summary>
    /// <param name="internalProposalId">the proposalID to load the calculationdata for</param>
    /// <param name="viewName">The name of the calculation view</param>
    /// <param name="language">the language to be used</param>
    /// <param name="userID">The user ID. may be Guid.empty</param>
    CalculationData GetCalculationDataForProposal(Guid internalProposalId, string viewName, string language, Guid userID);

    #endregion

    #region Customer

    /// <summary>
    /// Sets up the customer data on a proposal object the caller already holds; the overload taking
    /// a Guid returns a ProposalReturns instead.
    /// </summary>
    void InitializeCustomer(Proposal proposal);

    /// <summary>
    /// Initializes the customer for the proposal
    /// </summary>
    /// <param name="proposalID">ID of proposal</param>
    /// <returns>Return object of proposal</returns>
    ProposalReturns InitializeCustomer(Guid proposalID);

    /// <summary>
    /// Loads all Companies, Persons and Owners from the data set of the proposal.
    /// The results are cached to improve performance.
    /// The method can be called multiple times. The caches for Companies, Persons and Owners are not reloaded and reset if they are already loaded with data.
    /// </summary>
    /// <param name="proposal">Proposal for which the Companies, Persons and Owners should be loaded in the internal Cache.</param>
    void LoadCompaniesPersonsAndOwners(Proposal proposal);

    /// <summary>
    /// Saves the customer data of the proposal; a null or error-free CoreErrorInfo is expected on
    /// success.
    /// </summary>
    CoreErrorInfo SaveProposalCustomer(Proposal proposal);
    /// <summary>
    /// Saves the customer data like SaveProposalCustomer, but returns a ProposalReturns object
    /// instead of the error info.
    /// </summary>
    ProposalReturns SaveProposalCustomerThin(Proposal proposal);
    #endregion

    #region Create, delete, edit

    /// <summary>
    /// Deletes the proposal, deletes the associated persons and companies.
    /// </summary>
    /// <param name="proposalID">The proposal id.</param>
    /// <param name="lbUsersService">User service instance</param>
    /// <param name="companiesAndPersonsService">Company and person service instance</param>
    /// <param name="scriptingService">Scripting service instance</param>
    /// <param name="errorMessage">An error message if an error occurs</param>
    /// <returns>True, if request was successful and proposal deleted, otherwise false</returns>
    bool DeleteProposal(string proposalID, ILBUsersService lbUsersService, ICompaniesAndPersonsService companiesAndPersonsService, IScriptingService scriptingService, out string errorMessage);

    /// <summary>
    /// Deletes the proposal by its internal ID. Unlike DeleteProposal it takes no services and
    /// reports no error message.
    /// </summary>
    void ForceDeleteProposal(Guid internalProposalId);

    /// <summary>
    /// Create a new proposal.
    /// </summary>
    /// <param name="createNewProposalIdArgs">ID container <see cref="CreateNewProposalIdArgs"/></param>
    /// <param name="newProposalId">Newly created proposal ID</param>
    /// <param name="proposalIdMainPart">Proposal ID's main part (for example "P-0001")</param>
    /// <param name="proposalIdAppendixPart">Proposal ID's appendix part (for example ".2")</param>
    /// <param name="userId">User ID</param>
    /// <param name="currentClientDetails">Client details</param>
    /// <param name="errorMessageInfo">Error message containter <see cref="MessageInfo"/></param>
    Proposal CreateNewProposal(CreateNewProposalIdArgs createNewProposalIdArgs, 
        string newProposalId, 
        string proposalIdMainPart, 
        string proposalIdAppendixPart, 
        Guid userId, 
        ClientDetails currentClientDetails,
        out MessageInfo errorMessageInfo);

    /// <summary>
    /// Creates a new proposal in the given (saved) project under a generated proposal ID, valid until the given date.
    /// Throws when the proposal cannot be created.
    /// </summary>
    Proposal CreateNewProposal(Project project, string modelId, string colorVariantId, string showroomVariantId, DateTime validUntil);

    /// <summary>
    /// Gets attributes (local and global) for a specified component (configuration item).
    /// </summary>
    /// <param name="configurationItemID">The  <see cref="Guid"/>of the component</param>
    /// <param name="path">specifies the path for which the attributes are to be loaded ("0/2" means child 2 of root 0) </param>
    /// <returns>Result containing the attributes</returns> 
    Tuple<GlobalAttributes, LocalAttributes> GetAttributes(Guid configurationItemID, int[] path);

    /// <summary>
    /// Loads the global attributes of many components in one call, keyed by component ID.
    /// </summary>
    GlobalAttributesDictionary GetGlobalAttributes(IList<Guid> componentIDs);
    /// <summary>
    /// Loads the local attributes of many components in one call, keyed by component ID.
    /// </summary>
    LocalAttributesDictionary GetLocalAttributes(IList<Guid> componentIDs);

    /// <summary>
    /// Load the local and global attribute for an specified component. 
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    void LoadAttributes(ConfigurationItem configurationItem);

    /// <summary>
    /// Load the local attributes for a specified component.
    /// </summary>
    /// <param name="configurationItem">The configuration item.</param>
    void LoadLocalAttributes(ConfigurationItem configurationItem);
    /// <summary>
    /// Returns the local attributes of every component in the proposal in one dictionary.
    /// </summary>
    LocalAttributesDictionary LoadAllLocalAttributes(Guid internalProposalId);

    /// <summary>
    /// Load the global attributes for a specified component. 
    /// </summary>
    /// <param name="configurationItem">The configuration item for which the global attributes should be loaded.</param>
    void LoadGlobalAttributes(ConfigurationItem configurationItem);

    /// <summary>
    /// Writes edited calculation cells; the ResultType tells whether the write succeeded.
    /// </summary>
    ResultType SaveCalculationInputData(IEnumerable<CellDataObjectUpdateInfo> data);


    /// <summary>
    /// Replaces the header texts of the given calculation columns with values specific to the
    /// proposal; the column definitions are passed in and changed by the call.
    /// </summary>
    Result SubstituteCalculationColumnDefinitionsHeaders(IEnumerable<ViewColumnDefinition> viewColumnDefinitions, Guid internalProposalID);
    #endregion

    #region GetProposals

    /// <summary>
    /// Returns the proposals that match the given filter conditions.
    /// </summary>
    /// <returns>Collection of Proposal instances</returns>
    Proposals GetProposalsByFilterConditions(Dictionary<string, object> filterConditions);


    /// <summary>
    /// Return proposals filtered by the given filter.
    /// </summary>
    /// <param name="filterProposal">This controls the fields for which this method should be filtered for and the range of records that should be returned.</param>
    /// <param name="loadedProjectInfos">Already loaded project infos, if any.</param>
    /// <param name="mustAddFavorites">Whether the favorite proposals are to be added.</param>
    /// <returns>A collection containing the proposals that match the fields of the passed in filter argument.</returns>
    Proposals GetProposalsByFilter(FilterQuery filterProposal, IEnumerable<ProjectInfo> loadedProjectInfos = null, bool mustAddFavorites = false);


    /// <summary>
    /// Overload that takes filter load settings and returns a response object instead of a
    /// Proposals collection.
    /// </summary>
    ProposalsResponse GetProposalsByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings);


    /// <summary>
    /// Returns component infos for the proposals that match the filter settings.
    /// </summary>
    Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings);

    /// <summary>
    /// Same as GetProposalComponentInfosByFilter() but uses the given grid property and value list settings.
    /// </summary>
    Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(
        ProposalGridPropertyAndValueListSettings proposalGridPropertyAndValueListSettings,
        ProposalFilterLoadSettings proposalFilterLoadSettings);

    /// <summary>
    /// Gets proposals by the specified proposal ID list.
    /// </summary>
    /// <param name="proposalIds">The proposal ids.</param>
    /// <param name="currentUser">The LBUser.</param>
    /// <param name="listProposalUserRightEnums">The list of <see cref="LoadProposalUserRightEnums"/>.</param>
    /// <returns>proposal instances.</returns>
    Proposals GetProposals(List<Guid> proposalIds, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums);

    #endregion
    #region Proposal edit

    /// <summary>
    /// Starts tracking changes on the proposal; call it before editing, because EndUpdate builds
    /// its change set from the state recorded here.
    /// </summary>
    void BeginUpdate(Proposal proposal);

    /// <summary>
    /// Ends tracking started by BeginUpdate and returns the changes made since then, ready for
    /// ProcessProposalChangeSet.
    /// </summary>
    ProposalChangeSet EndUpdate(Proposal proposal);

    /// <summary>
    /// Processes the proposal change set.
    /// </summary>
    /// <param name="proposal">the proposal containing the data</param>
    /// <param name="propsoalChangeSet">the change set to apply</param>
    void ProcessProposalChangeSet(Proposal proposal, ProposalChangeSet propsoalChangeSet);

    /// <summary>
    /// Persists the proposal and returns the error info of the save.
    /// </summary>
    CoreErrorInfo Save(Proposal proposal);

    /// <summary>
    /// Sets or releases the lock on a proposal according to lockingMode. If another user holds the
    /// lock, lockedByUserID tells who; otherwise it may be null.
    /// </summary>
    CoreErrorInfo SetLockOnProposal(ILBUsersService lbUsersService, Guid internalProposalID, LockingMode lockingMode, ClientDetails currentClientDetails, out Guid? lockedByUserID);


    /// <summary>
    /// Cleans up after working with a proposal.
    /// </summary>
    /// <param name="cleanUpArgs">The arguments of the proposal clean up.</param>
    /// <returns><see cref="Result"/>. In case of a failure the return value contains an error with message and detail message.</returns>
    Result ProposalCleanUp(ProposalCleanUpArgs cleanUpArgs);

    /// <summary>
    /// Cleans up after working with a proposal.
    /// </summary>
    /// <param name="cleanUpArgs">The arguments of the proposal clean up.</param>
    /// <returns><see cref="Result"/>. In case of a failure the return value contains an error with message and detail message.</returns>
    Task<Result> ProposalCleanUpAsync(ProposalCleanUpArgs cleanUpArgs);
    /// <summary>
    /// Builds grid rows for proposals. With an internalProposalID only that row is built; passing
    /// proposals that are already loaded lets the implementation skip loading them again.
    /// </summary>
    List<ProposalInfo> GetProposalsGridPropertyAndValueList(ProposalGridPropertyAndValueListSettings settings, Guid? internalProposalID, Proposals loadedProposals = null);


    /// <summary>
    /// Loads the custom definition values into the given proposal object.
    /// </summary>
    void LoadCustomDefinitionValues(Proposal proposal);

    /// <summary>
    /// Applies a company change and lets the scripting service react to it. Failure is reported
    /// through errorMessage, so callers must check it.
    /// </summary>
    void CompanyChangedInProposal(IScriptingService scriptingService, ChangeCompanyArgs changeCompanyArgs, out string errorMessage);

    /// <summary>
    /// Returns the proposals that share an ID main part with the given one, mapping each appendix
    /// number to the internal proposal ID.
    /// </summary>
    Dictionary<int, Guid> GetProposalAppendixList(Proposal lastProposal);

    /// <summary>
    /// Sets a flag on the configuration that records whether any of its items carries a specialized
    /// long text.
    /// </summary>
    void SetHasAnySpecializedLongTextFlag(Configuration configuration);

    /// <summary>
    /// When a user logs off in a client, all locks that the user is holding are cleared otherwise the proposals remain locked.
    /// </summary>
    /// <param name="UserId">Internal id the user that should have his locked proposals cleared</param>
    /// <param name="currentClientDetails">The current client context an instance of <see cref="ClientDetails"/></param>
    CoreErrorInfo ClearAllLocksForUser(Guid UserId, ClientDetails currentClientDetails);
    #endregion

    #region Proposal

    /// <summary>
    /// Puts the proposal into view-only mode on the client, so it can be seen but not edited.
    /// </summary>
    void SetProposalViewOnlyOnClient();
    /// <summary>
    /// Finds attributes whose description matches the text. When language is null, the language
    /// actually used is chosen by the implementation.
    /// </summary>
    FindAttributeInfos FindAttributesByDescription(string description, string language = null);
    /// <summary>
    /// Returns the values found for the named attribute in the given language.
    /// </summary>
    FindAttributeValueInfos GetFindAttributeValuesByName(string attributeName, string language);
    /// <summary>
    /// Sets the release status of the proposal and returns a Validity inside a Result; preferred
    /// over the obsolete overload.
    /// </summary>
    Result<Validity> SetProposalReleaseStatus(Guid internalProposalId,
        ProposalStatusFixedEnum proposalStatusFixedEnum);
    /// <summary>
    /// Deprecated. Use SetProposalReleaseStatus(Guid internalProposalId, ProposalStatusFixedEnum proposalStatusFixedEnum) instead.
    /// </summary>
    [Obsolete("Use SetProposalReleaseStatus(Guid, ProposalStatusFixedEnum) instead")]
    CoreErrorInfo SetProposalReleaseStatus(ProposalStatusFixedEnum proposalStatusFixedEnum, Proposal proposal = null);

    /// <summary>
    /// Moves the proposals to the target project and returns the IDs that were moved. For each
    /// proposal that could not be moved, a text explaining why is added to reasons.
    /// </summary>
    List<Guid> MoveProposalsToProject(List<DataTransferObjects.Entity.Proposal> proposals, DataTransferObjects.Entity.Project targetProject,
        out List<string> reasons);
    /// <summary>
    /// Same as the overload above, but takes proposal infos and a core Project instead of transfer
    /// objects.
    /// </summary>
    List<Guid> MoveProposalsToProject(ProposalInfos proposals, Project targetProject,
        out List<string> reasons);
    /// <summary>
    /// Makes the given proposal visible again, for example in lists where it was hidden.
    /// </summary>
    void MakeProposalVisible(Proposal proposal);

    #endregion

    #region Worksheet

    /// <summary>
    /// Returns product infos, including their global attributes, for the listed elements of the
    /// proposal.
    /// </summary>
    List<ContainerProductInfo> LoadProductInfosWithGlobalAttributes(Guid internalProposalId, List<Guid> internalElementIDs);


    /// <summary>
    /// Returns the filter values currently active in the client, keyed by field ID, so scripting
    /// can react to them.
    /// </summary>
    Dictionary<string, object> GetCurrentProposalFilterValues();

    /// <summary>
    /// Tells whether the named filter field holds a boolean value, for example a check box field.
    /// </summary>
    bool RepresentsBooleanValue(string fieldName);
    #endregion

    /// <summary>
    /// Sets a custom value of the proposal from an entry "Name=Value".
    /// </summary>
    void AddProposalCustomDefinitionValue(Guid internalProposalId, string value, Proposal proposal = null);

    /// <summary>
    /// Adds the technologies named in the text (separated by ';', ',' or line breaks) that the proposal does not have yet.
    /// </summary>
    void AddTechnologies(Guid internalProposalId, string technologies, Proposal proposal = null);

    /// <summary>
    /// Adds the post-calculation cost items of the proposal that the value names ("LBID:id" or the id) to the proposal's configuration.
    /// </summary>
    void ImportCalculationData(Guid internalProposalId, string value, Proposal proposal = null);
}
