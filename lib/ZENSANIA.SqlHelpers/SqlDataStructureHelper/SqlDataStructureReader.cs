/*
 * Reads the column layout of a SQL Server database's base tables and compares two such layouts.
 * GetDataStructure groups the rows of one INFORMATION_SCHEMA query into tables and columns,
 * keeping only the STAMM_ tables when asked. CompareDatabaseStructures matches tables, then
 * columns, by name ignoring case. Columns compare by their ToString text, so type, length and
 * nullability all count. The reader keeps only the connection string and opens a new connection
 * for each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using ZENSANIA.SqlDataStructureHelper.Model;

namespace ZENSANIA.SqlDataStructureHelper
{
    /// <summary>Reads the tables and columns of a database from INFORMATION_SCHEMA and compares two structures.</summary>
    public class SqlDataStructureReader
    {
        private const string MasterDataTablePrefix = "STAMM_";

        private readonly string _connectionString;

        public SqlDataStructureReader(string connectionString)
        {
            _connectionString = connectionString;
        }

        public DatabaseStructure GetDataStructure(TableRange tableRange)
        {
            // Keys ignore case, so rows whose table names differ only in case are grouped into one
            // table.
            var tables = new Dictionary<string, TableStructure>(StringComparer.OrdinalIgnoreCase);
            using var connection = new SqlConnection(_connectionString);
            connection.Open();
            // Only base tables are read, so views are left out; ordering by ORDINAL_POSITION keeps
            // each table's columns in declaration order.
            using var command = new SqlCommand(
                "SELECT c.TABLE_NAME, c.COLUMN_NAME, c.DATA_TYPE, c.CHARACTER_MAXIMUM_LENGTH, c.IS_NULLABLE " +
                "FROM INFORMATION_SCHEMA.COLUMNS c JOIN INFORMATION_SCHEMA.TABLES t ON t.TABLE_NAME = c.TABLE_NAME " +
                "WHERE t.TABLE_TYPE = 'BASE TABLE' ORDER BY c.TABLE_NAME, c.ORDINAL_POSITION", connection);
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var tableName = reader.GetString(0);
                // The prefix test ignores case, so "stamm_x" also counts as master data.
                if (tableRange == TableRange.MasterData && !tableName.StartsWith(MasterDataTablePrefix, StringComparison.OrdinalIgnoreCase))
                    continue;

                // The first row of a table creates its entry, and later rows only add columns to
                // it.
                if (!tables.TryGetValue(tableName, out var table))
                    tables.Add(tableName, table = new TableStructure { Name = tableName });

                // CHARACTER_MAXIMUM_LENGTH is NULL for types without a length, such as int, and -1
                // for max types, which ColumnStructure.ToString shows as "max".
                table.Columns.Add(new ColumnStructure
                {
                    Name = reader.GetString(1),
                    DataType = reader.IsDBNull(2) ? null : reader.GetString(2),
                    MaxLength = reader.IsDBNull(3) ? null : Convert.ToInt32(reader.GetValue(3)),
                    IsNullable = string.Equals(reader.GetString(4), "YES", StringComparison.OrdinalIgnoreCase)
                });
            }

            return new DatabaseStructure { Tables = tables.Values.ToList() };
        }

        /// <summary>The differences of <paramref name="current"/> against <paramref name="expected"/>; names compare ignoring case.</summary>
        public CompareDatabaseStructuresResult CompareDatabaseStructures(DatabaseStructure current, DatabaseStructure expected)
        {
            var result = new CompareDatabaseStructuresResult();
            // ToDictionary throws if two current tables have names that differ only in case.
            var currentTables = current.Tables.ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);
            var expectedNames = new HashSet<string>(expected.Tables.Select(t => t.Name), StringComparer.OrdinalIgnoreCase);

            foreach (var expectedTable in expected.Tables)
            {
                if (!currentTables.TryGetValue(expectedTable.Name, out var currentTable))
                {
                    result.Differences.Add(new DatabaseStructureDifference { DifferenceType = DatabaseStructureDifferenceType.MissingTable, TableName = expectedTable.Name });
                    continue;
                }

                var currentColumns = currentTable.Columns.ToDictionary(c => c.Name, StringComparer.OrdinalIgnoreCase);
                foreach (var expectedColumn in expectedTable.Columns)
                {
                    // Each matched column is removed, so the columns left after this loop exist
                    // only in the current table.
                    if (!currentColumns.Remove(expectedColumn.Name, out var currentColumn))
                    {
                        result.Differences.Add(new DatabaseStructureDifference { DifferenceType = DatabaseStructureDifferenceType.MissingColumn, TableName = expectedTable.Name, ColumnName = expectedColumn.Name, Expected = expectedColumn.ToString() });
                    }
                    else if (!string.Equals(currentColumn.ToString(), expectedColumn.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        // For example, expected "nvarchar(50) NOT NULL" against current
                        // "nvarchar(100) NOT NULL" gives a ChangedColumn holding both texts.
                        // Because the comparison ignores case, "NVARCHAR(50) NOT NULL" would
                        // match.
                        result.Differences.Add(new DatabaseStructureDifference { DifferenceType = DatabaseStructureDifferenceType.ChangedColumn, TableName = expectedTable.Name, ColumnName = expectedColumn.Name, Expected = expectedColumn.ToString(), Current = currentColumn.ToString() });
                    }
                }

                // These are the columns the loop above did not remove.
                foreach (var additional in currentColumns.Values)
                    result.Differences.Add(new DatabaseStructureDifference { DifferenceType = DatabaseStructureDifferenceType.AdditionalColumn, TableName = currentTable.Name, ColumnName = additional.Name, Current = additional.ToString() });
            }

            // Extra tables are added after the differences of all expected tables.
            foreach (var additionalTable in current.Tables.Where(t => !expectedNames.Contains(t.Name)))
                result.Differences.Add(new DatabaseStructureDifference { DifferenceType = DatabaseStructureDifferenceType.AdditionalTable, TableName = additionalTable.Name });

            // Identical structures give an empty Differences list.
            return result;
        }
    }
}
