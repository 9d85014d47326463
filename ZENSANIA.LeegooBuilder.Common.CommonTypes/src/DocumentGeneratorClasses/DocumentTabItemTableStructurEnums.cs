namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Table structure tab item
/// 
/// - TableStructure
/// 
/// </summary>
public static class DocumentTabItemTableStructurEnums
{

    /// <summary>
    ///  Tab index
    /// </summary>
    [Flags]
    public enum TabIndex
    {
        /// <summary>
        /// Table structure
        /// </summary>
        TableStructure
    }
}
