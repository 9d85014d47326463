/*
 * Exposes the translation and travel-mode operations of the project and configuration service by
 * forwarding each call to a collaborator. Translation export and import go to the
 * _translationManagerHelper field, and every travel-mode member goes to TravelModeService.
 * Arguments, optional progress and problem objects, and out parameters are passed straight
 * through. None of these members adds validation, state or call ordering of its own, so results,
 * out values and exceptions are exactly those of the collaborator.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Elements.Management;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Elements.PossibleAttributeValues;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Elements.PropertySystem;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Elements.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeValue;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.PropertySystem;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Elements.Persistence;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Management;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.KeyConstants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    /// <summary>
    /// Class implements the <see cref="IProjectAndConfigurationService"/>.
    /// </summary>
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        #region IProjectAndConfigurationService Members

        /// <summary>
        /// Exports all translatable TranslationManager descriptions of the Dbs as byte[].
        /// </summary>
        /// <param name="changedDescriptionList">The translations.</param>
        /// <returns>Byte array.</returns>
        public byte[] ExportTranslationManagerDescriptions(IEnumerable<TranslationManagerElementsClass> changedDescriptionList)
        {
            // The list of changed descriptions is handed over as given, so any handling of a null
            // or empty list comes from the helper.
            return _translationManagerHelper.ExportTranslationManagerDescriptions(changedDescriptionList);
        }

        /// <summary>
        /// Imports all translations of the Dbs from an ExcelFile as byte[]
        /// </summary>
        /// <param name="fileData">Excelfile as byte[]</param>
        /// <param name="sourceLanguage">Source language name</param>
        /// <param name="targetLanguage">Target language name</param>
        /// <param name="errorMessages">Reported Errormessages</param>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements ImportTranslationManagerDescriptions(byte[] fileData, out string sourceLanguage, out string targetLanguage, out string errorMessages)
        {
            // The three out strings are assigned by the helper call itself, so their values after
            // return, including on failure, come only from the helper.
            return _translationManagerHelper.ImportTranslationManagerDescriptions(fileData, out sourceLanguage, out targetLanguage, out errorMessages);
        }

        /// <summary>
        /// The optional progress object defaults to null and is passed on as null when a caller
        /// omits it.
        /// </summary>
        public OperationResult ChangeToTravelMode(SqlCredentials credentialsToLocalSqlServer, TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            return TravelModeService.ChangeToTravelMode(credentialsToLocalSqlServer, proposalCandidates, progressDetailsInfo);
        }

        /// <summary>
        /// Both trailing parameters default to null, and each omitted one reaches the travel-mode
        /// service as null.
        /// </summary>
        public OperationResult QuitTravelMode(TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo = null, TravelModeProblems travelModeProblems = null)
        {
            return TravelModeService.QuitTravelMode(proposalCandidates, progressDetailsInfo, travelModeProblems);
        }

        public OperationResult IsTravelModeInUse(SqlCredentials credentialsToLocalTripDb, out bool isInUse)
        {
            // The in-use flag comes back through the out parameter, while success or failure of
            // the check itself is reported separately by the returned OperationResult.
            return TravelModeService.IsTravelModeInUse(credentialsToLocalTripDb, out isInUse);
        }

        public OperationResult SetChangeTrackingOptions(int retention, bool autoCleanup)
        {
            // Retention and autoCleanup are forwarded without range checks here, so any limits on
            // retention are applied, if at all, by the travel-mode service.
            return TravelModeService.SetChangeTrackingOptions(retention, autoCleanup);
        }

        public OperationResult IsLocalSqlServierWorkingAndAlreadyConfigured(SqlCredentials sqlCredentials, out bool isOk)
        {
            // The spelling of this public member differs from the forwarded method, so renaming
            // either side must keep the interface member name that callers bind to.
            return TravelModeService.IsLocalSqlServerWorkingAndAlreadyConfigured(sqlCredentials, out isOk);
        }

        public OperationResult DiscoverLocalSqlServers(out List<string> servers)
        {
            // The server list is produced entirely by the forwarded call and returned through the
            // out parameter.
            return TravelModeService.DiscoverLocalSqlServers(out servers);
        }

        public OperationResult ExportTestDatabase(out DatabaseExport exportedData, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            // The export comes back through the out parameter as an in-memory DatabaseExport
            // object.
            return TravelModeService.ExportTestDatabase(out exportedData, progressDetailsInfo);
        }

        public OperationResult ExportCompressedTestDatabase(out string exportedDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            // This variant returns only a file name through the out parameter, not the exported
            // data itself.
            return TravelModeService.ExportCompressedTestDatabase(out exportedDataFileName, progressDetailsInfo);
        }

        public OperationResult OverwriteLocalBaseDataWithTestDatabase(string importDataFileName, TravelModeProgressDetailsInfo progressDetailsInfo = null)
        {
            // The file name is forwarded unchanged, with no check here that the file exists.
            return TravelModeService.OverwriteLocalBaseDataWithTestDatabase(importDataFileName, progressDetailsInfo);
        }

        public TravelModeProgressDetailsInfo GetTravelModeWorkFlow(TravelModeOperation operation, TravelModeProposalCandidates proposalCandidates, params string[] arguments)
        {
            // Because arguments is a params array, calling with no extra arguments forwards an
            // empty array rather than null.
            return TravelModeService.GetTravelModeWorkFlow(operation, proposalCandidates, arguments);
        }

        public UserTableInfos GetAllUserTables()
        {
            // The table list is built entirely by the travel-mode service.
            return TravelModeService.GetAllUserTables();
        }

        public OperationResult SetUserTableTravelModeRelevance(UserTableInfo userTableInfo)
        {
            // The single table entry is forwarded as given, carrying whatever relevance setting
            // the caller put on it.
            return TravelModeService.SetUserTableTravelModeRelevance(userTableInfo);
        }

        public TravelModeProblems CheckTravelModePrerequisits()
        {
            // Reported problems are returned as an object rather than thrown from this member.
            return TravelModeService.CheckTravelModePrerequisits();
        }

        public void DisableTravelMode()
        {
            // Nothing is returned, so callers get no success indication from this member itself.
            TravelModeService.DisableTravelMode();
        }

        public bool CheckTravelModeConnection(string sqlserver, string username, string password, SqlServerAuthenticationMode sqlServerAuthenticationMode)
        {
            // Server name, user name and password are passed as plain strings together with the
            // authentication mode.
            return TravelModeService.CheckTravelModeConnection(sqlserver, username, password, sqlServerAuthenticationMode);
        }

        public bool SwitchToExistingTripDb(SqlCredentials credentials)
        {
            // Only a boolean outcome comes back, with no OperationResult detail.
            return TravelModeService.SwitchToExistingTripDb(credentials);
        }

        public TravelModeInfo GetTravelModeInfos(SqlCredentials credentialsToLocalSqlServer)
        {
            return TravelModeService.GetTravelModeInfos(credentialsToLocalSqlServer);
        }

        public TravelingUserInfos GetCurrentlyTravelingUsers()
        {
            return TravelModeService.GetCurrentlyTravelingUsers();
        }

        public OperationResult ResetTravelModeForUser(Guid userId)
        {
            // The user id is forwarded as is, so an empty Guid reaches the travel-mode service
            // unchanged.
            return TravelModeService.ResetTravelModeForUser(userId);
        }

        public void CopyProgressIndicatorDialogUserSettingsToMasterDB()
        {
            // Nothing is returned, so any failure can only surface as an exception from the
            // forwarded call.
            TravelModeService.CopyProgressIndicatorDialogUserSettingsToMasterDB();
        }

        #endregion
    }
}
