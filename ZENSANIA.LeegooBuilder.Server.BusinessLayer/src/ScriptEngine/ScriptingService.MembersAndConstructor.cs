/*
 * Holds the scripting service's dependencies and shared state, and carries several entry points:
 * writing script log entries, storing compiled script assemblies in the database, hashing a
 * script, cancelling a script edit and compiling a single script. Most lazily created members
 * (script logger, logger, running scripts, script initializer, snippet imports, refresh modes,
 * debug flag) are looked up first in the caching service's global data and, when absent, created
 * and stored there, so every instance using that cache gets the same object. User variables go to
 * session data instead. The local assembly cache list is read from XML only while it is empty and
 * written back by Save under two nested locks. The constructor stores the injected services, then
 * reads external debug settings and removes old version subfolders.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Reflection;
using System.Runtime.Loader;
using System.Security.Principal;
using System.Threading;
using CustomCryptor;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Entities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using ZENSANIA.MailSender.Model;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SerializeHelper.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using NLog;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using ScriptingToolsAndUtilities.Models.ParameterClasses;
using TXTextControl.Document;
using TXTextControl.DocumentServer;
using PrismCompatibility;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LicensingHelper;
using Microsoft.Win32.SafeHandles;
using IEventAggregator = PrismCompatibility.IEventAggregator;

#pragma warning disable CS0618 // Type or member is obsolete

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptingService : ServiceBase, IScriptingService
    {
        #region Properties

        /// <summary>
        /// Loads only when LacEntries exists and is empty; if LacEntries is null, `?.Count == 0` is
        /// false and nothing is read. Existence and non-zero length are checked on FileName before
        /// the XML is read from LacPath and LocalAssemblyCacheRepositoryFileName.
        /// </summary>
        private void LoadLocalAssemblyCacheRepository()
        {
            if (this.LacEntries?.Count == 0)
            {
                try
                {
                    if (System.IO.File.Exists(FileName) && new System.IO.FileInfo(FileName).Length > 0)
                    {
                        // Save takes this same lock first, so loading and saving never interleave
                        // on the list.
                        lock (_entryLock)
                        {
                            var xmlEntrys = new Deserializer().OpenFromXml<List<LocalAssemblyRepositoryEntry>>(this.LacPath, LocalAssemblyCacheRepositoryFileName, out SerializeHelperReturnParameter erg);
                            // The list is replaced only on a successful read; on failure it stays
                            // empty.
                            if (erg.Successful && !erg.FileDoesNotExist)
                            {
                                this.LacEntries.Clear();
                                xmlEntrys.ForEach(entry => LacEntries.Add(entry));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and then rethrown, so the caller still sees it.
                    LogManager.GetCurrentClassLogger().Error(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Makes at most six attempts (i from 0 to 5). After a retryable failure it sleeps and
        /// doubles the wait, capped at 500 ms: 50, 100, 200, 400, then 500, at most 1250 ms in
        /// total. On the sixth attempt the first filter no longer matches, so a non-critical
        /// exception is logged as a warning and swallowed, while a critical one is rethrown. A
        /// non-retryable exception skips straight to those two clauses on any attempt.
        /// </summary>
        private void RetryAction(Action action, string warningContext, Func<Exception, bool> isRetryable)
        {
            var waitTime = 50;
            for (var i = 0; i <= 5; i++)
            {
                try
                {
                    action();
                    break;
                }
                catch (Exception ex) when (i < 5 && isRetryable(ex))
                {
                    Thread.Sleep(waitTime);
                    waitTime = Math.Min(waitTime * 2, 500);
                    continue;
                }
                catch (Exception ex) when (!IsCriticalException(ex))
                {
                    LogManager.GetCurrentClassLogger().Warn(ex, warningContext);
                    break;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Takes _entryLock and then _lockSave, so writing the file cannot overlap a load that
        /// holds _entryLock. Code taking both locks in the opposite order could deadlock.
        /// </summary>
        private void Save()
        {
            lock (_entryLock)
            {
                #pragma warning disable CS0618
                lock (_lockSave)
                {
                    new Serializer().SaveObjectToXml(LacEntries, LacPath, LocalAssemblyCacheRepositoryFileName);
                }
                #pragma warning restore CS0618
            }
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public event OnAccessConfiguratorLogicServiceDelegate OnAccessConfiguratorLogicService;

        /// <inheritdoc />
        public event OnScriptExceptionRaisedDelegate OnScriptExceptionRaised;

        #endregion

        #region Implementation of IScriptingService

        /// <inheritdoc cref="IScriptingService.ConfiguratorMaintenanceService" />
        public IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; set; }

        /// <inheritdoc cref="IScriptingService.ScriptContextBaseFactory" />
        public IScriptContextBaseFactory ScriptContextBaseFactory { get; set; }

        /// <inheritdoc cref="IScriptingService.ScriptLogger" />
        public ScriptLogger ScriptLogger => this._scriptLogger ?? (this._scriptLogger = this._cachingService.GlobalData.Get<ScriptLogger>(nameof (ScriptLogger), null)) ?? 
                                             this.InitScriptLogger();

        /// <summary>
        /// Stores the new logger in global data. Because the ScriptLogger property assigns its
        /// field only from the cache lookup, the field stays null after this call, and the next
        /// access finds the instance in global data.
        /// </summary>
        private ScriptLogger InitScriptLogger()
        {
            ScriptLogger scriptLogger = new ScriptLogger();
            this._cachingService.GlobalData.Store<ScriptLogger>(nameof (ScriptLogger), scriptLogger);
            return scriptLogger;
        }

        /// <inheritdoc cref="IScriptingService.TelemetryService" />
        public ITelemetryService TelemetryService => this._telemetryService;

        #endregion

        #region Members

        private bool? _invokationMode = false;
        private readonly Lock _lockCalculateHashCode = new();
        private readonly Lock _lockExecuteCustomProgramEvent = new();
        private readonly Lock _lockRunningScripts = new();
        private readonly Lock _lockWriteCurrentScript = new();
        private readonly Lock _lockExternalDebugAssembly = new();
        private readonly Lock _lockCompiledScripts = new();
        private readonly Lock _lockScriptCacheCreation = new();
        /// <summary>
        /// Path of a folder under the helper's temp folder, computed once per instance.
        /// </summary>
        private readonly string _tempFolderName = System.IO.Path.Combine(SpecialFolderHelper.TempFolder, "PreCheckExternalDebugFiles");

        /// <summary>
        /// Same pattern as ScriptLogger: instance field, then global data, then a new empty list
        /// that is stored globally. The field is filled on the next access, not by the init call.
        /// </summary>
        private List<ClientConfiguratorLogicRefreshMode> ClientConfiguratorLogicRefreshModes => this._clientConfiguratorLogicRefreshModes ?? (this._clientConfiguratorLogicRefreshModes = this._cachingService.GlobalData.Get<List<ClientConfiguratorLogicRefreshMode>>(nameof (ClientConfiguratorLogicRefreshModes))) ?? this.InitClientConfiguratorLogicRefreshModes();

        private List<ClientConfiguratorLogicRefreshMode> InitClientConfiguratorLogicRefreshModes()
        {
            List<ClientConfiguratorLogicRefreshMode> refreshModeList = new List<ClientConfiguratorLogicRefreshMode>();
            this._cachingService.GlobalData.Store<List<ClientConfiguratorLogicRefreshMode>>(nameof (ClientConfiguratorLogicRefreshModes), refreshModeList);
            return refreshModeList;
        }

        /// <summary>
        /// Created on first use and then reused by this instance. The customer id from the settings
        /// is used, or a fixed default id when that setting is null.
        /// </summary>
        private CustomCryptor.CustomCryptor CustomCryptor => _customCryptor ??= new CustomCryptor.CustomCryptor("<cryptor-key>", "<cryptor-salt>", AppSettings.CustomerId ?? "<cryptor-default-id>");
        private ZENSANIA.LeegooBuilder.Business.Contracts.Services.IProjectService ProjectService { get; }
        private IProposalService ProposalService { get; }
        private DirectDBAccess DirectDbAccess
        {
            get
            {
                if (_directDbAccess != null) return _directDbAccess;
                // Takes the first connection whose provider has this connection string name. The
                // null-conditional operators yield null when no connection or provider matches.
                string connectionString = DataRepository.Connections.Values.FirstOrDefault(x => x.Provider?.ConnectionStringName == "SqlLeegooBuilderConnectionString")?.Provider?.ConnectionString;
                if (string.IsNullOrWhiteSpace(connectionString) == false)
                {
                    // The timeout comes from the connection string's Connect Timeout value, which
                    // the builder reports as 15 seconds when the string does not set it.
                    int connectTimeout = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connectionString).ConnectTimeout.ToInt32();
                    _directDbAccess = new DirectDBAccess(connectTimeout);
                    return _directDbAccess;
                }
                else
                {
                    // Nothing is cached on failure, so every later access searches the connections
                    // again and throws again until a connection string is available.
                    throw new Exception("ConnectionString is null or empty.");
                }
            }
        }
        private IDynamicEntitiesService DynamicEntitiesService { get; }
        private IEventAggregator EventAggregator { get; }

        /// <exclude />
        private bool? IsDebugModeActive
        {
            get
            {
                // Reads the field, then global data. When neither has a value, false is stored
                // globally so later reads find it there. The field itself stays null in that case.
                var value = _isDebugModeActive ?? (_isDebugModeActive = _cachingService.GlobalData.Get<bool?>(nameof(IsDebugModeActive)));
                if (value.HasValue) return value;
                value = false;
                _cachingService.GlobalData.Store(nameof(IsDebugModeActive), false);
                return value;
            }
            set
            {
                // The setter writes to global data, the same store the getter reads on first use,
                // so the getter of another instance sees a value set here.
                _isDebugModeActive = value;
                // Setting null clears only the field; global data keeps the old value, which this
                // instance's getter then reloads on its next read.
                if (_isDebugModeActive.HasValue)
                {
                    _cachingService.GlobalData.Store(nameof(IsDebugModeActive), _isDebugModeActive);
                }
            }
        }
        /// <summary>
        /// Same lookup order as ScriptLogger; a logger created by InitLogger is found in global
        /// data on the next access.
        /// </summary>
        private ILogger Logger => _logger ?? (_logger = this._cachingService.GlobalData.Get<ILogger>(nameof (Logger))) ?? this.InitLogger();

        private ILogger InitLogger()
        {
            Logger logger = LogManager.GetCurrentClassLogger();
            this._cachingService.GlobalData.Store<ILogger>(nameof (Logger), logger);
            return logger;
        }

        private MailSender.MailSender MailSender
        {
            // The mail sender gets a delegate rather than settings. The server is resolved through
            // the users and identity services each time the delegate runs.
            get { return _mailSender ?? (_mailSender = new MailSender.MailSender(() => { return GetMailsenderServer(_usersService, IdentityService); })); }
        }

        /// <summary>
        /// Unlike ScriptLogger, the parentheses cover the init call, so the field is assigned
        /// whether the list came from global data or was just created.
        /// </summary>
        private List<RunningScript> RunningScripts => this._runningScripts ?? (this._runningScripts = this._cachingService.GlobalData.Get<List<RunningScript>>(nameof (RunningScripts)) ?? this.InitRunningScripts());

        private List<RunningScript> InitRunningScripts()
        {
            List<RunningScript> runningScriptList = new List<RunningScript>();
            this._cachingService.GlobalData.Store<List<RunningScript>>(nameof (RunningScripts), runningScriptList);
            return runningScriptList;
        }

        private ScriptInitializer ScriptInitializer => this._scriptInitializer ?? (this._scriptInitializer = this._cachingService.GlobalData.Get<ScriptInitializer>(nameof (ScriptInitializer)) ?? this.InitScriptInitializer());

        private ScriptInitializer InitScriptInitializer()
        {
            ScriptInitializer scriptInitializer = new ScriptInitializer();
            this._cachingService.GlobalData.Store<ScriptInitializer>(nameof (ScriptInitializer), scriptInitializer);
            return scriptInitializer;
        }

        private List<string> SnippedImports => this._snippedImports ?? (this._snippedImports = this._cachingService.GlobalData.Get<List<string>>(nameof (SnippedImports)) ?? this.InitSnippedImports());

        private List<string> InitSnippedImports()
        {
            List<string> snippedImportList = new List<string>();
            this._cachingService.GlobalData.Store<List<string>>(nameof (SnippedImports), snippedImportList);
            return snippedImportList;
        }

        /// <summary>
        /// Kept in session data, not global data, so each session gets its own instance. It is
        /// created with the login user's id, or Guid.Empty when no user is logged in.
        /// </summary>
        private UserVariables UserVariables => this._userVariables ?? (this._userVariables = this._cachingService.SessionData.Get<UserVariables>("UserVariables") ?? this.InitUserVariables());

        private UserVariables InitUserVariables()
        {
            // Guid.Empty stands for the case with no logged-in user.
            var userVariables = new UserVariables(this.IdentityService.LoginUserID ?? Guid.Empty);
            this._cachingService.SessionData.Store<UserVariables>("UserVariables", userVariables);
            return userVariables;
        }

        /// <summary>
        /// There is no backing field, so each read and write goes straight to global data and every
        /// instance sees the same latest assembly.
        /// </summary>
        private Assembly LatestExternalDebugAssembly
        {
            get { return this._cachingService.GlobalData.Get<Assembly>(nameof(LatestExternalDebugAssembly)); }
            set { this._cachingService.GlobalData.Store(nameof(LatestExternalDebugAssembly), value); }
        }

        /// <summary>
        /// Stored in global data beside LatestExternalDebugAssembly, with the same read-through
        /// behaviour.
        /// </summary>
        private string LatestExternalDebugAssemblyFileName
        {
            get { return this._cachingService.GlobalData.Get<string>(nameof(LatestExternalDebugAssemblyFileName)); }
            set { this._cachingService.GlobalData.Store(nameof(LatestExternalDebugAssemblyFileName), value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only assigns dependencies and runs two setup calls. The shared caches are not touched
        /// until their properties are first read.
        /// </summary>
        public ScriptingService(IProjectService projectService, IProposalService proposalService, IServerValidator serverValidator, IClientCommunicationService client,
                                IEventAggregator eventAggregator, IDynamicEntitiesService dynamicEntitiesService, ILBUsersService usersService, ISubstitutionService substitutionService,
                                IIdentityService identityService, LeegooContextFactory dbFactory, ChecksumValidator checksumValidator,
                                ICachingService cachingService, IRuntimeInformationService runtimeInformationService, ITelemetryService telemetryService,
                                IScriptDocumentationService scriptDocumentationService) : base(identityService)
        {
            this._serverValidator = serverValidator;
            this.ProjectService = projectService;
            this.ProposalService = proposalService;
            this._client = client;
            EventAggregator = eventAggregator;
            this._dynamicEntitiesService = dynamicEntitiesService;
            this.DynamicEntitiesService = dynamicEntitiesService;
            this._usersService = usersService;
            this._substitutionService = substitutionService;
            this._dbFactory = dbFactory;
            this._checksumValidator = checksumValidator;
            this._cachingService = cachingService;
            this._runtimeInformationService = runtimeInformationService;
            this._telemetryService = telemetryService;
            this._scriptDocumentationService = scriptDocumentationService;

            // These two calls run only after every dependency above has been assigned.
            this.ReadExternalDebugSettings();

            this.RemoveOldVersionSubFolders();
        }

        /// <inheritdoc cref="IScriptingService.AddLog" />
        public void AddLog(CustomScriptDto script, string text)
        {
            // Reading ScriptLogger creates and caches the logger if no instance or global copy
            // exists yet.
            this.ScriptLogger.Write(script, text);
        }

        /// <summary>
        /// Add a compilation result to the SYS_SCRIPTS_COMPILATIONS table cache, so that such compilations can be reused at a later point of time.
        /// </summary>
        /// <param name="customScript"></param>
        /// <param name="details"></param>
        /// <param name="compilationResult"></param>
        public void AddToSysScriptsCompilations(CustomScriptDto customScript, LocalAssemblyRepositoryEntry details, CompilationResult compilationResult)
        {
            // Returns early without touching the database when caching is turned off in the
            // settings, when CanCompile is false or null, or when no assembly file exists at the
            // entry's location.
            if (AppSettings.DoNotCacheScriptCompilationsInDatabase == true) return;
            if (customScript.CanCompile != true) return;
            if (System.IO.File.Exists(details.AssemblyLocation) == false) return;

            using var entity = _dbFactory.Create();

            // An existing row with the same hash means this compilation is already stored. Nothing
            // is added, and the cleanup below is skipped too.
            var allItems = entity.SYS_SCRIPTSCOMPILATIONS.AsNoTracking().FirstOrDefault(item => item.HASH.Equals(details.HashCode));
            if (allItems != null) return;

            // The new row gets a fresh id from the repository, the script version id, the
            // logged-in user and a UTC timestamp.
            var newEntity = new SYS_SCRIPTSCOMPILATIONS
            {
                SYS_SCRIPTSCOMPILATIONS_ID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                SYS_SCRIPTSVERSIONS_ID = customScript.ScriptVersionId,
                HASH = details.HashCode,
                REC_USER = this.IdentityService.LoginUserID,
                REC_DATE = DateTime.UtcNow,
            };

            // The bytes are read from the compiler messages' location, not from
            // details.AssemblyLocation. When CompilerMessages is null, the location is null,
            // File.Exists(null) is false, and ASSEMBLYDATA is stored as null.
            var assemblyLocation = compilationResult.CompilerMessages?.AssemblyLocation;
            newEntity.ASSEMBLYDATA = System.IO.File.Exists(assemblyLocation) ? FileHelper.ReadAllBytes(assemblyLocation) : null;

            // The debug symbols are expected beside the assembly, for example "x.dll" becomes
            // "x.pdb". A null location stays null, so DEBUGDATA is null as well.
            var debugDataLocation = System.IO.Path.ChangeExtension(assemblyLocation, ".pdb");
            newEntity.DEBUGDATA = System.IO.File.Exists(debugDataLocation) ? FileHelper.ReadAllBytes(debugDataLocation) : null;

            // The row is only staged here and is written by SaveChanges together with the
            // deletions.
            entity.SYS_SCRIPTSCOMPILATIONS.Add(newEntity);

            // === Cleanup all compilations from the database that are not needed anymore ===

            // In the database we have a big long growing list of compilations. They cost us disk space, but also cost us caching performance.
            // deleting all compilations of scripts that we don't need anymore would be the smart thing to do. Such compilations are not needed at all anymore. No one will ever need such a compilation.
            // Which scripts are never needed anymore? We i.e. know when a script version has been updated, that an older version is not needed anymore.
            // This applies also to an complete script. If the script is deleted from the script engine, all related compilations of the script are not needed anymore.
            // We start by loading all SYS_ScriptsVersions_Id's of the given script kp id
            var allIdsOfVersionsOfThisScript = entity.SYS_SCRIPTSVERSIONS.AsNoTracking().Where(x => x.SYS_SCRIPTSKP_ID == customScript.ScriptsKpId).Select(x => x.SYS_SCRIPTSVERSIONS_ID);

            // We run a quick patch to not use the same script version id that would have a different hash code.
            // This is there to make us future proof in case Script Versions need to become updatable.
            entity.SYS_SCRIPTSCOMPILATIONS.Where(x => allIdsOfVersionsOfThisScript.Contains(x.SYS_SCRIPTSVERSIONS_ID) && x.HASH.Equals(details.HashCodeWithoutVersion) == false).ToList().ForEach(cpl =>
            {
                // remove all compilations that are not named as requested
                entity.SYS_SCRIPTSCOMPILATIONS.Remove(cpl);
            });

            // The version id query is deferred and is composed into the cleanup query, which runs
            // against the database. The row staged above is therefore not among the rows removed,
            // and the insert and deletions are committed together.
            entity.SaveChanges();
        }

        /// <summary>
        /// Delegates to the overload and returns only the HashCode from the details it produces.
        /// </summary>
        public string CalculateHashCode(CustomScriptDto customScript)
        {
            CalculateHashCode(customScript, out var details);
            return details.HashCode;
        }

        /// <inheritdoc cref="IScriptingService.CancelScriptEditing" />
        public CustomScriptInfo CancelScriptEditing(Guid scriptId, out string errorMessage, out string usedByList)
        {
            // Both out values stay empty unless the delete validation below fills them.
            errorMessage = string.Empty;
            usedByList = string.Empty;

            // The script may be null; the code below handles that with null-conditional checks.
            var script = this.LoadScriptVersion(scriptId);

            var groupId = script?.ScriptsKpId;
            var version = script?.Version;

            // Only a first version is checked against the delete prerequisites. If that check
            // fails, the unchanged script is returned, with errorMessage and usedByList filled by
            // the validator.
            if (script is not null && version == 1 &&
                !this._serverValidator.ValidatePrerequisitesDeleteCustomScript(script, this.IdentityService.LoginLanguage, out errorMessage, out usedByList))
            {
                return ToCustomScriptInfo(script);
            }

            // If the version cannot be deleted, null is returned and no cache or database change
            // happens.
            if (this.DeleteVersion(scriptId) == false)
            {
                return null;
            }

            // remove the version from the database
            if (script is not null)
            {
                this.GetScriptCache().Remove(script);
            }

            using var entity = this._dbFactory.Create();

            Guid? restoreKPId;

            // For a later version, the previous one is looked up by number. For example,
            // cancelling version 3 looks for version 2 of the same script group. If none is found,
            // restoreKPId is null and no restore happens.
            if (script?.Version > 1)
            {
                var maxVersionNumber = entity.SYS_SCRIPTSVERSIONS.AsNoTracking().Where(item => item.SYS_SCRIPTSKP_ID.Equals(script.ScriptsKpId)).Max(item2 => item2.VERSION);
                restoreKPId = maxVersionNumber >= 1 ?
                                  entity.SYS_SCRIPTSVERSIONS.AsNoTracking().FirstOrDefault(item => item.SYS_SCRIPTSKP_ID.Equals(groupId) && item.VERSION.Equals(version - 1))?.SYS_SCRIPTSVERSIONS_ID :
                                  Guid.Empty;
            }
            else
            {
                restoreKPId = Guid.Empty;
            }

            // When a previous version exists, it is reloaded from the database and returned, and
            // test mode is switched off for the current user. The script group row is kept in this
            // case.
            if (restoreKPId.HasValue && !restoreKPId.Value.IsEmpty())
            {
                this.LoadScriptFromDatabase(restoreKPId.Value);
                var returnParam = this.LoadScriptVersion(restoreKPId.Value);

                // update the test mode flag
                if (this.IdentityService.LoginUserID.HasValue && returnParam is not null)
                {
                    this.SetScriptTestMode(returnParam.ScriptsKpId, this.IdentityService.LoginUserID.Value, false);
                }

                return returnParam is not null ? ToCustomScriptInfo(returnParam) : null;
            }

            // No previous version remains. A released script also has all its cache entries for
            // the group removed.
            if (script?.Status == CustomScriptStatus.Release)
            {
                this.GetScriptCache().RemovebyKpId(script.ScriptsKpId);
            }

            // When script is null the predicate never matches, so no row is removed. The method
            // returns null in both cases.
            var scriptData = entity.SYS_SCRIPTSKP.FirstOrDefault(item => script != null && item.SYS_SCRIPTSKP_ID.Equals(script.ScriptsKpId));
            if (scriptData is not null)
            {
                entity.SYS_SCRIPTSKP.Remove(scriptData);
            }

            entity.SaveChanges();

            return null;
        }

        /// <inheritdoc />
        public CompilerMessagesBase CompileScript(CustomScriptDto customScriptVersion, StartCompilingDelegate startCompilingDelegate = null,
                                                  bool bypassCache = false, bool forceToUseTheLatestRelease = false,
                                                  CompilerLanguage language = CompilerLanguage.Csharp, bool setCheckSum = false)
        {
            // Logs the start and then compiles a one-element list, discarding the out value. It
            // returns the first message, or null if CompileScripts returns none.
            this.ScriptLogger.Write(ScriptLogEvent.StartCompilingScript, customScriptVersion, null);

            return this.CompileScripts([customScriptVersion], out _, startCompilingDelegate, bypassCache, forceToUseTheLatestRelease, language, setCheckSum)
                       .FirstOrDefault();
        }

        #endregion
    }
}

#pragma warning restore CS0618 // Type or member is obsolete
