/*
 * Declares the travel-mode service contract: switching a local SQL Server into travel mode and
 * quitting it, checking whether travel mode is in use, exporting a test database and overwriting
 * local base data with one, and managing which user tables count as relevant. Many operations
 * report their status as an OperationResult and hand back values through out parameters. Progress
 * details and problem collections are optional parameters that default to null.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Collections.Generic;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ITravelModeService
    {
        /// <summary>
        /// Only this entry point takes credentials for the local SQL Server; QuitTravelMode works
        /// from the proposal candidates alone.
        /// </summary>
        OperationResult ChangeToTravelMode(SqlCredentials credentialsToLocalSqlServer
            , TravelModeProposalCandidates proposalCandidates
            , TravelModeProgressDetailsInfo progressDetailsInfo = null);

        OperationResult QuitTravelMode(TravelModeProposalCandidates proposalCandidates
            , TravelModeProgressDetailsInfo progressDetailsInfo = null
            , TravelModeProblems travelModeProblems = null);

        /// <summary>
        /// This overload and the one below give the same answer through isInUse. This one reaches
        /// the data through trip-database credentials, the other through an ILeegooBuilderProvider.
        /// </summary>
        OperationResult IsTravelModeInUse(SqlCredentials credentialsToLocalTripDb, out bool isInUse);

        OperationResult SetChangeTrackingOptions(int retention, bool autoCleanup);

        OperationResult IsTravelModeInUse(ILeegooBuilderProvider provider, out bool isInUse);

        OperationResult IsLocalSqlServerWorkingAndAlreadyConfigured(SqlCredentials sqlCredentials, out bool isOk);

        OperationResult DiscoverLocalSqlServers(out List<string> servers);

        /// <summary>
        /// The two export variants differ in what they return: this one gives the export as a
        /// DatabaseExport object, the next gives a file name for compressed data.
        /// </summary>
        OperationResult ExportTestDatabase(out DatabaseExport exportedData, TravelModeProgressDetailsInfo progressDetailsInfo = null);
        OperationResult ExportCompressedTestDatabase(out string exportedDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null);

        /// <summary>
        /// Unlike the export methods, this method has no default for progressDetailsInfo, so
        /// callers must pass it explicitly, even if they pass null.
        /// </summary>
        OperationResult OverwriteLocalBaseDataWithTestDatabase(string importDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo);

        /// <summary>
        /// Because of params, callers may pass no extra arguments at all.
        /// </summary>
        TravelModeProgressDetailsInfo GetTravelModeWorkFlow(TravelModeOperation operation, TravelModeProposalCandidates proposalCandidates, params string[] arguments);

        UserTableInfos GetAllUserTables();
        UserTableInfos GetAllRelevantUserTables_unused(List<string> userTableNames);

        OperationResult SetUserTableTravelModeRelevance(UserTableInfo userTableInfo);

        /// <summary>
        /// The TravelModeProblems returned here is the same type that QuitTravelMode accepts as its
        /// optional travelModeProblems argument.
        /// </summary>
        TravelModeProblems CheckTravelModePrerequisits();


        /// <summary>
        /// Disables accesability of test database from all workstations
        /// </summary>
        void DisableTravelMode();


        /// <summary>
        /// Is there an SQL Database listening on the specified SQL-Server?
        /// </summary>
        /// <param name="username">Username to authenticate with us specified in sqlServerAuthenticationMode.Is ignored in Wndniws authentication mode.</param>
        /// <param name="password">Password to authenticate with us specified in sqlServerAuthenticationMode.Is ignored in Wndniws authentication mode.</param>
        bool CheckTravelModeConnection(
            string sqlserver,
            string username,
            string password,
            Common.CommonTypes.Enums.SqlServerAuthenticationMode sqlServerAuthenticationMode);


        /// <summary>
        /// Changes the used displayable database to an existing TripDB to which we have write-access
        /// </summary>
        bool SwitchToExistingTripDb(SqlCredentials credentials);

        TravelModeInfo GetTravelModeInfos(SqlCredentials credentialsToLocalSqlServer);

        TravelingUserInfos GetCurrentlyTravelingUsers();

        OperationResult ResetTravelModeForUser(Guid userId);

        void CopyProgressIndicatorDialogUserSettingsToMasterDB();
    }
}
