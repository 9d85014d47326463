using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Documents
{
    /// <summary>
    /// Service zu dient zur Verwaltung von Dokumente im ProjectDocument und ProposalDocument Table.
    /// </summary>
    public class DocumentService : ServiceBase, IDocumentService
	{
        private readonly AsposeWordDocumentProcessor _asposeWordDocumentProcessor;
        private readonly LeegooContextFactory _dbFactory;
        private readonly ILogger _logger;

        // services
        private readonly DocumentCreatorRepository _repository;
        private readonly IProgramEventService _programEventService;
        private readonly IProposalService _proposalService;
        private readonly DocumentNameGenerator _documentNameGenerator;
        private readonly AsyncDocumentMerger _documentMerger;

        //
        // Konstruktor
        //
        public DocumentService(IIdentityService identityService,
            LeegooContextFactory dbFactory, 
            AsposeWordDocumentProcessor asposeWordDocumentProcessor, 
            DocumentCreatorRepository repository,
            IProgramEventService programEventService,
            IProposalService proposalService,
            DocumentNameGenerator documentNameGenerator,
            IDocumentDataService documentDataService,
            AsyncDocumentMerger documentMerger) : base(identityService)
        {
            _dbFactory = dbFactory;
            _asposeWordDocumentProcessor = asposeWordDocumentProcessor;
            _repository = repository;
            _programEventService = programEventService;
            _proposalService = proposalService;
            _documentNameGenerator = documentNameGenerator;
            _documentMerger = documentMerger;
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Depth-first removal over ProposalDocument with the same shape as
        /// ProposalDocumentRemoveRecursive; no method in this class calls it.
        /// </summary>
        private async Task RemoveRecursive(Entity context, Guid documentId)
        {
            var document =
                await context.ProposalDocument.Include(x => x.Children).FirstOrDefaultAsync(x => x.ProposalDocumentID == documentId);

            foreach (var documentChild in document.Children)
            {
                await RemoveRecursive(context, documentChild.ProposalDocumentID);
            }

            context.Remove(document);
        }

        #region IDocumentService - Interface Implementation

        /// <summary>
        /// Bereinigung der Dokumente innerhalb des Projektes
        /// </summary>
        /// <param name="documentId">Die Document Id</param>
        /// <returns>Informationen, erfolg bzw. Misserfolg der Datenbereinigung</returns>
        public Result DeleteProjectDocument(Guid documentId) =>
            SynchronousAsyncRunner.Run(() => DeleteProjectDocumentAsync(documentId));

        /// <summary>
        /// Bereinigung der Dokumente innerhalb des Projektes
        /// </summary>
        /// <param name="documentId">Die Document Id</param>
        /// <returns>Informationen, erfolg bzw. Misserfolg der Datenbereinigung</returns>
        public async Task<Result> DeleteProjectDocumentAsync(Guid documentId)
        {
            try
            {
                await using var context = _dbFactory.Create();
                {
                    var dbProjectDocument = await context.ProjectDocument
                        .FirstOrDefaultAsync(x => x.ProjectDocumentID == documentId);

                    if (dbProjectDocument == null)
                    {
                        return new Error("RecordDoesNotExist");
                    }

                    // The existence check above comes first because the recursive removal
                    // dereferences the loaded document without a null check and would throw
                    // instead of returning RecordDoesNotExist.
                    await ProjectDocumentRemoveRecursive(context, documentId);

                    // One save commits every removal queued by the recursion, so a failure leaves
                    // no partial subtree deleted.
                    await context.SaveChangesAsync();

                    _logger.Debug($"Deleted project document [{documentId}]");

                    return new Ok();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Bereinigung der Dokumente innerhalb des Angebotserstellung
        /// </summary>
        /// <param name="documentId">Die Document Id</param>
        /// <returns>Informationen, erfolg bzw. Misserfolg der Datenbereinigung</returns>
        public Result DeleteProposalDocument(Guid documentId) =>
            SynchronousAsyncRunner.Run(() => DeleteProposalDocumentAsync(documentId));

        /// <summary>
        /// Bereinigung der Dokumente innerhalb des Angebotserstellung
        /// </summary>
        /// <param name="documentId">Die Document Id</param>
        /// <returns>Informationen, erfolg bzw. Misserfolg der Datenbereinigung</returns>
        public async Task<Result> DeleteProposalDocumentAsync(Guid documentId)
        {
            try
            {
                await using var context = _dbFactory.Create();

                var dbProposalDocument =
                    await context.ProposalDocument.FindAsync(documentId);

                if (dbProposalDocument == null)
                {
                    return new Error("RecordDoesNotExist");
                }

                // FindAsync above only confirms the record exists; the recursive call reloads it
                // with Children included, so the tracked entity gains its child list before
                // removal.
                await ProposalDocumentRemoveRecursive(context, documentId);

                await context.SaveChangesAsync();

                _logger.Debug($"Deleted proposal document [{documentId}]");

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        /// <summary>
        /// Diese Funktion konvertiert das Dokument einem bestimmten Format.
        /// </summary>
        /// <param name="args">Die für den Export benötigen Informationen</param>
        /// <returns>Das exportierte Dokument</returns>
        public Result<ExportDocumentResult> ExportProposalDocument(ExportDocumentArgs args) =>
            SynchronousAsyncRunner.Run(() => ExportProposalDocumentAsync(args));

        /// <summary>
        /// Diese Funktion konvertiert das Dokument einem bestimmten Format.
        /// </summary>
        /// <param name="args">Die für den Export benötigen Informationen</param>
        /// <returns>Das exportierte Dokument</returns>
        public async Task<Result<ExportDocumentResult>> ExportProposalDocumentAsync(ExportDocumentArgs args)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // AsNoTracking lets the export overwrite Data.Bytes and Extension on this instance
                // without those changes ever being saved back to the stored document.
                var document = await context.ProposalDocument.AsNoTracking().FirstOrDefaultAsync(x => x.ProposalDocumentID == args.ID);

                if (document == null)
                {
                    return new Error("RecordDoesNotExist");
                }

                // The binary payload lives in a separate ProposalDocumentData row and is attached
                // by hand. If that row is missing, Data is null and the next check throws, which
                // ends in the catch block rather than NoDataProvided.
                document.Data = await context.ProposalDocumentData.AsNoTracking().FirstOrDefaultAsync(x => x.ProposalDocumentID == document.ProposalDocumentID);

                if (document.Data.Bytes == null)
                {
                    return new Error("NoDataProvided");
                }
                
                var proposal = _proposalService.GetProposal(document.ProposalID, false);

                var eventArgs = new DocumentExportingArgs
                {
                    Proposal = proposal,
                    ExportSettings = new DocumentExportSettings
                    {
                        Document = document,
                        Format = args.SaveFormat
                    }
                };

                // The scripted pre-export hook runs for every category before any conversion and
                // can supply a document name and whether that name is enforced. Its errors abort
                // the export.
                var initResult = _programEventService.DocumentExporting(eventArgs, out var cScriptResult);

                if (initResult.HasErrors)
                {
                    return new Error(initResult.Exception);
                }

                // A hook that returns no result is treated as an empty result, so the later
                // DocumentName and EnforceDocumentName reads never dereference null.
                if (cScriptResult == null)
                {
                    cScriptResult = new DocumentExportingReturnArgs();
                }

                // Only Word documents are converted. Any other category is returned with its
                // stored bytes and extension unchanged, whatever SaveFormat was requested.
                if (document.Category != DocumentCategory.Word)
                {
                    var exportResult = new ExportDocumentResult(document, cScriptResult.DocumentName);
                    exportResult.ForceExportPath = cScriptResult.EnforceDocumentName;

                    return exportResult;
                }

                var asposeDoc = new Aspose.Words.Document(new MemoryStream(document.Data.Bytes));

                // Processor preparation has to happen on the loaded Aspose document before
                // serialization so the output bytes include it.
                _asposeWordDocumentProcessor.PrepareForExport(asposeDoc);

                document.Data.Bytes = asposeDoc.ToByteArray(args.SaveFormat);
                // The extension is derived from the target format so it matches the converted
                // bytes rather than the stored original.
                document.Extension = Aspose.Words.FileFormatUtil.SaveFormatToExtension((Aspose.Words.SaveFormat)args.SaveFormat);

                var finalResult = new ExportDocumentResult(document, cScriptResult.DocumentName)
                {
                    // configuring this a this way to prevent any serious changes atm..
                    ForceExportPath = cScriptResult.EnforceDocumentName
                };

                return finalResult;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return ex;
            }
        }

        public Result<CrmDocument> ToCrmGatewayDocument(string objectName, string objectId, Guid documentID, CrmDocumentFormat format) =>
            SynchronousAsyncRunner.Run(() => ToCrmGatewayDocumentAsync(objectName, objectId, documentID, format));

        public async Task<Result<CrmDocument>> ToCrmGatewayDocumentAsync(string objectName, string objectId, Guid documentID, CrmDocumentFormat format)
        {
            try
            {
                var exportArgs = new ExportDocumentArgs
                {
                    SaveFormat = FormatConverter.CrmDocumentFormatToSaveFormat(format),
                    ID = documentID
                };

                // CRM packaging goes through the full export, including the scripted hook, so CRM
                // documents get the same conversion as a manual export. Export errors are passed
                // through unchanged.
                var (error, exportResult) = await ExportProposalDocumentAsync(exportArgs);

                if (error != null)
                {
                    return error;
                }

                var document = exportResult.ProposalDocument;

                // remove all invalid chars
                string fileName = (Path.GetInvalidFileNameChars().Aggregate(document.Title ?? "noname", (current, c) => current.Replace(c.ToString(), string.Empty))) + "." +
                                  CrmGatewayClientBase.DocumentFormatToExtension(format);

                var properties = new CrmDocumentProperties(
                    title: document.Title,
                    origin: CrmDocumentOrigin.UnformatedText,
                    language: document.Language,
                    documentId: document.ProposalDocumentID,
                    format: format,
                    fileName: fileName,
                    binaryData: document.Data.Bytes);

                return new CrmDocument(objectName, objectId, properties);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return ex;
            }
        }

        /// <summary>
        /// Gibt die hinterlegten Projektdokumente (ohne Binary Data) zurück
        /// </summary>
        /// <param name="args">Die für das Laden erforderlichen Informationen</param>
        /// <returns>Die geladenen Dokumente.</returns>
        public Result<List<ProjectDocument>> LoadProjectDocuments(GetProjectDocumentArgs args)
        {
            // Runs synchronously. The async variant below only wraps this result in a completed
            // task.
            return _repository.LoadProjectDocuments(args.ProjectId);
        }

        /// <summary>
        /// Gibt die hinterlegten Projektdokumente (ohne Binary Data) zurück
        /// </summary>
        /// <param name="args">Die für das Laden erforderlichen Informationen</param>
        /// <returns>Die geladenen Dokumente.</returns>
        public Task<Result<List<ProjectDocument>>> LoadProjectDocumentsAsync(GetProjectDocumentArgs args)
        {
            return Task.FromResult(LoadProjectDocuments(args));
        }
 
        /// <summary>
        /// Gibt die hinterlegten Angebotsdokumente zurück
        /// </summary>
        /// <param name="args">Das enthält die Id des Angebotes und die gewünschten Kategorien</param>
        /// <returns>Die geladene Dokumente.</returns>
        public Result<List<ProposalDocument>> LoadProposalDocuments(LoadProposalDocumentArgs args) =>
            SynchronousAsyncRunner.Run(() => LoadProposalDocumentsAsync(args));

        /// <summary>
        /// Gibt die hinterlegten Angebotsdokumente zurück
        /// </summary>
        /// <param name="args">Das enthält die Id des Angebotes und die gewünschten Kategorien</param>
        /// <returns>Die geladene Dokumente.</returns>
        public async Task<Result<List<ProposalDocument>>> LoadProposalDocumentsAsync(LoadProposalDocumentArgs args)
        {
            try
            {
                // Exceptions from the repository are returned as an error without being logged,
                // unlike the other operations.
                return await _repository.LoadProposalDocuments(
                        proposalId: args.ProposalId,
                        documentCategories: args.Categories)
                    .ConfigureAwait(false);
            }
            catch(Exception e)
            {
                return new Error<List<ProposalDocument>>(e);
            }
        }

        /// <summary>
        /// Speichert das Dokument in dem Projektordner
        /// </summary>
        /// <param name="document">Das zu speichernde Dokument.</param>
        /// <returns>Die Id des gespeicherten Dokumentes</returns>
        public Result<Guid> SaveProjectDocument(ProjectDocument document) =>
            SynchronousAsyncRunner.Run(() => SaveProjectDocumentAsync(document));

        /// <summary>
        /// Speichert das Dokument in dem Projektordner
        /// </summary>
        /// <param name="document">Das zu speichernde Dokument.</param>
        /// <returns>Die Id des gespeicherten Dokumentes</returns>
        public async Task<Result<Guid>> SaveProjectDocumentAsync(ProjectDocument document)
        {
            try
            {
                // A null Data is passed on as null bytes rather than failing here; what the
                // repository does with null bytes is decided there.
                var saveResult = await _repository.SaveProjectDocument(document, document.Data?.Bytes);
                return saveResult.ProjectDocumentID;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return ex;
            }
        }

        /// <summary>
        /// Speichert das Dokument in dem Angebotsordner
        /// </summary>
        /// <param name="document">Das zu speichernde Dokument.</param>
        /// <returns>Die Id des gespeicherten Dokumentes</returns>
        public Result<Guid> SaveProposalDocument(ProposalDocument document) =>
            SynchronousAsyncRunner.Run(() => SaveProposalDocumentAsync(document));

        /// <summary>
        /// Speichert das Dokument in dem Angebotsordner
        /// </summary>
        /// <param name="document">Das zu speichernde Dokument.</param>
        /// <returns>Die Id des gespeicherten Dokumentes</returns>
        public async Task<Result<Guid>> SaveProposalDocumentAsync(ProposalDocument document)
        {
            try
            {
                // Unlike the project variant, the repository result here carries an error that is
                // returned before the id is read.
                var (error, savedProposalDocument) = await _repository.SaveProposalDocument(document, document.Data?.Bytes);

                if (error != null)
                {
                    return error;
                }

                return savedProposalDocument.ProposalDocumentID;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return ex;
            }
        }

        public Result<string> GenerateDocumentName(GenerateDocumentNameArgs args) =>
            SynchronousAsyncRunner.Run(() => GenerateDocumentNameAsync(args));

        public Task<Result<string>> GenerateDocumentNameAsync(GenerateDocumentNameArgs args)
        {
            // Reads the proposal synchronously, so the async variant completes before returning.
            var proposal = _proposalService.GetProposal(args.ProposalID, false);
            return Task.FromResult((Result<string>)_documentNameGenerator.GetProposalDocumentName(proposal,
                args.TemplateName, args.TemplateDescription,
                args.LanguageOptions));
        }

        /// <summary>
        /// Merge zwei Dokumente zusammen, wobei das Laufzeitmerge oder das Serienbrief Merging 
        /// verwendet wird.
        /// </summary>
        /// <param name="args">Die Werte zum Mergen der Dokumente.</param>
        /// <returns>Das gemergte und gespeicherte Dokument</returns>
        public Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args) =>
            SynchronousAsyncRunner.Run(() => MergeProposalDocumentsAsync(args));

        /// <summary>
        /// Merge zwei Dokumente zusammen, wobei das Laufzeitmerge oder das Serienbrief Merging 
        /// verwendet wird.
        /// </summary>
        /// <param name="args">Die Werte zum Mergen der Dokumente.</param>
        /// <returns>Das gemergte und gespeicherte Dokument</returns>
        public Task<Result<MergeProposalDocumentsResult>> MergeProposalDocumentsAsync(MergeProposalDocumentsArgs args)
        {
            // All merging is delegated. This service adds no validation or persistence of its own.
            return _documentMerger.MergeProposalDocumentsAsync(args);
        }

        #endregion

        #region private Methoden


        /// <summary>
        /// Loads the document with its Children and recurses into each child before removing the
        /// parent, so the whole subtree is marked for deletion depth first. Nothing is written
        /// here; the caller's SaveChangesAsync commits all removals at once. A missing id makes
        /// document null and the loop throws, so callers check existence first.
        /// </summary>
        private async Task ProposalDocumentRemoveRecursive(Entity context, Guid documentId)
        {
            var document =
                await context.ProposalDocument.Include(x => x.Children).FirstOrDefaultAsync(x => x.ProposalDocumentID == documentId);

            foreach (var documentChild in document.Children)
            {
                await ProposalDocumentRemoveRecursive(context, documentChild.ProposalDocumentID);
            }

            context.Remove(document);
        }

        /// <summary>
        /// Same depth-first walk as the proposal variant, over ProjectDocument and its Children.
        /// Each level issues its own query, so a tree of n documents costs n round trips before the
        /// single save.
        /// </summary>
        private async Task ProjectDocumentRemoveRecursive(Entity context, Guid documentId)
        {
            var document =
                await context.ProjectDocument.Include(x => x.Children).FirstOrDefaultAsync(x => x.ProjectDocumentID == documentId);

            foreach (var documentChild in document.Children)
            {
                await ProjectDocumentRemoveRecursive(context, documentChild.ProjectDocumentID);
            }

            context.Remove(document);
        }

        #endregion
    }
}
