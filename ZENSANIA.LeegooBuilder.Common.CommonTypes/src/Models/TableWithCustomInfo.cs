/*
 * Extends Table with a CustomTableInfo slot. The constructor copies only the table name, indexes
 * and columns from a given table; CloneFromTable wraps a clone of the source and then calls
 * AcceptChanges on the result.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class TableWithCustomInfo : Table
{
    public TableWithCustomInfo(Table table)
    {
        TableName = table.TableName;
        Indexes = table.Indexes;
        Columns = table.Columns;
    }

    public CustomTableInfo CustomTableInfo { get; set; }

    public static TableWithCustomInfo CloneFromTable(Table sourceTable)
    {
        var result = new TableWithCustomInfo(sourceTable.Clone() as Table);
        result.AcceptChanges();
        return result;
    }
}
