/*
 * Expands a ForEach instruction into one combined result. Candidate configuration items are taken
 * from a walk of the current item's tree branch. An optional filter instruction narrows them, and
 * the body instruction is then solved once per remaining item, either inline or in parallel.
 * Results are put back in tree order and merged into plain text or into a new Aspose.Words
 * document. Child instructions go through the optional hook first and otherwise through
 * InstructionProcessor, which must be set when the hook is absent or returns null.
 */
using System.Collections.Concurrent;
using Aspose.Words;
using Aspose.Words.Fields;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;
using LogNode = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.LogNode;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

/// <summary>
/// Stateless apart from its two settable properties, so one instance can serve concurrent Solve
/// calls as long as those properties are not changed meanwhile.
/// </summary>
public class ForEachSolver {

    public InstructionProcessor InstructionProcessor { get; set; }

    /// <summary>
    /// When set, the hook is tried first for both filter and body instructions; a null return falls
    /// back to InstructionProcessor.
    /// </summary>
    internal Func<LogNode, Environment, Scope, Instruction, ProcessingResult>? SolveInstructionHook { get; set; }

    /// <summary>
    /// Returns empty text when there is no body or no item passes, and returns the body error when
    /// any item fails. Cancellation of the environment token is rethrown, and every other exception
    /// is logged and wrapped in an ErrorResult.
    /// </summary>
    public ProcessingResult Solve(LogNode log, Environment env, Scope scope, ForEachInstruction ins) {
        try {
            env.CancellationToken.ThrowIfCancellationRequested();
            // The returned child node is reassigned to log, so all later entries nest under this
            // ForEach entry.
            log = log.Info("Solving ForEach...");

            if (ins.Body == null) {
                log.Warn("ForEach has no Body");
                return new TextResult(string.Empty);
            }

            List<ConfigurationItem> candidates = SelectCandidates(log, env, scope, ins);
            log.Info($"{candidates.Count} candidates after entry selection");
            env.CancellationToken.ThrowIfCancellationRequested();

            List<ConfigurationItem> components = FilterComponents(log, env, scope, ins, candidates);
            if (components.Count == 0) {
                log.Warn("ForEach has no components to process");
                return new TextResult(string.Empty);
            }
            log.Info($"{components.Count} components after filter");
            env.CancellationToken.ThrowIfCancellationRequested();

            var (error, results) = ProcessBodies(log, env, scope, ins.Body, components);
            if (error != null)
                return error;
            env.CancellationToken.ThrowIfCancellationRequested();

            return Combine(log, results, ins.Separator, ins.CustomSeparator);
        } catch (OperationCanceledException) when (env.CancellationToken.IsCancellationRequested) {
            throw;
        } catch (Exception e) {
            log.Error(e);
            return new ErrorResult(new Error(e));
        }
    }

    // Solves a child instruction through the hook when one is set, otherwise through the instruction processor.
    private ProcessingResult SolveChild(LogNode log, Environment env, Scope scope, Instruction instruction)
        => SolveInstructionHook?.Invoke(log, env, scope, instruction)
           ?? InstructionProcessor.SolveInstruction(log, env, scope, instruction);

    /// <summary>
    /// Returns either one error with an empty list or all body results ordered by AbsolutePosition.
    /// For example, items at absolute positions 7, 3 and 5 may finish in any order but come back as
    /// 3, 5, 7.
    /// </summary>
    private (ErrorResult?, IReadOnlyList<ProcessingResult>) ProcessBodies(
        LogNode log,
        Environment env,
        Scope scope,
        Instruction body,
        IReadOnlyList<ConfigurationItem> components) {
        var errors = new ConcurrentBag<ErrorResult>();
        var results = new ConcurrentDictionary<int, ProcessingResult>();
        // With multithreading disabled, each item runs inside this loop. Otherwise, closures are
        // collected and run together after the loop.
        bool runSingleThreaded = env.GenerationOptions.DisableMultiThreading;
        var parallelActions = new List<Action>();
        foreach (ConfigurationItem item in components) {
            env.CancellationToken.ThrowIfCancellationRequested();
            // Each closure captures its own iteration's item, because the foreach variable is
            // fresh per iteration.
            void ProcessItem() {
                env.CancellationToken.ThrowIfCancellationRequested();
                var itemLog = log.Info($"[{item.Position}] processing Body...");

                // Both ConfigurationItem and EntryPoint point to the item. A nested ForEach in the
                // body therefore selects candidates from this item's branch.
                var itemScope = scope.CreateChild() with {
                    ConfigurationItem = item,
                    EntryPoint = item,
                };

                ProcessingResult result = SolveChild(itemLog, env, itemScope, body);
                env.CancellationToken.ThrowIfCancellationRequested();

                if (result is ErrorResult error) {
                    errors.Add(error);
                    itemLog.Error("Error while processing component: " + error.Error.ShortMessage);
                } else
                    // Insert-or-overwrite keyed by the absolute tree position, so each component contributes once.
                    results.AddOrUpdate(item.AbsolutePosition, result, (_, _) => result);
            }

            if (runSingleThreaded)
                ProcessItem();
            else
                parallelActions.Add(ProcessItem);
        }
        if (!runSingleThreaded && parallelActions.Count > 0)
            // Token-aware bulk dispatch: a cancellation skips the item bodies that have not started yet.
            Parallel.Invoke(new ParallelOptions { CancellationToken = env.CancellationToken }, parallelActions.ToArray());
        // Checked again after the parallel run, so a cancellation raised while bodies ran is not
        // returned as partial results.
        env.CancellationToken.ThrowIfCancellationRequested();

        // Any single error discards every successful result. The bag has no defined order, so in a
        // parallel run the returned error is not necessarily the one with the lowest tree
        // position.
        if (!errors.IsEmpty)
            return (errors.ToArray()[0], Array.Empty<ProcessingResult>());
        // Restore the tree order of the components.
        var results_ = results.OrderBy(x => x.Key).Select(x => x.Value).ToList();
        return (null, results_);
    }

    /// <summary>
    /// Candidate pool: an in-depth walk of the branch of the scope's current
    /// component, including the entry component with the flag OFF and without
    /// it with the flag ON. A missing tree item degrades to the empty list.
    /// </summary>
    private static List<ConfigurationItem> SelectCandidates(LogNode log, Environment env, Scope scope, ForEachInstruction ins) {
        // Each null-conditional step covers a missing tree item, branch or walk, and any of them
        // ends in null.
        List<ConfigurationItem>? candidates = scope.ConfigurationItem.TreeItem?.Branch()?
            .InDepth?
            .ToList();
        candidates ??= new List<ConfigurationItem>();
        // Skip(1) drops the first item of the walk; on an empty list the result stays empty.
        if (ins.ExcludeEntryComponent)
            candidates = candidates.Skip(1).ToList();

        log.Info($"Subtree candidates: {candidates.Count} (ExcludeEntryComponent={ins.ExcludeEntryComponent})");
        return candidates;
    }

    /// <summary>
    /// Evaluates the ComponentFilter instruction per candidate on a clean
    /// evaluation scope. A candidate passes only if the filter yields a true
    /// evaluation result; an error result is logged and the candidate is left out.
    /// Without a filter all candidates pass.
    /// </summary>
    private List<ConfigurationItem> FilterComponents(LogNode log, Environment env, Scope scope, ForEachInstruction ins, List<ConfigurationItem> candidates) {
        if (ins.ComponentFilter == null) {
            log.Info("No component filter. All candidates are included.");
            return candidates;
        }

        var filterLog = log.Info("Using component filter...");
        // The evaluation template is built once. Each candidate then gets a copy with its own item
        // and a new Variables dictionary, so variables set while filtering one candidate are not
        // seen by the next.
        var filterTemplate = scope.CreateClean() with { IsEvaluation = true };
        var passed = new List<ConfigurationItem>();
        // Filtering always runs sequentially, whatever the multithreading option says.
        foreach (ConfigurationItem item in candidates) {
            var itemLog = filterLog.Info($"[{item.Position}] filtering...");
            var filterScope = filterTemplate with {
                ConfigurationItem = item,
                Variables = new ConcurrentDictionary<string, string>()
            };
            ProcessingResult result = SolveChild(itemLog, env, filterScope, ins.ComponentFilter);
            if (result is ErrorResult err) {
                itemLog.Error("Filter instruction cannot be evaluated: " + err.Error.ShortMessage);
                continue;
            }
            // Anything other than an EvaluationResult whose Value is true excludes the candidate,
            // including a false value or a text result.
            if (result is EvaluationResult { Value: true })
                passed.Add(item);
        }
        return passed;
    }

    /// <summary>
    /// For example, the parts [Text "a", Dummy, Delete, Text "b"] with ParagraphBreak give the
    /// contributions [a, b] and then "a", a newline and "b". The Delete is dropped because
    /// contributions exist. The parts [Delete, Evaluation] return that Delete.
    /// </summary>
    internal static ProcessingResult Combine(
        LogNode log,
        IReadOnlyList<ProcessingResult> parts,
        ForEachSeparator separatorKind,
        string? customSeparator) {
        // DummyResult and EvaluationResult parts are dropped; DeleteResult parts are kept apart
        // from the contributions.
        PartitionParts(parts, out List<DeleteResult> deletes, out List<ProcessingResult> contributions);

        if (contributions.Count == 0) {
            // Without contributions the first DeleteResult, if any, is the result.
            if (deletes.Count > 0)
                return deletes[0];
            return new TextResult(string.Empty);
        }

        if (contributions.Count == 1) {
            // Single contribution is carried through unchanged.
            return contributions[0];
        }

        // This check is reached only with two or more contributions, so a single wrapper result
        // still passes through the branch above. Inside Solve, the exception becomes an
        // ErrorResult.
        if (contributions.Any(IsNestingWrapper))
            throw new NotSupportedException(
                "ForEach cannot combine multiple results that use Format, Bookmark, or TrackedChange. This construct is currently not supported.");

        // Example: three text parts with a Custom separator of null are joined with the empty
        // string and simply concatenated.
        if (contributions.All(p => p is TextResult)) {
            var texts = contributions.Cast<TextResult>().Select(t => t.Text).ToList();
            return new TextResult(string.Join(ResolveTextSeparator(separatorKind, customSeparator), texts));
        }

        // Mixed or document contributions are merged into one document.
        log.Info($"Combining {contributions.Count} contributions into a subdocument");
        // Reached when at least one contribution is not a TextResult, for example [Text,
        // SubDocument].
        Document doc = DocumentMergeContext.Build(contributions, separatorKind, customSeparator);

        var info = new InteractiveAreaInfo {
            Type = InteractionType.TransparentContainer,
            ID = "ForEach",
        };

        // Sectioned results stay sectioned.
        return doc.IsSectionedDocument()
            ? new SectionedSubDocumentResult(info, doc)
            : new SubDocumentResult(info, doc);
    }

    /// <summary>
    /// Both output lists keep the input order, and Dummy and Evaluation parts appear in neither
    /// list.
    /// </summary>
    private static void PartitionParts(
        IReadOnlyList<ProcessingResult> parts,
        out List<DeleteResult> deletes,
        out List<ProcessingResult> contributions) {
        deletes = new List<DeleteResult>();
        contributions = new List<ProcessingResult>();
        foreach (ProcessingResult p in parts) {
            if (p is DummyResult or EvaluationResult)
                continue;
            if (p is DeleteResult del)
                deletes.Add(del);
            else
                contributions.Add(p);
        }
    }

    private static bool IsNestingWrapper(ProcessingResult part)
        => part is FormatResult or BookmarkResult or TrackedChangeResult;

    /// <summary>
    /// System.Environment.NewLine depends on the platform: CR LF on Windows and LF elsewhere. Enum
    /// values that are not listed also fall back to it.
    /// </summary>
    private static string ResolveTextSeparator(ForEachSeparator kind, string? customSeparator) {
        return kind switch {
            ForEachSeparator.ParagraphBreak => System.Environment.NewLine,
            ForEachSeparator.PageBreak => "\f",
            ForEachSeparator.Custom => customSeparator ?? string.Empty,
            _ => System.Environment.NewLine,
        };
    }

    /// <summary>
    /// Merges the contribution parts into one document in contribution order,
    /// with the configured separator between consecutive parts. Text and merge
    /// field parts are written with a DocumentBuilder at the document end;
    /// subdocuments are appended either as sections or as body content of the
    /// last section.
    /// </summary>
    private sealed class DocumentMergeContext {
        /// <summary>
        /// The document being assembled. It is returned by FinalizeDocument.
        /// </summary>
        private readonly Document _target;
        /// <summary>
        /// Null while the target has no writable body section. It is created on first need by
        /// EnsureBuilder.
        /// </summary>
        private Aspose.Words.DocumentBuilder? _builder;
        // Whether the most recently appended fragment was a sectioned fragment.
        private bool _lastFragmentWasSectioned;
        /// <summary>
        /// One options instance is shared by both import paths, so sectioned and body-only imports
        /// behave the same.
        /// </summary>
        private readonly ImportFormatOptions _importOptions = new ImportFormatOptions {
            SmartStyleBehavior = false,
        };

        /// <summary>
        /// A new Document starts with one empty section. When a sectioned contribution exists, that
        /// section is removed so appended sections are not preceded by an empty one, and the
        /// builder is deferred until body content needs a section.
        /// </summary>
        private DocumentMergeContext(bool hasSectioned) {
            _target = new Document();
            if (hasSectioned)
                _target.Sections.Clear();
            else
                _builder = new Aspose.Words.DocumentBuilder(_target);
        }

        public static Document Build(
            IReadOnlyList<ProcessingResult> contributions,
            ForEachSeparator separatorKind,
            string? customSeparator) {
            // The constructor mode is decided from all contributions up front, not only from the
            // first one.
            var context = new DocumentMergeContext(contributions.Any(IsSectionedContribution));
            bool first = true;
            foreach (ProcessingResult part in contributions) {
                // n parts get n − 1 separators, written before every part except the first.
                if (!first) {
                    context.InsertSeparator(separatorKind, customSeparator);
                }
                first = false;

                context.Append(part);
            }

            return context.FinalizeDocument();
        }

        /// <summary>
        /// Text and merge field parts reach EnsureBuilder even when nothing is written, so they can
        /// still open a new section after a sectioned fragment.
        /// </summary>
        private void Append(ProcessingResult part) {
            switch (part) {
                case TextResult text:
                    EnsureBuilder();
                    if (!text.Text.IsNullOrEmpty())
                        _builder!.Write(text.Text);
                    break;
                case SectionedSubDocumentResult originalFragment when originalFragment.Document is Document fragment:
                    AppendSectionedFragment(fragment);
                    // The builder may still point into an earlier section. Moving it keeps the
                    // cursor at the real end.
                    _builder?.MoveToDocumentEnd();
                    break;
                case SubDocumentResult part2 when part2.Document is Document subDoc:
                    AppendSubDocument(subDoc);
                    break;
                case MergeFieldResult mergeResult:
                    EnsureBuilder();
                    // The field code string is written through Write in the same way as plain
                    // text.
                    _builder!.Write(mergeResult.FieldCode);
                    break;
                default:
                    throw new NotSupportedException($"Unknown part type: {part}");
            }
        }

        private void AppendSubDocument(Document subDoc) {
            // A skipped part leaves behind the separator that was inserted before it.
            if (subDoc.IsEmptyDocument() && !subDoc.IsSectionedDocument())
                // Nothing to render and no required section. An empty sectioned contribution is retained.
                return;

            if (subDoc.IsSectionedDocument())
                AppendSectionedFragment(subDoc);
            else {
                // After a sectioned fragment, a fresh section is added first, so this body content
                // does not merge into the fragment's last section.
                EnsureWritableSection();
                _target.AppendBodyContentToLastSection(subDoc, ImportFormatMode.UseDestinationStyles, _importOptions);
            }
            _builder?.MoveToDocumentEnd();
        }

        /// <summary>
        /// Makes sure a writable section exists and the builder sits at the document end.
        /// </summary>
        private void EnsureBuilder() {
            EnsureWritableSection();
            // Needed in sectioned mode, where the constructor created no builder.
            _builder ??= new Aspose.Words.DocumentBuilder(_target);
            _builder.MoveToDocumentEnd();
        }

        private void AppendSectionedFragment(Document fragment) {
            _target.AppendDocumentSections(fragment, ImportFormatMode.UseDestinationStyles, _importOptions);
            // The flag makes the next body-level write open its own section instead of reusing the
            // fragment's last one.
            _lastFragmentWasSectioned = true;
        }

        private void EnsureWritableSection() {
            // No sections can exist only in sectioned mode, before any sectioned fragment has been
            // appended. An example is a leading text part.
            if (_target.Sections.Count == 0) {
                var section = new Section(_target);
                section.AppendChild(new Body(_target));
                _target.Sections.Add(section);
                _lastFragmentWasSectioned = false;
                return;
            }

            // In every other case, the last existing section is reused for further content.
            if (!_lastFragmentWasSectioned) {
                return;
            }

            // Continue after a sectioned fragment with a fresh body-only section.
            var newSection = new Section(_target);
            newSection.AppendChild(new Body(_target));
            _target.Sections.Add(newSection);
            _lastFragmentWasSectioned = false;
        }

        /// <summary>
        /// Each separator first ensures a writable section, so a separator following a sectioned
        /// fragment starts a new body-only section. For example, [sectioned A, Text "x"] with
        /// ParagraphBreak gives A's sections, then one new section holding an empty paragraph
        /// followed by "x".
        /// </summary>
        private void InsertSeparator(ForEachSeparator kind, string? customSeparator) {
            EnsureBuilder();
            switch (kind) {
                case ForEachSeparator.ParagraphBreak:
                    _builder!.Writeln();
                    break;
                case ForEachSeparator.PageBreak:
                    _builder!.InsertBreak(BreakType.PageBreak);
                    break;
                case ForEachSeparator.Custom:
                    if (!customSeparator.IsNullOrEmpty())
                        _builder!.Write(customSeparator!);
                    break;
            }
            // Repositions the cursor so the next part is written after the separator, including
            // after a page break.
            _builder!.MoveToDocumentEnd();
        }

        private Document FinalizeDocument() {
            // Sections can be missing, for example when the constructor cleared them and no
            // appended part added any.
            if (_target.Sections.Count != 0) {
                return _target;
            }

            // The result always holds at least one section.
            var emptySection = new Section(_target);
            emptySection.AppendChild(new Body(_target));
            _target.Sections.Add(emptySection);
            return _target;
        }
    }

    /// <summary>
    /// Used by the constructor and Build to choose between dropping the default section and
    /// creating the builder immediately.
    /// </summary>
    private static bool IsSectionedContribution(ProcessingResult part)
        => part is SectionedSubDocumentResult
           || (part is SubDocumentResult { Document: Document doc } && doc.IsSectionedDocument());

}
