namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the Projects repository objects.
    /// </summary>
    public interface IProjectsRepository : IBaseRepository
    {
        /// <summary>
        /// This checks the string ProjectID key, not the Guid InternalProjectID.
        /// </summary>
        bool ExistsProjectId(string projectId);

        /// <summary>
        /// Load projects headers data.
        /// </summary>
        /// <param name="currentUser"></param>
        /// <param name="listProjectUserRightEnums"></param>
        /// <param name="filterProject"></param>
        /// <returns></returns>
        TrackableCollection<Project> LoadHeaders(LBUser currentUser, List<LoadProjectUserRightEnums> listProjectUserRightEnums,
            FilterQuery filterProject = null);
        
        /// <summary>
        /// Unlike LoadHeaders, this takes no user and no list of rights. Only the filter limits the
        /// result.
        /// </summary>
        TrackableCollection<Project> LoadHeadersByFilter(FilterQuery filterQuery);

        /// <summary>
        /// Loads ProjectCustomDefinition values by project.
        /// </summary>
        Dictionary<Guid, ProjectCustomDefinitionValues> LoadAllCustomDefinitionValues(List<Guid> projectIDs);

        /// <summary>
        /// Loads the projects.
        /// </summary>
        Projects LoadProjects();

        /// <summary>
        /// Loads the companies for a project.
        /// </summary>
        void LoadCompanies(Project project, LoadCompaniesSet companiesSet);

        /// <summary>
        /// Loads ProjectCustomDefinition value.
        /// </summary>
        void LoadCustomDefinitionValues(Project project);

        /// <summary>
        /// This returns void, while the other Save overloads return CoreErrorInfo. If the
        /// argument's type matches more than one Save overload, C# binds to the most specific one.
        /// </summary>
        void Save(IEnumerable<Project> projects);

        /// <summary>
        /// Load from database with filter by unique keys.
        /// </summary>
        TrackableCollection<Project> GetProjectsWithFilter(FilterQuery filterProject);

        /// <summary>
        /// Load project by ExternalID
        /// </summary>
        /// <param name="externalID"></param>
        /// <returns></returns>
        Project GetProjectByExternalID(string externalID);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        Project LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        Project LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(Project project);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(Projects projects);
    }
}
