/*
 * Implements the custom-table repository against SQL Server. Schema lookups go to
 * CustomTablesHelper with the schema "dbo". Data reads, grid saves and design changes run through
 * DataRepository.Provider transactions or through a fresh SqlConnection. SaveResultData turns each
 * added, deleted or modified row into a parameterized insert, delete or update and runs them all
 * in one transaction. SaveDesign builds create or alter SQL plus index SQL and passes the script
 * to ExecuteSqlScript, which splits it and runs the pieces in one transaction. Failures in the
 * main execution step are returned as CoreErrorInfo, and null means success.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomTables
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.Common;
    using Microsoft.Data.SqlClient;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Text.RegularExpressions;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

    public class SqlCustomTablesRepository : ICustomTablesRepository
    {
        #region Initialize
        /// <summary>
        /// Timeout in seconds, read once from the provider default at construction. Only the two
        /// query methods use it; SaveResultData and ExecuteSqlScript read the provider default
        /// again for each command.
        /// </summary>
        private int CommandTimeout;
        /// <summary>
        /// Read only by ExecuteSqlScript, which checks the login language to decide whether to
        /// switch the session language before running a script.
        /// </summary>
        private readonly ICoreStartupInfo _coreStartupInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlCustomTablesRepository"/> class.
        /// Constructs the object and sets the command timeout.
        /// </summary>
        public SqlCustomTablesRepository(ICoreStartupInfo coreStartupInfo) 
        {
            _coreStartupInfo = coreStartupInfo;
            this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }
        #endregion Initialize

        #region GetCustomTables

        /// <summary>
        /// Passes the filter unchanged to CustomTablesHelper and limits the lookup to the "dbo"
        /// schema, as the column and index lookups below also do.
        /// </summary>
        public Tables GetCustomTables(string filter)
        {
            // https://stackoverflow.com/questions/12452328/how-to-get-every-table-names-and-their-primary-key-that-use-this-primary-key-as
            // https://stackoverflow.com/questions/518623/get-primary-keys-for-all-tables-in-database
            // https://stackoverflow.com/questions/87747/in-sql-server-how-do-you-find-all-tables-that-have-an-identity-column
            return CustomTablesHelper.GetTables(filter, "dbo");
        }
        #endregion

        #region GetCustomTableColumns

        public Columns GetCustomTableColumns(string tableName)
        {
            return CustomTablesHelper.GetColumns(tableName, "dbo");
        }
        #endregion

        #region GetCustomTableIndexes

        public Indexes GetCustomTableIndexes(string tableName)
        {
            return CustomTablesHelper.GetIndexes(tableName, "dbo");
        }
        #endregion

        #region ExecuteCustomTableQuery

        /// <summary>
        /// Runs the select that TableQueryHelper builds and returns its first result set through
        /// dataTable. If execution fails, dataTable stays null and the error is returned instead.
        /// </summary>
        public CoreErrorInfo ExecuteCustomTableQuery(TableQuery query, out DataTable dataTable)
        {
            var sql = TableQueryHelper.BuildSql(query);

            dataTable = null;
            CoreErrorInfo errorInfo = null;

            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                // The as cast yields null when the current database is not a SqlDatabase.
                var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;

                tm.BeginTransaction();

                using (DbCommand cmd = tm.Connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.CommandTimeout = this.CommandTimeout;

                    try
                    {
                        DataSet ds = db.ExecuteDataSet(cmd);
                        // Only the first result set is kept. When query.Table is null the SQL is
                        // the constant select, so this is a one-row table with one unnamed column.
                        dataTable = ds.Tables[0];

                        // Renames the result after the source table. Without a table, the result
                        // keeps the name the DataSet gave it.
                        if (query.Table != null)
                        {
                            dataTable.TableName = query.Table.TableName;
                        }
                    }
                    catch (Exception ex)
                    {
                        errorInfo = new CoreErrorInfo(ex);
                    }
                }
            }

            return errorInfo;
        }
        #endregion

        #region
        /// <summary>
        /// Builds every command from the row states in data.Changes before the transaction begins,
        /// so no SQL runs until all commands exist. Exceptions raised while building them happen
        /// outside the try and reach the caller unchanged. Execution is all or nothing: the
        /// optional purge and every command share one transaction.
        /// </summary>
        public CoreErrorInfo SaveResultData(ResultData data, bool purgeTableBeforeSave)
        {
            CoreErrorInfo errorInfo = null;

            // Commands are executed in the row order of data.Changes and disposed in the finally
            // block.
            var commands = new List<DbCommand>();

            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                // Unchanged and Detached rows match no case, so they add no command.
                foreach (DataRow row in data.Changes.Rows)
                {
                    switch (row.RowState)
                    {
                        case DataRowState.Added:
                        {
                                var scriptHelper = new StringBuilder();

                                // Every column of data.Table is listed, not only those with
                                // values. For example, columns Id and Name give insert into T
                                // (f(Id), f(Name)) values (pId, pName), where f is
                                // SqlFieldNameFormatString and p is SqlParameterSymbol.
                                scriptHelper.AppendFormat("insert into {0} (", data.Table.TableName);

                                var columns = data.Table.Columns.ToArray();

                                for (int i = 0; i < columns.Length; i++)
                                {
                                    var column = columns[i];

                                    scriptHelper.Append(string.Format(DataRepository.Provider.SqlFieldNameFormatString, column.ColumnName));

                                    // The comma follows every column except the last. A single
                                    // column produces no comma.
                                    if (i < columns.Count() - 1)
                                    {
                                        scriptHelper.Append(", ");
                                    }
                                }

                                scriptHelper.Append(") values (");

                                for (int i = 0; i < columns.Length; i++)
                                {
                                    var column = columns[i];

                                    scriptHelper.AppendFormat("{0}{1}", DataRepository.Provider.SqlParameterSymbol, column.ColumnName);

                                    if (i < columns.Count() - 1)
                                    {
                                        scriptHelper.Append(", ");
                                    }
                                }

                                scriptHelper.Append(") ");

                                DbCommand sqlCmd = tm.Database.GetSqlStringCommand(scriptHelper.ToString());

                                foreach (var column in columns)
                                {
                                    var sqlType = CustomTablesHelper.GetSqlDbType(column.ColumnDataType);
                                    // An added row has only a Current version, so values are read
                                    // from it.
                                    object columnValue = row[column.ColumnName, DataRowVersion.Current];

                                    // A DBNull Guid in a key or non-nullable column gets a new
                                    // value from ICoreUtilsRepository.GetNewGuid before binding.
                                    // Nullable non-key Guid columns keep DBNull.
                                    if (sqlType == SqlDbType.UniqueIdentifier)
                                    {
                                        if (column.IsPrimaryKey || !column.AllowNulls)
                                        {
                                            if (Convert.IsDBNull(columnValue))
                                            {
                                                columnValue = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                                            }
                                        }
                                    }

                                    // The parameter name is the symbol plus the column name, which
                                    // matches the placeholder written into the values list.
                                    tm.Database.AddInParameter(sqlCmd, DataRepository.Provider.SqlParameterSymbol + column.ColumnName, sqlType, columnValue);
                                }

                                commands.Add(sqlCmd);

                                break;
                        }
                        case DataRowState.Deleted:
                        {
                                // A delete needs key columns to target the row. In a table without
                                // a primary key, deleted rows produce no command and are skipped
                                // without an error.
                                var pkColumns = data.Table.Columns.Where(x => x.IsPrimaryKey).ToArray();

                                if (pkColumns.Count() >0)
                                {
                                    var scriptHelper = new StringBuilder();

                                    scriptHelper.AppendFormat("delete from {0} ", data.Table.TableName);
                                    scriptHelper.Append(" where ");

                                    for (int i= 0; i<pkColumns.Length; i++)
                                    {
                                        var column = pkColumns[i];
                                        var columnName = column.ColumnName;

                                        scriptHelper.AppendFormat(
                                            "{0} = {1}{2}",
                                            columnName,
                                            DataRepository.Provider.SqlParameterSymbol,
                                            columnName);


                                        // Key conditions are joined with and. For example, keys A
                                        // and B give where A = pA and B = pB.
                                        if (i<pkColumns.Length-1)
                                        {
                                            scriptHelper.AppendFormat(" and ");
                                        }
                                    }

                                    DbCommand sqlCmd = tm.Database.GetSqlStringCommand(scriptHelper.ToString());

                                    for (int i = 0; i < pkColumns.Length; i++)
                                    {
                                        var column = pkColumns[i];
                                        var columnName = column.ColumnName;
                                        // A deleted row keeps only its Original version, and
                                        // reading Current would throw, so key values come from
                                        // Original.
                                        object columnValue = row[columnName, DataRowVersion.Original];

                                        // Delete key parameters are typed from the CLR DataType
                                        // through Utility.GetDbTypeByType. Insert and set
                                        // parameters use the SqlDbType mapped from ColumnDataType
                                        // instead.
                                        tm.Database.AddInParameter(sqlCmd, DataRepository.Provider.SqlParameterSymbol + columnName, Utility.GetDbTypeByType(pkColumns[i].DataType), columnValue);
                                    }

                                    commands.Add(sqlCmd);
                                }

                                break;
                        }
                        case DataRowState.Modified:
                        {
                                // Updates also need a primary key. A modified row in a table
                                // without one is skipped.
                                var pkColumns = data.Table.Columns.Where(x => x.IsPrimaryKey).ToArray();

                                if (pkColumns.Length > 0)
                                {
                                    var allColumns = data.Table.Columns.ToArray();

                                    // Collects the columns to write with their Current values. If
                                    // the map stays empty, no update is issued for the row.
                                    var changesItems = new Dictionary<Column, object>();

                                    foreach (var column in allColumns)
                                    {
                                        object columnValueCurrent = row[column.ColumnName, DataRowVersion.Current];
                                        var changeTableColumn = data.Changes.Columns[column.ColumnName];

                                        // A column whose Changes column carries
                                        // IgnoreCheckDataRowVersion = true is always written, even
                                        // when unchanged. Any other column is written only when
                                        // Original and Current differ under object.Equals. For
                                        // example, boxed Original 5 and Current 5 compare equal,
                                        // so that column is left out.
                                        if (changeTableColumn.ExtendedProperties.ContainsKey("IgnoreCheckDataRowVersion")
                                            && (bool)changeTableColumn.ExtendedProperties["IgnoreCheckDataRowVersion"])
                                        {
                                            changesItems.Add(column, columnValueCurrent);
                                        }
                                        else
                                        {
                                            // If a modified row has no Original version, its
                                            // unflagged columns are not written.
                                            if (row.HasVersion(DataRowVersion.Original))
                                            {
                                                if (!object.Equals(row[column.ColumnName, DataRowVersion.Original], columnValueCurrent))
                                                {
                                                    changesItems.Add(column, columnValueCurrent);
                                                }
                                            }
                                        }
                                    }

                                    var updatesCount = changesItems.Count();

                                    if (updatesCount > 0)
                                    {
                                        var scriptHelper = new StringBuilder();
                                        scriptHelper.AppendFormat("update {0} set ", data.Table.TableName);

                                        var counter = 0;
                                        foreach (var column in changesItems)
                                        {
                                            var columnName = column.Key.ColumnName;

                                            // Each set item is f(column) = p + column, joined by
                                            // commas. The counter tracks the position so the last
                                            // item gets no trailing comma.
                                            scriptHelper.AppendFormat(
                                               "{0} = {1}{2}",
                                                string.Format(DataRepository.Provider.SqlFieldNameFormatString, columnName),
                                               DataRepository.Provider.SqlParameterSymbol,
                                               columnName);

                                            if (counter < updatesCount - 1)
                                            {
                                                scriptHelper.AppendFormat(", ");
                                            }

                                            counter ++;
                                        }

                                        scriptHelper.Append(" where ");

                                        for (int i = 0; i < pkColumns.Length; i++)
                                        {
                                            var column = pkColumns[i];
                                            var columnName = column.ColumnName;
                                            // Key conditions use parameters named OriginalKey plus
                                            // the key index, not the column name. A key column
                                            // that is also being changed therefore gets separate
                                            // new and old values. For example, changing Id from 1
                                            // to 2 binds pId = 2 in the set clause and
                                            // pOriginalKey0 = 1 in the where clause.
                                            scriptHelper.AppendFormat(
                                                "{0} = {1}OriginalKey{2}",
                                                string.Format(DataRepository.Provider.SqlFieldNameFormatString, columnName),
                                                DataRepository.Provider.SqlParameterSymbol,
                                                i);

                                            if (i < pkColumns.Length - 1)
                                            {
                                                scriptHelper.AppendFormat(" and ");
                                            }
                                        }

                                        DbCommand sqlCmd = tm.Database.GetSqlStringCommand(scriptHelper.ToString());

                                        foreach (var item in changesItems)
                                        {
                                            tm.Database.AddInParameter(sqlCmd, DataRepository.Provider.SqlParameterSymbol + item.Key.ColumnName, CustomTablesHelper.GetSqlDbType(item.Key.ColumnDataType), item.Value);
                                        }

                                        for (int i = 0; i < pkColumns.Length; i++)
                                        {
                                            var column = pkColumns[i];
                                            // The key is read from the Original version so the
                                            // where clause matches the row as it is still stored,
                                            // even if the key itself was edited.
                                            object columnValue = row[column.ColumnName, DataRowVersion.Original];

                                            tm.Database.AddInParameter(sqlCmd, DataRepository.Provider.SqlParameterSymbol + "OriginalKey" + i, Utility.GetDbTypeByType(pkColumns[i].DataType), columnValue);
                                        }

                                        commands.Add(sqlCmd);
                                    }
                                }

                                break;
                        }
                    }
                }

                // Only execution is inside the try, so a failure in the purge or in any command
                // rolls back everything this call has run.
                try
                {
                    tm.BeginTransaction();

                    if (purgeTableBeforeSave)
                    {
                        // The purge deletes every row of the table inside the same transaction
                        // before the changes are applied, so a later failure restores the old rows
                        // as well.
                        var commandText = "DELETE FROM " + data.Table.TableName;
                        var command = tm.Database.GetSqlStringCommand(commandText);

                        Utility.ExecuteNonQuery(tm, command);
                    }

                    foreach (var command in commands)
                    {
                        // Every command gets the provider default timeout, not the CommandTimeout
                        // field.
                        command.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                        Utility.ExecuteNonQuery(tm, command);
                    }

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();

                    errorInfo = new CoreErrorInfo(ex);
                }
                finally
                {
                    // Runs on both success and failure. The purge command is not in this list.
                    commands.ForEach(command => command.Dispose());
                }
            }

            return errorInfo;
        }
        #endregion

        #region SaveDesign

        /// <summary>
        /// A table whose State() is ObjectState.Create is created. Every other state is treated as
        /// an alter of an existing table.
        /// </summary>
        public CoreErrorInfo SaveDesign(Table table)
        {
            if (table.State() == ObjectState.Create)
            {
                return ModifyTable(table, ModifyTableMode.Create);
            }
            else
            {
                return ModifyTable(table, ModifyTableMode.Alter);
            }
        }
        #endregion

        #region DeleteTables

        /// <summary>
        /// Drops tables one at a time with no shared transaction, so tables dropped before a
        /// failure stay dropped and later names are not tried. For example, with A, B and C where
        /// dropping B fails, Tag holds only A.
        /// </summary>
        public CoreErrorInfo DeleteTables(IList<string> tableNames)
        {
            CoreErrorInfo errorInfo = null;
            var droppedTables = new List<string>();

            try
            {
                foreach (var tableName in tableNames)
                {
                    CustomTablesHelper.DropTable(tableName, "dbo");
                    droppedTables.Add(tableName);
                }
            }
            catch (Exception ex)
            {
                errorInfo = new CoreErrorInfo(ex);
                errorInfo.Tag = droppedTables;
            }

            return errorInfo;
        }
        #endregion

        #region ExecuteCustomSqlQuery

        /// <summary>
        /// Calls the overload below with no message callback and unpacks its response into the out
        /// parameter and the return value.
        /// </summary>
        public CoreErrorInfo ExecuteCustomSqlQuery(SqlQuery query, out DataTable dataTable)
        {
            var customSqlQueryResponse = this.ExecuteCustomSqlQuery(query, null);
            dataTable = customSqlQueryResponse.ObjectData;
            return customSqlQueryResponse.ErrorInfo;
        }

        /// <summary>
        /// Runs arbitrary SQL on its own connection and transaction, passing server info messages
        /// to updateInfoMessage. Returns the first result set, or an empty table named EmptyTable,
        /// together with any error.
        /// </summary>
        public CustomSqlQueryResponse ExecuteCustomSqlQuery(SqlQuery query, Action<CustomTablesSqlQueryInfoMessage> updateInfoMessage)
        {
            var customSqlQueryResponse = new CustomSqlQueryResponse();

            customSqlQueryResponse.ObjectData = null;
            customSqlQueryResponse.ErrorInfo = null;

            var db = DataRepository.Provider.CurrentDatabase as SqlDatabase;


            var conn = db.CreateConnection() as SqlConnection;
            // With a callback, SqlClient raises user errors as InfoMessage events instead of
            // throwing, so they reach the callback while the batch continues. Without a callback,
            // those errors throw and end up in ErrorInfo.
            conn.FireInfoMessageEventOnUserErrors = updateInfoMessage != null;

            SqlInfoMessageEventHandler handler = (object o, SqlInfoMessageEventArgs args) =>
                {
                    // Finds the SqlError whose text equals the event message to fill class,
                    // number, line, procedure and server. With no match those fields stay null,
                    // and only time, message and source are set.
                    var currentError = args.Errors.Cast<SqlError>().ToList().Where(x => x.Message == args.Message).SingleOrDefault();
                    updateInfoMessage?.Invoke(new CustomTablesSqlQueryInfoMessage()
                    {
                        Time = DateTime.Now,
                        Message = args.Message,
                        Source = args.Source,
                        Class = currentError?.Class,
                        Number = currentError?.Number,
                        LineNumber = currentError?.LineNumber,
                        Procedure = currentError?.Procedure,
                        Server = currentError?.Server
                    });
                };

            conn.InfoMessage += handler;
            // Opening the connection and beginning the transaction both happen before the try, so
            // a connection failure reaches the caller instead of becoming ErrorInfo.
            conn.Open();

            var transaction = conn.BeginTransaction();

            using (var command = new SqlCommand(query.SQL, conn, transaction))
            {
                command.CommandTimeout = this.CommandTimeout;
                try
                {
                    DataTable schemaTable = null;
                    var resultDataSet = new DataSet();

                    // Invariant culture makes string comparison and sorting in the loaded tables
                    // independent of the current thread culture.
                    resultDataSet.Locale = CultureInfo.InvariantCulture;

                    using (IDataReader reader = db.ExecuteReader(command, transaction))
                    {
                        // FieldCount 0 means the SQL returned no result set, for example a plain
                        // update or DDL. In that case the DataSet stays empty and schemaTable
                        // stays null.
                        if (reader.FieldCount > 0)
                        {
                            schemaTable = reader.GetSchemaTable();
                            resultDataSet.Load(reader, LoadOption.OverwriteChanges, "Table");
                        }
                    }

                    if (resultDataSet.Tables.Count == 0)
                    {
                        // On success the caller always receives a table, never null, even for
                        // statements that return no rows.
                        customSqlQueryResponse.ObjectData = new DataTable("EmptyTable");
                    }
                    else
                    {
                        customSqlQueryResponse.ObjectData = resultDataSet.Tables[0];
                    }

                    // Commit runs before the column metadata step. A committed transaction has a
                    // null Connection, so if annotating fails, the catch skips Rollback and only
                    // records the error while the SQL effects stay committed.
                    transaction.Commit();

                    var columns = CustomTablesHelper.GetColumnsBySchema(schemaTable);

                    // The null check covers the case where the helper produces no column
                    // information from the schema table.
                    if (columns != null)
                    {
                        foreach (DataColumn column in customSqlQueryResponse.ObjectData.Columns)
                        {
                            // Columns are matched by name, ignoring case. A result column with no
                            // match keeps the defaults it got from Load.
                            var customTableColumn = columns.SingleOrDefault(x => string.Compare(x.ColumnName, column.ColumnName, true) == 0);
                            if (customTableColumn != null)
                            {
                                // Only Guid primary keys become read-only. Nullability follows the
                                // schema.
                                column.ReadOnly = customTableColumn.IsPrimaryKey && customTableColumn.DataType == typeof(Guid);
                                column.AllowDBNull = customTableColumn.AllowNulls;

                                // MaxLength is set only for the listed character and binary types.
                                // All other columns keep the DataColumn default of -1.
                                if ((customTableColumn.ColumnDataType == CustomTableColumnDataType.VarChar)
                                    || (customTableColumn.ColumnDataType == CustomTableColumnDataType.NVarChar)
                                    || (customTableColumn.ColumnDataType == CustomTableColumnDataType.NVarChar)
                                    || (customTableColumn.ColumnDataType == CustomTableColumnDataType.Binary))
                                {
                                    column.MaxLength = customTableColumn.ColumnLength;
                                }

                                // These entries let later code read the custom column type, length
                                // and scale directly from the DataColumn.
                                column.ExtendedProperties.Add("ColumnDataType", customTableColumn.ColumnDataType);
                                column.ExtendedProperties.Add("ColumnLength", customTableColumn.ColumnLength);
                                column.ExtendedProperties.Add("ColumnScale", customTableColumn.ColumnScale);
                            }
                        }
                    }
                    
                }
                catch (Exception ex)
                {
                    // Connection is non-null only while the transaction is still open, so Rollback
                    // runs only when the failure came before Commit.
                    if (transaction.Connection != null)
                    {
                        transaction.Rollback();
                    }
                    customSqlQueryResponse.ErrorInfo = new CoreErrorInfo(ex);
                }
                finally
                {
                    // The handler is detached, the connection closed and the transaction disposed
                    // on both success and failure.
                    command.Connection.InfoMessage -= handler;
                    conn.Close();
                    transaction.Dispose();
                }
            }

            return customSqlQueryResponse;
        }

        /// <summary>
        /// Returns the SQL that ExecuteCustomTableQuery would run for this query, without executing
        /// it.
        /// </summary>
        public string GetTableQuerySql(TableQuery query)
        {
            return TableQueryHelper.BuildSql(query);
        }

        #endregion ExecuteCustomSqlQuery

        #region ModifyTable

        private enum ModifyTableMode
        {
            Create,
            Alter
        }

        private CoreErrorInfo ModifyTable(Table table, ModifyTableMode mode)
        {
            string sql;
            if (mode == ModifyTableMode.Create)
            {
                sql = CustomTablesHelper.GetCreateTableSql(table, "dbo");
            }
            else
            {
                sql = CustomTablesHelper.GetAlterTableSql(table, "dbo");
            }

            // Index SQL is appended after the create or alter SQL, so both run in one script and
            // one transaction through ExecuteSqlScript.
            sql += CustomTablesHelper.GetCreateIndexesSql(table, "dbo");

            return this.ExecuteSqlScript(sql);
        }
        #endregion

        #region ExecuteSqlScript
        /// <summary>
        /// Runs a multi-statement script inside one transaction. Each piece between delimiter
        /// matches becomes its own command, blank pieces are skipped, and any failure rolls back
        /// every piece already run.
        /// </summary>
        public CoreErrorInfo ExecuteSqlScript(string sqlScript)
        {
            CoreErrorInfo errorInfo = null;

            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                try
                {
                    tm.BeginTransaction();

                    // For the en-GB login language only, the session is switched to English first.
                    // The switch runs on the same connection and transaction, so it affects every
                    // piece that follows, including how SQL Server reads date literals.
                    if (_coreStartupInfo.LoginLanguage == "en-GB")
                    {
                        using (DbCommand cmd = tm.Connection.CreateCommand())
                        {
                            cmd.CommandText = "SET LANGUAGE 'English'";
                            cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                            Utility.ExecuteNonQuery(tm, cmd);
                        }
                    }

                    // RegexSqlScriptDelimiter is invoked to get the Regex whose Split cuts the
                    // script. For example, two statements separated by one delimiter match give
                    // two commands.
                    foreach (var sql in CustomTablesHelper.RegexSqlScriptDelimiter.Invoke().Split(sqlScript)
                        .Where(x => !string.IsNullOrWhiteSpace(x)))
                    {
                        using (DbCommand cmd = tm.Connection.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                            Utility.ExecuteNonQuery(tm, cmd);
                        }
                    }

                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    errorInfo = new CoreErrorInfo(ex);
                }
            }

            return errorInfo;
        }
        #endregion
    }
}
