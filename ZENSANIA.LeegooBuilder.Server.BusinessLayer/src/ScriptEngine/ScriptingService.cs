/*
 * Maintains the local assembly cache (LAC) registry, a list of entries that describe compiled
 * script assemblies. The list is shared through the caching service's global data and is persisted
 * to an XML file in the cache base folder. Lookups by script id or hash code load the assembly
 * from disk, with its PDB when one exists, and remember each loaded assembly by path. Entries
 * whose file is missing or fails to load are dropped by the hash lookup. A fresh entry can be
 * compared with the stored one to get a reason for recompiling. Entries from other version folders
 * are read once as backups so that matching precompiled DLL and PDB files can be copied into the
 * current cache instead of compiling again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Autofac;
using CustomCryptor;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.Data.SqlClient;
using NLog;
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService : ServiceBase, IScriptingService
{
    /// <summary>
    /// Name of the registry file, used both in the current cache base folder and in each version
    /// folder that is read for backups.
    /// </summary>
    [NonSerialized]
    private const string LocalAssemblyCacheRepositoryFileName = "LocalAssemblyCacheRepository.xml";

    /// <summary>
    /// Reassigned from global data on every read of LacEntries, so it holds no state of its own
    /// between calls.
    /// </summary>
    [NonSerialized]
    private List<LocalAssemblyRepositoryEntry> _entries;

    /// <summary>
    /// Static because the entry list lives in global data shared by all instances; most reads and
    /// changes of LacEntries take it.
    /// </summary>
    [NonSerialized]
    private static readonly object _entryLock = new();

    /// <summary>
    /// Map from assembly file path to loaded Assembly, refetched from global data on every read of
    /// AlreadyLoadedAssembliesCache.
    /// </summary>
    [NonSerialized]
    private Dictionary<string, Assembly> _alreadyLoadedAssembliesCache;

    [NonSerialized]
    private string _currentAssemblyVersion;

    /// <summary>
    /// Stays null until OutdatedRepositoryEntries is first read, then keeps the compilable entries
    /// found in other version folders.
    /// </summary>
    [NonSerialized]
    private List<LocalAssemblyRepositoryEntry> _outdatedRepositoryEntries;

    /// <summary>
    /// Guards the lazy build of the outdated list and the whole copy-from-outdated path in
    /// TryToCopyValidPrecompiledScriptFromOutdatedLocalAssemblyCache.
    /// </summary>
    [NonSerialized]
    private static readonly object _lockOutdatedRepositoryEntries = new();

    [NonSerialized]
    private static readonly object _lockSave = new();

    /// <summary>
    /// Returned by GetCurrentCodebaseVersion; an entry whose CodeBaseVersion differs from the fresh
    /// one is reported as needing recompilation.
    /// </summary>
    private const int CodeBaseVersion = 22;
    private const string ExternalDebugAssemblySearchPattern = "MainModule.SourceCodeEditorUtilities.Scripting.ScriptExternalDebug_*.dll";
    private const string WaitForDebuggerMarkerFileName = ".wait-for-debugger";
    private const int DefaultDebuggerAttachTimeoutSeconds = 300;
    private static readonly List<string> ProgramEventsWithOnlineHelpTopic = new(); // no online help topics ship with the server
    private readonly ICachingService _cachingService;
    private readonly ChecksumValidator _checksumValidator;
    private readonly IClientCommunicationService _client;
    private List<ClientConfiguratorLogicRefreshMode> _clientConfiguratorLogicRefreshModes;
    private CustomCryptor.CustomCryptor _customCryptor;
    private readonly LeegooContextFactory _dbFactory;
    private DirectDBAccess _directDbAccess;
    private readonly IDynamicEntitiesService _dynamicEntitiesService;
    private bool? _isDebugModeActive;
    private ScriptExecuteResult _latestScriptExecuteResult;
    private ILogger _logger;
    private ZENSANIA.MailSender.MailSender _mailSender;
    private bool _mustClientRefreshScriptList;
    private List<RunningScript> _runningScripts;
    private readonly IRuntimeInformationService _runtimeInformationService;
    private ScriptInitializer _scriptInitializer;
    private ScriptLogger _scriptLogger;
    private readonly IScriptDocumentationService _scriptDocumentationService;
    private readonly IServerValidator _serverValidator;
    private List<string> _snippedImports;
    private readonly ISubstitutionService _substitutionService;
    private readonly ITelemetryService _telemetryService;
    private UserVariables _userVariables;
    private readonly ILBUsersService _usersService;
    private ConcurrentDictionary<Guid, CompilationResult> _compiledScripts;
    private string _localDotNetVersion;
    private const string LocalPropsFileName = "Leegoo.Local.props";
    private const string ExternalDebugLocalPropsRelativePath = "src/Leegoo.Local.props";

    /// <summary>
    /// Reads the list stored under "LocalAssemblyRepository" and returns it when present. On a miss
    /// it stores a new empty list under that key before calling LoadLocalAssemblyCacheRepository,
    /// so any read of LacEntries during that call returns the stored list instead of starting
    /// another load.
    /// </summary>
    public List<LocalAssemblyRepositoryEntry> LacEntries
    {
        get
        {
            _entries = _cachingService.GlobalData.Get<List<LocalAssemblyRepositoryEntry>>("LocalAssemblyRepository");

            if (_entries != null)
                return _entries;
            _entries = [];
            _cachingService.GlobalData.Store("LocalAssemblyRepository", _entries);

            LoadLocalAssemblyCacheRepository();

            return _entries;
        }
    }

    /// <summary>
    /// Same get-or-create pattern as LacEntries, without any load from disk; the map starts empty
    /// whenever the key is absent.
    /// </summary>
    private Dictionary<string, Assembly> AlreadyLoadedAssembliesCache
    {
        get
        {
            _alreadyLoadedAssembliesCache = _cachingService.GlobalData.Get<Dictionary<string, Assembly>>("AlreadyLoadedAssembliesCache");

            if (_alreadyLoadedAssembliesCache == null)
            {
                _alreadyLoadedAssembliesCache = [];
                _cachingService.GlobalData.Store("AlreadyLoadedAssembliesCache", _alreadyLoadedAssembliesCache);
            }

            return _alreadyLoadedAssembliesCache;
        }
    }

    /// <summary>
    /// Computed once per instance; it is compared with each entry's AssemblyVersion and matched
    /// against version folder names when old folders are removed.
    /// </summary>
    private string CurrentAssemblyVersion => _currentAssemblyVersion ??= Assembly.GetExecutingAssembly().GetName().Version.ToString();

    /// <summary>
    /// Creates the cache base folder on every read, so callers can write the registry file without
    /// checking the folder first.
    /// </summary>
    private string FileName
    {
        get
        {
            Directory.CreateDirectory(SpecialFolderHelper.LocalAssemblyCacheBaseFolder!);
            return Path.Join(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, LocalAssemblyCacheRepositoryFileName);
        }
    }

    private string LacPath
    {
        get
        {
            Directory.CreateDirectory(SpecialFolderHelper.LocalAssemblyCacheBaseFolder!);
            return SpecialFolderHelper.LocalAssemblyCacheBaseFolder;
        }
    }

    /// <summary>
    /// Built once under the static lock from the registry file in each version folder other than
    /// the current base folder.
    /// </summary>
    private List<LocalAssemblyRepositoryEntry> OutdatedRepositoryEntries
    {
        get
        {
            lock (_lockOutdatedRepositoryEntries)
                if (_outdatedRepositoryEntries is null) // Initialize with backup files from outdated versions
                {
                    _outdatedRepositoryEntries = [];
                    string currentVersion = Path.GetFileName(CurrentAssemblyVersion);

                    // This lists this database's folder in every version folder next to the
                    // current one. The cache folder itself is excluded, so only folders of other
                    // versions are read as backups.
                    foreach (string versionFolder in Directory.GetDirectories(FileNameHelper.CreateFolderIfNeccessary(SpecialFolderHelper.LocalAssemblyCacheFolder!))
                                 .Select(folder => Path.Join(folder, FileNameHelper.DatabaseName)).Where(folder =>
                                 !folder.Equals(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        string filePath = Path.Join(versionFolder, LocalAssemblyCacheRepositoryFileName);

                        // Missing or zero-length registry files are skipped so the deserializer
                        // never sees an empty file.
                        if (!File.Exists(filePath) || new FileInfo(filePath).Length <= 0) continue;

                        foreach (var entry in new SerializeHelper.Deserializer()
                                     .OpenFromXml<List<LocalAssemblyRepositoryEntry>>(versionFolder, LocalAssemblyCacheRepositoryFileName,
                                         out _))
                        {
                            // Only entries that compiled successfully are useful as precompiled
                            // backups.
                            if (!entry.CanCompile)
                                continue;
                            // Rebases the path onto the folder being read as
                            // versionFolder/ScriptType/FileName. For example, type T and recorded
                            // path X\Foo.dll become versionFolder\T\Foo.dll, whatever folder was
                            // stored.
                            entry.AssemblyLocation = Path.Join(versionFolder, entry.CustomScriptType.ToString(), Path.GetFileName(entry.AssemblyLocation));
                            _outdatedRepositoryEntries.Add(entry);
                        }
                    }
                }

            return _outdatedRepositoryEntries;
        }
    }

    private string WorkFolder => SpecialFolderHelper.LocalAssemblyCacheBaseFolder;

    /// <summary>
    /// Adapts the xml repository to the Travel mode. This to reference the assemblies within the local Travel folder.
    /// </summary>
    public void AdaptXmlRepositoryForTravelMode()
    {
        // Empties the in-memory list and reloads it from XML, so the rewrite below works on the
        // persisted entries only.
        PurgeLac();
        LoadLocalAssemblyCacheRepository();

        string localFolderName = SpecialFolderHelper.LocalAssemblyCacheBaseFolder;


        // Flattens each location to base folder plus file name, dropping any subfolder. For
        // example, Base\T\Foo.dll becomes Base\Foo.dll.
        LacEntries.ForEach(item =>
        {
            string? assemblyLocation = item.AssemblyLocation;
            // Entries without a location are left unchanged.
            if (string.IsNullOrEmpty(assemblyLocation))
                return;

            string assemblyName = Path.GetFileName(assemblyLocation);
            string newHomePath = Path.Join(localFolderName, assemblyName);
            item.AssemblyLocation = newHomePath;
        });

        Save();
    }

    /// <summary>
    /// Add or update an entry in the Local Assembly Cache
    /// </summary>
    /// <param name="customScript"></param>
    /// <param name="lacEntry"></param>
    public void AddOrUpdateLac(CustomScriptDto customScript, LocalAssemblyRepositoryEntry lacEntry)
    {
        // Chooses the path by lacEntry.ScriptId, while AddToLac and UpdateLac match entries on
        // customScript.ScriptVersionId.
        if (GetLacEntryById(lacEntry.ScriptId) is null)
            AddToLac(customScript, lacEntry);
        else
            UpdateLac(customScript, lacEntry);
    }

    public void AddToLac(CustomScriptDto customScript, LocalAssemblyRepositoryEntry details)
    {
        lock (_entryLock)
        {
            // A duplicate script version id leaves the list untouched: no new timestamp and no
            // save.
            if (LacEntries.Any(item =>
                    item.ScriptId.Equals(customScript.ScriptVersionId)))
                return;
            // The timestamp is written onto the caller's own entry object, in UTC.
            details.TimeStamp = DateTime.UtcNow;
            LacEntries.Add(details);
            // Saving inside the lock keeps the written registry in step with the list.
            Save();
        }
    }

    public bool ExistsByScriptId(CustomScriptDto customScript)
    {
        bool foundInCache = false;

        lock (_entryLock)
        {
            foundInCache = LacEntries.Any(item =>
                item.ScriptId.Equals(customScript.ScriptVersionId));
        }

        return foundInCache;
    }

    /// <summary>
    /// Looks up by exact ordinal hash. foundInCache is true whenever an entry matches, and canLoad
    /// becomes true only after a successful load. Example: an entry exists with CanCompile true but
    /// its file is gone, giving foundInCache true, canCompile true, canLoad false, a null result,
    /// and the entry removed and saved.
    /// </summary>
    public Assembly GetAssemblyByHashCode(string hashCode, out bool foundInCache, out bool canLoad, out bool canCompile,
        out string assemblyLocation)
    {
        canLoad = false;
        canCompile = false;

        lock (_entryLock)
        {
            LocalAssemblyRepositoryEntry entry = LacEntries.FirstOrDefault(item =>
                string.Equals(item.HashCode, hashCode, StringComparison.Ordinal));
            foundInCache = entry is not null;
            canLoad = false;
            canCompile = entry?.CanCompile ?? false;
            assemblyLocation = entry?.AssemblyLocation;
            // A non-compilable or unmatched entry returns null and stays in the registry.
            if (!canCompile)
                return null;

            // An entry with no location is kept too; only a missing file or a failed load removes
            // it.
            if(entry.AssemblyLocation == null)
                return null;

            if (!File.Exists(entry.AssemblyLocation))
            {
                LacEntries.Remove(entry);
                Save();
                return null;
            }

            // Any load exception is swallowed and falls through to removing the entry, so a broken
            // assembly is not tried again.
            try
            {
                var result = LoadAssembly(entry.AssemblyLocation);
                canLoad = true;
                return result;
            }
            catch
            {
                // ignored
            }

            LacEntries.Remove(entry);
            Save();
            return null;
        }
    }

    /// <summary>
    /// Unlike the hash lookup, a missing file or a failed load returns null without removing the
    /// entry. SingleOrDefault throws InvalidOperationException if two entries share the id.
    /// </summary>
    public Assembly GetAssemblyByScriptId(Guid scriptVersionId)
    {
        lock (_entryLock)
        {
            LocalAssemblyRepositoryEntry localAssemblyRepositoryEntry = LacEntries.SingleOrDefault(item =>
                item.ScriptId.Equals(scriptVersionId));
            if (localAssemblyRepositoryEntry is { CanCompile: true } && File.Exists(localAssemblyRepositoryEntry.AssemblyLocation))
                try
                {
                    return LoadAssembly(localAssemblyRepositoryEntry.AssemblyLocation);
                }
                catch
                {
                    return null;
                }
        }

        return null;
    }

    public int GetCurrentCodebaseVersion()
    {
        return CodeBaseVersion;
    }

    public LocalAssemblyRepositoryEntry GetLacEntryByHashCode(string hashCode)
    {
        LocalAssemblyRepositoryEntry entry;

        lock (_entryLock)
        {
            // Ordinal comparison, so hash codes differing only in case do not match; the first
            // match wins and null means none.
            entry = LacEntries.FirstOrDefault(item => string.Equals(item.HashCode, hashCode, StringComparison.Ordinal));
        }

        return entry;
    }

    public LocalAssemblyRepositoryEntry GetLacEntryById(Guid scriptId)
    {
        lock (_entryLock)
        {
            // The entry object itself is returned, so changes to it outside the lock change the
            // shared list.
            return LacEntries.FirstOrDefault(item => item.ScriptId == scriptId);
        }
    }

    /// <summary>
    /// Turns any exception from removal, including file deletion failures, into a failed
    /// OperationResult instead of throwing.
    /// </summary>
    public OperationResult LacInvalidate(CustomScriptDto script)
    {
        try
        {
            RemoveFromLac(script);
            return new OperationResult();
        }
        catch (Exception ex)
        {
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Purges only the LAC registry, and not LAC subfolder file content.
    /// </summary>
    public void PurgeLac()
    {
        // Nothing is saved, so the XML registry file and the assembly files on disk stay as they
        // are.
        lock (_entryLock)
        {
            // The shared list is emptied in place, so the instance registered in global data stays
            // the one every caller sees.
            while (LacEntries.Any())
                LacEntries.Remove(LacEntries.First());
            // Clearing the map makes the next load of a byte-loaded assembly read its file again.
            // Such assemblies have an empty Location, so the AppDomain search in LoadAssembly
            // cannot find them.
            AlreadyLoadedAssembliesCache.Clear();
        }
    }

    /// <summary>
    /// Returns the first reason found in a fixed order, or an empty string when the stored entry
    /// matches in every checked field. The program version check compares against details and needs
    /// no stored entry.
    /// </summary>
    public string ReasonForNeedToBeRecompiled(CustomScriptDto customScript, LocalAssemblyRepositoryEntry details)
    {
        lock (_entryLock)
        {
            if (CurrentAssemblyVersion != details.AssemblyVersion)
                return "the program version has been changed";

            LocalAssemblyRepositoryEntry entry = null;

            // SingleOrDefault throws InvalidOperationException when two stored entries share the
            // ScriptId.
            entry = LacEntries.SingleOrDefault(item => item.ScriptId == details.ScriptId);
            if (entry is null)
                return "this is a new script";

            entry = LacEntries.SingleOrDefault(item => item.ScriptId == details.ScriptId && item.Version == details.Version);
            if (entry is null)
                return "this is a new script version";

            if (entry.ScriptConfigHash != details.ScriptConfigHash)
                return "changes in script.json";

            if (entry.InternalImportsHash != details.InternalImportsHash)
                return "changes in the internal references";

            if (entry.InternalUsingsHash != details.InternalUsingsHash)
                return "changes in the internal usings";

            if (entry.DynamicEntitiesHash != details.DynamicEntitiesHash)
                return "DynamicEntities has been changed";

            // The snippet loop runs only when the common snippet hash differs. Each stored
            // snippet's part after '=' is compared with the same part of the fresh snippet that
            // starts with the stored snippet text followed by '='. No match yields null, which
            // counts as a change.
            if (entry.CommonSnippetHash != details.CommonSnippetHash)
                foreach (var snippet in entry.Snippets)
                {
                    var value = details.Snippets.FirstOrDefault((string item) =>
                        item.StartsWith(snippet + "="));

                    string referencedAssemblyVersion = snippet.Split('=')[1];
                    string newReferencedAssemblyVersion = value?.Split('=')[1];
                    if (referencedAssemblyVersion != newReferencedAssemblyVersion)
                        return $"used snippet '{snippet.Split('=')[0]}' has been changed";
                }

            if (entry.LocalDotNetVersion != details.LocalDotNetVersion)
                return "local dotnet version has been changed";

            // The message shows the stored entry's platform value.
            if (entry.Platform != details.Platform)
                return "Platform has changed (now: " + entry.Platform + ")";

            if (entry.CodeBaseVersion != details.CodeBaseVersion)
                return "CodeBaseVersion has been changed";
        }

        return string.Empty;
    }

    /// <summary>
    /// The registry change and save happen under the lock, while the DLL and PDB deletion, with its
    /// retries, runs after the lock is released.
    /// </summary>
    public void RemoveFromLac(CustomScriptDto customScript)
    {
        LocalAssemblyRepositoryEntry entry;

        lock (_entryLock)
        {
            entry = LacEntries.FirstOrDefault(item => item.ScriptId.Equals(customScript.ScriptVersionId));
            if (entry is not null)
            {
                LacEntries.Remove(entry);
                Save();
            }
        }

        if (entry is null)
            return;

        // Delete files with retry (handle file locks)
        DeleteFileWithRetry(entry.AssemblyLocation);
        // Derives the PDB path by swapping the extension, e.g. Foo.dll gives Foo.pdb. A null
        // location makes both deletions return early.
        string? pdbFile = Path.ChangeExtension(entry.AssemblyLocation!, ".pdb");
        DeleteFileWithRetry(pdbFile);
    }

    /// <summary>
    /// Deletes every version folder except the last three left in the array by Sort and any folder
    /// ending in a backslash plus the current version. With fewer than three folders, Skip receives
    /// a negative count and keeps all of them, so nothing is deleted.
    /// </summary>
    public void RemoveOldVersionSubFolders()
    {
        string[] rootFolders = Directory.GetDirectories(FileNameHelper.CreateFolderIfNeccessary(SpecialFolderHelper.LocalAssemblyCacheFolder!));
        rootFolders.Sort();
        
        // Keep at most the last 3 versions
        rootFolders.Except(rootFolders.Skip(rootFolders.Length - 3))
            .Except(rootFolders.Where(x => x.EndsWith((@"\" + CurrentAssemblyVersion))))
            .ForEach(folder =>
            {
                DeleteDirectoryWithRetry(folder);
            });
    }

    /// <summary>
    /// Copies the compiled DLL and its PDB file from a previous version's cache to
    /// the current version, avoiding a recompilation.
    /// </summary>
    /// <param name="script">The custom script DTO whose <see cref="CustomScriptDto.AssemblyLocation"/> will be set.</param>
    /// <param name="details">The LAC entry with the freshly computed hash (will be registered in the current cache).</param>
    /// <returns><c>true</c> if a matching precompiled entry was found in an outdated cache.</returns>
    /// <remarks>
    /// The LAC entry is pointed to the assembly location in the current cache,
    /// whether the files were copied or were already in place.
    /// </remarks>
    public bool TryToCopyValidPrecompiledScriptFromOutdatedLocalAssemblyCache(CustomScriptDto script, LocalAssemblyRepositoryEntry details)
    {
        // Matches on HashCodeWithoutVersion, so an entry compiled under another program version
        // can stand in for the fresh one. Lock order here is the outdated lock first, then
        // _entryLock inside AddToLac.
        bool result = false;

        lock (_lockOutdatedRepositoryEntries)
        {
            var outdatedEntry = OutdatedRepositoryEntries.FirstOrDefault(item => item.HashCodeWithoutVersion == details.HashCodeWithoutVersion);

            if (outdatedEntry is not null)
            {
                string? oldAssemblyLocation = outdatedEntry.AssemblyLocation;
                if (oldAssemblyLocation is not null)
                {
                    string oldPdbLocation = Path.ChangeExtension(oldAssemblyLocation, ".pdb");
                    // Destination is BaseFolder/ScriptType, the same layout used when outdated
                    // entries are rebased.
                    string? customScriptTypeCacheFolder = Path.Join(SpecialFolderHelper.LocalAssemblyCacheBaseFolder, script.Type.ToString());
                    Directory.CreateDirectory(customScriptTypeCacheFolder);

                    string newAssemblyLocation = Path.Join(customScriptTypeCacheFolder, Path.GetFileName(oldAssemblyLocation));

                    // Copies only when the destination DLL is absent and both old files exist; an
                    // old DLL without its PDB is not copied.
                    if (!File.Exists(newAssemblyLocation) && File.Exists(oldAssemblyLocation)
                        && File.Exists(oldPdbLocation))
                    {
                        // Copy precompiled files
                        string newPdbLocation = Path.Join(customScriptTypeCacheFolder, Path.GetFileName(oldPdbLocation));
                        // The PDB is copied before the DLL, and both the presence check and the
                        // success result key on the DLL, so a DLL written by this path always has
                        // its PDB in place already.
                        FileHelper.CopyFileAtomic(oldPdbLocation, newPdbLocation);

                        FileHelper.CopyFileAtomic(oldAssemblyLocation, newAssemblyLocation);
                        script.AssemblyLocation = newAssemblyLocation;
                        script.CanCompile = outdatedEntry.CanCompile;

                        result = true;
                    }

                    // Always point the LAC entry to the valid assembly location,
                    // whether we copied it or found it already in place.
                    // Success is reported only when the assembly exists in the current cache.
                    result = File.Exists(newAssemblyLocation);
                    // Also true when the DLL was already in place. In that case the entry is
                    // registered, but script.AssemblyLocation and CanCompile are not set here.
                    if (result)
                    {
                        details.AssemblyLocation = newAssemblyLocation;
                        AddToLac(script, details);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Removal and re-adding share one hold of _entryLock, which is reentrant, so other lock users
    /// never see the entry missing. AddToLac then stamps the new time and saves.
    /// </summary>
    public void UpdateLac(CustomScriptDto customScript, LocalAssemblyRepositoryEntry details)
    {
        lock (_entryLock)
        {
            LocalAssemblyRepositoryEntry entry = LacEntries.FirstOrDefault(item => item.ScriptId.Equals(customScript.ScriptVersionId));
            if (entry is not null)
            {
                LacEntries.Remove(entry);
            }

            AddToLac(customScript, details);
        }
    }

    /// <summary>
    /// Deletes a directory with retry logic (handles temporary file locks).
    /// </summary>
    private void DeleteDirectoryWithRetry(string? path)
    {
        // A missing directory is a no-op, so repeated cleanups do not fail.
        if (!Directory.Exists(path))
            return;

        // The predicate limits which exceptions RetryAction treats as retryable to IO and access
        // errors, such as a file still held open.
        RetryAction(() => Directory.Delete(path, true), $"Could not delete directory '{path}'",
            ex => ex is IOException || ex is UnauthorizedAccessException);
    }

    /// <summary>
    /// Deletes a file with retry logic (handles temporary file locks).
    /// </summary>
    private void DeleteFileWithRetry(string? filePath)
    {
        if (!File.Exists(filePath))
            return;

        RetryAction(() => File.Delete(filePath), $"Could not delete file '{filePath}'",
            ex => ex is IOException || ex is UnauthorizedAccessException);
    }

    private static bool IsCriticalException(Exception ex)
    {
        return ex is OutOfMemoryException or StackOverflowException or ThreadAbortException
            or AccessViolationException or AppDomainUnloadedException;
    }

    /// <summary>
    /// Resolves in three steps: the path map, then a non-dynamic assembly already in the AppDomain
    /// whose Location equals the path exactly, then a load from the file's bytes. Byte-loaded
    /// assemblies have no Location, so the map is what prevents loading them twice.
    /// </summary>
    private Assembly LoadAssembly(string? assemblyLocation)
    {
        Assembly result = null;

        // A null path makes ContainsKey throw ArgumentNullException; the callers here check that
        // the file exists first.
        if (AlreadyLoadedAssembliesCache.ContainsKey(assemblyLocation))
        {
            result = AlreadyLoadedAssembliesCache[assemblyLocation];
        }
        else
        {
            result = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(item => !item.IsDynamic && item.Location.Equals(assemblyLocation));
            if (result == default(Assembly))
            {
                string? pdbLocation = Path.ChangeExtension(assemblyLocation, ".pdb");
                var pdbExists = File.Exists(pdbLocation);
                result = Assembly.Load(FileHelper.ReadAllBytes(assemblyLocation), pdbExists ? FileHelper.ReadAllBytes(pdbLocation) : null);
            }

            // Both callers hold _entryLock, so no other caller can add the same key between the
            // ContainsKey check and this Add.
            AlreadyLoadedAssembliesCache.Add(assemblyLocation, result);
        }

        return result;
    }
}
