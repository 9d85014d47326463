/*
 * Loads script versions from the database into DTOs, precompiles cached scripts that have no
 * compiled assembly yet, compiles source in a separate compiler process and promotes edited
 * versions to release. Both loading methods read SYS_SCRIPTSVERSIONS rows together with their
 * header row, map them and look up creator and modifier login names one row at a time.
 * PreCompileAllScripts hashes each cached script and calls CompileScript only for scripts that
 * pass the assembly and stored-hash checks. Releasing changes the cached DTO, moves older versions
 * of the same script to history, saves the script and switches test mode off for every user
 * assigned to it.
 */
using AutoMapper;

using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.Licensing.DTO;
using ZENSANIA.SerializeHelper;

using Microsoft.CodeAnalysis;
using Microsoft.EntityFrameworkCore;

using NLog;

using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;

using System.Data.Common;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

/// <summary>
/// This service class is the central management of all scripts.
/// It loads, compiles and releases user scripts.
/// </summary>
public partial class ScriptingService : ServiceBase, IScriptingService
{
    #region Methods

    /// <summary>
    /// Returns only versions in Release or Editing status for the given type, ordered by their
    /// status value so rows with the same status come out together.
    /// </summary>
    public List<CustomScriptDto> LoadScriptsByCategory(CustomScriptType scriptType)
    {
        List<CustomScriptDto> result = [];
        using Entity entity = _dbFactory.Create();
        // The Include is needed because the filter reads SYS_SCRIPTSKP.TYPE and the mapping may
        // use the header row.
        IQueryable<SYS_SCRIPTSVERSIONS> scripts = entity.SYS_SCRIPTSVERSIONS
        .Include(x => x.SYS_SCRIPTSKP);

        List<SYS_SCRIPTSVERSIONS> scriptsOfCategory = scripts
            .AsNoTracking()
            .Where(item => item.SYS_SCRIPTSKP.TYPE == scriptType && (item.STATUS == CustomScriptStatus.Release || item.STATUS == CustomScriptStatus.Editing))
            .OrderBy(item => item.STATUS)
            .ToList();

        // Each row runs two more LBUser queries, so the number of database round trips grows with
        // the number of scripts.
        scriptsOfCategory.ForEach(script =>
        {
            CustomScriptDto dto = Map.LbMapper.Map<CustomScriptDto>(script);

            // The null-conditional leaves the name null when no user has this ID; SingleOrDefault
            // throws if more than one does.
            dto.CreatorName = entity.LBUser
                .AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.REC_USER)?.LoginName;

            dto.ModifierName = entity.LBUser
                .AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.CHG_USER)?.LoginName;

            // If for some reasons the category is not set, assume it is the generic category, also for backward compatibility
            if (string.IsNullOrEmpty(dto.Category))
            {
                // A null or empty category is replaced by the name of the Generic category, so
                // callers can always group by category.
                dto.Category = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.Generic);
            }

            result.Add(dto);
        });

        return result;
    }

    /// <summary>
    /// Works like LoadScriptsByCategory but filters by version ID instead of type; an empty ID list
    /// gives an empty result.
    /// </summary>
    public List<CustomScriptDto> LoadScriptsByVersionIds(List<Guid> versionIds)
    {
        List<CustomScriptDto> result = [];
        using Entity entity = _dbFactory.Create();
        DbSet<SYS_SCRIPTSVERSIONS> scripts = entity.SYS_SCRIPTSVERSIONS;

        // The query is deferred and only runs when the foreach below enumerates it, while the
        // context is still open.
        IEnumerable<SYS_SCRIPTSVERSIONS> scriptsOfCategory = scripts
                .AsNoTracking()
                .Include(x => x.SYS_SCRIPTSKP)
                .Where(item => versionIds.Contains(item.SYS_SCRIPTSVERSIONS_ID) && (item.STATUS == CustomScriptStatus.Release || item.STATUS == CustomScriptStatus.Editing))
                .Distinct()
                .OrderBy(item => item.STATUS);

        foreach (SYS_SCRIPTSVERSIONS script in scriptsOfCategory)
        {
            CustomScriptDto dto = Map.LbMapper.Map<CustomScriptDto>(script);

            dto.CreatorName = entity.LBUser
                .AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.REC_USER)?.LoginName;

            dto.ModifierName = entity.LBUser
                .AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.CHG_USER)?.LoginName;

            // If for some reasons the category is not set, assume it is the generic category, also for backward compatibility
            if (string.IsNullOrEmpty(dto.Category))
            {
                // A null or empty category becomes the Generic category, as in
                // LoadScriptsByCategory.
                dto.Category = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.Generic);
            }

            result.Add(dto);
        }
        return result;
    }

    /// <summary>
    /// The configurator-logic event is published on every call, but ScriptListChanged only once per
    /// time the flag was set.
    /// </summary>
    public void NotifyScriptsUpdated()
    {
        PublishConfiguratorLogicUpdatedEvent();

        if (!_mustClientRefreshScriptList)
        {
            return;
        }

        _client.PublishServerEvent("ScriptListChanged", null);
        // Resetting the flag stops later calls from sending the list-changed event again until
        // something sets it again.
        _mustClientRefreshScriptList = false;
    }

    /// <summary>
    /// Loads all the scripts that have not yet been compiled and compiles them.
    /// </summary>
    public Result PreCompileAllScripts()
    {
        try
        {
            List<string> sysScriptCompilationsHashes = null;

            // Stored compilation hashes are read only when the setting is not true; null and false
            // both keep the database lookup on.
            if (AppSettings.DoNotCacheScriptCompilationsInDatabase != true)
            {
                using Entity entity = _dbFactory.Create();
                sysScriptCompilationsHashes = entity.SYS_SCRIPTSCOMPILATIONS
                    .AsNoTracking()
                    .AsNoTracking().Select(x => x.HASH).ToList();
            }

            // Only scripts returned by the cache for the current test-mode state are looked at.
            GetScriptCache().GetAll(IsScriptInTestMode).ForEach(script =>
            {
                CalculateHashCode(script, out LocalAssemblyRepositoryEntry details);
                Assembly assembly = GetAssemblyByHashCode(details.HashCode, out bool hashFileNotExists, out _, out bool isNotLocalCache, out _);

                // Skips the script when an assembly already exists for its hash, or when
                // isNotLocalCache is false and the hash file does not exist.
                if (assembly != null || (!isNotLocalCache && hashFileNotExists))
                {
                    return;
                }
                // Skips the script when its hash is already recorded among the database
                // compilations.
                if (sysScriptCompilationsHashes?.Exists(i => i == details.HashCode) != false)
                {
                    return;
                }
                _client.ChangeStatusBarText("PrecompilingCustomScripts", script.Name ?? "");
                // Compiles as C# with no extra context; the two false flags are passed on to
                // CompileScript unchanged.
                CompileScript(script, null, false, false, CompilerLanguage.CSharp);
            });

            _client.ClearStatusBarText();
            return new Ok();
        }
        catch (Exception ex)
        {
            _client.ClearStatusBarText();
            // Failures come back as an Error result instead of an exception, and the status bar is
            // cleared on both paths.
            return new Error(ex);
        }
    }

    public void PrejitScripts(CustomScriptType[] customScriptTypes)
    {
    }

    /// <summary>
    /// Compiles source in its own process and loads the result into memory; the output folder is
    /// created first even though the compile runs in memory.
    /// </summary>
    public static CompilerMessagesBase QuickCompile(string source, string dynamicEntitiesFileName, string outputFolder,
      string outputAssemblyName, out Assembly assembly, bool getBinaries, out byte[] dllBinary, out byte[] pdbBinary,
      List<string> externalImports = null, List<string> externalUsings = null,
      List<string> additionalImports = null, List<string> additionalUsings = null)
    {
        Directory.CreateDirectory(outputFolder);

        var folder = outputFolder;
        var outputAssemblyNameSimple = outputAssemblyName;

        List<string> imports = [];

        ScriptingImportsHelper.AddImports(imports);
        if (additionalImports != null)
        {
            imports.AddRange(additionalImports);
        }
        imports.Add(Path.GetFileName(Assembly.GetExecutingAssembly().Location));
        // The path is built by joining with the platform separator, so folder "out" and name
        // "A.dll" give "out/A.dll" on Unix.
        var outputAssemblyPath = folder + Path.DirectorySeparatorChar + outputAssemblyNameSimple;
        CompileReturnParameters compileReturnParameters;

        try
        {
            // AssemblyName receives the full output path, not the simple name.
            CompileParameters compileParameters = new()
            {
                CompileInMemory = true,
                AssemblyName = outputAssemblyPath,
                SourceCode = source,
                DynamicEntitiesFileName = dynamicEntitiesFileName
            };

            if (additionalImports != null)
            {
                compileParameters.AdditionalImports = additionalImports;
            }
            if (additionalUsings != null)
            {
                compileParameters.AdditionalUsings = additionalUsings;
            }
            var results = StartCompilerInOwnProcess([compileParameters]);
            // A null or empty result list falls back to a default CompileReturnParameters, so the
            // code below never dereferences null here.
            compileReturnParameters = results?.FirstOrDefault() ?? new CompileReturnParameters();
        }
        catch (Exception ex)
        {
            // Any compiler failure is rethrown as a BusinessLayerException that names the
            // assembly.
            throw new BusinessLayerException("QuickCompileToMemory failed for " + outputAssemblyName + " : " + ex.Message, ex.InnerException);
        }
        var compilerErrors = compileReturnParameters.CompilerMessages;
        if (compilerErrors != null)
        {
            compilerErrors.AssemblyLocation = outputAssemblyPath;
        }

        // The assembly is loaded only when both the DLL and PDB bytes are non-empty; otherwise,
        // for example after compile errors, assembly is null.
        var assemblyInMemory = compileReturnParameters.CompiledAssembly is { Length: > 0 } && compileReturnParameters.GeneratedPdb is { Length: > 0 }
            ? Assembly.Load(compileReturnParameters.CompiledAssembly, compileReturnParameters.GeneratedPdb)
            : null;

        assembly = assemblyInMemory;
        // The raw bytes are handed back only when getBinaries is true, otherwise both outputs are
        // null.
        dllBinary = getBinaries ? compileReturnParameters.CompiledAssembly : null;
        pdbBinary = getBinaries ? compileReturnParameters.GeneratedPdb : null;

        // May be null when the compiler returned no messages object.
        return compilerErrors;
    }

    /// <summary>
    /// Release for use in live-status
    /// </summary>
    public bool ReleaseAllScriptVersions(Guid userId, string comment)
    {
        // Releases every Editing version last modified by this user and returns true whatever the
        // single releases return.
        GetScriptCache().GetAllVersions()
            .Where(item => item.Status == CustomScriptStatus.Editing && item.ModifierId == userId)
            .ForEach(item => ReleaseScriptVersion(item.ScriptVersionId, comment));

        return true;
    }

    /// <summary>
    /// Release for use in live-status
    /// </summary>
    public bool ReleaseScriptVersion(Guid scriptId, string comment)
    {
        ScriptCache cache = GetScriptCache();
        // Looks the script up by header ID or version ID; false is returned when the cache has no
        // match.
        CustomScriptDto script = cache.GetByKpIdOrVersion(scriptId, IsScriptInTestMode, false);

        if (script == null)
        {
            return false;
        }

        // The cached DTO is changed in place before saving, so the cache already shows the release
        // state.
        script.ReleaseComment = comment;
        script.Status = CustomScriptStatus.Release;
        script.IsInTestModeByCurrentUser = false;
        using (Entity entity = _dbFactory.Create())
        {
            // Every older version of the same script is set to History, whatever its status;
            // releasing version 3 marks versions 1 and 2.
            List<SYS_SCRIPTSVERSIONS> oldTestScripts = entity.SYS_SCRIPTSVERSIONS.Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId && item.VERSION < script.Version).ToList();
            if (oldTestScripts.HasItems())
            {
                oldTestScripts.AsEnumerable().ForEach(x => x.STATUS = CustomScriptStatus.History);
                _ = entity.SaveChanges();

                // History versions are removed from the cache only after SaveChanges succeeds, so
                // cache and database stay in line.
                oldTestScripts.ForEach(x => cache.Remove(x.SYS_SCRIPTSKP_ID, x.SYS_SCRIPTSVERSIONS_ID));
            }

            SaveScript(script);

            // Every user with a test assignment for this script has test mode switched off, since
            // the released version is now live.
            entity.SYS_SCRIPTSTESTASSIGNMENTS.AsNoTracking()
                .Where(item => item.SYS_SCRIPTSKP_ID == script.ScriptsKpId).Select(item => item.SYS_BENUTZER_ID)
                .ToList()
                .ForEach(item => SetScriptTestMode(script.ScriptsKpId, item, false));
        }
        return true;
    }

    #endregion Methods
}
