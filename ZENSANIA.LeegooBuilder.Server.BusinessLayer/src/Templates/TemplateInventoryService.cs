/*
 * Manages stored document templates in the STAMM_TEMPLATES table. It lists their metadata, returns
 * their file bytes, finds them by content hash, imports, deletes, renames and recategorizes them,
 * and also builds a template category tree from the FO_CONFIGURATORKP rows. Each synchronous
 * public method blocks on its async counterpart through SynchronousAsyncRunner.Run. Every async
 * method creates its own context from the factory and disposes it when it ends, so calls share no
 * database state and need no particular order. Exceptions are logged and returned as Error results
 * rather than thrown, and import stores an MD5 hex string that the hash lookup compares against.
 */
using Autofac;
using Autofac.Core;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography;
using System.Threading.Tasks;
using TXTextControl;
using CategoryType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.CategoryType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates
{
    public class TemplateInventoryService : ServiceBase, ITemplateInventoryService
    {
        /// <summary>
        /// Source of a fresh context for each operation; no context is kept between calls.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        private readonly IServerValidator _serverValidator;
        /// <summary>
        /// Obtained in the constructor through GetCurrentClassLogger, so log entries carry this
        /// class's name; every catch block writes the caught exception here before wrapping it in
        /// an Error.
        /// </summary>
        private readonly NLog.ILogger _logger;

        /// <summary>
        /// The identity service goes only to ServiceBase; the factory and validator are kept for
        /// the template operations below.
        /// </summary>
        public TemplateInventoryService(IIdentityService identityService,
            LeegooContextFactory dbFactory,IServerValidator serverValidator)
            : base(identityService)
        {
            _dbFactory = dbFactory;
            _serverValidator = serverValidator;
            _logger = LogManager.GetCurrentClassLogger();
        }

        /// <summary>
        /// Blocks the calling thread until the async query completes and returns its Result
        /// unchanged.
        /// </summary>
        public Result<List<TemplateInfo>> GetInventoryItems() => SynchronousAsyncRunner.Run(GetInventoryItemsAsync);

        public async Task<Result<List<TemplateInfo>>> GetInventoryItemsAsync()
        {
            try
            {
                await using var ctx = _dbFactory.Create();
                // The projection reads only metadata columns, never FILEDATA, so listing stays
                // small and the file bytes are loaded only by GetInventoryItemDataAsync. An empty
                // table yields an empty list, not null.
                var list = await ctx.STAMM_TEMPLATES
                    .AsNoTracking()
                    .Select(t => new TemplateInfo
                    {
                        TemplateId = t.STAMM_TEMPLATES_ID,
                        Description = t.DESCRIPTION,
                        FileName = t.FILENAME,
                        FileType = t.FILETYPE,
                        Category = t.STAMM_CATEGORIES_ID
                    })
                    .ToListAsync()
                    .ConfigureAwait(false);

                return new Ok<List<TemplateInfo>>(list);

            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<TemplateInfo>>(ex);

            }
        }

        public Result<byte[]> GetInventoryItemData(GetInventoryItemDataArgs args) =>
            SynchronousAsyncRunner.Run(() => GetInventoryItemDataAsync(args));

        public async Task<Result<byte[]>> GetInventoryItemDataAsync(GetInventoryItemDataArgs args)
        {
            try
            {
                await using var ctx = _dbFactory.Create();
                // When no row has the id, FirstOrDefaultAsync yields null and the method still
                // returns Ok with null data, so callers must check the value rather than rely on
                // an Error.
                var data = await ctx.STAMM_TEMPLATES
                    .AsNoTracking()
                    .Where(t => t.STAMM_TEMPLATES_ID == args.Id)
                    .Select(t => t.FILEDATA)
                    .FirstOrDefaultAsync()
                    .ConfigureAwait(false);

                return new Ok<byte[]>(data);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<byte[]>(ex);
            }
        }

        public Result<List<TemplateInfo>> GetInventoryItemsByCategory(GetInventoryItemsByCategoryArgs args) =>
            SynchronousAsyncRunner.Run(() => GetInventoryItemsByCategoryAsync(args));

        public async Task<Result<List<TemplateInfo>>> GetInventoryItemsByCategoryAsync(GetInventoryItemsByCategoryArgs args)
        {
            try
            {
                await using var ctx = _dbFactory.Create();
                // Same projection as GetInventoryItemsAsync, narrowed to rows whose category
                // equals args.CategoryId; no match gives an empty list inside Ok.
                var list = await ctx.STAMM_TEMPLATES
                    .AsNoTracking()
                    .Where(t => t.STAMM_CATEGORIES_ID == args.CategoryId)
                    .Select(t => new TemplateInfo
                    {
                        TemplateId = t.STAMM_TEMPLATES_ID,
                        Description = t.DESCRIPTION,
                        FileName = t.FILENAME,
                        FileType = t.FILETYPE,
                        Category = t.STAMM_CATEGORIES_ID
                    })
                    .ToListAsync()
                    .ConfigureAwait(false);

                return new Ok<List<TemplateInfo>>(list);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<TemplateInfo>>(ex);

            }
        }


        public Result<List<Guid>> GetInventoryItemIdsWithHashCode(GetInventoryItemIdsWithHashCodeArgs args) => SynchronousAsyncRunner.Run(() => GetInventoryItemIdsWithHashCodeAsync(args));

        public async Task<Result<List<Guid>>> GetInventoryItemIdsWithHashCodeAsync(GetInventoryItemIdsWithHashCodeArgs args)
        {
            try
            {
                await using var ctx = _dbFactory.Create();
                // Matches the stored HASHCODE by exact string equality, so the argument must use
                // the same lowercase hex format that ComputeMd5Hash produces on import.
                var list = await ctx.STAMM_TEMPLATES
                    .AsNoTracking()
                    .Where(t => t.HASHCODE == args.HashCode)
                    .Select(t => t.STAMM_TEMPLATES_ID)
                    .ToListAsync()
                    .ConfigureAwait(false);
                // Unlike the other list queries, an empty match is reported as Ok carrying null
                // rather than an empty list, so callers test for null to learn that no template
                // has this hash.
                return new Ok<List<Guid>>(list.Count > 0 ? list : null);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<Guid>>(ex);
            }
        }

        public Result<TemplateInfo> ImportInventoryItem(ImportInventoryItemArgs args) => SynchronousAsyncRunner.Run(() => ImportInventoryItemAsync(args));

        public async Task<Result<TemplateInfo>> ImportInventoryItemAsync(ImportInventoryItemArgs args)
        {
            try
            {
                // The validator runs before anything is built or written; if it refuses, its
                // message becomes the Error and no row is added.
                if (!_serverValidator.ValidatePrerequisitesImportTemplate(out string message))
                {
                    return new Error<TemplateInfo>(message);
                }

                // FILETYPE keeps the leading dot and DESCRIPTION drops the extension: "offer.docx"
                // gives FILETYPE ".docx" and DESCRIPTION "offer". A name with no extension gives
                // an empty FILETYPE. The hash is taken from the same bytes that are stored.
                var entity = new STAMM_TEMPLATES
                {
                    STAMM_TEMPLATES_ID = Guid.NewGuid(),
                    FILENAME = args.FileName,
                    FILEDATA = args.FileData,
                    FILETYPE = Path.GetExtension(args.FileName),
                    DESCRIPTION = Path.GetFileNameWithoutExtension(args.FileName),
                    HASHCODE = ComputeMd5Hash(args.FileData),
                    STAMM_CATEGORIES_ID = args.CategoryId
                };

                await using var ctx = _dbFactory.Create();
                ctx.STAMM_TEMPLATES.Add(entity);
                // If saving fails, the exception reaches the catch block and an Error is returned,
                // not the new TemplateInfo.
                await ctx.SaveChangesAsync().ConfigureAwait(false);

                // Built from the in-memory entity just saved, so no second query is needed to
                // report the new id.
                var info = ToTemplateInfo(entity);

                return new Ok<TemplateInfo>(info);

            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<TemplateInfo>(ex);
            }
        }

        public Result DeleteInventoryItem(DeleteInventoryItemArgs args) => SynchronousAsyncRunner.Run(() => DeleteInventoryItemAsync(args));

        public async Task<Result> DeleteInventoryItemAsync(DeleteInventoryItemArgs args)
        {
            try
            {
                // The validator decides from the id alone, before any context is opened; a refusal
                // returns its message without touching the table.
                if (!_serverValidator.ValidatePrerequisitesDeleteTemplate(args.Id, out string message))
                {
                    return new Error(message);

                }
                await using var ctx = _dbFactory.Create();
                // Loaded without AsNoTracking so that Remove and SaveChanges act on this tracked
                // instance.
                var tmpl = await ctx.STAMM_TEMPLATES
                    .FirstOrDefaultAsync(t => t.STAMM_TEMPLATES_ID == args.Id)
                    .ConfigureAwait(false);

                // A missing id is an Error with a fixed text, unlike GetInventoryItemDataAsync,
                // which returns Ok with null.
                if (tmpl == null)
                    return new Error("Template not found.");
                ctx.STAMM_TEMPLATES.Remove(tmpl);
                await ctx.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        public Result SetInventoryItemDescription(SetInventoryItemDescriptionArgs args) => SynchronousAsyncRunner.Run(() => SetInventoryItemDescriptionAsync(args));

        public async Task<Result> SetInventoryItemDescriptionAsync(SetInventoryItemDescriptionArgs args)
        {
            try
            {
                if (!_serverValidator.ValidatePrerequisitesSetTemplateDescription(args.Id, out string message))
                {
                    return new Error(message);
                }

                await using var ctx = _dbFactory.Create();
                // Tracked load, so the change to DESCRIPTION is detected and written by the
                // following SaveChangesAsync.
                var tmpl = await ctx.STAMM_TEMPLATES
                    .FirstOrDefaultAsync(t => t.STAMM_TEMPLATES_ID == args.Id)
                    .ConfigureAwait(false);

                if (tmpl == null)
                    return new Error("Template not found.");

                tmpl.DESCRIPTION = args.NewDescription;
                await ctx.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        public Result SetInventoryItemCategory(SetInventoryItemCategoryArgs args) => SynchronousAsyncRunner.Run(() => SetInventoryItemCategoryAsync(args));

        public async Task<Result> SetInventoryItemCategoryAsync(SetInventoryItemCategoryArgs args)
        {
            try
            {
                // No validator check is made here, unlike the description change; only the
                // existence of the row is tested.
                await using var ctx = _dbFactory.Create();
                var tmpl = await ctx.STAMM_TEMPLATES
                    .FirstOrDefaultAsync(t => t.STAMM_TEMPLATES_ID == args.Id)
                    .ConfigureAwait(false);

                if (tmpl == null)
                    return new Error("Template not found.");

                tmpl.STAMM_CATEGORIES_ID = args.CategoryId;
                await ctx.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        public Result SetInventoryItemsCategory(SetInventoryItemsCategoryArgs args) => SynchronousAsyncRunner.Run(() => SetInventoryItemsCategoryAsync(args));

        public async Task<Result> SetInventoryItemsCategoryAsync(SetInventoryItemsCategoryArgs args)
        {
            try
            {
                await using var ctx = _dbFactory.Create();

                // Loads every template whose id is in args.Ids, as tracked entities. Ids with no
                // row are ignored, and the method returns Ok even when none matched.
                var toMove = await ctx.STAMM_TEMPLATES
                    .Where(t => args.Ids.Contains(t.STAMM_TEMPLATES_ID))
                    .ToListAsync()
                    .ConfigureAwait(false);

                foreach (var tmpl in toMove)
                    tmpl.STAMM_CATEGORIES_ID = args.CategoryId;

                // A single SaveChangesAsync writes all category changes from the loop together.
                await ctx.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }

        public Result EnsureConfiguratorTemplateCategoryTree() =>
            SynchronousAsyncRunner.Run(EnsureConfiguratorTemplateCategoryTreeAsync);

        public async Task<Result> EnsureConfiguratorTemplateCategoryTreeAsync()
        {
            try
            {
                await using var ctx = _dbFactory.Create();

                // The root of the tree has a fixed id, so repeated calls find the same root
                // instead of creating another.
                var rootId = TemplateInventoryConstants.ConfiguratorTemplatesCategoryID;

                var root = await ctx.Category
                    .FirstOrDefaultAsync(c => c.ID == rootId)
                    .ConfigureAwait(false);

                // The root is created only when absent and is saved at once, in its own
                // SaveChangesAsync, before any child is added.
                if (root == null)
                {
                    root = new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category
                    {
                        ID = rootId,
                        Type = CategoryType.Template,
                        Descriptions =
                        [
                            new CategoryTranslation { Language = "de-DE", Text = "Konfigurator-Vorlagen" },
                            new CategoryTranslation { Language = "en-GB", Text = "Configurator Templates" }
                        ]
                    };

                    await ctx.Category.AddAsync(root).ConfigureAwait(false);
                    await ctx.SaveChangesAsync().ConfigureAwait(false);
                }

                // Only the id, code and name of every configurator row are read; these are all the
                // child categories need.
                var kps = await ctx.FO_CONFIGURATORKP
                    .Select(k => new
                    {
                        k.FO_CONFIGURATORKP_ID,
                        k.KFCODE,
                        k.KFBENENN
                    })
                    .ToListAsync()
                    .ConfigureAwait(false);

                // Existing children are found by parent id; the HashSet makes each membership test
                // in the loop constant time.
                var existingChildIds = await ctx.Category
                    .Where(c => c.ParentID == rootId)
                    .Select(c => c.ID)
                    .ToListAsync()
                    .ConfigureAwait(false);

                var existingChildIdSet = new HashSet<Guid>(existingChildIds);

                var changed = false;

                // Each child category reuses the configurator row's id as its own ID, so rows that
                // already have a child are skipped. A second call therefore adds only rows that
                // are new since the last one and never renames existing children.
                foreach (var k in kps.Where(x => !existingChildIdSet.Contains(x.FO_CONFIGURATORKP_ID)))
                {
                    // Blank or whitespace-only values count as missing, so "  " is treated the
                    // same as null when choosing the text.
                    var code = string.IsNullOrWhiteSpace(k.KFCODE) ? null : k.KFCODE;
                    var name = string.IsNullOrWhiteSpace(k.KFBENENN) ? null : k.KFBENENN;

                    // Example: code "K1" and name "Pump" give "K1 - Pump"; code "K1" with a blank
                    // name gives "K1"; a blank code with name "Pump" gives "Pump"; both blank give
                    // the row's Guid as text.
                    var text = (code, name) switch
                    {
                        (not null, not null) => $"{code} - {name}",
                        (not null, null) => code,
                        (null, not null) => name,
                        (null, null) => k.FO_CONFIGURATORKP_ID.ToString(),
                    };

                    // The same text is stored for both languages, because it comes from
                    // configurator data and not from a translation.
                    var cat = new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category
                    {
                        ID = k.FO_CONFIGURATORKP_ID,
                        ParentID = rootId,
                        Type = CategoryType.Template,
                        Descriptions =
                        [
                            new CategoryTranslation { Language = "de-DE", Text = text },
                            new CategoryTranslation { Language = "en-GB", Text = text }
                        ]
                    };

                    await ctx.Category.AddAsync(cat).ConfigureAwait(false);
                    changed = true;
                }

                // Saves only when at least one child was added, so a call with nothing new makes
                // no write.
                if (changed)
                    await ctx.SaveChangesAsync().ConfigureAwait(false);

                return new Ok();
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error(ex);
            }
        }


        /// <summary>
        /// Copies the same five fields as the query projections, so an imported item looks the same
        /// as one returned by the list methods.
        /// </summary>
        private static TemplateInfo ToTemplateInfo(STAMM_TEMPLATES t) =>
            new TemplateInfo
            {
                TemplateId = t.STAMM_TEMPLATES_ID,
                Description = t.DESCRIPTION,
                FileName = t.FILENAME,
                FileType = t.FILETYPE,
                Category = t.STAMM_CATEGORIES_ID
            };

        /// <summary>
        /// Returns the MD5 digest as 32 lowercase hex characters. BitConverter.ToString gives a
        /// form like "9E-10-7D…", and removing the dashes and lowercasing it gives "9e107d…". Null
        /// data makes ComputeHash throw, and ImportInventoryItemAsync catches that and returns it
        /// as an Error.
        /// </summary>
        private static string ComputeMd5Hash(byte[] data)
        {
            using var md5 = MD5.Create();
            var hash = md5.ComputeHash(data);
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }
    }
}
