using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using DataTransferObjects = ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services;


/// <summary>
/// Interface representing the project service
/// </summary>
public interface IProjectService
{
    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to save the role for a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Result SaveProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to save the role for a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Task<Result> SaveProjectUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to load the assigned roles for a specific project.
    /// </summary>
    /// <param name="internalProjectID">The <see cref="Guid"/> that identifies the requested project</param>
    /// <returns>List of UserRoleAssignment</returns>
    Result<List<UserRoleAssignment>> LoadProjectUserRoleAssignments(Guid internalProjectID);

    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to load the assigned roles for a specific project.
    /// </summary>
    /// <param name="internalProjectID">The <see cref="Guid"/> that identifies the requested project</param>
    /// <returns>List of UserRoleAssignment</returns>
    Task<Result<List<UserRoleAssignment>>> LoadProjectUserRoleAssignmentsAsync(Guid internalProjectID);

    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to delete an assigned role from a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Result DeleteProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// Projects can have persons assigned to them. These can have different roles. Use this method to delete an assigned role from a person.
    /// </summary>
    /// <param name="userRoleAssignment">The user role assignment</param>
    Task<Result> DeleteProjectUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment);

    /// <summary>
    /// A Project has usually effective permissions associated to the current user which are based on his user rights. This method returns the permissions for the project.
    /// </summary>
    /// <param name="internalProjectID">The <see cref="Guid"/> that identifies the requested project</param>
    /// <returns>RolePermissionInfo</returns>
    Result<RolePermissionInfo> LoadProjectPermissionsInherited(Guid internalProjectID);

    /// <summary>
    /// A Project has usually effective permissions associated to the current user which are based on his user rights. This method returns the permissions for the project.
    /// </summary>
    /// <param name="internalProjectID">The <see cref="Guid"/> that identifies the requested project</param>
    /// <returns>RolePermissionInfo</returns>
    Task<Result<RolePermissionInfo>> LoadProjectPermissionsInheritedAsync(Guid internalProjectID);
    
    /// <summary>
    /// Method to create a new project.
    /// </summary>
    /// <param name="newProjectId">The ID to be used for the new project.</param>
    /// <param name="errorMessageInfo">The error message info if the project could not be created.</param>
    Project CreateNewProject(string newProjectId, out MessageInfo errorMessageInfo);


    /// <summary>
    /// Returns the list of project infos.
    /// </summary>
    /// <returns>List of ProjectInfo</returns>
    List<ProjectInfo> GetProjectInfos();


    /// <summary>
    /// Calls the method LoadProjects() from project data access.
    /// It returns all non hidden projects. Hidden projects are projects in which a root node proposal has a configurationstate of -1, for example Concurrent Engineering Project.
    /// To see all projects without filtering, the method GetProjectsWithFilter() must be used.
    /// Also the method can also add the companies and returns the custom definition values.
    /// </summary>
    Projects GetProjects(bool includeCustomDefinitionValues = false, bool includeCompanies = false);
    
    
    /// <summary>
    /// Returns a project from the data repository, i.e. via web client call. No caching is done in this case and the editor always gets the current values. Method can be used from web client and windows client.
    /// </summary>
    Project GetProjectFromDataRepository(Guid projectId);


    /// <summary>
    /// Returns a project.
    /// </summary>
    Project GetProject(Guid projectId);

    
    /// <summary>
    /// Returns the summary info of one project, identified by its internal Guid rather than by the
    /// visible project ID string.
    /// </summary>
    ProjectInfo GetProjectInfo(Guid projectId);
   
    
    /// <summary>
    /// Loads the infos for several projects in one call. The list holds internal project IDs; the
    /// shape of the returned collection for an empty list or for unknown IDs is not fixed by this
    /// contract.
    /// </summary>
    ProjectInfos GetProjectInfoList(List<Guid> internalProjectIds);


    /// <summary>
    /// Persists the project and reports failure through the returned CoreErrorInfo instead of
    /// throwing. The custom definition values are written too unless includeCustomDefinitionValues
    /// is false, which leaves them as stored.
    /// </summary>
    CoreErrorInfo SaveProject(Project project, bool includeCustomDefinitionValues = true);

    /// <summary>
    /// Saves each project as SaveProject does; stops at the first failure and returns it (null when all were saved).
    /// </summary>
    CoreErrorInfo SetProjects(List<Project> projects);


    /// <summary>
    /// Returns the custom definition values stored for the project with the given internal ID.
    /// </summary>
    ProjectCustomDefinitionValues GetProjectCustomDefinitionValues(Guid projectID);


    /// <summary>
    /// Unlike GetProjects(), this applies only the given filter and does not drop hidden projects.
    /// Use it when projects whose root proposal has configuration state -1 must be visible too.
    /// </summary>
    TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filter);
    
    /// <summary>
    /// Calls the method LoadProjects() from project data access.
    /// It returns all non hidden projects. Hidden projects are projects in which a root node proposal has a configurationstate of -1, for example Concurrent Engineering Project.
    /// To see all projects without filtering, the method GetProjectsWithFilter() must be used.
    /// </summary>
    /// <returns>Collection of Project instances</returns>
    Projects GetProjects();


    /// <summary>
    /// Returns project infos as a lazily typed sequence; callers that enumerate more than once
    /// should materialize it first.
    /// </summary>
    IEnumerable<ProjectInfo> LoadProjectInfos();


    /// <summary>
    /// Method to build an initialized project. It is given back to client, which open a dialog to create a new project.
    /// </summary>
    Project BuildInitializedProject(Guid? parentId);


    /// <summary>
    /// Deletes the project by its internal ID and returns the error info of the operation.
    /// </summary>
    CoreErrorInfo DeleteProject(Guid internalProjectID);

    /// <summary>
    /// Builds the rows for the project grid. The settings decide which columns and values are
    /// loaded, and the result is observable so a bound grid follows changes.
    /// </summary>
    ObservableCollection<ProjectInfo> LoadProjectGridPropertyAndValueList(ProjectGridLoadSettings projectGridLoadSettings);


    /// <summary>
    /// Builds the grid row for a single project from data the caller has already loaded (custom
    /// definitions, view columns, column templates, sys codes), so the row matches the full grid
    /// without reloading those. loginCultureInfoName selects the culture used for the displayed
    /// values.
    /// </summary>
    ProjectInfo GetSelectedProjectGridPropertyAndValueList(CustomDefinitionInfos customDefinitionInfos, SystemViews systemViewColumnTemplateItemList, Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProjectViewColumnTemplates, SysCodes sysCodes, Guid selectedInternalProjectID, string loginCultureInfoName);

    /// <summary>
    /// Applies a company change to the project and lets the scripting service react to it. Failure
    /// is reported through errorMessage rather than an exception, so callers must check it.
    /// </summary>
    void CompanyChangedInProject(Project project, IScriptingService scriptingService, ChangeCompanyArgs changeCompanyArgs, out string errorMessage);
   
    /// <summary>
    /// Sets the lock on the project to false.
    /// </summary>
    CoreErrorInfo RemoveLockProject(Guid projectID);

   
    /// <summary>
    /// Return true if the project id is already existing - useful to avoid duplicate id's
    /// </summary>
    bool ExistsProjectId(string projectId);

    /// <summary>
    /// Fills the companies, persons and owners of the given project in place; the method returns
    /// nothing.
    /// </summary>
    void LoadCompaniesPersonsAndOwners(Project project);

    /// <summary>
    /// Returns the filter values that are currently active in the client so the solution team 
    /// can react with the scripting to the values. e.g. hide an element in UI when a value of false is set for a check box field 
    /// </summary>
    /// <returns>A dictionary with the field ID as key and the value of the field as value</returns>
    Dictionary<string, object> GetCurrentProjectFilterValues();

    /// <summary>
    /// Gets a project by its internal ID.
    /// </summary>
    /// <param name="parameter">The GetProjectArgs argument package for accessing the server service.</param>
    /// <returns>DataTransfer.DTO.Result of either success with the requested project or an error containing 
    /// a Error-Message and Error-Detail-Message</returns>
    Result<DataTransferObjects.Entity.Project> GetProject(GetProjectArgs parameter);
    /// <summary>
      /// Gets a project by its internal ID.
      /// </summary>
      /// <param name="parameter">The GetProjectArgs argument package for accessing the server service.</param>
      /// <returns>DataTransfer.DTO.Result of either success with the requested project or an error containing 
      /// a Error-Message and Error-Detail-Message</returns>
    Task<Result<DataTransferObjects.Entity.Project>> GetProjectAsync(GetProjectArgs parameter);

    /// <summary>
    /// Returns a page of projects together with the query result data used by list views.
    /// </summary>
    Task<Result<ApplyQueryResult<List<DataTransferObjects.Entity.Project>>>> GetProjectListAsync(GetProjectListArgs args);
    /// <summary>
    /// For each distinct value of a project field, returns the value paired with a count, for
    /// example to fill filter drop-downs.
    /// </summary>
    Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetProjectUniqueValuesAsync(GetProjectUniqueValuesArgs args);
    /// <summary>
    /// Returns the index of a project within a queried list, for example so a grid can jump to the
    /// row that holds it.
    /// </summary>
    Task<Result<GetProjectIndexReturnArgs>> GetProjectIndexAsync(GetProjectIndexArgs args);
    /// <summary>
    /// Sets a custom value of the project from an entry "Name=Value" (as pricing requirement when requirement is set).
    /// </summary>
    void AddProjectCustomDefinitionValue(Guid internalProjectId, string value, bool requirement = false, Project project = null);
    /// <summary>
    /// Sets the custom values of the project from entries "Name=Value" separated by ';' or line breaks.
    /// </summary>
    void AddProjectCustomDefinitionValues(Guid internalProjectId, string values, bool requirement = false, Project project = null);
    /// <summary>
    /// Sets the custom value that the data item names (PropertyName) to the data item's value.
    /// </summary>
    void AddProjectCustomDefinitionValues(Guid internalProjectId, DataTransferObjects.CrmGateway.CrmGatewayLeegooBuilderDataItem dataItem, bool requirement = false, Project project = null);
}
