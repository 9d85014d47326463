/*
 * Holds the differences found by comparing two database structures; the list starts empty.
 */
using System.Collections.Generic;

namespace ZENSANIA.SqlDataStructureHelper.Model
{
    public class CompareDatabaseStructuresResult
    {
        public List<DatabaseStructureDifference> Differences { get; set; } = new List<DatabaseStructureDifference>();
    }
}
