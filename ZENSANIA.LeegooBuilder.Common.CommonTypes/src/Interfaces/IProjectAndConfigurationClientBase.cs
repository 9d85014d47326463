using System;
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Defines the contract for a client responsible for handling large-scale project and configuration management tasks,
/// such as loading and managing configurations, proposals, system settings, and custom queries.
/// </summary>
public interface IProjectAndConfigurationClientBase
{
    #region Vendor Instructions

    /// <summary>
    /// Loads global attributes for a specified configuration item.
    /// </summary>
    /// <param name="configurationItem">The configuration item for which to load global attributes.</param>
    void LoadGlobalAttributes(ConfigurationItem configurationItem);

    #endregion

    #region SysCodes

    /// <summary>
    /// Retrieves the system codes and their descriptions in the specified data group.
    /// </summary>
    /// <param name="dataGroup">The data group identifier.</param>
    /// <returns>A <see cref="SysCodesDataGroup"/> containing the system codes and their descriptions.</returns>
    SysCodesDataGroup GetSysCodesByDataGroup(string dataGroup);

    #endregion

    #region Settings

    /// <summary>
    /// Retrieves the value of a system parameter.
    /// </summary>
    /// <param name="parameter">The system parameter to retrieve the value for.</param>
    /// <returns>The value of the specified system parameter.</returns>
    string GetSysSettingsParameterValue(SysSettingsParameter parameter);

    #endregion

    #region Normal Dot

    /// <summary>
    /// Loads the text module for NormalDot.
    /// </summary>
    /// <returns>A <see cref="TextModule"/> representing the NormalDot text module.</returns>
    TextModule LoadNormalDot();

    #endregion

    #region IGuidService

    /// <summary>
    /// Generates a new system-wide unique <see cref="Guid"/>.
    /// </summary>
    /// <returns>A new GUID.</returns>
    Guid GetNewGuid();

    #endregion

    #region CustomQueries

    /// <summary>
    /// Retrieves a collection of <see cref="CustomQueries"/> based on the specified query type.
    /// </summary>
    /// <param name="queryType">The type of the custom query to filter the results.</param>
    /// <returns>
    /// A collection of <see cref="CustomQueries"/> matching the specified query type.
    /// </returns>
    CustomQueries GetCustomQueriesByType(CustomQueryType queryType);

    /// <summary>
    /// Executes a custom SQL query and retrieves the result as a <see cref="DataTable"/>.
    /// </summary>
    /// <param name="query">The SQL query details to be executed, including the query string, parameters, and type of execution.</param>
    /// <param name="clientCommunication">Set to true to execute the query on the server; Set to false to execute the query locally.</param>
    /// <returns>
    /// A <see cref="DataTable"/> containing the result of the executed SQL query. The data structure and contents are determined by the query itself.
    /// </returns>
    DataTable ExecuteCustomSqlQuery(SqlQuery query, bool clientCommunication);

    /// <summary>
    /// Saves a new specific custom query.
    /// </summary>
    /// <param name="customQuery">The custom query to save.</param>
    /// <returns>A <see cref="CoreErrorInfo"/> containing error information, if available.</returns>
    CoreErrorInfo SaveCustomQuery(CustomQuery customQuery);

    /// <summary>
    /// Deletes a specific custom query.
    /// </summary>
    /// <param name="customQueryID">The unique identifier of the custom query to delete.</param>
    /// <returns>A <see cref="CoreErrorInfo"/> containing error information, if available.</returns>
    CoreErrorInfo DeleteCustomQuery(Guid customQueryID);

    #endregion

    /// <summary>
    /// Exposes the identity service through a get-only property, so callers can read it but cannot
    /// replace it through this interface. Unlike the other members, it sits outside any region and
    /// takes no arguments, so each implementation decides where the instance comes from and whether
    /// it stays the same between reads.
    /// </summary>
    IIdentityService IdentityService { get; }
}
