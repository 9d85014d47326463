/*
 * Turns SQL Server change tracking on or off for the database that ProviderToMasterDb points at,
 * reads that database's change-tracking settings, and ends travel mode. The enable and disable
 * methods check the current state first, run ALTER DATABASE through ProviderToMasterDb, and then
 * record the new state in the shared _isChangeTrackingEnabled flag. The helper queries are built
 * by joining strings, with the database or table name escaped for where it sits in the SQL.
 * QuitTravelMode runs the quit work, sends the remaining indicator steps, forces a garbage
 * collection and turns any exception into an error result.
 */
using System;
using System.Data;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    public partial class TravelModeService : ServiceBase, ITravelModeService
    {
        // private bool? _isChangeTrackingEnabled = null; (declared in TravelModeService.cs)

        // private SqlLeegooBuilderProvider ProviderToMasterDb { get; set; } (declared in TravelModeService.cs)

        private void EnsureDatabaseChangeTrackingEnabled()
        {
#pragma warning disable 219
            // The statement runs only when tracking is off, so a repeated call issues no second
            // ALTER DATABASE.
            if (IsChangeTrackingEnabledOnDatabase() == false)
            {
                // Doubling ] escapes the name inside square brackets, so a]b becomes [a]]b];
                // tracked changes are kept for 120 days.
                String query = "ALTER DATABASE [" + GetDatabaseName(ProviderToMasterDb)?.Replace("]", "]]") +
                               "] SET CHANGE_TRACKING = ON (CHANGE_RETENTION = 120 DAYS)";

                ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);
                // Keeps the shared flag in step with the database so later state checks see
                // tracking as on.
                _isChangeTrackingEnabled = true;
            }
#pragma warning restore 219
        }

        public void DeactivateDatabaseChangeTracking()
        {
#pragma warning disable 219
            if (IsChangeTrackingEnabledOnDatabase())
            {
                String query = "ALTER DATABASE [" + GetDatabaseName(ProviderToMasterDb)?.Replace("]", "]]") + "] SET CHANGE_TRACKING = OFF";

                ProviderToMasterDb.ExecuteNonQuery(CommandType.Text, query);
                // Keeps the shared flag in step with the database after tracking is switched off.
                _isChangeTrackingEnabled = false;
            }
#pragma warning restore 219
        }

        private Int32 GetTableId(string tableName)
        {
            // Single quotes are doubled because the name sits inside a string literal, so a'b
            // becomes 'dbo.a''b'.
            var query = "select OBJECT_ID('dbo." + tableName?.Replace("'", "''") + "')";
            return (Int32)ProviderToMasterDb.ExecuteScalar(CommandType.Text, query);
        }

        private bool IsAutoCleanupOn(SqlLeegooBuilderProvider provider)
        {
            String query = "SELECT COUNT(*) " +
                           "FROM sys.change_tracking_databases " +
                           "WHERE database_id=DB_ID('" + GetDatabaseName(ProviderToMasterDb)?.Replace("'", "''") +
                           "') and is_auto_cleanup_on = 1";

            // Returns true only when the count is exactly one, meaning the database's tracking row
            // has auto cleanup set.
            return (Int32)provider.ExecuteScalar(CommandType.Text, query) == 1;
        }

        private double RetentionPeriodInDays(SqlLeegooBuilderProvider provider)
        {
            String query = "SELECT retention_period, retention_period_units " +
                           "FROM sys.change_tracking_databases " +
                           "WHERE database_id=DB_ID('" + GetDatabaseName(ProviderToMasterDb)?.Replace("'", "''") + "')";

            using (var reader = ProviderToMasterDb.ExecuteReader(CommandType.Text, query))
            {
                if (reader.Read())
                {
                    Int32 retentionPeriod = reader.GetInt32(0);
                    // The unit byte selects the conversion to days: 1 means minutes, 2 hours and 3
                    // days.
                    switch (reader.GetByte(1))
                    {
                        case 1:
                            // Multiplying by 1.0 forces floating-point division, so 120 minutes
                            // gives 120 / 24 / 60 ≈ 0.083 days.
                            return (1.0 * retentionPeriod / 24 / 60); // minutes
                        case 2:
                            return (1.0 * retentionPeriod / 24); // hours
                        case 3:
                            return (1.0 * retentionPeriod); // days
                        default:
                            break;
                    }
                }
            }

            // Reached when no tracking row exists or the unit is unknown, so the method returns
            // zero days.
            return 0.0;
        }

        public OperationResult QuitTravelMode(
            TravelModeProposalCandidates proposalCandidates,
            TravelModeProgressDetailsInfo progressDetailsInfo = null,
            Common.DataTransferObjects.TravelMode.TravelModeProblems travelModeProblems = null)
        {
            try
            {
                var toReturn = AsyncQuitTravelMode(proposalCandidates, progressDetailsInfo, travelModeProblems);

                // Runs after the quit work has returned, so the progress indicator receives its
                // remaining steps.
                SendRemainingUpdateTravelModeIndicatorSteps();

                // Perform garbage collection to avoid colliding with next export performed

                System.GC.Collect();

                return toReturn;
            }
            catch (Exception ex)
            {
                // Any exception becomes an Error result instead of reaching the caller.
                return new Error(ex);
            }
        }
    }
}
