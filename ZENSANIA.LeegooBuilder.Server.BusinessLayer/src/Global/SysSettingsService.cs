/*
 * Serves system settings and several maintenance tasks from one service. Setting reads go through
 * the SysSettings property, which takes the list from the global cache under the key "SysSettings"
 * or, on a miss, loads and stores it via LoadSysSettings; GetParameterValue and the helpers built
 * on it read from there, and SaveParameterValue clears that cache entry so the next read reloads.
 * Both read paths also resync the static PersonPositionSubstitution.UseFreeText flag from the
 * UsePersonPositionAsText setting. The file-compression methods run SQL against a table name
 * checked by IsValidTableName, first collecting row IDs and then rewriting each row through
 * SaveFileDataFromCompressing. Text settings are filled by reflection from SYS_SETTINGS rows, and
 * the full-text methods forward to FullTextSearchManager, each with a blocking wrapper.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Z.EntityFramework.Extensions;
using SystemEmailNotification = ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SystemEmailNotification;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global
{
    [IsScriptRelevant]
    public class SysSettingsService : ServiceBase, ISysSettingsService
    {
        #region Fields

        /// <summary>
        /// Holds the global cache whose "SysSettings" entry is read by the SysSettings property,
        /// filled by LoadSysSettings and cleared by SaveParameterValue.
        /// </summary>
        private readonly ICachingService _cachingService;
        /// <summary>
        /// Used only to log the exception caught in LoadTextSettingsAsync before it is returned as
        /// the result.
        /// </summary>
        private readonly NLog.Logger _logger;
        /// <summary>
        /// Creates the database context used only by LoadTextSettingsAsync; that method disposes
        /// each context it creates.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Receives every full-text call; this service adds no logic of its own around them.
        /// </summary>
        private readonly FullTextSearchManager _fullTextManager;

        #endregion Fields

        #region Properties

        /// <summary>
        /// On a cache hit the static person-position flag is still reset from the cached list, so
        /// that flag follows the cached settings even if something else changed it in between.
        /// </summary>
        public SysSettings SysSettings
        {
            get
            {
                var mainSettings = _cachingService.GlobalData.Get<SysSettings>("SysSettings");
                if (mainSettings == null)
                {
                    // A cache miss loads from the repository, stores the result in the cache and
                    // sets the person-position flag, so no further step is needed here.
                    return LoadSysSettings();
                }

                UpdatePersonPositionMode(mainSettings);

                return mainSettings;
            }
        }

        #endregion Properties

        #region Constructors

        public SysSettingsService(ICachingService cachingService, IIdentityService identityService, LeegooContextFactory dbFactory, FullTextSearchManager fullTextManager)
            : base(identityService)
        {
            this._cachingService = cachingService;
            _dbFactory = dbFactory;
            _fullTextManager = fullTextManager;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        #endregion Constructors

        /// <summary>
        /// Returns false only for a rejected table name; otherwise it returns true whatever happens
        /// to the single rows. Rows with COMPRESSED '0' or NULL and non-null FILEDATA are the
        /// candidates.
        /// </summary>
        public bool CompressFileData(string compressTable)
        {
            if (!IsValidTableName(compressTable))
            {
                return false;
            }

            // The IDs are collected first and the rows are processed afterwards, one select and
            // one update per row, so each update runs after the listing read has finished.
            var files = new List<Guid>();
            var ds = DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text,
                                                            $"select {compressTable}_ID as ID from  dbo.{compressTable}" +
                                                            $" WHERE (COMPRESSED = '0' OR COMPRESSED is NULL) AND NOT FILEDATA IS NULL");
            using (var reader = new NullableDataReader(ds.CreateDataReader()))
            {
                while (reader.Read())
                {
                    files.Add(reader.GetGuid("ID"));
                }
            }

            foreach (var file in files)
            {
                CompressFileDataFromTable(file, compressTable);
            }

            return true;
        }

        /// <summary>
        /// Rewrites one row only when its COMPRESSED value is 0 (NULL counts as 0) and the
        /// compression call returns true; the new data is then saved with COMPRESSED set to "1".
        /// </summary>
        public void CompressFileDataFromTable(Guid guid, string table)
        {
            // The table name is put straight into the SQL text, so only names made of letters,
            // digits and underscores get past this check.
            if (!IsValidTableName(table))
            {
                return;
            }

            // The data set is loaded fully into memory before reading, so the update issued inside
            // the loop does not run against an open reader on this query.
            var ds = DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text, $"select {table}_ID as ID, FILEDATA, COMPRESSED from  dbo.{table} WHERE {table}_ID = '{guid}' AND NOT FILEDATA IS NULL");
            using (var reader = new NullableDataReader(ds.CreateDataReader()))
            {
                while (reader.Read())
                {
                    var fileData = (byte[])reader.GetValue("FILEDATA");
                    var compress = !reader.IsDBNull("COMPRESSED") ? reader.GetInt32("COMPRESSED") : 0;
                    byte[] fileDataTemp = null;
                    if (compress == 0 && CoreCompressionUtils.LZ4Pickler_Compress(compress, fileData, out fileDataTemp))
                    {
                        SaveFileDataFromCompressing(guid, table, fileDataTemp, true);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of CompressFileData: picks rows with COMPRESSED = '1' and non-null FILEDATA, then
        /// handles each by ID. It returns true for any valid table name.
        /// </summary>
        public bool DeCompressFileData(string compressTable)
        {
            if (!IsValidTableName(compressTable))
            {
                return false;
            }

            var files = new List<Guid>();
            var ds = DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text,
                                                            $"select {compressTable}_ID as ID from  dbo.{compressTable}" +
                                                            $" WHERE NOT FILEDATA IS NULL AND COMPRESSED = '1'");
            using (var reader = new NullableDataReader(ds.CreateDataReader()))
            {
                while (reader.Read())
                {
                    files.Add(reader.GetGuid("ID"));
                }
            }

            foreach (var file in files)
            {
                DeCompressFileDataFromTable(file, compressTable);
            }

            return true;
        }

        /// <summary>
        /// Rewrites the row only when COMPRESSED is 1 and the decompression call returns true,
        /// saving the result with COMPRESSED set to "0". It returns true for any valid table name,
        /// whether or not a row was changed.
        /// </summary>
        public bool DeCompressFileDataFromTable(Guid guid, string table)
        {
            if (!IsValidTableName(table))
            {
                return false;
            }

            var ds = DataRepository.Provider.ExecuteDataSet(System.Data.CommandType.Text, $"select {table}_ID as ID, FILEDATA, COMPRESSED from  dbo.{table} WHERE {table}_ID = '{guid}'");
            using (var reader = new NullableDataReader(ds.CreateDataReader()))
            {
                while (reader.Read())
                {
                    var fileData = (byte[])reader.GetValue("FILEDATA");
                    var compress = !reader.IsDBNull("COMPRESSED") ? reader.GetInt32("COMPRESSED") : 0;
                    byte[] fileDataTemp = null;
                    if (compress == 1 && CoreCompressionUtils.LZ4Pickler_Decompress(compress, fileData, out fileDataTemp))
                    {
                        SaveFileDataFromCompressing(guid, table, fileDataTemp, false);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null when no query has that ID, so a null result covers both "nothing to delete"
        /// and a repository save that reports no error.
        /// </summary>
        public CoreErrorInfo DeleteCustomQuery(Guid customQueryID)
        {
            var repo = IdentityService.Repository<ICustomQueriesRepository>();
            var customQuery = repo.LoadByPrimaryKey(customQueryID);
            if (customQuery != null)
            {
                customQuery.MarkAsDeleted();
                return repo.Save(customQuery);
            }

            return null;
        }

        /// <summary>
        /// The notification event is cast by its numeric value from the data-access enum to the
        /// contract enum, so both enums must keep the same values.
        /// </summary>
        public List<SystemEmailNotification> GetAllEmailNotifications()
        {
            return IdentityService.Repository<ISysSettingsRepository>().GetAllEmailNotifications().Select(x => new SystemEmailNotification()
            {
                NotificationEvent = (ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.NotificationEvent)x.NotificationEvent,
                Active = x.Active
            }).ToList();
        }

        public CustomQueries GetCustomQueriesByType(CustomQueryType queryType)
        {
            return IdentityService.Repository<ICustomQueriesRepository>().GetCustomQueriesByType(queryType);
        }

        /// <summary>
        /// Any value that does not parse as an int gives -1; unlike GetProposalListMaxRowNumber, a
        /// parsed 0 or negative value is returned as it is, so "0" yields 0 here.
        /// </summary>
        public int GetFilterMaxRowNumber()
        {
            var parameter = GetParameterValue(SysSettingsParameter.FilterMaxRowNumber);
            if (int.TryParse(parameter, out var value))
            {
                return value;
            }

            // Fallback auf Default-Wert.
            return -1;
        }

        public string GetParameterValue(SysSettingsParameter parameter)
        {
            // Only the first matching entry counts if the list holds a parameter more than once.
            var foundItem = SysSettings.FirstOrDefault(item => item.SettingsParameter == parameter);

            // Wenn mit dem Parameter nichts anzufangen ist, benutzen wir den ServerDefault
            // Dies gilt für Werte <= 0 bei PAGERISALTIMT
            if (parameter == SysSettingsParameter.PageRisAltimeter &&
                foundItem != null &&
                int.TryParse(foundItem.Value, out var value) &&
                value <= 0)
            {
                // Dropping the item sends PageRisAltimeter to the repository fallback: a stored
                // "0" or "-3" is replaced, while a non-numeric value is still returned unchanged.
                foundItem = null;
            }

            return foundItem == null ? IdentityService.Repository<ISysSettingsRepository>().GetFallbackValueForSystemParameter(parameter) : foundItem.Value;
        }

        public string GetDefaultLanguage()
        {
            return GetParameterValue(SysSettingsParameter.DefaultLanguage);
        }

        public bool HasConcurrentEngineering()
        {
            return IsSystemSettingEnabled(SysSettingsParameter.ConcurrentEngineering);
        }

        /// <summary>
        /// A feature counts as hidden when no Element row uses it; each call opens and disposes its
        /// own Entity context and asks the database directly.
        /// </summary>
        public bool IsFeatureHidden(Features feature)
        {
            using (var dbContext = new Entity())
            {
                switch (feature)
                {
                    case Features.Accessories:
                        return !dbContext.Element.Any(item => item.ElementType == "6");
                    case Features.FreeItems:
                        return !dbContext.Element.Any(item => item.IsFreeItem == 1);
                    case Features.KitchenDesigner:
                        return !dbContext.Element.Any(item => item.ConfiguratorVersionID != null);
                    default:
                        // Any enum value without a case here throws instead of being treated as
                        // shown or hidden.
                        throw new NotSupportedException($"Unknown feature '{feature}'");
                }
            }
        }

        /// <summary>
        /// Only the exact string "1" enables a setting; "true", " 1" or a missing value with no
        /// fallback all give false.
        /// </summary>
        public bool IsSystemSettingEnabled(SysSettingsParameter parameter)
        {
            var settingValue = GetParameterValue(parameter);
            return settingValue == "1";
        }

        public IEnumerable<CustomQuery> LoadAllCustomQueries()
        {
            return IdentityService.Repository<ICustomQueriesRepository>().LoadAllCustomQueries();
        }

        /// <summary>
        /// Always reads from the repository and replaces the cached entry, so calling it refreshes
        /// the cache even on a hit.
        /// </summary>
        public SysSettings LoadSysSettings()
        {
            var systemSettings = IdentityService.Repository<ISysSettingsRepository>().LoadSysSettings();
            _cachingService.GlobalData.Store("SysSettings", systemSettings);

            UpdatePersonPositionMode(systemSettings);
            return systemSettings;
        }

        /// <summary>
        /// A new ID is assigned only for added queries; existing queries keep their ID and are
        /// saved as they are.
        /// </summary>
        public CoreErrorInfo SaveCustomQuery(CustomQuery customQuery)
        {
            if (customQuery.State() == ObjectState.Added)
            {
                customQuery.CustomQueryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            }

            return IdentityService.Repository<ICustomQueriesRepository>().Save(customQuery);
        }

        /// <summary>
        /// FILEDATA, COMPRESSED and the ID are bound as parameters, while the table name goes into
        /// the SQL text and is checked first. COMPRESSED is written as the string "1" or "0",
        /// matching the string comparisons in the selects above.
        /// </summary>
        public void SaveFileDataFromCompressing(Guid guid, string table, byte[] fileData, bool compress)
        {
            if (!IsValidTableName(table))
            {
                return;
            }

            using (var transactionManager = DataRepository.Provider.CreateTransaction())
            {
                transactionManager.BeginTransaction();
                using (var cmd = transactionManager.Connection.CreateCommand())
                {
                    cmd.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                    cmd.CommandText = $"UPDATE dbo.{table} set FILEDATA=@DATA, COMPRESSED=@COM WHERE {table}_ID=@ID";
                    transactionManager.Database.AddInParameter(cmd, "@DATA", System.Data.DbType.Binary, fileData);
                    if (compress)
                    {
                        transactionManager.Database.AddInParameter(cmd, "@COM", System.Data.DbType.String, "1");
                    }
                    else
                    {
                        transactionManager.Database.AddInParameter(cmd, "@COM", System.Data.DbType.String, "0");
                    }
                    transactionManager.Database.AddInParameter(cmd, "@ID", System.Data.DbType.Guid, guid);
                    transactionManager.ExecuteNonQuery(cmd);
                }
                // Commit is reached only after ExecuteNonQuery succeeds; if that call throws, the
                // commit is skipped.
                transactionManager.Commit();
            }
        }

        /// <summary>
        /// Mirror of GetAllEmailNotifications: the contract enum is cast by value to
        /// CoreNotificationEvent before the repository saves the list.
        /// </summary>
        public CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications)
        {
            var systemNotifications = notifications.Select(contractNotification => new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.SystemEmailNotification()
            {
                NotificationEvent = (ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreNotificationEvent)contractNotification.NotificationEvent,
                Active = contractNotification.Active
            }).ToList();
            return IdentityService.Repository<ISysSettingsRepository>().SaveNotificationSettings(systemNotifications);
        }

        public CoreErrorInfo SaveParameterValue(SysSettingsParameter parameter, string parameterValue)
        {
            var result = IdentityService.Repository<ISysSettingsRepository>().SaveParameterValue(parameter, parameterValue);
            // A null result means the save reported no error; only then is the cache cleared, so a
            // failed save leaves the cached list in place.
            if (result == null)
            {
                // Alle SysSettings-Caches löschen
                _cachingService.GlobalData.Clear("SysSettings");

                if (parameter == SysSettingsParameter.UsePersonPositionAsText)
                {
                    // The flag is set at once from the new value, because the cached list was just
                    // cleared and the next SysSettings read would otherwise be needed to update
                    // it.
                    PersonPositionSubstitution.UseFreeText = parameterValue == "1";
                }
            }

            return result;
        }

        /// <summary>
        /// A null list or a missing UsePersonPositionAsText entry turns free text off, since only
        /// the value "1" turns it on.
        /// </summary>
        private static void UpdatePersonPositionMode(SysSettings settings)
        {
            var item = settings?.FirstOrDefault(item => item.SettingsParameter == SysSettingsParameter.UsePersonPositionAsText);
            PersonPositionSubstitution.UseFreeText = item?.Value == "1";
        }

        /// <summary>
        /// Null is treated as an empty string, which fails the pattern. Example: "FILES_2" matches,
        /// while "2FILES" and "dbo.FILES" are rejected.
        /// </summary>
        private static bool IsValidTableName(string table)
        {
            return Regex.IsMatch(table ?? string.Empty, "^[A-Za-z_][A-Za-z0-9_]*$");
        }

        /// <summary>
        /// Returns the in the system settings stored value of the count list for the current person.
        /// </summary>
        public int GetProposalListMaxRowNumber()
        {
            // "250" gives 250, while "0", "-5", "abc" or an empty value all give -1.
            var parameter = GetParameterValue(SysSettingsParameter.ProposalListMaxRowNumber);
            return (int.TryParse(parameter, out var value) && value > 0) ? value : -1;
        }

        /// <summary>
        /// Blocking wrapper that runs the async loader through SynchronousAsyncRunner and returns
        /// its result.
        /// </summary>
        public Result<TextSysSettings> LoadTextSettings() => SynchronousAsyncRunner.Run(LoadTextSettingsAsync);

        /// <summary>
        /// Every property of TextSysSettings that carries SystemSettingAttribute is matched to a
        /// SYS_SETTINGS row by the attribute's setting name in upper case, all read in one query.
        /// Any exception is logged and returned as a failed Result instead of being thrown.
        /// </summary>
        public async Task<Result<TextSysSettings>> LoadTextSettingsAsync()
        {
            try
            {
                var propertyInfos = typeof(TextSysSettings).GetProperties()
                    .Where(prop => Attribute.IsDefined(prop, typeof(SystemSettingAttribute)))
                    .ToList();
                var parameters = propertyInfos

                    .Select(prop =>
                    {
                        var attr = (SystemSettingAttribute)Attribute.GetCustomAttribute(prop, typeof(SystemSettingAttribute));
                        return attr?.Setting.ToString().ToUpperInvariant();
                    })
                    .Where(x => x != null)
                    .ToList();

                // The text-width setting has no mapped property, so its name is added by hand to
                // be fetched in the same query.
                parameters.Add(nameof(SysSettingsParameter.DefaultTextElementTypeWidth).ToUpperInvariant());

                var context = _dbFactory.Create();
                try
                {
                    var settings = await context.SYS_SETTINGS
                    .AsNoTracking()
                    .Where(s => parameters.Contains(s.PARAMETER))
                    .ToListAsync();


                    var result = new TextSysSettings();

                    foreach (var prop in propertyInfos)
                    {
                        var attr = (SystemSettingAttribute)Attribute.GetCustomAttribute(prop, typeof(SystemSettingAttribute));
                        if (attr == null) continue;

                        // Matching compares against the upper-cased setting name, the same form
                        // added to the query list; a missing row or NULL value leaves the property
                        // at its default.
                        var dbValue = settings.FirstOrDefault(s => s.PARAMETER == attr.Setting.ToString().ToUpperInvariant())?.VALUE;
                        if (dbValue == null) continue;

                        SetPropertyFromString(result, prop, dbValue);
                    }

                    // Parse LE-Width dictionary
                    var textWidthValue = settings.FirstOrDefault(s => s.PARAMETER == nameof(SysSettingsParameter.DefaultTextElementTypeWidth).ToUpperInvariant())?.VALUE;
                    if (textWidthValue != null)
                    {
                        // Only a non-null width value replaces TextWidths; otherwise the default
                        // from the new TextSysSettings stays.
                        result.TextWidths = ParseTextWidths(textWidthValue);
                    }

                    return result;
                }
                finally
                {
                    // The context is disposed in finally, so it is released both after a normal
                    // return and before the outer catch handles an exception.
                    if (context != null) await context.DisposeAsync();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return ex;
            }
        }

        /// <summary>
        /// Sets string, bool, int and double properties from the stored text. A bool becomes true
        /// only for "1"; int and double use the invariant culture, so "2.5" parses as 2.5. A failed
        /// parse or any other property type leaves the property unchanged.
        /// </summary>
        private static void SetPropertyFromString(object target, PropertyInfo property, string value)
        {
            if (property.PropertyType == typeof(string))
            {
                property.SetValue(target, value);
            }
            else if (property.PropertyType == typeof(bool))
            {
                property.SetValue(target, value == "1");
            }
            else if (property.PropertyType == typeof(int) && int.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, out var intVal))
            {
                property.SetValue(target, intVal);
            }
            else if (property.PropertyType == typeof(double) && double.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, out var doubleVal))
            {
                property.SetValue(target, doubleVal);
            }
        }

        /// <summary>
        /// Reads pairs of the form "length=width" separated by '|'. Example: "10=120.5|20=200"
        /// gives {10: 120.5, 20: 200}. Pairs without '=', with '=' first, or with a value that does
        /// not parse are skipped, and a repeated length keeps the last width.
        /// </summary>
        private static Dictionary<int, double> ParseTextWidths(string value)
        {
            var dict = new Dictionary<int, double>();
            foreach (var pair in value.Split('|', StringSplitOptions.RemoveEmptyEntries))
            {
                var sep = pair.IndexOf('=');
                if (sep > 0 && int.TryParse(pair.AsSpan(0, sep), out var lenth) && double.TryParse(pair.AsSpan(sep + 1), System.Globalization.CultureInfo.InvariantCulture, out var width))
                {
                    dict[lenth] = width;
                }
            }
            return dict;
        }

        /// <summary>
        /// Blocking wrapper over LoadFullTextSearchStatusAsync via SynchronousAsyncRunner.
        /// </summary>
        public Result<FullTextSearchSettings> LoadFullTextSearchStatus() => SynchronousAsyncRunner.Run(LoadFullTextSearchStatusAsync);

        public Task<Result<FullTextSearchSettings>> LoadFullTextSearchStatusAsync()
        {
            return _fullTextManager.LoadFullTextSearchStatusAsync();
        }

        /// <summary>
        /// Blocking wrapper; the lambda captures args so the runner can start the async call.
        /// </summary>
        public Result CreateFullTextCatalog(CreateFullTextCatalogArgs args) => SynchronousAsyncRunner.Run(() => CreateFullTextCatalogAsync(args));

        public Task<Result> CreateFullTextCatalogAsync(CreateFullTextCatalogArgs args)
        {
            return _fullTextManager.CreateFullTextCatalogAsync(args);
        }

        /// <summary>
        /// Blocking wrapper that passes args on to CreateFullTextIndexAsync.
        /// </summary>
        public Result CreateFullTextIndex(CreateFullTextIndexArgs args) => SynchronousAsyncRunner.Run(() => CreateFullTextIndexAsync(args));

        public Task<Result> CreateFullTextIndexAsync(CreateFullTextIndexArgs args)
        {
            return _fullTextManager.CreateFullTextIndexAsync(args);
        }

        /// <summary>
        /// Blocking wrapper that passes args on to DropFullTextIndexAsync.
        /// </summary>
        public Result DropFullTextIndex(DropFullTextIndexArgs args) => SynchronousAsyncRunner.Run(() => DropFullTextIndexAsync(args));

        public Task<Result> DropFullTextIndexAsync(DropFullTextIndexArgs args)
        {
            return _fullTextManager.DropFullTextIndexAsync(args);
        }

        /// <summary>
        /// Blocking wrapper that passes args on to RebuildFullTextIndexAsync.
        /// </summary>
        public Result RebuildFullTextIndex(RebuildFullTextIndexArgs args) => SynchronousAsyncRunner.Run(() => RebuildFullTextIndexAsync(args));

        public Task<Result> RebuildFullTextIndexAsync(RebuildFullTextIndexArgs args)
        {
            return _fullTextManager.RebuildFullTextIndexAsync(args);
        }
    }
}
