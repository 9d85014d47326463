/*
 * Loads stored long-text content from the database as document bytes and turns it into
 * Aspose.Words documents for document generation. GetLongTextDocument uses the proposal
 * configuration's key info to choose a specialized component text, or else to combine a reference
 * text with an element text. GetTextPreserveDocument loads an element text by catalog id, applies
 * the style template and keeps the result in the session cache. The Has* methods report whether
 * matching text rows exist, and the two note methods load project or proposal note documents. Each
 * method that reads the database opens its own context from the factory and disposes it when it
 * returns.
 */
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics;
using System.Text.Json;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing
{
    public class LongTextLoader(
        DocumentsDataAccess documentsDataAccess,
        DocumentCreatorRepository repository,
        LeegooContextFactory dbFactory,
        ICachingService cachingService)
    {
        private readonly LeegooContextFactory _dbFactory = dbFactory;
        private readonly DocumentsDataAccess _documentsDataAccess = documentsDataAccess;
        private readonly DocumentCreatorRepository _repository = repository;
        private readonly ICachingService _cachingService = cachingService;

        /// <summary>
        /// Returns null when the configuration has no key info for this component, language and
        /// text type, or when nothing could be loaded. A found specialized text is the only
        /// content. Otherwise the reference text and then the element text are appended to one
        /// result document, in that order.
        /// </summary>
        public Document GetLongTextDocument(
            LogNode log,
            Model.Environment env,
            Scope scope,
            ConfigurationItem configItem,
            int textElementType,
            string language)
        {
            // The null-conditional treats a missing LongtextKeyInfo dictionary like a missing key,
            // because null compared with true is not true.
            if (env.Proposal.Configuration.LongtextKeyInfo?.TryGetValue(
                    (configItem.ComponentID, language, textElementType),
                    out var info) != true)
            {
                return null;
            }
                
            // The context lives until the method returns and serves every lookup below.
            using var db = _dbFactory.Create();
            var sw = Stopwatch.StartNew();
            var resultDoc = new Document();
            // A new Aspose Document starts with one empty section. Removing it leaves only the
            // sections of the appended texts in the result.
            resultDoc.FirstSection.Remove();

            log.Info("Result instance created", sw);

            // An ID that is set but has no matching row falls through to the reference and element
            // texts below.
            if (info.SpecializedTextID != null)
            {
                // AsNoTracking suits this read-only lookup, because only the stored bytes are
                // used.
                ComponentTextData textData = db.ComponentTextData.AsNoTracking().FirstOrDefault(x => x.ComponentTextID == info.SpecializedTextID);
                if (textData is not null)
                {
                    log.Info("Specialized DB record loaded", sw);

                    Document doc = new(new MemoryStream(textData.Bytes));

                    log.Info("Specialized text instance created", sw);

                    doc.ClearHeadersAndFooters();

                    log.Info("Specialized text Headers and Footers cleared", sw);

                    // These import options give the result document's styles precedence when style
                    // names clash, and they turn smart style behavior off. The same options are
                    // used for every text appended below.
                    resultDoc.AppendBodyContent(doc, ImportFormatMode.UseDestinationStyles, new ImportFormatOptions { SmartStyleBehavior = false });

                    log.Info("Specialized text appended to result", sw);

                    // Returning here skips the reference and element texts and the style-template
                    // step at the end of the method.
                    return resultDoc;
                }
            }

            if (info.ReferenzTextID != null)
            {
                // Reference and element texts are both read from the ElementTextData table and
                // matched only by their ElementTextID.
                ElementTextData textData = db.ElementTextData.AsNoTracking().FirstOrDefault(x => x.ElementTextID == info.ReferenzTextID);
                if (textData is not null)
                {
                    log.Info("Reference DB record loaded", sw);

                    Document doc = new(new MemoryStream(textData.Bytes));

                    log.Info("Reference text instance created", sw);

                    doc.ClearHeadersAndFooters();

                    log.Info("Reference text Headers and Footers cleared", sw);

                    // The reference text is appended before the element text, so when both exist
                    // it comes first in the result.
                    resultDoc.AppendBodyContent(doc, ImportFormatMode.UseDestinationStyles, new ImportFormatOptions { SmartStyleBehavior = false });

                    log.Info("Reference text appended to result", sw);
                }
            }

            if (info.ElementTextID != null)
            {
                ElementTextData textData = db.ElementTextData.AsNoTracking().FirstOrDefault(x => x.ElementTextID == info.ElementTextID);
                if (textData is not null)
                {
                    log.Info("Element DB record loaded", sw);

                    Document doc = new(new MemoryStream(textData.Bytes));

                    log.Info("Element text instance created", sw);

                    doc.ClearHeadersAndFooters();

                    log.Info("Element text Headers and Footers cleared", sw);

                    resultDoc.AppendBodyContent(doc, ImportFormatMode.UseDestinationStyles, new ImportFormatOptions { SmartStyleBehavior = false });

                    log.Info("Element text appended to result", sw);

                    // Once the element text is found the method returns here. The style-template
                    // step below is therefore reached only when the element text is absent.
                    return resultDoc;
                }
            }

            // At this point the result holds at most the reference text. If even that was missing,
            // null is returned rather than an empty document.
            if (resultDoc.IsEmptyDocument())
            {
                log.Info("Empty text", sw);

                return null;
            }

            // The log node returned by Info is kept so that the same entry can be updated once the
            // template has been applied.
            var applyStyles = log.Info("Applying Style Template...", sw);

            _repository.ApplyStyleTemplate(applyStyles, resultDoc, StyleTemplateSettings.Default);

            applyStyles.Update("Style Template applied", sw);

            return resultDoc;
        }

        /// <summary>
        /// Cache key example: catalog id "C1", text type 3 and language "de" give "C1_3_de" in the
        /// "TextPreserves" cache region. Null results are never stored, so a miss queries the
        /// database again on the next call.
        /// </summary>
        public Document GetTextPreserveDocument(
            LogNode log,
            string catalougeId,
            int textElementType,
            string language)
        {
            var sw = Stopwatch.StartNew();
            var cacheKey = $"{catalougeId}_{textElementType}_{language}";
            var document = _cachingService.SessionData.Get<Document>(cacheKey, "TextPreserves");

            if(document is not null)
            {
                log.Info($"In cache [{cacheKey}]", sw);
                return document;
            }

            // If the catalog id resolves to nothing, or to a string that is not a GUID, the method
            // returns null without logging.
            if (Guid.TryParse(_documentsDataAccess.LoadElementForCatalogId(catalougeId), out var iD))
            {
                log.Info($"ID loaded [{catalougeId}] -> [{iD}]", sw);

                var bytes = _repository.LoadElementTextData(iD, textElementType, language);

                if (bytes == null)
                {
                    return null;
                }
                else
                {
                    // The byte count is logged in base-10 units, for example 1500 bytes as about
                    // 1.5 kB.
                    log.Info($"Text binary loaded  -> {bytes.Length.ToLong().FormatBytesBase10()}", sw);
                }

                var result = new Document(new MemoryStream(bytes));

                log.Info("Text instance created", sw);

                result.ClearHeadersAndFooters();

                log.Info("Headers and footers cleared", sw);

                var applyStyles = log.Info("Applying Style Template", sw);

                _repository.ApplyStyleTemplate(
                    applyStyles,
                    result,
                    StyleTemplateSettings.Default);

                applyStyles.Update("Style Template applied", sw);

                // The document is stored only after its headers and footers are cleared and the
                // style template is applied, so a cache hit returns the finished document.
                _cachingService.SessionData.Store(cacheKey, result, "TextPreserves");

                log.Info($"Document cached [{cacheKey}]", sw);

                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The element check runs first. The component query runs only when the element check does
        /// not return true.
        /// </summary>
        public bool? HasAnyLongtext(ConfigurationItem item, int? textType, string language)
        {
            if (HasElementLongtext(item, textType, language) == true)
            {
                return true;
            }
            else
            {
                return HasComponentLongtext(item, textType, language);
            }
        }

        /// <summary>
        /// A null textType or null language drops that filter. With both null, any text row for the
        /// component counts.
        /// </summary>
        public bool? HasComponentLongtext(ConfigurationItem item, int? textType, string language)
        {
            using var db = _dbFactory.Create();

            var query = db.ComponentText
                .AsNoTracking()
                .Where(x => x.ComponentID == item.ComponentID);

            if (textType is not null)
            {
                query = query.Where(x => x.TextType == textType.Value);
            }

            if (language is not null)
            {
                query = query.Where(x => x.Language == language);
            }

            return query.Any();
        }

        public bool? HasElementLongtext(ConfigurationItem item, int? textType, string language)
        {
            // An item without an element cannot have element texts, so the database is not
            // queried.
            if (item.Element is null)
            {
                return false;
            }

            using var db = _dbFactory.Create();

            var query = db.ElementText.AsNoTracking();

            // If the element names a reference-text element whose ID parses as a GUID, texts of
            // that element also count. An ID that does not parse is ignored and only the item's
            // own element is checked.
            if (!item.Element.ReferenceTextInternalElementID.IsNullOrEmpty()
                && Guid.TryParse(item.Element.ReferenceTextInternalElementID, out var referenceID))
            {
                query = query.Where(x => x.ElementID == item.Element.InternalElementID || x.ElementID == referenceID);
            }
            else
            {
                query = query.Where(x => x.ElementID == item.Element.InternalElementID);
            }

            if (textType is not null)
            {
                query = query.Where(x => x.TextType == textType.Value);
            }

            if (language is not null)
            {
                query = query.Where(x => x.Language == language);
            }

            return query.Any();
        }

        /// <summary>
        /// Returns null when the project has no row or the row's bytes are null. Only the first
        /// section's headers and footers are cleared, and no style template is applied.
        /// </summary>
        public Document GetProjectNoteDocument(Guid projectId)
        {
            using var db = _dbFactory.Create();

            var bytes = db.ProjectData
                .AsNoTracking()
                .Where(x => x.InternalProjectID == projectId)
                .Select(x => x.Bytes)
                .FirstOrDefault();

            if (bytes is null)
            {
                return null;
            }

            var doc = new Document(new MemoryStream(bytes));

            doc.FirstSection.HeadersFooters.Clear();

            return doc;
        }

        /// <summary>
        /// Works like GetProjectNoteDocument, but reads the proposal's data row.
        /// </summary>
        public Document GetProposalNoteDocument(Guid proposalID)
        {
            using var db = _dbFactory.Create();

            var bytes = db.ProposalData
                .AsNoTracking()
                .Where(x => x.InternalProposalID == proposalID)
                .Select(x => x.Bytes)
                .FirstOrDefault();

            if (bytes is null)
            {
                return null;
            }

            var doc = new Document(new MemoryStream(bytes));

            doc.FirstSection.HeadersFooters.Clear();

            return doc;
        }
    }
}
