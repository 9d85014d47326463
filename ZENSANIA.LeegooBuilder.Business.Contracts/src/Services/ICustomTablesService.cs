/*
 * Declares the custom tables contract for listing tables with their columns and indexes, running
 * table queries and raw SQL queries into a DataTable, and saving designs and result data. It also
 * covers deleting tables and managing per-table and per-user rights and table infos. Query and
 * save methods report through CoreErrorInfo and hand back the DataTable as an out parameter.
 * Rights and table-info methods return Result or Result<T>.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
using System.Collections.Generic;
using System.Data;
using System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICustomTablesService
    {
        Tables GetCustomTables(string filter);
        Columns GetCustomTableColumns(string tableName);
        Indexes GetCustomTableIndexes(string tableName);
        CoreErrorInfo ExecuteCustomTableQuery(TableQuery query, out DataTable dataTable);
        /// <summary>
        /// purgeTableBeforeSave chooses whether the table is purged before the data is saved.
        /// </summary>
        CoreErrorInfo SaveCustomTableResultData(ResultData data, bool purgeTableBeforeSave);
        CoreErrorInfo SaveCustomTableDesign(Table table);
        CoreErrorInfo DeleteCustomTables(IList<string> tableNames);
        /// <summary>
        /// Besides the query, this takes a clientCommunication flag and an IIdentityService.
        /// </summary>
        CoreErrorInfo ExecuteCustomSqlQuery(SqlQuery query, out DataTable dataTable, bool clientCommunication, IIdentityService identityService);
        /// <summary>
        /// Returns the SQL text for a TableQuery as a string.
        /// </summary>
        string GetTableQuerySql(TableQuery query);
        Result<CustomTableRightInfos> GetCustomTableRights(Guid customTableID);
        Result<CustomTableRightInfos> GetCustomTableRightsForUser(Guid userId);
        /// <summary>
        /// customTableIdForEntriesToRemove is optional and defaults to null.
        /// </summary>
        Result SaveCustomTableRights(CustomTableRightInfos customTableRightInfos, Guid? customTableIdForEntriesToRemove = null);
        Result<CustomTableInfos> LoadCustomTableList();
        /// <summary>
        /// setIsDynamicEntityRelevant is passed at creation together with the table name.
        /// </summary>
        Result<CustomTableInfo> CreateCustomTableInList(string tableName, bool setIsDynamicEntityRelevant);
        Result SaveCustomTableInfo(CustomTableInfo customTableInfo);
        Result<TablesWithCustomInfos> GetTablesWithCustomInfos(string filter);
    }
}
