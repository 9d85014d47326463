/*
 * Rebuilds the in-memory script cache from the database, unless a cached copy exists and no
 * rebuild is forced. Script versions with release, editing or unset status are loaded without
 * tracking. Each gets the login names of its creator and last modifier, then is mapped to a DTO
 * and normalized. Test-mode assignments are reloaded into a shared set, and the new cache replaces
 * the old one under the same key. Program event methods are then ensured against that cache.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.Loader;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.BasicHelpers.Extensions.Reflection;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Utils;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using Microsoft.EntityFrameworkCore;
using Dto = ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService : ServiceBase, IScriptingService
{
    public async Task<Result> BuildScripts(bool forceRebuild)
    {
        var cache = _cachingService.GlobalData.Get<ScriptCache>("ScriptCache");
        // An existing cache is reused as is; forceRebuild discards it even when one is present.
        if (!forceRebuild && cache != null)
        {
            return new Ok();
        }

        await using (var db = _dbFactory.Create())
        {
            var scripts = await db.SYS_SCRIPTSVERSIONS.AsNoTracking().Include(x => x.SYS_SCRIPTSKP).Where(x => x.STATUS == CustomScriptStatus.Release || x.STATUS == CustomScriptStatus.Editing || x.STATUS == null).ToListAsync();
            // Gathers the distinct, non-null creator and modifier IDs, so all user names come from
            // a single query instead of one per script.
            List<Guid> usedUserIds = scripts.Select(item => item.REC_USER)
                .Concat(scripts.Select(item => item.CHG_USER))
                .Where(id => id != null)
                .Select(id => id!.Value)
                .Distinct()
                .ToList();

            var creatorModifiers = await db.LBUser.AsNoTracking()
                .Where(item => usedUserIds.Contains(item.UserID))
                .ToDictionaryAsync(x => x.UserID, x => x.LoginName);

            scripts.ForEach(item =>
            {
                // When no entry matches the ID, the name property is left unset.
                if (creatorModifiers.TryGetValue(item.REC_USER ?? Guid.Empty, out string? creatorName))
                {
                    item.CreatorUsername = creatorName;
                }

                if (creatorModifiers.TryGetValue(item.CHG_USER ?? Guid.Empty, out string? modifierName))
                {
                    item.ModifierUsername = modifierName;
                }
            });

            var result = Automapper.Map.LbMapper.Map<List<CustomScriptDto>>(scripts);
            result?.ForEach(item =>
            {
                var lacHit = LacEntries.FirstOrDefault(x => x.ScriptId == item.ScriptVersionId);
                // CanCompile is true only when a matching entry exists and reports true; no entry
                // means false.
                item.CanCompile = lacHit?.CanCompile == true;

                // Type values outside the enum's defined members fall back to Intern, and an empty
                // category becomes the Unknown category name.
                if (!Enum.IsDefined(item.Type))
                {
                    item.Type = CustomScriptType.Intern;
                }

                if (string.IsNullOrEmpty(item.Category))
                {
                    item.Category = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.Unknown);
                }
            });

            var entriesInTest = await db.SYS_SCRIPTSTESTASSIGNMENTS.AsNoTracking().Select(x => new { x.SYS_SCRIPTSKP_ID, x.SYS_BENUTZER_ID }).ToListAsync();
            // The set is replaced as a whole, so assignments deleted from the table disappear
            // after a rebuild.
            CustomScriptsInTestMode = entriesInTest.Select(x => (x.SYS_SCRIPTSKP_ID, x.SYS_BENUTZER_ID)).ToHashSet();

            var newCache = new ScriptCache();
            // An empty cache is still stored when nothing is mapped, so later calls without
            // forceRebuild skip the reload.
            if (result.HasItems())
            {
                newCache.AddRange(result);
            }

            _cachingService.GlobalData.Store("ScriptCache", newCache);
            // This runs after the cache is stored and receives the new cache along with the
            // test-mode check.
            ProgramEvents.EnsureExistanceOfProgramEventMethods(newCache, this, IsScriptInTestMode, IdentityService);
            return new Ok();
        }
    }
}
