using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Repetition area type
/// 
/// - Attribute
/// - Configuration
/// - TableOfContent
/// 
/// </summary>
public static class DocumentRepetitionAreaTypeEnums
{

    /// <summary>
    /// Repetition area type index
    /// </summary>
    [Flags]
    public enum TypeIndex
    {
        /// <summary>
        /// Attribute
        /// </summary>
        Attribute = 1,
        /// <summary>
        /// Configuration
        /// </summary>
        Configuration = 2,
        /// <summary>
        /// Table of content
        /// </summary>
        TableOfContent = 3,
    }
}
