namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Query condition table structure
/// 
/// - Table
/// - TableRow
/// - HeaderCell
/// - DataCell
/// </summary>
public static class DocumentQueryConditionTableStructureEnums
{

    /// <summary>
    /// QueryCondition
    /// </summary>
    [Flags]
    public enum QueryConditionTableStructure
    {
        /// <summary>
        /// Table
        /// </summary>
        Table,
        /// <summary>
        /// Table row
        /// </summary>
        TableRow,
        /// <summary>
        /// Header cell
        /// </summary>
        HeaderCell,
        /// <summary>
        /// Data cell
        /// </summary>
        DataCell
    }
}
