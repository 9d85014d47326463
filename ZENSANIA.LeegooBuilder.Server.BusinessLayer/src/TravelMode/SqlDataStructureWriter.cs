/*
 * Builds SQL Server DDL text from a DataStructureInfo model and runs it through SqlScriptExecuter,
 * which splits each script at GO lines into separate batches. CreateObjects drives four passes
 * over the tables not marked Ignore: tables with their clustered primary keys, then indexes and
 * unique constraints, then default constraints, then foreign keys, so each constraint is added
 * after the tables it names have been created. Tables, indexes and defaults each go out as scripts
 * with GO separators, while each foreign key is sent as its own script. CreateTable is public and
 * can also create a single table under another name with an executer the caller supplies.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public class SqlDataStructureWriter
{
    private SqlLeegooBuilderProvider Provider { get; set; }

    public SqlDataStructureWriter(SqlLeegooBuilderProvider provider)
    {
        Provider = provider;
    }

    /// <summary>
    /// Runs the passes in dependency order and stops at the first one that returns false; it
    /// returns true only when all four passes report true.
    /// </summary>
    public bool CreateObjects(DataStructureInfo dataStructureInfo)
    {
        if (!CreateTables(Provider, dataStructureInfo))
        {
            return false;
        }

        if (!CreateIndexes(Provider, dataStructureInfo))
        {
            return false;
        }

        if (!CreateDefaultValues(Provider, dataStructureInfo))
        {
            return false;
        }

        if (!CreateForeignKeys(Provider, dataStructureInfo))
        {
            return false;
        }

        return true;
    }

    private bool CreateTables(SqlLeegooBuilderProvider provider, DataStructureInfo dataStructureInfo)
    {
        SqlScriptExecuter scriptExecuter = new SqlScriptExecuter();
        // The two session settings are sent first, each as its own batch ended by a GO line,
        // before any CREATE TABLE reaches the provider.
        string sql = "SET ANSI_NULLS ON" + Environment.NewLine + "GO" + Environment.NewLine +  "SET QUOTED_IDENTIFIER ON" + Environment.NewLine + "GO";
        scriptExecuter.ExecuteScript(provider, sql);
        bool result = true;
        // A table that reports failure does not stop the loop; the remaining tables are still
        // created and the pass returns false at the end.
        foreach (var table in dataStructureInfo.Tables.Where(item => item.Ignore==false))
        {
            if (!CreateTable(provider, table, scriptExecuter, null))
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// tableName, when not null, replaces table.Name in both the CREATE TABLE name and the PK_
    /// constraint name; executer, when null, is replaced by a new one. Example: table Orders with
    /// tableName null gives CREATE TABLE[dbo].[Orders] with CONSTRAINT[PK_Orders].
    /// </summary>
    public bool CreateTable(SqlLeegooBuilderProvider provider, SqlTable table, SqlScriptExecuter executer, string tableName)
    {
        var usedTableName = tableName ?? table.Name;
        string sql = "CREATE TABLE[dbo].[" + usedTableName + "]" + Environment.NewLine + "(" + Environment.NewLine;
        foreach (var column in table.Columns)
        {
            var isNullable = column.IsNullable ? "NULL" : "NOT NULL";
            // Every column line ends with a comma because the primary key constraint always
            // follows the last column.
            sql += $"[{column.Name}] {column.DataTypeCreationString} {isNullable}," + Environment.NewLine;
        }
        // A CharacterMaximumLength of -1 is what SQL Server reports for (max) types, and any such
        // column adds TEXTIMAGE_ON [PRIMARY] after the table's ON [PRIMARY].
        var useTextImageOn = table.Columns.Any(column => column.CharacterMaximumLength == -1) ? "TEXTIMAGE_ON [PRIMARY]" : string.Empty;
        sql += "CONSTRAINT[PK_" + usedTableName + "] PRIMARY KEY CLUSTERED" + Environment.NewLine + "(" + Environment.NewLine;
        table.PrimaryKeys.ForEach(pk =>
        {
            // Key columns follow PrimaryKeys order, all ascending, with a comma after each but the
            // last; keys Id and Version give [Id] ASC, then [Version] ASC.
            var comma = table.PrimaryKeys.Last() == pk ? string.Empty : ",";
            sql += "[" + pk.Name + "] ASC" + comma + Environment.NewLine;
        });
        sql += ")WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]" + Environment.NewLine + ") ON [PRIMARY] " + useTextImageOn + Environment.NewLine + "GO";
        SqlScriptExecuter scriptExecuter = executer ?? new SqlScriptExecuter();
        scriptExecuter.ExecuteScript(provider, sql);
        return true;
    }

    private bool CreateIndexes(SqlLeegooBuilderProvider provider, DataStructureInfo dataStructureInfo)
    {
        SqlScriptExecuter scriptExecuter = new SqlScriptExecuter();
        var sql = string.Empty;
        foreach (var table in dataStructureInfo.Tables.Where(item => item.Ignore == false))
        {
            foreach (var index in table.Indexes)
            {
                // Any IndexType other than Clusted yields NONCLUSTERED.
                var indexType = index.IndexType == IndexType.Clusted ? "CLUSTERED" : "NONCLUSTERED";
                if (!string.IsNullOrEmpty(index.FilterDefinition))
                {
                    // A filtered index always becomes a unique nonclustered index on its first key
                    // alone, limited to rows where that column IS NOT NULL; IndexType, IsUnique
                    // and any further keys are not used in this branch.
                    var filteredKey = index.Keys.First();
                    sql += $"CREATE UNIQUE NONCLUSTERED INDEX {index.Name} ON {table.Name} ([{filteredKey.Name}] {(filteredKey.IsDescending ? "DESC" : "ASC")})" + Environment.NewLine + "WHERE[" + filteredKey.Name + "] IS NOT NULL;" + Environment.NewLine + "GO" + Environment.NewLine;
                }
                else
                {
                    // A unique index is created as a UNIQUE table constraint named <table>_<index>
                    // instead of through CREATE INDEX.
                    if (index.IsUnique)
                    {
                        sql += $"ALTER TABLE [dbo].[{table.Name}] ADD CONSTRAINT {table.Name}_{index.Name} UNIQUE {indexType} (" + Environment.NewLine;
                    }
                    else
                    {
                        sql += $"CREATE {indexType} INDEX [{index.Name}] ON [dbo].[{table.Name}]" + Environment.NewLine + "(" + Environment.NewLine;
                    }
                    foreach (var key in index.Keys)
                    {
                        var sortType = key.IsDescending ? "DESC" : "ASC";
                        var comma = key != index.Keys.Last() ? "," : string.Empty;
                        sql += $"[{key.Name}] {sortType}{comma}" + Environment.NewLine;
                    }
                    sql += ")WITH(STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]" + Environment.NewLine + "GO" + Environment.NewLine;
                }
            }
        }
        // All index statements of all tables go out as one script, each statement closed by its
        // own GO line.
        scriptExecuter.ExecuteScript(provider, sql);
        return true;
    }

    private bool CreateDefaultValues(SqlLeegooBuilderProvider provider, DataStructureInfo dataStructureInfo)
    {
        // Builds DF_<table>_<column> plus a fixed 34-character suffix; when that exceeds the
        // 128-character identifier limit it keeps the first 92 characters and appends a
        // 36-character GUID string, giving exactly 128. Example: a 50-character table and a
        // 50-character column give 3+50+1+50+34 = 138 characters, cut to 92 plus a GUID. Names of
        // 128 or fewer are returned unchanged.
        string GetUniqueIdentifier(string tableName, string defaultColumnName)
        {
            var result = $"DF_{tableName}_{defaultColumnName}____test1test2test3test4test5test6";
            if (result.Length > 128)
            {
                result = result.Substring(0, 128 - 36) + Guid.NewGuid().ToString();
            }
            return result;
        }
        SqlScriptExecuter scriptExecuter = new SqlScriptExecuter();
        var sql = string.Empty;
        foreach (var table in dataStructureInfo.Tables.Where(item => item.Ignore == false))
        {
            // Only columns with a non-empty Default get a constraint; DefaultWithoutBrackets
            // supplies the expression placed inside DEFAULT(...).
            foreach (var column in table.Columns.Where(item => string.IsNullOrEmpty(item.Default) == false))
            {
                var defaultIdentifier = GetUniqueIdentifier(table.Name, column.Name);
                sql += $"ALTER TABLE[dbo].[{table.Name}] ADD CONSTRAINT[{defaultIdentifier}]  DEFAULT({column.DefaultWithoutBrackets}) FOR[{column.Name}]" + Environment.NewLine + "GO" + Environment.NewLine;
            }
        }
        scriptExecuter.ExecuteScript(provider, sql);
        return true;
    }

    private bool CreateForeignKeys(SqlLeegooBuilderProvider provider, DataStructureInfo dataStructureInfo)
    {
        SqlScriptExecuter scriptExecuter = new SqlScriptExecuter();
        var sql = string.Empty;
        foreach (var table in dataStructureInfo.Tables.Where(item => item.Ignore == false))
        {
            foreach (var foreignKey in table.ForeignKeys)
            {
                // sql is reassigned rather than appended for each key, so every foreign key runs
                // as its own script of two batches: the WITH CHECK ADD, then the CHECK CONSTRAINT.
                sql = $"ALTER TABLE [dbo].[{foreignKey.Table.Name}]  WITH CHECK ADD  CONSTRAINT [{foreignKey.Name}] FOREIGN KEY([{foreignKey.Column.Name}])" + Environment.NewLine +
                    $"REFERENCES[dbo].[{foreignKey.ReferencedTable.Name}]([{foreignKey.ReferencedColumn.Name}])" + Environment.NewLine;
                // Only Cascade and SetNull add an ON DELETE clause; any other action leaves it
                // out, which keeps the server default of NO ACTION.
                if (foreignKey.DeleteReferentialAction == DeleteReferentialAction.Cascade)
                {
                    sql += "ON DELETE CASCADE" + Environment.NewLine;
                }
                else if (foreignKey.DeleteReferentialAction == DeleteReferentialAction.SetNull)
                {
                    sql += "ON DELETE SET NULL" + Environment.NewLine;
                }
                sql += "GO" + Environment.NewLine + $"ALTER TABLE[dbo].[{foreignKey.Table.Name}] CHECK CONSTRAINT[{foreignKey.Name}]" + Environment.NewLine + "GO";

                scriptExecuter.ExecuteScript(provider, sql);
            }
        }
        // Reports true whenever none of the scripts threw.
        return true;
    }
}
