/*
 * Loads projects and their user role assignments for the current login user, and builds the rows
 * of the project grid. Dependencies come in through the constructor, except the program event and
 * favorites services, which are resolved lazily from the Autofac context.
 * LoadProjectGridPropertyAndValueList first turns the grid's column templates into a list of
 * property paths. It then loads the visible project headers with customer and supplier lookup
 * tables, and optionally custom definition values in one bulk call. A script hook may filter the
 * projects before each project is turned into a ProjectInfo and lock owners are attached. The
 * synchronous methods block on their async counterparts through SynchronousAsyncRunner.
 */
using Autofac;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using LoadProjectUserRightEnums = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LoadProjectUserRightEnums;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService : ServiceBase, IProjectService
    {
        #region Properties

        /// <summary>
        /// Resolved from the component context on first access and kept in _programEventService, so
        /// later accesses reuse that instance.
        /// </summary>
        IProgramEventService ProgramEventService =>
            _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>());

        /// <summary>
        /// Resolved lazily on first access in the same way and cached in _favoritesService.
        /// </summary>
        IFavoritesService FavoritesService =>
            _favoritesService ?? (_favoritesService = _componentContext.Resolve<IFavoritesService>());

        /// <summary>
        /// Not cached: every access calls GetListOfProjectUserRightEnums again and builds a new
        /// list.
        /// </summary>
        List<LoadProjectUserRightEnums> ListProjectUserRightEnums => GetListOfProjectUserRightEnums();

        /// <summary>
        /// Also rebuilt on every access through SetListOfProposalUserRightEnums.
        /// </summary>
        List<LoadProposalUserRightEnums> ListProposalUserRightEnums => SetListOfProposalUserRightEnums();

        /// <summary>
        /// Each access queries _lbUsersService again, so code that reads this several times
        /// performs several lookups.
        /// </summary>
        LBUser CurrentLBUser => _lbUsersService.GetLBUserForUserID(LoginUserID, false);

        /// <summary>
        /// Falls back to Guid.Empty when the identity has no login user, so callers get an empty
        /// Guid rather than null.
        /// </summary>
        Guid LoginUserID => IdentityService.LoginUserID ?? Guid.Empty;

        /// <summary>
        /// Gets or sets the project filter settings of the Project Entity List View.
        /// </summary>
        /// <value>The project filter settings.</value>
        FilterControlItemValues ProjectFilterValues
        {
            // Getter and setter use the same session key, the property name, so the value persists
            // for the session across service calls.
            get => _cachingService.SessionData.Get<FilterControlItemValues>(nameof(ProjectFilterValues));
            set => _cachingService.SessionData.Store(nameof(ProjectFilterValues), value);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the injected services. ProgramEventService and FavoritesService are deliberately
        /// not injected and are resolved later through componentContext.
        /// </summary>
        public ProjectService(IServerValidator serverValidator,
            ILBUsersService lbUsersService,
            IComponentContext componentContext,
            IComplementTableService complementTableService,
            IProposalService proposalService,
            ICompaniesAndPersonsService companiesAndPersonsService,
            IIdentityService identityService,
            ICachingService cachingService,
            ChecksumValidator checksumValidator,
            LeegooContextFactory dbFactory,
            RolePermissionLoader rolePermissionLoader)
            : base(identityService)
        {
            _serverValidator = serverValidator;
            _lbUsersService = lbUsersService;
            _complementTableService = complementTableService;
            _proposalService = proposalService;
            _companiesAndPersonsService = companiesAndPersonsService;
            _cachingService = cachingService;
            _checksumValidator = checksumValidator;
            _dbFactory = dbFactory;
            _rolePermissionLoader = rolePermissionLoader;
            _componentContext = componentContext;
            _logger = LogManager.GetCurrentClassLogger();
        }

        #endregion

        #region IProjectService Members

        /// <summary>
        /// Loads exactly the requested projects, ordered by the PRJNUM column. internalProjectIds
        /// must not be null, because ToArray is called on it.
        /// </summary>
        public IList<Project> LoadProjects(List<Guid> internalProjectIds)
        {
            IProjectsRepository repository = IdentityService.Repository<IProjectsRepository>();
            var fq2Project = new Filter2Project
            {
                OrderBy = "PRJNUM",
                RequestedProjects = internalProjectIds.ToArray()
            };

            return repository.GetProjectsWithFilter(fq2Project);
        }

        /// <summary>
        /// Returns every access row for the project, sorted by role. A row without a user maps to
        /// Guid.Empty. Exceptions are logged and returned as an Error result instead of being
        /// thrown.
        /// </summary>
        public async Task<Result<List<UserRoleAssignment>>> LoadProjectUserRoleAssignmentsAsync(Guid internalProjectID)
        {
            try
            {
                #region DbContext Entity
                // The context is created per call and disposed asynchronously when the method
                // ends.
                await using var entity = _dbFactory.Create();
                #endregion
                // ToListAsync runs the query first, so the mapping to UserRoleAssignment happens
                // in memory rather than in SQL.
                var modelList = (await entity.ProjectUserAccess.Where(x => x.InternalProjectID == internalProjectID).OrderBy(x => x.UserAccessRole).ToListAsync()).Select(x => new UserRoleAssignment()
                {
                    UserAccessRole = x.UserAccessRole,
                    UserID = x.UserID ?? Guid.Empty,
                    ReferenceID = x.InternalProjectID
                }).ToList();
                return new Ok<List<UserRoleAssignment>>(modelList);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Blocking wrapper around DeleteProjectUserRoleAssignmentAsync for synchronous callers.
        /// </summary>
        public Result DeleteProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment)
        {
            return SynchronousAsyncRunner.Run(() => DeleteProjectUserRoleAssignmentAsync(userRoleAssignment));
        }

        public async Task<Result> DeleteProjectUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment)
        {
            try
            {
                #region DbContext Entity
                await using var entity = _dbFactory.Create();
                #endregion
                // The row must match role, project (taken from ReferenceID) and user together.
                // Only the first matching row is removed.
                ProjectUserAccess userRole = await entity.ProjectUserAccess.FirstOrDefaultAsync(x => x.UserAccessRole == userRoleAssignment.UserAccessRole
                                                                                              && x.InternalProjectID == userRoleAssignment.ReferenceID
                                                                                              && x.UserID == userRoleAssignment.UserID);
                // A missing assignment is reported as an Error result, not as an exception.
                if (userRole == null)
                    return new Error("Assignment for project and user not found");
                entity.ProjectUserAccess.Remove(userRole);
                await entity.SaveChangesAsync();
                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Blocking wrapper around LoadProjectPermissionsInheritedAsync.
        /// </summary>
        public Result<RolePermissionInfo> LoadProjectPermissionsInherited(Guid internalProjectID)
        {
            return SynchronousAsyncRunner.Run(() => LoadProjectPermissionsInheritedAsync(internalProjectID));
        }
        /// <summary>
        /// Delegates entirely to the role permission loader.
        /// </summary>
        public async Task<Result<RolePermissionInfo>> LoadProjectPermissionsInheritedAsync(Guid internalProjectID)
        {
            return await _rolePermissionLoader.LoadProjectPermissionsInheritedAsync(internalProjectID);
        }

        public IEnumerable<ProjectInfo> LoadProjectInfos()
        {
            // DebugStopWatch times the enclosed block under the given label.
            using (new DebugStopWatch("LoadProjectInfos"))
            {
                IProjectsRepository repository = IdentityService.Repository<IProjectsRepository>();
                // Only headers the current user may see under the computed right list are
                // returned. Each one is wrapped unchanged in a ProjectInfo.
                TrackableCollection<Project> projects = repository.LoadHeaders(CurrentLBUser, ListProjectUserRightEnums);

                List<ProjectInfo> projectInfos = new List<ProjectInfo>();

                foreach (Project project in projects)
                {
                    var projectInfo = new ProjectInfo(project);
                    projectInfos.Add(projectInfo);
                }

                return projectInfos;
            }
        }

        /// <summary>
        /// Builds one ProjectInfo per visible project for the grid. The columns come from the
        /// template list in projectGridLoadSettings, or from the default property list when none
        /// resolve. When FilterProject is set, only that project is turned into a row, although its
        /// favorites and parents are loaded too.
        /// </summary>
        public ObservableCollection<ProjectInfo> LoadProjectGridPropertyAndValueList(ProjectGridLoadSettings projectGridLoadSettings)
        {
            List<ProjectInfo> projectInfoList = new List<ProjectInfo>();
            var locateProjectInstancePropertyReflectionType = new LocateProjectInstancePropertyReflectionType(IdentityService);
            bool isDefaultPropertyList = false;
            List<string> propertyList = new List<string>();

            List<SystemView> systemViewColumnTemplateItemList = null;


            // Only templates for the "ProjectList" module are used, in SequentialNumber order, so
            // the order of propertyList follows the grid column order.
            if (projectGridLoadSettings.SystemViewColumnTemplateItemList != null && projectGridLoadSettings.SystemViewColumnTemplateItemList.Count > 0)
            {
                //SysViewCol => Available ProjectList

                systemViewColumnTemplateItemList = projectGridLoadSettings.SystemViewColumnTemplateItemList
                    .Where(x => x.ModuleName == "ProjectList")
                    .OrderBy(item => item.SequentialNumber)
                    .ToList();

                foreach (SystemView systemViewItem in systemViewColumnTemplateItemList)
                {
                    if (!string.IsNullOrEmpty(systemViewItem.FieldName))
                    {
                        var systemViewColumnTemplateItem = new SystemViewColumnTemplateItem();

                        // Field names that already contain "Project." are taken as they stand.
                        // Other names are normalized by CheckPropertyName against the template
                        // dictionary, which may yield null.
                        string formattedAndCheckedPropertyName = systemViewItem.FieldName.Contains("Project.")
                            ? systemViewItem.FieldName
                            : FormatAndCheckPropertyName.CheckPropertyName(systemViewItem.FieldName, projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates);
                        // A resolved name that is present in the dictionary selects that template.
                        // Otherwise the raw field name is used, further below.
                        systemViewColumnTemplateItem = formattedAndCheckedPropertyName != null && projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates.ContainsKey(formattedAndCheckedPropertyName)
                            ? projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates[formattedAndCheckedPropertyName]
                            : null;
                        if (systemViewColumnTemplateItem != null)
                        {
                            string propertyPath = systemViewColumnTemplateItem.PropertyPath;
                            propertyList.Add(propertyPath);
                            // The template object comes from the dictionary itself, so setting
                            // FormattedAndCheckedPropertyName here changes the shared dictionary
                            // entry.
                            systemViewColumnTemplateItem.FormattedAndCheckedPropertyName = FormatAndCheckPropertyName.GetProperty(systemViewColumnTemplateItem.PropertyPath, 1, projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates);
                        }

                        else
                        {
                            // A field named POSITION, compared case-insensitively through ToUpper,
                            // is skipped and never becomes a column.
                            if (systemViewItem.FieldName.ToUpper() != "POSITION")
                            {
                                string formattedPropertyName = systemViewItem.FieldName;
                                propertyList.Add(formattedPropertyName);
                            }
                        }
                    }

                }

                //Liste enthält keine Datenbankfeldnamen (z.B. all CustomDefinitions)
                if (propertyList.Count == 0)
                {
                    // Reached when every template had an empty FieldName or was POSITION. Unlike
                    // the branch without templates below, this path sets isDefaultPropertyList to
                    // true.
                    InsertDefaultPropertyList(propertyList);
                    isDefaultPropertyList = true;
                }

            }
            else
            {
                // No templates were supplied: the default columns are used, and
                // isDefaultPropertyList stays false.
                InsertDefaultPropertyList(propertyList);
            }

            TrackableCollection<Project> projects = null;

            Hashtable hashtableCustomers = null;
            Hashtable hashtableSuppliers = null;

            // Lookup of all users by UserID for the row builder. If an ID repeats, the first user
            // wins.
            Hashtable hashtableAllLBUsers = new Hashtable();
            foreach (LBUser lBUser in _lbUsersService.GetAllLBUsers())
            {
                if (!hashtableAllLBUsers.ContainsKey(lBUser.UserID))
                {
                    hashtableAllLBUsers.Add(lBUser.UserID, lBUser);
                }
            }

            //Set Filter
            if (projectGridLoadSettings.MustSetFilterByUserSettings)
            {
                //Gespeicherte Vorgauben holen falls Filtereinstellungen mit der letzten Rückmeldung nicht übergeben wurden!
                var userSetting = IdentityService.Repository<IUserSettingsRepository>()
                     .LoadByUserContextAndParameter(LoginUserID, "ProjectsAndProposalsViewModel", "ProjectsAndProposalsView.ProjectsAndProposalsViewUserControl")
                     .FirstOrDefault();

                // When MustSetFilterByUserSettings is set, the saved filter of the projects view
                // is parsed and applied through BuildProjectFilter. Nothing changes if no setting
                // is saved or it cannot be parsed.
                if (userSetting != null)
                {
                    var savedFilterValues =
                    ProjectFilterHelper.GetProjectFilterValuesFromUserSettings(userSetting.UserSettingValue);
                    if (savedFilterValues != null)
                    {
                        projectGridLoadSettings.BuildProjectFilter(savedFilterValues, LoginUserID);
                    }
                }
            }

            // Without a single-project filter, all headers load in task1. Customer and supplier
            // tables are then built in two continuations of task1, so both see the loaded
            // projects. WaitAll blocks until all three tasks have finished.
            if (projectGridLoadSettings.FilterProject == null)
            {
                hashtableCustomers = new Hashtable();
                hashtableSuppliers = new Hashtable();

                Task task1 = Task.Factory.StartNew(() =>
                {
                    projects = IdentityService.Repository<IProjectsRepository>().LoadHeaders(CurrentLBUser,
                        ListProjectUserRightEnums);
                });
                Task task2 = task1.ContinueWith(t =>
                {
                    hashtableCustomers = LoadCompaniesForProjects(CompanyTypes.Customer, projects);
                });
                Task task3 = task1.ContinueWith(t =>
                {
                    hashtableSuppliers = LoadCompaniesForProjects(CompanyTypes.Supplier, projects);
                });
                Task.WaitAll(new List<Task>() { task1, task2, task3 }.ToArray());
            }
            else
            {
                //LoadSelectedProject
                projects = IdentityService.Repository<IProjectsRepository>().LoadHeaders(CurrentLBUser,
                    ListProjectUserRightEnums, projectGridLoadSettings.FilterProject);

                //Favoriten laden und zusätzlich einfuegen muessen wenn immer sichtbare Favoriten angezeigt werden sollen
                if (projectGridLoadSettings.MustShowFavoritesAlways)
                {
                    // Favorites are added to the loaded list so that they remain visible even
                    // under the filter.
                    LoadAndAddFavorites(projects);
                }
                //Loading of CustomerSupplierNamePart and inserting missing Projects into Grid-List
                LoadAllParentsForProjects(projects);
                // The company tables are built after favorites and parents are added, so those
                // extra projects are covered as well.
                hashtableCustomers = LoadCompaniesForProjects(CompanyTypes.Customer, projects);
                hashtableSuppliers = LoadCompaniesForProjects(CompanyTypes.Supplier, projects);
            }

            //Are custom definitions loaded
            bool customDefinitionColumnsVisible = false;
            // Custom definition columns count as visible if any property path equals
            // CustomDefinitionBreadCrumb plus a custom property name. One match is enough.
            foreach (var customDefinitionInfo in projectGridLoadSettings.CustomDefinitionInfos)
            {
                if (propertyList.Contains(CustomDefinitionBreadCrumb + customDefinitionInfo.CustomPropertyName))
                {
                    customDefinitionColumnsVisible = true;
                    break;
                }
            }

            // Null when no project filter is set. This value decides later between the
            // single-project path and the all-projects path.
            Guid? selectedInternalProjectID = projectGridLoadSettings.FilterProject?.InternalProjectID;
            Dictionary<Guid, ProjectCustomDefinitionValues> customDefinitionValuesForProjectDictionary = new Dictionary<Guid, ProjectCustomDefinitionValues>();
            //precall will suppress calling db for each project custom definition values!
            if (customDefinitionColumnsVisible)
            {
                // Gathers the IDs for one bulk query: just the filtered project, or every loaded
                // project. This spares a database call per project.
                List<Guid> allProjectIDs = new List<Guid>();
                if (selectedInternalProjectID != null)
                {
                    allProjectIDs.Add(selectedInternalProjectID.Value);
                }
                else
                {
                    foreach (Project project in projects)
                    {
                        allProjectIDs.Add(project.InternalProjectID);
                    }
                }
                // Replaces the empty dictionary created above, so it is only filled when custom
                // columns are visible.
                customDefinitionValuesForProjectDictionary = IdentityService.Repository<IProjectsRepository>().LoadAllCustomDefinitionValues(allProjectIDs);
            }

            // Incremented once per project in the loop below. It is not read anywhere else in this
            // method.
            int iterationStep = 0;

            // Use LoginCultureInfoName to format correctly the info header
            CultureInfo cultureInfo = CultureInfo.GetCultureInfo(projectGridLoadSettings.LoginCultureInfoName);
            #region Set Project Filters
            // Stores a copy of the filter values in the session. When no values are supplied, null
            // is stored and any earlier filter is cleared.
            ProjectFilterValues = projectGridLoadSettings?.ProjectFilterValues != null ? new FilterControlItemValues(projectGridLoadSettings.ProjectFilterValues) : null;

            // The script event below receives this queryable and the name of the current user's
            // view schema. If the event reports no errors and returns FilteredProjects, those
            // replace projects.
            var queryable = projects.AsQueryable();

            // Scriptzugriff
            if (ProgramEventService.LoadProjects(new LoadProjectsArgs() { Projects = queryable, CurrentSchemaName = CurrentLBUser?.SystemViewHeader?.Name }, out var loadProjectsReturnArgs, out var disposeScriptContextDelegate).HasErrors == false)
            {
                if (loadProjectsReturnArgs?.FilteredProjects != null)
                    projects = loadProjectsReturnArgs.FilteredProjects.ToTrackableCollection();
            }
            // The script context is disposed whatever the event returned.
            disposeScriptContextDelegate();
            #endregion
            //Set custom definitions for selected project
            if (selectedInternalProjectID != null)
            {
                // Looks up the project after script filtering. The result may be null, for example
                // for a new project, and is still passed on as null.
                var project = projects.FirstOrDefault((rec) => rec.InternalProjectID == selectedInternalProjectID);
                //if no rec found and filter was set project is new!
                if (project != null && project.ProjectCustomDefinitionValues == null)
                {
                    // Only this one project has its custom definition values loaded individually,
                    // and only when they are missing.
                    IdentityService.Repository<IProjectsRepository>().LoadCustomDefinitionValues(project);
                }
                CallDeterminePropertyAndValueList(projectGridLoadSettings.CustomDefinitionInfos,
                    systemViewColumnTemplateItemList, projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates, projectGridLoadSettings.SysCodes, project, propertyList,
                    isDefaultPropertyList, locateProjectInstancePropertyReflectionType, projectInfoList,
                    hashtableSuppliers, hashtableCustomers, hashtableAllLBUsers,
                    customDefinitionValuesForProjectDictionary, cultureInfo);
            }
            else
            {
                // Each remaining project becomes a row. Missing custom definition values are
                // filled from the bulk dictionary when custom columns are visible.
                foreach (Project project in projects)
                {
                    if (customDefinitionColumnsVisible && project.ProjectCustomDefinitionValues == null)
                    {
                        //No callback after the new custom definition view has been activated.
                        if (customDefinitionValuesForProjectDictionary != null &&
                            customDefinitionValuesForProjectDictionary.TryGetValue(project.InternalProjectID, out var projectCustomDefinitionValues))
                            project.ProjectCustomDefinitionValues = projectCustomDefinitionValues;
                    }
                    iterationStep++;
                    // projectInfoList is passed in here and returned at the end, so the grid rows
                    // are produced by these calls.
                    CallDeterminePropertyAndValueList(projectGridLoadSettings.CustomDefinitionInfos,
                        systemViewColumnTemplateItemList, projectGridLoadSettings.DictionarySystemProjectViewColumnTemplates, projectGridLoadSettings.SysCodes, project, propertyList,
                        isDefaultPropertyList, locateProjectInstancePropertyReflectionType, projectInfoList,
                        hashtableSuppliers, hashtableCustomers, hashtableAllLBUsers,
                        customDefinitionValuesForProjectDictionary, cultureInfo);
                }
            }

            // Sets all locked projects
            foreach (var projectLock in DACService.LoadLocksBySectionType(this.IdentityService, LockSectionType.ClassVariableProject))
            {
                // Lock keys are project IDs and values are the locking user IDs. Each lock scans
                // the row list, and only the first matching row is marked.
                ProjectInfo projectInfo = projectInfoList.FirstOrDefault(item => item.InternalProjectID == projectLock.Key);
                if (projectInfo != null)
                {
                    projectInfo.LockUserID = projectLock.Value;
                }
            }

            // The rows are copied into an ObservableCollection for the caller.
            return new ObservableCollection<ProjectInfo>(projectInfoList);
        }

        #endregion    
    }

}
