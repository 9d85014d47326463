/*
 * Lists custom tables, columns and indexes, runs table queries, raw SQL and scripts, saves result
 * data and designs, and deletes tables.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
	public interface ICustomTablesRepository
	{
		Tables GetCustomTables(string filter);
		Columns GetCustomTableColumns(string tableName);
		Indexes GetCustomTableIndexes(string tableName);
		CoreErrorInfo ExecuteCustomTableQuery(TableQuery query, out DataTable dataTable);

		/// <summary>
		/// This overload reports info messages through a callback and returns a response object;
		/// the one below returns the rows as an out DataTable.
		/// </summary>
		CustomSqlQueryResponse ExecuteCustomSqlQuery (SqlQuery query, Action<CustomTablesSqlQueryInfoMessage> updateInfoMessage);
		CoreErrorInfo ExecuteCustomSqlQuery(SqlQuery query, out DataTable dataTable);

		CoreErrorInfo SaveResultData(ResultData data, bool purgeTableBeforeSave);

		CoreErrorInfo SaveDesign(Table table);

		CoreErrorInfo DeleteTables(IList<string> tableNames);


		string GetTableQuerySql(TableQuery query);
		CoreErrorInfo ExecuteSqlScript(string sqlScript);
	}
}
