/*
 * Finds where a project sits in a project list, in either a flat list or a hierarchical list, and
 * loads neighbouring projects around it. Every query goes through GetProjectListAsync with a
 * freshly built GetProjectListArgs. Projects that are already loaded are passed as
 * AlreadyLoadedKeyValues so the same rows are not fetched twice. GetProjectIndexAsync picks a
 * branch from QuerySettings.Hierarchical, ExplicitIds, ProjectId and ProjectCode, and may fall
 * back to scanning a full list by ProjectCode and adding siblings. GetSiblingsOfRootProjects
 * itself calls GetProjectIndexAsync to size its root-level query. The public methods return Ok or
 * Error results, while the private helpers log their failures and return null.
 */
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.Licensing;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService.JwtIdentityManagement;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using Microsoft.EntityFrameworkCore;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NLog;
using System;
using System.Collections.Generic;
using ZENSANIA.EntityHelpers.EntityHelpers;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    /// <summary>
    /// Defines methods for interacting with projects and related entities.
    /// </summary>
    public partial class ProjectService : Automapper.ServiceWithIdentityCheck.ServiceBase, IProjectService
    {
        #region Query

        /// <summary>
        /// Asynchronously retrieves the sibling projects of a given project.
        /// </summary>
        /// <param name="parameter">The list parameter whose filter, loading flags and query settings are applied.</param>
        /// <param name="materialized">The projects already loaded; they are excluded from the result.</param>
        /// <param name="sibling">The project for which to retrieve siblings.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of sibling projects, or null if an error occurs.</returns>
        private async Task<List<Project>> GetProjectsOfSiblingItemsAsync(GetProjectListArgs parameter, List<Project> materialized, Project sibling)
        {
            try
            {
                // ParentProjectId takes the sibling's ParentID, so the query returns projects
                // under that same parent; a null sibling or a root project (ParentID null) gives a
                // root-level query. The exclusion list is the caller's already-loaded ids plus
                // every id in materialized; for example, a null AlreadyLoadedKeyValues and three
                // materialized projects give a list of exactly those three ids. Parent and sibling
                // loading are switched off for this nested call.
                GetProjectListArgs siblingParameter = new GetProjectListArgs()
                {
                    FilterCriteria = parameter.FilterCriteria,
                    ParentProjectId = sibling?.ParentID,
                    LoadingFlags = parameter.LoadingFlags,
                    QuerySettings = parameter.QuerySettings,
                    LoadParentProjects = false,
                    LoadSiblingProjects = false,
                    AlreadyLoadedKeyValues = (parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Concat(materialized.Select(p => p.InternalProjectID)).ToList(),
                };
                var siblingResult = await GetProjectListAsync(siblingParameter);

                // A failed list result is logged through its ExceptionDto and yields null, so
                // callers must handle null as well as an empty list.
                if (!siblingResult.Successful)
                {
                    _logger.Error(siblingResult.ExceptionDto);
                    return null;
                }

                // Value.Value is the project list inside the result payload; a null payload falls
                // through to the final null return.
                if (siblingResult != null && siblingResult.Successful && siblingResult.Value != null)
                {
                    return siblingResult.Value.Value;
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown during the query is logged and swallowed, and the method
                // returns null just as it does for a failed result.
                _logger.Error(exception, $@"Error in {nameof(GetProjectListAsync)}() while loading sibling projects");
            }
            return null;
        }

        /// <summary>
        /// Asynchronously retrieves the root projects up to the position of the scanned project, excluding those already loaded.
        /// </summary>
        /// <param name="parameter">The list parameter whose filter, loading flags and query settings are applied.</param>
        /// <param name="materialized">The projects already loaded; they are excluded from the result.</param>
        /// <param name="searchProject">The searched project, excluded from the result if set.</param>
        /// <param name="scanProject">The project whose index limits the number of loaded root projects.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains the root projects, or null if an error occurs.</returns>
        private async Task<List<Project>> GetSiblingsOfRootProjects(GetProjectListArgs parameter, List<Project> materialized, Project searchProject, Project scanProject)
        {
            try
            {
                // Looks up scanProject's position with the caller's filter and query settings;
                // that position bounds how many root projects are requested below.
                var indexResult = await GetProjectIndexAsync(new GetProjectIndexArgs()
                {
                    ProjectId = scanProject.InternalProjectID,
                    FilterCriteria = parameter.FilterCriteria,
                    QuerySettings = parameter.QuerySettings,
                });

                // Take is the larger of the found index and the caller's Take: index 12 with Take
                // 50 gives 50, and index 80 with Take 50 gives 80. When the caller has no Take,
                // the lifted comparison with null is false, so the index is used as it is. Skip is
                // forced to 0 so counting starts at the first root.
                var querySettings = new QuerySettings()
                {
                    PropertySelection = parameter.QuerySettings?.PropertySelection,
                    Includes = parameter.QuerySettings?.Includes,
                    Skip = 0,
                    Take = indexResult.Value.Index < parameter.QuerySettings?.Take ? parameter.QuerySettings.Take : indexResult.Value.Index,
                    Sorts = parameter.QuerySettings?.Sorts,
                    Where = parameter.QuerySettings?.Where,
                };

                // Excludes the caller's already-loaded ids and all materialized projects, so only
                // root projects not yet in the caller's set come back.
                var alreadyLoadedKeyValues = (parameter.AlreadyLoadedKeyValues ?? new List<Guid>()).Concat(materialized.Select(p => p.InternalProjectID)).ToList();
                // The searched project is excluded too, so it does not reappear among its
                // root-level siblings.
                if (searchProject != null)
                {
                    alreadyLoadedKeyValues.Add(searchProject.InternalProjectID);
                }

                var siblingsOfRoots = await this.GetProjectListAsync(new GetProjectListArgs
                {
                    FilterCriteria = parameter.FilterCriteria,
                    ParentProjectId = null,  // Root-Level-Siblings,
                    LoadingFlags = parameter.LoadingFlags,    // Respects settings over parameter.,
                    QuerySettings = querySettings,
                    LoadParentProjects = false,
                    LoadSiblingProjects = false,
                    AlreadyLoadedKeyValues = alreadyLoadedKeyValues,
                });

                // A failed root query is logged and yields null; a successful result with a null
                // payload also ends in null below.
                if (!siblingsOfRoots.Successful)
                {
                    _logger.Error(siblingsOfRoots.ExceptionDto);
                    return null;
                }

                if (siblingsOfRoots != null && siblingsOfRoots.Successful && siblingsOfRoots.Value != null)
                {
                    return siblingsOfRoots.Value.Value;
                }
            }
            catch (Exception exception)
            {
                // Exceptions from either the index lookup or the list query end here, are logged,
                // and produce null.
                _logger.Error(exception, $"Error in {nameof(GetProjectListAsync)}() while loading sibling projects of root items.");
            }
            return null;
        }

        /// <summary>
        /// (The prefix 'Raw' does only describe the query/performing linq, not the referended data source.)<br/>
        /// This method retrieves projects based on the conditions provided in the parameter, excluding data overhead or additional data integrity checks.<br/>
        /// Therefore it provides significant performance optimizations and consumes up to 100 times less cpu, depending on the query and the given parameters.<br/>
        /// Use this method wisely to get advantages such like on performance, but do not rely on all handling and functionalities too much.<br/>
        /// This service method is preferred to be called statically, to avoid server instantiation overhead.<br/>
        /// </summary>
        /// <param name="parameter">Defines parameters and may affect on the performance and usage.</param>
        /// <returns>(Task of) Result of Project.</returns>
        public async Task<Result<Project>> GetProjectRawAsync(GetProjectArgs parameter)
        {
            // The single id is sent as a one-element ExplicitIds list with no QuerySettings, so
            // only the loading flags and the role-based permission flag from the caller take
            // effect.
            GetProjectListArgs getProjectArgs = new GetProjectListArgs()
            {
                LoadingFlags = parameter.LoadingFlags,
                ExplicitIds = new List<Guid>() { parameter.InternalProjectID },
                LoadRoleBasedPermittedProjects = parameter.LoadRoleBasedPermittedProjects,
            };
            var listOfProjects = await GetProjectListAsync(getProjectArgs);
            // A failed list result is wrapped into an Error; otherwise the first project is
            // returned, or an Ok holding null when the list or its payload is null or empty.
            return !listOfProjects.Successful ? new Error<Project>(listOfProjects) : new Ok<Project>( listOfProjects.Value?.Value?.FirstOrDefault());
        }

        /// <summary>
        /// Asynchronously retrieves the index of a project within a list based on the given arguments.
        /// </summary>
        /// <param name="args">The arguments that specify the criteria for retrieving the project index.</param>
        /// <returns>
        /// A task that represents the asynchronous operation. The task result contains a tuple with the index of the project
        /// and a list of related projects. Returns -1 as the index if the project is not found.
        /// </returns>
        public async Task<Result<GetProjectIndexReturnArgs>> GetProjectIndexAsync(GetProjectIndexArgs args)
        {
            // Declared outside the try block but filled only on the ProjectCode search path, when
            // a search project is found.
            Dictionary<Guid, Project> materializedById = null;
            try
            {
                // index starts at -1 (not found) and is returned unchanged by any path that never
                // assigns it.
                int index = -1;
                List<Project> splatItems = null;

                // Every request is handled below: the flat branch when Hierarchical is false,
                // the hierarchical branch otherwise, with or without explicit ids; only a
                // missing request falls through to the error result at the end.
                if (args != null)
                {
                    /* SPLATTED */

                    if (args.QuerySettings?.Hierarchical == false)
                    {
                        // Explicit ids count as absent when the list is null or empty, or when its
                        // first entry is null or Guid.Empty. Only the first entry is checked, so a
                        // list starting with Guid.Empty takes this branch even if later ids are
                        // valid.
                        if (args.ExplicitIds == null || args.ExplicitIds.Count < 1 || args.ExplicitIds[0] == null || args.ExplicitIds[0] == default)
                        {
                            // With neither explicit ids nor a ProjectCode there is nothing to look
                            // for, so -1 and a null item list are returned without any query.
                            if (args.ProjectCode == null)
                            {
                                return new Ok<GetProjectIndexReturnArgs>(new() { Index = -1, SplattedItems = splatItems, SearchProject = null });
                            }

                            // Loads the list with the caller's own QuerySettings, including any
                            // Skip and Take, so the index found below is relative to that page.
                            GetProjectListArgs splatParameter = new GetProjectListArgs()
                            {
                                FilterCriteria = args.FilterCriteria,
                                LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.,
                                QuerySettings = args.QuerySettings,
                                LoadParentProjects = false,
                                LoadSiblingProjects = false,
                            };
                            var splatResult = await GetProjectListAsync(splatParameter);
                            // A failed load is turned into an exception, which the outer catch
                            // converts into an Error result.
                            if (!splatResult.Successful)
                            {
                                throw new Exception($@"There has been an error loading project splat list ('{nameof(GetProjectIndexAsync)}('{nameof(args.CustomValues)}' is default, correct?)').");
                            }
                            splatItems = splatResult.Value.Value;

                            // The index is that of the item whose ProjectCode equals the requested
                            // code; the comparison is an exact match.
                            index = splatItems.IndexOf(nextItemNextWthSubItems => nextItemNextWthSubItems.ProjectCode == args.ProjectCode);
                        }
                        else
                        {
                            // Take is set to the number of explicit ids and Skip to 0, so every
                            // requested id fits in one page regardless of the caller's paging;
                            // role-based loading is switched off for this query.
                            GetProjectListArgs splatParameter = new GetProjectListArgs()
                            {
                                FilterCriteria = args.FilterCriteria,
                                ExplicitIds = args.ExplicitIds,
                                LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.,
                                QuerySettings = new QuerySettings()
                                {
                                    PropertySelection = args.QuerySettings?.PropertySelection,
                                    Includes = args.QuerySettings?.Includes,
                                    Where = args.QuerySettings?.Where,
                                    Sorts = args.QuerySettings?.Sorts,
                                    Skip = 0,
                                    Take = args.ExplicitIds.Count,
                                },
                                LoadParentProjects = false,
                                LoadSiblingProjects = false,
                                LoadRoleBasedPermittedProjects = false,
                            };
                            var splatResult = await GetProjectListAsync(splatParameter);
                            if (!splatResult.Successful)
                            {
                                throw new Exception($@"There has been an error loading project splat list ('{nameof(GetProjectIndexAsync)}('{nameof(args.CustomValues)}' is default, correct?)').");
                            }
                            splatItems = splatResult.Value.Value;

                            // Maps each explicit id to its position in the request; for a
                            // duplicate id the later position overwrites the earlier one.
                            var explicitIdToIndexDictionary = new Dictionary<Guid, int>();
                            int counter = 0;
                            foreach (var id in args.ExplicitIds)
                            {
                                explicitIdToIndexDictionary[id] = counter++;
                            }
                            // Restores the request order: ids [C, A, B] loaded as [A, B, C] become
                            // [C, A, B]. Loaded projects not in the map sort last via
                            // int.MaxValue, and because OrderBy is stable they keep their relative
                            // order.
                            splatItems = splatItems
                                .OrderBy(project => explicitIdToIndexDictionary.TryGetValue(project.InternalProjectID, out var i) ? i : int.MaxValue)
                                .ToList();

                            // In the explicit-id case the project is located by ProjectId, not by
                            // ProjectCode.
                            index = splatItems.IndexOf(nextItemNextWthSubItems => nextItemNextWthSubItems.InternalProjectID == args.ProjectId);
                        }
                    }
                    else
                    {
                        /*  HIERARCHICAL */
                        if (args.ExplicitIds == null || args.ExplicitIds.Count < 1 || args.ExplicitIds[0] == null || args.ExplicitIds[0] == default)
                        {
                            // Hierarchical mode without explicit ids: the next checks decide
                            // between returning the first root and loading by ProjectId.
                            if (args.ProjectId == default || args.ProjectId == null)
                            {
                                // With no ProjectId and no ProjectCode, only the first root
                                // project is loaded (Take 1) and returned as both the item list
                                // and the search project.
                                if (args.ProjectCode == null)
                                {
                                    /* Return on the first root item (not includiung its siblings) regards design of the application. Use ProjectCode or ProjectId to extend it by its siblings. */
                                    GetProjectListArgs parameter = new GetProjectListArgs()
                                    {
                                        FilterCriteria = args.FilterCriteria,
                                        ParentProjectId = null,  // Root-Level,
                                        LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.
                                        QuerySettings = new QuerySettings()
                                        {
                                            PropertySelection = args.QuerySettings?.PropertySelection,
                                            Includes = args.QuerySettings?.Includes,
                                            Where = args.QuerySettings?.Where,
                                            Sorts = args.QuerySettings?.Sorts,
                                            Skip = 0,
                                            Take = 1,
                                        },
                                        LoadParentProjects = false,
                                        LoadSiblingProjects = false,
                                    };

                                    var rootResult = await GetProjectListAsync(parameter);
                                    if (!rootResult.Successful)
                                    {
                                        throw new Exception($@"There has been an error loading project splat list.");
                                    }

                                    // Index is reported as 0 even when the root query returns no
                                    // rows; in that case SearchProject is null.
                                    return new Ok<GetProjectIndexReturnArgs>(new() { Index = 0, SplattedItems = rootResult?.Value?.Value ?? null, SearchProject = rootResult?.Value?.Value?.FirstOrDefault() });
                                }
                                else
                                {
                                    // jump to 'if(searchProject == null && ...)'.
                                }
                            }

                            // Loads the single project named by ProjectId (Take 1). index is not
                            // assigned on this path, so the shared step below resolves
                            // searchProject to null, and only the ProjectCode scan can still find
                            // a project.
                            GetProjectListArgs splatByIntegratedTableFunctionsParameter = new GetProjectListArgs()
                            {
                                FilterCriteria = args.FilterCriteria,
                                LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.
                                ExplicitIds = new List<Guid>() { args.ProjectId },
                                QuerySettings = new QuerySettings()
                                {
                                    PropertySelection = args.QuerySettings?.PropertySelection,
                                    Includes = args.QuerySettings?.Includes,
                                    Where = args.QuerySettings?.Where,
                                    Sorts = args.QuerySettings?.Sorts,
                                    Skip = 0,
                                    Take = 1,
                                },
                                LoadParentProjects = false,
                                LoadSiblingProjects = false,
                            };
                            var splatResult = await GetProjectListAsync(splatByIntegratedTableFunctionsParameter);
                            // Like the other loads, a failure becomes an exception that the outer
                            // catch reports as an Error.
                            if (!splatResult.Successful)
                            {
                                throw new Exception($@"There has been an error loading project splat list ('{nameof(GetProjectIndexAsync)}('{nameof(args.CustomValues)}' is default, correct?)').");
                            }
                            splatItems = splatResult.Value.Value;
                        }
                        else
                        {
                            // Same query as the flat explicit-id case: all requested ids in one
                            // page, with the caller's paging replaced and role-based loading off.
                            GetProjectListArgs splatParameter = new GetProjectListArgs()
                            {
                                FilterCriteria = args.FilterCriteria,
                                ExplicitIds = args.ExplicitIds,
                                LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.,
                                QuerySettings = new QuerySettings()
                                {
                                    PropertySelection = args.QuerySettings?.PropertySelection,
                                    Includes = args.QuerySettings?.Includes,
                                    Where = args.QuerySettings?.Where,
                                    Sorts = args.QuerySettings?.Sorts,
                                    Skip = 0,
                                    Take = args.ExplicitIds.Count,
                                },
                                LoadParentProjects = false,
                                LoadSiblingProjects = false,
                                LoadRoleBasedPermittedProjects = false,
                            };
                            var splatResult = await GetProjectListAsync(splatParameter);
                            if (!splatResult.Successful)
                            {
                                throw new Exception($@"There has been an error loading project splat list ('{nameof(GetProjectIndexAsync)}('{nameof(args.CustomValues)}' is default, correct?)').");
                            }
                            splatItems = splatResult.Value.Value;

                            // Reorders the loaded projects into the order of the requested ids,
                            // exactly as in the flat branch.
                            var explicitIdToIndexDictionary = new Dictionary<Guid, int>();
                            int counter = 0;
                            foreach (var id in args.ExplicitIds)
                            {
                                explicitIdToIndexDictionary[id] = counter++;
                            }
                            splatItems = splatItems
                                .OrderBy(project => explicitIdToIndexDictionary.TryGetValue(project.InternalProjectID, out var i) ? i : int.MaxValue)
                                .ToList();

                            // Without a ProjectId the index stays -1, leaving the search to the
                            // ProjectCode scan below when a code is given.
                            if (args.ProjectId == default || args.ProjectId == null)
                            {
                                // jump to 'if(searchProject == null && ...)'.
                            }
                            else
                            {
                                index = splatItems.IndexOf(nextItemNextWthSubItems => nextItemNextWthSubItems.InternalProjectID == args.ProjectId);
                            }
                        }
                    }

                    // A search project is resolved only when a ProjectId was given;
                    // ElementAtOrDefault returns null for an index of -1 or an index past the end.
                    Project searchProject = args.ProjectId == default || args.ProjectId == null ? null : splatItems.ElementAtOrDefault(index);

                    // Fallback when no project was resolved but a ProjectCode is set: the full
                    // list is reloaded and scanned from ProjectId's position.
                    if (searchProject == null && args.ProjectCode != null)
                    {
                        // Uses the caller's QuerySettings unchanged and replaces splatItems with
                        // this new list.
                        GetProjectListArgs splatParameter = new GetProjectListArgs()
                        {
                            FilterCriteria = args.FilterCriteria,
                            LoadingFlags = args.LoadingFlags,    // Respects settings over parameter.
                            QuerySettings = args.QuerySettings,
                            LoadParentProjects = false,
                            LoadSiblingProjects = false,
                        };
                        var splatResult = await GetProjectListAsync(splatParameter);
                        if (!splatResult.Successful)
                        {
                            throw new Exception($@"There has been an error loading project splat list ('{nameof(GetProjectIndexAsync)}('{nameof(args.CustomValues)}' is default, correct?)').");
                        }
                        splatItems = splatResult.Value.Value;

                        // Collects root-level projects found while scanning; the finally block
                        // appends them to splatItems.
                        List<Project> scannedCollectionForSearchResult = new List<Project>() { };
                        try
                        {
                            // The scan starts at ProjectId's position, so that project must be
                            // among the loaded items. Otherwise indexing splatItems fails, the
                            // catch below logs and rethrows, and the outer catch returns an Error.
                            index = splatItems.IndexOf(item => item.InternalProjectID == args.ProjectId);
                            bool hasChildren, searchChildren;
                            // The body always runs at least once. It repeats only while ProjectId
                            // is default and searchProject is null; searchProject is not
                            // reassigned inside the loop, so with a ProjectId set the body runs
                            // exactly once.
                            do
                            {
                                // HasChildren is compared with true, so a null value counts as
                                // having no children.
                                hasChildren = splatItems[index].HasChildren == true;
                                if (hasChildren)
                                {
                                    // string.Contains is an ordinal, case-sensitive substring
                                    // test: a parent with code "AB-100" matches a search for
                                    // "100".
                                    searchChildren = splatItems[index].ProjectCode.Contains(args.ProjectCode);
                                }
                                else
                                {
                                    searchChildren = false;
                                }

                                // The index stays put only for an item that has children and whose
                                // code contains the search code; every other item moves the scan
                                // to the next position.
                                if (hasChildren == false)
                                {
                                    ++index;
                                }
                                else if (searchChildren == false)
                                {
                                    ++index;
                                }

                                // Leaves the loop once the scan moves past the last loaded item.
                                if (index >= splatItems.Count)
                                {
                                    break;
                                }

                                var originallyScannedProject = splatItems[index];
                                Guid originallyScannedProjectId = originallyScannedProject.InternalProjectID;

                                // Local helper that loads the siblings of scanProject and appends
                                // a filtered subset to the shared collection passed in; it
                                // captures splatItems so those projects are excluded from the
                                // query.
                                Task<List<Project>> GetSiblingItemsOfSearchedProjectRecursiveAsync(Project scanProject, Project searchProject, List<Project> scannedCollectionForSearchResult, ProjectService context)
                                {
                                    return task();

                                    async Task<List<Project>> task()
                                    {
                                        // Uses _getProjectLightenedParameter rather than args for
                                        // filter, flags and settings, with ParentProjectId taken
                                        // from scanProject.ParentID.
                                        var scannedItems = await GetProjectsOfSiblingItemsAsync(context._getProjectLightenedParameter, splatItems, scanProject);

                                        // Because && binds tighter than ||, an item is kept if it
                                        // has a parent different from the search project's parent,
                                        // or if it is a root not listed in
                                        // _getProjectLightenedParameter.AlreadyLoadedKeyValues.
                                        // Here searchProject is null, so only the root clause can
                                        // hold.
                                        IEnumerable<Project> siblings = scannedItems.Where(p => (searchProject != null && p.ParentID != null && searchProject.ParentID != p.ParentID) || p.ParentID == null && context._getProjectLightenedParameter.AlreadyLoadedKeyValues?.Contains(p.InternalProjectID) != true);
                                        // The caller's list is changed in place, and the same list
                                        // instance is returned.
                                        scannedCollectionForSearchResult.AddRange(siblings);

                                        return scannedCollectionForSearchResult;
                                    }
                                }

                                // The returned list is ignored because the helper has already
                                // added its results to scannedCollectionForSearchResult.
                                await GetSiblingItemsOfSearchedProjectRecursiveAsync(splatItems[index], searchProject, scannedCollectionForSearchResult, this);

                                if (splatItems[index].InternalProjectID != originallyScannedProjectId && scannedCollectionForSearchResult.Any(item => item.InternalProjectID == originallyScannedProjectId) == false)
                                {
                                    scannedCollectionForSearchResult.Add(originallyScannedProject);
                                }

                            } while (index < splatItems.Count && args.ProjectId == default && searchProject == null);

                        }
                        catch (Exception exception)
                        {
                            // The exception is logged and rethrown; the finally block still runs
                            // first, and the outer catch then converts it into an Error result.
                            _logger.Error(exception);
                            throw;
                        }
                        finally
                        {
                            // Runs on success and on failure: appends the scanned projects, then
                            // recomputes the index and the search project by ProjectId over the
                            // enlarged list.
                            splatItems = splatItems.Concat(scannedCollectionForSearchResult).ToList();
                            index = splatItems.IndexOf(item => item.InternalProjectID == args.ProjectId);
                            searchProject = splatItems.ElementAtOrDefault(index);
                        }

                        // Parents are linked and siblings loaded only when the project was
                        // actually found in the merged list.
                        if (searchProject != null)
                        {
                            #region Resolve parent projects of the loaded data (needed because of the very first results)

                            // ToDictionary throws on duplicate InternalProjectIDs, which the outer
                            // catch would turn into an Error result.
                            materializedById = splatItems.ToDictionary(p => p.InternalProjectID);

                            foreach (var item in splatItems)
                            {
                                // Each loaded project is passed to the local function below, which
                                // links it to its parent.
                                task(item);
                            }

                            void task(Project item)
                            {
                                if (!materializedById.ContainsKey(item.InternalProjectID))
                                {
                                    materializedById.Add(item.InternalProjectID, item);
                                }

                                // Parent is set only when the parent is also among the loaded
                                // projects; roots and projects whose parent was not loaded keep
                                // their existing Parent value.
                                if ((item.ParentID != null)
                                    && materializedById.TryGetValue(item.ParentID.Value, out var parent))
                                {
                                    item.Parent = parent;
                                }
                            }

                            #endregion



                            // This is the same instance as searchProject, and its Parent may now
                            // be linked by the loop above.
                            var searchResultItem = materializedById[searchProject.InternalProjectID];

                            _logger.Trace($"""
                                Found search result '{searchProject.InternalProjectID},''{searchProject.ProjectCode}''.
                                """);

                            // Loads the found project's siblings under the same ParentID,
                            // excluding everything already in splatItems.
                            List<Project> siblings = await GetProjectsOfSiblingItemsAsync(_getProjectLightenedParameter, splatItems, searchResultItem);

                            _logger.Trace($"""
                                Loaded {siblings?.Count ?? 0} siblings of '{searchProject.InternalProjectID}','{searchProject.ProjectCode}'.
                                """);

                            // Siblings are appended at the end, so the index computed earlier
                            // still points at the search project.
                            siblings.ForEach(sibling => splatItems.Add(sibling));
                        }
                    }

                    // Shared result for every path that does not return early: the index (-1 if
                    // not found), the loaded projects and the resolved search project, which may
                    // be null.
                    return new Ok<GetProjectIndexReturnArgs>(new() { Index = index, SplattedItems = splatItems, SearchProject = searchProject });
                }

                // Reached only when args is null, because every non-null request returns inside
                // the block above.
                return new Error<GetProjectIndexReturnArgs>(new()
                {
                    UserMessage = ExceptionCaptionsTranslation.UnkownError,
                });
            }
            catch (System.Exception exception)
            {
                // Collects every failure of the method, including the exceptions thrown after
                // failed list loads and those rethrown from the scan.
                _logger.Error(exception, "There has been an error in GetIndexOfProject(...)");

                // The error text is built from the innermost exception message found by
                // UnwindInnerExceptionTillLastMessageToString.
                return new Error<GetProjectIndexReturnArgs>(exception: exception, shortMessage: $@"There has been an error in GetProjectIndexAsync: {exception.UnwindInnerExceptionTillLastMessageToString()}");
            }
        }

        #endregion
    }
}
