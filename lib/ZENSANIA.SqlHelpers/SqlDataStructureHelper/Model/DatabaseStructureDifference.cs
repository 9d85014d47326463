namespace ZENSANIA.SqlDataStructureHelper.Model
{
    /// <summary>One difference of the current structure against the expected one.</summary>
    public class DatabaseStructureDifference
    {
        public DatabaseStructureDifferenceType DifferenceType { get; set; }

        public string TableName { get; set; }

        /// <summary>Null for a table difference.</summary>
        public string ColumnName { get; set; }

        public string Expected { get; set; }

        public string Current { get; set; }
    }
}
