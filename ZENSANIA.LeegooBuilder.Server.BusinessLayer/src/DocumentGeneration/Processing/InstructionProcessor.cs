/*
 * Turns template instructions into values and applies them to an Aspose.Words document. Process
 * extracts the substitutions from a document and rejects the document if any instruction tree
 * holds an unknown instruction. It then solves each substitution into a ProcessingResult keyed by
 * its target, in parallel unless multithreading is disabled, and hands the results to the apply
 * step only when no substitution failed. SolveInstruction is the single dispatcher: it resolves
 * scope variables, then routes each instruction type to a local method or a dedicated solver, and
 * many local methods call it back for nested instructions. Scope carries the current component,
 * language and variables, and changes to these are made in child scopes.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using Aspose.Words;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SysCodesClasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class InstructionProcessor
{
    /// <summary>
    /// Static, so one lock is shared by every InstructionProcessor instance and every thread; it
    /// serializes the loading of description dictionaries into a proposal in
    /// SolveSelectLanguageInstruction.
    /// </summary>
    private static readonly object LoadComponentDescriptionsLock = new();

    private readonly AsposeWordDocumentProcessor _asposeWordDocumentProcessor;

    private readonly LongTextLoader _longTextLoader;
    private readonly ProposalLoader _proposalLoader;

    private readonly ISubstitutionService _substitutionService;

    private readonly IConfigurationService _configurationService;
    private readonly IProgramEventService _programEventService;
    private readonly IIdentityService _identityService;
    private readonly ISysCodesService _sysCodesService;

    /// <summary>
    /// Dedicated solvers for instruction kinds whose logic lives outside this class;
    /// SolveInstruction delegates to them, and some of them receive this processor's results
    /// through the scope and environment they are given.
    /// </summary>
    private readonly SerialPrintSolver _serialPrintSolver;
    private readonly TemplateSolver _templateSolver;
    private readonly AttributeSolver _attributeSolver;
    private readonly ConditionSolver _conditionSolver;
    private readonly ElementTextSolver _elementTextSolver;
    private readonly SelectComponentSolver _selectComponentSolver;
    private readonly SpecialSolver _specialSolver;
    private readonly ForEachSolver _forEachSolver;

    /// <summary>
    /// All collaborators come in through the constructor and are only stored; no work happens until
    /// Solve or Process is called.
    /// </summary>
    public InstructionProcessor(SerialPrintSolver serialPrintSolver, TemplateSolver templateSolver,
        LongTextLoader longTextLoader, ISubstitutionService substitutionService,
        AsposeWordDocumentProcessor asposeWordDocumentProcessor, AttributeSolver attributeSolver,
        ConditionSolver conditionSolver, IProgramEventService programEventService, ElementTextSolver elementTextSolver,
        SelectComponentSolver selectComponentSolver, ForEachSolver forEachSolver, IConfigurationService configurationService, SpecialSolver specialSolver, ISysCodesService sysCodesService, IIdentityService identityService, ProposalLoader proposalLoader
)
    {
        _serialPrintSolver = serialPrintSolver;
        _templateSolver = templateSolver;
        _longTextLoader = longTextLoader;
        _substitutionService = substitutionService;
        _asposeWordDocumentProcessor = asposeWordDocumentProcessor;
        _attributeSolver = attributeSolver;
        _conditionSolver = conditionSolver;
        _programEventService = programEventService;
        _elementTextSolver = elementTextSolver;
        _selectComponentSolver = selectComponentSolver;
        _forEachSolver = forEachSolver;
        _configurationService = configurationService;
        _specialSolver = specialSolver;
        _identityService = identityService;
        _proposalLoader = proposalLoader;
        _sysCodesService = sysCodesService;
    }

    /// <summary>
    /// Convenience overload that uses the login language of the current identity as both the first
    /// and the second language, and the IETF tag of the login culture as the culture.
    /// </summary>
    public ProcessingResult Solve(Instruction ins, Guid proposalID)
    {
        return Solve(ins, proposalID, new LanguageOptions(_identityService.LoginLanguage, _identityService.LoginLanguage, _identityService.LoginCulture.IetfLanguageTag));
    }

    /// <summary>
    /// Solves one instruction outside a document: it loads the proposal for generation in the given
    /// languages, builds a fresh environment with default GenerationOptions and its own
    /// GenerationLog, and solves the instruction in a new scope with no component selected. A null
    /// instruction returns an error result before anything is loaded.
    /// </summary>
    public ProcessingResult Solve(Instruction ins, Guid proposalID, LanguageOptions languageOptions)
    {
        if (ins == null)
            return new ErrorResult(new Error("Instruction is missing"));

        GenerationLog log = new("Instruction");

        var root = log.RootLogger;

        var language = languageOptions;
        var proposal = _proposalLoader.LoadForGeneration(root, proposalID, language);
        var environment = new Model.Environment { GenerationOptions = new GenerationOptions(), Proposal = proposal, Log = log };

        var scope = new Scope
        {
            LanguageOptions = language
        };

        return SolveInstruction(root, environment, scope, ins);
    }

    /// <summary>
    /// Runs the three phases for one document: extract substitutions, solve each into a result,
    /// apply all results. Cancellation is checked between phases and inside each solve, so a
    /// cancelled generation surfaces as an OperationCanceledException, not as an Error. A null
    /// return means success; any Error returned has been passed through
    /// DocumentNestingGuard.WithStack with the clean scope.
    /// </summary>
    public Error? Process(LogNode log, Model.Environment env, Scope scope, Document document)
    {
        env.CancellationToken.ThrowIfCancellationRequested();
        // Works on a clean copy of the caller's scope, and each substitution below gets its own
        // clean copy, so solving one substitution cannot leak scope state into another.
        scope = scope.CreateClean();

        var sw = Stopwatch.StartNew();
        var extractLog = log.Info("Extracting substitutions...");

        var substitutes = _asposeWordDocumentProcessor.Extract(document, extractLog);

        extractLog.Update($"Extracted {substitutes.Count} substitution(s)", sw);
        env.CancellationToken.ThrowIfCancellationRequested();

        // An UnknownInstruction at any depth aborts the entire generation here.
        foreach (var sub in substitutes)
        {
            // The check is done for all substitutions before any is solved, so a document with an
            // unknown instruction produces no partial work. Only the first unknown instruction
            // found in the first affected substitution is reported.
            if (!ContainsUnknownInstruction(sub.Instruction))
                continue;

            var unkError = CreateUnknownInstructionError(sub.Instruction.InDepth.First(i => i is UnknownInstruction) as UnknownInstruction);

            log.Error(unkError.ShortMessage);
            return DocumentNestingGuard.WithStack(unkError, scope);
        }

        //Solve substitutions
        var processLog = log.Info("Processing substitution(s)...");

        // Concurrent because the actions below may write from several threads at once. Results are
        // keyed by target; if two substitutions share a target, the last one to finish wins.
        var results = new ConcurrentDictionary<ITarget, ProcessingResult>();

        // Build actions for parallel processing
        var actions = new List<Action>();

        // With multithreading disabled, each substitution is solved inline in document order;
        // otherwise the same local function is only collected here and run later by
        // Parallel.Invoke.
        foreach (var sub in substitutes)
        {
            env.CancellationToken.ThrowIfCancellationRequested();

            if (env.GenerationOptions.DisableMultiThreading)
            {
                ProcessingAction();
            }
            else
            {
                actions.Add(ProcessingAction);
            }

            // Ends the iteration before the local function declaration; the function is reached
            // only through the calls above.
            continue;

            // Closes over the loop variable sub; since each foreach iteration has its own sub,
            // every queued action solves its own substitution even when run later on another
            // thread.
            void ProcessingAction()
            {
                env.CancellationToken.ThrowIfCancellationRequested();

                var result = SolveInstruction(processLog, env, scope.CreateClean(), sub.Instruction);

                env.CancellationToken.ThrowIfCancellationRequested();

                if (result is ErrorResult error)
                    processLog.Error($"Error occured while solving instruction ({sub.Instruction.Type})\n{error.Error.ShortMessage}\n{error.Error.DetailedMessage}");
                // An error result is logged and still stored, so it takes part in the error count
                // below.
                results.AddOrUpdate(sub.Target, result, (_, _) => result);
            }
        }

        if (!env.GenerationOptions.DisableMultiThreading)
        {
            // Blocks until every action has finished; the cancellation token stops actions that
            // have not started yet.
            Parallel.Invoke(new ParallelOptions { CancellationToken = env.CancellationToken }, actions.ToArray());
        }

        env.CancellationToken.ThrowIfCancellationRequested();

        //Check if errors where generated
        var errors = results.Where(x => x.Value is ErrorResult).Select(x => (x.Value as ErrorResult)?.Error)
            .Where(x => x != null).Cast<Error>().ToList();

        // A single error is returned as is; with, say, three errors they are combined under the
        // message "3 error(s) for [...]" naming the current component. In both cases the apply
        // phase is skipped.
        if (errors.Count == 1)
        {
            log.Error(errors[0].ShortMessage);
            return DocumentNestingGuard.WithStack(errors[0], scope);
        }

        if (errors.Count > 1)
        {
            var errorMessage = $"{errors.Count} error(s) for [{scope.ConfigurationItem?.LogDisplay()}]";
            log.Error(errorMessage);
            return DocumentNestingGuard.WithStack(errors.Combine(errorMessage), scope);
        }

        processLog.Update($"Processed {substitutes.Count} substitution(s)", sw);

        //Apply substitutions
        var applyLog = log.Info("Applying values...");
        env.CancellationToken.ThrowIfCancellationRequested();
        // Apply receives the whole result map and writes the values into the document; its error,
        // if any, becomes the return value of Process.
        var error = _asposeWordDocumentProcessor.Apply(applyLog, env, scope, document, results);
        // The completion message is written only at Debug log level or above.
        if(env.Log.LogLevel >= GenerationLogSeverity.Debug)
            applyLog.Update(error == null ? "Apply phase completed. See diagnostics for skipped actions." : "Apply phase failed", sw);
        env.CancellationToken.ThrowIfCancellationRequested();

        return error == null ? null : DocumentNestingGuard.WithStack(error, scope);
    }

    /// <summary>
    /// Central dispatcher used by Process, the public Solve and, recursively, by most local Solve
    /// methods. Variables from the scope are substituted into the instruction first, so every
    /// handler sees resolved data. Each result is passed through DocumentNestingGuard.WithStack
    /// with the scope. An instruction type not listed throws ArgumentOutOfRangeException instead of
    /// returning an error result.
    /// </summary>
    internal ProcessingResult SolveInstruction(LogNode log, Model.Environment env, Scope scope, Instruction ins)
    {
        env.CancellationToken.ThrowIfCancellationRequested();
        ins = ins.ResolveVariables(scope.Variables);

        ProcessingResult result = ins switch
        {
            PropertyInstruction i => SolvePropertyInstruction(log, env, scope, i),
            SerialPrintInstruction i => SolveSerialPrintInstruction(log, env, scope, i),
            LongtextInstruction i => SolveLongtextInstruction(log, env, scope, i),
            CompoundInstruction i => SolveCompoundInstruction(log, env, scope, i),
            DeleteInstruction i => SolveDeleteInstruction(log, env, scope, i),
            StaticInstruction i => SolveStaticInstruction(log, env, scope, i),
            SpecialInstruction i => _specialSolver.Solve(log, env, scope, i),
            ConditionInstruction i => SolveConditionInstruction(log, env, scope, i),
            MultiConditionInstruction i => SolveMultiConditionInstruction(log, env, scope, i),
            QueryInstruction i => SolveQueryInstruction(log, env, scope, i),
            AttributeInstruction i => SolveAttributeInstruction(log, env, scope, i),
            CalculationDataInstruction i => SolveCalculationDataInstruction(log, env, scope, i),
            DefineInstruction i => SolveDefineInstruction(log, env, scope, i),
            FormatInstruction i => SolveFormatInstruction(log, env, scope, i),
            TextCheckInstruction i => SolveTextCheckInstruction(log, env, scope, i),
            AOCheckInstruction i => SolveAOCheckInstruction(log, env, scope, i),
            HasParentInstruction i => SolveHasParentInstruction(log, env, scope, i),
            HasChildInstruction i => SolveHasChildInstruction(log, env, scope, i),
            ScriptInstruction i => SolveScriptInstruction(log, env, scope, i),
            BookmarkInstruction i => SolveBookmarkInstruction(log, env, scope, i),
            CrossReferenceInstruction i => SolveCrossReferenceInstruction(log, env, scope, i),
            SelectComponentInstruction i => _selectComponentSolver.Solve(log, env, scope, i),
            SelectLanguageInstruction i => SolveSelectLanguageInstruction(log, env, scope, i),
            TemplateInstruction i => SolveTemplateInstruction(log, env, scope, i),
            ForEachInstruction i => _forEachSolver.Solve(log, env, scope, i),
            UnknownInstruction i => new ErrorResult(CreateUnknownInstructionError(i)),
            _ => throw new ArgumentOutOfRangeException()
        };

        env.CancellationToken.ThrowIfCancellationRequested();
        return DocumentNestingGuard.WithStack(result, scope);
    }

    /// <summary>
    /// Returns the AO select value of a chosen component as text. Component and Parents require a
    /// selected component and ROOT requires a configuration root; a null there throws and is not
    /// caught here.
    /// </summary>
    private ProcessingResult SolveAOCheckInstruction(LogNode log, Model.Environment env, Scope scope, AOCheckInstruction ins)
    {
        log = log.Info($"Checking the AO status of a component");

        switch (ins.Target)
        {
            case AOCheckTarget.Component:
                return new TextResult(scope.ConfigurationItem!.Aoselect);

            case AOCheckTarget.ROOT:
                return new TextResult(env.Proposal.Configuration.ROOT!.Aoselect);

            case AOCheckTarget.Parents:
                // We traverse up the the configuration tree until we find a component that
                // has a non-empty AOSelect
                var parent = ins.IncludeSelf ? scope.ConfigurationItem! : scope.ConfigurationItem!.Parent;

                while (parent != null)
                {
                    if (!string.IsNullOrEmpty(parent.Aoselect))
                        return new TextResult(parent.Aoselect!);

                    parent = parent.Parent;
                }

                return new TextResult(String.Empty);

            case AOCheckTarget.Children:
                // We are delegating the check into a seperate function so we can check if a lower-level call
                // in the recursive path has already found something.
                return new TextResult(
                    GetChildAOSelect(scope.ConfigurationItem!, ins.IncludeSelf).StringJoin("|")
                );

            default:
                return new ErrorResult(new Error("Unknown AOCheckTarget", $"Unknown AOCheckTarget: '{ins.Target}'"));
        }

        // Recursive collector; the top call honours includeSelf, but every descendant is called
        // with true so its own value is included. A null Children list is treated as empty.
        HashSet<string> GetChildAOSelect(ConfigurationItem item, bool includeSelf)
        {
            var values = new HashSet<string>();

            if(includeSelf)
                if(!string.IsNullOrEmpty(item.Aoselect))
                    values.Add(item.Aoselect);

            foreach (var child in item.Children ?? [])
            {
                var res = GetChildAOSelect(child, true);
                values.UnionWith(res);
            }

            return values;
        }
    }

    /// <summary>
    /// Delegates to the attribute solver and turns its (error, value) pair into an error or text
    /// result; a non-null error wins over any value.
    /// </summary>
    private ProcessingResult SolveAttributeInstruction(LogNode log, Model.Environment env, Scope scope, AttributeInstruction ins)
    {
        var sw = Stopwatch.StartNew();
        log = log.Info($"Processing attribute [{ins.Attribute}]...");

        var (error, value) = _attributeSolver.Solve(log, env, scope, ins);

        if (error != null)
        {
            return new ErrorResult(error);
        }

        log.Update($"[{ins.Attribute}] -> '{value}'", sw);
        return new TextResult(value);
    }

    /// <summary>
    /// Reads a field through the substitution service by building a path from the current
    /// component. With IsTxtField the field is read as a string; otherwise it is read as a number
    /// and formatted in the scope culture.
    /// </summary>
    private ProcessingResult SolveCalculationDataInstruction(LogNode log, Model.Environment env, Scope scope, CalculationDataInstruction ins)
    {
        log = log.Info($"Solving [{ins.Field}]");

        var context = new SubstitutionStartObjects
        {
            ConfigurationItem = scope.ConfigurationItem,
            Proposal = env.Proposal,
            Project = env.Proposal.Project,
        };

        if (ins.IsTxtField)
        {
            // For a field named Foo this builds the expression "ConfigurationItem.VKTextField.Foo"
            // and asks for a string.
            var expression = "ConfigurationItem.VKTextField." + ins.Field;
            var parseParameters = new SubstitutionParseParameters(context, expression);
            var res = _substitutionService.TryParse<string>(parseParameters);

            if (!res.OperationResult.Successful)
            {
                log.Warn($"Cannot solve VK TXT [{ins.Field}]: {res.OperationResult.ShortMessage}");
                return new ErrorResult(new Error(res.OperationResult));
            }

            log.Update($"VK TXT [{ins.Field}] -> '{res.ResultValue}'");
            return new TextResult(res.ResultValue);
        }

        var expression2 = "ConfigurationItem.VKField." + ins.Field;
        var parseParameters2 = new SubstitutionParseParameters(context, expression2);
        var result = _substitutionService.TryParse<double>(parseParameters2);

        if (!result.OperationResult.Successful)
        {
            log.Warn($"Cannot process substitution [{ins.Field}]: {result.OperationResult.ShortMessage}");
            return new ErrorResult(new Error(result.OperationResult));
        }

        // Without a format, the default number formatting of the scope culture is used; with one,
        // the format string applies in that culture. For example, 1234.5 with format "N2" and
        // culture "de-DE" gives "1.234,50".
        var value = string.IsNullOrEmpty(ins.Format)
            ? result.ResultValue.ToString(new CultureInfo(scope.LanguageOptions.Culture))
            : result.ResultValue.ToString(ins.Format, new CultureInfo(scope.LanguageOptions.Culture));

        log.Update($"VK [{ins.Field}] -> '{value}'");
        return new TextResult(value);
    }

    /// <summary>
    /// Solves each body part in order and joins the texts with the separator; parts "A" and "B"
    /// with separator ", " give "A, B". The first error stops the loop, and a part that yields
    /// anything but text, such as a sub document, is rejected because a join cannot hold it.
    /// </summary>
    private ProcessingResult SolveCompoundInstruction(LogNode log, Model.Environment env, Scope scope, CompoundInstruction ins)
    {
        log = log.Info($"Solving a compound instruction [{ins.Body.Count} parts]");

        var compoundList = new List<string>();

        foreach (var i in ins.Body)
        {
            var res = SolveInstruction(log, env, scope, i);

            if (res is ErrorResult errRes)
            {
                return errRes;
            }

            if (res is not TextResult txtRes)
            {
                return new ErrorResult(log.Error($"Attempt to insert sub document via compound instruction '{ins}'",
                    "InvalidOperation"));
            }
            compoundList.Add(txtRes.Text);
        }

        return new TextResult(compoundList.StringJoin(ins.Separator));
    }

    /// <summary>
    /// MultiCondition below uses the same condition solver; both are thin pass-throughs.
    /// </summary>
    private ProcessingResult SolveConditionInstruction(LogNode log, Model.Environment env, Scope scope, ConditionInstruction ins)
    {
        return _conditionSolver.Solve(log, env, scope, ins);
    }

    /// <summary>
    /// Solves the definition in the current scope, then solves the body in a child scope where the
    /// variable holds that text. The variable is visible only to the body, because SolveInstruction
    /// resolves variables from the scope it is given.
    /// </summary>
    private ProcessingResult SolveDefineInstruction(LogNode log, Model.Environment env, Scope scope, DefineInstruction ins)
    {
        log = log.Info($"Solving a define instruction [Variable: {ins.Variable}]");

        var variableResult = SolveInstruction(log, env, scope, ins.Definition);

        if (variableResult is ErrorResult errRes)
        {
            return errRes;
        }

        // A definition that yields a sub document or an evaluation cannot be stored as a variable
        // value, so it is rejected.
        if (variableResult is not TextResult varRes)
        {
            return new ErrorResult(log.Error($"Definition of variable is not a text", "InvalidOperation"));
        }

        var childScope = scope.CreateChild();
        // Assigning through the indexer replaces an outer definition of the same name within the
        // child scope.
        childScope.Variables[ins.Variable] = varRes.Text;

        return SolveInstruction(log, env, childScope, ins.Body);
    }

    /// <summary>
    /// Produces only a marker result carrying the delete mode; the document is not changed until
    /// the apply phase.
    /// </summary>
    private ProcessingResult SolveDeleteInstruction(LogNode log, Model.Environment env, Scope scope, DeleteInstruction ins)
    {
        log.Info($"Solving a delete instruction [{ins.DeleteMode}]");
        return new DeleteResult(ins.DeleteMode);
    }

    /// <summary>
    /// The body's result is wrapped as is, an error result included, without checking its type.
    /// </summary>
    private ProcessingResult SolveFormatInstruction(LogNode log, Model.Environment env, Scope scope, FormatInstruction ins)
    {
        log.Info("Solving a format instruction");

        var subRes = SolveInstruction(log, env, scope, ins.Body);

        return new FormatResult(ins, subRes);
    }

    private ProcessingResult SolveLongtextInstruction(LogNode log, Model.Environment env, Scope scope, LongtextInstruction ins)
    {
        return _elementTextSolver.Solve(log, env, scope, ins);
    }

    private ProcessingResult SolveMultiConditionInstruction(LogNode log, Model.Environment env, Scope scope, MultiConditionInstruction ins)
    {
        return _conditionSolver.Solve(log, env, scope, ins);
    }

    /// <summary>
    /// Resolves a property path against the current component, proposal, project, template,
    /// template set and serial print through the substitution service. An empty path yields empty
    /// text without calling the service.
    /// </summary>
    private ProcessingResult SolvePropertyInstruction(LogNode log, Model.Environment env, Scope scope, PropertyInstruction ins)
    {
        if (ins.Data.IsNullOrEmpty())
        {
            return new TextResult("");
        }

        var sw = Stopwatch.StartNew();
        log = log.Info($"Processing property [{ins.Data}]...");

        // Only in evaluation scopes is a sys code path given an explicit representation suffix
        // before parsing.
        if (scope.IsEvaluation && NormalizePropertyPath(log, ins) is { } normalizeError)
        {
            return new ErrorResult(normalizeError);
        }

        var parseParameters =
            new SubstitutionParseParameters(
                new SubstitutionStartObjects {ConfigurationItem = scope.ConfigurationItem, Proposal = env.Proposal, Project = env.Proposal.Project, Template = scope.CurrentTemplate, TemplateSet = scope.CurrentTemplateSet, SerialPrint = scope.CurrentSerialPrint}, ins.Data);
        parseParameters.LanguageOptions = scope.LanguageOptions;
        var result = _substitutionService.TryParse<string>(parseParameters);

        // A failed parse with no message is treated as "no value" and gives empty text; a failure
        // with a message becomes an error result.
        if (!result.OperationResult.Successful)
        {
            if (result.OperationResult.ShortMessage.IsNullOrEmpty())
                return new TextResult("");

            log.Warn($"Cannot process substitution [{ins.Data}]: {result.OperationResult.ShortMessage ?? result.ResultValue}");
            return new ErrorResult(new Error(result.OperationResult));
        }

        //Format date
        if (result.Type == typeof(DateTime) || result.Type == typeof(DateTime?))
        {
            if (DateTime.TryParse(result.ResultValue, out var dt))
            {
                result.ResultValue = dt.ToString("d", new CultureInfo(scope.LanguageOptions.Culture));
            }
        }

        log.Update($"[{ins.Data}] -> '{result.ResultValue}'", sw);

        //Check if we want to enable selection saving
        var lastPropSteep = ins.Data.Split(".").LastOrDefault();
        // A description property read from a ConfigurationItem or Element becomes an interactive
        // area for editing that component description. It uses the ID of the current component and
        // the first language, so a selected component is required here.
        if (SubstitutionRules.AllDescriptions.Contains(lastPropSteep) && result.ParentType != null)
        {
            if (typeof(ConfigurationItem).IsAssignableFrom(result.ParentType) || typeof(Element).IsAssignableFrom(result.ParentType))
            {
                return new InteractionResult(new InteractiveAreaInfo { Type = InteractionType.ComponentDescription, Parameter = lastPropSteep!, ID = scope.ConfigurationItem!.ComponentID.ToString()!, Language = parseParameters.LanguageOptions.First }, result.ResultValue);
            }
        }

        // Quantity properties are marked as a tracked change by the revision author only when the
        // scope tracks changes in serial prints and the revision changed the quantity.
        if (SubstitutionRules.QuantityProperties.Contains(lastPropSteep) && scope is { TrackChangesInSerialPrints: true, Revision.Change: ProposalRevision.ComponentChange.Quantity })
            return new TrackedChangeResult(scope.Revision!.AuthorName, new TextResult(result.ResultValue));

        return new TextResult(result.ResultValue);
    }



    /// <summary>
    /// Evaluates the predicate with the condition solver and solves the Then or Else branch in the
    /// same scope. A predicate that does not yield an evaluation result is an error. A missing
    /// branch yields a DummyResult rather than empty text.
    /// </summary>
    private ProcessingResult SolveQueryInstruction(LogNode log, Model.Environment env, Scope scope, QueryInstruction ins)
    {
        var sw = Stopwatch.StartNew();

        log = log.Info("Solving query...");

        log.Info(ins.ToString()!);

        var predicateResult = _conditionSolver.Solve(log, env, scope, ins.Predicate);

        if (predicateResult is ErrorResult errRes)
        {
            return errRes;
        }

        if (predicateResult is not EvaluationResult evalRes)
        {
            return new ErrorResult(log.Error($"Query did not produce a boolean result", "InvalidOperation"));
        }

        var branch = evalRes.Value ? ins.Then : ins.Else;

        if (branch is null)
        {
            return new DummyResult();
        }

        var queryLog = log.Info($"Processing branch [{branch.Type}]...");
        var branchSw = Stopwatch.StartNew();
        var branchRes = SolveInstruction(queryLog, env, scope, branch);
        queryLog.Update($"Processed branch [{branch.Type}]", branchSw);

        log.Update($"Query -> '{evalRes.Value}' -> {branch}", sw);

        return branchRes;
    }

    /// <summary>
    /// The serial print solver builds a sub document. An error is returned with its message logged,
    /// and an empty sub document turns into deletion of the target paragraph. Otherwise the sub
    /// document is returned as an interactive area keyed by the instruction data.
    /// </summary>
    private ProcessingResult SolveSerialPrintInstruction(LogNode log, Model.Environment env, Scope scope, SerialPrintInstruction ins)
    {
        log = log.Info($"Serial Print [{ins.Data}]");
        log.Stage = $"Serial Print [{ins.Data}]";

        var sw = Stopwatch.StartNew();

        var (error, subDoc) = _serialPrintSolver.Resolve(log, env, scope, ins);

        if (error != null)
        {
            log.Update($"Error while processing Repetition Area: " + $"{error.ShortMessage}", sw);
            return new ErrorResult(error);
        }

        if(subDoc.IsEmptyDocument())
        {
            log.Update("Serial Print empty. Deleting target paragraph", sw);
            return new DeleteResult(DeleteMode.DeleteParagraph);
        }

        log.Update($"Serial print [{ins.Data}] processed -> " +
            $"{((long)subDoc.BuiltInDocumentProperties.Bytes).FormatBytesBase10()}", sw);

        var iaInfo = new InteractiveAreaInfo
        {
            Type = InteractionType.SerialPrint,
            ID = ins.Data
        };

        // Whether sections are kept is decided by the content of the generated document itself;
        // for templates below it is decided by the instruction flag.
        return subDoc.IsSectionedDocument() ? new SectionedSubDocumentResult(iaInfo, subDoc) : new SubDocumentResult(iaInfo, subDoc);
    }

    /// <summary>
    /// Same flow as the serial print method, but the template solver builds the sub document and
    /// PreserveSections on the instruction picks the sectioned result.
    /// </summary>
    private ProcessingResult SolveTemplateInstruction(LogNode log, Model.Environment env, Scope scope, TemplateInstruction ins)
    {
        log = log.Info($"Template [{ins.Data}]");
        log.Stage = $"Template [{ins.Data}]";

        var sw = Stopwatch.StartNew();

        var (error, subDoc) = _templateSolver.Resolve(log, env, scope, ins);

        if (error != null)
        {
            log.Update($"Error while processing template: " + $"{error.ShortMessage}", sw);
            return new ErrorResult(error);
        }

        if (subDoc.IsEmptyDocument())
        {
            log.Update("Template empty. Deleting target paragraph", sw);
            return new DeleteResult(DeleteMode.DeleteParagraph);
        }

        log.Update($"Template [{ins.Data}] processed -> " + $"{((long)subDoc.BuiltInDocumentProperties.Bytes).FormatBytesBase10()}", sw);

        var iaInfo = new InteractiveAreaInfo
        {
            Type = InteractionType.Template,
            ID = ins.Data
        };

        return ins.PreserveSections ? new SectionedSubDocumentResult(iaInfo, subDoc) : new SubDocumentResult(iaInfo, subDoc);
    }

    /// <summary>
    /// Returns the literal content as text without further processing.
    /// </summary>
    private ProcessingResult SolveStaticInstruction(LogNode log, Model.Environment env, Scope scope, StaticInstruction ins)
    {
        log.Info($"Solving a static instruction [{ins.Content}]");
        return new TextResult(ins.Content);
    }

    /// <summary>
    /// Checks whether the current component has longtext of the given type. With no component
    /// selected this is a false evaluation, not an error.
    /// </summary>
    private ProcessingResult SolveTextCheckInstruction(LogNode log, Model.Environment env, Scope scope, TextCheckInstruction ins)
    {
        log = log.Info($"Solving a text check instruction");

        if (scope.ConfigurationItem == null)
        {
            log.Warn($"No component selected for text check instruction");
            return new EvaluationResult(false, $"No component selected for text check instruction");
        }

        string? language = null;
        // The language is optional. If its instruction yields something other than text, language
        // stays null and the check runs without a language.
        if (ins.Language != null)
        {
            var langRes = SolveInstruction(log, env, scope, ins.Language);
            if (langRes is ErrorResult errRes)
            {
                return errRes;
            }

            language = (langRes as TextResult)?.Text;
        }

        // AnyObject, ComponentOrSubs and Element map to three loader checks; any other target
        // throws ArgumentOutOfRangeException.
        var hasLongtext = ins.Target switch
        {
            TextCheckTarget.AnyObject => _longTextLoader.HasAnyLongtext(scope.ConfigurationItem, ins.TextType, language),
            TextCheckTarget.ComponentOrSubs => _longTextLoader.HasComponentLongtext(scope.ConfigurationItem, ins.TextType, language),
            TextCheckTarget.Element => _longTextLoader.HasElementLongtext(scope.ConfigurationItem, ins.TextType, language),
            _ => throw new ArgumentOutOfRangeException()
        };

        // The comparison with true also treats a null answer as false.
        var content = hasLongtext == true ? "Component has longtext" : "Component has no longtext";

        return new EvaluationResult(hasLongtext == true, content);
    }

    /// <summary>
    /// Walks up the ancestors of the current component and returns the first true evaluation of the
    /// condition for one of them. Without a condition, having a parent at all is enough.
    /// Exceptions, including the one raised when no component is selected, are logged and returned
    /// as an error result.
    /// </summary>
    private ProcessingResult SolveHasParentInstruction(LogNode log, Model.Environment env, Scope scope,
        HasParentInstruction ins)
    {
        try
        {
            log = log.Info($"Checking condition on parents of [{scope.ConfigurationItem!.LogDisplay()}]");

            var parent = scope.ConfigurationItem!.Parent;

            if (parent == null)
            {
                log.Update($"[{scope.ConfigurationItem!.LogDisplay()}] has no parent");
                return new EvaluationResult(false, $"Component has no parent");
            }

            if (ins.Condition == null)
            {
                log.Info("No condition specified. Checking for parent only.");
                log.Update($"[{scope.ConfigurationItem!.LogDisplay()}] has parent");
                return new EvaluationResult(true, $"Component has parent");
            }

            while (parent != null)
            {
                // Each ancestor is checked in a child scope with that ancestor as the component,
                // so the condition resolves properties against it while the caller's scope stays
                // unchanged.
                var childScope = scope.CreateChild() with {ConfigurationItem = parent};
                var checkResult = _conditionSolver.Solve(log, env, childScope, ins.Condition);

                // An error from the condition stops the walk at once instead of moving on to
                // higher ancestors.
                if (checkResult is ErrorResult errorResult)
                    return errorResult;

                if (checkResult is EvaluationResult {Value: true} successResult)
                {
                    log.Update($"Parent [{parent.LogDisplay()}] meets condition");
                    return successResult;
                }

                parent = parent.Parent;
            }

            log.Update("No parent meets condition");
            return new EvaluationResult(false, $"No parent meets condition");
        }
        catch (Exception ex)
        {
            log.Error(ex);
            return new ErrorResult(new Error(ex));
        }
    }

    /// <summary>
    /// Same pattern as the parent check, run over the component's tree below it instead of its
    /// ancestors. Exceptions are caught and returned as an error result.
    /// </summary>
    private ProcessingResult SolveHasChildInstruction(LogNode log, Model.Environment env, Scope scope,
        HasChildInstruction ins)
    {
        try
        {
            log.Info($"Checking condition on children of [{scope.ConfigurationItem!.LogDisplay()}]");

            // Only an existing but empty Children list takes this branch; a null list falls
            // through to the condition check below.
            if (scope.ConfigurationItem!.Children?.Count == 0)
            {
                log.Update($"[{scope.ConfigurationItem!.LogDisplay()}] has no children");
                return new EvaluationResult(false, $"Component has no children");
            }

            if (ins.Condition == null)
            {
                log.Info("No condition specified. Checking for children only.");
                log.Update($"[{scope.ConfigurationItem!.LogDisplay()}] has children");
                return new EvaluationResult(true, $"Component has children");
            }

            // The depth-first walk is not limited to direct children, and its first entry is
            // skipped. A null TreeItem gives an empty walk, and the result is then "no child meets
            // condition".
            foreach (var child in scope.ConfigurationItem!.TreeItem?.DepthFirstEnumerator.Skip(1) ?? [])
            {
                var childScope = scope.CreateChild() with { ConfigurationItem = child };
                var checkResult = _conditionSolver.Solve(log, env, childScope, ins.Condition);

                if (checkResult is ErrorResult errorResult)
                    return errorResult;

                if (checkResult is not EvaluationResult {Value: true} successResult)
                    continue;

                log.Update($"Child [{child.LogDisplay()}] meets condition");
                return successResult;
            }

            log.Update("No child meets condition");
            return new EvaluationResult(false, $"No child meets condition");
        }
        catch (Exception ex)
        {
            log.Error(ex);
            return new ErrorResult(new Error(ex));
        }
    }

    /// <summary>
    /// Runs the OnSubstituteValue program event with the parameter, component, proposal, languages
    /// and scope variables. Its result is turned into text or a sub document; exceptions are logged
    /// and returned as an error result.
    /// </summary>
    private ProcessingResult SolveScriptInstruction(LogNode log, Model.Environment env, Scope scope, ScriptInstruction ins)
    {
        try
        {
            log.Info($"Executing [OnSubstituteValue] for '{ins.Parameter}'");

            var args = new SubstituteValueArgs()
            {
                Parameter = ins.Parameter,
                ConfigurationItem = scope.ConfigurationItem!,
                Proposal = env.Proposal,
                LanguageOptions = scope.LanguageOptions,
                Variables = scope.Variables
            };

            var executionResult = _programEventService.SubstituteValue(args, out var result);

            if (executionResult.HasErrors)
            {
                log.Error($"Error while executing [OnSubstituteValue] for '{ins.Parameter}': {executionResult.ErrorMessage}");
                return new ErrorResult(new Error(executionResult.ErrorMessage));
            }

            // A missing result is not an error: it gives empty text with a warning.
            if (result == null)
            {
                log.Warn($"[OnSubstituteValue] for '{ins.Parameter}' did not return a value");
                return new TextResult("");
            }

            // Text wins over a document: if the event returns both, only the text is used.
            if (!result.Result.IsNullOrEmpty())
            {
                log.Update($"[OnSubstituteValue] '{ins.Parameter}' -> '{result}'");
                return new TextResult(result.Result!);
            }

            if (result.Document != null)
            {
                log.Update($"[OnSubstituteValue] '{ins.Parameter}' -> Document");

                var iaInfo = new InteractiveAreaInfo
                {
                    Type = InteractionType.OnSubstituteValue,
                    ID = ins.Parameter
                };

                // The returned bytes are loaded as an Aspose.Words document, and optional merging
                // options are attached before it is returned as a sub document.
                var document = new Document(new MemoryStream(result.Document));

                if (result.MergingOptions != null)
                {
                    document.SetDocumentMergingOptions(result.MergingOptions);
                }

                return new SubDocumentResult(iaInfo, document);
            }

            // A result with neither text nor document is treated like no result.
            log.Warn($"[OnSubstituteValue] for '{ins.Parameter}' did not return a value");
            return new TextResult("");
        }
        catch (Exception ex)
        {
            log.Error(ex);
            return new ErrorResult(new Error(ex));
        }
    }

    /// <summary>
    /// Solves the bookmark name, which must be text, and the optional body. Without a body the
    /// bookmark wraps a DummyResult. Both go into a BookmarkResult for the apply phase.
    /// </summary>
    private ProcessingResult SolveBookmarkInstruction(LogNode log, Model.Environment env, Scope scope, BookmarkInstruction ins)
    {
        log = log.Info("Solving a bookmark instruction");

        var nameResult = SolveInstruction(log, env, scope, ins.Name);
        if (nameResult is ErrorResult errRes)
        {
            return errRes;
        }

        if (nameResult is not TextResult nameTextResult)
        {
            return new ErrorResult(log.Error("Bookmark name must be text", "InvalidOperation"));
        }

        var contentResult = new DummyResult() as ProcessingResult;
        if (ins.Body != null)
        {
            contentResult = SolveInstruction(log, env, scope, ins.Body);
            if (contentResult is ErrorResult errRes2)
            {
                return errRes2;
            }
        }

        log.Update($"Bookmark [{nameTextResult.Text}] -> '{contentResult}'");

        return new BookmarkResult(nameTextResult.Text, contentResult);
    }

    /// <summary>
    /// Turns a bookmark name into a Word PAGEREF field code with the \h switch, which shows the
    /// bookmark's page number as a hyperlink. A bookmark named Foo yields "PAGEREF Foo \h".
    /// </summary>
    private ProcessingResult SolveCrossReferenceInstruction(LogNode log, Model.Environment env, Scope scope, CrossReferenceInstruction ins)
    {
        log = log.Info("Solving a cross reference instruction");

        var bookmarkResult = SolveInstruction(log, env, scope, ins.Bookmark);
        if (bookmarkResult is ErrorResult errRes)
        {
            return errRes;
        }

        if (bookmarkResult is not TextResult bookmarkTextResult)
        {
            return new ErrorResult(log.Error("Cross reference bookmark must be text", "InvalidOperation"));
        }

        log.Update($"Cross Reference [{bookmarkTextResult.Text}]");

        return new MergeFieldResult($"PAGEREF {bookmarkTextResult.Text} \\h");
    }

    /// <summary>
    /// Solves the body in a child scope with switched languages. Each requested language is
    /// resolved through the current language options; an empty answer keeps the current first or
    /// second language, and an empty culture keeps the current culture.
    /// </summary>
    private ProcessingResult SolveSelectLanguageInstruction(LogNode log, Model.Environment env, Scope scope,
        SelectLanguageInstruction ins)
    {
        try
        {
            log.Info($"Changing language [{ins.LanguageOptions}]");

            var first = scope.LanguageOptions.SelectLanguage(ins.LanguageOptions.First);
            var second = scope.LanguageOptions.SelectLanguage(ins.LanguageOptions.Second);

            var languageOptions = new LanguageOptions()
            {
                First = first.IsNullOrEmpty() ? scope.LanguageOptions.First : first,
                Second = second.IsNullOrEmpty() ? scope.LanguageOptions.Second : second,
                Culture = ins.LanguageOptions.Culture.IsNullOrEmpty() ? scope.LanguageOptions.Culture : ins.LanguageOptions.Culture,
            };

            var childScope = scope.CreateChild() with {LanguageOptions = languageOptions};

            // Descriptions are loaded into the proposal only when the first or second language is
            // not yet among the loaded ones, so later switches to the same languages skip the
            // loading.
            if (!env.Proposal.Configuration.LoadedDescriptions.Contains(childScope.LanguageOptions.First) ||
                !env.Proposal.Configuration.LoadedDescriptions.Contains(childScope.LanguageOptions.Second))
            {
                var descriptionLog = log.Info($"Descriptions not loaded in language [{childScope.LanguageOptions}]. Loading now...");
                var descSw = Stopwatch.StartNew();

                //Synchronized multiple Threads access to the environment to prevent null configurations
                lock (LoadComponentDescriptionsLock)
                {
                    _configurationService.AddAllDictionaryEntriesToProposal(env.Proposal, childScope.LanguageOptions.First,
                        childScope.LanguageOptions.Second);
                }

                descriptionLog.UpdateTime(descSw);
            }

            // Without a body the switch has no effect beyond the loading above and yields a
            // DummyResult.
            return ins.Body == null ? new DummyResult() : SolveInstruction(log, env, childScope, ins.Body);
        }
        catch (Exception ex)
        {
            log.Error(ex);
            return new ErrorResult(new Error(ex));
        }
    }

    /// <summary>
    /// If the path names a sys code, appends the suffix that selects its representation: numeric
    /// gives ".ToNumber", short text ".ToShortText", text ".ToLongText", and any other mapping adds
    /// nothing. The suffix is written into the instruction's Data itself, so a second pass over the
    /// same instance finds it and returns early.
    /// </summary>
    private Error? NormalizePropertyPath(LogNode log, PropertyInstruction ins)
    {
        var (error, sysCodeInfo) = _sysCodesService.RepresentsSysCode(ins.Data);
        if (error != null)
        {
            log.Error($"Error while checking if property represents a sys code: {error.ShortMessage}");
            return error;
        }

        // A path that is not a sys code is left unchanged.
        if (sysCodeInfo == null)
            return null;

        // If a representation was already picked explicitly, respect it and don't override.
        if (ins.Data.EndsWith(".ToNumber", StringComparison.InvariantCultureIgnoreCase) ||
            ins.Data.EndsWith(".ToShortText", StringComparison.InvariantCultureIgnoreCase) ||
            ins.Data.EndsWith(".ToLongText", StringComparison.InvariantCultureIgnoreCase))
        {
            return null;
        }

        ins.Data += sysCodeInfo.DataMapping switch
        {
            PropertyDataMapping.Numeric => ".ToNumber",
            PropertyDataMapping.ShortText => ".ToShortText",
            PropertyDataMapping.Text => ".ToLongText",
            _ => ""
        };

        log.Info($"Evaluating sys code: {ins.Data} -> Using normalized representation");

        return null;
    }

    /// <summary>
    /// Searches the whole instruction tree through InDepth, not just the top node; a null
    /// instruction counts as having none.
    /// </summary>
    private static bool ContainsUnknownInstruction(Instruction? instruction) =>
        instruction is not null && instruction.InDepth.Any(i => i is UnknownInstruction);

    /// <summary>
    /// Deprecated instruction types get a message naming the old type, with the migration link, or
    /// empty text, as the detailed message. Any other or null unknown instruction gets a generic
    /// message with its original index.
    /// </summary>
    private static Error CreateUnknownInstructionError(UnknownInstruction? unk)
    {
        if (unk is not {IsKnownDeprecated: true})
            return new Error($"Unknown instruction type (index {unk?.OriginalIndex}) cannot be generated.");

        return new Error(
            $"Instruction '{unk.OriginalTypeName}' is no longer supported and cannot be generated.",
            unk.MigrationUrl ?? string.Empty
        );
    }
}
