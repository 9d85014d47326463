using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Result object of the cross-document proposal merge.
/// </summary>
public class MergeProposalDocumentsResult
{
    /// <summary>
    /// Id of the document the merge produced.
    /// </summary>
    public Guid DocumentId { get; set; }
    /// <summary>
    /// True when a script stopped the merge, so no full result should be expected.
    /// </summary>
    public bool WasCancelledByScript { get; set; }
    public bool HasSkippedDocuments { get; set; }
    /// <summary>
    /// Text explaining a cancellation or skipped documents.
    /// </summary>
    public string Reason { get; set; }

    /// <summary>Term of the error returned when a document could not be converted for merging.</summary>
    public const string ErrorsWhileConvertingDocuments = nameof(ErrorsWhileConvertingDocuments);
}
