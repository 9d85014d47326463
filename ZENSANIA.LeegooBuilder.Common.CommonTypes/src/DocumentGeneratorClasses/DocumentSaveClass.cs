/*
 * Settable options for saving a document: name and remark, two languages, an optional profile,
 * overwrite and repetition-area flags, and integer codes for the document type and the dialog
 * result.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Argument object for the document save flow.
    /// </summary>
    public class DocumentSaveClass
    {
        public bool NewRepetitionArea { get; set; }
        public bool Overwrite { get; set; }
        public string? DocumentName { get; set; }
        public string? DocumentRemark { get; set; }
        /// <summary>
        /// The container is typed as object, so the receiver must know its concrete type.
        /// </summary>
        public object? DocumentContainer { get; set; }
        public string? FirstLanguage { get; set; }
        public string? SecondLanguage { get; set; }
        public Guid? ProfileId { get; set; }
        public string MultipleCallableFlag { get; set; }
        public int DocumentType { get; set; }
        public int DialogThreeButtonResult { get; set; }
        public bool UseMultipleCallableFlags { get; set; }
    }
}
