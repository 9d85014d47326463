/*
 * Describes a complement table by name, primary key names and columns. The constructor turns a
 * null key list into an empty one and always starts with no columns.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ComplementTables
{
    public class TableInfoItem
    {
        public TableInfoItem(string name, List<string> primaryKeys = null)
        {
            Name = name;
            PrimaryKeys = primaryKeys ?? new List<string>();
            Columns = new List<ColumnInfoItem>();
        }
        public string Name { get; set; }

        public List<string> PrimaryKeys { get; set; }

        public List<ColumnInfoItem> Columns { get; set; }
    }
}
