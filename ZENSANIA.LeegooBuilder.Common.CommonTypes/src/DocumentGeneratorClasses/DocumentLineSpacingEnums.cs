using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Line spacing
/// 
/// - SIMPLE_LINESPACING
/// - ONEANDAHALF_LINESPACING
/// - DOUBLE_LINESPACING
/// - MULTIPLE_LINESPACING
/// - ATLEAST_LINESPACING
/// - EXACTLY_LINESPACING
/// 
/// </summary>
public static class DocumentLineSpacingEnums
{

    /// <summary>
    /// Line spacing
    /// </summary>
    [Flags]
    public enum LineSpacing
    {
        /// <summary>
        /// Simple line spacing
        /// </summary>
        SIMPLE_LINESPACING,
        /// <summary>
        /// One and a half line spacing
        /// </summary>
        ONEANDAHALF_LINESPACING,
        /// <summary>
        /// Double line spacing
        /// </summary>
        DOUBLE_LINESPACING,
        /// <summary>
        /// Multiple line spacing
        /// </summary>
        MULTIPLE_LINESPACING,
        /// <summary>
        /// At least line spacing
        /// </summary>
        ATLEAST_LINESPACING,
        /// <summary>
        /// Exactly line spacing
        /// </summary>
        EXACTLY_LINESPACING
    }
}
