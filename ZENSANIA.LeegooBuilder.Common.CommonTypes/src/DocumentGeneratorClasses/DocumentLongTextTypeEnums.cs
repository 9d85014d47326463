using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Long text type
    /// 
    /// - ElementDocument
    /// - ComponentDocument
    /// - ReferenceDocument
    /// - ProposalNote
    /// - ProjectNote
    /// </summary>
    public static class DocumentLongTextTypeEnums
    {
        /// <summary>
        /// Long text type
        /// </summary>
        [Flags]
        public enum LongTextType
        {
            /// <summary>
            /// Element document
            /// </summary>
            ElementDocument = 1,
            /// <summary>
            /// Component document
            /// </summary>
            ComponentDocument = 2,
            /// <summary>
            /// Reference document
            /// </summary>
            ReferenceDocument = 3,
            /// <summary>
            /// Proposal note
            /// </summary>
            ProposalNote = 4,
            /// <summary>
            /// Project note
            /// </summary>
            ProjectNote = 5
        }
    }
}
