/*
 * Tracks nested document generation as an immutable stack of frames carried in the Scope. Enter
 * pushes a frame unless too many equal frames are already present. The WithStack overloads add the
 * formatted stack to an error's detailed message, but only once, so the innermost stack survives
 * as the error propagates outward.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public static class DocumentNestingGuard
{
    private const string StackMarker = "Stack:";

    public static Result<Scope> Enter(
        Environment env,
        Scope scope,
        DocumentNestingKind kind,
        string key)
    {
        var frame = new DocumentNestingFrame(kind, key);
        var stack = scope.DocumentNestingStack ?? ImmutableStack<DocumentNestingFrame>.Empty;
        var max = env.MaxDocumentRecursionDepth;

        // Checks before pushing, so a frame may appear up to max+1 times: with max 2, counts 0 to
        // 2 push and a count of 3 fails.
        if (stack.Count(f => f == frame) > max)
            return new Error<Scope>($"Document nesting recursion detected: {frame} already on stack (Max={max})");

        // The with-copy leaves the caller's scope untouched, so sibling generations never see this
        // frame.
        return scope with { DocumentNestingStack = stack.Push(frame) };
    }

    /// <summary>Appends the current nest stack once (inner-most failure wins — do not wrap propagated errors).</summary>
    public static Error WithStack(
        Error error,
        Scope scope)
    {
        if (error is null) return error;

        var stack = scope.DocumentNestingStack;
        // The marker check is what keeps outer callers from appending a second, shorter stack.
        if (stack is null || stack.IsEmpty || ContainsStack(error.ShortMessage) || ContainsStack(error.DetailedMessage))
            return error;

        var block = $"{StackMarker}\n{FormatStack(stack)}";
        var detail = string.IsNullOrWhiteSpace(error.DetailedMessage)
            ? block
            : $"{error.DetailedMessage.Trim()}\n{block}";

        return new Error(error.ShortMessage, detail, null);
    }

    /// <summary>
    /// Appends the nest stack when the result is an <see cref="ErrorResult"/>.
    /// Apply to string/byte processing results returned from nested generators.
    /// </summary>
    public static ProcessingResult WithStack(ProcessingResult result, Scope scope)
    {
        if (result is not ErrorResult er) return result;

        return new ErrorResult(WithStack(er.Error, scope));
    }

    public static string FormatStack(ImmutableStack<DocumentNestingFrame> stack)
    {
        if (stack.IsEmpty) return "(empty)";

        // ImmutableStack enumerates top-first, so Reverse lists the outermost frame first: pushing
        // A then B prints "A\n → B".
        return string.Join("\n → ", stack.Reverse().Select(f => f.ToString()));
    }

    private static bool ContainsStack(string? text) =>
        !string.IsNullOrEmpty(text) && text.Contains(StackMarker, StringComparison.Ordinal);
}
