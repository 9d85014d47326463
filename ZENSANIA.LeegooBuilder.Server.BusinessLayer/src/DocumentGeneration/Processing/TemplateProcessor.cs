/*
 * Turns a stored template into a processed Aspose document and runs the document-generating script
 * hook beforehand. Callers first run ExecuteOnDocumentGenerating, which may abort generation or
 * move the scope's entry component. They then pass the resulting scope to Process, which parses
 * the template bytes and hands the document to InstructionProcessor.
 */
using Aspose.Words;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using NLog;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class TemplateProcessor
{
    private readonly AsposeWordDocumentProcessor _asposeWordDocumentProcessor;
    private readonly DocumentCreatorRepository _repository;
    private readonly IProgramEventService _programEventService;
    private readonly ILogger _logger;

    /// <summary>
    /// Not set by the constructor; Process calls it, so it must be assigned before the first
    /// template is processed.
    /// </summary>
    public InstructionProcessor InstructionProcessor { get; set; }

    public TemplateProcessor(DocumentCreatorRepository repository,
        AsposeWordDocumentProcessor asposeWordDocumentProcessor, IProgramEventService programEventService)
    {
        _repository = repository;
        _asposeWordDocumentProcessor = asposeWordDocumentProcessor;
        _programEventService = programEventService;
        _logger = LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Loads the template's document and runs its instructions in the given scope.
    /// </summary>
    public Result<Document> Process(LogNode log, Environment env, Scope scope, Template template)
    {
        // Parses the template from its in-memory bytes, so template.Data must be filled first, as
        // TemplateSolver does.
        var document = new Document(new System.IO.MemoryStream(template.Data.Bytes));
        var error = InstructionProcessor.Process(log, env, scope, document);
        // The first instruction error is returned and the partly processed document is discarded.
        if (error is not null) return error;
        return new Ok<Document>(document);
    }

    /// <summary>
    /// There are three outcomes. Null means success, with scope possibly replaced. An Error with
    /// aborted false means the script failed. An Error with aborted true means the script asked to
    /// stop.
    /// </summary>
    public Error ExecuteOnDocumentGenerating(LogNode log, Environment env, ref Scope scope,
        Template template, out bool aborted)
    {
        aborted = false;

        var args = new DocumentGeneratingArgs()
        {
            TemplateType = TemplateType.InitialTemplate, Proposal = env.Proposal,
            LanguageOptions = scope.LanguageOptions,
            Template = template
        };
        // The args hold the same template instance, so an EntryComponentID set by the script is
        // seen by the check below.
        var executionResult = _programEventService.DocumentGenerating(args, out var result);
        if (executionResult.HasErrors)
        {
            log.Error($"The [OnDocumentGenerating] script encountered an error. The generation was aborted. See the log for details.");
            _logger.Error(executionResult.Exception);
            return new Error(executionResult.Exception);
        }

        if (result.Abort)
        {
            log.Info($"The generation was aborted by the [OnDocumentGenerating] script");
            aborted = true;
            // An abort also returns a non-null Error, so callers must check aborted before
            // treating the error as a failure.
            return new Error("ProcessWasAborted");
        }

        if (template.EntryComponentID is not null)
        {
            log.Info($"The entry component was set to '{template.EntryComponentID}' by the [OnDocumentGenerating] script");
            var newEntryPoint = env.Proposal.Configuration.FindInDepth(x => x.ComponentID == template.EntryComponentID);
            // Both ConfigurationItem and EntryPoint move to the found component, and the copy is
            // written back through ref so the caller continues from there.
            scope = scope with
            {
                ConfigurationItem = newEntryPoint,
                EntryPoint = newEntryPoint,
            };
        }

        return null;
    }
}
