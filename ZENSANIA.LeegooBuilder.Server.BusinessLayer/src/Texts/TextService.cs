/*
 * Reads and writes texts tied to attributes, components, elements and proposals, using a database
 * context created per call and two repositories for text storage and tracked-change handling. Each
 * public operation has a synchronous twin that blocks on the async version through
 * SynchronousAsyncRunner. Successful component or element text saves and deletes clear the
 * matching cache region and publish a server event so clients reload. Element texts can be
 * exported as a zip of .docx and .json pairs keyed by text ID and imported from such an archive
 * onto an element. Most failures are caught, logged or wrapped, and returned as Error results
 * instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Aspose.Words;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using ILogger = NLog.ILogger;
using SaveFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Texts;

/// <summary>
/// The primary-constructor parameters are copied into readonly fields, and identityService goes to
/// ServiceBase.
/// </summary>
public class TextService(
    IIdentityService identityService,
    DocumentCreatorRepository repository,
    ICachingService cachingService,
    LeegooContextFactory dbFactory,
    ISysSettingsService sysSettingsService,
    ISysCodesService sysCodesService,
    IClientCommunicationService clientCommunicationService,
    IProposalService proposalService,
    DocumentsDataAccess txRepository
) : ServiceBase(identityService), ITextService
{
    /// <summary>
    /// Component texts are cached in the session data and element texts in the global data, so each
    /// path must clear the region that matches its data.
    /// </summary>
    private readonly ICachingService _cachingService = cachingService;
    private readonly LeegooContextFactory _dbFactory = dbFactory;
    private readonly ILogger _logger = LogManager.GetCurrentClassLogger();
    private readonly DocumentCreatorRepository _repository = repository;
    /// <summary>
    /// Used only to apply all tracked changes of a proposal once its specialized texts are
    /// accepted.
    /// </summary>
    private readonly DocumentsDataAccess _txRepository = txRepository;
    private readonly ISysSettingsService _sysSettingsService = sysSettingsService;
    private readonly ISysCodesService _sysCodesService = sysCodesService;
    private readonly IClientCommunicationService _clientCommunicationService = clientCommunicationService;
    private readonly IProposalService _proposalService = proposalService;

    /// <summary>
    /// Blocks the caller until the async delete completes and returns its result unchanged.
    /// </summary>
    public Result DeleteComponentText(Guid textID)
    {
        return SynchronousAsyncRunner.Run(() => DeleteComponentTextAsync(textID));
    }

    /// <summary>
    /// A failed repository result is passed back as is, so the cache is not cleared and no event
    /// goes out; only a successful delete triggers both.
    /// </summary>
    public async Task<Result> DeleteComponentTextAsync(Guid textID)
    {
        try
        {
            var result = await _repository.DeleteComponentText(textID);

            if (!result.Successful)
                return result;

            // Only the session region is cleared here, whereas element texts clear the global
            // region and send a BaseDataUpdated event instead.
            _cachingService.SessionData.ClearRegion("ComponentTextData");
            _clientCommunicationService.PublishServerEvent("DynamicDataUpdated", DynamicDataUpdate.ComponentTextUpdated);
            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    public Result DeleteElementText(Guid textID)
    {
        return SynchronousAsyncRunner.Run(() => DeleteElementTextAsync(textID));
    }

    public async Task<Result> DeleteElementTextAsync(Guid textID)
    {
        try
        {
            var result = await _repository.DeleteElementText(textID);

            if (!result.Successful)
                return result;

            _cachingService.GlobalData.ClearRegion("ElementTextData");
            _clientCommunicationService.PublishServerEvent("BaseDataUpdated", BaseDataUpdate.ElementTextUpdated);
            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    public Result<LoadAttributeHelpTextResult> LoadAttributeHelpText(LoadAttributeHelpTextArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadAttributeHelpTextAsync(args));
    }

    /// <summary>
    /// The value help text is tried first and the definition help text is the fallback. For
    /// example, with both IDs set but no help text stored for the value, the value lookup returns a
    /// result without a Value, so the definition text for AttributeID is returned instead.
    /// </summary>
    public async Task<Result<LoadAttributeHelpTextResult>> LoadAttributeHelpTextAsync(LoadAttributeHelpTextArgs args)
    {
        try
        {
            if (args.AttributeValueID != null)
            {
                var valueResult = await LoadAttributeValueHelpTextAsync(args);

                // A "RecordDoesNotExist" result from the value lookup carries no Value, so this
                // check sends it on to the definition fallback rather than returning it.
                if (valueResult?.Value?.AttributeValueName != null)
                {
                    return valueResult;
                }
            }

            if (args.AttributeID != null)
            {
                return await LoadAttributeDefinitionHelpTextAsync(args);
            }

            return new Error<LoadAttributeHelpTextResult>("NoDataProvided");
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            // The exception becomes the failed result through an implicit conversion, after it is
            // logged.
            return ex;
        }
    }

    /// <summary>
    /// A missing help text row yields a plain Result with only ShortMessage set, which the caller
    /// treats as "try the definition"; a help text row without its FO_MERKMALVAL record yields an
    /// Error that the caller also falls through on, since it has no Value.
    /// </summary>
    private async Task<Result<LoadAttributeHelpTextResult>> LoadAttributeValueHelpTextAsync(LoadAttributeHelpTextArgs args)
    {
        await using var context = _dbFactory.Create();
        if (await context.AttributeValueHelpText.CountAsync(x => x.FO_MERKMALVAL_ID == args.AttributeValueID!.Value) == 0)
        {
            return new Result<LoadAttributeHelpTextResult>{ShortMessage = "RecordDoesNotExist"};
        }

        var value = await context.FO_MERKMALVAL
            .FirstOrDefaultAsync(x => x.FO_MERKMALVAL_ID == args.AttributeValueID);

        if(value is null)
        {
            return new Error<LoadAttributeHelpTextResult>("RecordDoesNotExist");
        }

        // The default language is written back into args, so the caller's args object leaves with
        // Language set.
        args.Language ??= _sysSettingsService.GetDefaultLanguage();
        var result = new LoadAttributeHelpTextResult
        {
            Kind = DocumentKind.AttributeValue,
            AttributeValueName = value.MWERT,
            AttributeName = await LoadAttributeDefinitionName(context, args.AttributeID, args.Language)
        };

        // Header-only requests get the names without loading the stored document bytes.
        if (args.HeaderDataOnly == true)
        {
            return result;
        }

        var data = await context.AttributeValueHelpText
            .AsNoTracking()
            .FirstOrDefaultAsync(x => x.FO_MERKMALVAL_ID == args.AttributeValueID!.Value);

        result.Bytes = data != null ? data.Bytes : null;
        return result;
    }

    /// <summary>
    /// Works like the value variant but returns only the attribute name and uses synchronous Count
    /// and FirstOrDefault on the same context.
    /// </summary>
    private async Task<Result<LoadAttributeHelpTextResult>> LoadAttributeDefinitionHelpTextAsync(LoadAttributeHelpTextArgs args)
    {
        await using var context = _dbFactory.Create();
        if (context.AttributeDefinitionHelpText.Count(x => x.FO_MERKMALDEF_ID == args.AttributeID!.Value) == 0)
        {
            return new Result<LoadAttributeHelpTextResult>{ShortMessage = "RecordDoesNotExist"};
        }

        args.Language ??= _sysSettingsService.GetDefaultLanguage();
        var result = new LoadAttributeHelpTextResult
        {
            Kind = DocumentKind.AttributeDefinition,
            AttributeName = await LoadAttributeDefinitionName(context, args.AttributeID, args.Language)
        };

        if (args.HeaderDataOnly == true)
        {
            return result;
        }

        var data = context.AttributeDefinitionHelpText
            .AsNoTracking()
            .FirstOrDefault(x => x.FO_MERKMALDEF_ID == args.AttributeID!.Value);

        result.Bytes = data != null ? data.Bytes : null;
        return result;
    }

    /// <summary>
    /// Looks up the name in three steps: the dictionary entry in the requested language, then any
    /// dictionary entry for the attribute, then the NAME column of FO_MERKMALDEF; it returns null
    /// if none exists.
    /// </summary>
    private async Task<string> LoadAttributeDefinitionName(Entity context, Guid? attributeId, string language)
    {
        var attributeDefinitionDictionary = await context.FO_MERKMALDEFDICTIONARY
            .FirstOrDefaultAsync(x => x.SPRACHE == language && x.FO_MERKMALDEF_ID == attributeId);

        if (attributeDefinitionDictionary == null)
        {
            // The query has no ordering, so when several languages exist, which fallback entry is
            // used is not fixed.
            attributeDefinitionDictionary = await context.FO_MERKMALDEFDICTIONARY
                .FirstOrDefaultAsync(x => x.FO_MERKMALDEF_ID == attributeId);
        }

        if (attributeDefinitionDictionary != null)
        {
            return attributeDefinitionDictionary.OBJTEXT;
        }

        var attributeDefinition = await context.FO_MERKMALDEF
            .FirstOrDefaultAsync(x => x.FO_MERKMALDEF_ID == attributeId);

        return attributeDefinition?.NAME;
    }

    public Result<List<ComponentText>> LoadComponentTexts(LoadComponentTextArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadComponentTextsAsync(args));
    }

    /// <summary>
    /// The repository exceptions are logged and wrapped; a successful list, even an empty one, is
    /// returned as Ok.
    /// </summary>
    public async Task<Result<List<ComponentText>>> LoadComponentTextsAsync(LoadComponentTextArgs args)
    {
        try
        {
            var results = await _repository.LoadComponentTexts(args.ComponentID);
            return new Ok<List<ComponentText>>(results);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<List<ComponentText>>(ex);
        }
    }

    public Result<List<ElementText>> LoadElementTexts(LoadElementTextArgs args)
    {
        return SynchronousAsyncRunner.Run(() => LoadElementTextsAsync(args));
    }

    /// <summary>
    /// InternalElementID is used when given; otherwise it is looked up from the public ElementID
    /// before the text headers are loaded.
    /// </summary>
    public async Task<Result<List<ElementText>>> LoadElementTextsAsync(LoadElementTextArgs args)
    {
        try
        {
            var elementId = args.InternalElementID;

            if (elementId == null)
            {
                // The context lives only inside this block, so no context is opened when the
                // internal ID is already known.
                await using var context = _dbFactory.Create();
                elementId = context.Element
                    .AsNoTracking()
                    .Where(x => x.ElementID == args.ElementID)
                    .Select(x => x.InternalElementID)
                    .FirstOrDefault();
            }

            // Only the text headers are loaded here, not the document binaries.
            var results = await _repository.LoadElementTextHeaders(elementId.Value);
            return new Ok<List<ElementText>>(results);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<List<ElementText>>(ex);
        }
    }

    public Result<IText> SaveElementText(SaveElementTextArgs args)
    {
        return SynchronousAsyncRunner.Run(() => SaveElementTextAsync(args));
    }

    /// <summary>
    /// At least one of ComponentText or ElementText must be set; if both are, only ComponentText is
    /// saved, because that branch always returns.
    /// </summary>
    public async Task<Result<IText>> SaveElementTextAsync(SaveElementTextArgs args)
    {
        try
        {
            if (args.ComponentText == null && args.ElementText == null)
                return new Error("NoDataProvided");

            if (args.DocumentData != null)
            {
                // The uploaded document is loaded with Aspose.Words, stripped of every section's
                // headers and footers, and saved again as OpenXml, so stored text bodies never
                // keep their own headers or footers.
                var document = new Document(new MemoryStream(args.DocumentData));

                // remove any existing headers and footers
                foreach (Section section in document.Sections)
                    section.ClearHeadersFooters();

                // save to newly created dataset
                args.DocumentData = document.ToByteArray(SaveFormat.OpenXml);
            }

            if (args.ComponentText != null)
            {
                var text = await _repository.SaveComponentText(args.ComponentText, args.DocumentData);
                _cachingService.SessionData.ClearRegion("ComponentTextData");

                // When the saved text keeps the ID that was passed in, the method returns here
                // without publishing an event or touching the proposal; only a differing ID
                // continues to the notification and proposal step below.
                if (text.TextID == args.ComponentText.ComponentTextID)
                {
                    return new Ok<IText>(text);
                }

                _clientCommunicationService.PublishServerEvent("DynamicDataUpdated", DynamicDataUpdate.ComponentTextUpdated);

                await using var context = _dbFactory.Create();
                // Takes the proposal of the first configuration item that uses this component;
                // without such an item, or with a null InternalProposalID, the save ends here.
                var proposalId = await context.ConfigurationItem
                    .Where(x => x.ComponentID == args.ComponentText.ComponentID)
                    .Select(x => x.InternalProposalID)
                    .FirstOrDefaultAsync();

                if (proposalId == null)
                {
                    return new Ok<IText>(text);
                }

                // The long-text key info on the proposal configuration returned by the proposal
                // service is cleared, and nothing is saved here.
                var proposal = _proposalService.GetProposal(proposalId.Value, false);

                if (proposal?.Configuration?.LongtextKeyInfo != null)
                {
                    proposal.Configuration.LongtextKeyInfo = null;
                }

                return new Ok<IText>(text);
            }

            if (args.ElementText != null)
            {
                var text = await _repository.SaveElementText(args.ElementText, args.DocumentData);
                _cachingService.GlobalData.ClearRegion("ElementTextData");

                // The element text cache is cleared after every save, but the event is published
                // only when the returned ID differs from the one passed in.
                if (text.TextID != args.ElementText.ElementTextID)
                {
                    _clientCommunicationService.PublishServerEvent("BaseDataUpdated", BaseDataUpdate.ElementTextUpdated);
                }

                return new Ok<IText>(text);
            }

            return new Error("NoDataProvided");
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    public Result<List<TextElementTypeWidth>> LoadTextElementTypeWidths()
    {
        return SynchronousAsyncRunner.Run(() => LoadTextElementTypeWidthsAsync());
    }

    /// <summary>
    /// Builds one width entry per TEXTBAUSTEINART system code that has a Code. The setting holds
    /// pairs in the form "code=width" separated by '|', such as "1=250|3=120", which gives code 1 a
    /// width of 250 and code 3 a width of 120; every other code gets 180. Malformed pairs like
    /// "2=abc" or "5" are skipped, and a code listed twice takes its last width.
    /// </summary>
    public async Task<Result<List<TextElementTypeWidth>>> LoadTextElementTypeWidthsAsync()
    {
        // The context is created outside the try block, so an exception while creating it
        // propagates instead of being returned as a result.
        await using var context = _dbFactory.Create();
        try
        {
            // The setting is matched by the upper-cased name of the enum member.
            var sysSetting = await context.SYS_SETTINGS
                .AsNoTracking()
                .FirstOrDefaultAsync(x => x.PARAMETER == SysSettingsParameter.DefaultTextElementTypeWidth.ToString().ToUpper());
            var sysCodes = _sysCodesService.GetSysCodes("TEXTBAUSTEINART", _sysSettingsService.GetDefaultLanguage());
            var customWidths = new Dictionary<int, int>();

            foreach (var widthEntry in sysSetting?.VALUE?.Split('|') ?? [])
            {
                if (widthEntry == null)
                    continue;

                var parts = widthEntry.Split('=');

                if (parts.Length == 2
                    && int.TryParse(parts[0], out var elementTypeValue)
                    && int.TryParse(parts[1], out var width))
                {
                    customWidths[elementTypeValue] = width;
                }
            }

            var result = new List<TextElementTypeWidth>();
            foreach (var item in sysCodes) 
            {
                if(item.Code.HasValue)
                {
                    var width = customWidths.GetValueOrDefault(item.Code.Value, 180);
                    result.Add(new TextElementTypeWidth() { TextElementTypeItem = item, Width = width });
                }
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }
    
    public Result<byte[]> ExportElementTexts(ElementTextExportArgs args)
    {
        return SynchronousAsyncRunner.Run(() => ExportElementTextsAsync(args));
    }

    /// <summary>
    /// Loads every text header of the element and its document bytes, then packs each text as
    /// "{ElementTextID}.docx" with the raw bytes and "{ElementTextID}.json" with the serialized
    /// header. An element without texts returns an empty byte array, not an empty zip.
    /// </summary>
    public async Task<Result<byte[]>> ExportElementTextsAsync(ElementTextExportArgs args)
    {
        try
        {
            if (args.InternalElementID == Guid.Empty)
            {
                return new Error("InvalidId");
            }

            var texts = await _repository.LoadElementTextHeaders(args.InternalElementID);

            foreach (var text in texts)
            {
                // Each text's binaries are fetched with a separate repository call.
                var bytes = await _repository.LoadBinaries(DocumentKind.ElementText, text.ElementTextID);
                text.Data = new ElementTextData(bytes);
            }

            if (texts.Count == 0)
            {
                return new Ok<byte[]>(Array.Empty<byte>());
            }

            using var stream = new MemoryStream();
            // leaveOpen keeps the memory stream usable after the archive is disposed. The archive
            // must be disposed before ToArray so its central directory is written into the stream.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (var text in texts)
                {
                    var documentEntry = zip.CreateEntry($"{text.ElementTextID}.docx");
                    await using (var entryStream = documentEntry.Open())
                    {
                        await entryStream.WriteAsync(text.Data!.Bytes);
                    }

                    // Data is cleared before serializing so the JSON holds only header fields and
                    // the bytes are not stored twice.
                    text.Data = null;

                    var serializedText = JsonSerializer.Serialize(text);
                    var jsonEntry = zip.CreateEntry($"{text.ElementTextID}.json");
                    await using var jsonStream = jsonEntry.Open();
                    await jsonStream.WriteAsync(Encoding.UTF8.GetBytes(serializedText));
                }
            }

            return stream.ToArray();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<ElementTextImportResult> ImportElementTexts(ElementTextImportArgs args)
    {
        return SynchronousAsyncRunner.Run(() => ImportElementTextsAsync(args));
    }

    /// <summary>
    /// Validates the element ID, the archive and the element's existence, then extracts the texts
    /// and optionally keeps only those whose archive IDs appear in TextIds. Each text either
    /// overwrites the data of an existing text with the same TextType and Language or is inserted
    /// as a new text of the target element. Everything is written in a single SaveChangesAsync
    /// call.
    /// </summary>
    public async Task<Result<ElementTextImportResult>> ImportElementTextsAsync(ElementTextImportArgs args)
    {
        try
        {
            if (args.InternalElementID == Guid.Empty)
            {
                return new Error<ElementTextImportResult>("InvalidId");
            }

            if (args.Archive == null || args.Archive.Length == 0)
            {
                return new Error<ElementTextImportResult>("NoDataProvided");
            }

            await using var context = _dbFactory.Create();
            if (!await context.Element.AsNoTracking().AnyAsync(x => x.InternalElementID == args.InternalElementID))
            {
                return new Error<ElementTextImportResult>("RecordDoesNotExist");
            }

            var texts = await ExtractElementTexts(args.Archive);

            // An empty TextIds list means import everything; the IDs compared are those stored in
            // the archive, not IDs on the target element.
            if (args.TextIds.Count > 0)
            {
                texts = texts.Where(x => args.TextIds.Contains(x.ElementTextID)).ToList();
            }

            var existingTexts = await context.ElementText
                .Where(x => x.ElementID == args.InternalElementID)
                .ToListAsync();

            foreach (var text in texts)
            {
                // Texts are matched by type and language, not by ID, so an archive exported from
                // another element maps onto this element's existing slots.
                var existingText = existingTexts
                    .FirstOrDefault(x => x.TextType == text.TextType && x.Language == text.Language);

                if (existingText != null)
                {
                    // The existing header is kept, and its data is replaced by a new data object
                    // that carries the existing text's ID.
                    existingText.Data = new ElementTextData(text.Data.Bytes)
                    {
                        ElementTextID = existingText.ElementTextID
                    };
                    continue;
                }

                // A fresh ID keeps imported rows from clashing with the exporting element's
                // records, and the data object gets the same ID so the pair stays linked.
                text.ElementTextID = Guid.NewGuid();
                text.Data.ElementTextID = text.ElementTextID;
                text.ElementID = args.InternalElementID;
                // The creator, modifier and dates from the exporting side are cleared rather than
                // copied into the new row.
                text.CreatorID = null;
                text.CreateDate = null;
                text.ModifierID = null;
                text.ModifyDate = null;

                context.ElementText.Add(text);
                context.ElementTextData.Add(text.Data);
            }

            await context.SaveChangesAsync();

            // The count includes both overwritten and newly inserted texts, for example 2 updated
            // and 1 new gives 3.
            return new ElementTextImportResult { ImportedTexts = texts.Count };
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    /// <summary>
    /// Reads the archive in two passes: first every .json entry as a text header, then every .docx
    /// entry, whose file name must parse as a GUID and which is attached to the header with that
    /// ID. A .docx entry without a matching header is ignored. A file name that is not a GUID
    /// throws from Guid.Parse, and a header left without non-empty bytes fails the final check.
    /// </summary>
    private static async Task<List<ElementText>> ExtractElementTexts(byte[] args)
    {
        var texts = new List<ElementText>();

        using var stream = new MemoryStream(args);
        using var zip = new ZipArchive(stream, ZipArchiveMode.Read, true);

        foreach (var entry in zip.Entries.Where(x => x.FullName.EndsWith(".json")))
        {
            await using var entryStream = entry.Open();
            using var reader = new StreamReader(entryStream);
            // A JSON entry whose content is the literal null deserializes to null, which is
            // rejected below.
            var text = JsonSerializer.Deserialize<ElementText>(await reader.ReadToEndAsync());

            if (text == null)
            {
                throw new InvalidDataException($"Archive entry '{entry.FullName}' does not contain a text header.");
            }

            texts.Add(text);
        }

        foreach (var entry in zip.Entries.Where(x => x.FullName.EndsWith(".docx")))
        {
            await using var entryStream = entry.Open();
            using (var buffer = new MemoryStream())
            {
                await entryStream.CopyToAsync(buffer);

                var id = Guid.Parse(Path.GetFileNameWithoutExtension(entry.FullName));
                var text = texts.FirstOrDefault(x => x.ElementTextID == id);

                if (text != null)
                {
                    text.Data = new ElementTextData(buffer.ToArray())
                    {
                        ElementTextID = id
                    };
                }
            }
        }

        if (texts.Any(x => x.Data?.Bytes is not { Length: > 0 }))
        {
            throw new InvalidDataException("The archive does not contain document data for every text header.");
        }

        return texts;
    }

    public Result AcceptTrackedChanges(AcceptTrackedChangesArgs args)
    {
        return SynchronousAsyncRunner.Run(() => AcceptTrackedChangesAsync(args));
    }

    /// <summary>
    /// Loads the proposal with its configuration and fails if it does not exist. In Execute and
    /// WriteProtect modes, specialized texts are accepted first, and any error stops the operation
    /// before tracked changes are applied. In all other modes, tracked changes are applied only
    /// when ProposalIDTrackNumber is at least 4.
    /// </summary>
    public async Task<Result> AcceptTrackedChangesAsync(AcceptTrackedChangesArgs args)
    {
        try
        {
            await using var context = _dbFactory.Create();
            var proposal = await context.Proposal
                .Include(x => x.Configuration)
                .FirstOrDefaultAsync(x => x.InternalProposalID == args.ProposalID);

            if (proposal == null)
            {
                return new Error("RecordDoesNotExist");
            }

            switch (args.TrackingMode)
            {
                case NewProposalTrackedChangesMode.Execute:
                case NewProposalTrackedChangesMode.WriteProtect:
                {
                    var errors = await _repository.AcceptSpecializedTexts(proposal.InternalProposalID);

                    if (errors.Count > 0)
                    {
                        // All errors are merged into one message under a common key, so the caller
                        // sees every failed text at once.
                        return new Error(errors.Combine("ErrorWhileAcceptingTrackedChanges"));
                    }

                    _txRepository.ApplyAllTrackedChanges(proposal.InternalProposalID);
                    break;
                }

                default:
                {
                    // The pattern is false for a null track number, so a null or 3 applies
                    // nothing, while 4 or 5 applies all tracked changes.
                    if (proposal.ProposalIDTrackNumber is >= 4)
                    {
                        _txRepository.ApplyAllTrackedChanges(proposal.InternalProposalID);
                    }

                    break;
                }
            }

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }
}
