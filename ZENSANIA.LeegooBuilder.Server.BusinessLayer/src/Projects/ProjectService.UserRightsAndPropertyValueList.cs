/*
 * Builds the per-project property-to-text dictionaries used by project list views, and turns the
 * current user's security rights into lists of project and proposal load scopes. For each project,
 * CallDeterminePropertyAndValueList first attaches custom definition values, supplier, customer
 * and owner from lookup tables the caller passes in. It then fills a fresh dictionary through
 * DeterminePropertyAndValueList, which reads either the configured view column templates or the
 * default property set. Finally it wraps that dictionary in a ProjectInfo appended to the caller's
 * list. The ProjectCustomDefinitions property keeps its list in the caching service's global data
 * under one fixed key rather than in a field of the service.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.Validation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Z.EntityFramework.Extensions;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using ProjectCustomDefinitionValues = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValues;
using ProjectCustomDefinitionValueItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.ProjectCustomDefinitionValueItem;
using SysCodes = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Projects;

public partial class ProjectService : ServiceBase, IProjectService
{
    /// <summary>
    /// Getter and setter use the same cache key, so a list stored through the setter is what later
    /// reads of this property return.
    /// </summary>
    public List<ProjectCustomDefinitions> ProjectCustomDefinitions
    {
        get => _cachingService.GlobalData.Get<List<ProjectCustomDefinitions>>(
            "ProjectCustomDefinitionsCache");

        set => _cachingService.GlobalData.Store(
            "ProjectCustomDefinitionsCache", value);
    }

    #region private methods


    ///<summary>
    /// Diese Methode gibt die Liste der LoadProjectUserRightEnums zurück, abhängig vom Recht, das der Benutzer hat.
    ///</summary>
    ///<returns>Die Liste LoadProjectUserRightEnums.</returns>
    private List<LoadProjectUserRightEnums> GetListOfProjectUserRightEnums()
    {
        // Collects load scopes from the current principal's project rights; a user with no
        // matching right gets an empty list. For example, a user holding ViewAll and ManageOwn
        // gets [AllProjects, OwnProjects].
        var returnListOfLoadProjectUserRightEnums = new List<LoadProjectUserRightEnums>();

        // Manage and View rights for the same scope map to the same enum value, and the else-if
        // keeps that value from being added twice when the user holds both.
        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageAll))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.AllProjects);
        else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                 () => SecurityAction.Project.ViewAll))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.AllProjects);

        // Only the manage right grants the own-projects scope; no view variant is checked for it.
        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageOwn))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnProjects);

        // Scopes are appended in a fixed order (all, own, business field, supplier, user group,
        // user group by owner), so the list order does not depend on which rights are checked
        // first.
        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageOwnBusifield))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnBusifieldProjects);
        else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                     () => SecurityAction.Project.ViewOwnBusifield))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnBusifieldProjects);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageOwnSupplier))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnSupplierProjects);
        else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                     () => SecurityAction.Project.ViewOwnSupplier))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnSupplierProjects);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageOwnUsergroup))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnUserGroupProjects);
        else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                     () => SecurityAction.Project.ViewOwnUserGroup))
            returnListOfLoadProjectUserRightEnums.Add(LoadProjectUserRightEnums.OwnUserGroupProjects);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Project.ManageOwnUsergroupOwner))
            returnListOfLoadProjectUserRightEnums.Add(
                LoadProjectUserRightEnums.OwnUserGroupProjectsRegardingOwner);
        else if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                     () => SecurityAction.Project.ViewOwnUserGroupOwner))
            returnListOfLoadProjectUserRightEnums.Add(
                LoadProjectUserRightEnums.OwnUserGroupProjectsRegardingOwner);

        // Holds at most one entry per scope, six at most.
        return returnListOfLoadProjectUserRightEnums;
    }

    ///<summary>
    /// Diese Methode gibt die Liste der SetListOfProposalUserRightEnums zurück, abhängig vom Recht, das der Benutzer hat.
    ///</summary>
    ///<returns>Die Liste SetListOfProposalUserRightEnums.</returns>
    private List<LoadProposalUserRightEnums> SetListOfProposalUserRightEnums()
    {
        // Unlike the project version, only Manage rights are checked here, and each check is
        // independent, so the list can hold up to eight entries and is empty when the user has
        // none of these rights.
        var returnListOfProposalUserRightEnums = new List<LoadProposalUserRightEnums>();

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageAll))
            returnListOfProposalUserRightEnums.Add(LoadProposalUserRightEnums.AllProposals);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwn))
            returnListOfProposalUserRightEnums.Add(LoadProposalUserRightEnums.OwnProposals);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnBusifield))
            returnListOfProposalUserRightEnums.Add(LoadProposalUserRightEnums.OwnBusifieldProposals);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnSupplier))
            returnListOfProposalUserRightEnums.Add(LoadProposalUserRightEnums.OwnSupplierProposals);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnUsergroup))
            returnListOfProposalUserRightEnums.Add(LoadProposalUserRightEnums.OwnUserGroupProposals);

        // The three owner-related user group rights each map to their own numbered scope, so a
        // user may receive any combination of the three.
        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnUsergroupOwner1))
            returnListOfProposalUserRightEnums.Add(
                LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnUsergroupOwner2))
            returnListOfProposalUserRightEnums.Add(
                LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2);

        if (LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.Proposal.ManageOwnUsergroupOwner3))
            returnListOfProposalUserRightEnums.Add(
                LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3);

        return returnListOfProposalUserRightEnums;
    }

    ///<summary>
    /// Load custom definition values, supplier, customer and owner and add them to the project.
    ///</summary>
    private void LoadCompaniesPersonsAndOwnersForProjectView(
        Project project,
        List<string> propertyNameList,
        CustomDefinitionInfos customDefinitionInfos,
        Hashtable hashtableSuppliers,
        Hashtable hashtableCustomers,
        Hashtable hashtableUsers,
        Dictionary<Guid, ProjectCustomDefinitionValues> allCustomDefinitionValues)
    {
        // A null project has nothing to attach to, so the lookups are skipped entirely.
        if (project == null) return;

        // With no requested properties, none of the related data is needed, so nothing is loaded.
        if (propertyNameList.Count == 0)
            return;

        // Custom values are attached only when the project has none yet, so values already loaded
        // are never replaced.
        if (project.ProjectCustomDefinitionValues == null)
        {
            // Only the first custom definition that is actually requested matters. On that hit the
            // loop always ends, either after attaching the values or because no entry exists for
            // this project.
            foreach (var item in customDefinitionInfos)
            {
                if (!propertyNameList.Contains("Project." + item.CustomPropertyName))
                    continue;
                // A null or empty dictionary, or one without an entry for this InternalProjectID,
                // leaves the custom values null. The display code then treats every custom column
                // as having no stored value.
                if (project.ProjectCustomDefinitionValues != null ||
                    !(allCustomDefinitionValues?.Count > 0) ||
                    !allCustomDefinitionValues.ContainsKey(project.InternalProjectID))
                    break;
                project.ProjectCustomDefinitionValues =
                    allCustomDefinitionValues[project.InternalProjectID];
                break;
            }
        }

        // Matching uses substring Contains, so a requested path such as "Project.Company1.Name1"
        // also triggers loading of Company1.
        foreach (var property in propertyNameList)
        {
            // Company1 is resolved from the supplier table by Company1ID. A Hashtable indexer
            // returns null for a missing key, and the as cast yields null for a wrong type, so
            // either case leaves Company1 null rather than throwing.
            if (property.Contains("Project.Company1"))
                if (project?.Company1 == null)
                    if (project is { Company1ID: not null })
                        if (project.Company1ID != null)
                            project.Company1 =
                                hashtableSuppliers[project.Company1ID] as CompanyItem;
            // Company2 is resolved from the customer table, not the supplier table, by Company2ID.
            if (property.Contains("Project.Company2"))
                if (project?.Company2 == null)
                    if (project is { Company2ID: not null })
                        if (project.Company2ID != null)
                            project.Company2 =
                                hashtableCustomers[project.Company2ID] as CompanyItem;
            // The owner is looked up only when an owner path is requested and no owner is attached
            // yet, so an owner already on the project is kept.
            if (!property.Contains("Project.Owner")) continue;
            if (project?.Owner != null) continue;
            if (project is { OwnerID: not null })
                if (project.OwnerID != null)
                    project.Owner = hashtableUsers[project.OwnerID] as LBUser;
        }
    }

    /// <summary>
    /// Appends the twelve standard project paths without clearing the list or checking for existing
    /// entries, so calling it on a non-empty list can produce duplicates.
    /// </summary>
    private static void InsertDefaultPropertyList(List<string> propertyNameList)
    {
        propertyNameList.Add("Project.ProjectID");
        propertyNameList.Add("Project.Description");
        propertyNameList.Add("Project.ProjectDate");
        propertyNameList.Add("Project.InstallationCountry");
        propertyNameList.Add("Project.ProjectCode");
        propertyNameList.Add("Project.Company2.Name1");
        propertyNameList.Add("Project.BusinessField");
        propertyNameList.Add("Project.Company1.Name1");
        propertyNameList.Add("Project.Creator.LoginName");
        propertyNameList.Add("Project.Owner.LoginName");
        propertyNameList.Add("Project.ProjectType");
        propertyNameList.Add("Project.Note");
    }

    /// <summary>
    /// Produces one ProjectInfo per call and appends it to projectInfoList, which the caller owns
    /// and accumulates across projects.
    /// </summary>
    private void CallDeterminePropertyAndValueList(CustomDefinitionInfos customDefinitionInfos,
        List<SystemView> projectListSystemViewColumnTemplates,
        Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProjectViewColumnTemplates,
        SysCodes sysCodes,
        Project project,
        List<string> propertyNameList,
        bool loadDefaultProperty,
        LocateProjectInstancePropertyReflectionType locateProjectInstancePropertyReflectionType,
        List<ProjectInfo> projectInfoList,
        Hashtable hashtableSuppliers,
        Hashtable hashtableCustomers,
        Hashtable hashtableUsers,
        Dictionary<Guid, ProjectCustomDefinitionValues> allCustomDefinitionValues,
        CultureInfo loginCultureInfo)
    {
        // Must run before the values are read, because DeterminePropertyAndValueList reads
        // project.ProjectCustomDefinitionValues and sub-properties such as Company1, Company2 and
        // Owner. Without this step those columns would come out empty.
        LoadCompaniesPersonsAndOwnersForProjectView(project, propertyNameList,
            customDefinitionInfos, hashtableSuppliers, hashtableCustomers,
            hashtableUsers,
            allCustomDefinitionValues);

        // New dictionaries per project keep one project's values from leaking into the next
        // project's row.
        var propertyAndValueList = new Dictionary<string, string>();
        var propertyFieldTypeList = new Dictionary<string, string>();
        DeterminePropertyAndValueList(customDefinitionInfos,
            projectListSystemViewColumnTemplates,
            dictionarySystemProjectViewColumnTemplates, sysCodes,
            propertyNameList, loadDefaultProperty, project,
            propertyAndValueList, propertyFieldTypeList,
            locateProjectInstancePropertyReflectionType,
            hashtableUsers, loginCultureInfo);
        // With a null project the value list is still computed, but no ProjectInfo is added, so
        // the result list only ever contains real projects.
        if (project == null) return;
        // The property-to-text dictionary travels with the ProjectInfo; the field-type dictionary
        // filled alongside it is not stored here.
        var projectInfo = new ProjectInfo(project)
        {
            InternalProjectID = project.InternalProjectID,
            ProjectPropertyAndValueList = propertyAndValueList
        };
        projectInfoList.Add(projectInfo);
    }


    /// <summary>
    /// Fills propertyAndValueList with display strings keyed by property name. Each template column
    /// is handled by one of three routes: custom definition values, regular property paths read
    /// through reflection, or an empty placeholder for columns without a usable template.
    /// </summary>
    private void DeterminePropertyAndValueList(
        CustomDefinitionInfos customDefinitionInfos,
        List<SystemView> projectListSystemViewColumnTemplates,
        Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProjectViewColumnTemplates,
        SysCodes sysCodes,
        List<string> propertyNameList,
        bool loadDefaultProperty,
        Project project,
        Dictionary<string, string> propertyAndValueList,
        Dictionary<string, string> propertyFieldTypeList,
        LocateProjectInstancePropertyReflectionType locateProjectInstancePropertyReflectionType,
        Hashtable hashtableUsers, CultureInfo loginCultureInfo)
    {
        // The column templates are used only when templates exist, properties were requested and
        // defaults were not asked for. In every other case the default property list is filled
        // instead.
        if (projectListSystemViewColumnTemplates != null &&
            projectListSystemViewColumnTemplates.Count > 0 && propertyNameList.Count > 0 &&
            !loadDefaultProperty)
        {
            foreach (var listColumnTemplate in projectListSystemViewColumnTemplates)
            {
                // Field names that already carry the "Project." prefix are used as dictionary keys
                // directly; all other names are first resolved through CheckPropertyName.
                var firstPropertyName = listColumnTemplate.FieldName.Contains("Project.") ? listColumnTemplate.FieldName : FormatAndCheckPropertyName.CheckPropertyName(listColumnTemplate.FieldName, dictionarySystemProjectViewColumnTemplates);
                // A null name or one missing from the dictionary yields no template, which sends
                // the column to the placeholder branch.
                SystemViewColumnTemplateItem systemViewColumnTemplate = firstPropertyName != null &&
                                                                          dictionarySystemProjectViewColumnTemplates
                                                                              .
                                                                              ContainsKey(firstPropertyName)
                    ? dictionarySystemProjectViewColumnTemplates[firstPropertyName]
                    : null;
                // A template without a ClassName is treated like a missing template.
                if (systemViewColumnTemplate != null &&
                    !string.IsNullOrEmpty(systemViewColumnTemplate.ClassName))
                {
                    var fieldTypeString =
                        systemViewColumnTemplate.FieldDataTypeAsString;
                    var valueAsString = string.Empty;

                    // SingleOrDefault throws InvalidOperationException if two custom definitions
                    // share the same property name, so names must be unique.
                    var baseCustomDefinitionInfo = customDefinitionInfos
                        .SingleOrDefault(item =>
                            item.CustomPropertyName ==
                            systemViewColumnTemplate.FormattedAndCheckedPropertyName);
                    if (baseCustomDefinitionInfo != null)
                    {
                        var propertyName = baseCustomDefinitionInfo.CustomPropertyName;

                        ProjectCustomDefinitionValueItem customDefinitionValue = null;
                        // The same uniqueness applies to the project's stored values: two values
                        // for one property name would make SingleOrDefault throw.
                        if (project?.ProjectCustomDefinitionValues != null)
                            customDefinitionValue =
                                project.ProjectCustomDefinitionValues
                                    .SingleOrDefault(item =>
                                        item.ProjectCustomDefinitionItem
                                            .CustomPropertyName ==
                                        propertyName);

                        if (customDefinitionValue != null)
                        {
                            // Date values are stored as strings and reformatted for the login
                            // culture.
                            if (baseCustomDefinitionInfo.CustomDataType ==
                                "DATETIME" ||
                                baseCustomDefinitionInfo.CustomDataType == "DATE")
                            {
                                if (!string.IsNullOrEmpty(
                                        customDefinitionValue.StringValue))
                                {
                                    var dateTimeValue =
                                        CommonUtils
                                            .ConvertCustomValueStringToDateTime(
                                                customDefinitionValue
                                                    .StringValue);
                                    // A value with any time of day after midnight uses "G" (date
                                    // and time); an exact midnight uses "d" (short date). A stored
                                    // value at midnight therefore shows the date only.
                                    var dateTimeFormat =
                                        dateTimeValue is
                                            { TimeOfDay.TotalSeconds: > 0 }
                                            ? "G"
                                            : "d";
                                    // If the conversion yields null, the result is null, which the
                                    // step after the branches turns into an empty string.
                                    valueAsString = dateTimeValue?.ToString(
                                        dateTimeFormat, loginCultureInfo);
                                }
                            }
                            else if (baseCustomDefinitionInfo.CustomPropertyName
                                .Equals("COMPANY3",
                                    StringComparison.OrdinalIgnoreCase) ||
                                     baseCustomDefinitionInfo.CustomPropertyName
                                     .Equals("COMPANY4",
                                         StringComparison
                                             .OrdinalIgnoreCase))
                            {
                                // COMPANY3 and COMPANY4 hold a company key as text, and the column
                                // shows that company's Name1. A non-empty value that is not a
                                // valid Guid makes the Guid constructor throw FormatException.
                                var companyId = Guid.Empty;
                                if (!string.IsNullOrEmpty(customDefinitionValue
                                        ?.StringValue))
                                    companyId = new Guid(customDefinitionValue
                                        .StringValue);
                                // If the repository finds no company, the null-conditional access
                                // gives null, which is then normalised to an empty string.
                                valueAsString = IdentityService
                                    .Repository<
                                        ICompaniesRepository>()
                                    .LoadByPrimaryKey(companyId)

                                    ?.Name1;
                            }
                            else
                            {
                                valueAsString = customDefinitionValue.StringValue;
                            }

                            // Normalising to an empty string ensures no dictionary value is ever
                            // null.
                            if (valueAsString == null) valueAsString = string.Empty;
                            // Boolean definitions are checked after the type branches, so their
                            // boolean string replaces whatever text those branches produced.
                            if (customDefinitionValue != null &&
                                baseCustomDefinitionInfo.CustomDataType.Equals(
                                    "BOOLEAN", StringComparison.OrdinalIgnoreCase))
                                valueAsString =
                                    customDefinitionValue.ValueAsBooleanString;
                            // The first value inserted for a property name wins, so a later column
                            // mapping to the same custom property does not overwrite it.
                            if (!propertyAndValueList.ContainsKey(propertyName))
                                InsertPropertiesToPropertyAndValueList(
                                    sysCodes, propertyAndValueList,
                                    propertyFieldTypeList,
                                    propertyName,
                                    fieldTypeString, valueAsString,
                                    baseCustomDefinitionInfo,
                                    listColumnTemplate.Digits, loginCultureInfo);
                        }
                        else
                        {
                            // With no stored value, the property is still inserted with an empty
                            // string so that the row has an entry for every custom column.
                            if (!propertyAndValueList.ContainsKey(propertyName))
                                InsertPropertiesToPropertyAndValueList(sysCodes,
                                    propertyAndValueList,
                                    propertyFieldTypeList,
                                    propertyName,
                                    fieldTypeString, valueAsString,
                                    baseCustomDefinitionInfo,
                                    listColumnTemplate.Digits, loginCultureInfo);
                        }
                    }
                    else
                    {
                        string propertyPath;

                        // SysCode columns default to the Long substitute mode; the mode is then
                        // read from the segments of the template's property path.
                        if (listColumnTemplate.IsSysCodeColumn)
                        {
                            Enum substituteMode = SysCodesSubstituteModeEnums.SubstituteMode.Long;
                            GetSysCodesSubstituteModeEnumClass
                                .GetSysCodesSubstituteModeEnumFromProperty(
                                    systemViewColumnTemplate.PropertyPath.Split('.'),
                                    ref substituteMode);
                            // Only in Long mode is the column's SysCode function name appended as
                            // an extra path segment. For example, a path "Project.X" with function
                            // "F" becomes "Project.X.F", and an empty function name leaves the
                            // path unchanged.
                            if ((SysCodesSubstituteModeEnums.SubstituteMode)substituteMode == SysCodesSubstituteModeEnums.SubstituteMode.Long)
                            {
                                var functionName= SystemViewHelper.ToFunctionName(listColumnTemplate.SysCodeFunction, Common.DataTransferObjects.Enums.SysCodeFunctionsType.Undefined);

                                propertyPath = systemViewColumnTemplate.PropertyPath +
                                               (string.IsNullOrEmpty(functionName)
                                                   ? ""
                                                   : "." + functionName);
                            }
                            else
                            {
                                propertyPath = systemViewColumnTemplate.PropertyPath;
                            }
                        }
                        else
                        {
                            propertyPath = systemViewColumnTemplate.PropertyPath;
                        }

                        // Reflection resolves the path on the project. The users table, the
                        // favorites loader and LoginUserID are passed along so that owner and
                        // favorite paths can be resolved for the current login.
                        object value = locateProjectInstancePropertyReflectionType
                            .GetValueFromProjectSubProperty(project, sysCodes,
                                propertyPath,
                                hashtableUsers, FavoritesService.GetFavorites,
                                LoginUserID);
                        // The boolean check receives the template's path without the function
                        // suffix, so flag columns are still recognised by name.
                        value = CheckPropertyIsBoolean(value,
                            systemViewColumnTemplate.PropertyPath);
                        // A null reflected value becomes an empty string, keeping dictionary
                        // values non-null.
                        valueAsString = value != null ? value.ToString() : string.Empty;

                        // This branch inserts under FormattedAndCheckedPropertyName and has no
                        // ContainsKey guard, unlike the custom definition branch.
                        InsertPropertiesToPropertyAndValueList(
                            sysCodes, propertyAndValueList,
                            propertyFieldTypeList,
                            systemViewColumnTemplate.FormattedAndCheckedPropertyName,
                            fieldTypeString,
                            valueAsString, null, listColumnTemplate.Digits, loginCultureInfo);
                    }
                }
                else
                {
                    // Columns without a usable template still get an entry, with an empty value
                    // typed as Float, so the row keeps one key per configured column.
                    const string fieldTypeString = "Float";
                    const string valueAsString = "";
                    var frontendPropertyName =
                        FormatAndCheckPropertyName.GetProperty(listColumnTemplate.FieldName, 1,
                            dictionarySystemProjectViewColumnTemplates);
                    InsertPropertiesToPropertyAndValueList(sysCodes,
                        propertyAndValueList,
                        propertyFieldTypeList,
                        frontendPropertyName,
                        fieldTypeString,
                        valueAsString,
                        null, listColumnTemplate.Digits, loginCultureInfo);
                }
            }
        }
        else
        {
            // The default route ignores the column templates and the requested property names.
            DefaultPropertyAndValueList(sysCodes,
                locateProjectInstancePropertyReflectionType,
                project, propertyFieldTypeList,
                propertyAndValueList,
                hashtableUsers, loginCultureInfo);
        }
    }

    /// <summary>
    /// Normalises the seven listed flag properties to "True" or "False"; any other property path,
    /// or a null or empty one, returns the value untouched.
    /// </summary>
    private object CheckPropertyIsBoolean(object value, string property)
    {
        if (string.IsNullOrEmpty(property) || !property.EqualsAny("Project.SFPriority",
                "Project.SFNoProposal",
                "Project.SFProjectWon", "Project.IsInvalide", "Project.IsCustomerDefault",
                "Project.SFNoReport", "Project.IsFavorite"))
            return value;
        // Comparison goes through ToString, so an integer 1 and the string "1" both become "True".
        if (value?.ToString() == "1")
            return "True";
        // A missing or empty flag value is shown as "False" rather than left blank.
        if (string.IsNullOrEmpty(value?.ToString()))
            return "False";
        // A "0" becomes "False"; any other value, such as a bool already true, is returned
        // unchanged and keeps its original type.
        return value.ToString() == "0" ? "False" : value;
    }

    #endregion
}
