/*
 * Turns a fixed set of project fields into display strings keyed by dot-free names, saves
 * projects, and narrows a project query to the logged-in user's rights.
 * DefaultPropertyAndValueList reads each path listed by InsertPropertyList from the project and
 * passes the value to InsertPropertiesToPropertyAndValueList, which formats it and stores it in
 * two dictionaries the caller supplies. ExecuteSaveProject runs the collected complement-table
 * statements only after a save that reports no error. ApplyUserRightsFilter builds one predicate
 * per granted right, ORs them together, and returns an empty query when no right yields a
 * predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ComplementTables;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects
{
    using System.Linq.Expressions;
    using BasicHelpers.Extensions;
    using Common.DataTransferObjects;
    using NLog;

    public partial class ProjectService : Automapper.ServiceWithIdentityCheck.ServiceBase, IProjectService
    {
        #region private methods

        /// <summary>
        /// Adds one entry to each dictionary under the property name with its dots removed, so
        /// "Company2.Name1" is stored as "Company2Name1". The first value stored for a key is the
        /// one kept.
        /// </summary>
        private static void InsertPropertiesToPropertyAndValueList(SysCodes sysCodes, Dictionary<string, string> propertyAndValueList, Dictionary<string, string> propertyFieldTypeList, string propertyName, string fieldDataType, string stringValue, BaseCustomDefinitionInfo customDefinitionInfo = null, int? decimalPlace = 0, CultureInfo loginCultureInfo = null)
        {
            // An empty name adds nothing to either dictionary.
            if (propertyName == string.Empty)
            {
                return;
            }

            var propertyKey = propertyName.Replace(".", "");

            // A key already present in either dictionary is left as it is, which also keeps the
            // Add calls below from throwing on duplicates.
            if (propertyFieldTypeList.ContainsKey(propertyKey) || propertyAndValueList.ContainsKey(propertyKey))
            {
                return;
            }

            propertyFieldTypeList.Add(propertyKey, fieldDataType);

            // The type check ignores case, so the lowercase "datetime" from InsertPropertyList
            // matches. Only strings longer than 10 characters are reparsed, and a value that
            // cannot be parsed throws here. A value with a time of day is printed with the general
            // "G" pattern; one at exactly midnight gets only the short date "d". Both use the
            // login culture.
            if (fieldDataType.Equals("DATETIME", StringComparison.OrdinalIgnoreCase) && stringValue.Length > 10)
            {
                var tempDate = Convert.ToDateTime(stringValue);
                stringValue = tempDate.ToString(tempDate.TimeOfDay.TotalSeconds > 0 ? "G" : "d", loginCultureInfo);
            }

            // Code substitution needs a custom definition with a data group and a non-empty value.
            // DefaultPropertyAndValueList passes no definition, so its values are never
            // substituted.
            if (customDefinitionInfo != null && !string.IsNullOrEmpty(customDefinitionInfo.DataGroup) && !string.IsNullOrEmpty(stringValue))
            {
                // Only integer fields are looked up in the sys codes; a non-numeric string makes
                // Convert.ToInt32 throw.
                if (fieldDataType.Equals("INT32", StringComparison.OrdinalIgnoreCase) || fieldDataType.Equals("INT", StringComparison.OrdinalIgnoreCase) || customDefinitionInfo.IsInteger)
                {
                    stringValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(stringValue), sysCodes, customDefinitionInfo.DataGroup);
                }
            }

            propertyAndValueList.Add(propertyKey, stringValue);

        }


        /// <summary>
        /// Fills both dictionaries with the project's default fields, one
        /// InsertPropertiesToPropertyAndValueList call per path in InsertPropertyList.
        /// </summary>
        private void DefaultPropertyAndValueList(SysCodes sysCodes, LocateProjectInstancePropertyReflectionType locateProjectInstancePropertyReflectionType, DataAccess.Core.Projects.Project project, Dictionary<string, string> propertyFieldTypeList, Dictionary<string, string> propertyAndValueList, Hashtable hashtableUsers, CultureInfo loginCultureInfo)
        {
            var propertyList = new Dictionary<string, string>();

            InsertPropertyList(propertyList);
            foreach (var tempProperty in propertyList)
            {

                var propertyName = tempProperty.Key;

                string value;
                // The full path, including the "Project." prefix, is resolved against the project.
                // The user table, favorites lookup and login ID are passed along for paths that
                // need them.
                var tempValue = locateProjectInstancePropertyReflectionType.GetValueFromProjectSubProperty(project, sysCodes, propertyName, hashtableUsers, FavoritesService.GetFavorites, LoginUserID);
                // A missing value becomes an empty string, so every listed field still gets a key.
                if (tempValue != null)
                {
                    value = tempValue.ToString();
                }
                else
                {
                    value = string.Empty;
                }

                // Substring(8) drops the eight-character "Project." prefix, so
                // "Project.Owner.LoginName" becomes the key "OwnerLoginName". The lowercase type
                // string from the list is passed through as the field type.
                InsertPropertiesToPropertyAndValueList(sysCodes, propertyAndValueList, propertyFieldTypeList, tempProperty.Key.Substring(8), tempProperty.Value, value, decimalPlace: 0, loginCultureInfo: loginCultureInfo);
            }
        }

        /// <summary>
        /// Lists twelve property paths with their type names. Every key must start with "Project."
        /// because DefaultPropertyAndValueList cuts off the first eight characters. Adding the same
        /// key twice would make Dictionary.Add throw.
        /// </summary>
        private static void InsertPropertyList(Dictionary<string, string> propertyList)
        {
            propertyList.Add("Project.ProjectID", "string");
            propertyList.Add("Project.Description", "string");
            propertyList.Add("Project.ProjectDate", "datetime");
            propertyList.Add("Project.InstallationCountry", "int16");
            propertyList.Add("Project.ProjectCode", "string");
            propertyList.Add("Project.Company2.Name1", "string");
            propertyList.Add("Project.BusinessField", "int16");
            propertyList.Add("Project.Company1.Name1", "string");
            propertyList.Add("Project.Creator.LoginName", "string");
            propertyList.Add("Project.Owner.LoginName", "string");
            propertyList.Add("Project.ProjectType", "int16");
            propertyList.Add("Project.Note", "string");
        }

        #endregion

        #region IProjectService Members


        /// <summary>
        /// The repository returns null on success and an error object otherwise. The collected
        /// statements run only in the success case, so a failed save leaves them unexecuted.
        /// </summary>
        private CoreErrorInfo ExecuteSaveProject(DataAccess.Core.Projects.Project project)
        {
            var result = IdentityService.Repository<IProjectsRepository>().Save(project);

            if (result == null)
                // only if save command has got no error -> execute the collected sql statements after save project
                _complementTableService.ExecuteCollectedSqlStatements(TypeOfCollectedStatements.Project);

            return result;
        }

        /// <summary>
        /// Restricts the query to the projects the current user may see and wraps the result in Ok,
        /// or in Error if building the filter throws. Filters are added with Where on the
        /// queryable, so the query is not run in this method.
        /// </summary>
        private Result<IQueryable<Common.DataTransferObjects.Entity.Project>> ApplyUserRightsFilter(Entities.Entity context, IQueryable<Common.DataTransferObjects.Entity.Project> queryable)
        {
            try
            {
                var userrights = GetListOfProjectUserRightEnums();

                // 1. No Rights, query have no result
                if (!userrights.HasItems())
                    return new Ok<IQueryable<Common.DataTransferObjects.Entity.Project>>(queryable.Where(p => false));

                // Read once here and used below for the user's person, company and business field.
                var currentLBUser = CurrentLBUser;

                // 2. Have all Rights, does not need rights check, return queryable as it is.
                if (userrights.Contains(LoadProjectUserRightEnums.AllProjects))
                    return new Ok<IQueryable<Common.DataTransferObjects.Entity.Project>>(queryable);

                // userGroups of current user
                var userGroups = context.LBUsergroup.Where(ug => ug.UserGroupAssignments.Any(m => m.UserID == LoginUserID)).Select(ug => ug.GroupID).ToList();

                // Company type defaults to 1 when the user has no person, the person has no
                // company, the company is not found, or its CompanyType is null.
                var userCompanyID = (Guid?)null;
                var companyType = 1;

                var currentBusinessField = (int?)null;

                if (currentLBUser.Person != null)
                {
                    userCompanyID = currentLBUser.Person.InternalCompanyID;
                    currentBusinessField = currentLBUser.Person.BusinessField;

                    if (userCompanyID != null)
                    {
                        var userCompany = context.CompanyItem.AsNoTracking().Where(c => c.InternalCompanyID == userCompanyID).Select(c => new { c.InternalCompanyID, c.CompanyType })
                            .FirstOrDefault();
                        if (userCompany != null)
                            companyType = userCompany.CompanyType.GetValueOrDefault(1);
                    }
                }

                // Stays null until at least one right produces a condition. Each further condition
                // is combined with Or.
                Expression<Func<Common.DataTransferObjects.Entity.Project, bool>> predicate = null;

                foreach (var userright in userrights)
                {
                    Expression<Func<Common.DataTransferObjects.Entity.Project, bool>> predicateInner = null;

                    switch (userright)
                    {
                        case LoadProjectUserRightEnums.OwnProjects:
                            // Matches projects whose creator is the logged-in user.
                            predicateInner = p => p.CreatorID == LoginUserID;
                            break;
                        case LoadProjectUserRightEnums.OwnBusifieldProjects:
                            if (currentBusinessField != null)
                            {
                                // The value is copied into a local so the expression captures a
                                // plain int rather than the nullable.
                                var bussinessField = currentBusinessField.Value;
                                predicateInner = p => p.BusinessField == bussinessField;
                            }
                            break;
                        case LoadProjectUserRightEnums.OwnSupplierProjects:
                            if (userCompanyID != null)
                            {
                                var userCompanyIDLocal = userCompanyID.Value;
                                // Type 1 matches projects whose Company1ID is the user's company,
                                // type 2 matches Company2ID, and any other type adds no condition.
                                if (companyType == 1)
                                    predicateInner = p => p.Company1ID == userCompanyIDLocal;
                                else if (companyType == 2)
                                    predicateInner = p => p.Company2ID == userCompanyIDLocal;
                            }
                            break;
                        case LoadProjectUserRightEnums.OwnUserGroupProjects:
                            // Loads the IDs of all users assigned to any of the current user's
                            // groups of type UserGroups, then matches projects created by any of
                            // them.
                            if (userGroups.HasItems())
                            {
                                // user in the same groups
                                var usersInSameGroups = context.LBUsergroupAssignment.Where(m => context.LBUsergroup.Any(g => g.GroupID == m.GroupID && g.GroupType == (int)LBUserGroupType.UserGroups && userGroups.Contains(g.GroupID)))
                                    .Select(m => m.UserID).Distinct().ToList();

                                // When no such users are found, this right adds no condition.
                                if (usersInSameGroups.HasItems())
                                    predicateInner = p => usersInSameGroups.Contains(p.CreatorID);
                            }
                            break;
                        // Uses the same user set as the previous case but checks the owner instead
                        // of the creator. Projects without an owner never match.
                        case LoadProjectUserRightEnums.OwnUserGroupProjectsRegardingOwner:
                            if (userGroups.HasItems())
                            {
                                // user in the same groups
                                var usersInSameGroupsForOwner = context.LBUsergroupAssignment.Where(m => context.LBUsergroup.Any(g => g.GroupID == m.GroupID && g.GroupType == (int)LBUserGroupType.UserGroups && userGroups.Contains(g.GroupID)))
                                    .Select(m => m.UserID).Distinct().ToList();

                                if (usersInSameGroupsForOwner.HasItems())
                                    predicateInner = p => p.OwnerID != null && usersInSameGroupsForOwner.Contains(p.OwnerID.Value);
                            }
                            break;
                    }

                    // A right that produced no condition neither widens nor narrows the result.
                    if (predicateInner != null)
                    {
                        predicate = predicate == null ? predicateInner : predicate.Or(predicateInner);
                    }
                }

                // When rights exist but none of them yielded a condition, the query is made empty
                // rather than left unrestricted.
                if (predicate != null)
                {
                    queryable = queryable.Where(predicate);
                }
                else
                {
                    queryable = queryable.Where(p => false);
                }
                return new Ok<IQueryable<Common.DataTransferObjects.Entity.Project>>(queryable);
            }
            catch (Exception ex)
            {
                // The exception is logged and returned as an Error result instead of being
                // rethrown. Errors raised later, when the returned query is executed, are not
                // caught here.
                _logger.Error(ex, "Error applying user rights filter to projects");
                return new Error<IQueryable<Common.DataTransferObjects.Entity.Project>>(ex, false);
            }
        }

        #endregion
    }
}
