/*
 * Generates previews, single templates and template sets, and regenerates saved documents. Every
 * run starts in CreateRun, which loads the proposal and builds the Environment and the root Scope.
 * Templates are then loaded and passed through ProcessTemplate, and Finish serializes the Aspose
 * document. GenerateAndSave writes JSON meta info into a custom XML part before saving.
 * RegenerateDocumentAsync reads that part back to repeat the run into the same record. The
 * synchronous methods block on their async counterparts, and failures, including thrown
 * exceptions, come back as a Result.
 */
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Aspose.Words;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using ProposalDocument = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument;
using SaveFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat;
using Template = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Template;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    /// <summary>
    /// Generation of templates, template sets and previews: the proposal is loaded for generation, each template is run through
    /// the template processor and the result is saved as a proposal document that carries its meta info for a later regeneration.
    /// </summary>
    public partial class DocumentGeneratorService
    {
        // the custom XML part AsposeWordDocumentProcessor.ExtractMetaInfo reads
        private const string MetaInfoPartID = "{00000000-0000-0000-0000-000000000001}";

        /// <summary>
        /// Each synchronous entry point blocks on its async method through SynchronousAsyncRunner
        /// and returns that Result unchanged.
        /// </summary>
        public Result<GeneratePreviewResult> GeneratePreview(GeneratePreviewArgs args) => SynchronousAsyncRunner.Run(() => GeneratePreviewAsync(args));

        public Result<GenerateTemplateResult> GenerateTemplate(GenerateTemplateArgs args) => SynchronousAsyncRunner.Run(() => GenerateTemplateAsync(args));

        public Result<GenerateTemplateSetResult> GenerateTemplateSet(GenerateTemplateSetArgs args) => SynchronousAsyncRunner.Run(() => GenerateTemplateSetAsync(args));

        public Result RegenerateDocument(RegenerateDocumentArgs args) => SynchronousAsyncRunner.Run(() => RegenerateDocumentAsync(args));

        public async Task<Result<GeneratePreviewResult>> GeneratePreviewAsync(GeneratePreviewArgs args)
        {
            try
            {
                var (env, scope) = CreateRun(args.Mode.ToString(), args.ProposalID, args.LanguageOptions, args.GenerationOptions, args.Mode, args.CancellationToken);
                // A component id narrows the scope to the item FindInDepth finds in the
                // configuration; when none matches, the root item stays.
                if (args.ComponentID != Guid.Empty)
                    scope = scope with { ConfigurationItem = env.Proposal.Configuration.FindInDepth(x => x.ComponentID == args.ComponentID) ?? scope.ConfigurationItem };

                Result<Document> generated;
                // Sources in order of priority: raw template data from the caller, processed
                // without loading anything; then a template set; then a single template by ID. A
                // missing ID becomes Guid.Empty.
                if (args.TemplateData != null)
                    generated = ProcessTemplate(env, scope, new Template { TemplateID = args.ID ?? Guid.Empty, Title = args.Mode.ToString(), Data = new TemplateData(args.TemplateData) });
                else if (args.Mode == GenerationMode.TemplateSet)
                    generated = await GenerateSetDocument(env, scope, args.ID ?? Guid.Empty);
                else
                    generated = await GenerateTemplateDocument(env, scope, args.ID ?? Guid.Empty);

                var (error, document) = generated;
                if (error is not null) return error;
                // A null document comes from an aborted template or a set without output; an empty
                // document lets the watermark and Finish run as usual.
                document ??= new Document();

                // The watermark is written as a plain text paragraph at the start of the document,
                // before Finish, so it is part of the returned bytes.
                if (!string.IsNullOrEmpty(args.Watermark))
                {
                    var builder = new Aspose.Words.DocumentBuilder(document);
                    builder.MoveToDocumentStart();
                    builder.Writeln(args.Watermark);
                }

                var bytes = Finish(env, document);
                var result = new GeneratePreviewResult { DocumentData = bytes, Log = env.Log };
                // Saving passes the id of the proposal's existing preview document, or Guid.Empty
                // when there is none, with category Preview, which SaveDocument files without a
                // parent folder.
                if (args.PersistDocument)
                {
                    var preview = await _documentCreatorRepository.LoadPreviewDocument(args.ProposalID);
                    var saved = await SaveDocument(env, args.LanguageOptions, preview?.ProposalDocumentID ?? Guid.Empty, env.Log.TemplateName ?? args.Mode.ToString(),
                        null, DocumentOrigin.Unknown, DocumentCategory.Preview, bytes);
                    if (saved.error is not null) return saved.error;
                    result.ProposalDocumentID = saved.id;
                }

                return new Ok<GeneratePreviewResult>(result);
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, becomes a failed Result instead of
                // reaching the caller.
                return ex;
            }
        }

        public async Task<Result<GenerateTemplateResult>> GenerateTemplateAsync(GenerateTemplateArgs args)
        {
            try
            {
                var (env, scope) = CreateRun(nameof(DocumentOrigin.Template), args.ProposalID, args.LanguageOptions, args.GenerationOptions, GenerationMode.Template, args.CancellationToken);
                var (error, id) = await GenerateAndSave(env, scope, DocumentOrigin.Template, args.TemplateID, Guid.Empty);
                if (error is not null) return error;
                return new Ok<GenerateTemplateResult>(new GenerateTemplateResult { ProposalDocumentID = id, Log = env.Log });
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        public async Task<Result<GenerateTemplateSetResult>> GenerateTemplateSetAsync(GenerateTemplateSetArgs args)
        {
            try
            {
                var (env, scope) = CreateRun(nameof(DocumentOrigin.TemplateSet), args.ProposalID, args.LanguageOptions, args.GenerationOptions, GenerationMode.TemplateSet, args.CancellationToken);
                var (error, id) = await GenerateAndSave(env, scope, DocumentOrigin.TemplateSet, args.TemplateSetID, Guid.Empty);
                if (error is not null) return error;
                return new Ok<GenerateTemplateSetResult>(new GenerateTemplateSetResult { DocumentID = id, Log = env.Log });
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Generates the document again from the template (set) named in its meta info and stores the result in the same document.
        /// </summary>
        public async Task<Result> RegenerateDocumentAsync(RegenerateDocumentArgs args)
        {
            try
            {
                // The stored bytes are opened as an Aspose document only to read the meta info
                // that GenerateAndSave wrote; a document without it cannot be regenerated.
                var bytes = await _documentCreatorRepository.LoadBinaries(DocumentKind.ProposalDocument, args.DocumentID);
                if (bytes == null)
                    return new Error("RecordDoesNotExist");

                var meta = _asposeWordDocumentProcessor.ExtractMetaInfo(new Document(new MemoryStream(bytes)));
                if (meta == null)
                    return new Error("The document has no meta info");
                var error = meta.ValidateForRegeneration();
                if (error is not null) return error;

                // A proposal id from the caller overrides the one in the meta info, so the run
                // uses that proposal's data.
                var proposalID = args.ProposalID != Guid.Empty ? args.ProposalID : meta.ProposalID;
                var mode = meta.Origin == DocumentOrigin.TemplateSet ? GenerationMode.TemplateSet : GenerationMode.Template;
                // Generation options are passed as null, so CreateRun uses defaults: log level,
                // save format and finishing switches are not part of the meta info and are not
                // restored. TemplateID is read with .Value, and a null value throws, which the
                // catch turns into a failed result. Passing the document id makes GenerateAndSave
                // replace only that record's binaries.
                var (env, scope) = CreateRun(meta.Origin.ToString(), proposalID, meta.LanguageOptions, null, mode, args.CancellationToken);
                (error, _) = await GenerateAndSave(env, scope, meta.Origin, meta.TemplateID.Value, args.DocumentID);
                return error ?? (Result)new Ok();
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        /// <summary>
        /// Missing generation options fall back to defaults before the log is created, since the
        /// log level is taken from them.
        /// </summary>
        private (Environment env, Scope scope) CreateRun(string templateKind, Guid proposalID, LanguageOptions languageOptions,
            GenerationOptions generationOptions, GenerationMode mode, System.Threading.CancellationToken cancellationToken)
        {
            generationOptions ??= new GenerationOptions();
            var log = new GenerationLog(templateKind, generationOptions.LogLevel);
            var node = log.RootLogger;
            node.Stage = "Loading";
            var proposal = _proposalLoader.LoadForGeneration(node, proposalID, languageOptions);
            // Only the revision history is kept; the first element of the returned pair is
            // discarded.
            var (_, history) = _proposalLoader.LoadRevisionChanges(node, proposalID);

            var env = new Environment
            {
                CancellationToken = cancellationToken,
                GenerationMode = mode,
                GenerationOptions = generationOptions,
                Log = log,
                MaxDocumentRecursionDepth = GetMaxDocumentRecursionDepth(),
                Proposal = proposal,
                ProposalRevisionHistory = history
            };
            // Both the current item and the entry point start at the configuration root; both are
            // null when the proposal has no configuration.
            var scope = new Scope
            {
                LanguageOptions = languageOptions,
                ConfigurationItem = proposal.Configuration?.ROOT,
                EntryPoint = proposal.Configuration?.ROOT
            };
            return (env, scope);
        }

        private int GetMaxDocumentRecursionDepth()
        {
            // A setting that is missing, not an integer or negative gives 0. For example, "5"
            // gives 5, while "-3" and "abc" give 0.
            if (!int.TryParse(_sysSettingsService.GetParameterValue(DataAccess.Core.Global.SysSettingsParameter.MaxDocumentRecursionDepth), out var v) || v < 0)
                return 0;
            return v;
        }

        /// <summary>
        /// An empty documentID creates a new proposal document; otherwise only the binaries of that
        /// document are replaced and its record is left as it is.
        /// </summary>
        private async Task<(Error error, Guid id)> GenerateAndSave(Environment env, Scope scope, DocumentOrigin origin, Guid id, Guid documentID)
        {
            Result<Document> generated = origin == DocumentOrigin.TemplateSet
                ? await GenerateSetDocument(env, scope, id)
                : await GenerateTemplateDocument(env, scope, id);
            var (error, document) = generated;
            if (error is not null) return (error, Guid.Empty);
            document ??= new Document();

            var meta = new DocumentMetaInfo
            {
                TemplateName = env.Log.TemplateName,
                TemplateID = id,
                Origin = origin,
                LanguageOptions = scope.LanguageOptions,
                Created = DateTime.UtcNow,
                LeegooVersion = typeof(DocumentGeneratorService).Assembly.GetName().Version?.ToString(),
                LeegooUser = _documentsDataAccess.IdentityService.LoginUserID?.ToString(),
                ProposalID = env.Proposal.InternalProposalID
            };
            // Removing the part first means the document carries this run's meta info and not a
            // part copied over from the template.
            document.CustomXmlParts.RemoveById(MetaInfoPartID);
            // The JSON sits inside a single meta element; the default System.Text.Json encoder
            // escapes <, > and &, so the content stays valid XML.
            document.CustomXmlParts.Add(MetaInfoPartID, "<meta>" + JsonSerializer.Serialize(meta) + "</meta>");

            var bytes = Finish(env, document);
            if (documentID != Guid.Empty)
            {
                await _documentCreatorRepository.SaveBinaries(DocumentKind.ProposalDocument, documentID, bytes);
                return (null, documentID);
            }

            // The template name serves as both name and description when the document title is
            // built.
            return await SaveDocument(env, scope.LanguageOptions, Guid.Empty, env.Log.TemplateName, env.Log.TemplateName, origin, DocumentCategory.Generated, bytes);
        }

        private async Task<Result<Document>> GenerateTemplateDocument(Environment env, Scope scope, Guid templateID)
        {
            var (error, template) = await _documentCreatorRepository.LoadTemplate(templateID, true);
            if (error is not null) return error;
            env.Log.TemplateName = template.Title;
            return ProcessTemplate(env, scope, template);
        }

        /// <summary>
        /// Processes the entries of a template set in their order and appends their documents to one document.
        /// </summary>
        private async Task<Result<Document>> GenerateSetDocument(Environment env, Scope scope, Guid templateSetID)
        {
            var (error, templateSet) = await _documentCreatorRepository.LoadTemplateSet(templateSetID);
            if (error is not null) return error;
            env.Log.TemplateName = templateSet.Title;

            Document result = null;
            foreach (var entry in templateSet.Entries)
            {
                // Cancellation is checked once per entry, before its template is loaded; a
                // template already being processed is not interrupted here.
                env.CancellationToken.ThrowIfCancellationRequested();
                Template template;
                (error, template) = await _documentCreatorRepository.LoadTemplate(entry.TemplateID, true);
                // The first load or processing error ends the whole set, and documents from
                // earlier entries are dropped.
                if (error is not null) return error;

                var (processError, document) = ProcessTemplate(env, scope with { CurrentTemplateSet = templateSet }, template);
                if (processError is not null) return processError;
                // An entry aborted by its generating handler yields null and is skipped. The first
                // non-null document becomes the base, and the others are appended in set order.
                // Example: entries A, B (aborted) and C give A followed by C; an empty or fully
                // aborted set gives an empty document.
                if (document == null) continue;
                if (result == null)
                    result = document;
                else
                    result.DoAppendDocument(document);
            }

            return new Ok<Document>(result ?? new Document());
        }

        private Result<Document> ProcessTemplate(Environment env, Scope scope, Template template)
        {
            var log = env.Log.RootLogger.Info($"Generating template '{template.Title}'");
            // The scope comes from CreateClean with CurrentTemplate set; the handler receives it
            // by ref and may replace it before Process uses it.
            var templateScope = scope.CreateClean() with { CurrentTemplate = template };

            // The abort flag is checked before the error, so an aborted template gives an empty Ok
            // even when an error was also returned.
            var error = _templateProcessor.ExecuteOnDocumentGenerating(log, env, ref templateScope, template, out var aborted);
            if (aborted) return new Ok<Document>(null);
            if (error is not null) return error;

            return _templateProcessor.Process(log, env, templateScope, template);
        }

        private byte[] Finish(Environment env, Document document)
        {
            // Revisions are accepted before empty pages are removed; RemoveEmptyPages may return a
            // different document, which the rest of Finish then uses.
            if (env.GenerationOptions.AcceptTrackedChanges)
                document.AcceptAllRevisions();
            if (env.GenerationOptions.DeleteEmptyPages)
                document = _asposeWordDocumentProcessor.RemoveEmptyPages(document);
            // An export preparation error is only logged; the document is still serialized and
            // returned.
            var error = _asposeWordDocumentProcessor.PrepareForExport(document);
            if (error is not null)
                env.Log.RootLogger.Error(error.ShortMessage);
            env.Log.End = DateTime.UtcNow;
            return document.ToByteArray(env.GenerationOptions.DocumentSaveFormat);
        }

        private async Task<(Error error, Guid id)> SaveDocument(Environment env, LanguageOptions languageOptions, Guid documentID, string templateName, string templateDescription,
            DocumentOrigin origin, DocumentCategory category, byte[] bytes)
        {
            // Extension is .pdf only for the Pdf save format and .docx for every other. Previews
            // get no parent folder; the default folder is set up and awaited only for other
            // categories.
            var document = new ProposalDocument
            {
                ProposalDocumentID = documentID,
                ProposalID = env.Proposal.InternalProposalID,
                Title = _documentNameGenerator.GetProposalDocumentName(env.Proposal, templateName, templateDescription, languageOptions),
                Language = languageOptions?.First,
                Language2 = languageOptions?.Second,
                Profile = languageOptions?.Culture,
                Origin = origin,
                Category = category,
                Extension = env.GenerationOptions.DocumentSaveFormat == SaveFormat.Pdf ? ".pdf" : ".docx",
                ParentID = category == DocumentCategory.Preview ? null : await _documentCreatorRepository.SetDefaultDocumentFolder(env.Proposal.InternalProposalID),
                Switches = DocumentSwitch.None,
                CreatorID = _documentsDataAccess.IdentityService.LoginUserID,
                CreateDate = DateTime.UtcNow
            };

            var (error, saved) = await _documentCreatorRepository.SaveProposalDocument(document, bytes);
            return error is not null ? (error, Guid.Empty) : (null, saved.ProposalDocumentID);
        }
    }
}
