/*
 * Builds one page of proposals for the logged-in user, together with the paging information the
 * query settings produce. A single EF Core context runs the whole pipeline: the custom-definition
 * cache is prepared, rights and role rules narrow the base query, filters are applied, the special
 * "Modification" sort and filter are rewritten as favourite checks, and optional full-text search
 * is added. Query settings are applied next, and the user's favourites may be unioned back in.
 * Related entities, custom values, favourite flags and region profiles are then attached through
 * includes and post-processors during materialization. Any failing step, or any thrown exception,
 * ends the method with an Error result instead of a page.
 */
#region

using ZENSANIA.BasicHelpers.DataHelpers.Extensions;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.BasicHelpers.ExceptionHelpers.ExceptionExtensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.DataTransfer.Extensions;
using ZENSANIA.EntityHelpers.Extensions;
using ZENSANIA.EntityHelpers.Model;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.AutoMapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.DbContexts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Proposals.LegacyImages;
using MapsterMapper;
using Microsoft.EntityFrameworkCore;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    #region Public methods


    public async Task<Result<ApplyQueryResult<List<Proposal>>>> GetProposals(QueryParameter<ProposalFilter> parameter)
    {
        try
        {
            // The custom-definition cache has to be ready before any proposal is queried; if
            // initialization fails, its result is wrapped and returned and the database is never
            // touched.
            var cacheInit = await InitializeProposalCustomDefinitionsCache();
            if (!cacheInit.Successful) return new Error<ApplyQueryResult<List<Proposal>>>(cacheInit);
            // The context is disposed when the method returns, so every query built from it must
            // be materialized before the result leaves this method.
            await using var dbContext = _dbFactory.Create();

            // The pipeline starts from an untracked query sorted by ProposalID through
            // DynamicOperations.Sort; nothing is executed yet, and each later step only composes
            // onto this IQueryable.
            var proposals = DynamicOperations.Sort(dbContext.Proposal, "ProposalID", false).AsNoTracking();
            // Each helper returns either an error or a narrowed query. The first error returned
            // ends the method, so later steps only ever see a query that passed the earlier ones.
            var (errorUserRights, proposals1) = ApplyUserRightsFilter(dbContext, proposals);
            if (errorUserRights != null) return errorUserRights;

            // proposals2 is kept because the ShowFavoritesAlways branch below unions from it. That
            // branch therefore sees the rights and role rules but not ApplyFilter's criteria.
            var (errorRoleCheck, proposals2) = AddRoleBasedProposals(proposals1, dbContext, parameter);
            if (errorRoleCheck != null) return errorRoleCheck;

            var (errorFilter, proposals3) = ApplyFilter(dbContext, proposals2, parameter);
            if (errorFilter != null) return errorFilter;

            // A sort on the pseudo-field "Modification" is not a column sort here; it is turned
            // into an ordering by whether the proposal is one of the user's favourites.
            var sortingModification = parameter.QuerySettings?.Sorts?.FirstOrDefault(f => f.Field == "Modification");

            // filteringModification is true when any Where clause targets "Modification";
            // filteringCreation is true when any Property-typed clause has the value "Creation".
            // Together they choose between favourites-only and non-favourites below.
            var filteringModification = parameter.QuerySettings?.Where?.Any(f => f.Field == "Modification") ?? false;
            var filteringCreation = parameter.QuerySettings?.Where?.Where(wh => wh.ValueType == QueryWhereValueType.Property)?.Any(f => f.Value == "Creation") ?? false;

            // Create a collection of the user's internalProposalID of their favorite proposals
            // we will need to know these later if the person is sorting on favorites
            IQueryable<Guid?> userFavorites = null;
            // userFavorites stays an unexecuted query and is embedded as a subquery in the
            // ordering and filtering expressions, so no favourite ids are loaded into memory here.
            if (sortingModification is not null || filteringModification)
            {
                userFavorites = dbContext.FavoriteProposal
                    .Where(x => x.UserID == IdentityService.LoginUserID)
                    .Select(x => x.InternalProposalID)
                    .AsQueryable();
            }

            if (sortingModification is not null)
            {
                // All sorts are cleared, not only the Modification one. This stops
                // ApplyQuerySettings from adding its own ordering after the favourite ordering,
                // but every other requested sort is dropped too. The caller's parameter object is
                // changed in place.
                parameter.QuerySettings.Sorts.Clear();
                // Any direction other than Descending orders by the boolean descending, so
                // favourites (true) come first. Descending orders ascending, so non-favourites
                // come first. For example, an ascending request over A (favourite) and B (not
                // favourite) returns A, B.
                if (sortingModification.Direction != QuerySortDirection.Descending)
                    proposals3 = proposals3
                        .OrderByDescending(p => userFavorites.Any(pf => pf == p.InternalProposalID));
                else
                    proposals3 = proposals3
                        .OrderBy(p => userFavorites.Any(pf => pf == p.InternalProposalID));
            }

            if (filteringModification)
            {
                // Example: a Modification clause plus a Property clause with the value "Creation"
                // keeps only favourites. A Modification clause without such a value keeps only
                // non-favourites.
                if (filteringCreation)
                    proposals3 = proposals3.Where(p => userFavorites.Contains(p.InternalProposalID));
                else
                    proposals3 = proposals3.Where(p => !userFavorites.Contains(p.InternalProposalID));
            }

            // FilterCriteria is cast to a Dictionary: a null value skips the search, and a value
            // of another type throws, which the catch block turns into an Error. The key only
            // needs to be present for the search to run.
            if (((Dictionary<string, object>)parameter.FilterCriteria)?.ContainsKey("Component.TextSearchTerm") == true)
            {
                proposals3 = ApplyFullTextSearch(proposals3, parameter);
            }

            // queryInfo starts out null and is filled by ApplyQuerySettings through the ref
            // parameter, then returned unchanged with the page.
            QueryInfo queryInfo = null;
            // Here the remaining query settings (filters, paging, and any sorts that were not
            // cleared above) are composed onto the query, which is still not executed.
            var proposals3ThenApplyQuerySettings = proposals3.ApplyQuerySettings(parameter.QuerySettings, ref queryInfo);

            if (((Dictionary<string, object>)parameter.FilterCriteria)?.ContainsKey("ShowFavoritesAlways") == true) 
            {
                // Like userFavorites above, this id list stays a query and becomes a subquery
                // inside the Union, so both are sent to the database together.
                var listOfFavoriteProposalIds = dbContext.FavoriteProposal
                    .Where(p => p.UserID == IdentityService.LoginUserID)
                    .Select(p => p.InternalProposalID);

                // Union adds the user's favourite proposals that the user may see after filtering
                // and paging. Duplicates are removed, so a favourite already on the page shows once.
                // The page can end up with more rows than Take.
                proposals3ThenApplyQuerySettings = proposals3ThenApplyQuerySettings.Union(proposals2
                    .Where(p => listOfFavoriteProposalIds.Contains(p.InternalProposalID)));
            }
            

            // When a component filter is combined with paging, the page's ids are fetched first,
            // in page order. The page query is then replaced by a plain lookup by id, so every
            // include below runs against that simpler query.
            List<Guid> componentFilterPageIds = null;
            if (HasComponentFilter(parameter.FilterCriteria)
           && parameter.QuerySettings?.Take is > 0)
            {
                // This executes the paged query once; the order of componentFilterPageIds is the
                // order that is restored after materialization further down.
                componentFilterPageIds = await proposals3ThenApplyQuerySettings
                                               .Select(p => p.InternalProposalID)
                                               .ToListAsync();
                // Contains does not keep the order of the id list, which is why the ids are kept
                // and used again after Materialize.
                proposals3ThenApplyQuerySettings = dbContext.Proposal.AsNoTracking()
                    .Where(p => componentFilterPageIds.Contains(p.InternalProposalID));
            }

            // build column list
            var columnNames = PrepareColumnsToSelect(parameter.QuerySettings?.PropertySelection?.Properties);

            // Each include pairs a foreign key on the page query with a lookup table and a
            // navigation property; CreateSingle is awaited here, before Materialize receives the
            // list.
            var includes = new List<QueryInclude>();

            // Any non-empty column selection turns on this and every following include, whatever
            // the loading flags say. Only an empty or null selection leaves the flags in charge.
            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Project) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.InternalProjectID, p => p.Project,
                                                             dbContext.Project,
                                                             p => p.InternalProjectID));
            }


            // Company1 to Company4 are four separate includes against CompanyItem, each keyed on
            // its own foreign key but all sharing the same flag condition.
            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Companies) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Company1ID, p => p.Company1,
                                                             dbContext.CompanyItem,
                                                             p => p.InternalCompanyID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Companies) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Company2ID, p => p.Company2,
                                                             dbContext.CompanyItem,
                                                             p => p.InternalCompanyID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Companies) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Company3ID, p => p.Company3,
                                                             dbContext.CompanyItem,
                                                             p => p.InternalCompanyID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Companies) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Company4ID, p => p.Company4,
                                                             dbContext.CompanyItem,
                                                             p => p.InternalCompanyID));
            }


            // Person1 to Person4 and both signature persons resolve against PersonItem by
            // InternalPersonID, under the Persons flag or a column selection.
            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Person1ID, p => p.Person1,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Person2ID, p => p.Person2,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Person3ID, p => p.Person3,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));
            }



            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.Person4ID, p => p.Person4,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.PersonSignature1ID, p => p.PersonSignature1,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));

            }



            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Persons) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                             p => p.PersonSignature2ID, p => p.PersonSignature2,
                                                             dbContext.PersonItem,
                                                             p => p.InternalPersonID));
            }



            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Users) || columnNames is { Count: > 0 })
            {


                // User includes project each user to UserID, LoginName, LastLogin and the included
                // PersonItem, so no other LBUser columns are loaded onto the owners.
                includes.Add(await QueryInclude.CreateSingle(proposals3ThenApplyQuerySettings,
                                                       p => p.Owner1ID, p => p.Owner1,
                                                       dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                                                       p => p.UserID, user => new
                                                       {
                                                           user.UserID, user.LoginName, user.LastLogin,
                                                           user.PersonItem
                                                       }));




            }



            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Users) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(
                    proposals3ThenApplyQuerySettings,
                    p => p.Owner2ID, p => p.Owner2,
                    dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                    p => p.UserID, user => new
                    {
                        user.UserID, user.LoginName, user.LastLogin,
                        user.PersonItem
                    }));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Users) || columnNames is { Count: > 0 })
            {
                includes.Add(await QueryInclude.CreateSingle(
                    proposals3ThenApplyQuerySettings,
                    p => p.Owner3ID, p => p.Owner3,
                    dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                    p => p.UserID, user => new
                    {
                        user.UserID, user.LoginName, user.LastLogin,
                        user.PersonItem
                    }
                    ));
            }


            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Users) || columnNames is { Count: > 0 })
            {
                // LockUser is looked up by matching the proposal's StatusLK value against
                // LBUser.UserID, using the same user projection as the owners.
                includes.Add(await QueryInclude.CreateSingle(
                    proposals3ThenApplyQuerySettings,
                    p => p.StatusLK, p => p.LockUser,
                    dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                    p => p.UserID, user => new
                    {
                        user.UserID, user.LoginName, user.LastLogin,
                        user.PersonItem
                    }));
            }

            // A column selection enables the creator includes only if some selected column name
            // ends with "Creator". A null columnNames makes the lifted comparison false.
            var includeCreator =
                parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Creator) ||
                (columnNames?.Count(x => x.EndsWith("Creator")) > 0);

            if (includeCreator)
            {
                // Creator and Modifier are both added under the creator condition; there is no
                // separate flag that loads only the modifier.
                includes.Add(await QueryInclude.CreateSingle(
                    proposals3ThenApplyQuerySettings,
                    p => p.CreatorID, p => p.Creator,
                    dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                    p => p.UserID, user => new
                    {
                        user.UserID, user.LoginName, user.LastLogin,
                        user.PersonItem
                    }));

                includes.Add(await QueryInclude.CreateSingle(
                    proposals3ThenApplyQuerySettings,
                    p => p.ModifierID, p => p.Modifier,
                    dbContext.LBUser.AsNoTracking().Include(x => x.PersonItem),
                    p => p.UserID, user => new
                    {
                        user.UserID, user.LoginName, user.LastLogin,
                        user.PersonItem
                    }));
            }

            // This flag also decides whether custom-definition details are attached after
            // materialization, so it is stored rather than checked inline.
            var withProjectMembership = parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.CustomDefinitions) || columnNames is { Count: > 0 };

            if (withProjectMembership)
            {
                // Custom values are loaded only for proposals on the current page, by joining
                // against the page query, and are materialized here in one round trip.
                var userProjectMembership = await dbContext.ProposalCustomValues
                    .AsNoTracking()
                    .Join(proposals3ThenApplyQuerySettings,
                    cv => cv.InternalProposalID,
                    p => p.InternalProposalID, (cv, p) => cv)
                    .ToListAsync();


                // Values are grouped per proposal id and boxed as object for CreateCustom. A
                // proposal with no custom values gets no entry in the dictionary.
                var customValuesByProposal = userProjectMembership.GroupBy(x => x.InternalProposalID)
                    .ToDictionary(x => x.Key, x => (object)x.ToList());

                customValuesByProposal.Values
                    .Select(x => (List<ProposalCustomValues>)x)
                    .ToList()
                    .ForEach(_ => _ = new List<ProposalCustomValues>());

                // CreateCustom attaches each proposal's list from the dictionary to
                // CustomDefinitions, matching entries by InternalProposalID.
                includes.Add(await QueryInclude.CreateCustom(proposals3ThenApplyQuerySettings, p => p.InternalProposalID,
                                                       p => p.CustomDefinitions, customValuesByProposal));

            }


            // Handle a favorites join here
            var userFavoritesJoiner = new List<QueryPostProcessor<Proposal>>();

            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.Favorites) || columnNames is { Count: > 0 })
            {
                // The user's favourite ids are loaded once into a HashSet, so the post-processor
                // below does a constant-time lookup for each proposal instead of a query.
                var favoritesQuery = dbContext.FavoriteProposal
                    .Where(f => f.UserID == IdentityService.LoginUserID).Select(f => f.InternalProposalID).Distinct()
                    .ToHashSetAsync();

                var favorites = await favoritesQuery;

                // Post-processors run during Materialize for each loaded proposal; this one only
                // sets IsFavorite and always reports success.
                userFavoritesJoiner.Add(new QueryPostProcessor<Proposal>(async p =>
                {
                    p.IsFavorite = favorites.Contains(p.InternalProposalID);
                    return new Ok<bool>();
                }));
            }

            if (parameter.LoadingFlags.HasFlag(ProposalLoadingFlags.CustomerStatus))
            {
                // Every region profile is loaded into memory, keyed by RegionProfileID, before
                // materialization starts.
                var profiles = dbContext.RegionProfile.AsNoTracking().ToDictionaryAsync(rp => rp.RegionProfileID, rp => rp);

                var profilesResult = await profiles;

                userFavoritesJoiner.Add(new QueryPostProcessor<Proposal>(p =>
                {
                    // Every materialized proposal's RegionProfileID must exist in RegionProfile,
                    // because the dictionary indexer throws KeyNotFoundException for a missing
                    // key.
                    p.CustomerStatus = profilesResult[p.RegionProfileID];
                    return Task.FromResult<Result>(new Ok<bool>());
                }));

            }

            // Materialize the result and add it to the query info
            var result = await proposals3ThenApplyQuerySettings.Materialize(parameter.QuerySettings?.PropertySelection, includes, userFavoritesJoiner);

            if (componentFilterPageIds is not null)
            {
                // The id lookup restores the page order captured before the re-query. For example,
                // ids [C, A, B] with result [A, B, C] become [C, A, B], and an id whose proposal
                // was not loaded is dropped.
                var byId = result.ToDictionary(p => p.InternalProposalID);

                result = componentFilterPageIds
                    .Where(byId.ContainsKey)
                    .Select(key => byId[key])
                    .ToList();
            }



            if (withProjectMembership)
            {
                // Definition ids are gathered from all proposals on the page, so each definition
                // is fetched once however many proposals use it.
                var customDefinitionIds = new List<Guid>();
                result.ForEach(p =>
                {
                    customDefinitionIds.AddRange(p.CustomDefinitions.Select(x => x.ProposalCustomDefinitionsID));
                });

                // For example, three proposals that all hold a value for definition X produce [X,
                // X, X], which becomes [X] before the query.
                customDefinitionIds = customDefinitionIds.Distinct().ToList();

                // Only the id, property name and data type are selected, and this query runs
                // synchronously while the context is still alive.
                var flattenedCustomDefinitions = dbContext.ProposalCustomDefinitions
                    .Where(c => customDefinitionIds.Contains(c.ProposalCustomDefinitionID))
                    .Select(x => new
                    {
                        x.ProposalCustomDefinitionID,
                        x.CustomPropertyName,
                        x.CustomDataType
                    })
                    .ToList();

                // Each custom value receives a new definitions object with just those three
                // fields. A value whose definition was not found is left without one.
                result.ForEach(p =>
                {
                    foreach (var customValue in p.CustomDefinitions)
                    {
                        // This lookup scans the flattened list for each custom value, which is
                        // linear in the number of distinct definitions on the page.
                        var definition = flattenedCustomDefinitions
                            .FirstOrDefault(x => x.ProposalCustomDefinitionID == customValue.ProposalCustomDefinitionsID);
                        if (definition is null) continue;

                        customValue.ProposalCustomDefinitions = new ProposalCustomDefinitions
                        {
                            ProposalCustomDefinitionID = definition.ProposalCustomDefinitionID,
                            CustomPropertyName = definition.CustomPropertyName,
                            CustomDataType = definition.CustomDataType
                        };
                    }
                });
            }


            // queryInfo is whatever ApplyQuerySettings produced. When favourites are unioned in or
            // the page is re-queried, Value may differ from what that info describes.
            var applyQueryResult = new ApplyQueryResult<List<Proposal>> { QueryInfo = queryInfo, Value = result };

            return new Ok<ApplyQueryResult<List<Proposal>>>(applyQueryResult);
        }
        catch (Exception ex)
        {
            // Any exception raised along the pipeline, including casts, dictionary lookups and
            // database errors, is returned as an Error instead of being thrown to the caller.
            return new Error<ApplyQueryResult<List<Proposal>>>(ex, false);
        }
    }

    #endregion
}
