/*
 * Widens a proposal query with proposals the logged-in user may see through role-based access,
 * either granted on the proposal itself or inherited from a project. When a project id is given,
 * the code walks that project's parent chain until it finds a project the user holds access on.
 * Without one, it builds a composed query that grows the user's accessible projects down through
 * their child projects, level by level. Failures are logged and returned as an error result rather
 * than thrown. Small helpers follow for custom definitions, filter property suffixes and choosing
 * a component-filter path.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.DataTransfer.DTO.Common;
using Project = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 'ProposalService'

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : ServiceBase, IProposalService
    {
        // this method will add role based access control to the queryable
        private Result<IQueryable<Proposal>> AddRoleBasedProposals(IQueryable<Proposal> queryable, Entity context, GetProposalListArgs parameter)
        {
            // When the flag is off, the query is returned as given, with no role-based proposals
            // added.
            if (!parameter.LoadRoleBasedPermittedProposals) return new Ok<IQueryable<Proposal>>(queryable);

            // Union only composes the query, so the catch covers the database calls made here
            // (ToList, FirstOrDefault, Any) but not the later execution of the returned queryable.
            try
            {
                // add explicit permission
                queryable = queryable.Union(context.Proposal
                    .Where(p => context.ProposalUserAccess
                        .Any(pra => pra.UserID == IdentityService.LoginUserID && pra.InternalProposalID == p.InternalProposalID)));
                
                // gather all proposals, which are in a project
                if (parameter.ProjectId.HasValue)
                {
                    // if there is an explicit project here, check if the user has permission to this project or a parent project up to the root element
                    // let's fetch all relevant projects
                    var projectsWithPermission = context.ProjectUserAccess
                        .Where(pra => pra.UserID == IdentityService.LoginUserID)
                        .Select(pra => pra.InternalProjectID).ToList();

                    // Example: project 7 has parent 3 and the user holds access on 3. Project 7 is
                    // not in the list, so its ParentID of 3 is fetched, and 3 matches. The loop
                    // also ends with no permission once a ParentID is null or the project is not
                    // found.
                    var currentProjectId = parameter.ProjectId;
                    var hasPermission = false;
                    while (currentProjectId.HasValue)
                    {
                        if (projectsWithPermission.Contains(currentProjectId.Value))
                        {
                            hasPermission = true;
                            break;
                        }

                        // go up the chain
                        currentProjectId = context.Project
                            .Where(p => p.InternalProjectID == currentProjectId)
                            .Select(p => p.ParentID)
                            .FirstOrDefault();
                    }
                    
                    // Only proposals placed directly in the requested project are added, not those
                    // in its child projects.
                    if(hasPermission)
                    {
                        // if the user has permission to this project, add all proposals in this project
                        queryable = queryable.Union(context.Proposal.Where(p => p.InternalProjectID == parameter.ProjectId));
                    }
                }
                else
                {
                    // no explicit project in the context, let's take all projects, the user has permission to
                    // the relevant proposals will be loaded through joins via ParentID on DataBase-level (no CTE)
                    var allRelevantProjectIds = context.ProjectUserAccess
                        .Where(pra => pra.UserID == IdentityService.LoginUserID)
                        .Select(pra => pra.InternalProjectID);

                    // The first level is the set of projects granted to the user directly; each
                    // pass finds the children of the current level.
                    var levelIds = allRelevantProjectIds;
                    // get all relevant project level by level...
                    while (levelIds.Any())
                    {
                        // A fresh variable per pass lets the lambda keep this level's query;
                        // capturing levelIds would follow its reassignment below.
                        var currentLevelIds = levelIds;
                        var subQuery = context.Project
                            .Where(p => p.ParentID != null && currentLevelIds.Contains(p.ParentID.Value))
                            .Select(p => p.InternalProjectID);

                        // check BEFORE execution
                        if (!subQuery.Any()) break;

                        // Example: access on A, with child B and grandchild C. The passes find
                        // {B}, then {C}, then nothing and break, leaving A, B and C. Each pass
                        // nests one more Union into the query.
                        allRelevantProjectIds = allRelevantProjectIds.Union(subQuery);
                        levelIds = subQuery;
                    }

                    // Proposals that have no project are left out of this union.
                    queryable = queryable.Union(context.Proposal.Where(p => p.InternalProjectID != null && allRelevantProjectIds.Contains(p.InternalProjectID.Value)));
                }
                
                return new Ok<IQueryable<Proposal>>(queryable);
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Error adding role-based proposals");
                return new Error<IQueryable<Proposal>>(exception, false);
            }
        }

        #region proposal custom definition extension

        /// <summary>
        /// A null list is ignored; a value whose definition id has no match in
        /// ProposalCustomDefinitions gets null.
        /// </summary>
        private void SetDefinitions(List<ProposalCustomValues>? x)
        {
            x?.ForEach(y =>
            {
                y.ProposalCustomDefinition = ProposalCustomDefinitions.FirstOrDefault(z => z.ProposalCustomDefinitionID == y.ProposalCustomDefinitionID);
            });
        }

        #endregion

        /// <summary>
        /// Replace swaps every occurrence of oldEnding in the string, not only the one at the end.
        /// </summary>
        internal static void ReplaceFilterPropertyEnding(ref string filterProperty, string oldEnding, string newEnding)
        {
            if (filterProperty.EndsWith(oldEnding))
                filterProperty = filterProperty.Replace(oldEnding, newEnding);
        }

        /// <summary>
        /// Picks the component-filter path from the given fields and the criteria entries.
        /// </summary>
        private readonly record struct ComponentListFilter(
            string? CatalogueId,
            string? ElementId,
            string? ComponentDescription,
            string? DescriptionLanguage,
            bool IsFreeItem,
            FilterControlItemValues? Criteria)
        {
            public string? CatalogueId { get; init; } = CatalogueId;
            public string? ElementId { get; init; } = ElementId;
            public string? ComponentDescription { get; init; } = ComponentDescription;
            public string? DescriptionLanguage { get; init; } = DescriptionLanguage;
            public bool IsFreeItem { get; init; } = IsFreeItem;
            public FilterControlItemValues? Criteria { get; init; } = Criteria;

            /// <summary>
            /// True when an element id is given and no component criterion other than ElementID or
            /// the description language is active.
            /// </summary>
            public bool IsElementIdOnly =>
                !string.IsNullOrWhiteSpace(ElementId) &&
                !HasOtherActiveComponentCriteria("ElementID");

            /// <summary>
            /// Like the element-id case, but an IsFreeItem criterion may also be active next to
            /// CatalogueID.
            /// </summary>
            public bool IsCatalogueIdPath =>
                !string.IsNullOrWhiteSpace(CatalogueId) &&
                !HasOtherActiveComponentCriteria("CatalogueID", "IsFreeItem");

            private bool HasOtherActiveComponentCriteria(params string[] allowedPropertyNames)
            {
                // Without criteria, nothing else can be active, so the path check rests on the id
                // alone.
                if (Criteria == null) return false;

                var allowedKeys = allowedPropertyNames
                    .Select(name => ComponentFilterPrefix + name)
                    .ToHashSet(StringComparer.Ordinal);

                // The description language key is always tolerated, whatever names were passed;
                // keys are compared case-sensitively.
                allowedKeys.Add("Component.DescriptionLanguage");
                return Criteria.Any(entry =>
                    entry.Key.StartsWith(ComponentFilterPrefix, StringComparison.Ordinal) &&
                    !allowedKeys.Contains(entry.Key) &&
                    IsActiveComponentFilterValue(entry.Value));
            }
        }
    }
}
