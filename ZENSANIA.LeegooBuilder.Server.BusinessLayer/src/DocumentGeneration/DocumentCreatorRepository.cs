/*
 * Applies a shared style template to Aspose.Words documents, and copies, deletes and summarises
 * the text records of components and elements. Each database operation creates its own context
 * from the factory and disposes of it before returning, so no context is shared between calls.
 * Applying a style template loads the template, removes unused lists from the target, then copies
 * styles, list styles, page size and margins as the flags select. The copy methods report failure
 * as a returned Error, with null on success, while the delete methods return Ok or an Error when
 * the record is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Z.EntityFramework.Extensions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentCreatorRepository
    {
        private readonly ICachingService _cachingService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly NLog.ILogger _logger;
        private readonly ILogwatchService _logwatch;

        public DocumentCreatorRepository(LeegooContextFactory dbFactory, ICachingService cachingService, ILogwatchService logwatch)
        {
            _dbFactory = dbFactory;
            _cachingService = cachingService;
            _logwatch = logwatch;
            // The logger comes from NLog per class rather than being injected like the other
            // services.
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        internal void ApplyStyleTemplate(Aspose.Words.Document target, StyleTemplateSettings settings)
        {
            // Blocks the caller until the async version completes. Running it on a thread-pool
            // task means its awaits do not try to resume on the caller's synchronization context,
            // which Wait is holding. Exceptions surface wrapped in an AggregateException.
            Task.Run(() => ApplyStyleTemplateAsync(target, settings)).Wait();

        }

        internal void ApplyStyleTemplate(LogNode log, Aspose.Words.Document target, StyleTemplateSettings settings)
        {
            Task.Run(() => ApplyStyleTemplateAsync(log, target, settings)).Wait();
        }

        internal async Task ApplyStyleTemplateAsync(Aspose.Words.Document target, StyleTemplateSettings settings)
        {
            // Passes a null log node on to template loading.
            await ApplyStyleTemplateAsync(null, target, settings);
        }

        internal async Task ApplyStyleTemplateAsync(LogNode log, Aspose.Words.Document target, StyleTemplateSettings settings)
        {
            // Returns before loading the template, so a call with no flags costs nothing.
            if (settings == StyleTemplateSettings.None)
                return;

            var template = await LoadStyleTemplateAsync(log, true);
            target.AutomaticallyUpdateStyles = true;

            var cleanupOptions = new Aspose.Words.CleanupOptions() {
                UnusedLists = true,
            };
            // Unused list definitions are removed from the target before any list styles from the
            // template are applied.
            target.Cleanup(cleanupOptions);

            // Each flag is checked on its own, so Styles | PageMargins copies styles and margins
            // but leaves list styles and page size unchanged.
            if (settings.HasFlag(StyleTemplateSettings.Styles))
            {
                target.CopyStylesFromTemplate(template);
            }

            if (settings.HasFlag(StyleTemplateSettings.ListStyles))
                target.ApplyListStylesFromTemplate(template);

            if (settings.HasFlag(StyleTemplateSettings.PageSize))
            {
                target.ApplyPaperSizeFromTemplate(template);
                target.ApplyManualPageSizeFromTemplate(template);
            }

            if (settings.HasFlag(StyleTemplateSettings.PageMargins))
                target.ApplyPageMarginsFromTemplate(template);
        }

        /// <summary>
        /// Copies every text of the source component to the target component as new records with
        /// the same type and language. A failure is logged and returned as an Error; success
        /// returns null.
        /// </summary>
        internal Error CopyComponentTexts(Guid source, Guid target)
        {
            try
            {
                List<ComponentText> sourceTexts;

                using (var context = _dbFactory.Create())
                {
                    sourceTexts = context.ComponentText
                        .AsNoTracking()
                        .Where(x => x.ComponentID == source).ToList();

                    // Loads only the data rows that belong to the source texts, in one query.
                    var sourceTextsData = context.ComponentTextData
                        .AsNoTracking()
                        .Where(x => sourceTexts.Select(y => y.ComponentTextID).Contains(x.ComponentTextID)).ToList();

                    foreach (var sourceText in sourceTexts)
                    {
                        var targetComponentText = new ComponentText
                        {
                            ComponentID = target,
                            TextType = sourceText.TextType,
                            Language = sourceText.Language
                        };

                        // A text without a data row is copied without data.
                        var data = sourceTextsData.FirstOrDefault(x => x.ComponentTextID == sourceText.ComponentTextID)?.Bytes;
                        if (data != null)
                        {
                            targetComponentText.Data = new ComponentTextData(data);
                            context.ComponentTextData.Add(targetComponentText.Data);
                        }

                        context.ComponentText.Add(targetComponentText);
                    }

                    // A single save stores all copied texts and data together. With no source
                    // texts nothing is added.
                    context.SaveChanges();
                    return null;
                }
            }
            catch (Exception x)
            {
                _logger.Error(x);
                return new Error(x);
            }
        }

        /// <summary>
        /// Works like the component copy, but loads each text's data through Include and also
        /// copies Extension. Each copy gets a new data record built from the source bytes.
        /// </summary>
        internal Error CopyElementTexts(Guid source, Guid target)
        {
            try
            {
                using (var context = _dbFactory.Create())
                {
                    var sourceComponentTexts = context.ElementText
                        .AsNoTracking()
                        .Include(x => x.Data)
                        .Where(x => x.ElementID == source);

                    foreach (var sourceComponentText in sourceComponentTexts)
                    {
                        var componentText = new ElementText()
                        {
                            ElementID = target,
                            TextType = sourceComponentText.TextType,
                            Language = sourceComponentText.Language,
                            Extension = sourceComponentText.Extension,
                            Data = new ElementTextData(sourceComponentText.Data.Bytes)
                        };

                        context.ElementText.Add(componentText);
                    }

                    context.SaveChanges();
                    return null;
                }
            }
            catch (Exception x)
            {
                _logger.Error(x);
                return new Error(x);
            }
        }

        /// <summary>
        /// Deletes one component text by its id, or returns an Error "RecordDoesNotExist" when no
        /// text has that id.
        /// </summary>
        internal async Task<Result> DeleteComponentText(Guid componentTextID)
        {
            var context = _dbFactory.Create();

            try
            {
                var componentText = await context.ComponentText.FirstOrDefaultAsync(x => x.ComponentTextID == componentTextID);
                if (componentText == null)
                    return new Error("RecordDoesNotExist");

                context.Remove(componentText);

                await context.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            finally
            {
                if (context is not null)
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Same pattern as the component text delete, applied to element texts.
        /// </summary>
        internal async Task<Result> DeleteElementText(Guid id)
        {
            var context = _dbFactory.Create();

            try
            {
                var elementText = await context.ElementText.FirstOrDefaultAsync(x => x.ElementTextID == id);
                if (elementText == null)
                    return new Error("RecordDoesNotExist");

                context.Remove(elementText);

                await context.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            finally
            {
                if (context is not null)
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Maps each component of the proposal that has texts to true only when all of its texts
        /// are Fixed. Components with no texts have no entry.
        /// </summary>
        internal Dictionary<Guid, bool> LoadComponentTextStatus(Guid proposalId)
        {
            using (var context = _dbFactory.Create())
            {
                var statusDict = new Dictionary<Guid, bool>();

                var status = context.ComponentText
                    .AsNoTracking()
                    .Include(x => x.Component)
                    .Where(x => x.Component.InternalProposalID == proposalId)
                    .Select(x => new { x.ComponentID, x.Status })
                    .ToList();

                foreach (var s in status)
                {
                    // The AND keeps a false once seen. For example, texts Fixed then Draft give
                    // true and then false, while Draft then Fixed stays false.
                    if (statusDict.TryGetValue(s.ComponentID, out var b))
                        statusDict[s.ComponentID] = b && s.Status == ComponentTextStatus.Fixed;
                    else
                        statusDict[s.ComponentID] = s.Status == ComponentTextStatus.Fixed;
                }

                return statusDict;
            }
        }



    }
}
