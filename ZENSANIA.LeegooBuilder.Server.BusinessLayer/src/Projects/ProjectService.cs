/*
 * Loads and filters projects for the project service and stores per-project user role assignments.
 * List requests pass through ApplyProjectFilter, which narrows an IQueryable<Project> in a fixed
 * order: explicit IDs, hierarchy, already loaded keys, filter criteria, custom-definition
 * conditions, favorites, and finally the LoadProjects script event. ProcessAddFilterCriteria turns
 * filter-control entries into query conditions and can append custom-definition entries to the
 * QuerySettings Where list, which the later custom-definition step then consumes. Custom
 * definitions come from the ProjectCustomDefinitions cache that
 * InitializeProjectCustomDefinitionsCache fills, or from the database when that cache is null.
 * Synchronous methods block on their async counterparts through SynchronousAsyncRunner.
 */
using System.Text.RegularExpressions;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmProject;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.SerializeHelpers;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;

/// <summary>
/// ProjectService-Dienst.
/// </summary>
[IsScriptRelevant]
public partial class ProjectService : ServiceBase, IProjectService
{
    private readonly ILBUsersService _lbUsersService;
    private readonly IComponentContext _componentContext;
    private readonly IServerValidator _serverValidator;
    private readonly IComplementTableService _complementTableService;
    private readonly IProposalService _proposalService;
    private readonly ICompaniesAndPersonsService _companiesAndPersonsService;
    /// <summary>
    /// Each database operation here creates its own context from this factory and disposes it with
    /// await using when the method ends.
    /// </summary>
    private readonly LeegooContextFactory _dbFactory;
    private const string CustomDefinitionBreadCrumb = "Project.CustomDefinition.";
    /// <summary>
    /// Prefix that marks a QuerySettings Where entry as a custom-definition condition;
    /// ApplyProjectFilter strips it to get the dictionary key, so "CustomDefinition.Color" becomes
    /// "Color".
    /// </summary>
    private const string CustomDefinitionFieldName = "CustomDefinition.";
    private const string CustomValueBreadCrumb = "Project.CustomValue.";
    private IProgramEventService _programEventService;
    private IFavoritesService _favoritesService;
    private readonly ICachingService _cachingService;
    /// <summary>
    /// Sets the checksum on new ProjectUserAccess rows before they are saved.
    /// </summary>
    private readonly ChecksumValidator _checksumValidator;
    private readonly Logger _logger;
    private readonly RolePermissionLoader _rolePermissionLoader;

    #region Load methods

    /// <summary>
    /// Lädt ein oder mehrere Objekte vom Typ Project.
    /// </summary>
    /// <param name="parameter">Parameter werden übergeben.</param>
    /// <returns>Result&lt;Project&gt;.</returns>
    [Logable(false)]
    [PerformanceLog(true)]
    public Result<Project> GetProject(GetProjectArgs parameter)
    {
        // Blocks the calling thread until GetProjectAsync completes and returns its result
        // unchanged.
        return SynchronousAsyncRunner.Run(() => GetProjectAsync(parameter));
    }

    /// <summary>
    /// Get project unique values with async options.
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public async Task<Result<ApplyQueryResult<List<Tuple<string, int>>>>> GetProjectUniqueValuesAsync(GetProjectUniqueValuesArgs args)
    {
        // Requests only the named property, distinct by that property and capped at 100 rows, with
        // IgnoreHierarchy set so parent-project filtering is skipped and the values span every
        // hierarchy level.
        var argsParam = new GetProjectListArgs
        {
            FilterCriteria = args.FilterCriteria,
            IgnoreHierarchy = true,
            LoadingFlags = ProjectLoadingFlags.All,
            QuerySettings = new QuerySettings
            {
                PropertySelection = new PropertySelection
                {
                    Properties = [args.PropertyName],
                },
                DistinctBy = args.PropertyName,
                Take = 100,
            }
        };

        // The success flag is not checked; when the list result carries no value, the returned
        // list is empty and QueryInfo is null.
        var projects = await GetProjectListAsync(argsParam);

        var resultList = new List<Tuple<string, int>>();

        // Every distinct value is paired with a count of 1; no occurrences are counted here.
        projects.Value?.Value?.ForEach(item =>
        {
            // Items whose path cannot be resolved are skipped, while a resolved null value becomes
            // an empty string, so a null and an empty text both appear as "".
            if (SimplePath.TryGet(item, args.PropertyName, out var result))
            {
                var value = result?.ToString() ?? string.Empty;
                resultList.Add(new Tuple<string, int>(value, 1));
            }
        });

        // Query info such as totals comes from the underlying list query, not from resultList, so
        // it reflects the DistinctBy query rather than the entries added here.
        return new Ok<ApplyQueryResult<List<Tuple<string, int>>>>(
            new ApplyQueryResult<List<Tuple<string, int>>>
            {
                QueryInfo = projects.Value?.QueryInfo,
                Value = resultList
            });
    }

    /// <summary>
    /// Get a list of project objects.
    /// </summary>
    /// <param name="parameter">Parameter are given.</param>
    /// <returns>Result&lt;ApplyQueryResult&lt;List&lt;Project&gt;&gt;&gt;.</returns>
    public async Task<Result<ApplyQueryResult<List<Project>>>> GetProjectListAsync(GetProjectListArgs parameter)
    {
        // Passes an empty collection as the second argument to the two-parameter overload.
        return await GetProjectListAsync(parameter, []);
    }

    /// <summary>
    /// Retrieves a list of sub-projects based on the given parameters.
    /// </summary>
    /// <param name="parameter">The parameters for retrieving the project list.</param>
    /// <param name="skip">The number of projects to skip.</param>
    /// <param name="take">The number of projects to take.</param>
    /// <returns>The project list and query information.</returns>
    private async Task<Result<ApplyQueryResult<List<Project>>>> GetSubProjectListAsync(GetProjectListArgs parameter, int skip, int take)
    {
        // Copies selection, includes, sorts and Where conditions but replaces paging with the
        // given skip and take; DistinctBy is not carried over.
        var settings = new QuerySettings
        {
            PropertySelection = parameter.QuerySettings?.PropertySelection,
            Includes = parameter.QuerySettings?.Includes,
            Skip = skip,
            Take = take,
            Sorts = parameter.QuerySettings?.Sorts,
            Where = parameter.QuerySettings?.Where,
        };

        // Parent and sibling loading are turned off and AlreadyLoadedKeyValues is reset to empty,
        // so no project is excluded as already loaded and the call does not trigger further
        // hierarchy loading. ExplicitIds is not copied, so the explicit-ID shortcut in
        // ApplyProjectFilter does not apply.
        var args = new GetProjectListArgs
        {
            FilterCriteria = parameter.FilterCriteria,
            ParentProjectId = parameter.ParentProjectId,
            LoadingFlags = parameter.LoadingFlags,
            QuerySettings = settings,
            LoadParentProjects = false,
            LoadSiblingProjects = false,
            AlreadyLoadedKeyValues = [],
        };

        // Goes through the public overload, so the same filters, custom-definition conditions and
        // load script run as for a top-level list.
        var result = await GetProjectListAsync(args);

        // On failure the exception is logged and only its message is returned; the exception
        // detail is not passed on.
        if(!result.Successful)
        {
            _logger.Error(result.ExceptionDto);
            return new Error(result.ExceptionDto.Message);
        }

        return new Ok<ApplyQueryResult<List<Project>>>(result.Value);
    }

    private Result<IQueryable<Project>> ApplyProjectFilter(Entity context, IQueryable<Project> queryable, GetProjectListArgs parameter)
    {
        // Explicit IDs take priority over every other setting and return immediately, so
        // hierarchy, search criteria, favorites and the LoadProjects script are all bypassed.
        if (parameter.ExplicitIds is not null
            && parameter.ExplicitIds.Count > 0)
        {
            queryable = queryable.Where(p => parameter.ExplicitIds.Contains(p.InternalProjectID));
            return new Ok<IQueryable<Project>>(queryable);
        }

        // Also returns before the LoadProjects script runs, so script-side filtering does not
        // apply in this mode.
        if (parameter.IgnoreAllFilters)
        {
            return new Ok<IQueryable<Project>>(queryable);
        }

        // With IgnoreHierarchy set, neither the sub-project restriction nor the parent restriction
        // is added, and projects of all levels are returned.
        if (!parameter.IgnoreHierarchy)
        {
            // SubProjectsOnly keeps only projects that have a parent; MustFilterByParentProject
            // then returns false, so both restrictions are never combined.
            if (parameter.SubProjectsOnly.GetValueOrDefault())
            {
                queryable = queryable.Where(p => p.ParentID != null);
            }

            // When ParentProjectId is null the comparison is against null, which keeps only
            // top-level projects; for example, a plain list request without filters returns only
            // roots.
            if (MustFilterByParentProject(parameter))
            {
                queryable = queryable.Where(p => p.ParentID == parameter.ParentProjectId);
            }
        }

        // Excludes projects the caller already holds, so paged or incremental loading does not
        // return duplicates.
        if (parameter.AlreadyLoadedKeyValues?.HasItems() is true)
        {
            queryable = queryable.Where(p => !parameter.AlreadyLoadedKeyValues.Any(x => x == p.InternalProjectID));
        }

        // Must run before the custom-definition step below, because ProcessAddFilterCriteria can
        // append custom-definition entries to the Where list that this step then reads.
        if (parameter.FilterCriteria is not null)
        {
            var filterResult = ProcessAddFilterCriteria(
                queryable,
                parameter.FilterCriteria,
                parameter.QuerySettings,
                context,
                out var outQuerySettings);

            queryable = filterResult.PreparedQueryable;

            // Replaces the caller's QuerySettings on the passed arguments object, so the added
            // Where entries remain visible to the caller after this method returns.
            parameter.QuerySettings = outQuerySettings;
        }

        // Collects Where entries whose Field starts with "CustomDefinition.", keyed by the
        // remaining name; ToDictionary throws if two entries share the same Field.
        var customDefinitionConditions = parameter.QuerySettings?.Where?.Where(x => x.Field?.StartsWith(CustomDefinitionFieldName) ?? false).ToDictionary(x => x.Field.Substring(CustomDefinitionFieldName.Length), x => x.Value);
        // Each matching definition adds its own Where clause, so several custom-definition
        // conditions are combined with AND.
        customDefinitionConditions?.ForEach<KeyValuePair<string, SerializableObject>>(definitions =>
        {
            // Without a cache, the definitions are enumerated from the database for every
            // condition, and Wait blocks until that enumeration finishes.
            if(ProjectCustomDefinitions is null)
            {
                // Within each lambda, return only ends the check for the current definition; at
                // most one branch applies per definition, chosen by its type and multiselect flag.
                context.ProjectCustomDefinitions.ForEachAsync(x =>
                {
                    // A definition matches when its API name is "CustomDefinition." plus the key,
                    // so the key "Color" matches the API name "CustomDefinition.Color".
                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && ((x.CustomDefinitionType == (int)CreationTypeEnum.Listbox || x.CustomDefinitionType == (int)CreationTypeEnum.SearchDlg) && !x.CustomDefinitionMultiselect)) //Single Select-List Box and Search
                    {
                        // Single-select list boxes and search dialogs store an int, so the
                        // condition value is parsed as an integer. Only custom values of this
                        // project with no SecondaryReferenceID are considered.
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueInt == int.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }

                    // For multi-select list boxes the condition value is expected to be a JSON
                    // integer array, for example "[3,7]", and a project matches when any of its
                    // stored ints is in that array.
                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && ((x.CustomDefinitionType == (int)CreationTypeEnum.Listbox) && x.CustomDefinitionMultiselect)) //Multi-Select-List Box
                    {
                        try
                        {
                            // Deserialization runs here, outside the query expression, so
                            // malformed JSON raises immediately and is caught below.
                            var stringRepresentationsOfIds = JsonRunner.Deserialize<int[]>(definitions.Value.DataAsObject.ToString()!)!;

                            // Null stored ints are mapped to int.MinValue so that Contains works
                            // with a non-nullable array and matches only when that value is in the
                            // list.
                            queryable = queryable.Where(p => context.CustomValues.Any(q => (q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && stringRepresentationsOfIds.Contains(q.Value.CustomValueInt ?? int.MinValue)));
                        }
                        catch
                        {
                            // If the value is not a JSON array, it is treated as a single integer,
                            // as in the single-select case.
                            queryable = queryable.Where(p => context.CustomValues.Any(q => ((q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueInt == int.Parse(definitions.Value.DataAsObject.ToString()!))));
                        }
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.DateTimePicker)
                    {
                        // Date definitions require the stored value to be exactly equal to the
                        // parsed DateTime, including its time part.
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueDateTime == DateTime.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.TextBox)
                    {
                        // Text definitions compare the stored string for exact equality with the
                        // condition value, not for containment.
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueString == definitions.Value.DataAsObject.ToString()));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.CheckBox)
                    {
                        // Check box definitions parse the value with bool.Parse, so only "true" or
                        // "false" in any letter case are accepted.
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueBool == bool.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }
                }).Wait();
            }
            else
            {
                // Mirrors the database branch but uses the in-memory definitions; the multi-select
                // case here has no fallback for non-array values.
                ProjectCustomDefinitions.ForEach(x =>
                {
                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && ((x.CustomDefinitionType == (int)CreationTypeEnum.Listbox || x.CustomDefinitionType == (int)CreationTypeEnum.SearchDlg) && !x.CustomDefinitionMultiselect)) //Single Select-List Box and Search
                    {
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueInt == int.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && ((x.CustomDefinitionType == (int)CreationTypeEnum.Listbox) && x.CustomDefinitionMultiselect)) //Multi-Select-List Box
                    {
                        // Without a surrounding try, a value that is not a JSON integer array
                        // throws out of ApplyProjectFilter instead of falling back to a single
                        // int.
                        var stringRepresentationsOfIds = JsonRunner.Deserialize<int[]>(definitions.Value.DataAsObject.ToString()!)!;

                        queryable = queryable.Where(p => context.CustomValues.Any(q => (q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && stringRepresentationsOfIds.Contains(q.Value.CustomValueInt ?? int.MinValue)));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.DateTimePicker)
                    {
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueDateTime == DateTime.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.TextBox)
                    {
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueString == definitions.Value.DataAsObject.ToString()));
                        return;
                    }

                    if (x.CustomDefinitionAPIName == $"CustomDefinition.{definitions.Key}"
                        && x.CustomDefinitionType == (int)CreationTypeEnum.CheckBox)
                    {
                        queryable = queryable.Where(p => context.CustomValues.Any(q => ((Guid)q.Value.ReferenceID == p.InternalProjectID && q.Value.SecondaryReferenceID == null) && q.Value.CustomValueDefinition.CustomDefinitionNo == x.CustomDefinitionNo && q.Value.CustomValueBool == bool.Parse(definitions.Value.DataAsObject.ToString()!)));
                        return;
                    }
                });
            }
        });

        // Limits the result to the login user's favorites; the favorite IDs stay a subquery and
        // are not loaded separately.
        if (parameter.OnlyFavorites)
        {
            var listOfFavoriteProposalIds = context.FavoriteProject.Where(p => p.UserID == LoginUserID).Select(p => p.InternalProjectID);

            queryable = queryable.Where(p => listOfFavoriteProposalIds.Contains(p.InternalProjectID));
        }

        // The LoadProjects script event runs last, so it receives the query with all previous
        // filters applied and may return a further filtered query.
        var result = ProcessOnLoadProjectsScript(queryable);
        if (!result.Successful)
        {
            return result.Match<IQueryable<Project>>();
        }

        queryable = result.Value;

        return new Ok<IQueryable<Project>>(queryable);
    }

    private bool IsFilterUsed(GetProjectListArgs parameter)
    {
        // A filter counts as used when filter criteria or QuerySettings Where conditions are
        // present.
        return parameter.FilterCriteria.HasItems()
            || (parameter.QuerySettings is {
                    Where: not null
                } && parameter.QuerySettings.Where.HasItems());
    }

    /// <summary>
    /// Determines whether the specified arguments require filtering by parent project.
    /// </summary>
    /// <param name="args">The arguments of the get project list.</param>
    /// <returns>True if filtering by parent project is required; otherwise, false.</returns>
    private bool MustFilterByParentProject(GetProjectListArgs args)
    {
        // Sub-project lists are already restricted to ParentID != null, so a parent restriction is
        // not added in addition.
        if (args.SubProjectsOnly.GetValueOrDefault())
        {
            return false;
        }

        // In un-virtualized mode the hierarchy is not narrowed by parent, so projects of every
        // level are returned.
        if (args.UnVirtualizedMode)
        {
            return false;
        }

        // A search without a parent ID looks across the whole hierarchy; with a parent ID it still
        // stays inside that parent's children.
        if (IsFilterUsed(args))
        {
            if (args.ParentProjectId == null)
            {
                return false;
            }
        }

        // Example: no filter and a null ParentProjectId reach this line, so the caller restricts
        // to ParentID == null and lists only top-level projects.
        return true;
    }

    private async Task<Result<List<ProjectCustomDefinitions>>> InitializeProjectCustomDefinitionsCache()
    {
        try
        {
            // A populated cache is returned as is; an empty list is treated like a missing cache,
            // so it is reloaded on the next call.
            if (ProjectCustomDefinitions?.Count > 0)
            {
                return new Ok<List<ProjectCustomDefinitions>>(ProjectCustomDefinitions);
            }

            await using var context = _dbFactory.Create();

            // All definitions are read synchronously with ToList, and the cache gets its own list
            // copy.
            var argsCustomDefinitions =  context.ProjectCustomDefinitions.ToList();
            ProjectCustomDefinitions = [.. argsCustomDefinitions];

            return new Ok<List<ProjectCustomDefinitions>>(ProjectCustomDefinitions);
        }
        catch (Exception e)
        {
            return new Error<List<ProjectCustomDefinitions>>(e);
        }
    }

    /// <summary>
    /// Prepares a column for access by adding the ID of the column to the column names.
    /// </summary>
    /// <param name="columnNames">The list of column names.</param>
    /// <param name="instanceName">The name of the instance.</param>
    /// <param name="idName">The name of the ID column. If not provided, it is generated by appending "ID" to the instance name.</param>
    private void PrepareColumn(List<string> columnNames, string instanceName, string idName = null)
    {
        // Derives the ID column name when none is given, for example "Creator" becomes
        // "CreatorID".
        idName ??= instanceName + "ID";

        // Looks for the instance name between dots, so "Project.Creator.Name" matches "Creator",
        // but a column that only starts or ends with the name does not.
        if (columnNames is not null
            && columnNames.Any(c => c.Contains($".{instanceName}.")))
        {
            // Example: a selection containing "Project.Creator.Name" gains "Project.CreatorID";
            // AddIfNotContains keeps the ID from being added twice.
            columnNames.AddIfNotContains($"Project.{idName}");
        }
    }

    /// <summary>
    /// Prepares the columns to be selected by checking if the given columnNames contain the specified instance names.
    /// If a columnName contains an instance name, an ID is built from the instance name and added to the columnNames if it is not present.
    /// </summary>
    /// <param name="columnNames">A list of column names to prepare for selection.</param>
    /// <returns>The prepared list of column names.</returns>
    private List<string> PrepareColumnsToSelect(List<string> columnNames)
    {
        // if user has selected a column that contains the instancename Creator, Modifier, Parent, Company1, Company2 or Owner, we need to make, that the ID is part of the selection
        if (columnNames is null)
        {
            // A null selection stays null and no ID columns are added.
            return null;
        }

        // The list is changed in place, so the returned reference is the same list the caller
        // passed in.
        var result = columnNames;

        PrepareColumn(columnNames, "Creator");
        PrepareColumn(columnNames, "Modifier");
        // Parent already uses "ParentID" as its key column, which is why the ID name is passed
        // explicitly here.
        PrepareColumn(columnNames, "Parent", "ParentID");
        PrepareColumn(columnNames, "Company1");
        PrepareColumn(columnNames, "Company2");
        PrepareColumn(columnNames, "Owner");

        return result;
    }

    #endregion

    private AddFilterCriteriaResult<Project> ProcessAddFilterCriteria(IQueryable<Project> preparedQueryable, FilterControlItemValues filterCriteria, QuerySettings querySettings,
        Entity context, out QuerySettings querySettingsOut)
    {
        // With no settings given, a new object is used; otherwise the caller's QuerySettings
        // object itself receives the added Where entries.
        querySettings ??= new QuerySettings();
        var usedQuerySettings = querySettings;

        // The Where list is created up front so that custom-definition entries can be added in the
        // default case below.
        usedQuerySettings.Where ??= [];

        // Each filter key is handled independently, and every handled key narrows the query
        // further.
        filterCriteria.ForEach(filterControl =>
        {
            switch (filterControl.Key)
            {
                // Global search keeps projects whose ProjectID or Description contains the search
                // text.
                case "globalsearch":
                    // The OnlyFavorites entry is only checked together with the global search;
                    // when it is true, the search also restricts to the login user's favorite
                    // projects.
                    if (filterCriteria.ContainsKey("OnlyFavorites") && filterCriteria["OnlyFavorites"] is true)
                    {
                        var listOfFavoriteProjectIds = context.FavoriteProject.Where(p => p.UserID == IdentityService.LoginUserID).Select(p => p.InternalProjectID);

                        preparedQueryable = preparedQueryable.Where(p => listOfFavoriteProjectIds.Contains(p.InternalProjectID)
                            && (p.ProjectID.Contains(filterControl.Value.ToString())
                                || p.Description.Contains(filterControl.Value.ToString())));
                    }
                    else
                    {
                        preparedQueryable = preparedQueryable.Where(p =>
                            p.ProjectID.Contains(filterControl.Value.ToString())
                            || p.Description.Contains(filterControl.Value.ToString()));
                    }
                    break;
                case "Status":
                    // The status filter value must be a Guid array; it is cloned so the query
                    // captures its own copy.
                    var statusListIds = (Guid[])((Array)filterControl.Value).Clone();
                    // Loads the selected status rows into memory so that their names can be used
                    // as plain strings in the query.
                    var statusList = context.ProjectStatus.Where(x => statusListIds.Contains(x.InternalProjectStatusID))
                        .AsEnumerable().ToList();
                    // Status names are used as plain text, so a project matches when its Status
                    // text contains a selected status name.
                    var statusRegexList = statusList.Select(x => $"{x.Name}").ToList();

                    // A project matches when its Status text contains any selected status name.
                    preparedQueryable = preparedQueryable.Where(p => statusRegexList.Any(x => p.Status.Contains(x)));
                    break;
                default:
                    {
                        if (filterControl.Key is not null)
                        {
                            // Keys that IsIn reports for the custom-definition prefix are turned
                            // into Where entries; any other unknown key is ignored.
                            if (CustomDefinitionFieldName.IsIn(filterControl.Key))
                            {
                                // we need to try to parse the number from the custom definition field name
                                string customDefinitionNumber = filterControl.Key;
                                // Takes the first number that starts with a non-zero digit and is
                                // followed by a dot, so "CustomDefinition.12.Value" yields "12".
                                var match = new Regex(@"(?i)(?!\.)[1-9]\d{0,}(?=\.)");
                                customDefinitionNumber = match.Match(customDefinitionNumber).Value;

                                if (!string.IsNullOrWhiteSpace(customDefinitionNumber))
                                {
                                    // The extracted number is looked up against CustomDefinitionNo
                                    // in the ProjectCustomDefinitions cache, so that cache needs
                                    // to be loaded before this runs.
                                    if (int.TryParse(customDefinitionNumber, out int currentNumber))
                                    {
                                        // A number without a matching definition leaves the query
                                        // unchanged for that key.
                                        string propertyName = ProjectCustomDefinitions.FirstOrDefault(x => x.CustomDefinitionNo == currentNumber)?.CustomDefinitionAPIName;
                                        if (!string.IsNullOrWhiteSpace(propertyName))
                                        {
                                            // The entry is keyed by the definition's API name, and
                                            // the value is stored as text; the custom-definition
                                            // step in ApplyProjectFilter parses it according to
                                            // the definition type.
                                            usedQuerySettings.Where.Add(new QueryWhere
                                            {
                                                Field = $"{propertyName}",
                                                Value = new SerializableObject($"{filterControl.Value}"),
                                                Operator = QueryWhere.PredicateOperator.Equal
                                            });
                                        }
                                    }
                                }
                            }

                            break;
                        }

                        break;
                    }
            }
        });

        // Returns the same settings object that received the Where entries, so the caller can
        // store it back on its arguments.
        querySettingsOut = usedQuerySettings;

        return new AddFilterCriteriaResult<Project>
        {
            PreparedQueryable = preparedQueryable
        };
    }

    private Result<IQueryable<Project>> ProcessOnLoadProjectsScript(IQueryable<Project> projectQueryable)
    {
        // If the script does not supply filtered projects, the query passed in is returned
        // unchanged.
        var retVal = projectQueryable;

        try
        {
            // The script receives the prepared query and may return FilteredProjects to replace
            // it.
            var res = ProgramEventService.LoadProjects(new LoadProjectsEfArgs
            {
                Projects = projectQueryable
            }, out LoadProjectsEfReturnArgs result, out DisposeScriptContextDelegate disposeScriptContext);

            // The script's query is adopted only when the event reports no errors.
            if (!res.HasErrors)
            {
                if(result?.FilteredProjects is not null)
                {
                    retVal = result.FilteredProjects;
                }
            }

            // The script context is released before the results are checked, so it is disposed on
            // success and on error alike.
            disposeScriptContext.Invoke();

            // Script errors are reported by their message text first; an attached exception is
            // checked only when there are no messages.
            if (res.HasErrors)
            {
                return new Error<IQueryable<Project>>(res.MessageAsString);
            }

            if (res.Exception is not null)
            {
                return new Error<IQueryable<Project>>(res.Exception);
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown while calling the script are logged and returned as an error, so
            // callers never get an unfiltered query after a failure.
            _logger.Error(e);
            return new Error<IQueryable<Project>>(e);
        }

        return new Ok<IQueryable<Project>>(retVal);
    }
    public Result SaveProjectUserRoleAssignment(UserRoleAssignment userRoleAssignment)
    {
        // Blocks the calling thread until the async save completes.
        return SynchronousAsyncRunner.Run(() => SaveProjectUserRoleAssignmentAsync(userRoleAssignment));
    }

    public async Task<Result> SaveProjectUserRoleAssignmentAsync(UserRoleAssignment userRoleAssignment)
    {
        try
        {
            // The cast makes await using dispose the context when it implements IAsyncDisposable.
            var context = _dbFactory.Create();
            await using var contextAsyncDisposable = context as IAsyncDisposable;

            // Check if the role assignment already exists.
            var existingEntry = context.ProjectUserAccess.FirstOrDefault(x =>
                x.UserAccessRole == userRoleAssignment.UserAccessRole &&
                x.InternalProjectID == userRoleAssignment.ReferenceID &&
                x.UserID == userRoleAssignment.UserID);

            // A duplicate request for the same role, project and user leaves the database
            // unchanged, so saving the same assignment twice is harmless.
            if (existingEntry is not null)
            {
                // Entry already exists, success result without changes.
                return new Ok();
            }

            // Create a new ProjectUserAccess object.
            var projectUserAccess = new ProjectUserAccess
            {
                UserAccessRole = userRoleAssignment.UserAccessRole,
                InternalProjectID = userRoleAssignment.ReferenceID,
                UserID = userRoleAssignment.UserID
            };

            // The checksum is set after all fields are assigned and before the row is added and
            // saved.
            _checksumValidator.UpdateChecksum(projectUserAccess);

            context.ProjectUserAccess.Add(projectUserAccess);

            // Any database failure goes to the catch block, where it is logged and returned as an
            // error instead of being thrown.
            await context.SaveChangesAsync();

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    public Result<List<UserRoleAssignment>> LoadProjectUserRoleAssignments(Guid internalProjectID)
    {
        // Blocks the calling thread until LoadProjectUserRoleAssignmentsAsync completes and
        // returns its result.
        return SynchronousAsyncRunner.Run(() => LoadProjectUserRoleAssignmentsAsync(internalProjectID));
    }
}
