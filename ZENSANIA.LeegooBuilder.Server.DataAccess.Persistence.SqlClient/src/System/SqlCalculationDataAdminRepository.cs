/*
 * Changes the shape of the four calculation data tables in SQL Server and reads their current
 * column lists back as CalculationDataColumns. Reading takes the table's column schema from the
 * open connection, keeps only columns whose SQL type maps to a CalculationDataColumnDataType, and
 * marks those that back a property of the matching item type as predefined. Writing turns the
 * change-tracked state of the user-defined columns into one T-SQL script and runs it in a single
 * transaction. Where a type, length or nullability change needs existing rows converted, the
 * script copies the table into a temp table, empties and alters the table, then copies the rows
 * back. Tracked changes are accepted only after a commit or when there is nothing to run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// Implements ICalculationDataAdminRepository; each instance holds only a command timeout and
    /// startup info, and every call opens its own connection or transaction.
    /// </summary>
    public class SqlCalculationDataAdminRepository : ICalculationDataAdminRepository
    {
        /// <summary>
        /// Applied to the command that runs the schema script; only the parameterless constructor
        /// assigns it.
        /// </summary>
        private int CommandTimeout;
        /// <summary>
        /// Passed on to SqlSystemViewsRepository.ReplaceFieldName after a column rename; only the
        /// second constructor assigns it.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        private const string _schema = "dbo";
        public SqlCalculationDataAdminRepository()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
        }
        public SqlCalculationDataAdminRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        #region Private
        /// <summary>
        /// Reads one table's columns in ordinal order through the provider's "Columns" schema
        /// collection, with the restrictions database, any owner, and the given table name. Columns
        /// whose DATA_TYPE has no CalculationDataColumnDataType are skipped, so SequentialNumber
        /// counts mapped columns only: with a table of int, xml and nvarchar columns where xml has
        /// no mapping, they get 1 and 2. The connection is opened and closed here and nothing is
        /// kept between calls.
        /// </summary>
        private CalculationDataColumns GetCalculationDataColumns(string tableName)
        {
            DbConnection dataBaseConnection = DataRepository.Provider.CurrentDatabase.CreateConnection();
            dataBaseConnection.Open();
            string databaseName = dataBaseConnection.Database;
            CalculationDataColumns collection = new CalculationDataColumns();
            using (var tableStructure = dataBaseConnection.GetSchema("Columns", new string[] { databaseName, null, tableName }))
            {
                // The schema rows come back in no guaranteed order; sorting the view and copying
                // it with ToTable gives the ordinal order the sequence numbers rely on.
                tableStructure.DefaultView.Sort = "ORDINAL_POSITION";
                using (var orderedTableStructure = tableStructure.DefaultView.ToTable())
                {
                    int seqNo = 0;
                    foreach (DataRow row in orderedTableStructure.Rows)
                    {
                        var dataTypeName = !row.IsNull("DATA_TYPE") ? row["DATA_TYPE"].ToString() : string.Empty;
                        var columnName = row["COLUMN_NAME"].ToString();
                        var isNullable = (string)row["IS_NULLABLE"] == "YES";
                        // SQL Server reports -1 as the maximum length of MAX columns, which the
                        // SQL building below turns back into MAX, and 0 is used for types without
                        // a character length.
                        var length = !row.IsNull("CHARACTER_MAXIMUM_LENGTH") ? Convert.ToInt32(row["CHARACTER_MAXIMUM_LENGTH"], CultureInfo.InvariantCulture) : 0;
                        // Precision falls back to 53 when the schema has none; it is used only for
                        // Decimal columns.
                        var numPrecision = !row.IsNull("NUMERIC_PRECISION") ? Convert.ToInt32(row["NUMERIC_PRECISION"], CultureInfo.InvariantCulture) : 53;
                        var scale = !row.IsNull("NUMERIC_SCALE") ? Convert.ToInt32(row["NUMERIC_SCALE"], CultureInfo.InvariantCulture) : 0;
                        CalculationDataColumnDataType? ft = CoreConstants.ToCalculationDataColumnDataType(dataTypeName);
                        if (ft != null)
                        {
                            CalculationDataColumn col = new CalculationDataColumn(columnName, (CalculationDataColumnDataType)ft, length, scale, isNullable);
                            col.SequentialNumber = ++seqNo;
                            // Decimal columns carry their precision in ColumnLength, so a
                            // decimal(18,4) column becomes length 18 with scale 4; every other
                            // type keeps the character length.
                            col.ColumnLength = ((col.ColumnDataType == CalculationDataColumnDataType.Decimal) ? numPrecision : length);
                            // Accepting changes makes the freshly read column count as unchanged,
                            // so only edits made afterwards register as Added or Modified.
                            col.AcceptChanges();

                            collection.Add(col);
                        }
                    }
                }
            }
            dataBaseConnection.Close();
            dataBaseConnection.Dispose();
            return collection;
        }

        /// <summary>
        /// Picks the item type for the table type, reads the table's columns and flags every column
        /// that matches a database field of that type as predefined. User columns get a second
        /// sequence that skips predefined ones: for columns A (predefined), X, B (predefined), Y, X
        /// gets 1 and Y gets 2.
        /// </summary>
        public CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType)
        {
            Type t = null;
            switch (tableType)
            {
                case CalculationDataTableType.ConfigForCalculation:
                    t = typeof(ConfigCalculationDataItem);
                    break;
                case CalculationDataTableType.StammForCalculation:
                    t = typeof(StammCalculationDataItem);
                    break;
                case CalculationDataTableType.ConfigMaterial:
                    t = typeof(ConfigMaterialDataItem);
                    break;
                case CalculationDataTableType.StammMaterial:
                    t = typeof(StammMaterialDataItem);
                    break;
                // Any other table type yields an empty collection without touching the database.
                default:
                    return new CalculationDataColumns();
            }
            // get list of  predefined properties  
            Dictionary<string, PropertyInfo> predefinedFields = new Dictionary<string, PropertyInfo>(DataHelper.GetDatabaseFieldsByTypeProperties(t));
            string tableName = CoreConstants.CalculationDataTableTypeValue(tableType);
            // get all CalculationData columns
            CalculationDataColumns columns = GetCalculationDataColumns(tableName);
            int seqNo = 0;
            foreach (CalculationDataColumn column in columns)
            {
                PropertyInfo p = null;
                if (predefinedFields.TryGetValue(column.ColumnName, out p))
                {
                    // set predefined flag to true for predefined fields
                    column.Predefined = true;
                }
                else
                {
                    column.SequentialNumber2 = ++seqNo;
                }
                // Marking predefined columns and numbering them is reset as the baseline, so these
                // flags never show up as pending changes.
                column.AcceptChanges();
            }
            return columns;
        }

        /// <summary>
        /// Returns null on success or when there is nothing to change, and a CoreErrorInfo wrapping
        /// the exception otherwise; it never throws for a failed script. On failure the transaction
        /// is rolled back and the columns keep their tracked changes, so the same collection can be
        /// submitted again.
        /// </summary>
        public CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns)
        {
            CoreErrorInfo res = null;

            string sql = GetSqlScript(columns);
            // An empty or whitespace script means no DDL is needed, yet the pending edits and
            // deletions are still accepted as the new baseline.
            if (string.IsNullOrWhiteSpace(sql))
            {
                columns.ForEach(x => x.AcceptChanges());
                columns.DeletedItems.Clear();
                return res;
            }
            // enable ARITHABORT
            sql = "SET ARITHABORT ON;\r\nSET NUMERIC_ROUNDABORT OFF;\r\n" + sql;
            try
            {
                // Every generated statement, including temp table copies, deletes and re-inserts,
                // runs inside this one transaction, so a failure in any step also undoes the row
                // deletions.
                using (var g = DataRepository.Provider.CreateTransaction())
                {
                    g.BeginTransaction();
                    using (DbCommand cmd = g.Connection.CreateCommand())
                    {
                        cmd.CommandTimeout = this.CommandTimeout;
                        cmd.CommandText = sql;
                        try
                        {
                            Data.Utility.ExecuteNonQuery(g, cmd);
                            // Despite the variable name, this walks the user columns that are
                            // Modified and have an original ColumnName value, passing the current
                            // name and the original one to the view repository within the same
                            // transaction.
                            foreach (CalculationDataColumn deletedColumn in
                                     from x in columns
                                     where !x.Predefined && x.State() == ObjectState.Modified
                                     select x)
                            {
                                object originalName = null;
                                if (deletedColumn.ChangeTracker.OriginalValues.TryGetValue("ColumnName", out originalName))
                                {
                                    SqlSystemViewsRepository.ReplaceFieldName(g, "CalculationData", deletedColumn.ColumnName, (string)originalName, this._CoreStartupInfo);
                                }
                            }
                            // Changes are accepted and deleted items cleared only after the commit
                            // succeeds; doing it earlier would lose the tracked changes if the
                            // commit failed.
                            g.Commit();
                            columns.ForEach(x => x.AcceptChanges());
                            columns.DeletedItems.Clear();
                        }
                        catch
                        {
                            g.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                // Any exception, including one rethrown after rollback, is turned into the
                // returned error object.
                res = new CoreErrorInfo(ee);
            }
            return res;
        }

        /// <summary>
        /// Emits SQL that creates a temp table with the given column definitions and fills it from
        /// the real table, reading each column through getColumnExpr. The column list passed in is
        /// the stored predefined columns followed by the user columns, and the same list later
        /// drives the copy back.
        /// </summary>
        private string GetTempTableSql(CalculationDataTableType tableType, List<CalculationDataColumn> nativeColumns)
        {
            string tableName = CoreConstants.CalculationDataTableTypeValue(tableType);
            // Temp tables are named after the real table, for example a table T becomes #T_TMP;
            // GetSqlScript rebuilds the same name to read the rows back.
            string tempTableName = "#" + tableName + "_TMP";
            string createSql = GetCreateTempTableSql(tempTableName, nativeColumns);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(createSql);
            sb.AppendLine("INSERT INTO [" + _schema + "].[" + tempTableName + "] (" + string.Join(",", nativeColumns.Select(x => QuoteName(x.ColumnName))) + ")");
            sb.Append("SELECT " + string.Join(",", nativeColumns.Select(x => getColumnExpr(x))) + " FROM [" + _schema + "].[" + tableName + "]\r\n");
            return sb.ToString();
        }


        /// <summary>
        /// Builds the SELECT expression that fills one temp table column from the table as it is
        /// before any rename, drop or alter in the script. Renamed columns are read by their
        /// original name because the copy runs before sp_rename. Example: a non-nullable Int32
        /// column renamed from Qty to Amount yields ISNULL(CONVERT(INTEGER, [Qty]), 0).
        /// </summary>
        private string getColumnExpr(CalculationDataColumn column)
        {

            bool isTypeChanged = column.GetOriginalValue("ColumnDataType", out object oldType) && !Equals(oldType, column.GetValue("ColumnDataType"));
            bool isNameChanged = column.GetOriginalValue("ColumnName", out object oldname) && !Equals(oldname, column.GetValue("ColumnName"));
            bool changeLength = column.GetOriginalValue("ColumnLength", out object oldLength) && !Equals(oldLength, column.GetValue("ColumnLength"));
            string oldfield = QuoteName(isNameChanged ? (string)oldname : column.ColumnName);
            // Predefined columns are copied unchanged under their own name.
            if (column.Predefined)
            {
                return QuoteName(column.ColumnName);
            }
            if (column.AllowNulls)
            {
                // An added column does not exist in the source table yet, so a nullable one is
                // filled with NULL.
                if (column.State() == ObjectState.Added)
                {
                    return "null";
                }
                // A nullable column is converted only when its type or length changed; a pure
                // rename or nullability change reads the old column as is.
                if (isTypeChanged || changeLength)
                {
                    return getConvertExpr(column.ColumnDataType, oldfield, column.ColumnLength, column.ColumnScale);
                }
                return oldfield;
            }
            else
            {
                // Non-nullable columns must not receive NULL, so each type gets a fallback: empty
                // GUID, 0, empty string, or the datetime at cast(0 as datetime). New columns get
                // the fallback alone, existing ones wrap a conversion of the old value in ISNULL.
                switch (column.ColumnDataType)
                {
                    case CalculationDataColumnDataType.Guid:
                        if (column.State() == ObjectState.Added)
                        {
                            return "'" + Guid.Empty + "'";
                        }
                        return "ISNULL(CONVERT(uniqueidentifier, " + oldfield + "), '" + Guid.Empty + "')";
                    case CalculationDataColumnDataType.Int32:
                        if (column.State() == ObjectState.Added)
                        {
                            return "0";
                        }
                        return "ISNULL(CONVERT(INTEGER, " + oldfield + "), 0)";
                    case CalculationDataColumnDataType.Double:
                        if (column.State() == ObjectState.Added)
                        {
                            return "0";
                        }
                        return "ISNULL(CONVERT(FLOAT, " + oldfield + "), 0)";
                    case CalculationDataColumnDataType.Decimal:
                        if (column.State() == ObjectState.Added)
                        {
                            return "0";
                        }
                        // ColumnLength holds the precision here, so length 18 and scale 4 give
                        // ISNULL(CONVERT(NUMERIC(18,4), [Price]), 0).
                        return string.Format("ISNULL(CONVERT(NUMERIC({0},{1}), {2}), 0)", column.ColumnLength, column.ColumnScale, oldfield);
                    case CalculationDataColumnDataType.String:
                        if (column.State() == ObjectState.Added)
                        {
                            return "''";
                        }
                        // A length of 0 or less means NVARCHAR(MAX).
                        return "ISNULL(CONVERT(NVARCHAR(" + (column.ColumnLength <= 0 ? "MAX" : column.ColumnLength.ToString()) + "), " + oldfield + "), '')";

                    case CalculationDataColumnDataType.Char:
                        if (column.State() == ObjectState.Added)
                        {
                            return "''";
                        }
                        return string.Format("ISNULL(CONVERT(NCHAR({0}), {1}), '')", column.ColumnLength, oldfield);
                    case CalculationDataColumnDataType.DateTime:
                        if (column.State() == ObjectState.Added)
                        {
                            return "cast(0 as datetime)";
                        }
                        return "ISNULL(CONVERT(DATETIME, " + oldfield + "), cast(0 as datetime))";
                    case CalculationDataColumnDataType.Date:
                        if (column.State() == ObjectState.Added)
                        {
                            // DATE has no direct cast from 0, so the zero datetime is converted to
                            // DATE.
                            return "CONVERT(DATE, cast(0 as datetime))";
                        }
                        return "ISNULL(CONVERT(DATE, CONVERT(DATETIME, " + oldfield + ")), CONVERT(DATE, cast(0 as datetime)))";

                }
            }
            // Reached only by a non-nullable column whose type none of the cases above handles.
            return "null";
        }

        /// <summary>
        /// Same conversions as the non-nullable branch of getColumnExpr, but without ISNULL, so
        /// NULL values stay NULL; an unhandled type returns the column reference unchanged.
        /// </summary>
        private string getConvertExpr(CalculationDataColumnDataType columnDataType, string columnName, int columnLength, int columnScale)
        {
            switch (columnDataType)
            {
                case CalculationDataColumnDataType.Guid:
                    return "CONVERT(uniqueidentifier, " + columnName + ")";
                case CalculationDataColumnDataType.Int32:
                    return "CONVERT(INTEGER, " + columnName + ")";
                case CalculationDataColumnDataType.Double:
                    return "CONVERT(FLOAT, " + columnName + ")";
                case CalculationDataColumnDataType.Decimal:
                    return string.Format("CONVERT(NUMERIC({0},{1}), {2})", columnLength, columnScale, columnName);
                case CalculationDataColumnDataType.String:
                    return "CONVERT(NVARCHAR(" + (columnLength <= 0 ? "MAX" : columnLength.ToString()) + "), " + columnName + ")";
                case CalculationDataColumnDataType.Char:
                    return string.Format("CONVERT(NCHAR({0}), {1})", columnLength, columnName);
                case CalculationDataColumnDataType.DateTime:
                    return "CONVERT(DATETIME, " + columnName + ")";
                case CalculationDataColumnDataType.Date:
                    return "CONVERT(DATE, CONVERT(DATETIME, " + columnName + "))";
                default:
                    return columnName;
            }
        }

        /// <summary>
        /// Bracket-quotes an identifier and doubles any closing bracket inside it, so a]b becomes
        /// [a]]b]; null yields [].
        /// </summary>
        private static string QuoteName(string name)
        {
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside an N'...' literal; null yields an
        /// empty string.
        /// </summary>
        private static string QuoteLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Drops any leftover temp table of the same name in tempdb before creating it, so running
        /// the script twice in one session does not fail on an existing table. Each column
        /// definition comes from the column's own WriteSql.
        /// </summary>
        private string GetCreateTempTableSql(string tempTableName, List<CalculationDataColumn> nativeColumns)
        {
            var sb = new StringBuilder();
            sb.AppendLine("IF EXISTS(SELECT* FROM tempdb.sys.objects WHERE object_id = OBJECT_ID(N'tempdb.[" + _schema + "].[" + tempTableName + "]') AND type in (N'U'))");
            sb.AppendLine("DROP TABLE [" + _schema + "].[" + tempTableName + "]");
            sb.AppendLine("CREATE TABLE [" + _schema + "].[" + tempTableName + "](");
            foreach (CalculationDataColumn column in nativeColumns)
            {
                column.WriteSql(sb);
                sb.AppendLine(",");
            }
            sb.AppendLine(")");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the complete DDL script for all four tables from one collection of calculation
        /// columns; predefined columns are left out of the changes. The steps must run in this
        /// order: temp table copies first, then per table the drops, nullable adds and renames, and
        /// for rebuilt tables the delete, alters, non-nullable adds and copy back. The copies read
        /// the original names, so they must come before any rename or drop.
        /// </summary>
        private string GetSqlScript(CalculationDataColumns allColumns)
        {
            // Constant true, so any added non-nullable column always marks its table for a
            // rebuild.
            var changed = true;
            {
                var nativeColumns = allColumns.Where(x => !x.Predefined).ToList();
                Dictionary<CalculationDataTableType, List<CalculationDataColumn>> tableColumns = new Dictionary<CalculationDataTableType, List<CalculationDataColumn>>();

                List<CalculationDataColumn>
                    clonedColumns = new List<CalculationDataColumn>();
                // Both calculation tables share one list of clones, and both material tables share
                // a second list built below.
                nativeColumns.ForEach(x => clonedColumns.Add(x.Clone() as CalculationDataColumn));
                tableColumns[CalculationDataTableType.ConfigForCalculation] = clonedColumns;
                tableColumns[CalculationDataTableType.StammForCalculation] = clonedColumns;

                CalculationDataColumns storedMaterialColumns = GetCalculationDataColumns(CalculationDataTableType.ConfigMaterial);
                clonedColumns = new List<CalculationDataColumn>();

                foreach (CalculationDataColumn nativeColumn in nativeColumns)
                {
                    CalculationDataColumn clone = nativeColumn.Clone() as CalculationDataColumn;

                    // The material tables can differ in nullability from what the caller tracked,
                    // so each clone is compared against the stored ConfigMaterial column, matched
                    // by name ignoring case.
                    CalculationDataColumn storedColumn = storedMaterialColumns.SingleOrDefault(x => string.Compare(x.ColumnName, clone.ColumnName, true) == 0);

                    object originalVal;
                    // Only a column that already has an original AllowNulls value gets it replaced
                    // by the stored one. Example: a column changed from nullable to non-nullable
                    // that is already non-nullable in the material table ends up with original
                    // false and current false, so no rebuild is triggered there.
                    if (storedColumn != null && clone.ChangeTracker.OriginalValues.TryGetValue("AllowNulls", out originalVal))
                    {
                        clone.ChangeTracker.OriginalValues["AllowNulls"] = storedColumn.AllowNulls;
                    }

                    clonedColumns.Add(clone);
                }

                tableColumns[CalculationDataTableType.ConfigMaterial] = clonedColumns;
                tableColumns[CalculationDataTableType.StammMaterial] = clonedColumns;

                var sb = new StringBuilder();
                Dictionary<CalculationDataTableType, List<CalculationDataColumn>> addedFields = new Dictionary<CalculationDataTableType, List<CalculationDataColumn>>
                {
                    [CalculationDataTableType.ConfigForCalculation] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.StammForCalculation] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.ConfigMaterial] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.StammMaterial] = new List<CalculationDataColumn>()
                };

                Dictionary<CalculationDataTableType, List<CalculationDataColumn>> changedFields = new Dictionary<CalculationDataTableType, List<CalculationDataColumn>>
                {
                    [CalculationDataTableType.ConfigForCalculation] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.StammForCalculation] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.ConfigMaterial] = new List<CalculationDataColumn>(),
                    [CalculationDataTableType.StammMaterial] = new List<CalculationDataColumn>()
                };

                Dictionary<CalculationDataTableType, bool> changedStructure = new Dictionary<CalculationDataTableType, bool>
                {
                    [CalculationDataTableType.ConfigForCalculation] = false,
                    [CalculationDataTableType.StammForCalculation] = false,
                    [CalculationDataTableType.ConfigMaterial] = false,
                    [CalculationDataTableType.StammMaterial] = false
                };


                // Distinct keeps an enum value from being handled twice if several names share it.
                foreach (CalculationDataTableType tableType in Enum.GetValues(typeof(CalculationDataTableType)).Cast<CalculationDataTableType>().Distinct())
                {
                    foreach (CalculationDataColumn column in tableColumns[tableType])
                    {
                        // Added non-nullable columns cannot be added to a table that holds rows,
                        // so they force a rebuild; nullable ones are added in place further down.
                        if (column.State() == ObjectState.Added && !column.AllowNulls)
                        {
                            addedFields[tableType].Add(column);
                            changedStructure[tableType] |= changed;
                        }
                        if (column.State() == ObjectState.Modified)
                        {

                            bool isTypeChanged = column.GetOriginalValue("ColumnDataType", out object oldType) && !Equals(oldType, column.GetValue("ColumnDataType"));
                            bool isAllowNullsChanged = column.GetOriginalValue("AllowNulls", out object oldAllowNulls) && !Equals(oldAllowNulls, column.GetValue("AllowNulls"));
                            bool changeLength = column.GetOriginalValue("ColumnLength", out object oldLength) && !Equals(oldLength, column.GetValue("ColumnLength"));

                            // Renames alone do not count here; only a type, nullability or length
                            // change needs the rows rebuilt.
                            if (isTypeChanged || isAllowNullsChanged || changeLength)
                            {
                                changedFields[tableType].Add(column);
                            }
                            changedStructure[tableType] |= isTypeChanged || isAllowNullsChanged || changeLength;
                        }
                    }
                }

                Dictionary<CalculationDataTableType, List<CalculationDataColumn>> oldPredefinedColumns = new Dictionary<CalculationDataTableType, List<CalculationDataColumn>>();

                // For each table that needs a rebuild, its current rows are copied out before
                // anything in the script alters it.
                foreach (CalculationDataTableType tableType in Enum.GetValues(typeof(CalculationDataTableType)).Cast<CalculationDataTableType>().Distinct())
                {
                    if (changedStructure[tableType])
                    {
                        // The predefined columns are read from the database as stored now, so the
                        // temp table keeps every predefined column alongside the user columns.
                        oldPredefinedColumns[tableType] = this.GetCalculationDataColumns(tableType).Where(x => x.Predefined).ToList();
                        // This list also names the columns used for the copy back, so the temp
                        // table and the final INSERT share one column order.
                        oldPredefinedColumns[tableType].AddRange(tableColumns[tableType]);
                        string sql = GetTempTableSql(tableType, oldPredefinedColumns[tableType]);
                        sb.AppendLine(sql);
                    }
                }

                foreach (CalculationDataTableType tableType in Enum.GetValues(typeof(CalculationDataTableType)).Cast<CalculationDataTableType>().Distinct())
                {
                    string tableName = CoreConstants.CalculationDataTableTypeValue(tableType);
                    // Every deleted column is dropped from each of the four tables, without
                    // checking whether that table has it.
                    foreach (CalculationDataColumn deletedColumn in allColumns.DeletedItems)
                    {
                        sb.AppendFormat("ALTER TABLE [{0}].[{1}] DROP COLUMN {2};\r\n", _schema, tableName, QuoteName(deletedColumn.ColumnName));
                    }
                    foreach (CalculationDataColumn addedColumn in tableColumns[tableType].Where(x => x.State() == ObjectState.Added))
                    {
                        // Nullable new columns need no data, so they are added with a plain ALTER
                        // TABLE ADD even when the table is not rebuilt.
                        if (addedColumn.AllowNulls)
                        {
                            sb.AppendFormat("ALTER TABLE [{0}].[{1}] ADD ", _schema, tableName); addedColumn.WriteSql(sb); sb.AppendLine(";");
                        }
                    }
                    foreach (CalculationDataColumn modifiedColumn in tableColumns[tableType].Where(x => x.State() == ObjectState.Modified))
                    {
                        // A column counts as renamed when its tracked original name differs from
                        // the current one.
                        if (modifiedColumn.GetOriginalValue("ColumnName", out object oldName) && !Equals(oldName, modifiedColumn.GetValue("ColumnName")))
                        {
                            // The old name is bracket-quoted inside the literal and both names
                            // have quotes doubled; with old name Qty in table T this gives EXECUTE
                            // sp_rename N'dbo.T.[Qty]', N'Amount', 'COLUMN'.
                            sb.AppendFormat("EXECUTE sp_rename N'{0}.{1}.{2}', N'{3}', 'COLUMN';\r\n", new object[]
                            {
                                _schema,
                                tableName,
                                QuoteLiteral(QuoteName((string)oldName)),
                                QuoteLiteral(modifiedColumn.ColumnName)
                            });
                        }
                    }
                    // Rows are removed before the ALTER statements so altering a column's type or
                    // nullability and adding NOT NULL columns cannot fail on existing data; the
                    // rows were saved to the temp table earlier in the script.
                    if (changedStructure[tableType])
                    {
                        sb.AppendLine("DELETE FROM [dbo].[" + tableName + "]");
                        foreach (CalculationDataColumn modifiedColumn in changedFields[tableType])
                        {
                            sb.AppendFormat("ALTER TABLE [{0}].[{1}] ALTER COLUMN ", new object[]
                            {
                                _schema,
                                tableName
                            });
                            modifiedColumn.WriteSql(sb);
                            sb.AppendLine(";");
                        }
                        // Non-nullable columns are added only now, while the table is empty, so no
                        // default value is needed.
                        foreach (CalculationDataColumn addedColumn in addedFields[tableType])
                        {
                            sb.AppendFormat("ALTER TABLE [{0}].[{1}] ADD ", _schema, tableName); addedColumn.WriteSql(sb); sb.AppendLine(";");
                        }
                        string tempTableName = "#" + tableName + "_TMP";

                        // Rows come back from the temp table by the current column names; the
                        // values were already converted and given fallbacks when the temp table
                        // was filled.
                        sb.AppendLine("INSERT INTO [dbo].[" + tableName + "] (" + string.Join(",", oldPredefinedColumns[tableType].Select(x => QuoteName(x.ColumnName))) + ")");
                        sb.Append("SELECT " + string.Join(",", oldPredefinedColumns[tableType].Select(x => QuoteName(x.ColumnName))) + " FROM [dbo].[" + tempTableName + "]\r\n");
                    }
                }
                return sb.ToString();
            }
        }
        #endregion Private

    }
}
