/*
 * Finds element texts to translate, packs them as Word documents into a ZIP archive and stores
 * translated documents read back from such archives. FilterElementTextsAsync pairs each source
 * ElementText with its target counterpart, or a placeholder with an empty ID, as TextTranslation
 * rows. ExportElementTextsAsync writes a folder per element with target_ and optional source_
 * .docx entries, embeds each row as JSON in the target document and marks exported targets.
 * ParseImportArchiveAsync turns target entries back into preview items through that JSON, and
 * ImportElementTextsAsync strips the JSON and inserts or updates the texts. Each synchronous
 * method only wraps its async counterpart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading.Tasks;

using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper.Serializers;

using Microsoft.EntityFrameworkCore;

using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Translation;

/// <summary>
/// Each operation creates and disposes its own database context from the factory, so the service
/// keeps no data between calls and only reads its injected services.
/// </summary>
public class TextTranslationService : ServiceBase, ITextTranslationService {

   /// <summary>
   /// Each async method that touches the database creates its own context from this factory and
   /// disposes it with await using.
   /// </summary>
   private readonly LeegooContextFactory _dbFactory;
   /// <summary>
   /// Supplies the login user recorded as creator and modifier when texts are imported.
   /// </summary>
   private readonly IIdentityService _identityService;
   private readonly NLog.ILogger _logger;
   /// <summary>
   /// Runs the export and import event scripts, either of which can cancel its operation.
   /// </summary>
   private readonly IProgramEventService _programEventService;
   /// <summary>
   /// Provides the style template that export uses as a fallback document.
   /// </summary>
   private readonly ITemplateService _templateService;
   /// <summary>
   /// Supplies the current user handed to the event scripts.
   /// </summary>
   private readonly ILBUsersService _usersService;

   /// <summary>
   /// The identity service also goes to the base class; the logger is taken from NLog for this
   /// class rather than injected.
   /// </summary>
   public TextTranslationService(IIdentityService identityService, LeegooContextFactory dbFactory, ITemplateService templateService, IProgramEventService programEventService, ILBUsersService usersService) : base(identityService) {
      _identityService = identityService;
      _dbFactory = dbFactory;
      _templateService = templateService;
      _programEventService = programEventService;
      _usersService = usersService;
      _logger = NLog.LogManager.GetCurrentClassLogger();
   }


   /// <summary>
   /// Synchronous form of FilterElementTextsAsync: it hands the async call to
   /// SynchronousAsyncRunner.Run and returns its result unchanged.
   /// </summary>
   public Result<List<TextTranslation>> FilterElementTexts(FilterElementTextsArgs args) {
      return SynchronousAsyncRunner.Run(() => FilterElementTextsAsync(args));
   }


   /// <summary>
   /// Returns one TextTranslation per source text that passes the filter, in the order the source
   /// query yields them. Source and target texts are paired on the key (ElementID, TextType);
   /// language is not part of the key, so the target side only depends on language when
   /// LanguageTarget is set. Any exception is logged and returned, converted implicitly to the
   /// result type.
   /// </summary>
   public async Task<Result<List<TextTranslation>>> FilterElementTextsAsync(FilterElementTextsArgs args) {
      try {
         TextTranslationFilter filter = args.Filter;

         // The context is disposed when the method returns, after both queries have been read into
         // lists.
         await using Entity context = _dbFactory.Create();

         // ---- Build source query with element text lookup -----------------------
         string sourceLanguage = filter.LanguageSource;
         string targetLanguage = filter.LanguageTarget;

         // sourceBaseQuery receives the same filters as sourceQuery but no includes; it feeds the
         // lower-index subquery below, which only needs key and index columns.
         IQueryable<ElementText> sourceBaseQuery = context.ElementText.AsNoTracking();

         // Element and its Dictionary are loaded because the loop reads the element's ElementID,
         // CatalogueID and the localized description from them.
         IQueryable<ElementText> sourceQuery = sourceBaseQuery
                                                      .Include(et => et.Element)
                                                      .ThenInclude(e => e.Dictionary);

         // Apply ElementID filter
         if (filter.ElementIDs.Count > 0) {
            sourceBaseQuery = sourceBaseQuery.Where(et => filter.ElementIDs.Contains(et.ElementID));
            sourceQuery = sourceQuery.Where(et => filter.ElementIDs.Contains(et.ElementID));
         }

         // Apply source language filter
         if (!string.IsNullOrEmpty(sourceLanguage)) {
            sourceBaseQuery = sourceBaseQuery.Where(et => et.Language == sourceLanguage);
            sourceQuery = sourceQuery.Where(et => et.Language == sourceLanguage);
         }

         // Apply element text type filter
         if (filter.TextElementType != null) {
            sourceBaseQuery = sourceBaseQuery.Where(et => et.TextType == filter.TextElementType.Value);
            sourceQuery = sourceQuery.Where(et => et.TextType == filter.TextElementType.Value);
         }

         // ---- Build target query ------------------------------------------------
         IQueryable<ElementText> targetQuery = context.ElementText.AsNoTracking();

         // An empty target language leaves the target query open to every language, so pairing
         // then matches on element and text type alone.
         if (!string.IsNullOrEmpty(targetLanguage)) {
            targetQuery = targetQuery.Where(et => et.Language == targetLanguage);
         }

         if (filter.TextElementType != null) {
            targetQuery = targetQuery.Where(et => et.TextType == filter.TextElementType.Value);
         }

         // Restricting targets to the translator here means a target by another translator counts
         // as missing in the loop below.
         if (filter.TranslatorID != null) {
            targetQuery = targetQuery.Where(et => et.TranslatorID == filter.TranslatorID.Value);
         }

         // ---- Apply lower-index-only filter --------------------------------------
         if (filter.LowerTextIndexOnly) {
            // Keys whose target index is below the source index. A missing index counts as 0 and a
            // missing target as index 0: source 3 with target 2 qualifies, source 1 without target
            // qualifies, source 0 or null without target does not, since 0 < 0 is false. A key
            // with several targets qualifies when any one of them is lower.
            var lowerIndexKeysQuery = sourceBaseQuery.GroupJoin(
                  targetQuery,
                  source => new { source.ElementID, source.TextType },
                  target => new { target.ElementID, target.TextType },
                  (source, targets) => new { source, targets })
               .SelectMany(
                  joined => joined.targets.DefaultIfEmpty(),
                  (joined, target) => new {
                     joined.source.ElementID,
                     joined.source.TextType,
                     SourceIndex = joined.source.Index ?? 0,
                     TargetIndex = target != null ? (target.Index ?? 0) : 0
                  })
               .Where(x => x.TargetIndex < x.SourceIndex)
               .Select(x => new {
                  x.ElementID,
                  x.TextType
               });

            // The subquery stays an IQueryable, so Any composes it into the source query instead
            // of running it separately.
            sourceQuery = sourceQuery.Where(source =>
               lowerIndexKeysQuery.Any(k => k.ElementID == source.ElementID && k.TextType == source.TextType));
         }

         // Sources are read first because the target query is then limited to their element IDs.
         List<ElementText> sourceTexts = await sourceQuery.ToListAsync();

         List<Guid> elementIds = sourceTexts.Select(st => st.ElementID).Distinct().ToList();

         // Contains over the in-memory list restricts targets to the loaded elements; with no
         // sources the list is empty and no targets come back.
         targetQuery = targetQuery.Where(et => elementIds.Contains(et.ElementID));

         List<ElementText> targetTexts = await targetQuery.ToListAsync();

         // ---- Build target lookup dictionary ------------------------------------
         Dictionary<(Guid, int), ElementText> targetLookup = targetTexts
                                                            .GroupBy(tt => (tt.ElementID, tt.TextType))
                                                            .ToDictionary(
                                                                  g => g.Key,
                                                                  g => g.First());

         // ---- Build result list with status filter ------------------------------
         var result = new List<TextTranslation>();

         // The filters run in this order and any of them can skip the source text: status,
         // missing-text mode, translator.
         foreach (ElementText st in sourceTexts) {
            var key = (st.ElementID, st.TextType);
            bool hasTarget = targetLookup.TryGetValue(key, out ElementText? tt);

            // Apply status filter if specified
            if (filter.TextStatus != null && hasTarget && tt!.Status != filter.TextStatus.Value) {
               // The status filter only drops rows whose existing target has a different status;
               // rows without a target pass it.
               continue;
            }

            // Apply missing texts filter
            switch (filter.MissingTexts) {
               // OnlyWithoutTranslation keeps sources with no target, OnlyTranslated keeps those
               // with one, and All keeps both; a value not listed here also passes.
               case MissingTextsFilter.OnlyWithoutTranslation:
                  if (hasTarget) {
                     continue;
                  }

                  break;
               case MissingTextsFilter.OnlyTranslated:
                  if (!hasTarget) {
                     continue;
                  }

                  break;
               case MissingTextsFilter.All:
                  break;
            }

            // Apply translator filter
            if (filter.TranslatorID != null && !hasTarget) {
               // Without a target there is no target translator to compare, so the source text's
               // own TranslatorID decides; with a target the target query has already applied the
               // translator.
               if (st.TranslatorID != filter.TranslatorID.Value) {
                  continue;
               }
            }

            // When there is no existing target but we need one (not OnlyWithoutTranslation),
            // create a virtual empty target pointing to the target language
            if (tt == null && filter.MissingTexts != MissingTextsFilter.OnlyWithoutTranslation &&
                !string.IsNullOrEmpty(targetLanguage)) {
               // The placeholder has ElementTextID Guid.Empty; export leaves empty IDs out of its
               // byte lookup and its update, and import resolves such targets by element, type and
               // language instead.
               tt = new ElementText {
                                       ElementTextID = Guid.Empty,
                                       ElementID = st.ElementID,
                                       Language = targetLanguage,
                                       TextType = st.TextType
                                    };
            }

            // The description is the dictionary OBJTEXT in the target language, falling back to
            // the source language, and is null when neither exists or the element was not loaded.
            string? description = st.Element?.Dictionary?.FirstOrDefault(d => d.SPRACHE == targetLanguage)?.OBJTEXT ??
                                  st.Element?.Dictionary?.FirstOrDefault(d => d.SPRACHE == sourceLanguage)?.OBJTEXT;

            // TargetElementText is never null: with OnlyWithoutTranslation or no target language
            // and no match it becomes a blank ElementText rather than the placeholder.
            var translation = new TextTranslation {
                                                     InternalElementID = st.ElementID,
                                                     Description = description,
                                                     ElementID = st.Element?.ElementID,
                                                     CatalogueID = st.Element?.CatalogueID,
                                                     SourceElementText = st,
                                                     TargetElementText = tt ?? new ElementText()
                                                  };

            result.Add(translation);
         }

         return new Ok<List<TextTranslation>>(result);
      } catch (Exception fk) {
         _logger.Error(fk);

         return fk;
      }
   }


   /// <summary>
   /// Synchronous form of ExportElementTextsAsync, run through SynchronousAsyncRunner.Run.
   /// </summary>
   public Result<ExportElementTextsResult> ExportElementTexts(ExportElementTextsArgs args) {
      return SynchronousAsyncRunner.Run(() => ExportElementTextsAsync(args));
   }


   /// <summary>
   /// Builds the archive in memory and returns its bytes. Each row yields at most one target entry
   /// and one source entry in a folder per InternalElementID; rows for which no target document is
   /// found produce no entries. Written targets with a real ID are then stamped with the
   /// translator, one shared timestamp and the exported flag, after which the export event script
   /// may cancel the result or supply a save path.
   /// </summary>
   public async Task<Result<ExportElementTextsResult>> ExportElementTextsAsync(ExportElementTextsArgs args) {
      try {
         // The context serves the byte query and the final batched update.
         await using var context = _dbFactory.Create();

         using var ms = new MemoryStream();
         // leaveOpen is true so that finishing the archive does not close ms, which is read
         // afterwards.
         using var zip = new ZipArchive(ms, ZipArchiveMode.Create, true);

         // Pre-load all requested texts in batched queries
         List<Guid> allDbTextIds = args.TextsToExport
                                       .SelectMany(t => new[] {
                                                                 t.SourceElementText.ElementTextID,
                                                                 t.TargetElementText.ElementTextID
                                                              })
                                       .Where(id => id != Guid.Empty)
                                       .Distinct()
                                       .ToList();

         Dictionary<Guid, byte[]> allTextDataByte;

         if (allDbTextIds.Count > 0) {
            // Rows with null Bytes are left out, so a missing key means no stored document.
            // ToDictionary needs one ElementTextData row per ElementTextID and throws on a
            // duplicate, which the outer catch turns into an error result.
            allTextDataByte = (await context.ElementTextData
                                           .AsNoTracking()
                                           .Where(d => allDbTextIds.Contains(d.ElementTextID) && d.Bytes != null)
                                           .Select(d => new {
                                                               d.ElementTextID,
                                                               d.Bytes
                                                            })
                                           .ToListAsync())
                                           .ToDictionary(
                                                              x => x.ElementTextID,
                                                              x => x.Bytes!);
         } else {
            allTextDataByte = new Dictionary<Guid, byte[]>();
         }

         byte[]? targetTemplateBytes = null;

         // The style template is loaded once and only when a mode or option can use it; a failed
         // or empty load leaves targetTemplateBytes null, so the template fallbacks below then add
         // nothing.
         if (args.TargetDocumentMode == TargetDocumentMode.UseStyleTemplate || args.IncludeEmptyTexts) {
            Result<byte[]> templateResult = await _templateService.LoadStyleTemplateAsync(new LoadStyleTemplateArgs {
                                                                                                                        KeepDefaultContent
                                                                                                                           = false
                                                                                                                     });

            if (templateResult is { Successful: true, Value: not null } && templateResult.Value != null) {
               targetTemplateBytes = templateResult.Value;
            }
         }

         // Caches the folder name per InternalElementID so every row of one element lands in the
         // same folder, even when later rows carry a different ElementID or description.
         var folderByInternalElementId = new Dictionary<Guid, string>();
         var exportedTargetTextIds = new List<Guid>();

         // Common timestamp for all exported texts
         DateTime exportTimestamp = DateTime.UtcNow;

         int totalCount = args.TextsToExport.Count;
         int processedCount = 0;

         foreach (TextTranslation textInfo in args.TextsToExport) {
            processedCount++;
            // Integer percentage of rows handled so far: row 3 of 7 gives 300 / 7 = 42, reported
            // as "42%".
            int progressPercent = totalCount > 0 ? (processedCount * 100) / totalCount : 0;
            args.ProgressCallback?.Invoke($"{progressPercent}%");

            ElementText targetEt = textInfo.TargetElementText;
            ElementText sourceEt = textInfo.SourceElementText;

            var folderName = folderByInternalElementId.GetValueOrDefault(textInfo.InternalElementID);

            if (!folderByInternalElementId.ContainsKey(textInfo.InternalElementID)) {
               folderName = BuildElementFolderName(
                  textInfo.ElementID,
                  textInfo.Description,
                  textInfo.InternalElementID);

               folderByInternalElementId[textInfo.InternalElementID] = folderName;
            }

            // The target document is chosen in order: the stored target document if it is
            // non-empty, then the mode's fallback (the source document for UseSourceTextOrEmpty,
            // the style template for UseStyleTemplate), then the style template when
            // IncludeEmptyTexts is set.
            byte[]? targetDocBytes = null;

            // Load target document data based on TargetDocumentMode
            if (targetEt.ElementTextID != Guid.Empty) {
               allTextDataByte.TryGetValue(targetEt.ElementTextID, out targetDocBytes);
            }

            if (targetDocBytes == null || targetDocBytes.Length == 0) {
               switch (args.TargetDocumentMode) {
                  case TargetDocumentMode.UseSourceTextOrEmpty:
                     if (sourceEt.ElementTextID != Guid.Empty) {
                        allTextDataByte.TryGetValue(sourceEt.ElementTextID, out targetDocBytes);
                     }

                     break;
                  case TargetDocumentMode.UseStyleTemplate:
                     targetDocBytes = targetTemplateBytes;

                     break;
               }
            }

            // For UseSourceTextOrEmpty without a stored source document, and for other modes, this
            // is the only remaining fallback.
            if (targetDocBytes == null && args.IncludeEmptyTexts) {
               targetDocBytes = targetTemplateBytes;
            }

            if (targetDocBytes != null) {
               // Embed metadata into a temporary copy of the bytes (does not modify original)
               targetDocBytes = EmbedTextElementMetadata(targetDocBytes, textInfo);
               
               // Write target document with embedded metadata
               string targetEntryName = $"{folderName}/target_{targetEt.TextType}_{targetEt.Language ?? "unknown"}.docx";
               // ParseImportArchiveAsync reads these names back: it looks for file names starting
               // with target_ and pairs each with a source_{TextType}_ file in the same folder.
               ZipArchiveEntry targetEntry = zip.CreateEntry(targetEntryName, CompressionLevel.Optimal);

               await using (Stream targetStream = targetEntry.Open()) {
                  await targetStream.WriteAsync(targetDocBytes, 0, targetDocBytes.Length);
               }

               // Optionally write source document
               if (args.IncludeSourceDocument && sourceEt.ElementTextID != Guid.Empty) {
                  // A source entry is only written next to a target entry and only for a source
                  // text with a real ID; the template stands in for a missing source document when
                  // IncludeEmptyTexts is set.
                  allTextDataByte.TryGetValue(sourceEt.ElementTextID, out byte[]? sourceDocBytes);

                  if (sourceDocBytes == null && args.IncludeEmptyTexts) {
                     sourceDocBytes = targetTemplateBytes;
                  }

                  if (sourceDocBytes != null) {
                     string sourceEntryName = $"{folderName}/source_{sourceEt.TextType}_{sourceEt.Language}.docx";
                     ZipArchiveEntry sourceEntry = zip.CreateEntry(sourceEntryName, CompressionLevel.Optimal);

                     await using (Stream sourceStream = sourceEntry.Open()) {
                        await sourceStream.WriteAsync(sourceDocBytes, 0, sourceDocBytes.Length);
                     }
                  }
               }

               // Only real target IDs are stamped; placeholders filled from a template or the
               // source document still appear in the archive but have no row to update.
               if (targetEt.ElementTextID != Guid.Empty) {
                  exportedTargetTextIds.Add(targetEt.ElementTextID);
               }
            }
         }

         // Single batched UPDATE for all exported texts (set TranslatorID, TranslateDate and Switch)
         if (exportedTargetTextIds.Count > 0) {
            // ExecuteUpdateAsync sends one UPDATE straight to the database without loading or
            // tracking the rows, so it needs no SaveChanges and takes effect before the event
            // script below runs.
            await context.ElementText
                         .Where(et => exportedTargetTextIds.Contains(et.ElementTextID))
                         .ExecuteUpdateAsync(setters => setters
                                                       .SetProperty(et => et.TranslatorID, args.TranslatorID)
                                                       .SetProperty(et => et.TranslateDate, exportTimestamp)
                                                       // Set IsExportedForTranslation flag (1 << 0 = 1)
                                                       // Use "|" operator: Switches = Switches | 1
                                                       .SetProperty(et => et.Switches, et => et.Switches | (ElementTextSwitch)1));
         }

         // Finish the archive so the central directory is written before the data is read
         zip.Dispose();

         // Execute event script to allow customization of export
         IProgramEventService programEventService = _programEventService;
         // The script runs after the archive and the database update are complete and receives the
         // current user.
         LBUser? programEventUser = _usersService.GetCurrentLBUser();

         ScriptExecuteResult scriptResult = programEventService.ExportTranslationManager(
            new ExportTranslationManagerArgs(null!, programEventUser),
            out ExportTranslationManagerReturnArgs? scriptReturnArgs);

         // A failing script only logs a warning and the export still succeeds; only a script that
         // runs and returns Cancel turns the result into an error, with its own message or a
         // default one.
         if (scriptResult.HasErrors) {
            _logger.Warn("ExportTranslationManager event script execution failed: " + scriptResult.ErrorMessage);
         } else if (scriptReturnArgs != null && scriptReturnArgs.Cancel) {
            _logger.Info("ExportTranslationManager event script requested to cancel the export");

            string errorMessage = !string.IsNullOrWhiteSpace(scriptReturnArgs.ErrorMessage)
                                     ? scriptReturnArgs.ErrorMessage
                                     : "Export was cancelled by script";

            return new Error(errorMessage, null);
         }

         ms.Position = 0;

         // SavePath is the path the script returned, or null when it returned no arguments.
         return new Ok<ExportElementTextsResult>(new ExportElementTextsResult {
                                                                                  ExportedData = ms.ToArray(),
                                                                                  SavePath =
                                                                                     scriptReturnArgs
                                                                                        ?.TranslationManagerExportPath
                                                                               });
      } catch (Exception fk) {
         _logger.Error(fk);

         return fk;
      }
    }

    /// <summary>
    /// Embeds ElementText metadata (ElementID, TextType, Language, etc.) as JSON into the Word document's custom XML parts.
    /// This metadata can be retrieved even after the user modifies the document.
    /// IMPORTANT: This method creates a temporary copy and does NOT modify the original document/database.
    /// </summary>
    private byte[] EmbedTextElementMetadata(byte[] documentBytes, TextTranslation textInfo) {
        // A load or save error falls into the catch and a serialization failure returns early;
        // either way the caller gets the unchanged input, so the entry is still written but
        // carries no metadata that ParseImportArchiveAsync could read, and that method then skips
        // it.
        try {
            Aspose.Words.Document doc = new(new MemoryStream(documentBytes));

            // Create a COMPLETELY NEW metadata object that doesn't reference entities tracked by DbContext
            // This ensures we never modify the original database entities
            var metadataJson = JsonSerializer.SerializeToString(new TextTranslation {
                                                                                       InternalElementID = textInfo.InternalElementID,
                                                                                       Description = textInfo.Description,
                                                                                       ElementID = textInfo.ElementID,
                                                                                       CatalogueID = textInfo.CatalogueID,
                                                                                       // Create detached copies of entities - no references to DbContext
                                                                                       SourceElementText = CloneElementTextMetadata(textInfo.SourceElementText),
                                                                                       TargetElementText = CloneElementTextMetadata(textInfo.TargetElementText)
                                                                                    });

            if (!metadataJson.Successful || metadataJson.Value == null) {
                _logger.Warn("Failed to serialize TextTranslation metadata to JSON");
                return documentBytes;
            }

            // The JSON is wrapped in a translation-export element under the fixed part ID that
            // ExtractMetadataFromDocx and StripEmbeddedMetadata look for; changing the ID or the
            // tag stops them from finding it in archives already exported.
            doc.CustomXmlParts.Add("{00000000-0000-0000-0000-000000000007}", $"<translation-export>{metadataJson.Value}</translation-export>")
                .Schemas.Add("http://www.w3.org/2001/XMLSchema");

            return doc.ToByteArray(SaveFormat.Docx);
        } catch (Exception ex) {
            _logger.Warn(ex, "Failed to embed metadata into document, returning original bytes");
            // Return original bytes if embedding fails - original Document object is NOT modified
            return documentBytes;
        }
    }

    /// <summary>
    /// Creates a detached copy of ElementText with only simple property values (no navigation properties).
    /// This ensures the copy is not tracked by any DbContext and cannot accidentally modify database entities.
    /// </summary>
    private static ElementText CloneElementTextMetadata(ElementText? source) {
        // A null input yields a blank ElementText rather than null, so the serialized metadata
        // always holds both text objects.
        if (source == null) {
            return new ElementText();
        }

        // Navigation properties such as Element are not copied, which keeps the JSON to the listed
        // scalar fields.
        return new ElementText {
                                  ElementTextID = source.ElementTextID,
                                  ElementID = source.ElementID,
                                  Language = source.Language,
                                  TextType = source.TextType,
                                  Status = source.Status,
                                  Index = source.Index,
                                  TranslateDate = source.TranslateDate,
                                  TranslatorID = source.TranslatorID,
                                  Switches = source.Switches,
                                  CreateDate = source.CreateDate,
                                  ModifyDate = source.ModifyDate,
                                  CreatorID = source.CreatorID,
                                  ModifierID = source.ModifierID
                               };
    }

   /// <summary>
   /// The name is the trimmed ElementID, or the first 8 hex digits of the internal GUID when
   /// ElementID is blank, plus "_" and the description trimmed and cut to 30 characters. Example:
   /// ElementID " P-100 " and description "Valve / DN 50" give "P-100_Valve _ DN 50", because '/'
   /// is an invalid file name character and becomes '_'.
   /// </summary>
   private static string BuildElementFolderName(string? elementId, string? description, Guid internalId) {
      string baseName = !string.IsNullOrWhiteSpace(elementId) ? elementId.Trim() : internalId.ToString("N").Substring(0, 8);

      string descriptionPart = string.Empty;

      if (!string.IsNullOrWhiteSpace(description)) {
         descriptionPart = description.Trim();

         if (descriptionPart.Length > 30) {
            descriptionPart = descriptionPart.Substring(0, 30);
         }

         foreach (char invalid in Path.GetInvalidFileNameChars()) {
            descriptionPart = descriptionPart.Replace(invalid, '_');
         }

         descriptionPart = "_" + descriptionPart;
      }

      string folderName = baseName + descriptionPart;

      // This second pass also cleans the ElementID or GUID part, which the pass over the
      // description did not touch.
      foreach (char invalid in Path.GetInvalidFileNameChars()) {
         folderName = folderName.Replace(invalid, '_');
      }

      return folderName;
   }

   /// <summary>
   /// Synchronous form of ParseImportArchiveAsync, run through SynchronousAsyncRunner.Run.
   /// </summary>
   public Result<ParseImportArchiveResult> ParseImportArchive(ParseImportArchiveArgs args) {
      return SynchronousAsyncRunner.Run(() => ParseImportArchiveAsync(args));
   }

   /// <summary>
   /// Reads the archive from args.ArchiveData and returns one preview item per target document
   /// whose embedded metadata could be read, each marked IsSelected. An entry that throws is logged
   /// and skipped so the rest still load, and documents without the metadata part are skipped
   /// without a message. The database is not used.
   /// </summary>
   public async Task<Result<ParseImportArchiveResult>> ParseImportArchiveAsync(ParseImportArchiveArgs args) {
      try {
         var items = new List<ImportPreviewItem>();

         using (var ms = new MemoryStream(args.ArchiveData))
         using (var archive = new ZipArchive(ms, ZipArchiveMode.Read)) {
            // Find target documents
            var targetEntries = archive.Entries.Where(e =>
                                                         Path.GetFileName(e.FullName)
                                                            .StartsWith("target_", StringComparison.OrdinalIgnoreCase) &&
                                                         e.FullName.EndsWith(
                                                            ".docx",
                                                            StringComparison.OrdinalIgnoreCase))
                                      .ToList();

            foreach (ZipArchiveEntry targetEntry in targetEntries) {
               try {
                  byte[] targetData = ReadEntryBytes(targetEntry);

                  // Extract metadata from the document
                  TextTranslation? metadata = ExtractMetadataFromDocx(targetData);

                  if (metadata == null) {
                     continue;
                  }

                  // Find corresponding source document
                  string? folder = Path.GetDirectoryName(targetEntry.FullName)?.Replace('\\', '/') ?? "";

                  // The source is the first .docx in the same folder whose file name starts with
                  // source_ and the source text type from the metadata; both sides turn
                  // backslashes into slashes so folders compare alike, and entries at the archive
                  // root compare as the empty folder.
                  var sourceEntry = archive.Entries.FirstOrDefault(e => {
                                                                          string? entryFolder = Path.GetDirectoryName(e.FullName)?.Replace(
                                                                              '\\',
                                                                              '/') ?? "";

                                                                          return entryFolder == folder &&
                                                                                 Path.GetFileName(e.FullName)
                                                                                    .StartsWith(
                                                                                     $"source_{metadata.SourceElementText.TextType}_",
                                                                                     StringComparison.OrdinalIgnoreCase) &&
                                                                                 e.FullName.EndsWith(
                                                                                  ".docx",
                                                                                  StringComparison.OrdinalIgnoreCase);
                                                                       });

                  byte[]? sourceData = null;

                  if (sourceEntry != null) {
                     sourceData = ReadEntryBytes(sourceEntry);
                  }

                  items.Add(new ImportPreviewItem {
                                                     Translation = metadata,
                                                     TargetDocumentData = targetData,
                                                     SourceDocumentData = sourceData,
                                                     IsSelected = true
                                                  });
               } catch (Exception ex) {
                  _logger.Warn(ex, "Failed to parse archive entry: " + targetEntry.FullName);
               }
            }

            // Task.FromResult only wraps the finished result; the method does no asynchronous
            // work.
            return await Task.FromResult(new Ok<ParseImportArchiveResult>(new ParseImportArchiveResult {
                                                                                                          Items = items
                                                                                                       }));
         }
      } catch (Exception fk) {
         _logger.Error(fk);

         return fk;
      }
    }

    /// <summary>
    /// Extracts ElementText metadata from a Word document's custom XML parts.
    /// </summary>
    private TextTranslation? ExtractMetadataFromDocx(byte[] docxBytes) {
        // Returns the first TextTranslation that deserializes from a part with the fixed ID; a
        // part lacking either tag or failing to deserialize is passed over, and any exception
        // while loading gives null.
        try {
            Aspose.Words.Document doc = new(new MemoryStream(docxBytes));

            // Search all custom XML parts for our metadata
            foreach (Aspose.Words.Markup.CustomXmlPart? part in doc.CustomXmlParts) {
                if (part.Id != "{00000000-0000-0000-0000-000000000007}") {
                    continue;
                }

                // part.Data is decoded as UTF-8 and the JSON is cut out between the first opening
                // and the first closing tag.
                string content = Encoding.UTF8.GetString(part.Data);

                // Extract JSON from <translation-export>...</translation-export>
                int start = content.IndexOf("<translation-export>", StringComparison.Ordinal);
                int end = content.IndexOf("</translation-export>", StringComparison.Ordinal);

                if (start < 0 || end < 0) {
                    continue;
                }

                // The opening tag is 20 characters long: for
                // "<translation-export>{}</translation-export>" start is 0 and end is 22, so
                // Substring(20, 2) yields "{}". A closing tag placed before the opening one gives
                // a negative length, which throws and ends in the catch.
                string json = content.Substring(start + "<translation-export>".Length,
                                                end - start - "<translation-export>".Length);

                var result = JsonSerializer.Deserialize<TextTranslation>(Encoding.UTF8.GetBytes(json));

                if (result is { Successful: true, Value: not null }) {
                    return result.Value;
                }
            }

        } catch (Exception ex) {
            _logger.Warn(ex, "Failed to extract metadata from docx");
        }

        return null;
    }

   /// <summary>
   /// Copies the whole entry into memory and closes the entry stream before returning.
   /// </summary>
   private static byte[] ReadEntryBytes(ZipArchiveEntry entry) {
      using (Stream stream = entry.Open())
      using (var ms = new MemoryStream()) {
         stream.CopyTo(ms);

         return ms.ToArray();
      }
   }

   /// <summary>
   /// Synchronous form of ImportElementTextsAsync, run through SynchronousAsyncRunner.Run.
   /// </summary>
   public Result<ImportElementTextsResult> ImportElementTexts(ImportElementTextsArgs args) {
      return SynchronousAsyncRunner.Run(() => ImportElementTextsAsync(args));
   }

   /// <summary>
   /// The import event script runs first, so a cancel returns before any database work. Each row's
   /// document is then found in args.DocumentsByKey, stripped of the transport metadata and
   /// inserted as a new text or written over the existing one. All changes are saved together by
   /// one SaveChangesAsync at the end, so an exception on any row saves nothing.
   /// </summary>
   public async Task<Result<ImportElementTextsResult>> ImportElementTextsAsync(ImportElementTextsArgs args) {
      try {
         // Execute event script to allow customization of import
         LBUser? programEventUser = _usersService.GetCurrentLBUser();

         ScriptExecuteResult scriptResult = _programEventService.ImportTranslationManager(
            new ImportTranslationManagerArgs(null!, programEventUser),
            out ImportTranslationManagerReturnArgs? scriptReturnArgs);

         // A script error only logs a warning and the import goes on.
         if (scriptResult.HasErrors) {
            _logger.Warn("ImportTranslationManager event script execution failed: " + scriptResult.ErrorMessage);
         } else if (scriptReturnArgs != null && scriptReturnArgs.Cancel) {
            _logger.Info("ImportTranslationManager event script requested to cancel the import");

            return new Error(
               !string.IsNullOrWhiteSpace(scriptReturnArgs.ErrorMessage) ? scriptReturnArgs.ErrorMessage : "Import was cancelled by script",
               null);
         }

         await using Entity context = _dbFactory.Create();
         var importResult = new ImportElementTextsResult();

         int totalCount = args.TextsToImport.Count;
         int processedCount = 0;

         foreach (TextTranslation textInfo in args.TextsToImport) {
            processedCount++;
            int progressPercent = totalCount > 0 ? (processedCount * 100) / totalCount : 0;
            args.ProgressCallback?.Invoke($"{progressPercent}%");

            ElementText targetEt = textInfo.TargetElementText;

            // Documents are keyed by the target's ElementID, TextType and Language joined with
            // "_", so DocumentsByKey must use the same format; rows without a matching key are
            // reported in Messages and skipped.
            string key = $"{targetEt.ElementID}_{targetEt.TextType}_{targetEt.Language}";

            if (!args.DocumentsByKey.TryGetValue(key, out var documentBytes)) {
               importResult.Messages.Add($"No document data for {textInfo.ElementID} ({targetEt.Language}, type {targetEt.TextType}) - skipped.");
               continue;
            }

            // A source text without an index counts as 1, while an existing target without one
            // counts as 0, so such an import still passes the comparison below.
            int sourceIndex = textInfo.SourceElementText.Index ?? 1;

            // Strip embedded metadata XML from document before saving to database.
            // The metadata is only used for transport identification during export/import.
            documentBytes = StripEmbeddedMetadata(documentBytes);

            // A target exported without an element text is looked up by element, type and language,
            // so that importing the same archive again updates the text the first import created.
            Guid targetTextId = targetEt.ElementTextID != Guid.Empty
                                   ? targetEt.ElementTextID
                                   : await context.ElementText
                                                  .Where(et => et.ElementID == targetEt.ElementID && et.TextType == targetEt.TextType && et.Language == targetEt.Language)
                                                  .Select(et => et.ElementTextID)
                                                  .FirstOrDefaultAsync();

            // Guid.Empty means neither the exported ID nor the lookup, whose FirstOrDefaultAsync
            // returns Guid.Empty when nothing matches, found a row, so a new text is created.
            if (targetTextId == Guid.Empty) {
               // === INSERT new ElementText ===
               Guid newId = Guid.NewGuid();

               // New texts start as Ready with the source index and cleared export flag and
               // translator fields; a missing login user is stored as Guid.Empty.
               var entity = new ElementText {
                                               ElementTextID = newId,
                                               ElementID = targetEt.ElementID,
                                               Language = targetEt.Language,
                                               TextType = targetEt.TextType,
                                               Status = ElementTextStatus.Ready,
                                               Index = sourceIndex,
                                               CreateDate = DateTime.UtcNow,
                                               ModifyDate = DateTime.UtcNow,
                                               CreatorID = _identityService.LoginUserID ?? Guid.Empty,
                                               ModifierID = _identityService.LoginUserID ?? Guid.Empty,
                                               IsExportedForTranslation = false,
                                               TranslatorID = null,
                                               TranslateDate = null
                                            };

               // Text and data rows share newId and are only added to the context here; the final
               // SaveChangesAsync writes them.
               context.ElementText.Add(entity);

               var dataEntity = new ElementTextData {
                                                       ElementTextID = newId,
                                                       Bytes = documentBytes
                                                    };

               context.ElementTextData.Add(dataEntity);

               importResult.CreatedCount++;
               importResult.ImportedCount++;
            } else {
               // The lookup can come up empty when an exported ID no longer exists; the row is
               // then reported and skipped.
               ElementText? existing = await context.ElementText.FirstOrDefaultAsync(et => et.ElementTextID == targetTextId);

               if (existing == null) {
                  importResult.Messages.Add($"Element text {targetTextId} not found for {textInfo.ElementID} - skipped.");

                  continue;
               }

               int currentIndex = existing.Index ?? 0;

               // An import is refused when the source it was translated from is older than the
               // current text: source 2 against current 3 is skipped, while equal indexes are
               // imported and overwrite.
               if (sourceIndex < currentIndex) {
                  importResult.Messages.Add($"Source index {sourceIndex} is older than current index {currentIndex} for {
                                                textInfo.ElementID
                                             } ({targetEt.Language}, type {targetEt.TextType}) - skipped.");

                  continue;
               }

               // The tracked entity is changed in place; the translator, translate date and export
               // flag set during export are cleared again.
               existing.Index = sourceIndex;
               existing.Status = ElementTextStatus.Ready;
               existing.ModifyDate = DateTime.UtcNow;
               existing.ModifierID = _identityService.LoginUserID ?? Guid.Empty;
               existing.IsExportedForTranslation = false;
               existing.TranslatorID = null;
               existing.TranslateDate = null;

               // A text without a data row gets one added under the same ID.
               ElementTextData? existingData = await context.ElementTextData.FirstOrDefaultAsync(d => d.ElementTextID == targetTextId);

               if (existingData != null) {
                  existingData.Bytes = documentBytes;
               } else {
                  context.ElementTextData.Add(new ElementTextData {
                                                                     ElementTextID = targetTextId,
                                                                     Bytes = documentBytes
                                                                  });
               }

               importResult.UpdatedCount++;
               importResult.ImportedCount++;
            }

            documentBytes = null!;
         }

         // One save writes all inserts and updates; rows skipped earlier leave nothing pending.
         await context.SaveChangesAsync();

         _logger.Info(
            $"Translation import completed: {importResult.ImportedCount} imported ({importResult.CreatedCount} new, {importResult.UpdatedCount} updated)");

         return new Ok<ImportElementTextsResult>(importResult);
      } catch (Exception fk) {
         _logger.Error(fk);

         return fk;
      }
    }

    /// <summary>
    /// Removes the LeegooBuilder translation export metadata custom XML part from a document
    /// before it is persisted to the database. The metadata is only used for transport
    /// identification and should not be stored in the ElementText record.
    /// </summary>
    private byte[] StripEmbeddedMetadata(byte[] documentBytes) {
        try {
            Aspose.Words.Document doc = new(new MemoryStream(documentBytes));

            // The loop runs backwards so RemoveAt does not shift parts still to be checked; every
            // part with the fixed ID is removed, not only the first.
            for (int i = doc.CustomXmlParts.Count - 1; i >= 0; i--) {
                if (doc.CustomXmlParts[i].Id == "{00000000-0000-0000-0000-000000000007}") {
                    doc.CustomXmlParts.RemoveAt(i);
                }
            }

            // On success the document is re-saved as Docx; on failure the caller stores the bytes
            // with the metadata part still in them.
            return doc.ToByteArray(SaveFormat.Docx);
        } catch (Exception ex) {
            _logger.Warn(ex, "Failed to strip metadata from document, using original bytes");
            return documentBytes;
        }
    }

}
