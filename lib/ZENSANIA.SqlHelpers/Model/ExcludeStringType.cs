namespace ZENSANIA.SqlServerAndDatabaseHelper.Model.Enums
{
    /// <summary>How ExcludeTablesString is matched against a table name.</summary>
    public enum ExcludeStringType
    {
        Exact = 10,
        Contains = 20,
        StartsWith = 30,
        EndsWith = 40,
        Regex = 50
    }
}
