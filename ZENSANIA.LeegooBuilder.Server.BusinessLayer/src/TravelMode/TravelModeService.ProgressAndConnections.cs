/*
 * Tracks travel-mode progress and manages the SQL connections that the travel-mode service works
 * with. Progress calls on a tree item change its position or step count and go through
 * UpdateTravelModeIndicator. That method sends batches to the client at most once per throttle
 * interval and buffers the rest under a lock until a later send or
 * SendRemainingUpdateTravelModeIndicatorSteps drains them. The connection methods create and cache
 * one provider each for the local server's Master catalog, the master database and the trip
 * database, and record success in flags that later steps such as DropDatabase and
 * CreateEmptyDatabase check. ConnectToLocalSqlServer has to run before
 * ConnectToLocalSqlServerTribDb, because the trip database's existence is checked through the
 * local server provider.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public partial class TravelModeService : ServiceBase, ITravelModeService
{
   /// <summary>
   /// Minimum gap in milliseconds between two sends to the client; progress updates arriving sooner
   /// are buffered instead of sent. It is internal and settable, so the interval can be changed
   /// without touching the send logic.
   /// </summary>
   internal int MinimumMillisecondsBetweenTwoUpdatesOfTravelModeIndicator { get; set; } = 163;

   private readonly Lock _lockCopyRowSummary = new Lock();
   /// <summary>
   /// Guards BufferedProgressDetailItemInfos, which throttled updates fill and the next send or
   /// SendRemainingUpdateTravelModeIndicatorSteps drains, so adding and draining never interleave.
   /// </summary>
   private readonly Lock _lockBufferedProgressDetailItemInfos = new Lock();
   private readonly List<string> tablesWithExternalId = new List<string>() { "STAMM_FIRMA", "STAMM_KONTAKT", "KONFIG_BELEG", "KONFIG_PROJEKT" };


   /// <summary>
   /// Stores the injected services and starts with the connection flags false and an empty buffer.
   /// LastUpdateOfTravelModeIndicator starts at DateTime.MinValue, so the elapsed time seen by the
   /// first UpdateTravelModeIndicator call is huge and that first update is sent at once rather
   /// than buffered.
   /// </summary>
   public TravelModeService(ISysSettingsService sysSettingsService, IClientCommunicationService clientCommunicationService,
      IFavoritesService favoritesService,
      ILBUsersService lbUsersService, IImportExportService importExportService,
      IProgramEventService programEventService,
      IIdentityService identityService, LeegooContextFactory dbFactory, IScriptingService scriptingService) : base(identityService)
   {
      _sysSettingsService = sysSettingsService;
      _clientCommunicationService = clientCommunicationService;
      _favoritesService = favoritesService;
      _lbUsersService = lbUsersService;
      _importExportService = importExportService;
      _programEventService = programEventService;
      _dbFactory = dbFactory;
      _scriptingService = scriptingService;
      ConnectedToLocalSqlServer = false;
      ConnectedToTribDb = false;
      LastUpdateOfTravelModeIndicator = DateTime.MinValue;
      BufferedProgressDetailItemInfos = new List<TravelModeProgressDetailItemInfo>();
      LacFilesAlreadyCopiedToTravelModeLacFolder = false;
      _travelModeCompressor = new TravelModeCompressor();
   }


   /// <summary>
   /// A null item is ignored. The new step total goes through the throttled indicator path, so it
   /// may reach the client only with a later batch.
   /// </summary>
   public void SetCountOfSteps(TreeStructureItem<TravelModeProgressDetailItemInfo> progressDetailItemInfo, int countOfSteps)
   {
      if (progressDetailItemInfo is not null)
      {
         progressDetailItemInfo.Value.CountOfSteps = countOfSteps;
         UpdateTravelModeIndicator(progressDetailItemInfo.Value);
      }
   }


   public void SetProgress(TreeStructureItem<TravelModeProgressDetailItemInfo> progressDetailItemInfo,
      string progressTerm = null)
   {
      if (progressDetailItemInfo is not null)
      {
         // Each call advances the position by exactly one step.
         progressDetailItemInfo.Value.Position = progressDetailItemInfo.Value.Position + 1;
         progressDetailItemInfo.Value.RaiseProgressChanged();
         // A null or empty term keeps the previous step text, so callers can advance without
         // repeating the label.
         if (!string.IsNullOrEmpty(progressTerm))
         {
            progressDetailItemInfo.Value.ProcessStepTerm = progressTerm;
         }

         UpdateTravelModeIndicator(progressDetailItemInfo.Value);
      }
   }


   public void SetProgressFinished(TreeStructureItem<TravelModeProgressDetailItemInfo> progressDetailItemInfo,
      string progressTerm = null)
   {
      if (progressDetailItemInfo is not null)
      {
         // set the position of the progress detail item info to the count of steps to ensure that the progress bar is filled even if there are no more steps to process
         progressDetailItemInfo.Value.Position = progressDetailItemInfo.Value.CountOfSteps - 1;
         // SetProgress adds one, so the final position equals CountOfSteps. With 10 steps and
         // position 4, the position becomes 9 here and 10 after the call, which also raises the
         // change event and sends the update.
         SetProgress(progressDetailItemInfo, progressTerm);
      }
   }


   public void UpdateTravelModeIndicator(TravelModeProgressDetailItemInfo progressDetailItemInfo)
   {
      // Throttle: send only if more than the minimum gap has passed since the last send. Example
      // with 163 ms: a call at 0 ms is sent, a call at 100 ms is buffered, and a call at 200 ms
      // sends both the buffered item and its own in one batch.
      if ((DateTime.Now - LastUpdateOfTravelModeIndicator).TotalMilliseconds > MinimumMillisecondsBetweenTwoUpdatesOfTravelModeIndicator)
      {
         var progressDetailItemInfos = new List<TravelModeProgressDetailItemInfo>() { };
         // The buffer is copied and cleared inside one lock scope, so no item added by another
         // caller slips in between copy and clear; the client call itself happens outside the
         // lock.
         using (_lockBufferedProgressDetailItemInfos.EnterScope())
         {
            progressDetailItemInfos.AddRange(BufferedProgressDetailItemInfos);
            BufferedProgressDetailItemInfos.Clear();
         }

         // The current item goes last, so the client receives updates in the order they were
         // reported.
         progressDetailItemInfos.Add(progressDetailItemInfo);
         // The timestamp is set before the send, so the gap is measured from the start of each
         // send.
         LastUpdateOfTravelModeIndicator = DateTime.Now;
         _clientCommunicationService.UpdateTravelModeIndicator(progressDetailItemInfos);
      }
      else
      {
         // we do not update the travel mode indicator, but we buffer the progress detail item infos to be able to update the travel mode indicator later, when we have enough time between two updates
         using (_lockBufferedProgressDetailItemInfos.EnterScope())
         {
            BufferedProgressDetailItemInfos.Add(progressDetailItemInfo);
         }
      }
   }


   /// <summary>
   /// Flushes items buffered after the last throttled send; this is needed when a process ends,
   /// because otherwise its final updates stay in the buffer. The client is called even when the
   /// buffer was empty, and then receives an empty list.
   /// </summary>
   private void SendRemainingUpdateTravelModeIndicatorSteps()
   {
      var progressDetailItemInfos = new List<TravelModeProgressDetailItemInfo>() { };
      using (_lockBufferedProgressDetailItemInfos.EnterScope())
      {
         if (BufferedProgressDetailItemInfos.Count > 0)
         {
            progressDetailItemInfos.AddRange(BufferedProgressDetailItemInfos);
            BufferedProgressDetailItemInfos.Clear();
         }
      }

      _clientCommunicationService.UpdateTravelModeIndicator(progressDetailItemInfos);
   }


   private string CreateConnection(string serverName, string databaseName,
      SqlServerAuthenticationMode authenticationMode,
      string userName = null, string password = null)
   {
      // Only one authentication fragment is added: Windows authentication adds integrated
      // security, SQL Server authentication adds user name and password, and any other mode adds
      // neither.
      var integratedSecuritySetting = authenticationMode == SqlServerAuthenticationMode.WindowsAuthentication ? "Integrated Security=True;" : string.Empty;
      // The returned string ends without a trailing semicolon, so a caller appending more keywords
      // must begin with one, as ConnectToLocalSqlServer does. MultipleActiveResultSets lets
      // several readers stay open on one connection.
      var userIdAndPassword = authenticationMode == SqlServerAuthenticationMode.SqlServerAuthentication ? $"User ID={userName};Password={password};" : string.Empty;
      // if we do not specify TrustServerCertificate=True, we get an error like "A connection was successfully established with the server, but then an error occurred during the login process..."
      // if we do not specify Encrypt=False, we get an exception (SQL Server does not return a column name or admissible value for column 'encrypt_option')
      return $"Data Source={serverName};Initial Catalog={databaseName};Persist Security Info=True;{integratedSecuritySetting}{userIdAndPassword}MultipleActiveResultSets=True;Connect Timeout=43200;Encrypt=False;TrustServerCertificate=True;Load Balance Timeout=43200";
   }


   private bool ConnectToLocalSqlServer(string serverName, SqlServerAuthenticationMode authenticationMode, string userName = null, string password = null, bool forceReconnect = false)
   {
      // An empty server name fails without touching the cached provider or the connection flag.
      if (string.IsNullOrEmpty(serverName))
         return false;

      var commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
      // forceReconnect discards the cached provider so that a new server name or new credentials
      // take effect; without it, an existing provider keeps its old connection string and these
      // arguments are ignored.
      if (forceReconnect)
      {
         ProviderToLocalSqlServer = null;
      }

      // The provider is created once and then reused by later calls.
      if (ProviderToLocalSqlServer is null)
      {
         ProviderToLocalSqlServer = new SqlLeegooBuilderProvider();
         var name = "SqlLeegooBuilderTravelModeProvider";
         var config = new NameValueCollection
            {
               { "description", "LeegooBuilder Sql provider for local SQL-Server (Replication)" },
               { "applicationName", "Replication" },
               { "defaultCommandTimeout", commandTimeout.ToString() },
               {
                  "databaseGuidInitialization", DataRepository
                     .Repository<ICoreUtilsRepository>().GetNewGuid().ToString()
               },
               { "connectionStringName", "SqlLeegooBuilderTravelModeConnectionString" },
               { "providerInvariantName", "Microsoft.Data.SqlClient" }
            };
         // The connection targets the Master catalog, so it works before the trip database exists.
         // The appended Connection Timeout=3 comes after the Connect Timeout=43200 from
         // CreateConnection; SqlClient takes the last value when a keyword or its synonym is
         // repeated.
         ProviderToLocalSqlServer.Initialize(name, config);
         // we want to fail fast if the SQL-Server is not reachable, so we add a connect timeout
         ProviderToLocalSqlServer.ConnectionString = CreateConnection(serverName, "Master", authenticationMode, userName, password) + ";Connection Timeout=3";
         ProviderToLocalSqlServer.DefaultCommandTimeout = commandTimeout * 1000;
      }

      // Reading sys.databases tests the connection with a real query. Success needs at least one
      // row, and any exception, including a connection timeout, leaves the flag false instead of
      // propagating.
      try
      {
         // test connection
         var sql = $"SELECT * FROM sys.databases";
         var existingDatabases = new List<string>();
         using (var reader = ProviderToLocalSqlServer.ExecuteReader(CommandType.Text, sql))
         {
            while (reader.Read())
            {
               // Column 0 of sys.databases is the database name; the names are only used to tell
               // whether any row came back.
               existingDatabases.Add(reader.GetString(0));
            }
         }

         ConnectedToLocalSqlServer = existingDatabases.Any();
      }
      catch
      {
         ConnectedToLocalSqlServer = false;
      }

      return ConnectedToLocalSqlServer;
   }


   /// <summary>
   /// Creates the master provider on the first call only; later calls keep the existing provider
   /// and its connection string, even if a different string is passed. The connection is not opened
   /// or tested here, so the method always reports success.
   /// </summary>
   private bool ConnectToMasterDbUsingConnectionString(string connectionString)
   {
      var commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
      if (ProviderToMasterDb is null)
      {
         ProviderToMasterDb = new SqlLeegooBuilderProvider();
         var name = "SqlLeegooBuilderMasterDbProvider";
         var config = new NameValueCollection
            {
               { "description", "LeegooBuilder Sql provider for Master-DB" },
               { "applicationName", "Master-Db" },
               { "defaultCommandTimeout", commandTimeout.ToString() },
               {
                  "databaseGuidInitialization", DataRepository
                     .Repository<ICoreUtilsRepository>().GetNewGuid().ToString()
               },
               { "connectionStringName", "SqlLeegooBuilderMasterDbConnectionString" },
               { "providerInvariantName", "Microsoft.Data.SqlClient" }
            };
         ProviderToMasterDb.Initialize(name, config);
         ProviderToMasterDb.ConnectionString = connectionString;
         ProviderToMasterDb.DefaultCommandTimeout = commandTimeout * 1000;
      }

      ConnectedToMasterDb = true;
      return ConnectedToMasterDb;
   }


   /// <summary>
   /// Uses the connection string of the database the main provider is currently on.
   /// </summary>
   private bool ConnectToMasterDb()
   {
      return ConnectToMasterDbUsingConnectionString(DataRepository.Provider.CurrentDatabase.ConnectionString);
   }


   /// <summary>
   /// Builds the connection from explicit credentials instead of the main provider. Because the
   /// provider is cached, this only takes effect if no master provider exists yet.
   /// </summary>
   private bool ConnectToMasterDbWhileInTravelMode(SqlCredentials credentials)
   {
      var connectionString = CreateConnection(credentials.ServerName,
         credentials.DatabaseName, credentials.SqlServerAuthenticationMode,
         credentials.UserName, credentials.Password);

      return ConnectToMasterDbUsingConnectionString(connectionString);
   }


   private bool ConnectToLocalSqlServerTribDb(SqlCredentials credentialsToLocalSqlServer)
   {
      // if the trip db does not yet exist, we set ProviderToTripDb to null, because we cannot connect to it and if we
      // use an existing provider it will be use it wrong database
      if (!SqlDatabaseManager.DatabaseExists(ProviderToLocalSqlServer, credentialsToLocalSqlServer.DatabaseName))
      {
         // The existence check runs through ProviderToLocalSqlServer, set up by
         // ConnectToLocalSqlServer. Clearing the provider lets callers such as GetTravelModeInfos
         // see a null trip provider.
         ProviderToTripDb = null;
         return false;
      }

      var commandTimeout = DataRepository.Provider.DefaultCommandTimeout;
      // The provider is created once; later calls with other credentials reuse it until the
      // database is found missing and the provider is cleared.
      if (ProviderToTripDb is null)
      {
         ProviderToTripDb = new SqlLeegooBuilderProvider();
         var name = "SqlLeegooBuilderTravelModeProvider";
         var config = new NameValueCollection
            {
               { "description", "LeegooBuilder Sql provider for Trip-Db on local SQL-Server (Replication)" },
               { "applicationName", "Replication" },
               { "defaultCommandTimeout", commandTimeout.ToString() },
               {
                  "databaseGuidInitialization", DataRepository
                     .Repository<ICoreUtilsRepository>().GetNewGuid().ToString()
               },
               { "connectionStringName", "SqlLeegooBuilderTravelModeConnectionString" },
               { "providerInvariantName", "Microsoft.Data.SqlClient" }
            };
         ProviderToTripDb.Initialize(name, config);
         ProviderToTripDb.ConnectionString = CreateConnection(credentialsToLocalSqlServer.ServerName,
            credentialsToLocalSqlServer.DatabaseName,
            credentialsToLocalSqlServer.SqlServerAuthenticationMode,
            credentialsToLocalSqlServer.UserName, credentialsToLocalSqlServer.Password);
         ProviderToTripDb.DefaultCommandTimeout = commandTimeout * 1000;
      }

      // Success means only that the database exists and a provider is set up; no query is run
      // against it.
      ConnectedToTribDb = true;
      return ConnectedToTribDb;
   }


   private bool DropDatabase(string databaseName)
   {
      // Both database operations need a successful ConnectToLocalSqlServer first and report
      // failure as false; the exception itself is discarded.
      if (!ConnectedToLocalSqlServer)
         return false;
      try
      {
         SqlDatabaseManager.DropDatabase(ProviderToLocalSqlServer, databaseName);
         return true;
      }
      catch
      {
         return false;
      }
   }


   private bool CreateEmptyDatabase(string databaseName, string databaseFileName, string logFileName)
   {
      // Same gate and error handling as DropDatabase; the data and log file names are passed
      // through to the database manager.
      if (!ConnectedToLocalSqlServer)
         return false;
      try
      {
         SqlDatabaseManager.CreateDataBase(ProviderToLocalSqlServer, databaseName, databaseFileName, logFileName);
         return true;
      }
      catch
      {
         return false;
      }
   }


   private void ReadSqlDatabaseMetaData(SqlLeegooBuilderProvider provider, DatabaseInformation databaseInfo)
   {
      // A null provider, as when the trip database does not exist, leaves databaseInfo unchanged.
      if (provider is null)
         return;
      // Each setting is one scalar query on SYS_SETTINGS by parameter name, cast directly to
      // string.
      databaseInfo.CompanyShortName = (string)provider.ExecuteScalar(CommandType.Text,
         "select VALUE from SYS_SETTINGS where PARAMETER='COMPANYSHORTNAME'");
      databaseInfo.EspCustomerId = (string)provider.ExecuteScalar(CommandType.Text,
         "select VALUE from SYS_SETTINGS where PARAMETER='ESPCUSTOMERID'");
      databaseInfo.DefaultLanguage = (string)provider.ExecuteScalar(CommandType.Text,
         "select VALUE from SYS_SETTINGS where PARAMETER='DEFAULTLANGUAGE'");
      databaseInfo.DefaultCurrency = (string)provider.ExecuteScalar(CommandType.Text,
         "select VALUE from SYS_SETTINGS where PARAMETER='DEFAULTCURRENCY'");
      databaseInfo.DefaultViewSchema = (string)provider.ExecuteScalar(CommandType.Text,
         "select VALUE from SYS_SETTINGS where PARAMETER='DEFAULTVIEWSCHEMA'");
      databaseInfo.LanguageTableVersion = (string)provider.ExecuteScalar(CommandType.Text,
         "select DATA_1 from SYS_LOG where EVENT = 'LanguageTableVersion'");
      // Executed scripts are appended, newest first by REC_DATE, to the lists already on
      // databaseInfo. The lists are not cleared first, so calling this twice on one object
      // duplicates entries.
      using (var reader = provider.ExecuteReader(CommandType.Text,
                "select DATA_1 from SYS_LOG where EVENT = 'SQL' order by REC_DATE desc"))
      {
         while (reader.Read())
         {
            databaseInfo.ExecutedSqlScripts.Add((string)reader[0]);
         }
      }

      using (var reader = provider.ExecuteReader(CommandType.Text, "select DATA_1 from SYS_LOG where EVENT = 'CSSCRIPT' order by REC_DATE desc"))
      {
         while (reader.Read())
         {
            databaseInfo.ExecutedCsScripts.Add((string)reader[0]);
         }
      }
   }


   public TravelModeInfo GetTravelModeInfos(SqlCredentials credentialsToLocalSqlServer)
   {
      // The return values are ignored. If the trip database is missing, ProviderToTripDb is null
      // and the trip-side values fall back to the defaults noted below.
      ConnectToMasterDb();
      ConnectToLocalSqlServerTribDb(credentialsToLocalSqlServer);

      var sqlChangeTrackingHandler = new SqlChangeTrackingHandler(ProviderToMasterDb, ProviderToTripDb);
      var result = new TravelModeInfo
      {
         LastSynchronisationTime = SqlChangeTrackingHandler.GetLastSynchronisationTimestamp(ProviderToTripDb),
         MasterDatabaseName = SqlChangeTrackingHandler.LoadMasterDatabaseName(ProviderToTripDb),
         MasterDatabaseId = (int?)SqlChangeTrackingHandler.LoadMasterDatabaseId(ProviderToTripDb),
         MasterDatabaseLastRestoreHistoryDate = SqlChangeTrackingHandler.LoadMasterDatabaseLastRestoreHistoryDate(ProviderToTripDb), // null if replication DB is not yet installed
         MasterDatabaseLastRestoreHistoryId = SqlChangeTrackingHandler.LoadMasterDatabaseLastRestoreHistoryId(ProviderToTripDb), // 0, if replication DB is not yet installed
         MasterDatabaseLastRestoreHistoryUserName = SqlChangeTrackingHandler.LoadMasterDatabaseLastRestoreHistoryUserName(ProviderToTripDb), // null, if replication DB is not yet installed
         LocalChangeTrackingVersion = ProviderToTripDb is null ? 0: SqlChangeTrackingHandler.GetLocalChangeTrackingVersion(ProviderToTripDb), // 0, if replication DB is not yet installed
         CurrentChangeTrackingVersion = SqlChangeTrackingHandler.GetCurrentChangeTrackingVersion(ProviderToMasterDb),
      };
      var tables = GetAllTablesWithChangeTrackingEnabled();
      // Starts at long.MaxValue so the first table's version replaces it; with no tracked tables
      // it stays long.MaxValue.
      var minimalUsedChangeTrackingVersion = long.MaxValue;
      long numberOfInsertedRowsSinceLastReplciation = 0;
      long numberOfUpdatedRowsSinceLastReplciation = 0;
      long numberOfDeletedRowsSinceLastReplciation = 0;
      var countOfTablesWithMinimalChangeTrackingVersionLessThanCurrentChangeTrackingVersion = 0;

      // For each tracked table, if its minimal version on the master is above the version the trip
      // database last synchronized to, the table counts as a full copy. All its rows then count as
      // inserts, and updates and deletes count as zero. Example: with local version 50, minimal
      // version 70 and 1,000 rows, the table adds 1,000 inserts. With minimal version 30, the
      // inserts, updates and deletes between version 50 and the current version are counted
      // instead.
      tables.ForEach(table =>
      {
         var minimalChangeTrackingVersion = SqlChangeTrackingHandler.GetMinimalChangeTrackingVersion(ProviderToMasterDb, table.TableName);
         if (minimalChangeTrackingVersion < minimalUsedChangeTrackingVersion)
            minimalUsedChangeTrackingVersion = minimalChangeTrackingVersion;
         if (minimalChangeTrackingVersion > result.LocalChangeTrackingVersion)
            countOfTablesWithMinimalChangeTrackingVersionLessThanCurrentChangeTrackingVersion++;
         var currentNumerOfInsertedRows = minimalChangeTrackingVersion > result.LocalChangeTrackingVersion ? sqlChangeTrackingHandler.GetRowCount(table.TableName) : sqlChangeTrackingHandler.GetNumberOfInsertedRows(table.TableName, result.LocalChangeTrackingVersion, result.CurrentChangeTrackingVersion);
         numberOfInsertedRowsSinceLastReplciation += currentNumerOfInsertedRows;
         var currentNumberOfUpdatedRows = minimalChangeTrackingVersion > result.LocalChangeTrackingVersion ? 0 : sqlChangeTrackingHandler.GetNumberOfUpdatedRows(table.TableName, result.LocalChangeTrackingVersion, result.CurrentChangeTrackingVersion);
         numberOfUpdatedRowsSinceLastReplciation += currentNumberOfUpdatedRows;
         var currentNumberOfDeletedRows = minimalChangeTrackingVersion > result.LocalChangeTrackingVersion ? 0 : sqlChangeTrackingHandler.GetNumberOfDeletedRows(table.TableName, result.LocalChangeTrackingVersion, result.CurrentChangeTrackingVersion);
         numberOfDeletedRowsSinceLastReplciation += currentNumberOfDeletedRows;
      });

      result.MinimalUsedChangeTrackingVersion = minimalUsedChangeTrackingVersion;

      result.CountOfTablesWichNeedsToBeFullCopied = countOfTablesWithMinimalChangeTrackingVersionLessThanCurrentChangeTrackingVersion;
      result.NumberOfInsertedRowsSinceLastReplciation = numberOfInsertedRowsSinceLastReplciation;
      result.NumberOfUpdatedRowsSinceLastReplciation = numberOfUpdatedRowsSinceLastReplciation;
      result.NumberOfDeletedRowsSinceLastReplciation = numberOfDeletedRowsSinceLastReplciation;


      // Table counts come from the master provider; no trip provider is given to the reader.
      var massDataReader = new SqlMassDataReader(this, ProviderToMasterDb, null);
      var baseDataTableNames = massDataReader.GetAllBaseDataTablesNames();
      var userTableNames = massDataReader.GetRelevantUserTables();


      result.NumberOfRelevantTables = baseDataTableNames.Count;
      result.NumberOfRelevantUserTables = userTableNames.Count;
      // Retention and auto-cleanup settings are read from the master database.
      result.RetentionPeriod = RetentionPeriodInDays(ProviderToMasterDb);
      result.IsAutoCleanupOn = IsAutoCleanupOn(ProviderToMasterDb);
      var masterDbSqlInfo = new SqlServerInformation();
      // The server metadata is read through ProviderToTripDb, so the host, edition and version
      // fields describe the local server holding the trip database.
      ReadSqlServerMetaData(ProviderToTripDb, masterDbSqlInfo);
      result.LocalDatabaseHost = masterDbSqlInfo.MachineName;
      result.ServerInstanceName = masterDbSqlInfo.ServerInstanceName;
      result.EditionInstalled = masterDbSqlInfo.EditionInstalled;
      result.ProductBuildLevel = masterDbSqlInfo.ProductBuildLevel;
      result.MajorVersion = masterDbSqlInfo.MajorVersion;
      result.ServicePack = masterDbSqlInfo.ServicePack;
      result.EngineEdition = masterDbSqlInfo.EngineEdition;
      result.CurrentNodeName = masterDbSqlInfo.CurrentNodeName;
      result.CollationType = masterDbSqlInfo.CollationType;
      result.IsClustered = masterDbSqlInfo.IsClustered;
      result.AuthenticationMode = masterDbSqlInfo.AuthenticationMode;
      result.QueryData = masterDbSqlInfo.QueryDate;

      return result;
   }


   public TravelingUserInfos GetCurrentlyTravelingUsers()
   {
      var result = new TravelingUserInfos() { };
      ConnectToMasterDb();
      // Only users with a non-null, non-empty TRAVELING value are returned.
      var sql = $"select SYS_BENUTZER_ID, USERNAME, TRAVELING, STAMM_KONTAKT_ID from SYS_BENUTZER where not TRAVELING is null and not TRAVELING=''";
      // With no master provider the reader is null and an empty list is returned.
      using (var reader = ProviderToMasterDb?.ExecuteReader(CommandType.Text, sql))
      {
         if (reader is null)
            return result;
         while (reader.Read())
         {
            // TRAVELING holds pipe-separated parts, and empty parts are dropped. Part 1 is the
            // host name and part 2 is the start time in yyyyMMddHHmmss, parsed with the invariant
            // culture; part 0 is not used here.
            var travelingValue = reader.GetString(2).Split("|", StringSplitOptions.RemoveEmptyEntries);
            var touristInfo = new TravelingUserInfo
            {
               UserId = reader.GetGuid(0),
               UserName = reader.GetString(1),
               HostName = travelingValue[1],
               StartingDateTime = DateTime.ParseExact(travelingValue[2], "yyyyMMddHHmmss", CultureInfo.InvariantCulture),
               PersonId = reader.GetGuid(3)
            };
            result.Add(touristInfo);
         }
      }

      // Display names are filled in after the reader is closed, with one person load per traveling
      // user, as first name, a space and name.
      var personsRepository = IdentityService.Repository<IPersonsRepository>();
      result.ForEach(item =>
      {
         var person = personsRepository.LoadByPrimaryKey(item.PersonId);
         item.Name = person.FirstName + " " + person.Name;
      });
      return result;
   }




   public OperationResult ResetTravelModeForUser(Guid userId)
   {
      // The user id is written in braces inside the quotes, giving '{guid}' as matched against
      // TMLOCKID. Documents locked by the user are released first, then the user's TRAVELING
      // marker is cleared.
      var sql = $"update KONFIG_BELEG set TMLOCKED = null, TMLOCKID = null where TMLOCKID='{{{userId}}}'";
      // Without a master provider both updates are skipped, yet a new OperationResult is still
      // returned.
      ProviderToMasterDb?.ExecuteNonQuery(CommandType.Text, sql);
      sql = $"update SYS_BENUTZER set TRAVELING = null where SYS_BENUTZER_ID='{{{userId}}}'";
      ProviderToMasterDb?.ExecuteNonQuery(CommandType.Text, sql);

      return new OperationResult();
   }


   /// <summary>
   /// This is necessary, as due to the restore of the master db to the trip db node, the user settings of the master db is deleted when entering the travel mode
   /// </summary>
   public void CopyProgressIndicatorDialogUserSettingsToMasterDB()
   {
      // Both providers are needed; if either is missing, nothing is deleted or copied.
      if (ProviderToMasterDb is null)
         return;
      if (ProviderToTripDb is null)
         return;
      // The master rows for this context are deleted before copying, so the trip database's rows
      // replace them instead of adding to them.
      var sql = $"delete from SYS_USERSETTINGS where KONTEXT='TravelModeProgressIndicatorDialogViewModel'";
      ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, sql);
      sql = $"select * from SYS_USERSETTINGS where KONTEXT='TravelModeProgressIndicatorDialogViewModel'";
      using (var reader = ProviderToTripDb.ExecuteReader(CommandType.Text, sql))
      {
         while (reader.Read())
         {
            var fields = new Dictionary<string, object>() { };
            for (var index = 0; index < reader.FieldCount; index++)
            {
               string fieldName = reader.GetName(index);
               // Every value is sent as a quoted string; a database null becomes an empty string,
               // because DBNull.ToString returns one.
               string value = reader[index].ToString();
               if (reader.GetFieldType(index) == typeof(DateTime))
               {
                  // DateTime values use the sortable s format, so the text does not depend on the
                  // current culture.
                  value = reader.GetDateTime(index).ToString("s");
               }

               fields.Add(fieldName, value);
            }

            // Keys and Values of one dictionary enumerate in the same order, so column names and
            // values line up. Single quotes are doubled so that values containing quotes stay
            // inside their literal.
            var fieldNames = string.Join(",", fields.Keys);
            var fieldValues = string.Join(",", fields.Values.Select(item => $"'{item?.ToString().Replace("'", "''")}'"));
            var insertSql = $"insert into SYS_USERSETTINGS ({fieldNames}) values ({fieldValues})";
            ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, insertSql);
        }
      }
   }
}
