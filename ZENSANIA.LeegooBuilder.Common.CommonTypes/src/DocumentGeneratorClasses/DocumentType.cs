using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Document type
/// 
/// - ProposalDocument
/// - RepetitionAreaDocument
/// - TemplateDocument
/// - DocumentSet
/// 
/// </summary>
public static class DocumentTypeEnums
{
    /// <summary>
    /// Document type
    /// </summary>
    [Flags]
    public enum DocumentType
    {
        /// <summary>
        /// Proposal document
        /// </summary>
        ProposalDocument = 1,
        /// <summary>
        /// Repetition area document
        /// </summary>
        RepetitionAreaDocument = 2,
        /// <summary>
        /// Template document
        /// </summary>
        TemplateDocument = 3,
        /// <summary>
        /// Document set
        /// </summary>
        DocumentSet = 4,
        Longtext = 5
    }
}
