/*
 * Turns a serial print instruction into a Word document by loading a style template and the serial
 * print definition, deciding whether the print runs, and choosing components from the proposal
 * configuration tree. Components are picked by a filter instruction or a script and can be
 * deduplicated by element. Each component renders its own clone of the component template through
 * InstructionProcessor, in parallel unless multi-threading is disabled. Results are collected in a
 * concurrent dictionary keyed by AbsolutePosition and merged in that order, either into one table
 * or as appended body content. InstructionProcessor must be assigned before Resolve, because the
 * start check, the filtering and the rendering all call it.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Tables;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using NLog;
using DomainModel = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using SaveFormat = Aspose.Words.SaveFormat;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

/// <summary>
/// Solver for serial prints, represented by a row <see cref="Instruction"/> data and the components
/// </summary>
public class SerialPrintSolver
{
    /// <summary>
    /// Only CheckStart writes here, to record the exception of a failed start script; all other
    /// messages go to the LogNode tree passed into each method.
    /// </summary>
    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    private readonly IProgramEventService _programEventService;
    private readonly DocumentCreatorRepository _repository;
    private readonly ISysCodesService _sysCodesService;
    private readonly ISysSettingsService _sysSettingsService;
    
    /// <summary>
    /// Instruction processor for processing serial print components
    /// </summary>
    public InstructionProcessor InstructionProcessor { get; set; }

    /// <summary>
    /// Constructor of <see cref="SerialPrintSolver"/>
    /// </summary>
    /// <param name="repository">Repository that provides access to database</param>
    /// <param name="programEventService">Service for executing the script</param>
    /// <param name="sysCodesService">Service to load sys codes</param>
    /// <param name="sysSettingsService">Service to load the settings</param>
    public SerialPrintSolver(DocumentCreatorRepository repository, IProgramEventService programEventService,
        ISysCodesService sysCodesService, ISysSettingsService sysSettingsService)
    {
        // InstructionProcessor is not set by the constructor; callers assign the property
        // separately before any resolving happens.
        _repository = repository;
        _programEventService = programEventService;
        _sysCodesService = sysCodesService;
        _sysSettingsService = sysSettingsService;
    }

    /// <summary>
    /// Solves the serial print instruction
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="ins">Instruction</param>
    /// <returns>Solved document</returns>
    public Result<Document> Resolve(LogNode log, Environment env, Scope scope, SerialPrintInstruction ins)
    {
        // Cancellation is checked between the expensive steps and surfaces as an exception, not as
        // an Error result.
        env.CancellationToken.ThrowIfCancellationRequested();

        var stopwatch = Stopwatch.StartNew();

        var preludeLog = log.Info("Loading Style Template...");
        // The loaded style template is the document this method returns: unchanged (apart from
        // cleared page setup) when the print does not start or has no components, otherwise as the
        // target the combine methods write into.
        var doc = _repository.LoadStyleTemplate(preludeLog);
        preludeLog.Update("Style Template loaded", stopwatch);

        env.CancellationToken.ThrowIfCancellationRequested();

        doc.ClearPageSetup();
        log.Info("Target document page setup cleared", stopwatch);

        // A failed header load returns before the nesting guard is entered, so no nesting state is
        // recorded for it.
        var (errorInput, serialPrintInput) = _repository.LoadSerialPrint(ins.Data);
        if (errorInput != null)
            return errorInput;

        log.Info("Header data loaded", stopwatch);

        env.CancellationToken.ThrowIfCancellationRequested();

        // The guard is keyed by the serial print title, falling back to the instruction data when
        // the title is null; a refusal, such as for nesting, is logged and returned as the result.
        var (errorGuard, postNestScope) = DocumentNestingGuard.Enter(
            env, scope, DocumentNestingKind.SerialPrint,
            serialPrintInput.Title ?? ins.Data);
        if (errorGuard != null)
        {
            log.Error(errorGuard.ShortMessage);
            return errorGuard;
        }

        // CurrentSerialPrint is put into the scope before the start check, so start conditions and
        // component instructions can see which serial print is active.
        scope = postNestScope with { CurrentSerialPrint = serialPrintInput };

        // A print that does not start, including one whose start check failed, is not an error:
        // the style template is returned as Ok and the failure only appears in the log.
        if (!CheckStart(log, env, scope, serialPrintInput))
            return new Ok<Document>(doc);

        log.Info("Serial print is started", stopwatch);

        // The binary component template is loaded only after the start check passes, so prints
        // that do not run never load it.
        var (errorData, data) = _repository.LoadSerialPrintData(ins.Data);
        if (errorData != null)
            return errorData;
        
        log.Info("Binary data loaded", stopwatch);

        env.CancellationToken.ThrowIfCancellationRequested();
        
        // Revision tracking needs all three: the system setting, the serial print's own flag, and
        // a proposal that does not disable it. Only then does each component look up its
        // ComponentRevision.
        if (_sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.SerialPrintTrackChanges) &&
            serialPrintInput.UsesChangeHistory &&
            !env.Proposal.HasDisableRevisionTracking)
        {
            log.Info("Change history is in use");
            scope = scope with { TrackChangesInSerialPrints = true };
        }
        
        // Every component later works on a clone of this template, and the template's Title
        // property is set to the instruction data.
        var template = new Document(new MemoryStream(data))
            { BuiltInDocumentProperties = { Title = ins.Data } };

        log.Info("Component template created", stopwatch);

        template.ClearPageSetup();

        log.Info("Component template cleared", stopwatch);

        // The same Trim flag trims the merged result again in the freetext combine; the table
        // combine does not trim.
        if (serialPrintInput.Trim)
        {
            template.Trim();
            log.Info("Component template trimmed", stopwatch);
        }

        // Applying the style template before cloning means every per-component clone already
        // carries it.
        _repository.ApplyStyleTemplate(template, Common.CommonTypes.Enums.StyleTemplateSettings.KeepSelectedSection);
        
        log.Info("Style Template applied to component template", stopwatch);

        // This only checks that the template has at least one Body; the body found is not used
        // further.
        if (template.GetChildNodes(NodeType.Body, true).FirstOrDefault() is not Body)
            return new Error<Document>("Error while loading document body for repetition area [" + ins.Data + "]");

        log.Info("Component template body selected", stopwatch);

        var filterLog = log.Info("Filtering components...");
        // Null comes back when the filter script fails; null and an empty list both end in a
        // warning and the style template returned without any component content.
        var components = FilterComponents(filterLog, env, scope, ins, serialPrintInput);

        if (components == null || components.Count == 0)
        {
            log.Warn("Serial print [" + ins.Data + "] has no components to process");
            return doc;
        }

        filterLog.Update($"{components.Count} components filtered", stopwatch);

        // Thread-safe: each worker produces its own cloned document; errors and
        // results are pushed onto concurrent collections.
        var serialLog = log.Info("Processing serial print...");
        // Both collections are shared by all workers; a worker adds to them and never reads them.
        var errors = new ConcurrentBag<Error>();
        // Keyed by AbsolutePosition so the combine step can sort results back into configuration
        // order whatever order the workers finish in. A repeated AbsolutePosition keeps whichever
        // write lands last.
        var results = new ConcurrentDictionary<int, (ComponentRevision revision, Document document)>();

        // In parallel mode the work is only collected here and run after the loop.
        var tasks = new List<Action>();

        foreach (var item in components)
        {
            env.CancellationToken.ThrowIfCancellationRequested();

            var captured = item;

            // In sequential mode each component is processed right away inside the loop, so
            // cancellation is checked before every component.
            if (env.GenerationOptions.DisableMultiThreading)
            {
                Process();
                continue;
            }

            tasks.Add(Process);

            // The continue skips past the local function declaration; Process is a closure over
            // captured, scope, template and the shared collections.
            continue;

            void Process()
            {
                // Processing one component: clone the template, run the instructions on the clone
                // with a component-specific scope, then record any error and the clone.
                env.CancellationToken.ThrowIfCancellationRequested();
                var computingStopwatch = Stopwatch.StartNew();

                var itemLog = serialLog.Info("[" + (captured.Position ?? captured.AbsolutePosition.ToString()) + "] processing...");
                // ConfigurationItem and EntryPoint both point at the component, so a nested serial
                // print inside the template takes this component as its entry point through
                // SelectEntryPoint's scope branch.
                var itemScope = scope with
                {
                    ConfigurationItem = captured,
                    EntryPoint = captured,
                    Revision = scope.TrackChangesInSerialPrints
                        ? GetCurrentRevision(env.ProposalRevisionHistory, captured)
                        : null
                };
                // This local doc shadows the outer style template variable; each component gets
                // its own clone to work on.
                var doc = template.Clone();

                itemLog.Info("Component template cloned", computingStopwatch);

                var error = InstructionProcessor.Process(itemLog, env, itemScope, doc);

                env.CancellationToken.ThrowIfCancellationRequested();

                // A failed component still stores its document, but any error aborts the whole
                // serial print after all components have run.
                if (error != null)
                {
                    errors.Add(error);
                    itemLog.Error("Error while processing component [" + (captured.Position ?? captured.AbsolutePosition.ToString()) + "]: " + error.ShortMessage);
                }

                // The revision is stored next to the document so the combine step can wrap the
                // import in revision tracking.
                results.AddOrUpdate(captured.AbsolutePosition,
                    (itemScope.Revision, doc),
                    (_, __) => (itemScope.Revision, doc));

                itemLog.Update("Component [" + (captured.Position ?? captured.AbsolutePosition.ToString()) + "] processed", computingStopwatch);
            }
        }

        if (!env.GenerationOptions.DisableMultiThreading)
        {
            // Parallel.Invoke blocks until every queued component has finished; the token lets it
            // stop early by throwing.
            Parallel.Invoke(new ParallelOptions
            {
                CancellationToken = env.CancellationToken,
            }, tasks.ToArray());
        }

        env.CancellationToken.ThrowIfCancellationRequested();

        serialLog.Update($"{components.Count} components processed", stopwatch);
        
        // The errors are combined into one result. For example, if 3 of 10 components fail, the
        // result carries the message "3 errors while solving serial print [X]", where X is the
        // instruction data.
        if (!errors.IsEmpty)
        {
            var message = $"{errors.Count} errors while solving serial print [{ins.Data}]";
            log.Error(message);
            return errors.Combine(message);
        }

        // Only the Table kind gets table merging; every other kind is merged as free text.
        if (serialPrintInput.Kind == DomainModel.SerialPrintKind.Table)
            return CombineTableSerialPrint(log, env, scope, ins, doc, results);
        else
            return CombineFreetextSerialPrint(log, ins, doc, results, serialPrintInput);       
    }

    /// <summary>
    /// Checks if serial print is started
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object to check</param>
    /// <returns>True if started</returns>
    private bool CheckStart(LogNode log, Environment env, Scope scope, SerialPrint serialPrint)
    {
        // The script switch decides between the two checks. A failure in either one returns false,
        // so the serial print is skipped instead of failing.
        var stopwatch = Stopwatch.StartNew();

        if (serialPrint.Switches.HasFlag(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.SerialPrintSwitch.CheckStartByScript))
        {
            var result = CheckStartScript(log, env, scope, serialPrint);
            
            if (!result.Successful)
            {
                log.Error("Execution of the script has failed\nConsult application log for more details");
                _logger.Error(result.GetException(), "ScriptError");
                return false;
            }
            
            log.Info($"Start [{serialPrint.Title}]? [OnSerialPrintStarting] -> {result.Value}", stopwatch);
            // The returned value is the script's ExecuteSerialPrint output.
            return result.Value;
        }
        else
        {
            var (error, result) = CheckStartInstruction(log, env, scope, serialPrint);

            if (error != null)
            {
                log.Error(error.ShortMessage);
                return false;
            }
            
            return result;
        }
    }

    /// <summary>
    /// Checks if serial print is started by start condition 
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object to check</param>
    /// <returns>True if started</returns>
    private Result<bool> CheckStartInstruction(LogNode log, Environment env, Scope scope, SerialPrint serialPrint)
    {
        var stopwatch = Stopwatch.StartNew();
        
        // Without an output condition the serial print always starts.
        if (serialPrint.OutputCondition.IsNullOrEmpty())
        {
            log.Info("[" + serialPrint.Title + "] -> No condition.", stopwatch);
            return new Ok<bool>(true);
        }
        // A condition that cannot be decoded returns an error, which CheckStart logs and turns
        // into false.
        var (error, instruction) = InstructionSerializer.Decode(serialPrint.OutputCondition);

        if (error != null)
            return error;

            var result = InstructionProcessor.SolveInstruction(log, env, scope, instruction);

            if (result is ErrorResult err)
                return err.Error;

            log.Info("Start condition evaluated", stopwatch);

            // Any result that is not an EvaluationResult counts as false, so only a true
            // evaluation starts the print.
            return new Ok<bool>((result as EvaluationResult)?.Value ?? false);
    }

    /// <summary>
    /// Checks if serial print is started by script
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object to check</param>
    /// <returns>True if started</returns>
    private Result<bool> CheckStartScript(LogNode log, Environment env, Scope scope, SerialPrint serialPrint)
    {
        log.Info("Serial print [" + serialPrint.Title + "] is checking execution by script");

        var arguments = new SerialPrintStartingArgs
        {
            Proposal = env.Proposal,
            SerialPrint = serialPrint
        };

        // A script with errors becomes an Error carrying the code "ScriptError" and the script's
        // message; otherwise the script's ExecuteSerialPrint decides.
        var result = _programEventService.SerialPrintStarting(arguments, out var output);

        if (result.HasErrors)
            return new Error<bool>("ScriptError", result.ErrorMessage);

        return new Ok<bool>(output.ExecuteSerialPrint);
    }

    /// <summary>
    /// Combines serial print into the document for kind table
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="instruction">Instruction</param>
    /// <param name="document">Document for which the serial print is merged</param>
    /// <returns>Resulting document with inserted serial print</returns>
    private Result<Document> CombineTableSerialPrint(LogNode log, Environment env, Scope scope, SerialPrintInstruction instruction, Document document, ConcurrentDictionary<int, (ComponentRevision revision, Document document)> componentResults)
    {
        log.Info("Serial print [" + instruction.Data + "] is of kind 'table'. Only table content is inserted");
       
        // Sorting by key restores configuration order, since the dictionary was filled by workers
        // in any order.
        var componentParts = componentResults.OrderBy(x => x.Key).Select(x => x.Value).ToList();
        // GetFirstTable imports the first table it finds as the base table and returns the index
        // of the part after the one that supplied it.
        var (firstTableIndex, readyTable) = GetFirstTable(document, componentParts.Select(x => x.document).ToList());

        // When no component produced a table, the style template is returned without any serial
        // print content.
        if (firstTableIndex == -1 || readyTable == null)
            return document;

        // Parts up to and including the one that supplied the base table are skipped. For example,
        // if parts 0 and 1 have no table and part 2 has one, the index is 3 and appending starts
        // at part 3.
        foreach (var componentPart in componentParts.Skip(firstTableIndex))
        {
            var revision = componentPart.revision;
            // Only top-level tables in the first section's body are merged here.
            var tableNodeCollection = componentPart.document.FirstSection.Body.GetChildNodes(NodeType.Table, false);

            if (tableNodeCollection == null || tableNodeCollection.Count == 0)
                continue;
            
            foreach (Table node in tableNodeCollection)
            {
                // Created components are imported under revision tracking, so their rows show as
                // insertions by the author. Deleted components (quantity 0) are also tracked, and
                // their runs are struck through in the source before import.
                if (revision != null && revision.Change == ProposalRevision.ComponentChange.Created)
                    document.StartTrackRevisions(revision.AuthorName);
                else if (revision?.IsDeleted == true)
                {
                    document.StartTrackRevisions(revision.AuthorName);
                    ApplyStrikethroughToNode(node);
                }

                foreach (Row row in node.Rows)
                {
                    var importNode = (Row)document.ImportNode(row, true);

                    // Heading rows and rows with only blank text are dropped, so each component's
                    // header does not repeat and only the base table keeps its headings.
                    if (!importNode.RowFormat.HeadingFormat && !importNode.ToString(SaveFormat.Text).Trim().IsNullOrEmpty())
                        readyTable.Rows.Add(importNode);
                }

                if (revision != null)
                    document.StopTrackRevisions();
            }
        }

        // The target body ends up holding only the merged table. The three branches cover a
        // document with no section, a first section without a body, and a body whose existing
        // content is removed.
        if (document.Sections.Count == 0)
        {
            document.AppendChild(new Section(document));
            document.FirstSection.AppendChild(new Body(document));
        }
        else if (document.FirstSection.Body == null)
        {
            document.FirstSection.AppendChild(new Body(document));
        }
        else
        {
            document.FirstSection.Body.RemoveAllChildren();
        }

        document.FirstSection.Body?.AppendChild(readyTable);

        return document;
    }

    /// <summary>
    /// Combines serial print into the document for kind freetext
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="ins">Instruction for serial print</param>
    /// <param name="target">Document for which the serial print is merged</param>
    /// <param name="results">Results for the nodes</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object</param>
    /// <returns>Resulting document with inserted serial print</returns>
    internal static Result<Document> CombineFreetextSerialPrint(ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.LogNode log,
        ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SerialPrintInstruction ins,
        global::Aspose.Words.Document target,
        System.Collections.Concurrent.ConcurrentDictionary<int, (ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper.ComponentRevision revision, global::Aspose.Words.Document document)> results,
        ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SerialPrint serialPrint)
    {
        // sw times the whole insert; computingStopwatch is restarted for each part to time it
        // alone.
        var sw = Stopwatch.StartNew();
        var subLog = log.Info("Inserting into document...");
        var computingStopwatch = Stopwatch.StartNew();

        // Clearing the sections leaves only the style template's styles and settings in the
        // target; all content comes from the parts.
        target.Sections.Clear();
        subLog.Info("Sections in target cleared", computingStopwatch);

        bool docContainsMultipleSections = false;

        foreach (var (revision, doc) in results.OrderBy(x => x.Key).Select(x => x.Value))
        {
            computingStopwatch.Restart();

            // An empty part or an empty first body is skipped, unless the part is sectioned: a
            // sectioned part is appended even when its first body is empty.
            if (doc.IsEmptyDocument())
            {
                subLog.Info("Partial document empty. Skipped.", computingStopwatch);
                continue;
            }

            // Only this first body is used for the emptiness check and for striking through
            // deleted components.
            var body = (Body)doc.GetChildNodes(NodeType.Body, true)[0];

            if (body.IsEmptyNode() && !doc.IsSectionedDocument())
            {
                subLog.Info("Body of partial document empty. Skipped.", computingStopwatch);
                continue;
            }

            // Same revision handling as the table merge: created components are tracked as
            // insertions, and deleted ones are tracked and struck through.
            if (revision != null && revision.Change == ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper.ProposalRevision.ComponentChange.Created)
                target.StartTrackRevisions(revision.AuthorName);
            else if (revision?.IsDeleted == true)
            {
                target.StartTrackRevisions(revision.AuthorName);
                ApplyStrikethroughToNode(body);
            }

            // A part without merging options does not keep its source numbering.
            bool keepSourceNumbering = doc.GetDocumentMergingOptions()?.KeepSourceNumbering ?? false;
            var importFormat = new ImportFormatOptions()
            {
                KeepSourceNumbering = keepSourceNumbering,
                SmartStyleBehavior = false,
            };

            // A sectioned part brings its own sections. The flag makes the next non-sectioned part
            // start in a fresh section instead of landing in the last section that part imported.
            if (doc.IsSectionedDocument())
            {
                target.AppendDocumentSections(doc, global::Aspose.Words.ImportFormatMode.UseDestinationStyles, importFormat);
                docContainsMultipleSections = true;
            }
            else
            {
                if (docContainsMultipleSections)
                {
                    Section newSection = new Section(target);
                    newSection.AppendChild(new Body(target));
                    target.Sections.Add(newSection);
                    docContainsMultipleSections = false;
                }

                target.AppendBodyContentToLastSection(doc, global::Aspose.Words.ImportFormatMode.UseDestinationStyles, importFormat);
            }

            if (revision != null)
                target.StopTrackRevisions();

            subLog.Info("Partial document appended", computingStopwatch);
        }

        // The merged document is trimmed with the same flag that trimmed the component template.
        if (serialPrint.Trim)
        {
            computingStopwatch.Restart();
            target.Trim();
            subLog.Info("Document trimmed", computingStopwatch);
        }

        subLog.Update("Serial print [" + ins.Data + "] inserted into document", sw);

        return new Ok<Document>(target);
    }

    /// <summary>
    /// Determines the components which should be processed by the serial print
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="ins">Instruction for the serial print</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object</param>
    /// <returns>List of components</returns>
    private List<ConfigurationItem> FilterComponents(LogNode log, Environment env, Scope scope, SerialPrintInstruction ins, SerialPrint serialPrint)
    {
        // The script filter and the instruction filter exclude each other; the duplicate removal
        // below runs after either one.
        var components = serialPrint.Switches.HasFlag(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.SerialPrintSwitch.ComponentFilterByScript)
            ? FilterComponentsWithScript(log, env, scope, serialPrint)
            : FilterComponentsWithInstruction(log, env, scope, ins, serialPrint);

        if (!serialPrint.Switches.HasFlag(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.SerialPrintSwitch.RemoveDuplicateElements))
            return components;

        return KeepFirstComponentOfEachElement(log, components);
    }

    /// <summary>
    /// Removes all but the first component of each element, so that an element is
    /// output exactly once even though it occurs under several variants or dates.
    /// Components without an element reference pass through unchanged.
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="components">Ordered components</param>
    /// <returns>Components without element duplicates</returns>
    internal static List<ConfigurationItem> KeepFirstComponentOfEachElement(LogNode log, List<ConfigurationItem> components)
    {
        if (components == null)
            return null;

        // Ordinal comparison, so IDs that differ only in case count as different elements.
        var seen = new HashSet<string>(StringComparer.Ordinal);
        // Items without an ElementID never touch the set; for the rest, HashSet.Add returns false
        // on a repeat. Example: IDs A, B, A, null, null keep A, B, null, null, and one duplicate
        // is logged.
        var filtered = components.Where(item => string.IsNullOrEmpty(item.ElementID) || seen.Add(item.ElementID)).ToList();

        if (filtered.Count != components.Count)
            log.Info($"'{components.Count - filtered.Count}' duplicate elements removed. Each element is output once.");

        return filtered;
    }

    /// <summary>
    /// Determines the components which should be processed by the serial print
    /// using a <see cref="SerialPrint.ComponentFilter"/> instruction
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="ins">Instruction for the serial print</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object</param>
    /// <returns>List of components</returns>
    private List<ConfigurationItem> FilterComponentsWithInstruction(LogNode log, Environment env, Scope scope,  SerialPrintInstruction ins, SerialPrint serialPrint)
    {
        var stopwatch = Stopwatch.StartNew();
        var components = GetSubtreeFromEntryPoint(log, env, scope, ins, serialPrint);

        log.Info($"'{components.Count}' initial components selected", stopwatch);

        // Without a filter every component of the subtree is processed.
        if (serialPrint.ComponentFilter.IsNullOrEmpty())
        {
            log.Info("No component filter. All components are included.");
            return components;
        }

        // A filter that cannot be parsed is logged, and all components are kept instead of none.
        var (errorFilt, filterInstruction) = InstructionSerializer.Decode(serialPrint.ComponentFilter);
        if (errorFilt != null)
        {
            log.Error("Cannot parse instruction: " + errorFilt.ShortMessage);
            return components;
        }

        log.Info("Filter instruction parsed", stopwatch);

        var filterLog = log.Info("Using filter instruction...");
        var filtered = new List<ConfigurationItem>();
        // The filter runs in a clean scope marked as evaluation, so it does not inherit the
        // surrounding document's scope state.
        var filterScope = scope.CreateClean() with { IsEvaluation = true };

        foreach (var item in components)
        {
            stopwatch.Restart();
            var itemLog = filterLog.Info("[" + item.Position + "] Checking component...");
            // Each component gets fresh Variables, so values set while checking one component do
            // not carry over to the next.
            var itemScope = filterScope with
            {
                ConfigurationItem = item,
                Variables = new ConcurrentDictionary<string, string>()
            };

            var res = InstructionProcessor.SolveInstruction(itemLog, env, itemScope, filterInstruction);

            // A component whose filter evaluation fails is left out, and filtering goes on with
            // the next one.
            if (res is ErrorResult errRes)
            {
                itemLog.Error("[" + item.Position + "] Filter instruction cannot be evaluated: " + errRes.Error.ShortMessage);
                itemLog.Update("[" + item.Position + "] Error while filtering", stopwatch);
                continue;
            }

            // Only an EvaluationResult with value true includes the component; anything else
            // removes it.
            if ((res as EvaluationResult)?.Value ?? false)
            {
                filtered.Add(item);
                itemLog.Info("[" + item.Position + "] Component included in serial print");
                itemLog.Update("[" + item.Position + "] included", stopwatch);
            }
            else
                itemLog.Update("[" + item.Position + "] removed", stopwatch);
        }

        log.Update($"'{filtered.Count}' components filtered", stopwatch);

        return filtered;
    }
    
    
    /// <summary>
    /// Determines the components which should be processed by the serial print
    /// using a <see cref="SerialPrint"/> script
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object</param>
    /// <returns>List of components</returns>
    private List<ConfigurationItem> FilterComponentsWithScript(LogNode log, Environment env, Scope scope, SerialPrint serialPrint)
    {
        log.Info("Serial print [" + serialPrint.Title + "] is filtering components by script");

        var arguments = new SerialPrintComponentFilterArgs
        {
            Proposal = env.Proposal,
            SerialPrint = serialPrint
        };

        // The script's output items are returned in the script's own order and not checked against
        // the configuration tree.
        var result = _programEventService.SerialPrintComponentFilter(arguments, out var output);

        if (result.HasErrors)
        {
            log.Error("Error while executing script [SerialPrintComponentFilter]: " + result.ErrorMessage);
            // Returning null makes Resolve warn that there are no components and return the style
            // template.
            return null;
        }
        
        return output.Items;
    }

    /// <summary>
    /// Retrieves the first table of the component parts and imports it into the given document.<br/>
    /// <b>Important: This method assumes that the imported table is freshly appended into the given document!</b>
    /// </summary>
    /// <param name="document">The document for which the first table should be imported</param>
    /// <param name="componentParts">List of component parts which are imported by appending to the end of the given document</param>
    /// <returns>The index (0-based) of the <paramref name="componentParts"/> list and (if possible) a <see cref="Table"/> object representing a table</returns>
    private (int, Table) GetFirstTable(Document document, List<Document> componentParts)
    {
        var docIndex = 0;

        // With no parts, -1 tells the caller there is no table.
        if (componentParts.Count == 0)
            return (-1, null);

        // For the first part, only top-level tables of its first body are searched.
        NodeCollection tables = ((Body)componentParts[0].GetChildNodes(NodeType.Body, true).FirstOrDefault()).As<Body>()?.GetChildNodes(NodeType.Table, false);
        while ((tables == null || tables.Count == 0) && docIndex < componentParts.Count - 1) tables = componentParts[++docIndex].GetChildNodes(NodeType.Table, true);

        if (tables == null || tables.Count == 0)
            return (-1, null);

        var firstTable = (Table)tables[0];
        // The first table is imported into the target document and serves as the base table that
        // the rows of all later tables are appended to.
        var readyTable = (Table)document.ImportNode(firstTable, true);

        if (readyTable == null)
            return (-1, null);

        // Rows with only blank text are removed from the base table, header rows included.
        foreach (Row row in readyTable.Rows)
        {
            if (row.ToString(SaveFormat.Text).Trim().IsNullOrEmpty())
                row.Remove();
        }

        // Other tables of the same part add their non-blank rows; unlike the later merge, heading
        // rows are kept here.
        foreach (Table tableNode in tables.Skip(1))
        {
            foreach (Row row in tableNode.Rows)
            {
                var importNode = (Row)document.ImportNode(row, true);

                if (!importNode.ToString(SaveFormat.Text).Trim().IsNullOrEmpty())
                    readyTable.Rows.Add(importNode);
            }
        }

        // docIndex + 1 lets the caller skip the part whose tables were already used up here.
        return (docIndex + 1, readyTable);
    }

    /// <summary>
    /// Returns a collection of <see cref="ConfigurationItem"/> which should be processed for the serial print
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="ins">Instruction</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> object</param>
    /// <returns>List of <see cref="ConfigurationItem"/></returns>
    private List<ConfigurationItem> GetSubtreeFromEntryPoint(LogNode log, Environment env, Scope scope, SerialPrintInstruction ins, SerialPrint serialPrint)
    {
        // No entry point gives an empty list. Otherwise the entry point's branch is flattened
        // depth-first.
        var entries = SelectEntryPoint(log, env, scope, ins, serialPrint)?.Branch()?.InDepth?.ToList() 
            ?? new List<ConfigurationItem>();

        var tree = entries;

        // ExcludeEntryComponent drops only the first item of the depth-first list.
        if (serialPrint.ExcludeEntryComponent)
            tree = [.. tree.Skip(1)];

        log.Info($"Subtree candidates: {tree.Count} (ExcludeEntryComponent={serialPrint.ExcludeEntryComponent})");

        return tree;
    }

    /// <summary>
    /// Determines the entry point item for the serial print based on the entry mode of the
    /// <see cref="SerialPrint"/> object
    /// </summary>
    /// <param name="log">Logging node</param>
    /// <param name="env">Environment</param>
    /// <param name="scope">Scope</param>
    /// <param name="ins">Instruction</param>
    /// <param name="serialPrint"><see cref="SerialPrint"/> setting</param>
    /// <returns>The entry point tree structure item</returns>
    private DataAccess.Core.TreeStructureItem<ConfigurationItem> SelectEntryPoint(LogNode log, Environment env, Scope scope, SerialPrintInstruction ins, SerialPrint serialPrint)
    {
        // The entry point is chosen in fixed order: custom ID on the serial print, GUID in the
        // instruction, the scope's entry point, scope-of-service index, then the database setting.
        // The first branch that applies wins, even when its lookup finds nothing.
        if (serialPrint.CustomEntryPoint.HasValue)
        {
            // Entry point set by custom script
            var entryPoint = env.Proposal.Configuration.FindInDepth(x => x.Value.ComponentID == serialPrint.CustomEntryPoint);

            log.Info("Entry point for [" + serialPrint.Title + "] -> Script -> " + entryPoint?.Value.LogDisplay());

            return entryPoint;
        }
        else if (Guid.TryParse(ins.EntryPoint, out Guid customEntryPointID))
        {
            // Entry point set by variable
            var entryPoint = env.Proposal.Configuration.FindInDepth(x => x.Value.ComponentID == customEntryPointID);

            log.Info("Entry point for [" + serialPrint.Title + "] -> Variable -> " + entryPoint?.Value.LogDisplay());

            return entryPoint;
        }
        else if (scope.EntryPoint != null)
        {
            // Entry point fetched from environment
            var entryPoint = env.Proposal.Configuration.FindInDepth(x => x.Value.ComponentID == scope.EntryPoint.ComponentID);

            log.Info("Entry point for [" + serialPrint.Title + "] -> Environment -> " + entryPoint.Value.LogDisplay());
            
            return entryPoint;
        }
        else if (serialPrint.UsesScopeOfServiceIndex && _sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.UseScopeOfService))
        {
            // The scope-of-service branch needs a ScopeOfService value in the generation options;
            // without one no entry point is chosen.
            if (env.GenerationOptions.ScopeOfService == null)
            {
                log.Error("[" + serialPrint.Title + "] Scope of service is not set. Cannot determine entry point.");
                return null;
            }

            var entryPoint = env.Proposal.Configuration.FindInDepth(x => x.Value.ScopeOfServiceIndex == env.GenerationOptions.ScopeOfService);

            log.Info("Entry point for [" + serialPrint.Title + "] -> Scope of Service -> " + entryPoint?.Value.LogDisplay());

            return entryPoint;
        }
        else
        {
            // Entry point set in database
            var codeKey = _sysSettingsService.GetDefaultLanguage();

            // The serial print's EntryPoint code is looked up in the sys codes for the default
            // language, and the matching entry's Text is used as the element ID to search for.
            var entryPointID = _sysCodesService.GetSysCodes("EINSTIEGSKOMPONENTEN", codeKey)?.FirstOrDefault(x => x.Code == serialPrint.EntryPoint)?.Text;

            var entryPoint = env.Proposal.Configuration.FindInDepth(x => x.Value.ElementID == entryPointID);

            // A missing code or an element not in the configuration is a warning, and the serial
            // print ends up with no components.
            if (entryPoint == null)
            {
                log.Warn($"[{serialPrint.Title}] Entry point {entryPointID} is not in configuration.");
                return null;
            }

            log.Info("Entry point for [" + serialPrint.Title + "] -> Serial Print -> " + entryPoint.Value.LogDisplay());

            return entryPoint;
        }
    }

    /// <summary>
    /// Gets the <see cref="ComponentRevision"/> for <paramref name="item"/>
    /// </summary>
    /// <param name="history">History of the proposal</param>
    /// <param name="item">Configuration item to get the <see cref="ComponentRevision"/> for</param>
    /// <returns><see cref="ComponentRevision"/> if proposal is changed. Null otherwise</returns>        
    private ComponentRevision GetCurrentRevision(ProposalRevisionHistory history, ConfigurationItem item)
    {
        // The first history entry that lists the component's ID decides the revision; a component
        // in no entry gets null and is not tracked.
        foreach (var description in history)
        {
            if(description.Value != null)
            {
                if (description.Value.TryGetValue(item.ComponentID, out ProposalRevision.ComponentChange comp))
                {

                    // IsDeleted comes from the component's current quantity, not from the recorded
                    // change; a quantity of exactly zero marks it deleted.
                    return new ComponentRevision()
                    {
                        AuthorName   = description.Value.AuthorName,
                        Change       = comp,
                        IsDeleted    = (item.Quantity == 0.0d)  // Zero quantity means the component was deleted
                    };
                }
            }
        } 

        return null;
    }

    /// <summary>
    /// Sets StrikeThrough on every Run below the node at any depth; callers apply it to the source
    /// before import so the imported copy carries the formatting.
    /// </summary>
    private static void ApplyStrikethroughToNode(CompositeNode node)
    {
        foreach (var runNode in node.GetChildNodes(NodeType.Run, true))
            ((Run)runNode).Font.StrikeThrough = true;
    }
}
