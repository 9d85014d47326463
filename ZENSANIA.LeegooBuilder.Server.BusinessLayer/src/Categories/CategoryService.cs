/*
 * Reads and writes categories and their per-language translations through Entity Framework. Every
 * method creates and disposes its own context from LeegooContextFactory, so no tracked state is
 * shared between calls and each SaveChanges commits only that call's changes. Categories form a
 * tree through ParentID. RemoveCategory walks it with GetSubCategories, either lifting the
 * children one level up or deleting the whole subtree. Most methods log failures and turn them
 * into an Error result, Guid.Empty or nothing. SaveCategory returns its error without logging it,
 * and GetCategoryById and GetSubCategories let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using Ok = ZENSANIA.DataTransfer.DTO.Common.Ok;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Categories
{
    public class CategoryService : ServiceBase, ICategoryService
    {
        private readonly LeegooContextFactory _dbFactory;
        private readonly ILogger _logger;

        public CategoryService(IIdentityService identityService, LeegooContextFactory dbFactory) : base(identityService)
        {
            _dbFactory = dbFactory;
            _logger = LogManager.GetCurrentClassLogger();
        }

        public async Task<Result<List<Category>>> LoadCategoriesAsync(LoadCategoriesArgs args)
        {
            try
            {
                await using var db = _dbFactory.Create();
                var query = db.Category
                    .Include(x => x.Descriptions);
                // CategoryType.Any skips the filter and returns every category. Any other value is
                // matched against the stored Type, with both sides compared as nullable ints in
                // the query.
                var dbModels = args.Type == CategoryType.Any
                    ? await query.ToListAsync()
                    : await query.Where(c => (int?)c.Type == (int?)args.Type).ToListAsync();

                var categories = dbModels;
                return new Ok<List<Category>>(categories);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<List<Category>>(e, false);
            }
        }

        public Result<List<Category>> LoadCategories(LoadCategoriesArgs args)
        {
            // Blocks the calling thread until LoadCategoriesAsync finishes and hands back the same
            // Ok or Error result.
            return SynchronousAsyncRunner.Run(() => LoadCategoriesAsync(args));
        }

        public Guid NewCategory(Dictionary<CultureInfo, string> dictionary, Guid? parent, CategoryType type)
        {
            try
            {
                using (var db = _dbFactory.Create())
                {
                    // The ID is created here rather than by the database, so the translations can
                    // reference it before SaveChanges and it can be returned afterwards.
                    var category = new Category { ID = Guid.NewGuid(), Type = type, ParentID = parent, Descriptions = new List<CategoryTranslation>() };
                    db.Add(category);
                    foreach (var description in dictionary)
                    {
                        // Language stores the culture name that CultureInfo.ToString returns, e.g.
                        // "de-DE", giving one translation row per dictionary entry.
                        var description1 = new CategoryTranslation { CategoryID = category.ID, Language = description.Key.ToString(), Text = description.Value };
                        db.Add(description1);
                        category.Descriptions.Add(description1);
                    }
                    db.SaveChanges();
                    return category.ID;
                }
            }
            catch (Exception e)
            {
                // A failure, including a null dictionary, is reported as Guid.Empty, so callers
                // must check for it; because SaveChanges was not reached, nothing from this call
                // is stored.
                _logger.Error(e);
                return Guid.Empty;
            }
        }

        public void RemoveCategory(Guid categoryId, bool removeChildren)
        {
            try
            {
                using (var db = _dbFactory.Create())
                {
                    // Without removeChildren the direct children survive and are re-attached to
                    // the removed category's parent. For example, removing B from A > B > C leaves
                    // A > C, and the children of a root become roots.
                    if (!removeChildren)
                    {
                        var category = db.Category.Include(x => x.Children).Include(x => x.Descriptions).FirstOrDefault(x => x.ID == categoryId);
                        // A missing category is not an error; the method simply returns.
                        if (category == null) return;
                        foreach (var child in category.Children)
                        {
                            child.ParentID = category.ParentID;
                        }
                        db.RemoveRange(category);
                        db.RemoveRange(category.Descriptions);
                        db.SaveChanges();
                    }
                    else
                    {
                        // With removeChildren the subtree is deleted from the bottom up. Each
                        // recursive call commits with its own context and catches its own errors,
                        // so the loop continues after a child fails, and descendants that were
                        // already removed stay deleted.
                        foreach (var childId in GetSubCategories(categoryId))
                        {
                            RemoveCategory(childId, true);
                        }
                        var category = db.Category.Include(x => x.Children).Include(x => x.Descriptions).FirstOrDefault(x => x.ID == categoryId);
                        if (category == null) return;
                        db.Remove(category);
                        db.RemoveRange(category.Descriptions);
                        db.SaveChanges();
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e);
            }
        }

        public Category GetCategoryById(Guid? id)
        {
            using (var db = _dbFactory.Create())
            {
                // Returns null when no category matches. Only Descriptions is loaded, and
                // exceptions are not caught here.
                return db.Category.Include(x => x.Descriptions).FirstOrDefault(x => x.ID==id);
            }
        }

        public List<Guid> GetSubCategories(Guid categoryId)
        {
            using (var db = _dbFactory.Create())
            {
                // Returns only direct children, not deeper descendants; RemoveCategory recurses to
                // reach those.
                return db.Category.Where(x => x.ParentID == categoryId).Select(x => x.ID).ToList();
            }
        }

        public Result SaveCategory(Category category)
        {
            try
            {
                using (var db = _dbFactory.Create())
                {
                    // Overwrites the text of translations whose Language is already stored and
                    // adds the remaining ones. Stored translations missing from the input are
                    // kept. For example, stored de/en with input en/fr updates en, adds fr and
                    // leaves de unchanged.
                    var dbmodel = db.Category.Include(x => x.Descriptions).FirstOrDefault(x => x.ID == category.ID);
                    if (dbmodel == null) return new Error($"Category not found: '{category.ID}'");
                    dbmodel.Type = category.Type;
                    dbmodel.ParentID = category.ParentID;
                    foreach (var description in dbmodel.Descriptions)
                    {
                        var newdescription = category.Descriptions.FirstOrDefault(x => x.Language == description.Language);
                        if (newdescription != null)
                        {
                            description.Text = newdescription.Text;
                        }
                    }
                    // ToList fixes the set of new languages, measured against the stored
                    // translations, before any are added. A null Descriptions counts as empty
                    // here.
                    foreach (var newdescription in (category.Descriptions ?? new List<CategoryTranslation>()).Where(x => dbmodel.Descriptions.All(d => d.Language != x.Language)).ToList())
                    {
                        var added = new CategoryTranslation { CategoryID = dbmodel.ID, Language = newdescription.Language, Text = newdescription.Text };
                        db.Add(added);
                        dbmodel.Descriptions.Add(added);
                    }
                    db.SaveChanges();
                    return new Ok();
                }
            }
            catch (Exception e)
            {
                return new Error(e, false);
            }
        }
    }
}
