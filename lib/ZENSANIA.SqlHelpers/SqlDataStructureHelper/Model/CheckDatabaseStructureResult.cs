using System.Collections.Generic;

namespace ZENSANIA.SqlDataStructureHelper.Model
{
    /// <summary>Outcome of checking the database against the shipped master data structure.</summary>
    public class CheckDatabaseStructureResult
    {
        public bool MasterDataStructureExists { get; set; }

        public List<DatabaseStructureDifference> Differences { get; set; } = new List<DatabaseStructureDifference>();
    }
}
