/*
 * Reads the SQL Server schema of the dbo tables whose names start with one of a fixed set of
 * prefixes into a DataStructureInfo. It runs three passes in a fixed order: tables and columns,
 * then primary and foreign keys, then non-primary-key indexes. The later passes find tables and
 * columns by name in the lists the first pass built, so that order is required.
 * GetDataStructureInfo wraps the passes in progress updates sent through the owning
 * TravelModeService, while GetDataStructureInfoForDynamicEntities runs the same passes without
 * them. Both replace the shared DataStructureInfo property before reading, so each call returns a
 * new result.
 */
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using System;
using System.Data;
using System.Linq;
using System.Resources;
using System.Text;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    public class SqlDataStructureReader
    {
        private TravelModeService TravelModeService { get; set; }
        /// <summary>
        /// The result being built. Each public method replaces it, and the private Read methods add
        /// to it in place, so they only work after a public method has assigned it.
        /// </summary>
        private DataStructureInfo DataStructureInfo { get; set; }
        private SqlLeegooBuilderProvider Provider { get; set; }
        /// <summary>
        /// Root of the progress tree. Only GetDataStructureInfo uses it, searching it for child
        /// nodes by TaskId, so the dynamic-entities path works when it is left at its null default.
        /// </summary>
        private TreeStructureItem<TravelModeProgressDetailItemInfo> ProgressDetailItemInfo { get; set; }

        public SqlDataStructureReader(TravelModeService owner, SqlLeegooBuilderProvider provider, TreeStructureItem<TravelModeProgressDetailItemInfo> progressDetailItemInfo = null)
        {
            TravelModeService = owner;
            DataStructureInfo = new DataStructureInfo();
            Provider = provider;
            ProgressDetailItemInfo = progressDetailItemInfo;
        }

        public DataStructureInfo GetDataStructureInfo()
        {
            // A new object per call keeps tables from an earlier call on the same instance out of
            // this result.
            DataStructureInfo = new DataStructureInfo();

            // The root is set to four steps, and it gets a SetProgress call after each of the
            // three reading passes.
            TravelModeService.SetCountOfSteps(ProgressDetailItemInfo, 4);

            // Breadth-first lookup of the child node for this pass. It is given two steps,
            // matching the start and done texts reported around the read.
            var readingTablesAndColumns = ProgressDetailItemInfo.FindInBreadth((item => item.Value.TaskId == TaskId.ReadingTablesAndColumns));
            TravelModeService.SetCountOfSteps(readingTablesAndColumns, 2);
            TravelModeService.SetProgress(readingTablesAndColumns, "TravelModeProcessStepReadingTablesAndColumns");

            ReadTablesAndColumns(Provider);

            TravelModeService.SetProgress(readingTablesAndColumns, "TravelModeProcessStepReadingTablesAndColumnsDone");
            // Advances the root after the pass, with null as the text. Only the final root update,
            // after indexes, passes a text.
            TravelModeService.SetProgress(ProgressDetailItemInfo, null);

            var readingPrimaryAndForeignKeys = ProgressDetailItemInfo.FindInBreadth((item => item.Value.TaskId == TaskId.ReadingPrimaryAndForeignKeys));

            TravelModeService.SetCountOfSteps(readingPrimaryAndForeignKeys, 2);
            TravelModeService.SetProgress(readingPrimaryAndForeignKeys, "TravelModeProcessStepReadingPrimaryAndForeignKeys");

            ReadPrimaryAndForeignKeys(Provider);

            TravelModeService.SetProgress(readingPrimaryAndForeignKeys, "TravelModeProcessStepReadingPrimaryAndForeignKeysDone");
            TravelModeService.SetProgress(ProgressDetailItemInfo, null);

            var readingIndexes = ProgressDetailItemInfo.FindInBreadth((item => item.Value.TaskId == TaskId.ReadingIndexes));

            TravelModeService.SetCountOfSteps(readingIndexes, 2);
            TravelModeService.SetProgress(readingIndexes, "TravelModeProcessStepReadingIndexes");

            ReadIndexes(Provider);

            TravelModeService.SetProgress(readingIndexes, "TravelModeProcessStepReadingIndexesDone");
            TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepReadingDataStructureCompressing");

            return DataStructureInfo;
        }

        /// <summary>
        /// Runs the same three passes in the same order as GetDataStructureInfo but reports no
        /// progress, so it needs neither the progress tree nor SetCountOfSteps.
        /// </summary>
        public DataStructureInfo GetDataStructureInfoForDynamicEntities()
        {
            DataStructureInfo = new DataStructureInfo();

            ReadTablesAndColumns(Provider);

            ReadPrimaryAndForeignKeys(Provider);

            ReadIndexes(Provider);

            return DataStructureInfo;
        }

        /// <summary>
        /// Builds the table list first and then attaches columns to it. Only base tables are
        /// listed, so columns that INFORMATION_SCHEMA.COLUMNS returns for views or non-matching
        /// tables find no table below and are dropped.
        /// </summary>
        private void ReadTablesAndColumns(SqlLeegooBuilderProvider provider)
        {
            #region Read tables

            var sqlString = "select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_TYPE = 'BASE TABLE' and TABLE_SCHEMA = 'dbo' order by TABLE_NAME";

            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlString))
            {
                while (reader.Read())
                {
                    var tableName = reader.GetString(0);

                    if (IsLeegooBuilderTable(tableName))
                    {
                        // Tables are appended in name order, as the query sorts them.
                        DataStructureInfo.Tables.Add(new SqlTable(tableName));
                    }
                }
            }

            #endregion

            #region Read columns

            // Sorting by ORDINAL_POSITION within each table makes columns arrive, and get
            // appended, in their declared order.
            sqlString = "select TABLE_NAME, COLUMN_NAME, COLUMN_DEFAULT, IS_NULLABLE, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, NUMERIC_SCALE from INFORMATION_SCHEMA.COLUMNS where TABLE_SCHEMA='dbo' order by TABLE_NAME, ORDINAL_POSITION";

            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlString))
            {
                while (reader.Read())
                {
                    var tableName = reader.GetString(0);

                    if (IsLeegooBuilderTable(tableName))
                    {
                        // Linear, case-insensitive search of the table list for every column row.
                        SqlTable sqlTable = DataStructureInfo.Tables.FirstOrDefault((item => item.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)));

                        if (sqlTable != null)
                        {
                            // NULL values become empty string or 0, and IS_NULLABLE 'YES' becomes
                            // true. Example: for an int column CHARACTER_MAXIMUM_LENGTH is NULL,
                            // so 0, and NUMERIC_PRECISION is 10. For nvarchar(max) SQL Server
                            // reports a length of -1, which is stored as is. NUMERIC_PRECISION is
                            // a tinyint in this view, hence GetByte.
                            var column = new SqlColumn()
                            {
                                Name = reader.GetString(1),
                                Default = reader.IsDBNull(2) ? string.Empty : reader.GetString(2),
                                IsNullable = reader.GetString(3).Equals("YES", StringComparison.InvariantCultureIgnoreCase),
                                DataType = reader.GetString(4),
                                CharacterMaximumLength = (reader.IsDBNull(5) ? 0 : reader.GetInt32(5)),
                                NumericPrecision = (reader.IsDBNull(6) ? 0 : reader.GetByte(6)),
                                NumericScale = (reader.IsDBNull(7) ? 0 : reader.GetInt32(7))
                            };
                            sqlTable.Columns.Add(column);
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Case-sensitive prefix test shared by all passes. "STAMM_A" matches and "stamm_a" does
        /// not. The bare "Z" prefix accepts any name that starts with a capital Z.
        /// </summary>
        private bool IsLeegooBuilderTable(string tableName)
        {
            return tableName.StartsWith("FO_") || tableName.StartsWith("KONFIG_") || tableName.StartsWith("STAMM_") || tableName.StartsWith("SYS_") || tableName.StartsWith("Z");
        }

        /// <summary>
        /// The primary-key query joins the key column usage to table constraints by constraint name
        /// and keeps dbo primary keys only. Ordering by ORDINAL_POSITION means a composite key's
        /// columns come in key order within each table.
        /// </summary>
        private void ReadPrimaryAndForeignKeys(SqlLeegooBuilderProvider provider)
        {
            #region Read primary keys

            var sqlString = "SELECT INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME, INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_NAME, INFORMATION_SCHEMA.KEY_COLUMN_USAGE.COLUMN_NAME, INFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_TYPE FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE, INFORMATION_SCHEMA.TABLE_CONSTRAINTS where INFORMATION_SCHEMA.KEY_COLUMN_USAGE.CONSTRAINT_NAME=INFORMATION_SCHEMA.TABLE_CONSTRAINTS.CONSTRAINT_NAME and CONSTRAINT_TYPE='PRIMARY KEY' and INFORMATION_SCHEMA.KEY_COLUMN_USAGE.TABLE_SCHEMA='dbo' and INFORMATION_SCHEMA.TABLE_CONSTRAINTS.TABLE_SCHEMA='dbo'order by INFORMATION_SCHEMA.KEY_COLUMN_USAGE.ORDINAL_POSITION";

            // Unlike the other two Read methods, this pass checks its inputs before querying and
            // throws InstanceNotFoundException when the provider, the result or its table list is
            // missing.
            if (provider == null)
            {
                throw new InstanceNotFoundException("provider not set");
            }

            if (DataStructureInfo == null)
            {
                throw new InstanceNotFoundException("DataStructureInfo not set");
            }

            if (DataStructureInfo.Tables == null)
            {
                throw new InstanceNotFoundException("DataStructureInfo.Tables not set");
            }

            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlString))
            {
                while (reader.Read())
                {
                    var tableName = reader.GetString(1);
                    if (IsLeegooBuilderTable(tableName))
                    {
                        // This table match uses current-culture case-insensitive comparison, while
                        // the column and index passes use invariant culture.
                        SqlTable sqlTable = DataStructureInfo.Tables.FirstOrDefault((item => item.Name.Equals(tableName, StringComparison.CurrentCultureIgnoreCase)));

                        if (sqlTable != null)
                        {
                            string columnName = reader.GetString(2);
                            if (sqlTable != null)
                            {
                                // The column is found by an exact, case-sensitive name match
                                // against the columns read in the first pass.
                                sqlTable.PrimaryKeys.Add(sqlTable.Columns.FirstOrDefault(item => item.Name.Equals(columnName)));
                            }
                        }
                    }
                }
            }

            #endregion

            #region Read foreign keys

            // Reads every foreign key in the database from the sys catalog views, one row per
            // column pair. A composite key therefore gives several rows with the same FK_NAME. By
            // position, the result columns are 0 key name, 2 table, 3 column, 4 referenced table,
            // 5 referenced column, 6 delete action code and 8 nullability. Schema and prefix are
            // not filtered here; the name lookups below do that work.
            sqlString = "SELECT  obj.name AS FK_NAME," + Environment.NewLine +
                              "sch.name AS[schema_name]," + Environment.NewLine +
                              "tab1.name AS[table]," + Environment.NewLine +
                              "col1.name AS[column]," + Environment.NewLine +
                              "tab2.name AS[referenced_table]," + Environment.NewLine +
                              "col2.name AS[referenced_column]," + Environment.NewLine +
                              "tab3.delete_referential_action AS [ACTION]," + Environment.NewLine +
                              "tab3.delete_referential_action_desc AS[ACTIONDESC]," + Environment.NewLine +
                              "col1.is_nullable AS [ISNULLABLE]" + Environment.NewLine +

                              "FROM sys.foreign_key_columns fkc" + Environment.NewLine +
                              "INNER JOIN sys.objects obj" + Environment.NewLine +
                              "ON obj.object_id = fkc.constraint_object_id" + Environment.NewLine +
                              "INNER JOIN sys.tables tab1" + Environment.NewLine +
                              "ON tab1.object_id = fkc.parent_object_id" + Environment.NewLine +
                              "INNER JOIN sys.schemas sch" + Environment.NewLine +
                              "ON tab1.schema_id = sch.schema_id" + Environment.NewLine +
                              "INNER JOIN sys.columns col1" + Environment.NewLine +
                              "ON col1.column_id = parent_column_id AND col1.object_id = tab1.object_id" + Environment.NewLine +
                              "INNER JOIN sys.tables tab2" + Environment.NewLine +
                              "ON tab2.object_id = fkc.referenced_object_id" + Environment.NewLine +
                              "INNER JOIN sys.columns col2" + Environment.NewLine +
                              "ON col2.column_id = referenced_column_id AND col2.object_id = tab2.object_id" + Environment.NewLine +
                              "INNER JOIN sys.foreign_keys tab3" + Environment.NewLine +
                              "ON tab3.object_id = obj.object_id" + Environment.NewLine +
                              "order by FK_NAME, tab1.name, col1.name";

            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlString))
            {
                while (reader.Read())
                {
                    // Each lambda calls reader.GetString again for every table compared, so the
                    // reader must stay on the current row while the lookups run.
                    SqlTable table = DataStructureInfo.Tables.FirstOrDefault((item => item.Name.Equals(reader.GetString(2), StringComparison.CurrentCultureIgnoreCase)));
                    SqlColumn column = table?.Columns.FirstOrDefault(item => item.Name.Equals(reader.GetString(3)));

                    SqlTable referencedTable = DataStructureInfo.Tables.FirstOrDefault((item => item.Name.Equals(reader.GetString(4), StringComparison.CurrentCultureIgnoreCase)));
                    SqlColumn referencedColumn = referencedTable?.Columns.FirstOrDefault(item => item.Name.Equals(reader.GetString(5)));

                    // A row is used only when both tables and both columns were found in the first
                    // pass. Keys touching views, other schemas or non-matching names are skipped
                    // without error.
                    if (table != null && referencedTable != null && column != null && referencedColumn != null)
                    {
                        // The raw tinyint delete_referential_action is cast straight to
                        // DeleteReferentialAction, so the enum's numbers must match SQL Server's
                        // codes (0 no action, 1 cascade, 2 set null, 3 set default). IsNullable is
                        // the nullability of the referencing column, not of the referenced one.
                        var foreignKey = new SqlForeignKey()
                        {
                            Name = reader.GetString(0),
                            Table = table,
                            Column = column,
                            ReferencedTable = referencedTable,
                            ReferencedColumn = referencedColumn,
                            DeleteReferentialAction = (DeleteReferentialAction)reader.GetByte(6),
                            IsNullable = reader.GetBoolean(8)
                        };
                        if (referencedTable.ForeignKeys == null)
                        {
                            throw new InstanceNotFoundException("referencedTable.ForeignKeys not found");
                        }
                        // The key is stored on the referenced (parent) table, so a table's
                        // ForeignKeys lists the keys that point to it.
                        referencedTable.ForeignKeys.Add(foreignKey);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Reads non-primary-key indexes on dbo tables, without the heap entries (index_id 0) and
        /// sysdiagrams. Each row carries up to six key columns from INDEX_COL plus their
        /// IsDescending flags. Lines starting with "--" are SQL comments, so the result columns by
        /// position are 0 schema, 1 table, 2 index name, 3 is_unique, 4 type, 5 filter_definition,
        /// and then key and descending pairs at 6 through 17.
        /// </summary>
        private void ReadIndexes(SqlLeegooBuilderProvider provider)
        {
            #region Read indices

            var sqlString = @"SELECT schema_name(schema_id) as SchemaName, OBJECT_NAME(si.object_id) as TableName, si.name as IndexName, " + Environment.NewLine +
                                "--(CASE is_primary_key WHEN 1 THEN 'PK' ELSE '' END) as PK," + Environment.NewLine +
                                "is_unique," + Environment.NewLine +
                                "si.type, --1 = clustered, 3 = xml, sonst basic" + Environment.NewLine +
                                "filter_definition," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 1) as Key1," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 1, 'IsDescending') as descending1," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 2) as Key2," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 2, 'IsDescending') as descending2," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 3) as Key3," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 3, 'IsDescending') as descending3," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 4) as Key4," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 4, 'IsDescending') as descending4," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 5) as Key5," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 5, 'IsDescending') as descending5," + Environment.NewLine +
                                "INDEX_COL(schema_name(schema_id) + '.' + OBJECT_NAME(si.object_id), index_id, 6) as Key6," + Environment.NewLine +
                                "INDEXKEY_PROPERTY(si.object_id, index_id, 6, 'IsDescending') as descending6" + Environment.NewLine +
                                "FROM sys.indexes as si" + Environment.NewLine +
                                "LEFT JOIN sys.objects as so on so.object_id = si.object_id" + Environment.NewLine +
                                "WHERE index_id> 0-- omit the default heap and OBJECTPROPERTY(si.object_id, 'IsMsShipped') = 0-- omit system tables" + Environment.NewLine +
                                "and not(schema_name(schema_id) = 'dbo' and OBJECT_NAME(si.object_id) = 'sysdiagrams')-- omit sysdiagrams" + Environment.NewLine +
                                "and (schema_name(schema_id) = 'dbo')" + Environment.NewLine +
                                "and is_primary_key = 0" + Environment.NewLine +
                                "ORDER BY SchemaName,TableName,Key1,Key2,Key3,Key4,Key5,Key6";

            using (IDataReader reader = provider.ExecuteReader(CommandType.Text, sqlString))
            {
                while (reader.Read())
                {
                    var tableName = reader.GetString(1);

                    if (IsLeegooBuilderTable(tableName))
                    {
                        SqlTable sqlTable = DataStructureInfo.Tables.FirstOrDefault(item => item.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));

                        if (sqlTable != null)
                        {
                            var indexName = reader.GetString(2);
                            // If the same index name comes up again for a table, the existing
                            // entry is reused: its flags are overwritten and that row's keys are
                            // appended to it.
                            var sqlIndex = sqlTable.Indexes.FirstOrDefault((item => item.Name.Equals(indexName, StringComparison.InvariantCultureIgnoreCase)));

                            if (sqlIndex == null)
                            {
                                // The return value of Indexes.Add is used as the index that the
                                // following lines fill in.
                                sqlIndex = sqlTable.Indexes.Add(new SqlIndex() { Name = indexName });
                            }

                            // Read by column name rather than by position.
                            sqlIndex.IsUnique = (bool)reader["is_unique"];

                            // sys.indexes.type is 1 for clustered and 3 for XML. Nonclustered (2)
                            // and every other type fall into Basic. Heaps (0) never reach here
                            // because of the index_id filter.
                            var indexType = reader.GetByte(4);
                            switch (indexType)
                            {
                                case 1:
                                    sqlIndex.IndexType = IndexType.Clusted;
                                    break;
                                case 3:
                                    sqlIndex.IndexType = IndexType.Xml;
                                    break;
                                default:
                                    sqlIndex.IndexType = IndexType.Basic;
                                    break;
                            }

                            // filter_definition is NULL for an unfiltered index, which is stored
                            // as an empty string.
                            sqlIndex.FilterDefinition = reader.IsDBNull(5) ? string.Empty : reader.GetString(5);

                            // i runs 6, 8, ..., 16, six pairs in all, with the key name at i and
                            // its descending flag at i+1. Example: an index on (A, B DESC) gives
                            // Key1 'A' with flag 0 and Key2 'B' with flag 1, and Key3 to Key6 are
                            // NULL, so two keys are added, the second descending.
                            for (int i = 6; i < 17; i += 2)
                            {
                                string keyName = reader.IsDBNull(i) ? string.Empty : reader.GetString(i);
                                bool isDescending = !reader.IsDBNull(i + 1) && reader.GetInt32(i + 1) == 1;
                                // INDEX_COL returns NULL past the last key column, so the empty
                                // names are skipped. Key columns after the sixth are never read.
                                if (!string.IsNullOrEmpty(keyName))
                                {
                                    sqlIndex.Keys.Add(new Key() { Name = keyName, IsDescending = isDescending });
                                }
                            }
                        }
                    }
                }
            }

            #endregion
        }
    }
}
