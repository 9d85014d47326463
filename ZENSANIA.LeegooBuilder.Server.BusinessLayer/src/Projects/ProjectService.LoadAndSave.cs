/*
 * Loads, creates, deletes, saves and unlocks projects for the current user, mostly by calling the
 * project, company, proposal and person repositories obtained through IdentityService. Header
 * queries pass CurrentLBUser and ListProjectUserRightEnums, so what they return is scoped to the
 * logged-in user's rights. Persistence goes through ExecuteSaveProject, which returns a
 * CoreErrorInfo on failure and null on success; callers treat null as the go-ahead for the next
 * step. Program-event scripts run through ProgramEventService at project initialization and
 * company changes, and a script error can abort with an exception. The private helpers grow a
 * caller's TrackableCollection in place with parents and favorites, or build company lookups for
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Projects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using PrismCompatibility;
using DebugStopWatch = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DebugStopWatch;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService : ServiceBase, IProjectService
    {
        #region Load & save

        #region Helper

        #region For load projects
        /// <summary>
        /// Builds a lookup of the companies referenced by the given projects: IntCompany reads
        /// Company2ID and ExtCompany reads Company1ID. Any other company type, or no referenced
        /// IDs, yields an empty Hashtable, so callers never get null. Example: three projects with
        /// Company2ID values A, A and null give the ID list [A] and one repository query.
        /// </summary>
        private Hashtable LoadCompaniesForProjects(CompanyTypes companyType, TrackableCollection<Project> filteredProjects)
        {
            if (companyType == CompanyTypes.IntCompany)
            {
                // Distinct keeps a company shared by many projects from being requested more than
                // once.
                var internalCompanyIds = filteredProjects
                    .Where(item => item.Company2ID.HasValue)
                    .Select(item => item.Company2ID.Value)
                    .Distinct()
                    .ToList();

                // The repository is queried only when at least one ID exists; otherwise control
                // falls through to the empty table below.
                if (internalCompanyIds.Any())
                {
                    return IdentityService.Repository<ICompaniesRepository>()
                        .GetCompanies(internalCompanyIds)
                        .ToHashtable();
                }
            }
            else if (companyType == CompanyTypes.ExtCompany)
            {
                var externalCompanyIds = filteredProjects
                    .Where(item => item.Company1ID.HasValue)
                    .Select(item => item.Company1ID.Value)
                    .Distinct()
                    .ToList();

                if (externalCompanyIds.Any())
                {
                    return IdentityService.Repository<ICompaniesRepository>()
                        .GetCompanies(externalCompanyIds)
                        .ToHashtable();
                }
            }

            return new Hashtable();
        }

        /// <summary>
        /// Extends filteredProjects in place with every ancestor it can load, one generation per
        /// pass. Example: C has parent B and B has parent A. The first pass adds B, the recursive
        /// pass adds A, and the third pass finds no new parent IDs and stops.
        /// </summary>
        private void LoadAllParentsForProjects(TrackableCollection<Project> filteredProjects)
        {
            // Recomputed on every pass, so ancestors added by earlier passes count as present and
            // are not requested again.
            var internalProjectIDs = filteredProjects.Select(item => item.InternalProjectID).ToList();
            // Only parents that are not already in the collection are requested, which is what
            // makes the recursion terminate.
            List<Guid> parentIDs = filteredProjects.Where(item => item.ParentID.HasValue && !internalProjectIDs.Contains(item.ParentID.Value)).Select(item => item.ParentID.Value).ToList();
            if (parentIDs.Any())
            {
                Filter2Project filter2Projects = new Filter2Project { RequestedProjects = parentIDs };
                // The header load is scoped to the current user and right list, so a parent the
                // user may not see is simply not returned and its branch ends here.
                var parents = IdentityService.Repository<IProjectsRepository>().LoadHeaders(CurrentLBUser,
                                                                  ListProjectUserRightEnums,
                                                                  filter2Projects);
                if (parents.Any())
                {
                    filteredProjects.AddRange(parents);
                    // Recursion continues only while a pass actually added headers; an empty
                    // result ends the walk.
                    LoadAllParentsForProjects(filteredProjects);
                };

            }
        }

        /// <summary>
        /// Merges the login user's favorite projects into the collection, skipping any whose
        /// InternalProjectID is already present, so a project that is both filtered and favorite
        /// appears only once.
        /// </summary>
        private void LoadAndAddFavorites(TrackableCollection<Project> filteredProjects)
        {

            var FavoriteProjects = IdentityService.Repository<IProjectsRepository>().LoadHeaders(CurrentLBUser,
                                                                                                 ListProjectUserRightEnums,
                                                                                                 new FilterProject { FavoriteUserID = LoginUserID });

            foreach (var favoriteProject in FavoriteProjects)
            {
                // A linear scan per favorite; cost grows with collection size times favorite
                // count.
                if (!filteredProjects.Any(item => item.InternalProjectID == favoriteProject.InternalProjectID))
                {
                    filteredProjects.Add(favoriteProject);
                }
            }

        }
        #endregion For load projects

        /// <summary>
        /// Reuses the grid loader with a filter for a single InternalProjectID and returns only the
        /// first row, or null when nothing matched or the loader returned null.
        /// </summary>
        public ProjectInfo GetSelectedProjectGridPropertyAndValueList(CustomDefinitionInfos customDefinitionInfos,
                                                                     DataAccess.Core.System.SystemViews systemViewColumnTemplateItemList,
                                                                     Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProjectViewColumnTemplates,
                                                                     SysCodes sysCodes, Guid selectedInternalProjectID,
                                                                     string loginCultureInfoName)
        {
            ProjectGridLoadSettings settings = new ProjectGridLoadSettings
            {
                CustomDefinitionInfos = customDefinitionInfos,
                SystemViewColumnTemplateItemList = systemViewColumnTemplateItemList,
                DictionarySystemProjectViewColumnTemplates = dictionarySystemProjectViewColumnTemplates,
                SysCodes = sysCodes,
                LoginCultureInfoName = loginCultureInfoName,
                FilterProject = new FilterProject { InternalProjectID = selectedInternalProjectID }
            };
            var result = LoadProjectGridPropertyAndValueList(settings);
            if (result != null && result.Any())
            {
                return result.First();
            }
            return null;
        }

        /// <summary>
        /// Creates an in-memory project prefilled from the current user. Nothing is saved here;
        /// persisting the result is left to the caller.
        /// </summary>
        public Project BuildInitializedProject(Guid? parentId)
        {
            Project newProject = new Project();
            // Called on the fresh object before any defaults are assigned.
            newProject.AcceptChanges();

            LBUser currentUser = _lbUsersService.GetCurrentLBUser();

            // The user's Person is fetched lazily when missing, because BusinessField and
            // Company1ID below are copied from it.
            if (currentUser.Person == null)
                currentUser.Person = _lbUsersService.GetPersonOfCurrentLBUser();

            newProject.CreatorID = currentUser.UserID;
            // Uses local time, unlike CreateNewProject, which stamps UTC.
            newProject.ProjectDate = DateTime.Now;
            newProject.OwnerID = currentUser.UserID;
            newProject.ParentID = parentId;

            // Without a linked person, BusinessField and Company1ID are left unset.
            if (currentUser.Person != null)
            {
                newProject.BusinessField = currentUser.Person.BusinessField;
                newProject.Company1ID = currentUser.Person.InternalCompanyID;
            }

            ScriptExecuteResult result = null;
            // The initialization script runs only if one is implemented; otherwise result stays
            // null and the error check below is skipped.
            if (ProgramEventService.HasImplementation(ProgramEventTypes.InitializingNewProject))
            {
                result = ProgramEventService.InitializingNewProject(newProject);
            }

            // A script error becomes an exception carrying the latest script message. If no such
            // message is available, the project is returned despite the error.
            if (result?.HasErrors == true)
            {
                var firstErrorResult = ProgramEventService.GetLatestScriptExecuteResult();
                if (firstErrorResult != null)
                {
                    throw new Exception(firstErrorResult.MessageAsString);
                }
            }

            return newProject;
        }

        /// <summary>
        /// Deletes a project only after all of its proposals are deleted. Validation failures
        /// return an error before anything is touched. Proposals are deleted one by one, and
        /// proposals removed before a later one fails stay deleted, while the project itself
        /// remains.
        /// </summary>
        public CoreErrorInfo DeleteProject(Guid internalProjectID)
        {
            string errorMessage;
            LBUser currentUser = _lbUsersService.GetCurrentLBUser();
            List<Guid> memberOfUserGroupsList = _lbUsersService.GetMembersOfOwnUsergroups(currentUser.UserID);
            // Validation takes the current user and the members of their user groups, which is why
            // both are resolved first.
            if (!_serverValidator.ValidatePrerequisitesDeleteProject(internalProjectID, currentUser, memberOfUserGroupsList, out errorMessage))
            {
                return new CoreErrorInfo(new BusinessLayerException(errorMessage));
            }

            var proposals = IdentityService.Repository<IProposalsRepository>().LoadHeadersByProjectID(internalProjectID,
                                                                                                      CurrentLBUser,
                                                                                                      ListProposalUserRightEnums);
            Dictionary<string, string> errorMessages = new Dictionary<string, string>();
            foreach (var proposal in proposals)
            {
                if (!_proposalService.DeleteProposal(proposal.ProposalID,
                                                    _lbUsersService,
                                                    _companiesAndPersonsService,
                                                    null,
                                                    out errorMessage))
                {
                    // Failures are collected by proposal ID so every failing proposal can be
                    // reported together instead of stopping at the first.
                    errorMessages.Add(proposal.ProposalID, errorMessage);
                }
            }

            if (errorMessages.Any())
            {
                // Example message: two failures give two lines of the form "ID [message]" joined
                // by Environment.NewLine.
                return new CoreErrorInfo(
                    new CantDeleteProjectBecauseOfProposalsException(
                        string.Join(
                            Environment.NewLine,
                            (from keyValuePair in errorMessages
                             select $"{keyValuePair.Key} [{keyValuePair.Value}]").ToArray()
                        )
                    )
                );
            }

            var project = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(internalProjectID);

            // Complement-table data for the project is removed before the project is marked
            // deleted and saved.
            _complementTableService.DeleteProject(project);

            project.MarkAsDeleted();
            // The save result is returned directly: null on success, the save error otherwise.
            return ExecuteSaveProject(project);
        }

        /// <summary>
        /// Points the change arguments at this project and clears any proposal, so the
        /// CompanyChanged event is raised at project level. The script's error text comes back
        /// through errorMessage.
        /// </summary>
        public void CompanyChangedInProject(Project project, IScriptingService scriptingService, ChangeCompanyArgs changeCompanyArgs,
                                            out string errorMessage)
        {
            changeCompanyArgs.Project = project;
            changeCompanyArgs.Proposal = null;

            ProgramEventService.CompanyChanged(null, changeCompanyArgs, out errorMessage);
        }
        #region Lock

        /// <summary>
        /// Returns a validation error, the lock removal error, or null when the project lock entry
        /// was removed.
        /// </summary>
        public CoreErrorInfo RemoveLockProject(Guid projectID)
        {
            string errorMessage;
            if (_serverValidator.ValidatePrerequisitesRemoveLockProject(projectID, out errorMessage))
            {
                // Guid.Empty is passed when there is no login user ID.
                var lockErrorInfo = DACService.DeleteLockSectionEntry(IdentityService, LockSectionType.LockProject, projectID, null, IdentityService.LoginUserID ?? Guid.Empty, true);
                if (lockErrorInfo != null)
                {
                    return lockErrorInfo;
                }
            }
            else
            {
                return new CoreErrorInfo(new BusinessLayerException(errorMessage));
            }

            return null;
        }
        #endregion Lock

        #endregion Helper

        #region Public

        /// <summary>
        /// Creates and persists a new project in two saves. The first save stores the bare record.
        /// The InitializeNewProject script then runs on the saved project. The second save persists
        /// whatever the script changed. Any save failure returns null with the message in
        /// errorMessageInfo, while a script error throws.
        /// </summary>
        public Project CreateNewProject(string newProjectId, out MessageInfo errorMessageInfo)
        {
            if (!_serverValidator.ValidatePrerequisitesNewProject(out var errorMessage))
            {
                errorMessageInfo = new MessageInfo { MessageText = errorMessage };
                return null;
            }

            // Reset to an empty message so successful callers do not see a stale value.
            errorMessageInfo = new MessageInfo();

            var project = new Project();
            // Marked as added so the first save inserts rather than updates; the key comes from
            // the repository, not from Guid.NewGuid.
            project.MarkAsAdded();
            project.InternalProjectID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            project.ProjectID = newProjectId;
            // Modifier and ModifyDate are cleared because the record has not been modified yet.
            project.Modifier = null;
            project.ModifyDate = null;
            project.ProjectDate = DateTime.UtcNow;

            var saveErrorInfo = ExecuteSaveProject(project);
            if (saveErrorInfo != null)
            {
                errorMessageInfo = new MessageInfo { MessageText = saveErrorInfo.Message };
                return null;
            }

            var result = ProgramEventService.InitializeNewProject(project);

            if (result.HasErrors)
            {
                var firstErrorResult = ProgramEventService.GetLatestScriptExecuteResult();
                if (firstErrorResult != null)
                {
                    throw new Exception(firstErrorResult.MessageAsString);
                }
            }

            // Repeated because the initialization script may have changed the project after the
            // first save.
            saveErrorInfo = ExecuteSaveProject(project);
            if (saveErrorInfo != null)
            {
                errorMessageInfo = new MessageInfo { MessageText = saveErrorInfo.Message };
                return null;
            }

            return project;
        }

        /// <summary>
        /// Checks the user-facing ProjectID string, not the internal GUID.
        /// </summary>
        public bool ExistsProjectId(string projectId)
        {
            return IdentityService.Repository<IProjectsRepository>().ExistsProjectId(projectId);
        }

        /// <summary>
        /// A null filter loads every header the current user may see; null entries are skipped
        /// rather than wrapped.
        /// </summary>
        public List<ProjectInfo> GetProjectInfos()
        {
            var projectInfos = new List<ProjectInfo>();
            foreach (var project in IdentityService.Repository<IProjectsRepository>().LoadHeaders(CurrentLBUser, ListProjectUserRightEnums, null))
            {
                if (project != null)
                {
                    ProjectInfo newProjectInfo = new ProjectInfo(project);
                    projectInfos.Add(newProjectInfo);
                }
            }

            return projectInfos;
        }

        /// <summary>
        /// Returns the project tree, optionally with Company1 and Company2 loaded on each node. The
        /// DebugStopWatch scope times the whole call, including the company loads.
        /// </summary>
        public DataAccess.Core.Projects.Projects GetProjects(bool includeCustomDefinitionValues = false, bool includeCompanies = false)
        {
            using (new DebugStopWatch("GetProjects"))
            {
                var projects = IdentityService.Repository<IProjectsRepository>().LoadProjects();

                if (!includeCompanies)
                {
                    return projects;
                }

                // Depth-first walk over the whole tree; nodes without a value, such as a possible
                // empty root, are skipped.
                foreach (var project in projects.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
                {
                    if (project?.Value != null)
                    {
                        IdentityService.Repository<IProjectsRepository>().LoadCompanies(project.Value, LoadCompaniesSet.Company1AndCompany2);
                    }
                }

                return projects;
            }
        }

        /// <summary>
        /// Returns null when the key is unknown. Custom definition values are loaded only when not
        /// already present, so a repeated call does not reload them.
        /// </summary>
        public Project GetProjectFromDataRepository(Guid projectId)
        {
            var foundProject = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(projectId);

            if (foundProject != null && foundProject.ProjectCustomDefinitionValues == null)
            {
                IdentityService.Repository<IProjectsRepository>().LoadCustomDefinitionValues(foundProject);
            }

            return foundProject;
        }

        /// <summary>
        /// Same lookup as GetProjectFromDataRepository, with an early null return for an unknown
        /// key.
        /// </summary>
        public Project GetProject(Guid projectId)
        {
            var foundProject = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(projectId);
            if (foundProject == null)
            {
                return null;
            }

            if (foundProject.ProjectCustomDefinitionValues == null)
            {
                IdentityService.Repository<IProjectsRepository>().LoadCustomDefinitionValues(foundProject);
            }

            return foundProject;
        }

        public ProjectInfo GetProjectInfo(Guid projectId)
        {
            // GetProject's result, null included, goes straight into the ProjectInfo constructor.
            return new ProjectInfo(GetProject(projectId));
        }

        public ProjectInfos GetProjectInfoList(List<Guid> internalProjectIds)
        {
            ProjectInfos projectInfos = new ProjectInfos();
            // One ProjectInfo per loaded project, in the order LoadProjects returns them.
            LoadProjects(internalProjectIds).ForEach(item =>
                                                     {
                                                         projectInfos.Add(new ProjectInfo(item));
                                                     });
            return projectInfos;
        }

        /// <summary>
        /// The null-coalescing chain saves the custom definition values only after the project save
        /// succeeded. The first error from either step is returned, and null means both saves
        /// succeeded.
        /// </summary>
        public CoreErrorInfo SaveProject(Project project, bool includeCustomDefinitionValues = true)
        {
            return ExecuteSaveProject(project)
                   ?? IdentityService.Repository<IProjectCustomDefinitionValuesRepository>().
                       Save(project.ProjectCustomDefinitionValues);
        }

        public ProjectCustomDefinitionValues GetProjectCustomDefinitionValues(Guid projectID)
        {
            // Values are loaded in the login language of the current identity.
            string language = IdentityService.LoginLanguage;
            return IdentityService.Repository<IProjectCustomDefinitionValuesRepository>().
                                                LoadByProjectID(projectID, language);
        }

        public TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filter)
        {
            return IdentityService.Repository<IProjectsRepository>().GetProjectsWithFilter(filter);
        }

        public DataAccess.Core.Projects.Projects GetProjects()
        {
            return IdentityService.Repository<IProjectsRepository>().LoadProjects();
        }

        /// <summary>
        /// Fills Company1, Company2, Owner and the owner's Person once per project instance. The
        /// guard flag is set only at the end, so a call that throws partway leaves it false and the
        /// next call retries.
        /// </summary>
        public void LoadCompaniesPersonsAndOwners(Project project)
        {
            if (project.CompaniesPersonsAndOwnersAlreadyLoaded)
            {
                return;
            }

            // Each company is read by ID and set to null when no ID is present, so stale company
            // objects are replaced.
            project.Company1 = project.Company1ID.HasValue
                                   ? IdentityService.Repository<ICompaniesRepository>()
                                                    .LoadByPrimaryKey(project.Company1ID.Value)
                                   : null;

            project.Company2 = project.Company2ID.HasValue
                                   ? IdentityService.Repository<ICompaniesRepository>()
                                                    .LoadByPrimaryKey(project.Company2ID.Value)
                                   : null;
            // The owner assignment is wrapped in BeginUpdate and EndUpdate. The owner is looked up
            // among all users only if it is not already attached.
            project.BeginUpdate();
            if (project.OwnerID.HasValue && project.Owner == null)
            {
                project.Owner = _lbUsersService.GetAllLBUsers().FirstOrDefault(x => x.UserID == project.OwnerID.Value);
            }
            project.EndUpdate();

            // The owner's person is loaded only when a PersonID exists and no Person is attached
            // yet.
            if (project.Owner != null && project.Owner.Person == null)
            {
                if (project.Owner.PersonID != null)
                {
                    project.Owner.Person = IdentityService.Repository<IPersonsRepository>()
                                                          .LoadByPrimaryKey(project.Owner.PersonID.Value, true);
                }
            }
            project.CompaniesPersonsAndOwnersAlreadyLoaded = true;
        }

        public Dictionary<string, object> GetCurrentProjectFilterValues()
        {
            // Returns the service's own dictionary, not a copy, so changes made by a caller change
            // the stored filter values.
            return ProjectFilterValues;
        }

        #endregion Public
        #endregion Load & save

    }
}
