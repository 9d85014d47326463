namespace ZENSANIA.SqlDataStructureHelper.Model
{
    /// <summary>Which tables a structure read takes: all user tables, or the master data tables (STAMM_*).</summary>
    public enum TableRange
    {
        All,
        MasterData
    }
}
