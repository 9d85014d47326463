/*
 * Turns a long-text instruction into processed document content, either a catalogue text preserve
 * looked up by catalogue id or the long text of the scope's current configuration item. Solve
 * picks one of four paths from IsPreserve and Unformatted. Each path shares a loader that returns
 * either an early result (delete, error or evaluation) or an Aspose Words document. The wrapper
 * then returns that document as a sub-document with an interactive-area hint, or as plain text.
 * Loading falls back once to the scope's second language, then runs the document through
 * InstructionProcessor under a narrowed scope and nesting guard, and trims it if the instruction
 * asks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Aspose.Words;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class ElementTextSolver
{
    /// <summary>
    /// Must be assigned before Solve runs, because both loaders call Process on it to expand
    /// instructions inside the loaded document.
    /// </summary>
    public InstructionProcessor InstructionProcessor { get; set; }

    private readonly ISysCodesService _sysCodesService;
    private readonly LongTextLoader   _longTextLoader;

    public ElementTextSolver(ISysCodesService sysCodesService, LongTextLoader longTextLoader)
    {
        _sysCodesService = sysCodesService;
        _longTextLoader = longTextLoader;
    }

    public ProcessingResult Solve(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        // Preserve plus unformatted goes to SolveUnformattedPreserve; preserve alone goes to
        // SolveFormattedPreserve; the two component-text methods split the same way.
        if (ins.IsPreserve)
            return ins.Unformatted ? SolveUnformattedPreserve(log, env, scope, ins) : SolveFormattedPreserve(log, env, scope, ins);
        return ins.Unformatted ? SolveUnformattedComponentText(log, env, scope, ins) : SolveFormattedComponentText(log, env, scope, ins);
    }

    private ProcessingResult SolveFormattedPreserve(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        var (emergencyResult, doc) = SolvePreserve(log, env, scope, ins);
        // A non-null first item is an already decided delete, error or evaluation result and is
        // passed on unchanged.
        if (emergencyResult != null) return emergencyResult;
        if (doc == null)                     return new ErrorResult(new Error("Document is null"));

        // The hint tags the sub-document with the catalogue id, numeric text type and requested
        // language.
        var hint = new InteractiveAreaInfo
        {
            Type            = InteractionType.TextPreserve,
            ID              = ins.CatalogueId,
            TextElementType = GetTextType(ins),
            Language        = ins.Language
        };

        log.Update($"Text preserve processed [{hint.ID}, {hint.Language}, {ins.TextType}]");

        return new SubDocumentResult(hint, doc);
    }

    private ProcessingResult SolveUnformattedPreserve(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        var (emergencyResult, doc) = SolvePreserve(log, env, scope, ins);
        if (emergencyResult != null) return emergencyResult;
        if (doc == null) return new ErrorResult(new Error("Document is null"));

        // Flattens the processed document to its text content, so all formatting is dropped.
        var content = doc.GetTextContent();

        log.Update($"Text preserve processed [{ins.CatalogueId}, {ins.Language}, {ins.TextType}]");

        return new TextResult(content);
    }

    /// <summary>
    /// Exactly one tuple member is non-null on return: either a ready result, or a loaded,
    /// processed and optionally trimmed document.
    /// </summary>
    private (ProcessingResult Result, Document doc) SolvePreserve(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        try
        {
            var stopwatch = Stopwatch.StartNew();

            var   type = GetTextType(ins);
            log.Info("Text type determined", stopwatch);

            var node = log.Info($"Loading text preserve '{ins.CatalogueId}' (type: {type}, language: {ins.Language})");
            var doc  = _longTextLoader.GetTextPreserveDocument(node, ins.CatalogueId, type, ins.Language);

            if (doc == null)
            {
                var warn = $"Missing text preserve '{ins.CatalogueId}' (type: {type}, language: {ins.Language})";
                // When the requested language already is the second language there is nothing to
                // fall back to, so the text element is deleted.
                if (ins.Language == scope.LanguageOptions.Second)
                {
                    log.Error(warn);
                    return (new DeleteResult(DeleteMode.TextElement), null);
                }
                log.Info(warn);
                log.Info($"Attempting to load text preserve in second language (language: {scope.LanguageOptions.Second})", stopwatch);
                node = log.Info($"Loading text preserve '{ins.CatalogueId}' (type: {type}, language: {ins.Language})");
                // Retries once with the scope's second language; the warning still names the
                // originally requested language.
                doc  = _longTextLoader.GetTextPreserveDocument(node, ins.CatalogueId, type, scope.LanguageOptions.Second);
                if (doc == null)
                {
                    log.Error(warn);
                    return (new DeleteResult(DeleteMode.TextElement), null);
                }
            }

            node.Update($"Text preserve '{ins.CatalogueId}' loaded", stopwatch);

            // Stamps the document's built-in Title with the instruction text and Template with the
            // catalogue id.
            doc.BuiltInDocumentProperties.Title    = ins.ToString();
            doc.BuiltInDocumentProperties.Template = ins.CatalogueId;

            // The nested scope starts at the current configuration item and puts the instruction's
            // language first, even when the text came from the second-language fallback.
            scope = scope with
            {
                EntryPoint = scope.ConfigurationItem,
                LanguageOptions = InstructionRules.WithFirstLanguage(scope.LanguageOptions, ins.Language)
            };

            (var guardError, scope) = DocumentNestingGuard.Enter(
                env,
                scope,
                DocumentNestingKind.PreserveText,
                $"{ins.CatalogueId}:{type}:{ins.Language}");
            // A guard error stops processing before the nested instructions run.
            if (guardError != null)
            {
                log.Error(guardError.ShortMessage);
                return (new ErrorResult(guardError), null);
            }

            var  error            = InstructionProcessor.Process(log, env, scope, doc);
            if (error != null)    return (new ErrorResult(error), null);

            // Checked after processing so a cancellation raised meanwhile surfaces as an exception
            // rather than a returned document.
            env.CancellationToken.ThrowIfCancellationRequested();

            if (ins.Trim) doc.Trim();

            return (null, doc);
        }
        catch (OperationCanceledException) when (env.CancellationToken.IsCancellationRequested)
        {
            // Only cancellation of this run's token propagates to the caller.
            throw;
        }
        catch (Exception error)
        {
            // Any other exception, including an OperationCanceledException not tied to env's
            // token, is logged and turned into an ErrorResult.
            log.Error(error);
            return (new ErrorResult(new Error(error)), null);
        }
    }


    private ProcessingResult SolveFormattedComponentText(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        var (emergencyResult, doc) = SolveComponentText(log, env, scope, ins);
        if (emergencyResult != null) return emergencyResult;

        var hint = new InteractiveAreaInfo
        {
            Type            = InteractionType.ComponentText,
            ID              = scope.ConfigurationItem?.ComponentID.ToString(),
            TextElementType = GetTextType(ins),
            Language        = ins.Language
        };

        log.Update($"Component text processed [{scope.ConfigurationItem?.Position}, {ins.Language}, {ins.TextType}]");

        return new SubDocumentResult(hint, doc);
    }

    private ProcessingResult SolveUnformattedComponentText(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        var (emergencyResult, doc) = SolveComponentText(log, env, scope, ins);
        if (emergencyResult != null) return emergencyResult;
        // Only the unformatted path checks for a null document before extracting text.
        if (doc == null) return new ErrorResult(new Error("Document is null"));

        var txt = doc.GetTextContent();

        log.Update($"Component text processed [{scope.ConfigurationItem?.Position}, {ins.Language}, {ins.TextType}]");

        return new TextResult(txt);
    }

    private (ProcessingResult Result, Document doc) SolveComponentText(LogNode log, Environment env, Scope scope, LongtextInstruction ins)
    {
        try
        {
            var stopwatch = Stopwatch.StartNew();

            var type = GetTextType(ins);
            log.Info("Text type determined", stopwatch);

            // In evaluation mode nothing is loaded; the check against the proposal's key info
            // becomes the early result.
            if (scope.IsEvaluation)
                return CheckHasLongtext(env, scope, ins, type);

            var node = log.Info("Loading component text...");
            var doc  = _longTextLoader.GetLongTextDocument(node, env, scope, scope.ConfigurationItem, type, ins.Language);

            if (doc == null)
            {
                log.Info($"No component text found (type: {type}, language: {ins.Language})");
                // Unlike the preserve path, a missing text is logged only as info before the
                // element is deleted.
                if (ins.Language == scope.LanguageOptions.Second) return (new DeleteResult(DeleteMode.TextElement), null);
                var secondNode = log.Info($"Loading in second language (language: {scope.LanguageOptions.Second})", stopwatch);
                doc  = _longTextLoader.GetLongTextDocument(secondNode, env, scope, scope.ConfigurationItem, type, scope.LanguageOptions.Second);

                if (doc == null)
                {
                    log.Info($"No component text found (type: {type}, language: {scope.LanguageOptions.Second})");
                    return (new DeleteResult(DeleteMode.TextElement), null);
                }
            }

            node.Update($"Component text loaded", stopwatch);

            // Same narrowing as for preserves: entry point becomes the configuration item and the
            // instruction's language goes first.
            scope = scope with
            {
                EntryPoint = scope.ConfigurationItem,
                LanguageOptions = InstructionRules.WithFirstLanguage(scope.LanguageOptions, ins.Language)
            };

            (var guardError, scope) = DocumentNestingGuard.Enter(
                env,
                scope,
                DocumentNestingKind.ComponentText,
                $"{scope.ConfigurationItem?.Position}:{type}:{ins.Language}");
            // Here the nesting key is built from the item's position, text type and language, for
            // example position 3, type 2 and a language code give "3:2:" followed by that code.
            if (guardError != null)
            {
                log.Error(guardError.ShortMessage);
                return (new ErrorResult(guardError), null);
            }

            // Processing logs under a new child node so its timings are grouped separately from
            // loading.
            node       = log.Info("Processing text...", stopwatch);
            var error  = InstructionProcessor.Process(node, env, scope, doc);
            if (error != null) return (new ErrorResult(error), null);

            env.CancellationToken.ThrowIfCancellationRequested();

            node.Update("Component text processed", stopwatch);

            // Trimming happens last, after nested instructions have been expanded.
            if (ins.Trim)
            {
                doc.Trim();
                log.Info("Component text trimmed", stopwatch);
            }

            return (null, doc);
        }
        catch (OperationCanceledException) when (env.CancellationToken.IsCancellationRequested)
        {
            throw;
        }
        catch (Exception error)
        {
            log.Error(error);
            return (new ErrorResult(new Error(error)), null);
        }
    }

    /// <summary>
    /// Maps the instruction's text type name to a numeric sys code from the list for the
    /// instruction's language.
    /// </summary>
    private int GetTextType(LongtextInstruction ins)
    {
        var codes = _sysCodesService.GetSysCodes("TEXTBAUSTEINART", ins.Language);

        SysCodeItem code;
        // With no text type given, the lowest code wins: codes 2, 3 and 5 yield 2; otherwise the
        // code whose ShortText matches exactly is used.
        if (ins.TextType == null)
            code = codes.MinBy(x => x.Code);
        else
            code = codes.FirstOrDefault(x => x.ShortText == ins.TextType);

        // An unmatched name, or no code found, falls back to type 1.
        return code?.Code ?? 1;
    }

    /// <summary>
    /// Answers only whether the component has a long text, without loading it; the document member
    /// is always null.
    /// </summary>
    private static (ProcessingResult result, Document doc) CheckHasLongtext(Environment env, Scope scope, LongtextInstruction ins, int type)
    {
        // The lookup key is component id, language and type; a missing dictionary or key both
        // reach the false branch through the null-conditional comparison.
        if (env.Proposal.Configuration.LongtextKeyInfo?.TryGetValue((scope.ConfigurationItem.ComponentID, ins.Language, type), out var longtext) != true)
            return (new EvaluationResult(false, "No Longtext Identifier for this component"), null);

        // The text counts as present if any one of the three nullable entries has a value.
        if (!longtext.Item3.HasValue && !longtext.Item2.HasValue && !longtext.Item1.HasValue)
            return (new EvaluationResult(false, "Component has no Longtext"), null);

        return (new EvaluationResult(true, "Component has Longtext"), null);
    }
}
