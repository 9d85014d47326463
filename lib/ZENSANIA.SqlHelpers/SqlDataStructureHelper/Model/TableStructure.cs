/*
 * A table in a database structure: its name and its columns, a list that starts empty.
 */
using System.Collections.Generic;

namespace ZENSANIA.SqlDataStructureHelper.Model
{
    public class TableStructure
    {
        public string Name { get; set; }

        public List<ColumnStructure> Columns { get; set; } = new List<ColumnStructure>();
    }
}
