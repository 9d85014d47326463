/*
 * Keeps a process-wide in-memory cache of custom script versions read from the database.
 * Development versions go into one list, and published or status-less versions into another. The
 * single instance fills both lists in its constructor. LoadScriptListFromDatabase reloads
 * everything, and LoadScriptFromDatabase refreshes one script. Lookups pass through
 * GetRightVersion, which chooses between the development and published version depending on
 * whether the current user has the script assigned for testing. A separate list of version ids
 * records which versions were already precompiled.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ScriptCacheRepository
    {
        /// <summary>
        /// Created by the static initializer, so the first database load and the reading of the
        /// login user id happen once, before the instance is first handed out.
        /// </summary>
        private static readonly ScriptCacheRepository singletonInstance = new ScriptCacheRepository();

        public static ScriptCacheRepository SingletonInstance
        {
            get { return singletonInstance; }
        }

        /// <summary>
        /// Identifiziert ob die Methoden zur Programmeventsteuerung schon geprüft sind.
        /// </summary>
        public bool EnsureExistanceOfProgramEventMethodsAlreadyChecked { get; set; }

        /// <summary>
        /// Hier wird eine Liste von schon gerade kompilierten Scripten gehalten, die dann ein zweites Mal beim
        /// Aufbau nicht mehr gebraucht werden.
        /// </summary>
        private List<Guid> AlreadyPrecompiledScriptList { get; set; }

        /// <summary>
        /// Holds published versions and versions without a status; callers get this same object by
        /// reference from GetCustomScripts.
        /// </summary>
        private CustomScriptsDto customScripts { get; set; }
        /// <summary>
        /// Holds development versions; also handed out by reference, so reloads refill this
        /// instance instead of replacing it.
        /// </summary>
        private CustomScriptsDto customScriptsWithStatusAtWork { get; set; }

        private ScriptCacheRepository()
        {
            customScripts = new CustomScriptsDto();
            customScriptsWithStatusAtWork = new CustomScriptsDto();
            AlreadyPrecompiledScriptList = new List<Guid>();
            // The lists must exist before LoadScripts, because it clears and fills them.
            LoadScripts();
        }


        private void LoadScripts()
        {
            // The test assignments are filtered by this user id, so IsTestMode is specific to the
            // logged-in user.
            var userId = DataRepository.Repository<DataAccess.Core.ICoreStartupInfo>().LoginUserID;
            using (Entity context = new Entity(true))
            {
                // Selects versions with status development, published or null, joining the user
                // table twice to attach creator and modifier names; ToList runs the query at once.
                var query = ((from sysScripts in context.SYS_SCRIPTSVERSIONS.Include(x => x.SYS_SCRIPTSKP)
                              where sysScripts.STATUS == CustomScriptStatus.DEVELOPMENT // „Entwicklung“
                              || sysScripts.STATUS == CustomScriptStatus.PUBLISHED // „Produktiv“
                              || sysScripts.STATUS == default(CustomScriptStatus?) // „Produktiv“ ohne Freigabe
                              select sysScripts)
                .LeftOuterJoin(context.SYS_BENUTZER, item => item.REC_USER, benutzer => benutzer.SYS_BENUTZER_ID,
                    (sysScripts, benutzer) => new { sysScripts, recUserName = benutzer.USERNAME }))
                .LeftOuterJoin(context.SYS_BENUTZER, item => item.sysScripts.CHG_USER, benutzer => benutzer.SYS_BENUTZER_ID,
                    (anonym, benutzer) => new { anonym.sysScripts, anonym.recUserName, chgUserName = benutzer.USERNAME })
                .ToList();

                // Skripte abrufen, die in diesem Arbeitsplatz zum Test freigegeben sind.
                var scriptsInTestMode =
                    from item in context.SYS_SCRIPTSTESTASSIGNMENTS
                    where item.SYS_BENUTZER_ID == userId
                    select item;


                // an dieser Stelle muss customScripts.Clear() = 0 stehen, da es sonst 
                // eine falsche Referenz auf diese Liste gibt und das Lademanager reload nicht funktioniert.
                this.customScripts.Clear();
                this.customScriptsWithStatusAtWork.Clear();
                // scriptsInTestMode is still a query, so each Any below is evaluated against the
                // database while the context is open; this loop must stay inside the using block.
                query.ForEach(item =>
                {
                    var mapped = Mapper.Map<CustomScriptDto>(item.sysScripts);
                    mapped.CreatorName = item.recUserName;
                    mapped.ModifierName = item.chgUserName;
                    mapped.ScriptVersionId = item
                        .sysScripts.SYS_SCRIPTSVERSIONS_ID;
                    mapped.ScriptsKpId = item
                        .sysScripts.SYS_SCRIPTSKP_ID;
                    mapped.IsTestMode = scriptsInTestMode.Any(x => x.SYS_SCRIPTSKP_ID == item
                                               .sysScripts.SYS_SCRIPTSKP_ID);

                    // A null status is not DEVELOPMENT, so status-less versions land in
                    // customScripts together with published ones.
                    if (mapped.Status == CustomScriptStatus.DEVELOPMENT)
                        this.customScriptsWithStatusAtWork.Add(mapped);
                    else
                        this.customScripts.Add(mapped);
                });
            }
        }

        public void LoadScriptFromDatabase(Guid scriptId)
        {
            var userId = DataRepository.Repository<DataAccess.Core.ICoreStartupInfo>().LoginUserID;
            using (Entity context = new Entity(true))
            {
                // Takes the most recently created version of the script.
                var script = context.SYS_SCRIPTSVERSIONS.Include(x => x.SYS_SCRIPTSKP)
                    .OrderByDescending(item => item.REC_DATE)
                    .FirstOrDefault(item => item.SYS_SCRIPTSKP_ID == scriptId);

                // An unknown script id leaves both lists unchanged.
                if (script == null)
                    return;

                var mapResult = Mapper.Map<CustomScriptDto>(script);

                // A missing user row gives a null name rather than an exception.
                mapResult.CreatorName = context.SYS_BENUTZER.SingleOrDefault(item => item.SYS_BENUTZER_ID == script.REC_USER)?.USERNAME;
                mapResult.ModifierName = context.SYS_BENUTZER.SingleOrDefault(item => item.SYS_BENUTZER_ID == script.CHG_USER)?.USERNAME;
                mapResult.IsTestMode = context.SYS_SCRIPTSTESTASSIGNMENTS.Any(item => item.SYS_BENUTZER_ID == userId && 
                                                                 item.SYS_SCRIPTSKP_ID == script.SYS_SCRIPTSKP_ID);

                // A development version goes to the work list only when the current user is its
                // last modifier; for example a development version changed by another user is
                // placed in customScripts instead.
                if (mapResult.Status == CustomScriptStatus.DEVELOPMENT && mapResult.ModifierId == userId)
                {
                    // Only an entry with the same version id is replaced; entries with other
                    // version ids for the same script stay in the list.
                    var oldScript = this.customScriptsWithStatusAtWork.FirstOrDefault(item => item.ScriptVersionId == script.SYS_SCRIPTSVERSIONS_ID);
                    if (oldScript != null)
                        this.customScriptsWithStatusAtWork.Remove(oldScript);

                    this.customScriptsWithStatusAtWork.Add(mapResult);
                }
                else
                {
                    var oldScript = this.customScripts.FirstOrDefault(item => item.ScriptVersionId == script.SYS_SCRIPTSVERSIONS_ID);
                    if (oldScript != null)
                        this.customScripts.Remove(oldScript);

                    this.customScripts.Add(mapResult);
                }
            }
        }

        public void LoadScriptListFromDatabase()
        {
            // Clearing keeps the same list instances, so references obtained earlier from the
            // getters see the reloaded content.
            this.customScripts.Clear();
            this.customScriptsWithStatusAtWork.Clear();
            this.LoadScripts();
        }

        public void AddToAlreadyPrecompiledScriptList(CustomScriptDto script)
        {
            // Checking first keeps each version id in the list at most once.
            if (!IsScriptAlreadyPrecompiled(script))
                AlreadyPrecompiledScriptList.Add(script.ScriptVersionId);
        }

        public CustomScriptsDto GetCustomScripts()
        {
            return customScripts;
        }

        public CustomScriptsDto GetCustomScriptsWithStatusAtWork()
        {
            return customScriptsWithStatusAtWork;
        }

        public bool IsScriptAlreadyPrecompiled(CustomScriptDto script)
        {
            // Keyed by version id, so a newer version of the same script counts as not yet
            // precompiled.
            return AlreadyPrecompiledScriptList.Contains(script.ScriptVersionId);
        }

        /// <summary>
        /// Liefert die Arbeitsversion wenn vorhanden
        /// </summary>
        /// <param name="customScriptVersion"></param>
        /// <returns></returns>
        public CustomScriptDto GetRightVersion(CustomScriptDto customScriptVersion)
        {
            if (customScriptVersion == null)
                return null;

            // The two branches below exclude each other through IsTestMode, so at most one
            // substitution happens. Example: a published version with IsTestMode true is replaced
            // by a development version with the same ScriptsKpId from the work list, if one is
            // cached.
            CustomScriptDto rightCustomScriptVersion = customScriptVersion;

            if (customScriptVersion.IsTestMode && customScriptVersion.Status != CustomScriptStatus.DEVELOPMENT)
            {
                CustomScriptDto item = customScriptsWithStatusAtWork.FirstOrDefault(item1 => item1.ScriptsKpId == customScriptVersion.ScriptsKpId && item1.Status == CustomScriptStatus.DEVELOPMENT);
                if (item != null)
                    rightCustomScriptVersion = item;
            }
            // Example: a status-less version with IsTestMode false is replaced by a cached
            // published version of the same script; without one, the input itself is returned.
            if (!customScriptVersion.IsTestMode && customScriptVersion.Status != CustomScriptStatus.PUBLISHED)
            {
                CustomScriptDto item = customScripts.FirstOrDefault(item1 => item1.ScriptsKpId == customScriptVersion.ScriptsKpId && item1.Status == CustomScriptStatus.PUBLISHED);
                if (item != null)
                    rightCustomScriptVersion = item;
            }

            return rightCustomScriptVersion;
        }

        public CustomScriptDto GetLatestVersion(CustomScriptDto customScriptVersion)
        {
            if (customScriptVersion == null)
                return null;

            // A development version takes precedence over a published one, whatever the test mode.
            var ccdDevelop = customScriptsWithStatusAtWork.FirstOrDefault(item => item.ScriptsKpId == customScriptVersion.ScriptsKpId && item.Status == CustomScriptStatus.DEVELOPMENT);
            if (ccdDevelop != null)
                return ccdDevelop;

            var ccdPublished = customScripts.FirstOrDefault(item => item.ScriptsKpId == customScriptVersion.ScriptsKpId && item.Status == CustomScriptStatus.PUBLISHED);
            if (ccdPublished != null)
                return ccdPublished;

            // Reached also when only status-less versions of the script are cached, since neither
            // lookup accepts a null status.
            return null;
        }

        public CustomScriptDto GetScript(Guid scriptKpId)
        {
            // Prefers an entry from customScripts and falls back to the work list; when neither
            // has the id, GetRightVersion receives null and returns null.
            return GetRightVersion(customScripts.FirstOrDefault(item => item.ScriptsKpId == scriptKpId) ??
                                   customScriptsWithStatusAtWork.FirstOrDefault(item => item.ScriptsKpId == scriptKpId));
        }

        public CustomScriptDto GetScriptByName(CustomScriptType scriptType, string scriptName)
        {
            // Names match case-insensitively under the invariant culture, and only within the
            // given script type.
            return GetRightVersion(customScripts.FirstOrDefault(item => item.Type == scriptType && item.Name.Equals(scriptName, StringComparison.InvariantCultureIgnoreCase)) ??
                                    customScriptsWithStatusAtWork.FirstOrDefault(item => item.Type == scriptType && item.Name.Equals(scriptName, StringComparison.InvariantCultureIgnoreCase)));
        }
    }
}
