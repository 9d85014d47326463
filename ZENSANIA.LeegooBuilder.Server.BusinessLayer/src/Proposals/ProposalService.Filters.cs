/*
 * Builds the filtered proposal query used for listing proposals. ApplyFilter narrows an IQueryable
 * of proposals in a fixed order: explicit ids or project plus generic criteria, then
 * custom-definition fields, then favorites, and finally the load-proposals script hook.
 * ProcessAddFilterCriteria turns generic criteria into LIKE entries in QuerySettings.Where, while
 * keys starting with "Component." become subqueries over configuration items that yield matching
 * proposal ids. For element or catalogue id filters, the matching ids are prefetched into a list
 * while they stay within a cap; above the cap the subquery itself is composed into the query. A
 * separate path handles component full-text search, and the ProposalCustomDefinitions member
 * caches custom definitions loaded from the database.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Api.Components;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Proposal = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal;
using ProposalCustomDefinitions = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    /// <summary>
    /// Returns the cached list when it has items; otherwise it loads every row from a new context,
    /// stores the list in the ProposalCustomDefinitions member and returns it. An empty table
    /// leaves the cache empty, so the next call queries the database again. Exceptions are returned
    /// as an Error result with a default value instead of propagating to the caller.
    /// </summary>
    private async Task<Result<List<ProposalCustomDefinitions>>> InitializeProposalCustomDefinitionsCache()
    {
        try
        {
            if (ProposalCustomDefinitions.HasItems())
            {
                return new Ok<List<ProposalCustomDefinitions>>(ProposalCustomDefinitions);
            }

            await using var ctx = _dbFactory.Create();
            // The collection expression materializes the rows before the context is disposed at
            // the end of the try block, so the cached list no longer needs the context.
            List<ProposalCustomDefinitions> result = [.. ctx!.ProposalCustomDefinitions];

            ProposalCustomDefinitions = result;
            return new Ok<List<ProposalCustomDefinitions>>(result);
        }
        catch (Exception ex)
        {
            return new Error<List<ProposalCustomDefinitions>>(ex, default);
        }
    }

    /// <summary>
    /// Adds "Proposal." plus the id name to the column list when any column has the instance name
    /// as a middle path segment; the id name defaults to instanceName + "ID". Example: instanceName
    /// "Project" with column "Proposal.Project.Name" adds "Proposal.ProjectID", and
    /// AddIfNotContains keeps it from being added twice. A null list is left alone, because the
    /// null-conditional Count yields null, which is not greater than zero.
    /// </summary>
    private void PrepareColumn(List<string> columnNames, string instanceName, string idName = null)
    {
        if (idName == null)
        {
            idName = instanceName + "ID";
        }

        if (columnNames?.Count(c => c.Contains("." + instanceName + ".")) > 0)
            columnNames.AddIfNotContains("Proposal." + idName);
    }

    private List<string> PrepareColumnsToSelect(List<string> columnNames)
    {
        return new();
    }

    /// <summary>
    ///  This method is used to modify querysttings and modify the queryable query acc to
    ///  that querrysettings. 
    ///  This is used both while grid display or data export
    /// </summary>
    private AddFilterCriteriaResult<Proposal> ProcessAddFilterCriteria(
        IQueryable<Proposal> preparedQueryable, FilterControlItemValues filterCriteria, QuerySettings querySettings, LeegooBuilder.Server.Entities.Entity context, out QuerySettings querySettingsOut)
    {
        // Null settings and a null Where list are replaced so the loop can always append. The
        // settings object passed in is changed in place and also handed back through
        // querySettingsOut.
        if (querySettings == null) querySettings = new QuerySettings();
        querySettings.Where ??= [];
        // Every other criterion becomes a LIKE clause; Component.* keys are skipped here because
        // ApplyComponentFilter handles them separately.
        filterCriteria.ForEach(keyValuePair =>
            {
                var fieldName = keyValuePair.Key;
                // Only a true OnlyFavorites flag is skipped, because ApplyFilter handles favorites
                // through parameter.OnlyFavorites. A false or null OnlyFavorites value falls
                // through and is added as a LIKE clause like any other key.
                if ((fieldName == "Proposal.OnlyFavorites" && keyValuePair.Value != null && (bool)keyValuePair.Value == true)
                    || fieldName.StartsWith("Component.", StringComparison.Ordinal))
                {
                }
                else
                    querySettings.Where.Add(
                    new QueryWhere()
                    {
                        Field = fieldName,
                        Operator = QueryWhere.PredicateOperator.Like,
                        Value = new ZENSANIA.DataTransfer.DTO.DynamicCollection.SerializableObject(keyValuePair.Value)
                    });
            });

        // Component.* column filters are native SQL subqueries (not LIKE columns), so DynamicQuery cannot build WHERE for them.
        preparedQueryable = ApplyComponentFilter(preparedQueryable, filterCriteria, context);

        querySettingsOut = querySettings;
        return new AddFilterCriteriaResult<Proposal>()
        {
            PreparedQueryable = preparedQueryable
        };
    }

    /// <summary>
    /// Explicit internal ids take priority over explicit proposal ids, and either one bypasses the
    /// project and generic criteria filters. The custom-definition, favorites and script steps run
    /// on every path, and the only return wraps the composed query in an Ok result.
    /// </summary>
    private Result<IQueryable<Proposal>> ApplyFilter(LeegooBuilder.Server.Entities.Entity context, IQueryable<Proposal> queryable, GetProposalListArgs parameter)
    {
        if (parameter.ExplicitIds != null)
        {
            // An empty list is not null, so it still takes this branch and matches no proposals
            // instead of falling back to the other filters.
            queryable = queryable.Where(p => parameter.ExplicitIds.Contains(p.InternalProposalID));
        }
        else if (parameter.ExplicitProposalIds != null)
        {
            queryable = queryable.Where(p => parameter.ExplicitProposalIds.Contains(p.ProposalID));
        }
        else
        {
            if (parameter.ProjectId.HasValue)
            {
                queryable = queryable.Where(p => p.InternalProjectID == parameter.ProjectId);
            }
            {
                if (parameter.FilterCriteria != null)
                {
                    // ProcessAddFilterCriteria may create new settings, so its output is written
                    // back to parameter.QuerySettings. This lets the custom-definition step below
                    // and the caller see the added LIKE clauses.
                    queryable = ProcessAddFilterCriteria(queryable, parameter.FilterCriteria,
                        parameter.QuerySettings, context, out var querySettings).PreparedQueryable;
                    parameter.QuerySettings = querySettings;
                }
            }
        }
        {

            // Collects the Where entries whose field starts with CustomDefinitionFieldName, keyed
            // by the rest of the field name. Two entries with the same remainder make ToDictionary
            // throw.
            var filterProp = parameter.QuerySettings?.Where?
                .Where(x => x.Field?.StartsWith(CustomDefinitionFieldName) ?? false)
                .ToDictionary(x => x.Field.Substring(CustomDefinitionFieldName.Length), x => x.Value);

            filterProp?.ForEach(filterCrit =>
            {
                // Each custom-definition filter becomes a one-entry criteria dictionary keyed
                // "CustomDefinitionName". That dictionary is run through ProcessAddFilterCriteria
                // against the ProposalCustomDefinitions rows whose CustomPropertyName equals the
                // key.
                var filterDictionary = new Dictionary<string, object>()
                {
                    {"CustomDefinitionName", filterCrit.Key  },
                };
                var filterCriteria = new ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.FilterControlItemValues(filterDictionary);
                var customDefQuery = (from proposalCustomDefinition in context.ProposalCustomDefinitions
                                      where proposalCustomDefinition.CustomPropertyName == filterCrit.Key
                                      select proposalCustomDefinition);

                QuerySettings querySettings;
                var resultKeys = ProcessAddFilterCriteria(customDefQuery, filterCriteria, null, context, out querySettings);
                // Returning here leaves only this lambda call, so only this custom-definition
                // entry is skipped and the remaining entries are still processed.
                if (querySettings?.Where.Count == 0) return;
                // Example: the key "Group.Color" gives fieldName "Color". A key without a dot
                // gives LastIndexOf -1, so the whole key is used.
                var separatorIndex = filterCrit.Key.LastIndexOf(".");
                var fieldName = filterCrit.Key.Substring(separatorIndex + 1);
                // A proposal matches when fieldName equals one of its four additional column slots
                // A to D and the prepared definitions contain one with the matching slot index (0
                // for A through 3 for D) and the id stored in that slot. Each dictionary entry
                // adds another Where, so several custom-definition filters are combined with AND.
                queryable = queryable.Where(proposal =>
                    ((
                    (fieldName == proposal.AddtlColumnA && context.ProposalCustomDefinitions.Any(prop => resultKeys.PreparedQueryable.Contains(prop) && prop.AddtlColumn == 0 && prop.ProposalCustomDefinitionID == proposal.ProposalCustomDefinitionIDA))
                     || (fieldName == proposal.AddtlColumnB && context.ProposalCustomDefinitions.Any(prop => resultKeys.PreparedQueryable.Contains(prop) && prop.AddtlColumn == 1 && prop.ProposalCustomDefinitionID == proposal.ProposalCustomDefinitionIDB))
                     || (fieldName == proposal.AddtlColumnC && context.ProposalCustomDefinitions.Any(prop => resultKeys.PreparedQueryable.Contains(prop) && prop.AddtlColumn == 2 && prop.ProposalCustomDefinitionID == proposal.ProposalCustomDefinitionIDC))
                     || (fieldName == proposal.AddtlColumnD && context.ProposalCustomDefinitions.Any(prop => resultKeys.PreparedQueryable.Contains(prop) && prop.AddtlColumn == 3 && prop.ProposalCustomDefinitionID == proposal.ProposalCustomDefinitionIDD))
                     )
                    ));

            });

        }

        // Keeps only proposals that the logged-in user marked as favorites. The id query is not
        // executed here and is composed into the proposal query.
        if (parameter.OnlyFavorites)
        {
            var listOfFavoriteProposalIds = context.FavoriteProposal.Where(p => p.UserID == IdentityService.LoginUserID).Select(p => p.InternalProposalID);
            queryable = queryable.Where(p => listOfFavoriteProposalIds.Contains(p.InternalProposalID));
        }
        // The script hook runs last, so it receives the query with all earlier filters already
        // applied.
        queryable = ProcessOnLoadProposalsScript(queryable, parameter.ProjectAndProposalViewOptionalCustomScriptParameters);
        return HandleResultExtensions.CreateOk(queryable);
    }

    /// <summary>
    /// Passes the query to the LoadProposals program event. If the script reports no errors and
    /// returns FilteredProposals, that query replaces the input; otherwise the input query is kept.
    /// dispose is invoked after the choice is made, whether or not the script reported errors.
    /// </summary>
    private IQueryable<Proposal> ProcessOnLoadProposalsScript(IQueryable<Proposal> proposalsQueryable, ProjectAndProposalViewOptionalCustomScriptParameters projectAndProposalViewOptionalCustomScriptParameters)
    {
        var scriptExecuteResult = ProgramEventService.LoadProposals(new global::ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.LoadProposalsEfArgs()
        {
            Proposals = proposalsQueryable,
        }, out var returnArgs, out var dispose);
        IQueryable<Proposal> result = proposalsQueryable;
        if (!scriptExecuteResult.HasErrors)
        {
            if (returnArgs?.FilteredProposals != null)
            {
                result = returnArgs.FilteredProposals;
            }
        }

        dispose.Invoke();
        return result;
    }

    /// <summary>
    /// Without a readable component filter the query is returned unchanged. For element-id-only or
    /// catalogue-id filters, a prefetched id list within the cap is applied directly, and an empty
    /// list makes the query return no proposals. A null list means the cap was exceeded, so the
    /// distinct subquery is used instead. All other filter combinations go straight to the
    /// subquery.
    /// </summary>
    private IQueryable<Proposal> ApplyComponentFilter(IQueryable<Proposal> queryable, FilterControlItemValues filterCriteria, LeegooBuilder.Server.Entities.Entity context)
    {
        if (!TryReadComponentFilter(filterCriteria, out var filter))
        {
            return queryable;
        }

        if (filter.IsElementIdOnly || filter.IsCatalogueIdPath)
        {
            var ids = LoadDistinctProposalIdsForColumnFilter(queryable, context, filter);
            if (ids == null)
            {
                var fallbackProposalIds = BuildMatchingComponentProposalIds(context, filter).Distinct();
                return queryable.Where(p => fallbackProposalIds.Contains(p.InternalProposalID));
            }

            if (ids.Count != 0)
            {
                return queryable.Where(p => ids.Contains(p.InternalProposalID));
            }

            return queryable.Where(_ => false);
        }

        var matchingProposalIds = BuildMatchingComponentProposalIds(context, filter);
        return queryable.Where(p => matchingProposalIds.Contains(p.InternalProposalID));
    }

    private List<Guid> LoadDistinctProposalIdsForColumnFilter(IQueryable<Proposal> queryable, LeegooBuilder.Server.Entities.Entity context, ComponentListFilter filter)
    {
        // Fetching one id more than the cap separates "exactly at the cap" from "over the cap"
        // without counting every match. For example, with a cap of N, getting N + 1 ids means
        // there are too many, and the method returns null.
        var takeCount = MaxPrefetchedComponentFilterProposalIds + 1;
        var matchingIds = BuildMatchingComponentProposalIds(context, filter);
        // The ids come from the already filtered proposal query intersected with the component
        // subquery, so only proposals that passed the earlier filters count towards the cap.
        var proposalIds = queryable
            .Where(p => matchingIds.Contains(p.InternalProposalID))
            .Select(p => p.InternalProposalID)
            .Distinct()
            .Take(takeCount)
            .ToList();
        if (proposalIds.Count <= MaxPrefetchedComponentFilterProposalIds)
        {
            return proposalIds;
        }

        return null;
    }

    /// <summary>
    /// Builds an unexecuted query of proposal ids from configuration items that belong to a
    /// proposal. The same id can appear several times when several items match one proposal. The
    /// element-id-only and catalogue-path modes return early and ignore the description; otherwise
    /// each non-blank field adds an AND condition.
    /// </summary>
    private IQueryable<Guid> BuildMatchingComponentProposalIds(LeegooBuilder.Server.Entities.Entity context, ComponentListFilter filter)
    {
        var matchingComponents = context.ConfigurationItem.AsNoTracking().Where(c => c.InternalProposalID != null);
        if (filter.IsElementIdOnly)
        {
            var elementLike = ToContainsLikePattern(filter.ElementId);
            return matchingComponents
                .Where(c => c.ElementID != null && EF.Functions.Like(c.ElementID, elementLike))
                .Select(c => c.InternalProposalID.Value);
        }

        if (filter.IsCatalogueIdPath)
        {
            var catalogueLike = ToContainsLikePattern(filter.CatalogueId);
            var catalogueMatches = matchingComponents.Where(c => c.CatalogueID != null && EF.Functions.Like(c.CatalogueID, catalogueLike));
            if (filter.IsFreeItem)
            {
                // Items without an Element never match. The free-item flag is compared as the
                // number 1.
                catalogueMatches = catalogueMatches.Where(c => c.Element != null && c.Element.IsFreeItem == 1);
            }

            return catalogueMatches.Select(c => c.InternalProposalID.Value);
        }

        if (!string.IsNullOrWhiteSpace(filter.ElementId))
        {
            var elementLike = ToContainsLikePattern(filter.ElementId);
            matchingComponents = matchingComponents.Where(c => c.ElementID != null && EF.Functions.Like(c.ElementID, elementLike));
        }

        if (!string.IsNullOrWhiteSpace(filter.CatalogueId))
        {
            var catalogueLike = ToContainsLikePattern(filter.CatalogueId);
            matchingComponents = matchingComponents.Where(c => c.CatalogueID != null && EF.Functions.Like(c.CatalogueID, catalogueLike));
        }

        if (filter.IsFreeItem)
        {
            matchingComponents = matchingComponents.Where(c => c.Element != null && c.Element.IsFreeItem == 1);
        }

        if (!string.IsNullOrWhiteSpace(filter.ComponentDescription))
        {
            matchingComponents = WhereComponentDescriptionMatches(matchingComponents, filter.ComponentDescription, filter.DescriptionLanguage);
        }

        return matchingComponents.Select(c => c.InternalProposalID.Value);
    }

    /// <summary>
    /// Blank strings, false and zero count as inactive, and any other non-null value is active.
    /// Example: "  " gives false, 5 gives true, and a DateTime value gives true.
    /// </summary>
    private static bool IsActiveComponentFilterValue(object value)
    {
        return value is string stringValue ? !string.IsNullOrWhiteSpace(stringValue)
            : value is bool boolValue ? boolValue
            : value is int intValue ? intValue != 0
            : value != null;
    }

    /// <summary>
    /// The filter is active when the catalogue id, element id or description is non-blank, or when
    /// the free-item flag is set. A description language on its own does not activate it. The full
    /// criteria are also stored in the filter.
    /// </summary>
    private static bool TryReadComponentFilter(
        FilterControlItemValues filterCriteria,
        out ComponentListFilter filter)
    {
        filter = default;
        if (filterCriteria == null)
        {
            return false;
        }

        var catalogueId = ReadComponentString(filterCriteria, nameof(Component.CatalogueID));
        var elementId = ReadComponentString(filterCriteria, nameof(Component.ElementID));
        var componentDescription = ReadComponentString(filterCriteria, "ComponentDescription");
        var descriptionLanguage = ReadComponentString(filterCriteria, "DescriptionLanguage");
        var isFreeItem = IsFreeItemFilter(filterCriteria);
        if (string.IsNullOrWhiteSpace(catalogueId)
            && string.IsNullOrWhiteSpace(elementId)
            && string.IsNullOrWhiteSpace(componentDescription)
            && !isFreeItem)
        {
            return false;
        }

        filter = new ComponentListFilter(
            catalogueId,
            elementId,
            componentDescription,
            descriptionLanguage,
            isFreeItem,
            filterCriteria);
        return true;
    }

    private static string ReadComponentString(FilterControlItemValues filterCriteria, string propertyName)
    {
        // The key is ComponentFilterPrefix plus the property name. Missing keys, non-string values
        // and whitespace-only strings give null; other text is trimmed.
        return filterCriteria.TryGetValue(ComponentFilterPrefix + propertyName, out var value)
            && value is string text
            && !string.IsNullOrWhiteSpace(text)
            ? text.Trim()
            : null;
    }

    private static bool IsFreeItemFilter(FilterControlItemValues filterCriteria)
    {
        // Accepts a true bool, a nonzero int, or a string that parses as true or as a nonzero
        // integer. For example, "False", "0" and "abc" all give false.
        return filterCriteria.TryGetValue("Component.IsFreeItem", out var value)
            && (value is bool boolValue && boolValue
                || value is string stringValue && (bool.TryParse(stringValue, out var parsed) ? parsed : int.TryParse(stringValue, out var intValue) && intValue != 0)
                || value is int intFlag && intFlag != 0);
    }

    /// <summary>Contains pattern; wraps % _ [ in brackets so LIKE matches them literally.</summary>
    private static string ToContainsLikePattern(string value)
    {
        // "[" must be escaped first; otherwise the brackets added around % and _ would be escaped
        // again. Example: "50%_off" becomes "%50[%][_]off%".
        var escaped = value
            .Replace("[", "[[]", StringComparison.Ordinal)
            .Replace("%", "[%]", StringComparison.Ordinal)
            .Replace("_", "[_]", StringComparison.Ordinal);
        return "%" + escaped + "%";
    }

    private IQueryable<ConfigurationItem> WhereComponentDescriptionMatches(
        IQueryable<ConfigurationItem> matchingComponents,
        string componentDescription,
        string descriptionLanguage)
    {
        var likePattern = ToContainsLikePattern(componentDescription);
        // An empty language falls back to the login language. If both are null, the language
        // condition drops out and entries in any language match.
        var language = !string.IsNullOrEmpty(descriptionLanguage)
            ? descriptionLanguage
            : IdentityService.LoginLanguage;
        // A component matches when one of its own dictionary entries, or one of its element's
        // dictionary rows (OBJTEXT in language SPRACHE), contains the text.
        return matchingComponents.Where(c =>
            c.DictionaryEntries.Any(kd =>
                kd.Description != null
                && EF.Functions.Like(kd.Description, likePattern)
                && (language == null || kd.Language == language))
            || (c.Element != null
                && c.Element.Dictionary.Any(sd =>
                    sd.OBJTEXT != null
                    && EF.Functions.Like(sd.OBJTEXT, likePattern)
                    && (language == null || sd.SPRACHE == language))));
    }

    /// <summary>
    /// Returns true exactly when TryReadComponentFilter would build a filter; the built filter is
    /// discarded.
    /// </summary>
    private static bool HasComponentFilter(FilterControlItemValues filterCriteria)
    {
        return TryReadComponentFilter(filterCriteria, out _);
    }
    /// <summary>
    /// Runs only when "Component.TextSearchTerm" holds a string; a missing key or any other type
    /// returns the query unchanged. The options are read with type checks: a language that is not a
    /// string becomes null, a search type that is not an int becomes 0, and non-bool flags become
    /// false.
    /// </summary>
    private IQueryable<Proposal> ApplyFullTextSearch(IQueryable<Proposal> queryable, GetProposalListArgs parameter)
    {
        if (parameter.FilterCriteria == null
            || !parameter.FilterCriteria.TryGetValue("Component.TextSearchTerm", out var textSearchTermValue)
            || textSearchTermValue is not string textSearchTerm)
        {
            return queryable;
        }

        FilterProposal filterProposal = new FilterProposal { TextSearchTerm = textSearchTerm };
        filterProposal.TextSearchLanguage = parameter.FilterCriteria.TryGetValue("Component.TextSearchLanguage", out var language)
            ? language as string
            : null;
        filterProposal.TextSearchType = parameter.FilterCriteria.TryGetValue("Component.TextSearchType", out var textSearchType) && textSearchType is int searchTypeInt
            ? searchTypeInt
            : 0;
        filterProposal.TextSearchOnlyFree = parameter.FilterCriteria.TryGetValue("Component.TextSearchOnlyFree", out var onlyFree) && onlyFree is bool onlyFreeBool && onlyFreeBool;
        filterProposal.CaseSensitive = parameter.FilterCriteria.TryGetValue("Component.CaseSensitive", out var caseSensitive) && caseSensitive is bool caseSensitiveBool && caseSensitiveBool;
        var filterCriteria = filterProposal;
        // A non-null id collection restricts the query with Contains. A null result falls through
        // to the per-proposal search.
        var matchingProposalIds = TryBatchFullTextSearch(queryable, filterCriteria);
        if (matchingProposalIds != null)
        {
            return queryable.Where(p => matchingProposalIds.Contains(p.InternalProposalID));
        }

        return ApplyFullTextSearchPerProposal(queryable, filterCriteria);
    }
}
