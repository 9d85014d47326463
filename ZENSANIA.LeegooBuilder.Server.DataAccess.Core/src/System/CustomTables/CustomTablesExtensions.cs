/*
 * Builds an empty DataTable schema from a table's columns, and wraps the changed rows of a filled
 * DataTable into a ResultData.
 */
using System;
using System.Data;
using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    public static class CustomTablesExtensions
    {
        public static DataTable ToDataTable(this Table table)
        {
            return table.ToDataTable(table.Columns);
        }

        public static DataTable ToDataTable(this Table table, Columns columns)
        {
            // The table uses the invariant culture, and one column is added per Column in the
            // given order.
            var tbl = new DataTable() { Locale = CultureInfo.InvariantCulture};
            tbl.TableName = table.TableName;
            tbl.Clear();

            foreach (var col in columns)
            {
                // DataColumn does not accept Nullable types, so a type such as int? is unwrapped
                // to int.
                var cl = new DataColumn(col.ColumnName, Nullable.GetUnderlyingType(col.DataType) ?? col.DataType);
                tbl.Columns.Add(cl);
            }
            return tbl;
        }

        public static ResultData ToResultData(this Table table, DataTable resultTable)
        {
            // GetChanges returns null when the table has no added, changed or deleted rows, so
            // Changes may be null.
            var changes = resultTable.GetChanges();


            return new ResultData(table) { Changes = changes };
        }
    }
}
