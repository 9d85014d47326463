/*
 * Builds one page of projects for a hierarchical project list and fills in the tree around it.
 * GetProjectListAsync narrows Context.Project by user rights, roles and the project filter, then
 * applies the favourite sort or filter and the caller's query settings. It then loads the included
 * companies, users and custom values, and runs per-row post-processors. After that it can call
 * itself to add missing parents, load siblings and their sub-projects, or expand whole branches.
 * When extra nodes were merged in, the result is rebuilt into a tree by id. The nested
 * post-processor classes are filled once per call and then applied to each materialized row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Autofac;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using Microsoft.EntityFrameworkCore;
using PersonItem = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.PersonItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService
    {
        #region Hierarchy

        #region GetProjectListHierarchyAsync

        /// <summary>
        /// Materializes and returns a list of projects based on the given query and settings.
        /// </summary>
        /// <param name="parameter">Project list args</param>
        /// <param name="parentProjectIds">Parent project ids already collected while walking up the hierarchy</param>
        /// <returns>The list of materialized projects.</returns>
        public async Task<Result<ApplyQueryResult<List<Project>>>> GetProjectListAsync(
            GetProjectListArgs parameter, List<Guid> parentProjectIds)
        {
            // Every exception below, including those thrown by nested awaits, ends in the catch at
            // the end and is returned as an Error result rather than thrown.
            try
            {
                // The custom definitions cache is initialized before any query runs, and only when
                // custom values are requested.
                if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.CustomValues))
                {
                    await InitializeProjectCustomDefinitionsCache();
                }

                // One context serves all queries of this call; recursive calls open their own
                // context through the factory.
                await using (var Context = _dbFactory.Create())
                {
                    #region Query

                    // The base query is sorted through DynamicOperations.Sort on ProjectID so
                    // paging is stable. It runs without change tracking because the entities are
                    // only returned, never saved.
                    IQueryable<Project> queryable = DynamicOperations.Sort(Context.Project, "ProjectID", false).AsNoTracking();

                    // filter main type to only get projects
                    (Error? error, queryable) = ApplyUserRightsFilter(Context, queryable);
                    // Each narrowing step returns an error/query pair, and an error ends the
                    // method before anything is sent to the database.
                    if (error != null)
                        return (Result<ApplyQueryResult<List<Project>>>)error;

                    // apply roles for limited users
                    (error, queryable) = AddRoleBasedProjects(queryable, Context, parameter);
                    if (error != null)
                        return (Result<ApplyQueryResult<List<Project>>>)error;
                    // The projects the user may see; favourites shown always are taken from these.
                    IQueryable<Project> permittedProjects = queryable;

                    // boss, sope functionality
                    (error, queryable) = ApplyProjectFilter(Context, queryable, parameter);
                    if (error != null)
                        return (Result<ApplyQueryResult<List<Project>>>)error;

                    #region Get filter settings

                    // Favorites is not a database column, so its sort and where entries are read
                    // here and handled by hand before the generic query settings are applied.
                    var sort = parameter.QuerySettings?.Sorts?.FirstOrDefault(x => x.FieldName == "Favorites");
                    var hasFavoriteFilter = parameter.QuerySettings?.Where?.Any(x => x.FieldName == "Favorites") ?? false;
                    // True when any Favorites where-entry has the value true, false when there are
                    // entries but none is true, and null when there is no where list.
                    bool? favoritesOnly = parameter.QuerySettings?.Where?
                        .Where(x => x.FieldName == "Favorites")
                        .Any(x => Equals(x.Value, true));

                    #endregion

                    // Remains an unexecuted query; it is embedded as a subquery in the sort and
                    // filter below, so no favourite ids are loaded into memory here.
                    IQueryable<Guid?>? userFavorites = null;

                    // Get only user favorites if filter is applied
                    if (sort != null || hasFavoriteFilter)
                    {
                        userFavorites = Context.FavoriteProject
                            .Where(x => x.UserID == IdentityService.LoginUserID)
                            .Select(x => x.InternalProjectID)
                            .AsQueryable();
                    }

                    #region Query based favorites

                    // Favourite order is applied before ApplyQuerySettings, so the remaining
                    // settings see an already ordered query.
                    if (sort != null)
                    {
                        // The Favorites sort entry is removed from the caller's own settings
                        // object so ApplyQuerySettings does not try to sort by it as a field. The
                        // other sort entries are removed with it.
                        parameter.QuerySettings?.Sorts?.Clear();

                        // Sorting by a boolean puts false before true, so Descending lists
                        // non-favourites first and any other direction lists favourites first.
                        queryable = sort.Direction == QuerySortDirection.Descending
                            ? queryable.OrderBy(p => userFavorites.Any(pf => pf == p.InternalProjectID))
                            : queryable.OrderByDescending(p => userFavorites.Any(pf => pf == p.InternalProjectID));
                    }

                    if (hasFavoriteFilter)
                    {
                        // Only the value true keeps favourites. For example, a where-entry
                        // Favorites = false keeps only the projects the user has not marked.
                        queryable = favoritesOnly == true
                            ? queryable.Where(p =>
                                userFavorites.Contains((Guid?)p.InternalProjectID))
                            : queryable.Where(p =>
                                !userFavorites.Contains((Guid?)p.InternalProjectID));
                    }


                    #endregion

                    QueryInfo? queryInfo = null;
                    // ApplyQuerySettings fills queryInfo through the ref parameter, and the page
                    // or count data it holds describes the query at this point.
                    queryable = queryable.ApplyQuerySettings(parameter.QuerySettings, ref queryInfo);

                    // Get project user favorites
                    if (parameter.FilterCriteria?.ContainsKey("ShowFavoritesAlways") == true)
                    {
                        IQueryable<Guid?> listOfFavoriteProjectIds = Context.FavoriteProject
                            .Where(p => p.UserID == IdentityService.LoginUserID)
                            .Select(p => p.InternalProjectID);

                        // Favourites the user may see are added after filtering and paging, so
                        // they appear even when the filter would exclude them; queryInfo still
                        // describes the query before this union.
                        queryable = queryable.Union(permittedProjects.Where(p =>
                            listOfFavoriteProjectIds.Contains((Guid?)p.InternalProjectID)));
                    }

                    #endregion

                    #region Includes
                    // When selectedColumns is null, every "?.Any(...) == true" check below is
                    // false, and only LoadingFlags decide what is included.
                    List<string>? selectedColumns = PrepareColumnsToSelect(parameter.QuerySettings?.PropertySelection?.Properties);

                    List<QueryInclude> includes = new List<QueryInclude>();
                    // Each include ties a foreign key on Project to the key of another set and
                    // writes the match into the named navigation property. Companies set both
                    // company slots.
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.Companies) ||
                        selectedColumns?.Any(x => x == "Company1Item") == true)
                        includes.Add(await QueryInclude.CreateSingle<Project, CompanyItem, Guid?>(queryable, p => p.Company1ID,
                            p => p.Company1, Context.CompanyItem, p => p.InternalCompanyID));
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.Companies) ||
                        selectedColumns?.Any(x => x == "Company2Item") == true)
                        includes.Add(await QueryInclude.CreateSingle<Project, CompanyItem, Guid?>(queryable, p => p.Company2ID,
                            p => p.Company2, Context.CompanyItem, p => p.InternalCompanyID));
                    // User includes project only UserID, LoginName, LastLogin and PersonItem, so
                    // other user columns are not loaded with the project.
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.Users) ||
                        selectedColumns?.Any(x => x == "Owner") == true)
                        includes.Add(await QueryInclude.CreateSingle(queryable,
                            p => p.OwnerID, p => p.Owner,
                            Context.LBUser.AsNoTracking().Include(x => x.PersonItem), p => p.UserID, user =>
                                new { user.UserID, user.LoginName, user.LastLogin, user.PersonItem }));
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.CreatorAndModifier) ||
                        selectedColumns?.Any(x => x == "Creator") == true)
                    {
                        includes.Add(await QueryInclude.CreateSingle(queryable,
                            p => p.CreatorID, p => p.Creator,
                            Context.LBUser.AsNoTracking().Include(x => x.PersonItem), p => p.UserID, user =>
                                new { user.UserID, user.LoginName, user.LastLogin, user.PersonItem }));
                        includes.Add(await QueryInclude.CreateSingle(queryable,
                            p => p.ModifierID, p => p.Modifier,
                            Context.LBUser.AsNoTracking().Include(x => x.PersonItem), p => p.UserID, user =>
                                new { user.UserID, user.LoginName, user.LastLogin, user.PersonItem }));
                    }

                    // A selection such as "CustomDefinitions.Color" counts as a request, as do the
                    // whole column and the CustomValues flag.
                    bool loadCustomDefinitions = parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.CustomValues) ||
                                                 selectedColumns?.Any(x => x == "CustomDefinitions") == true ||
                                                 selectedColumns?.Any(x => x.StartsWith("CustomDefinitions.")) == true;

                    if (loadCustomDefinitions)
                    {
                        // This query runs at once and synchronously. It filters custom values by
                        // the ids the final query yields and groups them per project id for the
                        // custom include.
                        var dictCustValues = Context.ProjectCustomValues
                            .Where(x => queryable.Select(y => y.InternalProjectID).Contains(x.InternalProjectID))
                            .GroupBy(x => x.InternalProjectID)
                            .ToDictionary(x => x.Key, x => (object)x.ToList());

                        includes.Add(await QueryInclude.CreateCustom<Project, IList<ProjectCustomValues>, Guid>(queryable, p => p.InternalProjectID,
                            p => p.CustomDefinitions, dictCustValues));
                    }

                    #endregion

                    #region PostProcessors

                    // Specify QueryPostProcessors for direct post-processing on child entities
                    List<QueryPostProcessor<Project>>? postProcessors = new List<QueryPostProcessor<Project>>();

                    // All favourite ids of the user are loaded into a hash set once, so the
                    // per-project check during materialization needs no further database call.
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.IsFavorite) ||
                        selectedColumns?.Any(x => x == "Favorites") == true)
                    {
                        var postProcessor = new PostProcessorFavoritesClass();
                        postProcessor.favorites = await Context.FavoriteProject
                            .Where(x => x.UserID == IdentityService.LoginUserID)
                            .Select(x => x.InternalProjectID)
                            .Distinct()
                            .ToHashSetAsync();

                        postProcessors.Add(new QueryPostProcessor<Project>(postProcessor.AddFavortiesInformation));
                    }

                    // Post Processor for locked projects
                    if (parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.All))
                    {
                        var postProcessor = new PostProcessorLockedProjects();
                        // Every LockProject log row is read, keeping only DATA_1 and REC_USER.
                        var sysLogs = await Context.SYS_LOG.Where(x => x.EVENT == "LockProject").Select(x => new { x.DATA_1, x.REC_USER }).ToListAsync();

                        // Rows without a user are dropped. For each DATA_1 key, the user of the
                        // first row in returned order becomes the lock user.
                        postProcessor.lockedProjectsDict = sysLogs.Where(x => x.REC_USER != null).GroupBy(x => x.DATA_1)
                            .ToDictionary(k => k.Key, k => k.FirstOrDefault().REC_USER);

                        postProcessors.Add(new QueryPostProcessor<Project>(postProcessor.AddLockInformation));
                    }

                    #endregion

                    #region Materializing

                    // The query runs here with the chosen property selection, the includes and the
                    // post-processors. Everything before this line only composes the query.
                    List<Project> materialized = await queryable
                        .Materialize(parameter.QuerySettings?.PropertySelection, includes, postProcessors);

                    //Post processing
                    if (loadCustomDefinitions)
                    {
                        // Definition ids are collected across all projects and made distinct, so
                        // the definitions are read in one query rather than once per value.
                        List<Guid> customDefinitionIds = new List<Guid>();
                        materialized.ForEach(p => p.CustomDefinitions?.ForEach(c =>
                            customDefinitionIds.Add(c.ProjectCustomDefinitionID)));
                        customDefinitionIds = customDefinitionIds.Distinct().ToList();
                        var flattenedCustomdefinitionsDict = Context.ProjectCustomDefinitions
                            .Where(c => customDefinitionIds.Contains(c.ProjectCustomDefinitionID))
                            .Select(x => new
                                { x.ProjectCustomDefinitionID, x.CustomPropertyName, x.CustomDataType })
                            .ToList()
                            .ToDictionary(x => x.ProjectCustomDefinitionID);
                        // The dictionary indexer throws if a value points to a definition not
                        // returned above, and the outer catch then turns this into an Error.
                        materialized.ForEach(p => p.CustomDefinitions?.ForEach(c =>
                            c.CustomDefinitions =
                                flattenedCustomdefinitionsDict[c.ProjectCustomDefinitionID]));
                    }

                    // The last-item marks are only set for a plain virtualized page with
                    // HasChildren requested, no DistinctBy and no filter in use.
                    if (!parameter.UnVirtualizedMode)
                    {
                        if (parameter.QuerySettings?.DistinctBy == null &&
                            parameter.LoadingFlags.HasFlag(ProjectLoadingFlags.HasChildren) &&
                            !IsFilterUsed(parameter))
                        {
                            // Get last item indicator
                            var materializedById = materialized.ToDictionary(x => x.InternalProjectID);
                            // Joins all projects against the query to find which queried projects
                            // have at least one child. The join runs as a new database query on
                            // queryable, not on the materialized list.
                            var parentIds = Context.Project
                                .Join(queryable, child => child.ParentID, parent => (Guid?)parent.InternalProjectID,
                                    (child, parent) => parent.InternalProjectID)
                                .GroupBy(id => id)
                                .Select(group => group.Key).ToList();
                            // Ids outside the materialized page are skipped. Any project that has
                            // children gets IsLastItem = false.
                            parentIds.ForEach(id =>
                            {
                                try
                                {
                                    if (materializedById.ContainsKey(id))
                                    {
                                        if (materializedById.ContainsKey(id) &&
                                            materializedById[id] != null)
                                        {
                                            materializedById[id].IsLastItem = false;
                                        }
                                    }
                                }
                                catch
                                {
                                    throw new Exception("Bad id: " + id);
                                }
                            });
                        }
                    }

                    // Starts from the caller's mode. It is switched on below once parents or
                    // branch items are merged in, and that triggers the tree rebuild at the end.
                    bool isUnvirtualizedMode = parameter.UnVirtualizedMode;

                    // Check if there must be implied parent project nodes
                    if (parameter.LoadParentProjects ||
                        IsFilterUsed(parameter))
                    {
                        // Remove ids from materialized where query does not match query
                        // Remove duplicated entries from materialized
                        // Remove initial ids from parents.
                        List<Guid> missingParentIds = materialized.Where(p => p.ParentID != null).Select(p => (Guid)p.ParentID)
                            .Distinct().Except(materialized.Select(p => p.InternalProjectID))
                            .Except(parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Distinct()
                            .ToList();

                        if (missingParentIds.HasItems())
                        {
                            // parentProjectIds is shared by the whole recursive walk up the tree,
                            // so it holds every parent id requested so far.
                            parentProjectIds.AddRange(missingParentIds);

                            // A parent id requested twice means the walk came back to a project it
                            // had already asked for, so recursion stops with an exception here
                            // instead of looping.
                            List<Guid> duplicates = parentProjectIds.GroupBy(id => id).Where(group => group.Count() > 1).Select(group => group.Key).ToList();

                            if (duplicates.HasItems())
                            {
                                throw new InvalidOperationException("Circular reference detected in project hierarchy. Duplicate IDs: " + string.Join(", ", duplicates));
                            }

                            // The parent request uses no query settings and an empty filter, and
                            // asks only for the missing ids. It passes on everything loaded so far
                            // so that deeper levels do not fetch those again.
                            var newArgsProjectParents = new GetProjectListArgs
                            {
                                FilterCriteria = new FilterControlItemValues(),
                                ExplicitIds = missingParentIds.Except([
                                    .. (parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Concat(
                                        materialized.Select(x => x.InternalProjectID))]).ToList(),
                                LoadingFlags = parameter.LoadingFlags,
                                QuerySettings = null, // Only parents needed
                                LoadParentProjects = true, // For parenting
                                LoadSiblingProjects = false,
                                AlreadyLoadedKeyValues = (parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Concat(
                                    materialized.Select(x => x.InternalProjectID)).ToList()
                            };

                            // Recursion happens only while new parent ids remain. The walk ends at
                            // a root or at projects that were already loaded.
                            if (newArgsProjectParents.ExplicitIds.HasItems())
                            {
                                // Add where necessary
                                var parents = await GetProjectListAsync(newArgsProjectParents, parentProjectIds);
                                // A failed parent load fails this whole call, and the nested error
                                // is wrapped as its result.
                                if (!parents.Successful)
                                    return new Error<ApplyQueryResult<List<Project>>>(parents);

                                if (parents is { Successful: true, Value: not null })
                                {
                                    materialized.AddRange(parents.Value.Value);
                                }

                                // Merged parents are not in query order, so the tree has to be
                                // rebuilt from the ids.
                                isUnvirtualizedMode = true;
                            }
                        }
                    }

                    // If sibling tree structure must be built
                    if (parameter.LoadSiblingProjects)
                    {
                        // A search project is used only when exactly one explicit id was given.
                        // Otherwise it is null and siblings are taken at root level.
                        Project? searchProject = parameter.ExplicitIds?.Count == 1
                            ? materialized.FirstOrDefault(p => p.InternalProjectID == parameter.ExplicitIds.First())
                            : null;

                        // The sibling request keeps the caller's filter and query settings but
                        // swaps in the search project's parent. Both hierarchy options are turned
                        // off so this call cannot recurse again.
                        GetProjectListArgs? newArgsSiblingProjects = new GetProjectListArgs
                        {
                            FilterCriteria = parameter.FilterCriteria,
                            ParentProjectId = searchProject?.ParentID,
                            LoadingFlags = parameter.LoadingFlags,
                            QuerySettings = parameter.QuerySettings,
                            LoadParentProjects = false, // DONT load the parent structure!
                            LoadSiblingProjects = false, // DONT load the parent structure!
                            AlreadyLoadedKeyValues = (parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Concat(
                                materialized.Select(x => x.InternalProjectID)).ToList()
                            // Wichtig!
                        };

                        // Add where necessary
                        var siblinigsResult = await GetProjectListAsync(newArgsSiblingProjects);
                        // A failed or empty sibling load adds nothing and does not stop the
                        // method.
                        if (siblinigsResult is { Successful: true, Value: not null })
                        {
                            materialized.AddRange(siblinigsResult.Value.Value);
                        }

                        // Hacken: Problem bei Filterung von Nested Struktur
                        // Idee: bei Siblings die unteren Ebenen aufgilden

                        List<Project> siblingProjects = materialized.Where(p => p.ParentID == searchProject?.ParentID).ToList();
                        List<Project> allSubProjects = new();

                        // Get all sub projects
                        var loadResults = await Task.WhenAll(siblingProjects.Select(p => GetSubProjectListAsync(p, 0, Int32.MaxValue)).ToList());
                        foreach (var lo in loadResults.Where(x => x != null))
                        {
                            allSubProjects.AddRange(lo);
                        }

                        materialized.AddRange(allSubProjects);

                        List<Project> allParentSubProjects = new();
                        // After that, one project per distinct parent is expanded again; each
                        // sub-project is added once, whether loaded before or by two expansions.
                        loadResults = await Task.WhenAll(materialized
                            .Where(p => p.ParentID != null)
                            .GroupBy(p => p.ParentID)
                            .Select(group => group.First())
                            .ToList()
                            .Select(p => GetSubProjectListAsync(p, 0, Int32.MaxValue)).ToList());
                        foreach (var lo in loadResults.Where(x => x != null))
                        {
                            allParentSubProjects.AddRange(lo);
                        }

                        // HashSet.Add returns false for an id already present, so each sub-project
                        // is appended at most once.
                        var loadedIds = materialized.Select(p => p.InternalProjectID).ToHashSet();
                        materialized.AddRange(allParentSubProjects.Where(p => loadedIds.Add(p.InternalProjectID)));
                    }

                    // Load the complete structre downwards
                    if (parameter.LoadCompleteBranch)
                    {
                        // Work list for a breadth-style expansion: entries whose SubProjects is
                        // still null wait to be expanded.
                        List<Project> processCollection = new(); // All available projects with differentiation between entries to esclude and to use for next iteration

                        processCollection.AddRange(materialized);

                        Project? nextItemWithSubItems = processCollection.FirstOrDefault(p => p.SubProjects == null);
                        // The loop runs until no entry in the work list has null SubProjects. Each
                        // pass expands one project and adds its children as new work.
                        while (nextItemWithSubItems != null)
                        {
                            // Get options from current search and adapt
                            parameter.ParentProjectId = nextItemWithSubItems.InternalProjectID;

                            // Materialize next sub projects
                            var getResult = await GetSubProjectListAsync(parameter, 0, int.MaxValue);
                            materialized.AddRange(getResult.Value.Value);

                            // The expanded project is taken off the work list so the next
                            // FirstOrDefault moves on to another entry.
                            processCollection.RemoveWhere(p => p.InternalProjectID == nextItemWithSubItems.InternalProjectID); // Mark as already indizes: Do not process these entries twice
                            processCollection.AddRange(getResult.Value.Value);

                            nextItemWithSubItems =
                                processCollection.FirstOrDefault(p => p.SubProjects == null);

                            isUnvirtualizedMode = true;
                        }
                    }

                    if (isUnvirtualizedMode)
                    {
                        // The reorder step needs unique ids; Dictionary.Add throws on a duplicate
                        // InternalProjectID, and the outer catch reports it as an Error.
                        PostProcessorReorderTreeHierarchy postProcessorReorderTreeHierarchy =
                            new PostProcessorReorderTreeHierarchy();
                        // Every materialized project is keyed by id so the reorder step can find
                        // parents and attach children to them.
                        postProcessorReorderTreeHierarchy.materializedByIdForReorder =
                            new Dictionary<Guid, Project>();
                        materialized.ForEach(p =>
                            postProcessorReorderTreeHierarchy.materializedByIdForReorder.Add(
                                p.InternalProjectID, p));
                        materialized.ForEach(postProcessorReorderTreeHierarchy.AddSubprojectsInformation);
                    }

                    ApplyQueryResult<List<Project>> result = new ApplyQueryResult<List<Project>>
                        { QueryInfo = queryInfo, Value = materialized };
                    return new Ok<ApplyQueryResult<List<Project>>>(result);

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The false argument is passed to the Error constructor along with the exception.
                return new Error<ApplyQueryResult<List<Project>>>(ex, false);
            }
        }

        #endregion
           
        #endregion

        #region Classes

        /// <summary>
        /// Holds the user's favourite ids and marks each materialized project as a favourite or
        /// not.
        /// </summary>
        private class PostProcessorFavoritesClass
        {
            /// <summary>
            /// Filled once per call before materialization. When it is null, every project is
            /// marked as not a favourite.
            /// </summary>
            public HashSet<Guid?>? favorites;

            #region PostProcess

            /// <summary>
            /// Contains no await, so it finishes synchronously and always returns Ok.
            /// </summary>
            public async Task<Result> AddFavortiesInformation(Project project)
            {
                project.IsFavorite = favorites?.Contains(project.InternalProjectID) ?? false;
                return new Ok();
            }

            #endregion
        }

        /// <summary>
        /// Holds the lock log lookup and marks projects that appear in it as locked.
        /// </summary>
        private class PostProcessorLockedProjects
        {
            /// <summary>
            /// Keyed by the DATA_1 text of lock log rows; the value is the user who made the entry.
            /// </summary>
            public Dictionary<string, Guid?>? lockedProjectsDict;

            #region PostProcess

            /// <summary>
            /// Always returns a completed Ok task, whether or not the project is locked.
            /// </summary>
            public Task<Result> AddLockInformation(Project project)
            {
                foreach (ProjectLoadingFlags loadingflag in new ProjectLoadingFlags[]
                         {
                             ProjectLoadingFlags.SData1, ProjectLoadingFlags.SData2, ProjectLoadingFlags.SData3,
                             ProjectLoadingFlags.SData4,
                             ProjectLoadingFlags.SData5, ProjectLoadingFlags.SData6, ProjectLoadingFlags.SData7,
                             ProjectLoadingFlags.SData8,
                             ProjectLoadingFlags.SData9, ProjectLoadingFlags.SData10
                         })
                {
                    // The lookup key is the project id formatted with the default Guid.ToString. A
                    // match sets ProjectLockedStatus to 2 and LockUser to the logged user, then
                    // returns at once.
                    if (lockedProjectsDict.ContainsKey("" + project.InternalProjectID))
                    {
                        project.SetData("ProjectLockedStatus", 2, true);
                        project.SetData("LockUser", lockedProjectsDict["" + project.InternalProjectID], true);
                        return Task.FromResult((Result)new Ok());
                    }
                }

                return Task.FromResult((Result)new Ok());
            }

            #endregion
        }

        #endregion
    }
}
