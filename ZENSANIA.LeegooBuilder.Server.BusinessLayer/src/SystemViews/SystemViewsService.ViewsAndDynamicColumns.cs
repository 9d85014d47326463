/*
 * Manages stored system views: saving and creating view rows and column templates, loading the
 * column definitions a grid shows, and building a view's default columns. Column loading reads the
 * stored columns, or the default definitions when none carries a field name, and then enriches
 * each one. Enrichment resolves proposal substitution fields in the header, reflects string max
 * lengths along dotted property paths, parses font attributes and matches custom definitions for
 * data group and type. SaveSystemViews records the module and reference names it saved in
 * ChangedSystemViewHeaderModuleNames, and NotifySystemViewUpdated later publishes and clears them,
 * so saves must come before the notify call.
 */
#nullable enable
using System.Reflection;
using System.Text.RegularExpressions;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.PropertyExtensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Clients.DialogItems;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Clients.DialogItems.ViewItems;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SenderSystemMessage;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interface;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interface.CRM;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.Helpers;
// using ZENSANIA.LeegooBuilder.Common.Security.RealExecution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Document;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.DialogItems;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

using FieldDataType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews;

public partial class SystemViewsService : ServiceBase, ISystemViewsService
{
    //These fields are excluded from the standard Colorwrite control Rendering -> Ressource
    //e.g. CreationDate is hidden and shown read only in the header
    private static readonly HashSet<string> ReadOnlyFields = new()
    {
        "CreationDate",
        "Proposal.CreateDate",
        "ModifyDate",
        "CustomerMatchCode",
        "Creator",
        "Modifier",
        "Extended"
    };

    /// <summary>
    /// Only the first item's module and reference name are recorded for change notification, and
    /// names on the other items are not read. An empty collection records nothing but is still
    /// passed to the repository.
    /// </summary>
    public CoreErrorInfo SaveSystemViews(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews items)
    {
        var systemViewsRepository = IdentityService.Repository<ISystemViewsRepository>();

        var firstSystemView = items.FirstOrDefault();
        var moduleNameString = firstSystemView?.ModuleName;
        var refNameString = firstSystemView?.ReferenceName;
        // A module name that does not parse into ModuleName skips the recording, and the save
        // still runs.
        if (moduleNameString is not null && Enum.TryParse(moduleNameString, out ModuleName moduleName))
        {
            // Reference names per module are kept without duplicates; saving module "Proposal"
            // with the same reference name twice leaves one entry in its list.
            if (!ChangedSystemViewHeaderModuleNames.TryGetValue(moduleName, out var refNames))
            {
                ChangedSystemViewHeaderModuleNames.Add(moduleName, [refNameString!]);
            }
            else if (!refNames.Contains(refNameString!))
            {
                refNames.Add(refNameString!);
            }
        }

        // The save runs whether or not anything was recorded, and its error info is returned
        // unchanged.
        return systemViewsRepository.Save(items);
    }

    public SystemView NewSystemView(Guid headerID, ViewItem viewItem)
    {
        var systemViewRepository = IdentityService.Repository<ISystemViewsRepository>();
        return systemViewRepository.NewSystemView(headerID, viewItem);
    }
    
    public CoreErrorInfo SaveSystemViewColumnTemplates(IList<SystemViewColumnTemplateItem> items)
    {
        var systemViewColumnTemplateItemRepository = IdentityService.Repository<ISystemViewColumnTemplateItemsRepository>();
        return systemViewColumnTemplateItemRepository.Save(items);
    }

    public SystemViewColumnTemplateItem NewSystemViewColumnTemplate(string moduleName)
    {
        var systemViewColumnTemplateItemRepository = IdentityService.Repository<ISystemViewColumnTemplateItemsRepository>();
        return systemViewColumnTemplateItemRepository.NewColumnTemplate(moduleName);
    }

    public IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(string moduleName)
    {
        var systemViewColumnTemplateItemRepository = IdentityService.Repository<ISystemViewColumnTemplateItemsRepository>();
        return systemViewColumnTemplateItemRepository.ResetAvailableAttribute(moduleName);
    }

    #region Views
    /// <summary>
    /// Returns the View's Columns from the database.
    /// <br></br>
    /// <br></br>
    /// Note: For every View where ara no Columns are found a standard-view is returned!
    /// <br></br>
    /// The List of View-Names can be retrieved for every Type e.g.: Proposal takes Proposal-View name and so on of this Method.
    /// </summary>
    /// <param name="moduleName"> <see cref="ModuleName"/> this should be mostly the Enum name e.g.: Proposal, Configuration.</param>
    /// <param name="systemView">
    /// <see cref="SystemViewName"/>
    /// <br></br>e.g. "Saledocument", "SystemView", "SubTaskDialog", "TaskDialog", "BalanceDialog"
    /// </param>
    /// <returns></returns>
    public IList<ViewColumnDefinition> GetDynamicColumns(ModuleName moduleName, SystemViewName systemView)
    {
        var systemViewsRepository = IdentityService.Repository<ISystemViewsRepository>();
        var tableType = CommonUtils.EnumToString(moduleName);
        // Without a logged-in user, Guid.Empty is used as the user ID for both repository lookups.
        var userId = IdentityService.LoginUserID ?? Guid.Empty;
        var loginLanguage = IdentityService.LoginLanguage;
        
        // The view name list is only used when systemView is Undefined.
        var viewNames = systemViewsRepository.GetViewNames(userId, tableType, false);
        // With SystemViewName.Undefined the first view name stored for this user and module is taken.
        // If there is none, viewName is null.
        var viewName = systemView != SystemViewName.Undefined ? CommonUtils.EnumToString(systemView) : viewNames.FirstOrDefault();
        var viewColumns = systemViewsRepository.GetViewColumnDefinitions(tableType, viewName, loginLanguage, userId, false);
        
        // All returns true for an empty list, so both no stored columns and columns that all lack
        // a field name fall back to the defaults.
        if (viewColumns.All(item => string.IsNullOrEmpty(item.FieldName)))
        {
            viewColumns = GetDefaultViewColumnDefinition(moduleName, systemView);
        }

        // Enrichment changes each definition in place and applies to stored and default columns
        // alike.
        foreach (var column in viewColumns)
        {
            SetAdditionalPropertiesForColumnDefinition(column);
        }

        return viewColumns;
    }

    private void SetAdditionalPropertiesForColumnDefinition(IViewColumnDefinition viewColumnDefinition)
    {
        // Substitution fields in the header are replaced with values of the current proposal in
        // RevertIDs mode, and '|' becomes a line break.
        viewColumnDefinition.HeaderText = SubstituteHeaderText(viewColumnDefinition.HeaderText!, SysCodesSubstituteModeEnums.SubstituteMode.RevertIDs);

        // Max length is only looked up for string columns; it stays 0 when the field path does not
        // resolve to a property or no length is found for it.
        if (viewColumnDefinition.DataType == TypeOfHelper.TypeOfString)
        {
            var propertyInfo = ParsePropertyInfo(viewColumnDefinition.FieldName!);
            viewColumnDefinition.MaxLength = propertyInfo is null ? 0 : CoreHelper.GetFieldMaxLength([propertyInfo])?.FirstOrDefault().Value ?? 0;
        }

        viewColumnDefinition.ParseFontAttributes();

        // Only columns whose field path contains ".CustomDefinition." get a data group and a
        // fallback data type.
        if (viewColumnDefinition.FieldName?.Contains(".CustomDefinition.") ?? false)
        {
            var fieldName = viewColumnDefinition.FieldName;

            // The prefix "ConfigurationItem." is 18 characters long, so
            // "ConfigurationItem.Element.CustomDefinition.Foo" becomes
            // "Element.CustomDefinition.Foo" before matching.
            if (fieldName.StartsWith("ConfigurationItem.Element."))
            {
                fieldName = fieldName.Substring(18);
            }

            // A definition matches by its description or by the path
            // "{TypeInfo}.CustomDefinition.{CustomPropertyName}", both case-insensitive. The first
            // match in CustomDefinitionInfos wins, so project definitions take precedence over
            // proposal, element, configuration item and company ones.
            var customDefinition = CustomDefinitionInfos.FirstOrDefault(x =>
                (x.CustomFieldDescription?.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase) ?? false) ||
                fieldName.Equals($"{x.TypeInfo}.CustomDefinition.{x.CustomPropertyName}", StringComparison.InvariantCultureIgnoreCase));

            // With no matching definition, DataGrp is set to null, overwriting any value it had.
            viewColumnDefinition.DataGrp = customDefinition?.DataGroup;

            // A type is only derived when neither FieldDataType nor DataType is set. Unknown type
            // names, and the case of no matching definition, fall back to String.
            if (viewColumnDefinition is { FieldDataType: null, DataType: null })
            {
                viewColumnDefinition.FieldDataType = customDefinition?.CustomDataType switch
                {
                    "INT" => FieldDataType.Int32,
                    "FLOAT" => FieldDataType.Double,
                    "NVARCHAR" => FieldDataType.String,
                    "DATETIME" => FieldDataType.DateTime,
                    "BOOLEAN" => FieldDataType.Boolean,
                    "DATE" => FieldDataType.Date,
                    _ => FieldDataType.String,
                };
            }
        }
    }

    public Result<ApplyQueryResult<List<IViewColumnDefinition>>> GetDynamicColumns(LoadViewColumnsParameter loadViewColumnsParameter)
    {
        // A failed load is passed on as an Error carrying the original result, and no defaults are
        // used in that case.
        var columnsResult = LoadViewColumns(loadViewColumnsParameter);
        if (!columnsResult.Successful)
        {
            return new Error<ApplyQueryResult<List<IViewColumnDefinition>>>(columnsResult);
        }

        var columns = columnsResult.Value!.Value!.ToList();
        if (columns.All(item => string.IsNullOrEmpty(item.FieldName)))
        {
            // The view name string is converted to SystemViewName so the same default definitions
            // as in the enum overload are used, cast to the interface type.
            columns = GetDefaultViewColumnDefinition(loadViewColumnsParameter.Module, CommonUtils.StringToEnum<SystemViewName>(loadViewColumnsParameter.SystemViewName)).Cast<IViewColumnDefinition>().ToList();
        }

        foreach (var column in columns)
        {
            SetAdditionalPropertiesForColumnDefinition(column);
        }

        // The enriched columns are returned as an Ok result wrapping an ApplyQueryResult.
        return new Ok<ApplyQueryResult<List<IViewColumnDefinition>>>(new ApplyQueryResult<List<IViewColumnDefinition>>
        {
            Value = columns
        });
    }
    #endregion

    /// <summary>
    /// Built on first access and cached for this service instance, so definitions added to the
    /// container afterwards are not seen. The order of the AddRange calls sets the precedence used
    /// by the lookup above.
    /// </summary>
    private List<BaseCustomDefinitionInfo> CustomDefinitionInfos
    {
        get
        {
            if (_customDefinitionInfos is null)
            {
                _customDefinitionInfos = [];
                _customDefinitionInfos.AddRange(_checkSubstitutionFieldSyntax.CustomDefinitionsContainer.ProjectCustomDefinitions.Values);
                _customDefinitionInfos.AddRange(_checkSubstitutionFieldSyntax.CustomDefinitionsContainer.ProposalCustomDefinitions.Values);
                _customDefinitionInfos.AddRange(_checkSubstitutionFieldSyntax.CustomDefinitionsContainer.ElementCustomDefinitions.Values);
                _customDefinitionInfos.AddRange(_checkSubstitutionFieldSyntax.CustomDefinitionsContainer.ConfigurationItemCustomDefinitions.Values);
                _customDefinitionInfos.AddRange(_checkSubstitutionFieldSyntax.CustomDefinitionsContainer.CompanyCustomDefinitions.Values);
            }

            return _customDefinitionInfos;
        }
    }

    /// <summary>
    /// Walks a dotted field path by reflection. For "Proposal.Customer.Name" the first part selects
    /// the type named Proposal from GlobalTypes, "Customer" moves to that property's type, and
    /// "Name" is looked up there. Null comes back for an empty path, an unknown type, a missing
    /// intermediate property or a generic final type.
    /// </summary>
    public PropertyInfo? ParsePropertyInfo(string fieldName)
    {
        if (!string.IsNullOrEmpty(fieldName))
        {
            var parts = fieldName.Split(".");
            // The first part names the starting type and is skipped when walking, so only the
            // middle parts change the scanned type.
            var toScan = new List<string>(parts.Take(parts.Length - 1));
            var leaf = parts.Last();

            Type? scanType = null;
            if (parts.Any())
            {
                scanType = GlobalTypes.FirstOrDefault(t => t.Name == parts.FirstOrDefault());
            }

            var scanTypeInfo = scanType?.GetTypeInfo();
            toScan.Skip(1).ForEach(o =>
            {
                // Once a property is missing, scanTypeInfo stays null for the rest of the walk.
                scanTypeInfo = scanTypeInfo?.GetProperty(o)?.PropertyType.GetTypeInfo();
            });

            // A null scanTypeInfo also fails this check, so an unresolved path returns null
            // instead of throwing.
            if (scanTypeInfo?.IsGenericType == false)
            {
                return scanTypeInfo.GetProperty(leaf);
            }
        }

        return null;
    }
    
    /// <summary>
    /// Substituting the given text with the actual value of the current proposal.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="sysCodesSubstituteMode"></param>
    /// <returns>Substituted text e.g. from:<br></br>  <c>&lt;|Proposal.ProId|&gt;</c>  
    /// to : <br></br> <c>Test-0001</c></returns>
    private string SubstituteHeaderText(string text, Enum sysCodesSubstituteMode)
    {
        // Without a current proposal, substitution fields are removed from the header text and
        // the rest of the text is kept.
        if (_proposalService.CurrentProposal is null)
        {
            // For example "Offer <|Proposal.ProId|>|Draft" becomes "Offer " followed by a line
            // break and "Draft".
            return Regex.Replace(text ?? string.Empty, @"<\|(.*?)\|>", string.Empty).Replace('|', '\n');
        }

        var result = text;
        var collection = Regex.Matches(result, @"<\|(.*?)\|>");
        // Matches are replaced from last to first so the indexes of earlier matches stay valid
        // after later ones are replaced with text of a different length.
        for (var i = collection.Count - 1; i >= 0; i--)
        {
            var match = collection[i];
            var replaceText = match.ToString().Remove(0, 2);
            // Removing "<|" and "|>" leaves for example "Proposal.ProId", which splits into class
            // and property.
            var splittedString = replaceText.Remove(replaceText.Length - 2, 2).Split('.');

            // On invalid syntax the text is returned as far as it has been processed: later
            // matches are already replaced, while earlier ones and the '|' line breaks are left as
            // they were.
            if (splittedString.Length < 2)
            {
                Console.WriteLine("SubstituteHeaderText: Substitution fields need syntax 'class.property'");
                return result;
            }

            // The class part must be "Proposal" in any letter case; any other class stops
            // substitution the same way.
            if (!splittedString[0].Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
            {
                Console.WriteLine("SubstituteHeaderText: Only proposal properties are accepted");
                return result;
            }

            // Only the last segment is used as the property name, so "Proposal.A.B" looks up "B".
            var toInsert = SubstituteProposal.GetProposalField(splittedString.Last(), _proposalService.CurrentProposal, SysCodesCache, sysCodesSubstituteMode).ToString()!;
            result = result.Remove(match.Index, match.Length).Insert(match.Index, toInsert);
        }

        // Line breaks are applied after substitution, when the field delimiters are already gone.
        result = result.Replace('|', '\n');
        return result;
    }

    #region Load\Save\Delete View Content

    /// <summary>
    /// Create new System-Views in the Database with the View defaultColumns
    /// </summary>
    /// <param name="moduleName"><see cref="ModuleName"/> this should be mostly the Enum name e.g.: Proposal, Configuration.</param>
    /// <param name="systemViewName">
    /// <see cref="SystemViewName"/>
    /// <br></br>e.g. "Saledocument", "SystemView", "SubTaskDialog", "TaskDialog", "BalanceDialog"
    /// </param>
    /// <param name="headerId">HeaderView ID from Client: <see cref="SystemViewItems.HeaderID"/></param>
    /// <param name="viewItem">ViewItem information</param>
    /// <returns></returns>
    public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews GetSystemViewDefaultColumns(ModuleName moduleName, SystemViewName systemViewName, Guid headerId, ViewItem viewItem)
    {
        var newSystemViewEntries = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemViews();
        // Each default column becomes one new stored row under the given header, and the column
        // templates of the module fill in what the default leaves open.
        var viewDefaultColumns = GetDefaultViewColumnDefinition(moduleName, systemViewName);
        var systemViewColumnTemplateItems = GetSystemViewColumnTemplates(moduleName.ToString());
        // Sequential numbers start at 0 and follow the order of the default definitions.
        var sequentialNumber = 0;
        foreach (var viewColumnDefinition in viewDefaultColumns)
        {
            var newSystemItem = NewSystemView(headerId, viewItem);

            // Each row gets a fresh ID from the repository instead of keeping the one from
            // NewSystemView.
            newSystemItem.SystemViewItemID = IdentityService.Repository<ICoreUtilsRepository>().GetNewGuid();
            newSystemItem.FieldName = viewColumnDefinition.FieldName;
            newSystemItem.Comment = viewColumnDefinition.Comment;
            newSystemItem.Fixed = viewColumnDefinition.Fixed;
            newSystemItem.Digits = viewColumnDefinition.Digits;
            newSystemItem.FieldCategory = (int?)viewColumnDefinition.FieldCategory;
            // SysCodeFunctionsType.None is stored as null; any other value is stored as its
            // integer.
            newSystemItem.SysCodeFunctionType = viewColumnDefinition.SysCodeFunction != SysCodeFunctionsType.None
                ? (int?)viewColumnDefinition.SysCodeFunction
                : null;
            newSystemItem.DataType = viewColumnDefinition.FieldDataType;
            newSystemItem.IsViewOnly = viewColumnDefinition.IsViewOnly ? 1 : 0;
            newSystemItem.Status = viewColumnDefinition.Status;
            newSystemItem.SequentialNumber = sequentialNumber;
            sequentialNumber++;

            // The template is matched by exact, case-sensitive comparison of its property path
            // with the field name.
            var source = systemViewColumnTemplateItems.FirstOrDefault(item => item.PropertyPath.Equals(viewColumnDefinition.FieldName));
            if (source is not null)
            {
                // Template values only fill blanks, except the data type, which the template
                // overrides whenever it is not Unknown.
                if (string.IsNullOrEmpty(newSystemItem.Comment))
                {
                    newSystemItem.Comment = source.Comment;
                }
                if (source.FieldDataType != FieldDataType.Unknown)
                {
                    newSystemItem.DataType = source.FieldDataType;
                }
                if (newSystemItem.Digits == null)
                {
                    newSystemItem.Digits = source.Digits;
                }
                if (string.IsNullOrEmpty(newSystemItem.Status))
                {
                    newSystemItem.Status = source.Status;
                }
            }

            // The resolver is the last source for a data type, used only when neither the default
            // nor a template supplied one.
            if (newSystemItem.DataType == null && SystemViewFieldDataTypeResolver.TryResolve(newSystemItem.FieldName, out var dataType))
            {
                newSystemItem.DataType = dataType;
            }

            newSystemViewEntries.Add(newSystemItem);
        }

        // All rows are saved in one call directly through the repository, so they are not recorded
        // in ChangedSystemViewHeaderModuleNames and NotifySystemViewUpdated does not report them.
        IdentityService.Repository<ISystemViewsRepository>().Save(newSystemViewEntries);
        return newSystemViewEntries;
    }
    #endregion

    #region Copy View
    public CopySystemViewResponse CopySystemView(Guid oldHeaderID, Guid newHeaderID, string moduleName, string oldViewName, string newViewName)
    {
        return IdentityService.Repository<ISystemViewsRepository>().CopySystemView(oldHeaderID, newHeaderID, moduleName, oldViewName, newViewName);
    }
    #endregion

    #region Copy System-Schema
    /// <summary>
    /// Copy all SystemViews and their SystemViewItems based on the given headerId into the Database as new entries
    /// </summary>
    /// <param name="headerID"><see cref="SystemViewHeaders.SysViewId"/></param>
    /// <param name="newName"></param>
    /// <param name="newType"></param>
    /// <returns></returns>
    public SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType)
    {
        return IdentityService.Repository<ISystemViewSchemasRepository>().CopySystemSchema(headerID, newName, newType);
    }
    #endregion

    public int GetLastNumberOfTitleLine()
    {
        return IdentityService.Repository<ISystemViewsRepository>().GetLastNumberOfTitleLine();
    }

    public void NotifySystemViewUpdated()
    {
        // Nothing is published when no save was recorded since the last notification.
        if (ChangedSystemViewHeaderModuleNames.Any())
        {
            Client?.PublishServerEvent("SystemViewChanged", ChangedSystemViewHeaderModuleNames);
            // The recorded names are cleared even when Client is null, so those changes are not
            // published later.
            ChangedSystemViewHeaderModuleNames.Clear();
        }
    }

    public bool ViewPositionExists(IList<string> fieldNames)
    {
        return IdentityService.Repository<ISystemViewsRepository>().ViewPositionExists(fieldNames);
    }
}
