using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for grid view definitions. A SystemViewSchema is a header, and its SystemView rows
    /// are linked to it by header id, as LoadSystemViewsByHeaderID, NewSystemView and
    /// CopySystemView show. Most queries come in matching synchronous and Task-returning pairs that
    /// take the same parameter class. Save and delete methods report failure through CoreErrorInfo
    /// rather than a boolean, even where their docs mention true or false. NotifySystemViewUpdated
    /// is the separate step that tells other clients about changes.
    /// </summary>
    public interface ISystemViewsService
    {

        /// <summary>
        /// Load view columns
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        /// <returns>The result object, containg a dynamic query</returns>
        Result<ApplyQueryResult<List<IViewColumnDefinition>>> LoadViewColumns(LoadViewColumnsParameter parameter);
        /// <summary>
        /// Load view columns with resolved substitution
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        /// <returns>The result object, containg a dynamic query</returns>
        Result<ApplyQueryResult<List<IViewColumnDefinition>>> LoadViewColumnsAndSolveSubstitutions(LoadViewColumnsAndSolveSubstitutionsParameter parameter);

        /// <summary>
        /// Load view columns asynchronous way
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadViewColumnsAndSolveSubstitutionsAsync(LoadViewColumnsAndSolveSubstitutionsParameter parameter);

        /// <summary>
        /// Load view columns asynchronous way
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        Task<Result<ApplyQueryResult<List<IViewColumnDefinition>>>> LoadViewColumnsAsync(LoadViewColumnsParameter parameter);

        /// <summary>
        /// Load view name list. 
        /// The view name is defined as view + unique value in one table + module.
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        /// <returns>Result of service operation, with List of view names</returns>
        Result<List<string>> LoadViewNames(LoadViewNamesParameter parameter);

        /// <summary>
        /// Load view name list asynchronous way
        /// </summary>
        /// <param name="parameter">
        /// The input parameters class
        /// </param>
        /// <returns>Result of service operation, with List of view names</returns>
        Task<Result<List<string>>> LoadViewNamesAsync(LoadViewNamesParameter parameter);
        
        /// <summary>
        /// Loads the SystemViewSchema record
        /// </summary>
        /// <returns>SystemViewSchemas object instance</returns>
        SystemViewSchemas LoadSystemViewSchemaHeaders();

        /// <summary>
        /// Loads the SystemViewSchema record
        /// </summary>
        /// <returns>SystemViewSchemas object instance</returns>
        SystemViewSchemas LoadSystemViewSchemaHeaders(ViewSchemaTypes type);

        /// <summary>
        /// Factory method to create new SystemViewSchema objects
        /// </summary>
        /// <returns>The object created</returns>
        SystemViewSchema NewSystemViewSchema();

        /// <summary>
        /// Method to save the unique item received as parameter
        /// </summary>
        /// <param name="item">The item received as parameter</param>
        /// <returns>True, if the save succeeded; otherwise false</returns>
        CoreErrorInfo SaveSystemViewSchema(SystemViewSchema item);

        /// <summary>
        /// Method to delete the unique item with the given ID
        /// </summary>
        /// <param name="ID">The ID of the object to be deleted</param>
        /// <returns>True, if the delete succeeded; otherwise false</returns>
        CoreErrorInfo DeleteSystemViewSchema(Guid ID);

        /// <summary>
        /// Loads a list of SystemView objects, filtering by the SystemView-Header objects id (FK to header)
        /// </summary>
        SystemViews LoadSystemViewsByHeaderID(Guid headerID);

        /// <summary>
        /// Loads the column templates of the given module
        /// </summary>
        IList<SystemViewColumnTemplateItem> GetSystemViewColumnTemplates(string moduleName);

        /// <summary>
        /// Loads the fields that can be used to create relations between views
        /// </summary>
        IEnumerable<SystemViewColumnTemplateItem> GetAvailableFilterRelationItems();

        /// <summary>
        /// Saves the specified items.
        /// </summary>
        /// <param name="items">The items.</param>
        CoreErrorInfo SaveSystemViews(SystemViews items);
        /// <summary>
        /// Factory method to create a new sysview.
        /// </summary>
        /// <param name="headerID">The header ID.</param>
        SystemView NewSystemView(Guid headerID, ViewItem viewItem);

        /// <summary>
        /// Save the definitions for grid columns
        /// </summary>
        CoreErrorInfo SaveSystemViewColumnTemplates(IList<SystemViewColumnTemplateItem> items);

        /// <summary>
        /// Creates a new template item.
        /// </summary>
        SystemViewColumnTemplateItem NewSystemViewColumnTemplate(string moduleName);

        /// <summary>
        /// Resets the available attribute.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        IList<SystemViewColumnTemplateItem> ResetAvailableAttribute(string moduleName);

        /// <summary>
        /// Gets the dynamic columns.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="systemView">The system view.</param>
        IList<ViewColumnDefinition> GetDynamicColumns(ModuleName moduleName, SystemViewName systemView);

        /// <summary>
        /// Gets the dynamic columns.
        /// </summary>
        /// <param name="loadViewColumnsParameter">The load view columns parameter.</param>
        Result<ApplyQueryResult<List<IViewColumnDefinition>>> GetDynamicColumns(LoadViewColumnsParameter loadViewColumnsParameter);

        /// <summary>
        /// Gets the property for the given property name and checks if the property exists etc.
        /// </summary>
        /// <param name="fieldName">The property name</param>
        /// <returns>PropertyInfo.</returns>
        PropertyInfo ParsePropertyInfo(string fieldName);

        /// <summary>
        /// Gets the system view default columns the view will have depending on the data dictionary.
        /// </summary>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="systemViewName">Name of the system view.</param>
        /// <param name="headerId">The header id.</param>
        SystemViews GetSystemViewDefaultColumns(ModuleName moduleName, SystemViewName systemViewName, Guid headerId, ViewItem viewItem);

        /// <summary>
        /// Copys the system view.
        /// </summary>
        /// <param name="oldHeaderID">The old header ID.</param>
        /// <param name="newHeaderID">The new header ID.</param>
        /// <param name="moduleName">Name of the module.</param>
        /// <param name="oldViewName">Old name of the view.</param>
        /// <param name="newViewName">New name of the view.</param>
        CopySystemViewResponse CopySystemView(Guid oldHeaderID, Guid newHeaderID, string moduleName, string oldViewName, string newViewName);

        /// <summary>
        /// Copys the system header and views.
        /// </summary>
        /// <param name="headerID">The header ID.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="newType">The new type.</param>
        SystemViewSchemaResponse CopySystemSchema(Guid headerID, string newName, string newType);

        /// <summary>
        /// Gets last number of title row
        /// </summary>
        int GetLastNumberOfTitleLine();

        /// <summary>
        /// Notifies the other clients that a user made changes to the system views
        /// </summary>
        void NotifySystemViewUpdated();

        /// <summary>
        /// Check if the passed in fields exists in the sys_viewschemas ViewPosition column
        /// </summary>
        bool ViewPositionExists(IList<string> fieldNames);
    }
}
