/*
 * Database utilities for the server: new ids from the core utils repository, section locks
 * delegated to SectionLocker, the stored data versions, startup scripts, server-start records,
 * language table imports and table row counts. Versions, executed scripts and server starts all
 * live in SYS_LOG rows, told apart by their EVENT name. The version methods keep one row per
 * event, updating the latest in place. Scripts and server starts add a new row each time. Most
 * methods open their own context from the factory and return failures as result objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.SqlClient;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using SYS_LOG = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.SYS_LOG;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC
{
    /// <summary>
    /// Database access utilities: new ids, section locks (through SectionLocker), the data version rows
    /// and the startup scripts of the StartupScripts assembly. Versions and executed scripts are SYS_LOG rows.
    /// </summary>
    public class DACService
    {
        /// <summary>
        /// EVENT names that tell apart the SYS_LOG rows this service reads and writes.
        /// </summary>
        private const string EventStartupScript = "StartupScript";
        private const string EventDataVersion = "DataVersion";
        private const string EventMasterDataVersion = "MasterDataVersion";
        private const string EventServerStart = "ServerStart";
        /// <summary>
        /// Version reported when no version row can be read; it parses lower than any real server
        /// version.
        /// </summary>
        private const string NoVersion = "0.0.0.0";

        private readonly IIdentityService _identityService;
        private readonly CustomLocalisationService _customLocalisationService;
        private readonly ILogwatchService _logwatch;
        private readonly LeegooContextFactory _dbFactory;

        /// <summary>
        /// With this constructor the identity, localisation and logwatch fields stay null, so
        /// CurrentUserId is Guid.Empty.
        /// </summary>
        public DACService()
        {
            _dbFactory = new LeegooContextFactory();
        }

        public DACService(IIdentityService identityService, CustomLocalisationService customLocalisationService, ILogwatchService logwatch, LeegooContextFactory dbFactory)
        {
            _identityService = identityService;
            _customLocalisationService = customLocalisationService;
            _logwatch = logwatch;
            _dbFactory = dbFactory;
        }

        private Guid CurrentUserId => _identityService?.LoginUserID ?? Guid.Empty;

        public Guid GetNewGuid()
        {
            return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }

        public IList<Guid> GetNewGuids(int number)
        {
            return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(number);
        }

        #region Locks

        /// <summary>
        /// The static lock methods take the identity and user explicitly. The lock data id is
        /// passed to SectionLocker as its string form.
        /// </summary>
        public static CoreErrorInfo LockSection(IIdentityService identityService, LockSectionType lockSectionType, Guid lockDataID, string additionalData, Guid currentUserId, bool ignoreLockForSameUserOnDifferentHost)
        {
            return new SectionLocker(identityService, lockSectionType, lockDataID.ToString(), currentUserId, additionalData).LockSection(ignoreLockForSameUserOnDifferentHost);
        }

        public static CoreErrorInfo UnlockSection(IIdentityService identityService, LockSectionType lockSectionType, Guid lockDataID, Guid currentUserId, string additionalData)
        {
            return new SectionLocker(identityService, lockSectionType, lockDataID.ToString(), currentUserId, additionalData).UnLockSection();
        }

        public static CoreErrorInfo DeleteLockSectionEntry(IIdentityService identityService, LockSectionType lockSectionType, Guid lockDataID, string additionalData, Guid currentUserId, bool force)
        {
            return new SectionLocker(identityService, lockSectionType, lockDataID.ToString(), currentUserId, additionalData).DeleteLockSectionEntry(force);
        }

        public static Dictionary<Guid, Guid> LoadLocksBySectionType(IIdentityService identityService, LockSectionType lockSectionType)
        {
            return SectionLocker.LoadLocksBySectionType(identityService, lockSectionType);
        }

        public static CoreErrorInfo UnLockAllSectionsForCurrentUser(IIdentityService identityService, string additionalData, Guid currentUserId)
        {
            return SectionLocker.UnLockAllSectionsForCurrentUser(identityService, additionalData, currentUserId);
        }

        /// <summary>
        /// Instance lock queries use this service's own identity and CurrentUserId.
        /// </summary>
        public CoreErrorInfo IsLockSection(LockSectionType lockSectionType, Guid lockDataID, string additionalData)
        {
            return new SectionLocker(_identityService, lockSectionType, lockDataID.ToString(), CurrentUserId, additionalData).IsLockSection();
        }

        public Guid? LockSectionUser(LockSectionType lockSectionType, Guid lockDataID, string additionalData)
        {
            return new SectionLocker(_identityService, lockSectionType, lockDataID.ToString(), CurrentUserId, additionalData).LockSectionUser();
        }

        /// <summary>True when a lock record with process or host details exists.</summary>
        public bool GetLockSectionDetails(LockSectionType lockSectionType, Guid lockDataId, out int? processId, out string hostName)
        {
            // SectionLocker fills both out values, and the result only reports whether either of
            // them is set.
            new SectionLocker(_identityService, lockSectionType, lockDataId.ToString(), CurrentUserId).GetLockSectionDetails(out processId, out hostName);
            return processId.HasValue || hostName != null;
        }

        #endregion Locks

        #region Versions

        /// <summary>Reads the data and master data version rows; "0.0.0.0" where a row is missing or unreadable.</summary>
        public void GetHighestUsedVersion(out string currentVersion, out string minimalVersion)
        {
            currentVersion = NoVersion;
            minimalVersion = NoVersion;
            try
            {
                using Entity context = _dbFactory.Create();
                // ReadEvent returns the newest row by REC_DATE, and DATA_1 holds the version
                // string.
                currentVersion = ReadEvent(context, EventDataVersion)?.DATA_1 ?? NoVersion;
                minimalVersion = ReadEvent(context, EventMasterDataVersion)?.DATA_1 ?? NoVersion;
            }
            catch (Exception)
            {
                currentVersion = NoVersion;
                minimalVersion = NoVersion;
            }
        }

        public void SetHighestUsedVersion(string currentVersion, string minimalVersion)
        {
            using Entity context = _dbFactory.Create();
            // WriteEvent only stages the changes; both versions are written by the single
            // SaveChanges below.
            WriteEvent(context, EventDataVersion, currentVersion, null);
            WriteEvent(context, EventMasterDataVersion, minimalVersion, null);
            context.SaveChanges();
        }

        /// <summary>Raises the stored data version to this server's version where it is lower.</summary>
        public Result RunDatabasePrepper()
        {
            try
            {
                GetHighestUsedVersion(out string currentVersion, out string minimalVersion);
                var serverVersion = typeof(DACService).Assembly.GetName().Version ?? new Version(0, 0, 0, 0);
                if (!Version.TryParse(currentVersion, out var storedVersion) || storedVersion < serverVersion)
                    SetHighestUsedVersion(serverVersion.ToString(), minimalVersion);
                return new Ok();
            }
            catch (Exception exception)
            {
                return new Error(exception);
            }
        }

        #endregion Versions

        #region Startup scripts

        public Result<bool> CheckIfScriptsNeedExecution()
        {
            try
            {
                using Entity context = _dbFactory.Create();
                // Names are compared case-insensitively against each script type's class name,
                // without namespace.
                var executed = ExecutedScriptNames(context);
                // Scripts are pending when any non-interface type implementing IStartupScript in
                // that assembly has no executed row yet.
                return new Ok<bool>(typeof(IStartupScript).Assembly.GetTypes()
                    .Any(type => typeof(IStartupScript).IsAssignableFrom(type) && !type.IsInterface && !executed.Contains(type.Name)));
            }
            catch (Exception exception)
            {
                return new Error<bool>(exception);
            }
        }

        /// <summary>Runs the startup scripts not yet recorded through StartupScripts (class-name order, stops at the first
        /// failure) and records each one that ran.</summary>
        public OperationResult ExecuteCsScripts()
        {
            try
            {
                using Entity context = _dbFactory.Create();
                // The already executed names are handed to StartupScripts so it can skip them. The
                // names it reports back as run are recorded below.
                var result = new global::ZENSANIA.LeegooBuilder.Server.StartupScripts.StartupScripts().ExecuteStartupScripts(context, ExecutedScriptNames(context).ToList(), out var executedScripts);
                foreach (var name in executedScripts ?? new List<string>())
                    context.SYS_LOG.Add(NewEvent(EventStartupScript, name, DateTime.Now.ToString("s")));
                // If script execution throws, the catch returns before this save, so no row is
                // recorded for that run.
                context.SaveChanges();
                return result;
            }
            catch (Exception exception)
            {
                return new OperationResult(exception);
            }
        }

        private static HashSet<string> ExecutedScriptNames(Entity context)
        {
            // The rows are loaded first, and the set is built in memory so that its comparer, not
            // the database collation, decides matches.
            return context.SYS_LOG.Where(x => x.EVENT == EventStartupScript).Select(x => x.DATA_1).ToList().ToHashSet(StringComparer.OrdinalIgnoreCase);
        }

        #endregion Startup scripts

        /// <summary>Writes a SYS_LOG row for this server start: its version and machine.</summary>
        public OperationResult WriteSyslogData()
        {
            try
            {
                using Entity context = _dbFactory.Create();
                // One new row per call: DATA_1 is this assembly's version, DATA_2 the machine
                // name.
                context.SYS_LOG.Add(NewEvent(EventServerStart, typeof(DACService).Assembly.GetName().Version?.ToString(), Environment.MachineName));
                context.SaveChanges();
                return new OperationResult();
            }
            catch (Exception exception)
            {
                return new OperationResult(exception);
            }
        }

        /// <summary>
        /// Each import builds a fresh LanguageTableUpdater from this service's dependencies, which
        /// are null after the parameterless constructor.
        /// </summary>
        public CoreErrorInfo ImportLanguageTableFromFileDirectory()
        {
            return new LanguageTableUpdater(_customLocalisationService, _identityService, _logwatch).ImportLanguageTableFromFileDirectory();
        }

        public CoreErrorInfo ImportLanguageTableFromEsp()
        {
            return new LanguageTableUpdater(_customLocalisationService, _identityService, _logwatch).ImportLanguageFromLocalizationExport();
        }

        public string GetEncryptedConnectionString()
        {
            return ZENSANIA.Cryptor.Cryptor.Encrypt(StaticData.ConnectionString);
        }

        /// <summary>Proposals left with this user's unfinished copy process, as (project id, proposal id).</summary>
        public IEnumerable<KeyValuePair<Guid, Guid>> CheckCorruptProposals(Guid userId)
        {
            using Entity context = _dbFactory.Create();
            // The filter and projection run in the database. The pairs are built after ToList, and
            // a proposal with no project gets Guid.Empty as its key.
            return context.Proposal
                .Where(x => x.CopyProcessUserID == userId)
                .Select(x => new { x.InternalProjectID, x.InternalProposalID })
                .ToList()
                .Select(x => new KeyValuePair<Guid, Guid>(x.InternalProjectID ?? Guid.Empty, x.InternalProposalID))
                .ToList();
        }

        /// <summary>Row count of every table of the database; sizes are not known to the data access.</summary>
        public static IEnumerable<DatabaseTableInfo> LoadDatabaseTableInformations()
        {
            var result = new List<DatabaseTableInfo>();
            using var connection = new SqlConnection(StaticData.ConnectionString);
            connection.Open();
            // The reader is disposed before the count commands run, because a connection without
            // multiple active result sets allows only one open reader.
            using (var command = new SqlCommand("SELECT TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE'", connection))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    result.Add(new DatabaseTableInfo { SchemaName = reader.GetString(0), TableName = reader.GetString(1) });
            }

            foreach (var table in result)
            {
                // A "]" in a table name is doubled so the name stays inside the brackets.
                using var count = new SqlCommand("SELECT COUNT(*) FROM [" + table.TableName.Replace("]", "]]") + "]", connection);
                table.NumberOfRows = Convert.ToInt64(count.ExecuteScalar());
            }

            return result;
        }

        private static SYS_LOG ReadEvent(Entity context, string eventName)
        {
            // Null when no row of that event exists.
            return context.SYS_LOG.Where(x => x.EVENT == eventName).OrderByDescending(x => x.REC_DATE).FirstOrDefault();
        }

        private void WriteEvent(Entity context, string eventName, string data1, string data2)
        {
            // Updating the newest row keeps one row per event across calls, and a row is added
            // only when none exists. Saving is left to the caller.
            var row = ReadEvent(context, eventName);
            if (row == null)
            {
                context.SYS_LOG.Add(NewEvent(eventName, data1, data2));
                return;
            }
            row.DATA_1 = data1;
            row.DATA_2 = data2;
            row.CHG_DATE = DateTime.Now;
        }

        private SYS_LOG NewEvent(string eventName, string data1, string data2)
        {
            // New rows get a fresh id, and REC_DATE is set to local time, which ReadEvent orders
            // by.
            return new SYS_LOG { SYS_LOG_ID = Guid.NewGuid(), EVENT = eventName, DATA_1 = data1, DATA_2 = data2, REC_DATE = DateTime.Now };
        }
    }
}
