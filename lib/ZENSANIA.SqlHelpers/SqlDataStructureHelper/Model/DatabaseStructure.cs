using System.Collections.Generic;

namespace ZENSANIA.SqlDataStructureHelper.Model
{
    /// <summary>The tables and columns of a database.</summary>
    public class DatabaseStructure
    {
        public List<TableStructure> Tables { get; set; } = new List<TableStructure>();
    }
}
