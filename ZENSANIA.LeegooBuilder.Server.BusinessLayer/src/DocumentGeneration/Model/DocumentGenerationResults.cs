/*
 * Records derived from ProcessingResult carry a field code, a boolean with an optional reason,
 * nothing, or another result tagged with an author.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model
{
    public record MergeFieldResult(string FieldCode) : ProcessingResult;

    public record EvaluationResult(bool Value, string? Reason) : ProcessingResult;

    public record DummyResult : ProcessingResult
    {
    }

    public record TrackedChangeResult(string Author, ProcessingResult Result) : ProcessingResult;
}
