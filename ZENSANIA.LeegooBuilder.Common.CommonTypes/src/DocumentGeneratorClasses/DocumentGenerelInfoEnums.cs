using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Cursor status
/// 
/// - CursorInDocument
/// - CursorInTable
/// - CursorInHeader
/// - CursorInField
/// 
/// </summary>
public static class DocumentGenerelInfoEnums
{

    /// <summary>
    /// Cursor status
    /// </summary>
    [Flags]
    public enum CursorStatus
    {
        /// <summary>
        /// Cursor in document
        /// </summary>
        CursorInDocument,
        /// <summary>
        /// Cursor in table
        /// </summary>
        CursorInTable,
        /// <summary>
        /// Cursor in header
        /// </summary>
        CursorInHeader,
        /// <summary>
        /// Cursor in field
        /// </summary>
        CursorInField
    }
}
