namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Substitute and query fields
/// 
/// - SubstituteHeaderField
/// - SubstituteConfigurationField
/// - LocalAttributeField
/// - GlobalAttributeField
/// - RepetitionAreaField
/// - FunctionField
/// - GlobalAttributeProperties
/// - TableOfContent
/// - QueryField
/// </summary>
public static class DocumentSubstituteAndQueryFieldsEnums
{

    /// <summary>
    /// Substitute field
    /// </summary>
    [Flags]
    public enum SubstituteFieldTabIndex
    {
        /// <summary>
        /// Substitute header field
        /// </summary>
        SubstituteHeaderField,
        /// <summary>
        /// Substitute configuration field
        /// </summary>
        SubstituteConfigurationField,
        /// <summary>
        /// Local attribute field
        /// </summary>
        LocalAttributeField,
        /// <summary>
        /// Global attribute field
        /// </summary>
        GlobalAttributeField,
        /// <summary>
        /// Repetition area field
        /// </summary>
        RepetitionAreaField,
        /// <summary>
        /// Function field
        /// </summary>
        FunctionField,
        /// <summary>
        /// Global attribute properties
        /// </summary>
        GlobalAttributeProperties,
        /// <summary>
        /// Table of content
        /// </summary>
        TableOfContent,
        /// <summary>
        /// Query field
        /// </summary>
        QueryField
    }
}
