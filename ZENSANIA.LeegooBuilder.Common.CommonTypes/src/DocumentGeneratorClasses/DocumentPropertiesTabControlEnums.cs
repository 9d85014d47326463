namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Properties tab control
/// 
/// - Settings
/// - QueryConditionTreeView
/// - AttributeOptions
/// - Optimize
/// - CellProperties
/// - RowProperties
/// </summary>
public static class DocumentPropertiesTabControlEnums
{

    /// <summary>
    /// Tab page
    /// </summary>
    [Flags]
    public enum TabPage
    {
        /// <summary>
        /// Settings
        /// </summary>
        Settings,
        /// <summary>
        /// Query condition tree view
        /// </summary>
        QueryConditionTreeView,
        /// <summary>
        /// Attribute options
        /// </summary>
        AttributeOptions,
        /// <summary>
        /// Optimize
        /// </summary>
        Optimize,
        /// <summary>
        /// Cell properties
        /// </summary>
        CellProperties,
        /// <summary>
        /// Row properties
        /// </summary>
        RowProperties
    }
}
