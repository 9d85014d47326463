/*
 * Serves the server side of document templates: templates, template sets, serial prints, the style
 * template, thumbnails, and an older inventory of template files and text-module template sets.
 * Most operations are an async method that opens its own context from the factory, returns a
 * Result or Error rather than throwing, and logs caught exceptions, with a synchronous wrapper
 * that blocks on it via SynchronousAsyncRunner. Writes that touch cached data then clear
 * GlobalData entries. Export puts entity metadata as JSON into a custom XML part of the Word file,
 * and import reads that part back and strips it before storing. Inventory and set-header methods
 * use repositories taken from IdentityService.
 */
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Aspose.Words;
using PrismCompatibility;
using Encoding = System.Text.Encoding;
using Image = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image;
using SaveFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat;
using Template = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Template;
using TemplateSet = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSet;
using TemplateSetEntry = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSetEntry;
using GeneratorTemplate = ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.Template;
using GeneratorTemplateSet = ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.TemplateSet;
using TemplateSetEntryInfo = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TemplateSetEntry;
using TemplateSetEntryItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntry;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using Category = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category;
using CategoryType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CategoryType;
using ImageFileType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.ImageFileType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates
{
    /// <summary>
    /// The identity service passed to the base constructor is what the repository-based methods
    /// further down reach through IdentityService, while the EF Core based methods go through the
    /// context factory instead.
    /// </summary>
    public class TemplateService : ServiceBase, ITemplateService
    {
        private readonly AsposeWordDocumentProcessor _asposeWordDocumentProcessor;
        /// <summary>
        /// Holds the GlobalData entries that template, template set and style template writes clear
        /// after saving: the "TemplateData" region, and the "TemplateSets", "StyleTemplateBare" and
        /// "StyleTemplateFull" keys.
        /// </summary>
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Each EF Core based method creates its own context from this factory and disposes it when
        /// it returns, so no tracked entities are shared between calls.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly DocumentsDataAccess _documentsDataAccess;
        private readonly IClientCommunicationService _clientCommunicationService;
        /// <summary>
        /// Not injected; assigned in the constructor from NLog's class logger.
        /// </summary>
        private readonly NLog.ILogger _logger;
        /// <summary>
        /// Used only by LoadSerialPrints to time the query and log the row count.
        /// </summary>
        private readonly ILogwatchService _logwatch;
        /// <summary>
        /// Handles the parts of template work that are delegated: applying and loading the style
        /// template, and loading and saving templates, template sets and serial prints.
        /// </summary>
        private readonly DocumentCreatorRepository _repository;
        private readonly IServerValidator _serverValidator;
        /// <summary>
        /// Used only by MeetsDisplayCondition to evaluate a decoded display condition against a
        /// proposal.
        /// </summary>
        private readonly InstructionProcessor _instructionProcessor;
        /// <summary>
        /// Backs AnalyzeDocumentAsync and ApplyDocumentFixesAsync.
        /// </summary>
        private readonly TemplateDocumentAnalyzer _templateDocumentAnalyzer;

        public TemplateService(
            IServerValidator serverValidator,
            DocumentsDataAccess documentsDataAccess,
            IIdentityService identityService,
            LeegooContextFactory dbFactory,
            DocumentCreatorRepository repository,
            ICachingService cachingService,
            AsposeWordDocumentProcessor asposeWordDocumentProcessor,
            IClientCommunicationService clientCommunicationService,
            InstructionProcessor instructionProcessor,
            TemplateDocumentAnalyzer templateDocumentAnalyzer,
            ILogwatchService logwatch)
            : base(identityService)
        {
            _serverValidator = serverValidator;
            _documentsDataAccess = documentsDataAccess;
            _dbFactory = dbFactory;
            _repository = repository;
            _cachingService = cachingService;
            _asposeWordDocumentProcessor = asposeWordDocumentProcessor;
            _clientCommunicationService = clientCommunicationService;
            _instructionProcessor = instructionProcessor;
            _templateDocumentAnalyzer = templateDocumentAnalyzer;
            _logwatch = logwatch;
            // The logger must be ready before any method runs, because every catch block in the
            // async methods writes to it.
            _logger = LogManager.GetCurrentClassLogger();
        }

        public Result<byte[]> ApplyStyleTemplate(ApplyStyleTemplateArgs args)
        {
            // The synchronous wrappers block on the async variant, so all validation and error
            // handling lives in the async methods.
            return SynchronousAsyncRunner.Run(() => ApplyStyleTemplateAsync(args));
        }

        /// <summary>
        /// Returns the styled document bytes, or an error when no data is given or when loading,
        /// styling or saving throws.
        /// </summary>
        public async Task<Result<byte[]>> ApplyStyleTemplateAsync(ApplyStyleTemplateArgs args)
        {
            try
            {
                if (args.Data == null)
                {
                    return new Error("NoDataProvided");
                }

                // The document is rebuilt from the bytes, styled in place, and written back in the
                // requested format.
                var document = new Document(new MemoryStream(args.Data));
                // The repository changes the loaded Document in place; nothing is returned, so the
                // same instance is serialized next.
                await _repository.ApplyStyleTemplateAsync(document, args.Settings);

                // Serialization uses the format requested by the caller, so the result can differ
                // in format from the input bytes.
                return document.ToByteArray(args.Format);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                // The exception converts into a failed Result<byte[]>, so callers get an error
                // value instead of a thrown exception.
                return e;
            }
        }

        public Result<Guid> Clone(CloneTemplateArgs args)
        {
            return SynchronousAsyncRunner.Run(() => CloneAsync(args));
        }

        /// <summary>
        /// Dispatches on the template kind to one of three clone helpers; each one opens its own
        /// context, and a thrown exception ends up in the catch here.
        /// </summary>
        public async Task<Result<Guid>> CloneAsync(CloneTemplateArgs args)
        {
            try
            {
                // Document clones a template, Set clones a template set with its entries, and
                // Flyer clones a serial print; the new id is returned in each case.
                switch (args.Kind)
                {
                    case TemplateKind.Document:
                        return await CloneTemplate(args);
                    case TemplateKind.Set:
                        return await CloneTemplateSet(args);
                    case TemplateKind.Flyer:
                        return await CloneSerialPrint(args);
                    default:
                        // Any other kind is reported as an error value rather than thrown.
                        return new Error<Guid>("NotSupported", $"Type not supported for cloning: {args.Kind}");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Error CreateThumbnail(Guid id, byte[] bytes)
        {
            return SynchronousAsyncRunner.Run(() => CreateThumbnailAsync(id, bytes));
        }

        /// <summary>
        /// Returns null both when a thumbnail was stored and when one already existed for the id;
        /// only a failed generation or an exception yields an Error.
        /// </summary>
        public async Task<Error> CreateThumbnailAsync(Guid id, byte[] bytes)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // A thumbnail is generated at most once per id; an existing one is kept even if
                // the document changed since.
                var exists = await context.Image.AnyAsync(x => x.CategoryID == Constants.ThumbnailCategoryID
                                                               && x.Description == id.ToString());
                if (exists)
                {
                    return null;
                }

                // The generator returns null when it cannot render the document, which is reported
                // as an error below.
                var data = _asposeWordDocumentProcessor.GenerateThumbnail(bytes);
                if (data == null)
                {
                    return new Error("CouldNotGenerateThumbnail", "The thumbnail could not be generated");
                }

                // Width and height are fixed at 200 by 250, matching what the thumbnail generator
                // is expected to produce.
                var image = new Common.DataTransferObjects.Entity.Image
                {
                    CategoryID = Constants.ThumbnailCategoryID,
                    Description = id.ToString(),
                    Type = ImageFileType.Png,
                    Data = new ImageData(data),
                    Width = 200,
                    Height = 250,
                    Hash = BitConverter.ToString(MD5.HashData(data)).Replace("-", "").ToLower()
                };

                // The image is only added to the change tracker here; the following
                // SaveChangesAsync writes it.
                await context.Image.AddAsync(image);
                await context.SaveChangesAsync();
                // A null Error is the success value of this method.
                return null;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result DeleteSerialPrint(Guid serialPrintId)
        {
            return SynchronousAsyncRunner.Run(() => DeleteSerialPrintAsync(serialPrintId));
        }

        /// <summary>
        /// Removes a single serial print by id; no cache entry is cleared, since serial prints are
        /// not read through GlobalData in this class.
        /// </summary>
        public async Task<Result> DeleteSerialPrintAsync(Guid serialPrintId)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // Loaded tracked, because Remove needs a tracked or attachable entity.
                var existing = await context.SerialPrint.FirstOrDefaultAsync(x => x.SerialPrintID == serialPrintId);
                if (existing == null)
                {
                    return new Error("RecordDoesNotExist");
                }

                context.Remove(existing);
                await context.SaveChangesAsync();

                // Logged at debug level only after the save succeeded.
                _logger.Debug($"Deleted serial print [{serialPrintId}]");

                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result DeleteTemplate(Guid id)
        {
            return SynchronousAsyncRunner.Run(() => DeleteTemplateAsync(id));
        }

        /// <summary>
        /// Removes the template, its descriptions, every set entry that uses it and a thumbnail
        /// found by id, all in one save, then clears the cached template data.
        /// </summary>
        public async Task<Result> DeleteTemplateAsync(Guid id)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // Descriptions are included so they can be removed explicitly alongside the
                // template.
                var entity = await context.Template.Include(x => x.Descriptions)
                    .FirstOrDefaultAsync(x => x.TemplateID == id)
                    .ConfigureAwait(false);
                if (entity == null)
                {
                    return new Error("RecordDoesNotExist");
                }

                // Every set entry pointing at the template is collected, whichever set it belongs
                // to.
                var entries = await context.TemplateSetEntry.Where(x => x.TemplateID == id)
                    .ToListAsync()
                    .ConfigureAwait(false);

                // Descriptions and set entries referring to the template are removed in the same
                // save as the template, so no set keeps pointing at a deleted template.
                context.Remove(entity);
                context.RemoveRange(entity.Descriptions);
                context.RemoveRange(entries);

                // The thumbnail lookup matches on Description only, without the thumbnail
                // category, so any image whose description equals the template id is removed.
                var thumbnail = await context.Image.FirstOrDefaultAsync(x => x.Description == entity.TemplateID.ToString())
                    .ConfigureAwait(false);
                if (thumbnail != null)
                {
                    context.Remove(thumbnail);
                }

                // Nothing is written until this call, so a failure here leaves template,
                // descriptions and entries in place.
                await context.SaveChangesAsync().ConfigureAwait(false);

                // Template data is cached by region, so the whole region is cleared rather than a
                // single key.
                _cachingService.GlobalData.ClearRegion("TemplateData");

                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result DeleteTemplateSet(Guid id)
        {
            return SynchronousAsyncRunner.Run(() => DeleteTemplateSetAsync(id));
        }

        /// <summary>
        /// Removes the set row, its descriptions and an image whose description equals the set id,
        /// in a single save, then clears the cached set list.
        /// </summary>
        public async Task<Result> DeleteTemplateSetAsync(Guid id)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // Descriptions are included so they can be handed to RemoveRange next.
                var entity = await context.TemplateSet
                    .Include(x => x.Descriptions)
                    .FirstOrDefaultAsync(x => x.TemplateSetID == id)
                    .ConfigureAwait(false);
                if (entity == null)
                {
                    return new Error("RecordDoesNotExist");
                }

                context.TemplateSet.Remove(entity);
                context.TemplateDescription.RemoveRange(entity.Descriptions);

                // As with templates, only Description is matched, so any image whose description
                // is this set id is removed.
                var thumbnail = await context.Image.FirstOrDefaultAsync(x => x.Description == entity.TemplateSetID.ToString())
                    .ConfigureAwait(false);
                if (thumbnail != null)
                {
                    context.Remove(thumbnail);
                }

                await context.SaveChangesAsync().ConfigureAwait(false);

                // Template sets are cached under a single key, unlike templates which use a
                // region.
                _cachingService.GlobalData.Clear("TemplateSets");

                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result<ExportedTemplate> ExportTemplate(ExportTemplateArgs args)
        {
            return SynchronousAsyncRunner.Run(() => ExportTemplateAsync(args));
        }

        /// <summary>
        /// Only templates and serial prints can be exported; an empty id is rejected before the
        /// database is touched.
        /// </summary>
        public async Task<Result<ExportedTemplate>> ExportTemplateAsync(ExportTemplateArgs args)
        {
            try
            {
                if (args.ID == Guid.Empty)
                {
                    return new Error<ExportedTemplate>("NoDataProvided");
                }

                // Set has no export path and falls into the default branch with a NotSupported
                // error.
                switch (args.Kind)
                {
                    case TemplateKind.Document:
                        return await DoExportTemplate(args.ID);
                    case TemplateKind.Flyer:
                        return await DoExportSerialPrint(args.ID);
                    default:
                        return new Error<ExportedTemplate>("NotSupported", $"Type not supported for export: {args.Kind}");
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Result<Guid> ImportTemplate(ImportTemplateArgs args)
        {
            return SynchronousAsyncRunner.Run(() => ImportTemplateAsync(args));
        }

        /// <summary>
        /// Chooses between a new import, an import that may replace a template with the same title,
        /// and a content-only import into an existing target.
        /// </summary>
        public async Task<Result<Guid>> ImportTemplateAsync(ImportTemplateArgs args)
        {
            try
            {
                // An empty byte array is rejected here; a null Bytes throws and is returned as an
                // error by the catch.
                if (args.Bytes.Length == 0)
                {
                    return new Error("NoDataProvided");
                }

                // Import and Overwrite share DoImport and differ only in whether a title clash is
                // an error or replaces the stored record.
                switch (args.ImportMode)
                {
                    case ImportTemplateMode.Import:
                        return await DoImport(args, false);
                    case ImportTemplateMode.Overwrite:
                        return await DoImport(args, true);
                    case ImportTemplateMode.ContentOnly:
                        // ContentOnly ignores any exported metadata and writes into the record
                        // given by TargetTemplateID.
                        return await DoImportTemplateContent(args);
                }

                // Reached only for an ImportTemplateMode value not handled above.
                throw new InvalidOperationException("Missing import mode");
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        /// <summary>
        /// Synchronous only; returns every serial print ordered by title.
        /// </summary>
        public Result<List<SerialPrint>> LoadSerialPrints(LoadSerialPrintsArgs args)
        {
            try
            {
                var logwatch = _logwatch.Start();

                using var context = _dbFactory.Create();

                // Untracked, and Data is not included, so the list carries metadata without the
                // document bytes.
                var result = context.SerialPrint
                    .AsNoTracking()
                    .OrderBy(x => x.Title)
                    .ToList();

                // The logwatch is stopped only on success; an exception skips straight to the
                // catch.
                logwatch.Stop($"Loaded {result.Count} serial prints");

                return new Ok<List<SerialPrint>>(result);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<List<SerialPrint>>(e);
            }
        }

        /// <summary>
        /// The repository returns a Document, which is serialized as Docx even though
        /// SaveStyleTemplateAsync stores the style template as Dotm.
        /// </summary>
        public async Task<Result<byte[]>> LoadStyleTemplateAsync(LoadStyleTemplateArgs args)
        {
            try
            {
                // KeepDefaultContent is passed through unchanged; what content it keeps is decided
                // by the repository.
                var document = await _repository.LoadStyleTemplateAsync(args.KeepDefaultContent);
                return document.ToByteArray(SaveFormat.Docx);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot load style tempalte");
                return e;
            }
        }

        public Result<byte[]> LoadStyleTemplate(LoadStyleTemplateArgs args)
        {
            return SynchronousAsyncRunner.Run(() => LoadStyleTemplateAsync(args));
        }

        public Result<TemplateLoadingResult> Load(TemplateLoadingArgs args)
        {
            return SynchronousAsyncRunner.Run(() => LoadAsync(args));
        }

        /// <summary>
        /// Loads templates and template sets with the same language, document type, visibility and
        /// proposal arguments and returns both together.
        /// </summary>
        public async Task<Result<TemplateLoadingResult>> LoadAsync(TemplateLoadingArgs args)
        {
            try
            {
                // The Result is deconstructed into an error and a value; the first error stops the
                // load and is returned as is.
                var (error, templates) = await LoadTemplatesAsync(new LoadTemplatesArgs
                {
                    Language = args.Language,
                    DocumentType = args.DocumentType,
                    OnlyVisibleTemplates = args.OnlyVisibleTemplates,
                    ProposalID = args.ProposalID
                });
                if (error != null)
                {
                    return error;
                }

                (error, var sets) = await LoadTemplateSetsAsync(new LoadTemplateSetsArgs
                {
                    Language = args.Language,
                    DocumentType = args.DocumentType,
                    OnlyVisibleTemplates = args.OnlyVisibleTemplates,
                    ProposalID = args.ProposalID
                });
                if (error != null)
                {
                    return error;
                }

                return new Ok<TemplateLoadingResult>(new TemplateLoadingResult
                {
                    Templates = templates,
                    TemplateSets = sets
                });
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result<List<Template>> LoadTemplates(LoadTemplatesArgs args)
        {
            return SynchronousAsyncRunner.Run(() => LoadTemplatesAsync(args));
        }

        /// <summary>
        /// Loads templates for a language and document type and, when only visible ones are wanted,
        /// filters them in memory.
        /// </summary>
        public async Task<Result<List<Template>>> LoadTemplatesAsync(LoadTemplatesArgs args)
        {
            try
            {
                var result = await _repository.LoadTemplates(args.Language, args.DocumentType).ConfigureAwait(false);
                // A null list from the repository is reported as NoTemplatesLoaded rather than
                // returned as an empty success.
                if (result == null)
                {
                    return new Error("NoTemplatesLoaded");
                }

                // Without the visibility flag, neither the Visible switch nor the display
                // condition is checked.
                if (!args.OnlyVisibleTemplates)
                {
                    return result;
                }

                // Filtering happens in memory after the repository load, and the display condition
                // is evaluated once per visible template against the given proposal.
                return result
                    .Where(template => template.Switches.HasFlag(TemplateSwitch.Visible))
                    .Where(template => MeetsDisplayCondition(template.DisplayCondition, args.ProposalID))
                    .ToList();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Result<List<TemplateSet>> LoadTemplateSets(LoadTemplateSetsArgs args)
        {
            return SynchronousAsyncRunner.Run(() => LoadTemplateSetsAsync(args));
        }

        /// <summary>
        /// Same pattern as LoadTemplatesAsync, applied to template sets.
        /// </summary>
        public async Task<Result<List<TemplateSet>>> LoadTemplateSetsAsync(LoadTemplateSetsArgs args)
        {
            try
            {
                var result = await _repository.LoadTemplateSets(args.Language, args.DocumentType).ConfigureAwait(false);
                if (!args.OnlyVisibleTemplates)
                {
                    return result;
                }

                // Sets use IsDisabled rather than a Visible switch, but the same display-condition
                // rule applies.
                return result
                    .Where(set => !set.IsDisabled)
                    .Where(set => MeetsDisplayCondition(set.DisplayCondition, args.ProposalID))
                    .ToList();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result<Dictionary<Guid, Image>> LoadThumbnails(LoadThumbnailsArgs args)
        {
            return SynchronousAsyncRunner.Run(() => LoadThumbnailsAsync(args));
        }

        /// <summary>
        /// Returns the thumbnails of the requested template ids keyed by id; ids without a
        /// thumbnail are absent from the dictionary.
        /// </summary>
        public async Task<Result<Dictionary<Guid, Image>>> LoadThumbnailsAsync(LoadThumbnailsArgs args)
        {
            try
            {
                // The category is created on demand before querying so thumbnail rows always have
                // a category to belong to.
                await EnsureThumbnailCategory();
                await using var context = _dbFactory.Create();

                // Thumbnails are linked to templates only by storing the template id as text in
                // Description, so ids are compared as strings.
                var ids = args.TemplateIDs.Select(x => x.ToString()).ToHashSet();
                var query = context.Image.AsQueryable();

                // IncludeData decides whether the image bytes are loaded; without it the images
                // carry metadata only.
                if (args.IncludeData)
                {
                    query = query.Include(x => x.Data);
                }

                // The thumbnail category filter keeps other images whose description happens to
                // equal a template id out of the result.
                var result = await query
                    .AsNoTracking()
                    .Where(x => x.CategoryID == Constants.ThumbnailCategoryID)
                    .Where(x => ids.Contains(x.Description))
                    .ToListAsync()
                    .ConfigureAwait(false);

                // Guid.Parse throws if a thumbnail row in this category has a Description that is
                // not a Guid, and ToDictionary throws on two rows with the same id; both end in
                // the catch.
                var dico = result.ToDictionary(x => Guid.Parse(x.Description));

                return new Ok<Dictionary<Guid, Image>>(dico);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<Dictionary<Guid, Image>>(e);
            }
        }

        public Result<Guid> SaveSerialPrint(SaveSerialPrintArgs args)
        {
            return SynchronousAsyncRunner.Run(() => SaveSerialPrintAsync(args));
        }

        /// <summary>
        /// Returns the id of the saved serial print; the repository decides whether it is inserted
        /// or updated.
        /// </summary>
        public async Task<Result<Guid>> SaveSerialPrintAsync(SaveSerialPrintArgs args)
        {
            try
            {
                if (args.SerialPrint == null)
                {
                    return new Error<Guid>("NoDataProvided");
                }

                // The repository result is deconstructed; on success the id is read from the saved
                // entry.
                var (error, entry) = await _repository.SaveSerialPrint(args.SerialPrint);
                return error == null
                    ? entry.SerialPrintID
                    : (Result<Guid>)error;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Result SaveStyleTemplate(byte[] template)
        {
            return SynchronousAsyncRunner.Run(() => SaveStyleTemplateAsync(template));
        }

        /// <summary>
        /// Cleans the incoming Word file, makes sure it carries exactly one list-styles part,
        /// stores it as Dotm under the fixed style template id, then notifies clients and clears
        /// the caches.
        /// </summary>
        public async Task<Result> SaveStyleTemplateAsync(byte[] data)
        {
            try
            {
                await using var context = _dbFactory.Create();

                // Data is included so the assignment further down replaces the loaded data object
                // of the existing row.
                var template = await context.Template.Include(x => x.Data)
                    .FirstOrDefaultAsync(x => x.TemplateID == Constants.StyleTemplateID)
                    .ConfigureAwait(false);
                if (template == null)
                {
                    // The style template lives in the Template table under a fixed id; on first
                    // save the row is created with that id.
                    template = new Common.DataTransferObjects.Entity.Template
                    {
                        TemplateID = Constants.StyleTemplateID,
                        Title = "leegoo.dotm"
                    };

                    context.Template.Add(template);
                }

                // The incoming bytes are parsed so the cleanup and part changes can be made before
                // storing.
                var document = new Document(new MemoryStream(data));
                // Unused list definitions are removed before saving.
                document.Cleanup(new CleanupOptions { UnusedLists = true });

                // Word can carry several custom XML parts with the list-styles id; if more than
                // one is found, all of them are removed here and a single fresh part is added by
                // the check below, so the saved template always ends with exactly one.
                var parts = document.CustomXmlParts.Where(x => x.Id == "{00000000-0000-0000-0000-000000000002}").ToList();
                // Example: with three matching parts, all three are removed here and the check
                // below adds one fresh part.
                if (parts.Count > 1)
                {
                    document.CustomXmlParts.RemoveById("{00000000-0000-0000-0000-000000000002}");
                    _logger.Warn($"Removed duplicate list styles parts. {parts.Count} parts removed.");
                }

                // Runs after the duplicate removal, so it also fires when duplicates were just
                // stripped; the new part holds default ListStyleSettings serialized as JSON inside
                // a <list-styles> element.
                if (document.CustomXmlParts.FirstOrDefault(x => x.Id == "{00000000-0000-0000-0000-000000000002}") == null)
                {
                    var settings = JsonSerializer.Serialize(new ListStyleSettings());
                    document
                        .CustomXmlParts
                        .Add("{00000000-0000-0000-0000-000000000002}", $"<list-styles>{settings}</list-styles>")
                        .Schemas
                        .Add("http://www.w3.org/2001/XMLSchema");
                }

                // The style template is stored as a macro-enabled template (.dotm), not as .docx
                // like the other templates, and the cleaned bytes replace the incoming data.
                data = document.ToByteArray(SaveFormat.Dotm);

                // A new TemplateData object replaces the previous one on both the new and the
                // existing row.
                template.Data = new TemplateData(data);
                // The event and cache clearing below run only after this save succeeded.
                await context.SaveChangesAsync().ConfigureAwait(false);

                // Clients are told first, then both cached variants of the style template are
                // dropped, so the next load reads the stored bytes.
                _clientCommunicationService.PublishServerEvent("BaseDataUpdated", BaseDataUpdate.StyleTemplateUpdated);
                _cachingService.GlobalData.Clear("StyleTemplateBare");
                _cachingService.GlobalData.Clear("StyleTemplateFull");

                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot load style tempalte");
                return e;
            }
        }

        public Result<Guid> SaveTemplate(SaveTemplateArgs args)
        {
            return SynchronousAsyncRunner.Run(() => SaveTemplateAsync(args));
        }

        /// <summary>
        /// Returns the id of the saved template; a null template is rejected before the repository
        /// is called.
        /// </summary>
        public async Task<Result<Guid>> SaveTemplateAsync(SaveTemplateArgs args)
        {
            try
            {
                if (args.Template == null)
                {
                    return new Error<Guid>("NoDataProvided");
                }

                // On error the repository's error is cast to Result<Guid>; otherwise the saved
                // entry's id is returned.
                var (error, entry) = await _repository.SaveTemplate(args.Template);
                return error == null
                    ? entry.TemplateID
                    : (Result<Guid>)error;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Result<Guid> SaveTemplateSet(SaveTemplateSetArgs setArgs)
        {
            return SynchronousAsyncRunner.Run(() => SaveTemplateSetAsync(setArgs));
        }

        /// <summary>
        /// The repository already returns a Result&lt;Guid&gt;, which is passed through; only
        /// thrown exceptions are handled here.
        /// </summary>
        public async Task<Result<Guid>> SaveTemplateSetAsync(SaveTemplateSetArgs setArgs)
        {
            try
            {
                return await _repository.SaveTemplateSet(setArgs.TemplateSet);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return e;
            }
        }

        public Result<TemplateAnalysisReport> AnalyzeDocument(AnalyzeDocumentArgs args)
        {
            return SynchronousAsyncRunner.Run(() => AnalyzeDocumentAsync(args));
        }

        /// <summary>
        /// The analyzer runs synchronously; Task.FromResult only fits its result into the async
        /// signature.
        /// </summary>
        public async Task<Result<TemplateAnalysisReport>> AnalyzeDocumentAsync(AnalyzeDocumentArgs args)
        {
            try
            {
                if (args.Data == null)
                {
                    return new Error("NoDataProvided");
                }

                // The document name goes to the analyzer along with the bytes.
                return await Task.FromResult(_templateDocumentAnalyzer.Analyze(args.Data, args.DocumentName));
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return await Task.FromResult<Result<TemplateAnalysisReport>>(e);
            }
        }

        public Result<byte[]> ApplyDocumentFixes(ApplyDocumentFixesArgs args)
        {
            return SynchronousAsyncRunner.Run(() => ApplyDocumentFixesAsync(args));
        }

        /// <summary>
        /// Not async: each path returns an already completed task, and an exception from the
        /// analyzer is caught here because the analyzer runs inline.
        /// </summary>
        public Task<Result<byte[]>> ApplyDocumentFixesAsync(ApplyDocumentFixesArgs args)
        {
            try
            {
                if (args.Data == null)
                {
                    return Task.FromResult<Result<byte[]>>(new Error("NoDataProvided"));
                }

                // With no issues selected the input is returned unchanged, without parsing the
                // document or converting to args.Format.
                if (args.IssueIds == null || args.IssueIds.Count == 0)
                {
                    // No-op: return data as-is if no issue IDs specified
                    return Task.FromResult<Result<byte[]>>(args.Data);
                }

                // The analyzer applies the selected fixes and returns the document in args.Format.
                return Task.FromResult<Result<byte[]>>(_templateDocumentAnalyzer.ApplyFixes(args.Data, args.IssueIds, args.Format));
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return Task.FromResult<Result<byte[]>>(e);
            }
        }

        /// <summary>
        /// Copies a serial print under a new title, optionally replacing an existing record with
        /// that title.
        /// </summary>
        private async Task<Result<Guid>> CloneSerialPrint(CloneTemplateArgs args)
        {
            await using var context = _dbFactory.Create();

            // Data is included so the source bytes are available when no replacement bytes are
            // passed.
            var serialPrint = await context.SerialPrint.Include(x => x.Data).FirstOrDefaultAsync(x => x.SerialPrintID == args.ID);
            if (serialPrint == null)
            {
                return new Error<Guid>("RecordDoesNotExist");
            }

            // Overwrite deletes the record with the target title in its own context and save
            // before the copy is added, so the delete is not rolled back if the copy later fails.
            if (args.OverwriteExisting)
            {
                // The title lookup uses this method's context, while the delete runs in the
                // context opened by DeleteSerialPrintAsync.
                var overwrite = await context.SerialPrint.FirstOrDefaultAsync(x => x.Title == args.Title);
                if (overwrite != null)
                {
                    await DeleteSerialPrintAsync(overwrite.SerialPrintID);
                }
            }

            // A shallow copy shares references with the source, so id, data, audit fields and
            // child collections are replaced before the copy is added.
            var copy = serialPrint.ShallowCopy();
            // The empty key lets a new id be assigned when the copy is saved, and it is read back
            // at the end.
            copy.SerialPrintID = Guid.Empty;
            copy.Title = args.Title;
            // Caller-supplied bytes take precedence; otherwise the source's bytes are copied into
            // a new data object rather than shared.
            copy.Data = new SerialPrintData(args.Data ?? serialPrint.Data.Bytes);
            copy.CreatorID = null;
            copy.ModifierID = null;
            copy.CreateDate = null;
            copy.ModifyDate = null;

            context.SerialPrint.Add(copy);
            await context.SaveChangesAsync();

            // After the save the copy carries its assigned id, which is returned to the caller.
            return copy.SerialPrintID;
        }

        /// <summary>
        /// Copies a template with its description texts under a new title and returns the new id.
        /// </summary>
        private async Task<Result<Guid>> CloneTemplate(CloneTemplateArgs args)
        {
            await using var context = _dbFactory.Create();

            // Data and Descriptions are included because both are copied into the new template.
            var template = await context.Template.Include(x => x.Data).Include(x => x.Descriptions)
                .FirstOrDefaultAsync(x => x.TemplateID == args.ID);
            if (template == null)
            {
                return new Error<Guid>("RecordDoesNotExist");
            }

            if (args.OverwriteExisting)
            {
                var overwrite = await context.Template.FirstOrDefaultAsync(x => x.Title == args.Title);
                if (overwrite != null)
                {
                    // DeleteTemplateAsync also removes that template's set entries, descriptions
                    // and thumbnail.
                    await DeleteTemplateAsync(overwrite.TemplateID);
                }
            }

            var copy = template.ShallowCopy();
            copy.TemplateID = Guid.Empty;
            copy.Title = args.Title;
            // Caller-supplied bytes replace the content; otherwise the source bytes go into a new
            // TemplateData object.
            copy.Data = new TemplateData(args.Data ?? template.Data.Bytes);
            // A fresh list keeps the source's description entities from being attached to the
            // copy; copies are added after the first save.
            copy.Descriptions = new List<TemplateDescription>();
            copy.CreatorID = null;
            copy.ModifierID = null;
            copy.CreateDate = null;
            copy.ModifyDate = null;
            // Clones start hidden from the document generator until shown explicitly.
            copy.ShowInDocumentGenerator = false;

            context.Template.Add(copy);
            // The first save assigns the copy's TemplateID, which the cloned descriptions below
            // need as their foreign key.
            await context.SaveChangesAsync();

            // Only language and text are copied; each new description row gets its own id and
            // points at the copy.
            foreach (var description in template.Descriptions)
            {
                var separate = new TemplateDescription
                {
                    TemplateID = copy.TemplateID,
                    Language = description.Language,
                    Text = description.Text
                };

                context.TemplateDescription.Add(separate);
            }

            await context.SaveChangesAsync();

            // The template data region is cleared so the new template appears on the next load.
            _cachingService.GlobalData.ClearRegion("TemplateData");

            return copy.TemplateID;
        }

        /// <summary>
        /// Copies a template set with its descriptions and entries under a new title and returns
        /// the new set id.
        /// </summary>
        private async Task<Result<Guid>> CloneTemplateSet(CloneTemplateArgs args)
        {
            await using var context = _dbFactory.Create();

            // The source set is loaded untracked so its entries and descriptions are not attached
            // to this context when the copies are added.
            var set = await context
                .TemplateSet
                .AsNoTracking()
                .Include(x => x.Entries)
                .Include(x => x.Descriptions)
                .FirstOrDefaultAsync(x => x.TemplateSetID == args.ID);
            if (set == null)
            {
                return new Error<Guid>("RecordDoesNotExist");
            }

            if (args.OverwriteExisting)
            {
                var overwrite = await context.TemplateSet.FirstOrDefaultAsync(x => x.Title == args.Title);
                if (overwrite != null)
                {
                    // DeleteTemplateSetAsync runs in its own context and clears the cached set
                    // list itself.
                    await DeleteTemplateSetAsync(overwrite.TemplateSetID);
                }
            }

            // The shallow copy's collections still point at the source lists, so they are replaced
            // with empty ones right after.
            var copy = set.ShallowCopy();
            copy.TemplateSetID = Guid.Empty;
            copy.Title = args.Title;
            copy.Entries = new List<TemplateSetEntry>();
            copy.Descriptions = new List<TemplateDescription>();
            copy.CreatorID = null;
            copy.ModifierID = null;
            copy.CreateDate = null;
            copy.ModifyDate = null;

            context.TemplateSet.Add(copy);
            // Saved first so the new TemplateSetID exists before entries and descriptions
            // referencing it are added.
            await context.SaveChangesAsync();

            foreach (var description in set.Descriptions)
            {
                var separate = new TemplateDescription
                {
                    TemplateSetID = copy.TemplateSetID,
                    Language = description.Language,
                    Text = description.Text
                };

                context.TemplateDescription.Add(separate);
            }

            // Entries keep their positions and still point at the same templates; the templates
            // themselves are not cloned.
            foreach (var entry in set.Entries)
            {
                var separate = new TemplateSetEntry
                {
                    Position = entry.Position,
                    TemplateSetID = copy.TemplateSetID,
                    TemplateID = entry.TemplateID
                };

                context.TemplateSetEntry.Add(separate);
            }

            // Descriptions and entries are written together in this second save.
            await context.SaveChangesAsync();

            // The set list cache is cleared so the copy appears on the next load.
            _cachingService.GlobalData.Clear("TemplateSets");

            return copy.TemplateSetID;
        }

        /// <summary>
        /// Produces a Docx file holding the serial print's document with its metadata embedded as
        /// JSON.
        /// </summary>
        private async Task<Result<ExportedTemplate>> DoExportSerialPrint(Guid id)
        {
            await using var context = _dbFactory.Create();

            // AsNoTracking is required for nulling Data below, so that change never reaches the
            // database.
            var item = await context.SerialPrint.AsNoTracking().Include(x => x.Data).FirstOrDefaultAsync(x => x.SerialPrintID == id);
            if (item == null)
            {
                return new Error<ExportedTemplate>("RecordDoesNotExist");
            }

            // The document is built from the bytes before Data is nulled, because the bytes are
            // read through Data.
            var document = new Document(new MemoryStream(item.Data.Bytes));

            // Data is nulled before serializing so the document bytes are not embedded twice, once
            // as the file and once inside the JSON; AsNoTracking keeps this change out of the
            // database.
            item.Data = null;
            var json = System.Text.Json.JsonSerializer.Serialize(item);
            // The JSON is placed inside an <export> element because the import side reads it back
            // through XmlDocument.InnerText.
            document.CustomXmlParts.Add("{00000000-0000-0000-0000-000000000005}", $"<export>{json}</export>")
                .Schemas
                .Add("http://www.w3.org/2001/XMLSchema");
            var data = document.ToByteArray(SaveFormat.Docx);

            // Example: a serial print titled "Offer" is exported as "Offer.docx".
            return new ExportedTemplate
            {
                Filename = item.Title + ".docx",
                SaveFormat = SaveFormat.Docx,
                Bytes = data
            };
        }

        /// <summary>
        /// Produces a Docx file holding the template's document and its metadata, including
        /// descriptions, as embedded JSON.
        /// </summary>
        private async Task<Result<ExportedTemplate>> DoExportTemplate(Guid id)
        {
            await using var context = _dbFactory.Create();

            // Descriptions are included so they are serialized into the export part and can be
            // restored on import.
            var template = await context.Template.AsNoTracking().Include(x => x.Data).Include(x => x.Descriptions)
                .FirstOrDefaultAsync(x => x.TemplateID == id);
            if (template == null)
            {
                return new Error<ExportedTemplate>("RecordDoesNotExist");
            }

            var document = new Document(new MemoryStream(template.Data.Bytes));

            // Same as for serial prints: the entity is untracked, so clearing Data only affects
            // the JSON written into the export part.
            template.Data = null;
            var json = System.Text.Json.JsonSerializer.Serialize(template);
            document.CustomXmlParts.Add("{00000000-0000-0000-0000-000000000003}", $"<export>{json}</export>")
                .Schemas
                .Add("http://www.w3.org/2001/XMLSchema");
            var data = document.ToByteArray(SaveFormat.Docx);

            return new ExportedTemplate
            {
                Filename = template.Title + ".docx",
                SaveFormat = SaveFormat.Docx,
                Bytes = data
            };
        }

        /// <summary>
        /// Parses the bytes once and dispatches on the kind; template sets cannot be imported.
        /// </summary>
        private async Task<Result<Guid>> DoImport(ImportTemplateArgs args, bool overwrite)
        {
            var document = new Document(new MemoryStream(args.Bytes));

            switch (args.Kind)
            {
                case TemplateKind.Document:
                    return await DoImportTemplate(overwrite, document);
                case TemplateKind.Flyer:
                    return await DoImportSerialPrint(overwrite, document);
                default:
                    return new Error<Guid>("NotSupported", $"Type not supported for import: {args.Kind}");
            }
        }

        /// <summary>
        /// Imports a template file: metadata from the export part if present, otherwise a fixed
        /// title, then either inserts a new template or overwrites the one with the same title.
        /// </summary>
        private async Task<Result<Guid>> DoImportTemplate(bool overwrite, Document document)
        {
            Common.DataTransferObjects.Entity.Template template;

            // Exported templates carry their metadata as JSON inside an <export> custom XML part;
            // this part id must match the one written in DoExportTemplate.
            var part = document.CustomXmlParts.GetById("{00000000-0000-0000-0000-000000000003}");
            if (part != null)
            {
                var xmlDocument = new System.Xml.XmlDocument();
                // Part data is decoded as ASCII, so any non-ASCII characters in the exported JSON
                // do not survive unchanged.
                xmlDocument.LoadXml(Encoding.ASCII.GetString(part.Data));
                var json = xmlDocument.InnerText;

                // The deserialized template carries the exported metadata, and its descriptions
                // when they were exported.
                template = System.Text.Json.JsonSerializer.Deserialize<Common.DataTransferObjects.Entity.Template>(json);
                // The metadata part is stripped before the bytes are stored, so the stored
                // document does not carry its own export header.
                document.CustomXmlParts.RemoveById(part.Id);
            }
            else
            {
                // Without an export part the document is still imported, under a fixed title; a
                // second such import then clashes on that title.
                template = new Common.DataTransferObjects.Entity.Template
                {
                    Title = "Imported Template"
                };
            }

            await using var context = _dbFactory.Create();

            // Titles act as the identity for import: an existing template with the same title is
            // either reported as a conflict or overwritten in place.
            var existing = await context.Template.Include(x => x.Data).Include(x => x.Descriptions)
                .FirstOrDefaultAsync(x => x.Title == template.Title);
            // The clash check runs before any bytes are converted, so a refused import writes
            // nothing.
            if (existing != null && !overwrite)
            {
                return new Error<Guid>("AlreadyExists", $"Template with title '{template.Title}' already exists");
            }

            // Converted after the export part was removed, so the stored bytes do not contain it.
            var data = document.ToByteArray(SaveFormat.Docx);
            if (existing != null)
            {
                // Overwrite keeps the existing TemplateID and copies the imported metadata onto
                // the tracked entity, so references to that id stay valid.
                Automapper.Map.LbMapper.Map(template, existing);
                existing.Data = new TemplateData(data);
                await context.SaveChangesAsync();

                _cachingService.GlobalData.ClearRegion("TemplateData");

                // The existing id is returned, so callers see the same template id as before the
                // overwrite.
                return existing.TemplateID;
            }

            // Descriptions with empty text are dropped, and every remaining one gets a fresh id
            // pointing at the new template, so imported ids never collide with rows already
            // stored.
            template.Descriptions.RemoveWhere(x => x.Text.IsNullOrEmpty());
            // A new id is generated here rather than reusing the exported one.
            template.TemplateID = Guid.NewGuid();
            template.Data = new TemplateData(data);

            foreach (var description in template.Descriptions)
            {
                description.TemplateDescriptionID = Guid.NewGuid();
                description.TemplateID = template.TemplateID;
            }

            context.Template.Add(template);
            // Descriptions are added explicitly alongside the template.
            context.TemplateDescription.AddRange(template.Descriptions);
            await context.SaveChangesAsync();

            // The region is cleared on the insert path too, so the new template is visible on the
            // next load.
            _cachingService.GlobalData.ClearRegion("TemplateData");

            return template.TemplateID;
        }

        /// <summary>
        /// Imports a serial print file in the same way as DoImportTemplate, without descriptions or
        /// cache clearing.
        /// </summary>
        private async Task<Result<Guid>> DoImportSerialPrint(bool overwrite, Document document)
        {
            SerialPrint serialPrint;
            // Serial prints use their own export part id, written in DoExportSerialPrint; a
            // template export file is therefore not recognised as serial-print metadata.
            var part = document.CustomXmlParts.GetById("{00000000-0000-0000-0000-000000000005}");
            if (part != null)
            {
                var xmlDocument = new System.Xml.XmlDocument();
                // Decoded as ASCII, like the template import.
                xmlDocument.LoadXml(Encoding.ASCII.GetString(part.Data));
                var json = xmlDocument.InnerText;

                serialPrint = System.Text.Json.JsonSerializer.Deserialize<SerialPrint>(json);
                document.CustomXmlParts.RemoveById(part.Id);
            }
            else
            {
                // Without an export part the serial print is stored under a fixed title.
                serialPrint = new SerialPrint
                {
                    Title = "Imported Serial Print"
                };
            }

            await using var context = _dbFactory.Create();

            // As with templates, the title decides whether an import is new or an overwrite.
            var existing = await context.SerialPrint.FirstOrDefaultAsync(x => x.Title == serialPrint.Title);
            if (existing != null && !overwrite)
            {
                return new Error<Guid>("AlreadyExists", $"Serial print with title '{serialPrint.Title}' already exists");
            }

            // The export part was already removed, so the stored bytes do not contain it.
            var data = document.ToByteArray(SaveFormat.Docx);
            if (existing != null)
            {
                Automapper.Map.LbMapper.Map(serialPrint, existing);
                existing.Data = new SerialPrintData(data);
                await context.SaveChangesAsync();

                return existing.SerialPrintID;
            }

            // A new id is generated, so an exported serial print id is never reused.
            serialPrint.SerialPrintID = Guid.NewGuid();
            serialPrint.Data = new SerialPrintData(data);

            context.SerialPrint.Add(serialPrint);
            await context.SaveChangesAsync();

            return serialPrint.SerialPrintID;
        }

        /// <summary>
        /// Replaces only the stored bytes of an existing template or serial print chosen by
        /// TargetTemplateID; title and other metadata stay as stored.
        /// </summary>
        private async Task<Result<Guid>> DoImportTemplateContent(ImportTemplateArgs args)
        {
            var document = new Document(new MemoryStream(args.Bytes));

            switch (args.Kind)
            {
                case TemplateKind.Document:
                    {
                        await using var context = _dbFactory.Create();

                        // The target is found by id, not by title as in DoImport.
                        var existing = await context.Template.FirstOrDefaultAsync(x => x.TemplateID == args.TargetTemplateID);
                        if (existing == null)
                        {
                            return new Error<Guid>("RecordDoesNotExist");
                        }

                        // Content-only import keeps the target's metadata and replaces only the
                        // document bytes, so any embedded export header is removed first.
                        document.CustomXmlParts.RemoveById("{00000000-0000-0000-0000-000000000003}");

                        // The same Docx conversion as a full import, written into a new
                        // TemplateData object.
                        existing.Data = new TemplateData(document.ToByteArray(SaveFormat.Docx));
                        await context.SaveChangesAsync();

                        _cachingService.GlobalData.ClearRegion("TemplateData");

                        return existing.TemplateID;
                    }
                case TemplateKind.Flyer:
                    {
                        await using var context = _dbFactory.Create();

                        var existing = await context.SerialPrint.FirstOrDefaultAsync(x => x.SerialPrintID == args.TargetTemplateID);
                        if (existing == null)
                        {
                            return new Error<Guid>("RecordDoesNotExist");
                        }

                        // The serial-print export part id is removed here, matching the one
                        // written on export.
                        document.CustomXmlParts.RemoveById("{00000000-0000-0000-0000-000000000005}");

                        // No cache is cleared in this branch, consistent with the other serial
                        // print writes.
                        existing.Data = new SerialPrintData(document.ToByteArray(SaveFormat.Docx));
                        await context.SaveChangesAsync();

                        return existing.SerialPrintID;
                    }
                default:
                    return new Error<Guid>("NotSupported", $"Type not supported for import: {args.Kind}");
            }
        }

        /// <summary>
        /// Creates the thumbnail image category if it is absent; LoadThumbnailsAsync calls it
        /// before querying.
        /// </summary>
        private async Task EnsureThumbnailCategory()
        {
            // Runs in its own context and saves before returning, so the category exists before
            // the caller opens its context.
            await using var context = _dbFactory.Create();

            var category = await context.Category
                .FirstOrDefaultAsync(x => x.ID == Constants.ThumbnailCategoryID);
            if (category == null)
            {
                // The category gets the fixed thumbnail id, one English translation and the Image
                // type.
                category = new Category
                {
                    ID = Constants.ThumbnailCategoryID,
                    Descriptions = new List<CategoryTranslation>
                    {
                        new CategoryTranslation
                        {
                            Language = "en-GB",
                            Text = "Thumbnails"
                        }
                    },
                    Type = CategoryType.Image
                };

                await context.Category.AddAsync(category);
                await context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Decides whether a template or set with the given encoded display condition is shown for
        /// a proposal.
        /// </summary>
        private bool MeetsDisplayCondition(string displayCondition, Guid proposalId)
        {
            // Templates and sets without a condition are always shown; any decoding or evaluation
            // failure hides the item instead of failing the whole load.
            if (displayCondition.IsNullOrEmpty())
            {
                // no condition with always true
                return true;
            }

            // The condition string is decoded into an instruction before it can be evaluated.
            var (error, instruction) = InstructionSerializer.Decode(displayCondition);
            if (error != null)
            {
                _logger.Error(error);
                return false;
            }

            // The decoded instruction is solved against the proposal id.
            var result = _instructionProcessor.Solve(instruction, proposalId);
            if (result is ErrorResult errorResult)
            {
                _logger.Error(errorResult);
                return false;
            }

            // Only an EvaluationResult carries a boolean; any other result type is logged and
            // treated as not met.
            if (result is not EvaluationResult evaluationResult)
            {
                _logger.Error($"Unexpected result type when evaluating display condition: {result.GetType()}");
                return false;
            }

            return evaluationResult.Value;
        }

        /// <summary>
        /// Returns the stored file bytes of an inventory template, or null when no record is found
        /// for the id.
        /// </summary>
        public byte[] GetTemplate(Guid templateId)
        {
            return IdentityService.Repository<IStammTemplatesRepository>().LoadByPrimaryKey(templateId)?.FileData;
        }

        /// <summary>
        /// Returns the compressed file bytes, or null when GetTemplate finds nothing, so
        /// compression never gets null input.
        /// </summary>
        public byte[] GetCompressedTemplate(Guid templateId)
        {
            var template = GetTemplate(templateId);
            if (template == null)
            {
                return null;
            }

            return BytearrayCompressor.Compress(template);
        }

        /// <summary>
        /// Maps every inventory template header to a TemplateInfo, in the order the repository
        /// returns them.
        /// </summary>
        public List<TemplateInfo> GetTemplateInfos()
        {
            var result = new List<TemplateInfo>();
            var list = IdentityService.Repository<IStammTemplatesRepository>().LoadStammTemplatesHeader();
            foreach (var stammTemplate in list)
            {
                result.Add(StammTemplateToTemplateInfo(stammTemplate));
            }

            return result;
        }

        /// <summary>
        /// Stores an uploaded file as a new inventory template and returns its info, or null when
        /// the validator refuses.
        /// </summary>
        public TemplateInfo ImportTemplateToInventory(string fileName, byte[] fileData, Guid? category, out string errorMessage)
        {
            // The validator fills errorMessage when it refuses; in that case nothing is stored.
            if (!_serverValidator.ValidatePrerequisitesImportTemplate(out errorMessage))
            {
                return null;
            }

            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            // Example: "offer.docx" yields FileType ".docx", since Path.GetExtension keeps the
            // dot, and Description "offer".
            var stammTemplate = new DataAccess.Core.Images.StammTemplate
            {
                TemplateID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                FileName = fileName,
                FileData = fileData,
                FileType = Path.GetExtension(fileName),
                Description = Path.GetFileNameWithoutExtension(fileName),
                HashCode = ComputeHash(fileData),
                CategoryID = category
            };
            // Save returns null on success; a non-null result sets errorMessage and is also thrown
            // as a DataException.
            var saveResult = stammTemplatesRepository.Save(stammTemplate);
            if (saveResult != null)
            {
                errorMessage = saveResult.Message;
                throw new DataException(saveResult.Message);
            }

            // Reached only after a successful save; errorMessage then holds whatever the validator
            // set.
            return StammTemplateToTemplateInfo(stammTemplate);
        }

        /// <summary>
        /// Copies the id, description, file type, file name and category into a TemplateInfo; file
        /// data is not carried over.
        /// </summary>
        private TemplateInfo StammTemplateToTemplateInfo(DataAccess.Core.Images.StammTemplate template)
        {
            return new TemplateInfo
            {
                TemplateId = template.TemplateID,
                Description = template.Description,
                FileType = template.FileType,
                FileName = template.FileName,
                Category = template.CategoryID
            };
        }

        private string ComputeHash(byte[] fileData)
        {
            // Same lowercase hex MD5 format as thumbnail hashes, so GetTemplateIdsWithHashCode can
            // compare against it.
            return BitConverter.ToString(MD5.Create().ComputeHash(fileData)).Replace("-", "").ToLower();
        }

        /// <summary>
        /// Deletes an inventory template: false with the validator's message when refused, true on
        /// success, and a DataException when the save fails.
        /// </summary>
        public bool DeleteTemplateFromInventory(Guid templateId, out string errorMessage)
        {
            if (!_serverValidator.ValidatePrerequisitesDeleteTemplate(templateId, out errorMessage))
            {
                return false;
            }

            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            var stammTemplate = stammTemplatesRepository.LoadByPrimaryKey(templateId);
            // LoadByPrimaryKey is used without a null check, so the validator is relied on to
            // reject unknown ids.
            stammTemplate.MarkAsDeleted();
            // MarkAsDeleted only flags the record; the deletion is written by this Save.
            var saveResult = stammTemplatesRepository.Save(stammTemplate);
            if (saveResult != null)
            {
                errorMessage = saveResult.Message;
                throw new DataException(saveResult.Message);
            }

            // Cleared on success so callers do not see the validator's message.
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Changes an inventory template's description; unlike import and delete, a failed save
        /// returns false with the message instead of throwing.
        /// </summary>
        public bool SetTemplateDescription(Guid templateId, string newDescription, out string errorMessage)
        {
            if (!_serverValidator.ValidatePrerequisitesSetTemplateDescription(templateId, out errorMessage))
            {
                return false;
            }

            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            var stammTemplate = stammTemplatesRepository.LoadByPrimaryKey(templateId);
            stammTemplate.Description = newDescription;
            // Save returns null on success and an error object with a Message on failure.
            var saveResult = stammTemplatesRepository.Save(stammTemplate);
            if (saveResult != null)
            {
                errorMessage = saveResult.Message;
                return false;
            }
            else
            {
                errorMessage = null;
            }

            return true;
        }

        /// <summary>
        /// Looks up inventory templates whose stored hash equals the given value, as produced by
        /// ComputeHash.
        /// </summary>
        public List<Guid> GetTemplateIdsWithHashCode(string hashCode)
        {
            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            var templates = stammTemplatesRepository.GetTemplatesWithHashCode(hashCode);
            if (templates != null)
            {
                return templates.Select(stammTemplate => stammTemplate.TemplateID).ToList();
            }

            // Returns null, not an empty list, when the repository returns no collection.
            return null;
        }

        /// <summary>
        /// Sets or, with a null categoryId, clears the category of one inventory template.
        /// </summary>
        public void SetTemplateCategory(Guid templateId, Guid? categoryId)
        {
            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            var stammTemplate = stammTemplatesRepository.LoadByPrimaryKey(templateId);
            stammTemplate.CategoryID = categoryId;
            stammTemplatesRepository.Save(stammTemplate);
        }

        /// <summary>
        /// Loads every inventory template and filters in memory; ids that match no template are
        /// skipped, and all matched ones are saved in one call.
        /// </summary>
        public void SetTemplateCategory(List<Guid> templateIds, Guid? categoryId)
        {
            var stammTemplatesRepository = IdentityService.Repository<IStammTemplatesRepository>();
            var templates = stammTemplatesRepository.LoadStammTemplates().Where(x => templateIds.Contains(x.TemplateID)).ToList();
            foreach (var template in templates)
            {
                template.CategoryID = categoryId;
            }
            stammTemplatesRepository.Save(templates);
        }

        /// <summary>
        /// Filters the full info list in memory; templates with no category never match.
        /// </summary>
        public List<TemplateInfo> GetTemplatesByCategory(Guid categoryId)
        {
            return GetTemplateInfos().Where(x => x.Category == categoryId).ToList();
        }

        /// <summary>
        /// Builds generator template sets from the template-set headers: either the single header
        /// given by id, the headers of one language, or all headers when language is "*".
        /// </summary>
        public List<GeneratorTemplateSet> LoadTemplateSets(string language, Guid? templateSetHeaderId = null)
        {
            var warnings = new List<string>();
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // "*" means all languages; remarks are then picked in the login language.
            var displayLanguage = language == "*" ? IdentityService.LoginLanguage : language;
            var result = new List<GeneratorTemplateSet>();
            var conversionClass = new ConvertToInfoClass(null);
            var allTemplates = new TextModuleInfo();
            var headers = new TemplateSetHeaders();
            stopWatch.Stop();
            {
                warnings.Add("1: " + stopWatch.ElapsedMilliseconds);
            }

            stopWatch.Restart();

            // A given header id wins over the language; the set's language is then taken from that
            // header.
            if (templateSetHeaderId != null)
            {
                // Only entries with a text module contribute to the template list; the header and
                // its other entries are handled below.
                foreach (var templateSetEntry in IdentityService.Repository<ITemplateSetEntriesRepository>().LoadByTemplateHeaderID(templateSetHeaderId.Value))
                {
                    if (templateSetEntry.TextModuleID == null)
                    {
                        continue;
                    }

                    var textModule = IdentityService.Repository<ITextModuleRepository>().LoadByPrimaryKey(templateSetEntry.TextModuleID.Value);
                    var info = conversionClass.TextModulItemToInfoMapping(textModule);
                    allTemplates.Add(info);
                }

                var templateHeader = IdentityService.Repository<ITemplateSetHeadersRepository>().LoadByPrimaryKey(templateSetHeaderId.Value);
                language = templateHeader?.Language;
                headers.Add(templateHeader);
            }
            else if (language != "*")
            {
                // The language branch loads text modules and headers of that language only.
                allTemplates = IdentityService.Repository<ITextModuleRepository>().LoadByLanguageZensaniaExtensionWithoutFileData(language);
                headers = IdentityService.Repository<ITemplateSetHeadersRepository>().LoadRough(language, true);
            }
            else
            {
                // The "*" branch loads text modules by the "zensania" argument and every header.
                allTemplates = IdentityService.Repository<ITextModuleRepository>().LoadByDoctypZensaniaExtensionWithoutFileData("zensania");
                headers = IdentityService.Repository<ITemplateSetHeadersRepository>().Load();
            }

            stopWatch.Stop();
            {
                warnings.Add("2: " + stopWatch.ElapsedMilliseconds);
            }

            stopWatch.Restart();

            // Users, descriptions and region profiles are each loaded once, and every header is
            // then matched against these lists in memory.
            var allUsers = IdentityService.Repository<ILBUsersRepository>().LoadAllUsers();
            var allDescriptions = IdentityService.Repository<ITemplateSetDescriptionsRepository>().LoadAll();
            var allRegionProfiles = IdentityService.Repository<IRegionProfilesRepository>().LoadRegionProfiles();
            foreach (var templateSetHeader in headers)
            {
                LBUser creator = null;
                if (templateSetHeader.Creator != null)
                {
                    // A creator id with no matching user leaves creator null, so CreatorId and
                    // CreatorName stay null.
                    creator = allUsers.FirstOrDefault(x => x.UserID == templateSetHeader.Creator.Value);
                }

                // The header stores locking, subsequent and multiple-header flags as integers, and
                // only the value 1 maps to true.
                var newSet = new GeneratorTemplateSet
                {
                    Id = templateSetHeader.TemplateHeaderID,
                    Name = templateSetHeader.Name,
                    Language = templateSetHeader.Language,
                    RegionProfile = allRegionProfiles.FirstOrDefault(x =>
                        x.ProfileID == templateSetHeader.ProfileID),
                    ChangeDate = templateSetHeader.ModifyDate,
                    CreatorId = creator?.UserID,
                    CreatorName = creator?.FullName ?? creator?.LoginName,
                    Templates = new List<GeneratorTemplate>(),
                    TemplateInfos = new List<TemplateSetEntryInfo>(),
                    Locking = templateSetHeader.IsLocked == 1,
                    Subsequent = templateSetHeader.IsSubsequent == 1,
                    MultipleHeadersAllowed = templateSetHeader.IsMultipleHeaderAllowed == 1
                };
                // Set-level remarks are those without a text module; if none matches the display
                // language, the first available one is used.
                var descriptions = allDescriptions.Where(x =>
                    x.TemplateHeaderID == newSet.Id && x.TextModuleID == null).ToList();
                var description =
                    descriptions.FirstOrDefault(x => x.Language == displayLanguage);
                if (description != null)
                {
                    newSet.Remark = description.Comment;
                }
                else
                {
                    var fallback = descriptions.FirstOrDefault();
                    if (fallback != null)
                    {
                        newSet.Remark = fallback.Comment;
                    }
                }

                // The header's own template is looked up among the loaded text modules; when none
                // matches, Template stays null.
                var template =
                    allTemplates.FirstOrDefault(x => x.TextModuleID == templateSetHeader.TextModuleID);
                if (template == null && templateSetHeader?.TextModuleID != null)
                {
                    template = allTemplates.FirstOrDefault(x => x.TextModuleID == templateSetHeader?.TextModuleID);
                }

                if (template != null)
                {
                    var newTemplate = new GeneratorTemplate
                    {
                        Id = template.TextModuleID,
                        Name = template.Description,
                        Language = template.Language
                    };
                    newSet.Template = newTemplate;
                }

                // Entries and per-entry templates are added after the set-level data, with remarks
                // chosen in the display language.
                AddTemplateEntriesToSet(newSet, templateSetHeader, allTemplates, displayLanguage);
                result.Add(newSet);
            }

            stopWatch.Stop();
            {
                warnings.Add("3: " + stopWatch.ElapsedMilliseconds);
            }

            stopWatch.Restart();
            return result;
        }

        /// <summary>
        /// Fills a set's entry infos and the templates they refer to; makes one repository call per
        /// set for the entries and one per entry for its remarks.
        /// </summary>
        private void AddTemplateEntriesToSet(GeneratorTemplateSet set, TemplateSetHeaderItem header, TextModuleInfo allTemplates,
            string language)
        {
            var templateSetEntries = IdentityService.Repository<ITemplateSetEntriesRepository>()
                .LoadByTemplateHeaderID(header.TemplateHeaderID);
            // A null entry collection leaves both TemplateInfos and Templates empty.
            if (templateSetEntries == null)
            {
                return;
            }

            foreach (var templateSetEntry in templateSetEntries)
            {
                // Entry fields map onto the info: the entry id, its text module, position, parent
                // entry, and IsInSummary 1 as the index flag.
                var templateInfo = new TemplateSetEntryInfo
                {
                    Id = templateSetEntry.TemplateID,
                    SetId = header.TemplateHeaderID,
                    TemplateId = templateSetEntry.TextModuleID,
                    InIndex = templateSetEntry.IsInSummary == 1,
                    Position = templateSetEntry.SequentialNumber,
                    ParentId = templateSetEntry.Parent_TemplateID
                };
                set.TemplateInfos.Add(templateInfo);
            }

            // Entries without a text module are kept in TemplateInfos but produce no template.
            foreach (var templateInfo in set.TemplateInfos)
            {
                if (templateInfo.TemplateId == null)
                {
                    continue;
                }

                // SingleOrDefault throws if the loaded modules contain the same TextModuleID
                // twice.
                var template = allTemplates.SingleOrDefault(x =>
                    x.TextModuleID == templateInfo.TemplateId);
                // A text module id with no loaded module still yields a template, with null name
                // and language.
                var newTemplate = new GeneratorTemplate
                {
                    Id = templateInfo.TemplateId.Value,
                    Name = template?.Description,
                    Language = template?.Language
                };

                if (newTemplate.Id != null)
                {
                    // Remarks for this set entry are loaded per template in the requested
                    // language.
                    var descriptions = DataRepository.Repository<ITemplateSetDescriptionsRepository>(IdentityService.ToCoreStartupInfo())
                        .Load(header.TemplateHeaderID, newTemplate.Id.Value, language);
                    TemplateSetDescriptionItem moduleDescription = null;
                    // Example: for language "de" with remarks only under "*", the first lookup
                    // finds nothing and the "*" remark is used.
                    if (descriptions?.Count > 0)
                    {
                        // A description in the requested language wins; otherwise the one for all
                        // languages ("*") is used.
                        moduleDescription = descriptions.FirstOrDefault(x => x.TextModuleID == newTemplate.Id && x.TemplateHeaderID == header.TemplateHeaderID && x.Language == language)
                            // if no header description for language, use description for all languages (*)
                            ?? descriptions.FirstOrDefault(x => x.TextModuleID == newTemplate.Id && x.Language == "*");
                    }

                    newTemplate.Remark = moduleDescription?.Comment;
                }

                set.Templates.Add(newTemplate);
            }
        }

        /// <summary>
        /// Writes a generator template set back to the header, entry and description repositories;
        /// returns false for a null set or when any save reports an error.
        /// </summary>
        public bool SaveTemplateSet(GeneratorTemplateSet set, string language)
        {
            if (set == null)
            {
                return false;
            }

            // Collects the error messages of every save; each null Message adds nothing, so
            // success leaves it as an empty string.
            var result = "";

            // An unknown set id creates a new header with that same id.
            var header = IdentityService.Repository<ITemplateSetHeadersRepository>().LoadByPrimaryKey(set.Id) ?? new TemplateSetHeaderItem();
            header.TemplateHeaderID = set.Id;
            header.TextModuleID = set.Template?.Id;
            header.Name = set.Name;
            header.Language = set.Language;
            header.Description = set.Remark;
            header.Modifier = set.CreatorId;
            header.ModifyDate = set.ChangeDate;
            header.IsMultipleHeaderAllowed = set.MultipleHeadersAllowed ? 1 : 0;
            header.CreatorName = set.CreatorName;
            header.RegionProfile = set.RegionProfile;
            header.ProfileID = set.RegionProfile?.ProfileID;
            header.TemplateSetEntries = new TemplateSetEntries();
            header.IsLocked = set.Locking ? 1 : 0;
            header.IsSubsequent = set.Subsequent ? 1 : 0;

            // Stored entries of this header, used to update matching entries and to find entries
            // that were removed.
            var entries = IdentityService.Repository<ITemplateSetEntriesRepository>().LoadByTemplateHeaderID(header.TemplateHeaderID);
            var newEntries = new TemplateSetEntries();
            foreach (var templateInfo in set.TemplateInfos)
            {
                // An entry is matched by its own id; SingleOrDefault throws if the stored entries
                // contain that id twice.
                var existingEntry = entries.SingleOrDefault(x => x.TemplateID == templateInfo.Id)
                    ?? new TemplateSetEntryItem();

                existingEntry.TemplateID = templateInfo.Id;
                existingEntry.TextModuleID = templateInfo.TemplateId;
                // The entry's header id comes from the info's SetId, not from set.Id.
                existingEntry.TemplateHeaderID = templateInfo.SetId;
                existingEntry.SequentialNumber = templateInfo.Position;
                existingEntry.IsInSummary = templateInfo.InIndex ? 1 : 0;
                existingEntry.Parent_TemplateID = templateInfo.ParentId;
                newEntries.Add(existingEntry);
            }

            var includedIDs = set.TemplateInfos.Select(x => x.Id).ToList();
            // Stored entries missing from the incoming set are marked deleted and saved before the
            // header and remaining entries.
            var deleted = entries.Where(entry => !includedIDs.Contains(entry.TemplateID)).ToList();
            foreach (var delete in deleted)
            {
                delete.MarkAsDeleted();
            }

            // Each save returns an error object or null; the messages are concatenated and the
            // call counts as successful only when none occurred.
            result += IdentityService.Repository<ITemplateSetEntriesRepository>().Save(deleted)?.Message;
            header.TemplateSetEntries.AddRange(newEntries);
            result += IdentityService.Repository<ITemplateSetHeadersRepository>().Save(header)?.Message;
            result += IdentityService.Repository<ITemplateSetEntriesRepository>().Save(newEntries)?.Message;

            var descriptionRepository = IdentityService.Repository<ITemplateSetDescriptionsRepository>();
            // Remarks are matched by set, language and region profile; a missing combination
            // creates a new description row.
            var descriptionItem = descriptionRepository.LoadByTemplateHeaderID(header.TemplateHeaderID, language)
                .FirstOrDefault(
                    x => x.TemplateHeaderID == set.Id && x.TextModuleID == null && x.Language == language &&
                         x.ProfileID == set.RegionProfile?.ProfileID);
            if (descriptionItem == null)
            {
                // The new description takes the profile id from the header, which was set from the
                // set's region profile.
                descriptionItem = new TemplateSetDescriptionItem
                {
                    CommentID = Guid.NewGuid(),
                    TemplateHeaderID = set.Id,
                    Language = language,
                    ProfileID = header.ProfileID
                };
            }

            descriptionItem.Comment = set.Remark;
            result += descriptionRepository.Save(descriptionItem)?.Message;

            foreach (var template in set.Templates)
            {
                if (template.Id != null)
                {
                    // Each template's remark is matched by text module, set, language and region
                    // profile, like the set-level remark.
                    var item = descriptionRepository.LoadByTextModulItemID((Guid)template.Id, language)
                        .FirstOrDefault(x => x.TextModuleID == template.Id && x.TemplateHeaderID == set.Id && x.Language == language &&
                                             x.ProfileID == set.RegionProfile?.ProfileID);
                    if (item == null)
                    {
                        item = new TemplateSetDescriptionItem
                        {
                            CommentID = Guid.NewGuid(),
                            TemplateHeaderID = set.Id,
                            TextModuleID = template.Id,
                            Language = language,
                            ProfileID = set.RegionProfile?.ProfileID
                        };
                    }

                    item.Comment = template.Remark;
                    result += descriptionRepository.Save(item)?.Message;
                }
            }

            // Example: if only the header save reports "X", result is "X" and false is returned;
            // with no errors it stays "" and true is returned.
            return result == "";
        }

        public List<TemplateInfo> LoadTemplateInfos(Guid setId)
        {
            return IdentityService.Repository<ITemplateSetEntriesRepository>()
                .LoadByTemplateHeaderID(setId)
                .Select(template =>
                {
                    return new TemplateInfo();
                })
                .ToList();
        }

        public List<GeneratorTemplate> LoadAllTemplates(string language)
        {
            var result = new List<GeneratorTemplate>();
            var tmpResult = IdentityService.Repository<ITextModuleRepository>().LoadByLanguage(language);
            return result;
        }

        /// <summary>
        /// Marks the header deleted and returns the save's error info; entries and descriptions of
        /// the set are not touched here.
        /// </summary>
        public CoreErrorInfo DeleteTxTemplateSet(Guid setId)
        {
            var headersRepository = IdentityService.Repository<ITemplateSetHeadersRepository>();
            var templateSetHeader = headersRepository.LoadByPrimaryKey(setId);
            templateSetHeader.MarkAsDeleted();

            return headersRepository.Save(templateSetHeader);
        }

        /// <summary>
        /// Gets all descriptions of a specific template set.
        /// </summary>
        public List<SetDescriptionHelperClass> LoadAllRemarksForSet(Guid setId)
        {
            return _documentsDataAccess.LoadDescriptions(setId);
        }

        /// <summary>
        /// Loads the remarks of one entry, identified by set and template, through the documents
        /// data access.
        /// </summary>
        public List<SetDescriptionHelperClass> LoadAllRemarksForSetEntry(Guid setId, Guid templateId)
        {
            return _documentsDataAccess.LoadDescriptions(setId, templateId);
        }

        /// <summary>
        /// Replaces all stored remarks of one set or set entry with the given list and reports the
        /// outcome as an OperationResult.
        /// </summary>
        public OperationResult SaveRemarkTranslations(List<SetDescriptionHelperClass> remarks, Guid setId)
        {
            // All remarks are taken to belong to one set entry, identified by the first remark
            // with a template id; if none has one, they are set-level remarks.
            var templateId = remarks.FirstOrDefault(x => x.TemplateId != null)?.TemplateId;
            // Validation runs before anything is loaded, so a duplicate pair stops the call with
            // nothing changed.
            var validationResult = ValidateRemarks(remarks);
            if (validationResult != null)
            {
                return validationResult;
            }

            // The repository is reached through IdentityService, like the other description
            // methods.
            var descriptionsRepo = IdentityService.Repository<ITemplateSetDescriptionsRepository>();
            var existing = new TemplateSetDescriptions();
            // Existing remarks are gathered for every system language so that remarks missing from
            // the list are found and deleted regardless of language.
            foreach (var language in AllLanguages().Select(l => l.ShortText))
            {
                // Set-level remarks have no text module and are filtered accordingly; entry
                // remarks are loaded for set and template.
                existing.AddRange(templateId == null
                    ? descriptionsRepo.LoadByTemplateHeaderID(setId, language).Where(x => x.TextModuleID == null)
                    : descriptionsRepo.Load(setId, (Guid)templateId, language));
            }

            // Matching is by CommentID: stored rows without a matching remark are deleted, remarks
            // without a stored row are added, and the rest are updated in place.
            var deleted = existing.Where(x => remarks.All(y => x.CommentID != y.Id)).ToList();
            var addable = remarks.Where(x => existing.All(y => y.CommentID != x.Id)).ToList();
            // Deleted rows stay in existing, so the single Save below writes the deletions
            // together with the updates and inserts.
            deleted.ForEach(x => x.MarkAsDeleted());
            foreach (var description in existing)
            {
                var update = remarks.FirstOrDefault(x => x.Id == description.CommentID);
                if (update != null)
                {
                    description.Comment = update.Remark;
                    description.Language = update.Language;
                    description.ProfileID = update.RegionProfile?.ProfileID;
                    description.RegionProfile = update.RegionProfile;
                }
            }

            // New rows keep the incoming remark id as CommentID, so a later save matches them by
            // that id.
            addable.ForEach(x => existing.Add(new TemplateSetDescriptionItem
            {
                Language = x.Language ?? "*",
                Comment = x.Remark,
                ProfileID = x.RegionProfile?.ProfileID,
                TemplateHeaderID = setId,
                TextModuleID = templateId,
                CommentID = x.Id
            }));

            // One save for deletions, updates and inserts; a non-null result carries the message
            // and stack trace returned to the caller.
            var result = descriptionsRepo.Save(existing);
            if (result != null)
            {
                return new OperationResult(false, result.Message, result.StackTrace);
            }

            return new OperationResult();
        }

        /// <summary>
        /// Yields the system language codes of the "SPRACHESYS" data group, loaded with texts in
        /// the login language.
        /// </summary>
        private IEnumerable<SysCodeItem> AllLanguages()
        {
            var lang = IdentityService.LoginLanguage;
            var allLanguages = IdentityService.Repository<ISysCodesRepository>().LoadSysCodesByDataGroupAndLanguage(lang, "SPRACHESYS");
            for (var i = 0; i < allLanguages.Count; i++)
            {
                // Each loaded group holds its codes in a dictionary, and every value is yielded in
                // turn.
                var items = allLanguages[i].DicOfSysCodes.Values.ToList();
                foreach (var item in items)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Returns null when each language and region profile pair appears at most once, otherwise
        /// a failed OperationResult.
        /// </summary>
        private OperationResult ValidateRemarks(List<SetDescriptionHelperClass> remarks)
        {
            // Only one remark is allowed per language and region profile pair; duplicates are
            // reported and nothing is saved.
            var invalid = remarks
                .GroupBy(x => new { x.Language, profile = x.RegionProfile?.ProfileID })
                .Where(x => x.Count() > 1)
                .ToList();
            if (!invalid.Any())
            {
                return null;
            }

            // The reason lists one line per duplicated pair, with the profile name taken from the
            // first remark using that profile.
            var reason = invalid.Aggregate("", (current, invalid)
                => current + $"'{invalid.Key.Language}', '{remarks.FirstOrDefault(x => x.RegionProfile?.ProfileID == invalid.Key.profile)?.RegionProfile?.Name}'\n");
            return new OperationResult(false, "DoubleCombinations", reason);
        }

        #region DocumentGenerator

        public Result SetTemplateCategory(SetTemplateCategoryParameter parameter)
        {
            return SynchronousAsyncRunner.Run(() => SetTemplateCategoryAsync(parameter));
        }

        /// <summary>
        /// Sets the same category on every inventory template whose id is in the parameter's list,
        /// through the EF Core context.
        /// </summary>
        public async Task<Result> SetTemplateCategoryAsync(SetTemplateCategoryParameter parameter)
        {
            try
            {
                await using var entity = _dbFactory.Create();

                // The matching rows are loaded tracked, so changing the category marks each one as
                // modified.
                foreach (var template in entity.STAMM_TEMPLATES.Where(x => parameter.TemplateIDs.Contains(x.STAMM_TEMPLATES_ID)))
                {
                    template.STAMM_CATEGORIES_ID = parameter.CategoryID;
                }

                // Bulk save writes the category change for all matched templates in one batch.
                await entity.BulkSaveChangesAsync();
                return new Ok();
            }
            catch (Exception e)
            {
                return new Error(e);
            }
        }

        #endregion
    }
}
