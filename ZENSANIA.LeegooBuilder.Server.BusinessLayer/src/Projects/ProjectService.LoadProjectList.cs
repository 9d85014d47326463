/*
 * Narrows the project grid's query by its filters and loads the project headers for the grid.
 * ApplyFilterToPrepareQueryable reads each validated filter. The favorite flag and custom-property
 * filters go straight onto the passed queryable through the context. Every other filter becomes a
 * QueryWhere added to the query settings. LoadProjectList loads headers through the projects
 * repository for the current user and rights, and builds customer and supplier tables keyed by
 * internal company ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.Entities;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    public partial class ProjectService : ServiceBase, IProjectService
    {
        /// <summary>
        /// The queryable is passed by ref because each Where returns a new queryable, and the
        /// caller must get the narrowed one. Chained Where calls combine as AND.
        /// </summary>
        public void ApplyFilterToPrepareQueryable(Entity context, ref IQueryable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Project> preparedQueryable, QuerySettings usedQuerySettings, List<KeyValuePair<string, object>> validatedFilters)
        {
            foreach (var filter in validatedFilters)
            {
                var key = filter.Key;
                var filterValue = filter.Value;
                // A null key would reach the default branch, and StartsWith on it would throw, so
                // such filters are skipped.
                if (key == null) continue;

                switch (key)
                {
                    case "Project.IsFavorite":
                        // The filter value is never read. A present key keeps only projects linked
                        // in FavoriteProject to the logged-in user's ID.
                        preparedQueryable = preparedQueryable.Where(p => context.FavoriteProject.Any(fp => fp.UserID == this.IdentityService.LoginUserID && fp.InternalProjectID == p.InternalProjectID));
                        break;
                    default:
                        // A key with either prefix names a custom property, matched through
                        // ProjectCustomValues and not through QueryWhere.
                        if (key.StartsWith(CustomValueBreadCrumb) || key.StartsWith(CustomDefinitionBreadCrumb))
                        {
                            // Replace removes every occurrence of both prefixes, not only a
                            // leading one, which leaves the bare custom property name.
                            var customDefPropName = key.Replace(CustomValueBreadCrumb, "").Replace(CustomDefinitionBreadCrumb, "");
                            // A string value keeps projects whose custom value for that property
                            // contains it as a substring. Other value types add no restriction
                            // here.
                            if (filterValue is string effectiveFilterValue)
                            {
                                preparedQueryable = preparedQueryable.Where(p => context.ProjectCustomValues.Any(pc => pc.InternalProjectID == p.InternalProjectID && pc.ProjectCustomDefinition.CustomPropertyName == customDefPropName && pc.StringValue != null && pc.StringValue.Contains(effectiveFilterValue)));
                            }

                            if (filterValue is List<int> effectiveFilterValues)
                            {
                                // Custom values are compared as strings, so the ids are converted
                                // first, e.g. [3, 7] becomes "3" and "7" for an exact match
                                // against StringValue.
                                var evidentFilterValues = effectiveFilterValues.Select(x => x.ToString()).ToList();
                                preparedQueryable = preparedQueryable.Where(p => context.ProjectCustomValues.Any(pc => pc.InternalProjectID == p.InternalProjectID && pc.ProjectCustomDefinition.CustomPropertyName == customDefPropName && pc.StringValue != null && evidentFilterValues.Contains(pc.StringValue)));
                            }
                        }
                        else
                        {
                            // The key can be rewritten by these calls before the operator and
                            // field are chosen, so the QueryWhere below uses the rewritten key.
                            Proposals.ProposalService.ReplaceFilterPropertyEnding(ref key, ".LoginName", "ID");
                            Proposals.ProposalService.ReplaceFilterPropertyEnding(ref key, ".FullName", "ID");
                            List<QueryWhere> queryWheresForOptions = null;
                            const string myBreadCrumb = @"Project.";
                            QueryWhere.PredicateOperator predicateOperator;
                            if (filterValue is string)
                            {
                                predicateOperator = QueryWhere.PredicateOperator.Contains;
                            }
                            else if (filterValue is DateTime)
                            {
                                // A key ending in DateFrom gets >= and any other date key gets <.
                                // This must run before the DateFrom and DateUntil endings are
                                // rewritten below, or the two bounds could no longer be told
                                // apart.
                                predicateOperator = key.EndsWith("DateFrom") ? QueryWhere.PredicateOperator.GreaterThanOrEqual : QueryWhere.PredicateOperator.LessThan;
                            }
                            else if (filterValue is List<int> optionList)
                            {
                                predicateOperator = QueryWhere.PredicateOperator.Equal;
                                queryWheresForOptions = new List<QueryWhere>();
                                foreach (var optionValue in optionList)
                                {
                                    // Each option becomes its own Or/Equal condition on the field
                                    // without the "Project." prefix. For example, key
                                    // "Project.StatusID" with [1, 2] gives two conditions on
                                    // "StatusID".
                                    var queryWhereIndividual = new QueryWhere { Condition = QueryWhere.PredicateCondition.Or, Value = new SerializableObject(optionValue), Field = key.StartsWith(myBreadCrumb) ? key.Substring(myBreadCrumb.Length) : key, Operator = QueryWhere.PredicateOperator.Equal };
                                    queryWheresForOptions.Add(queryWhereIndividual);
                                }
                            }
                            else
                            {
                                predicateOperator = QueryWhere.PredicateOperator.Equal;
                            }

                            Proposals.ProposalService.ReplaceFilterPropertyEnding(ref key, "DateFrom", "Date");
                            Proposals.ProposalService.ReplaceFilterPropertyEnding(ref key, "DateUntil", "Date");

                            // The condition is Or and IsComplex only when the option list has
                            // items. An empty list gives And with an empty Predicate and IsComplex
                            // false.
                            var queryWhere = new QueryWhere
                            {
                                Condition = (queryWheresForOptions != null && queryWheresForOptions.HasItems()) ? QueryWhere.PredicateCondition.Or : QueryWhere.PredicateCondition.And,
                                Value = new SerializableObject(filterValue),
                                Field = key.StartsWith(myBreadCrumb) ? key.Substring(myBreadCrumb.Length) : key,
                                Operator = predicateOperator,
                                Predicate = queryWheresForOptions,
                                IsComplex = queryWheresForOptions != null ? queryWheresForOptions.HasItems() : false
                            };

                            // Filters in this branch are only recorded in the query settings and
                            // are not applied to preparedQueryable in this method.
                            usedQuerySettings.Where.Add(queryWhere);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Loads the project list with the given settings
        /// </summary>
        /// <param name="projectGridLoadSettings">The project loading settings.</param>
        /// <returns></returns>
        public IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project> LoadProjectList(ProjectGridLoadSettings projectGridLoadSettings)
        {

            // The headers are filtered by the current user, the user's project rights and the
            // grid's project filter.
            var projects = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IdentityServiceExtensions.Repository<IProjectsRepository>(this.IdentityService).LoadHeaders(this.CurrentLBUser, this.ListProjectUserRightEnums, projectGridLoadSettings.FilterProject);

            // When a company ID appears more than once, only its first item is kept.
            var hashtableCustomers = new System.Collections.Hashtable();
            foreach (var item in ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IdentityServiceExtensions.Repository<ICompaniesRepository>(this.IdentityService).LoadCustomerForProjects())
            {
                if (!hashtableCustomers.ContainsKey(item.InternalCompanyID))
                {
                    hashtableCustomers.Add(item.InternalCompanyID, item);
                }
            }

            var hashtableSuppliers = new System.Collections.Hashtable();
            foreach (var item in ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IdentityServiceExtensions.Repository<ICompaniesRepository>(this.IdentityService).LoadSupplierForProjects())
            {
                if (!hashtableSuppliers.ContainsKey(item.InternalCompanyID))
                {
                    hashtableSuppliers.Add(item.InternalCompanyID, item);
                }
            }

            // This reads SelectedInternalProjectID from the filter, with null as the default.
            var selectedInternalProjectID = projectGridLoadSettings.FilterProject.Filter<System.Guid?>(nameof(ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper.ProjectFilter.SelectedInternalProjectID), null, true);
            // This yields null when no loaded header carries the selected ID.
            var projectItemByInternalProjectID = projects.FirstOrDefault(item => item.InternalProjectID == selectedInternalProjectID);
            // The headers are returned as the repository loaded them.
            return projects;
        }
    }
}
