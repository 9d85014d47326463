/*
 * Answers two questions about the projects under one parent: where a given project sits in the
 * filtered, sorted list, and what that list holds, with display fields derived for each row. Both
 * paths build a no-tracking query on dbContext.Project and narrow it by parent. Optional filter
 * criteria are applied next and replace the caller's query settings. The query then passes through
 * the on-load projects script before the settings are applied. Definition lists get intermediary
 * data, availability and selection flags and a second script pass, while other lists get their
 * parent and card links flattened into index fields. Steps that report a failed Result end the
 * call early with an Error that wraps it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CustomCryptor;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.Crypto;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.DTO.Security;
using ZENSANIA.EntityHelpers;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectState;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Scripting.Data;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Scripting.Project;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Scripting.Project.SpecificScriptArgs;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.DataTransferObjects.Scripting.LegoScriptProgramFlow.SpecificScriptArgs;
using ZENSANIA.LeegooBuilder.ScriptFunctionality;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Data;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Identity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Scripting.Project;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.DataMover;
using Microsoft.EntityFrameworkCore;
using NLog;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    [IsScriptRelevant()]
    public partial class ProjectService : ServiceBase, Business.Contracts.Services.IProjectService
    {
        #region GetProjectIndex()

        /// <summary>
        /// Returns the position of args.ProjectId among the children of args.ParentProjectId after
        /// filtering, the script and sorting, or -1 when the query helper reports no selected index
        /// for it.
        /// </summary>
        public async Task<Result<GetProjectIndexReturnArgs>> GetProjectIndex(GetProjectIndexArgs args)
        {
            // The context is disposed when this block ends, so the query must be evaluated inside
            // it, which ApplyQuerySettings does.
            await using (var dbContext = _dbFactory.Create())
            {
                var project = dbContext.Project.AsNoTracking();
                // With a null ParentProjectId, EF Core translates the comparison to IS NULL, so
                // top-level projects are searched.
                project = project.Where(p => p.ParentID == args.ParentProjectId);

                if (args.FilterCriteria != null)
                {
                    // Filter criteria can rewrite the query settings. The rewritten settings are
                    // stored back on args, so the Sorts and Where copied below come from them.
                    project = ProcessAddFilterCriteria(project, args.FilterCriteria, args.QuerySettings, dbContext, out var newQuerySettings)
                        .PreparedQueryable;
                    args.QuerySettings = newQuerySettings;
                }

                // The script runs after the parent and filter narrowing, so it receives the
                // narrowed query and may narrow or reshape it further.
                var resultQueryable = ProcessOnLoadProjectsScript(project);
                if (!resultQueryable.Successful)
                {
                    return new Error<GetProjectIndexReturnArgs>(resultQueryable);
                }

                project = resultQueryable.Value;

                // Paging is not copied. QueryIndex asks for the position of the row whose
                // InternalProjectID equals args.ProjectId instead of a page of rows.
                var querySettings = new QuerySettings
                {
                    Sorts = args.QuerySettings?.Sorts,
                    Where = args.QuerySettings?.Where,
                    QueryIndex = new QueryIndex(nameof(Project.InternalProjectID), args.ProjectId)
                };

                try
                {
                    QueryInfo query;
                    // The returned queryable is discarded; only the QueryInfo output carries the
                    // index.
                    _ = project.ApplyQuerySettings(querySettings, out query);
                    return new GetProjectIndexReturnArgs() { Index = query.SelectedItemAtIndex ?? -1 };
                }
                catch (Exception e)
                {
                    // Exceptions raised while applying the settings are logged and returned as an
                    // Error instead of propagating.
                    _logger.Error(e);
                    return new Error<GetProjectIndexReturnArgs>(e, false);
                }
            }
        }

        #endregion GetProjectIndex()

        #region GetProjectList()

        /// <summary>
        /// Loads one level of projects with total count, then post-processes either as project
        /// definitions or as ordinary project cards, depending on parameter.ParentProject.
        /// </summary>
        public async Task<Result<ApplyQueryResult<List<Project>>>> GetProjectList(GetProjectListArgs parameter)
        {
            // The parent selector is resolved before any database context is opened, so a failure
            // here costs no query.
            var resolveParentIdResult = ResolveParentId(parameter.ParentProject);
            if (!resolveParentIdResult.Successful)
            {
                return new Error<ApplyQueryResult<List<Project>>>(resolveParentIdResult);
            }

            var parentProjectId = resolveParentIdResult.Value;

            await using (var dbContext = _dbFactory.Create())
            {
                var project = dbContext.Project.AsNoTracking();


                // Awaited on every call, but its definitions are only used in the definitions
                // branch, for the selected ids and for ModifyProjectDefinitions.
                var customDefinitionsResult = await GetDefinitionsFromCustomTablesIfNecessary(parameter.QuerySettings.Where);
                if (!customDefinitionsResult.Successful)
                {
                    return new Error<ApplyQueryResult<List<Project>>>(customDefinitionsResult);
                }

                var customDefinitionses = customDefinitionsResult.Value;

                // For example, with ProjectDefinitionsParent or IgnoreParentId set, parentId is
                // null and only rows without a parent match; otherwise the children of the
                // resolved parent match.
                var parentId = parameter.ParentProject == ParentProject.ProjectDefinitionsParent || parameter.QuerySettings.IgnoreParentId
                    ? (Guid?) null
                    : parentProjectId;
                project = project.Where(p => p.ParentID == parentId);




                if (parameter.FilterCriteria != null)
                {
                    // Same as in GetProjectIndex: the settings returned by the filter step replace
                    // the caller's settings for every later step.
                    project = ProcessAddFilterCriteria(project, parameter.FilterCriteria, parameter.QuerySettings, dbContext, out var newQuerySettings).PreparedQueryable;
                    parameter.QuerySettings = newQuerySettings;
                }

                // Where is cleared only while the includes are generated, so they come from the
                // other settings alone. It is restored before the query is applied.
                var where = parameter.QuerySettings.Where;
                parameter.QuerySettings.Where = null;

                var includes = project.GenerateIncludes(parameter.QuerySettings);
                parameter.QuerySettings.Where = where;

                bool postApplyQuerySettingsWithIncludes = false;
                var postQueryPostProcessors = new List<QueryPostProcessor<Project>>();
                // When any ThenInclude carries InVariable entries, the query is applied outside
                // Entity Framework. The include list then drops every ThenInclude and every
                // Include that has InVariable entries.
                if (includes.Any(i => i.Type == IncludeType.ThenInclude && i.InVariable.Any()))
                {
                    postApplyQuerySettingsWithIncludes = true;
                    includes = includes.Where(i => i.Type != IncludeType.ThenInclude && !(i.Type == IncludeType.Include && i.InVariable.Any()))
                        .ToList();
                }


                // The includes were computed before the script runs, so they are based on the
                // unscripted query.
                var resultQueryable = ProcessOnLoadProjectsScript(project);
                if (!resultQueryable.Successful)
                {
                    return new Error<ApplyQueryResult<List<Project>>>(resultQueryable);
                }

                project = resultQueryable.Value;
                ApplyQueryResult<List<Project>> res;
                if (postApplyQuerySettingsWithIncludes)
                {
                    QueryPostProcessor<Project> queryPostProcessor;
                    (project, queryPostProcessor) = project.ApplyWithIncludeQuerySettingsNotAtEntityFramework(
                        parameter.QuerySettings,
                        includes);

                    // A null post-processor means the helper needs no extra pass after loading, so
                    // only a non-null one is handed to Materialize.
                    if (queryPostProcessor != null)
                    {
                        postQueryPostProcessors.Add(queryPostProcessor);
                    }
                    var list = await project.Materialize(null, null, postQueryPostProcessors);
                    // Here TotalCount is simply the count of loaded rows, whereas the other path
                    // takes it from ApplyQuerySettingsAsListAndTotalCount.
                    res = new ApplyQueryResult<List<Project>>()
                    {
                        TotalCount = list.Count,
                        Value = list
                    };
                }
                else
                {
                    res = await project.ApplyQuerySettingsAsListAndTotalCount(parameter.QuerySettings);
                }

                // A null result or a null Value is returned unchanged, without post-processing.
                if (res?.Value != null)
                {
                    var list = res.Value;

                    if (parameter.ParentProject == ParentProject.ProjectDefinitionsParent)
                    {
                        foreach (var projectDefinitionse in list)
                        {
                            // Each definition's Data is replaced by its intermediary project data,
                            // and the first failure aborts the whole list.
                            var intermediaryResult = GetIntermediaryDefinitionProject(projectDefinitionse, parameter.IntermediaryProject, parameter.IntermediaryIndex);
                            if (!intermediaryResult.Successful)
                            {
                                return new Error<ApplyQueryResult<List<Project>>>(intermediaryResult);
                            }

                            projectDefinitionse.Data = intermediaryResult.Value;
                        }

                        var selected = customDefinitionses
                            .Where(cd => cd.IsSelected)
                            .Select(cd => cd.ProjectID);
                        // A hash set keeps the per-row IsSelected check below a constant-time
                        // lookup.
                        var selectedSet = selected.ToHashSet();

                        // The literal "null" and any text that is not a Guid both become a null
                        // Guid. So a key X with value "null" accepts only definitions whose X is
                        // null.
                        var selectableDefinitions = parameter.SelectableDefinitions?.Select(sd => new
                        {
                            sd.Key,
                            Value = sd.Value == "null" ? (Guid?) null : Guid.TryParse(sd.Value, out var newGuid) ? newGuid : (Guid?) null
                        })
                        .ToList();

                        foreach (var projectDefinitionse in list)
                        {
                            projectDefinitionse.OrigProjectID = projectDefinitionse.InternalProjectID;
                            // A definition with no TotalSellingPrice starts as unavailable. Each
                            // selectable definition below can only add unavailability through OR,
                            // never clear it.
                            projectDefinitionse.IsUnavailable = projectDefinitionse.TotalSellingPrice == null;

                            if (selectableDefinitions?.Any() == true)
                            {
                                foreach (var selectableDefinition in selectableDefinitions)
                                {
                                    // A named property value helper is tried first. Failing that,
                                    // reflection reads a public property of that name.
                                    if (projectDefinitionse.PropertyValueHelperIncludingAttachedObjects.TryGetHelperByName(
                                        selectableDefinition.Key,
                                        out var helper))
                                    {
                                        projectDefinitionse.IsUnavailable = projectDefinitionse.IsUnavailable ||!object.Equals(selectableDefinition.Value, helper.Value);
                                    }
                                    else
                                    {
                                        // A missing property or a value that is not a Guid yields
                                        // null, which matches only a "null" requirement. For
                                        // example, Value = g and a missing property makes the row
                                        // unavailable.
                                        var value = 
                                            projectDefinitionse.GetType().GetProperty(selectableDefinition.Key)?.GetValue(projectDefinitionse) as Guid?;
                                        projectDefinitionse.IsUnavailable = projectDefinitionse.IsUnavailable || !object.Equals(selectableDefinition.Value, value);
                                    }

                                }
                            }

                            // Selection comes only from the custom definitions flagged IsSelected,
                            // matched on InternalProjectID.
                            projectDefinitionse.IsSelected = selectedSet.Contains(projectDefinitionse.InternalProjectID);
                        }

                        // This script pass works on the in-memory list, and its output list is
                        // what ModifyProjectDefinitions receives.
                        var processOnLoadProjectDefinitionsScriptResult = ProcessOnLoadProjectDefinitionsScript(list);
                        if (!processOnLoadProjectDefinitionsScriptResult.Successful)
                        {
                            return new Error<ApplyQueryResult<List<Project>>>(processOnLoadProjectDefinitionsScriptResult);
                        }

                        var projectDefinitionsResult = ModifyProjectDefinitions(customDefinitionses, processOnLoadProjectDefinitionsScriptResult.Value, true, true);
                        if (!projectDefinitionsResult.Successful)
                        {
                            return new Error<ApplyQueryResult<List<Project>>>(projectDefinitionsResult);
                        }


                        var resultValue = projectDefinitionsResult.Value
                            .ToList();
                        // With QuickFind set, entries whose Text is exactly "New Export" are
                        // dropped. A null Text compares as empty and is kept.
                        if (parameter.QuerySettings.QuickFind != null)
                        {
                            resultValue = resultValue
                                .Where(r => (r.Text ?? "") != "New Export")
                                .ToList();
                        }


                        // TotalCount is recomputed from the final list, so it reflects the script,
                        // the modifications and the QuickFind removal rather than the database
                        // count.
                        res = new ApplyQueryResult<List<Project>>()
                        {
                            TotalCount = resultValue.Count,
                            Value = resultValue
                        };
                    }
                    else
                    {
                        #region make disposable

                        // Each row's ProductionInfo and Children are dereferenced directly, so
                        // these loops expect both to be populated.
                        foreach (var outProject in list)
                        {
                            // True when the stored text has any non-whitespace content.
                            outProject.ContainsCalculatedValues = string.IsNullOrWhiteSpace(outProject.ProductionInfo.ContainsCalculatedValues) == false;
                            outProject.NumberOfProjects = outProject.Children.Count;
                            outProject.ContainsEnergyUsages = outProject.ProductionInfo.EnergyUsageStorageAreaKey != null
                                                              || outProject.ProductionInfo.EnergyUsageIntermediateAreaKey != null
                                                              || outProject.ProductionInfo.EnergyUsagePackagingLineKeyKey != null;

                            // With no parent, or with a parent that is itself top level, both the
                            // parent object and the parent card index are cleared. Otherwise only
                            // the parent's card index is kept.
                            if (outProject.Parent?.ParentID == null)
                            {
                                outProject.Parent = null;
                                outProject.INTERNAL_ParentCard = null;
                            }
                            else
                            {
                                var parent = outProject.Parent;
                                outProject.Parent = null;
                                outProject.INTERNAL_ParentCard = parent?.INTERNAL_CardIndex;
                            }


                            // Equals(null, id) is false, so a project without BaseProjectID counts
                            // here as based on another card, just like a copy whose base id
                            // differs.
                            if (!Equals(outProject.BaseProjectID, outProject.InternalProjectID))
                            {
                                // Only the last card copy supplies the card-copy parent index. An
                                // empty list leaves that field as it was.
                                if (outProject.CardinalCopies.LastOrDefault() is CardCopy cardCopy)
                                {
                                    outProject.INTERNAL_CardCopyParent = cardCopy.INTERNAL_CardIndex;
                                }
                            }


                            // Copies, and base projects that have copies, are marked as dependent;
                            // this loop never resets the flag to 0.
                            if (!Equals(outProject.BaseProjectID, outProject.InternalProjectID) || (outProject.NumberOfCardinalCopies > 0))
                            {
                                outProject.DependsOnOtherCards = 1;
                            }

                            // Only a project that is its own non-null base gets the detach text,
                            // which includes the number of its dependants, e.g. "(3 Dependants)".
                            if (Equals(outProject.BaseProjectID, outProject.InternalProjectID)
                                && outProject.BaseProjectID.HasValue)
                            {
                                outProject.BaseProjectIDLink = $"Detach project from card ({outProject.NumberOfCardinalCopies} Dependants)";
                            }

                            // BaseProject is detached like Parent above, so the returned rows
                            // carry index fields rather than related objects.
                            outProject.BaseProject = null;
                        }

                        #endregion
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// The script receives the query wrapped in DataQueryableProject and returns a wrapper that
        /// is converted back to a queryable. Exceptions are logged and returned as an Error.
        /// </summary>
        private Result<IQueryable<Project>> ProcessOnLoadProjectsScript(IQueryable<Project> project)
        {
            try
            {
                var queryable = OnLoadProjectsScript.OnLoadProjectsScriptLogic(new DataQueryableProject(project),
                    _logger);
                return new Ok<IQueryable<Project>>() {Value = queryable.ToQueryable()};
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<IQueryable<Project>>(e);
            }
        }

        /// <summary>
        /// The in-memory list is wrapped as a queryable for the script. The script's output is
        /// materialized into a new list, which callers must use in place of the input.
        /// </summary>
        private Result<List<Project>> ProcessOnLoadProjectDefinitionsScript(List<Project> project)
        {
            try
            {
                var queryable = OnLoadProjectDefinitionsScript.OnLoadProjectDefinitionsScriptLogic(
                    new DataQueryableProject(project.ToQueryable()), _logger);
                return new Ok<List<Project>>() {Value = queryable.ToList()};
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<List<Project>>(e);
            }
        }

        #endregion GetProjectList()
    }
}
