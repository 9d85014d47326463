/*
 * Checks whether the database is fit for server startup. It compares stored data versions and SQL
 * Server compatibility levels, and compares the live master-data schema with a structure file kept
 * next to the application. Script, prepper and syslog work is handed on to DACService. The checks
 * return Result objects instead of throwing, so a caller can show the error text.
 * CheckDatabaseRequirements opens its own context from LeegooContextFactory, while
 * CheckDatabaseStructure reads through StaticData.ConnectionString, so both rely on the connection
 * being set beforehand, for example through ChangeConnectionString.
 */
using System;
using System.Data.Common;
using System.IO;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.Attributes;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.SqlClient;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlDataStructureHelper.Helpers;
using ZENSANIA.SqlDataStructureHelper.Model;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public class StartupService : IStartupService, IHostableService
    {
        private readonly DACService _dacService;
        private readonly LeegooContextFactory _dbFactory;

        public StartupService(DACService dacService, LeegooContextFactory dbFactory)
        {
            _dacService = dacService;
            _dbFactory = dbFactory;
        }

        /// <summary>
        /// The new string goes to DataRepository rather than to the injected factory or DAC
        /// service.
        /// </summary>
        public void ChangeConnectionString(string connectionString)
        {
            DataRepository.ChangeConnectionString(connectionString);
        }
        
        /// <summary>
        /// Checks the database version and structure.
        /// </summary>
        /// <returns>Result object.</returns>
        public Result CheckDatabaseRequirements()
        {
            Result result;
            try
            {
                _dacService.GetHighestUsedVersion(out string dataVersion, out string masterDataVersion);

                if (masterDataVersion.Equals("0.0.0.0") && dataVersion.Equals("0.0.0.0"))
                {
                    result = new Error("Database structure error", "The structure of the selected database is invalid or you do not have the permission to access the data");
                    return result;
                }
                
                // The minimum comes from a MinimumValueAttribute on the SqlCompatibilityLevel
                // setting. If that attribute is absent, the value is null and this check is
                // skipped. For example, a minimum of 130 with a configured 120 fails here, before
                // the database is queried.
                int? minimumDatabaseCompatibilityLevel = StaticData.AppSettings.GetProperty("SqlCompatibilityLevel").GetAttributeValue((MinimumValueAttribute x) => (int?)x.MinimumValue);
                // Check database compatibility level
                if (minimumDatabaseCompatibilityLevel.HasValue && StaticData.AppSettings.SqlCompatibilityLevel < minimumDatabaseCompatibilityLevel.Value)
                {
                    result = new Error("Database compatibility error", "The compatibility level of the selected database is too low. Please set the compatibility level to " + minimumDatabaseCompatibilityLevel + " or higher.");
                    return result;
                }

                // The compatibility level of the connected database must not be lower than the configured one
                using (Entity ctx = _dbFactory.Create())
                {
                    // The configured level is then used as the floor for the actual database.
                    // sys.databases is queried with the connection's own database name, so only
                    // the connected database's row is read.
                    DbCommand cmd = ctx.Database.GetDbConnection().CreateCommand();
                    cmd.CommandText = "SELECT compatibility_level FROM sys.databases WHERE name = @dbName";
            
                    SqlParameter parameter = new SqlParameter("@dbName", ctx.Database.GetDbConnection().Database);
                    cmd.Parameters.Add(parameter);

                    // The command was built on the raw connection, so the connection must be
                    // opened here for ExecuteScalar to run. If no row matches, ExecuteScalar
                    // yields null, Convert.ToInt32 turns that into 0, and the comparison fails.
                    ctx.Database.OpenConnection();
                    int compatibilityLevel = Convert.ToInt32(cmd.ExecuteScalar());

                    if (compatibilityLevel < StaticData.AppSettings.SqlCompatibilityLevel)
                    {
                        result = new Error("Database compatibility error", "The compatibility level of the selected database is too low. Please set the compatibility level to " + StaticData.AppSettings.SqlCompatibilityLevel + " or higher.");
                        return result;
                    }

                    ctx.Database.CloseConnection();
                    result = new Ok();
                }

            }
            catch (Exception exception) {
                // Any exception, including one from the version lookup, becomes an Error whose
                // short message carries the exception text.
                result = new Error(exception)
                {
                    ShortMessage = "Error while checking database requirements: " + exception.Message
                };
            }
            return result;
        }

        public Result<CheckDatabaseStructureResult> CheckDatabaseStructure()
        {
            // The reference structure file is looked up in the application's base directory.
            string masterDataStructureFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MasterDataStructure.dbstr");
            if (File.Exists(masterDataStructureFile))
            {
                var desResult = DataStructureSerializer.Deserialize(FileHelper.ReadAllBytes(masterDataStructureFile));
                
                if (desResult.Successful)
                {
                    var reader = new SqlDataStructureReader(StaticData.ConnectionString);
                    // Only the master-data table range is read and compared.
                    var currentDatabaseStructure = reader.GetDataStructure(TableRange.MasterData);
                    var originalDatabaseStructure = desResult.Value;

                    var dbStructureReadResult = reader.CompareDatabaseStructures(currentDatabaseStructure, originalDatabaseStructure);
                    
                    var protocol = DatabaseStructureDifferencesHelper.GenerateProtocol(dbStructureReadResult.Differences);
                    // The differences protocol overwrites the previous file in the LbNet folder on
                    // every successful comparison, even when no differences were found.
                    File.WriteAllText(Path.Combine(SpecialFolderHelper.LbNet, "DatabaseStructureDifferences.txt"), protocol);
                    
                    return new CheckDatabaseStructureResult()
                    {
                        MasterDataStructureExists = true,
                        Differences = dbStructureReadResult.Differences
                    };
                }
            }
            // Reached when the file is missing or cannot be deserialized. The Value still reports
            // MasterDataStructureExists as false, so callers can read it.
            return new Error<CheckDatabaseStructureResult>()
            {
                ShortMessage = "File '" + masterDataStructureFile + "' not found",
                Value = new CheckDatabaseStructureResult()
                {
                    MasterDataStructureExists = false
                }
            };
        }
        
        /// <summary>
        /// This and the following members forward straight to DACService and add no handling of
        /// their own.
        /// </summary>
        public Result<bool> CheckIfScriptsNeedExecution() {
            return _dacService.CheckIfScriptsNeedExecution();
        }
        
        public OperationResult ExecuteCsScripts() {
            return _dacService.ExecuteCsScripts();
        }

        public Result RunDatabasePrepper()
        {
            return _dacService.RunDatabasePrepper();
        }

        public OperationResult WriteSyslogData() {
            return _dacService.WriteSyslogData();
        }
    }
}
