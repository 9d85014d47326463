/*
 * Exposes the public entry point for changing to travel mode on a partial service class whose
 * other parts hold the work itself. The entry point passes the local SQL Server credentials,
 * proposal candidates and progress info to AsyncChangeToTravelMode, then sends remaining indicator
 * steps, forces a garbage collection and returns that result. Any exception on this path becomes
 * an Error result. The class also declares per-instance state: a provider and connection flag for
 * each of the local SQL Server, trip and master databases, and a buffer of progress detail items.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using ZENSANIA.SqlDataStructureHelper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Serialization;
using SysIO = System.IO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode {
    public partial class TravelModeService : ServiceBase, ITravelModeService {
        private readonly ISysSettingsService _sysSettingsService;
        private readonly IClientCommunicationService _clientCommunicationService;
        private readonly IFavoritesService _favoritesService;
        private readonly ILBUsersService _lbUsersService;
        private readonly IImportExportService _importExportService;
        private readonly IProgramEventService _programEventService;
        private readonly TravelModeCompressor _travelModeCompressor;
        private readonly LeegooContextFactory _dbFactory;
        private readonly IScriptingService _scriptingService;

        #region "Non public properties"

        /// <summary>
        /// Each provider pairs with one of the Connected flags below; all are instance state, so
        /// they live as long as this service object.
        /// </summary>
        private SqlLeegooBuilderProvider ProviderToLocalSqlServer { get; set; }
        private SqlLeegooBuilderProvider ProviderToTripDb { get; set; }
        private SqlLeegooBuilderProvider ProviderToMasterDb { get; set; }
        private bool ConnectedToLocalSqlServer { get; set; }
        private bool ConnectedToTribDb { get; set; }
        private bool ConnectedToMasterDb { get; set; }
        private bool LacFilesAlreadyCopiedToTravelModeLacFolder { get; set; }
        /// <summary>
        /// Internal rather than private, so other types in this assembly can read or set it.
        /// </summary>
        internal DateTime LastUpdateOfTravelModeIndicator { get; set; }
        /// <summary>
        /// Nullable, so null is a third state apart from true and false.
        /// </summary>
        private bool? _isChangeTrackingEnabled;
        private List<TravelModeProgressDetailItemInfo> BufferedProgressDetailItemInfos { get; set; }
        #endregion

        #region "Public methods"

        public OperationResult ChangeToTravelMode(SqlCredentials credentialsToLocalSqlServer, TravelModeProposalCandidates proposalCandidates, TravelModeProgressDetailsInfo progressDetailsInfo) {
            try {
                var result = AsyncChangeToTravelMode(credentialsToLocalSqlServer, proposalCandidates, progressDetailsInfo);
                // Runs only after the main call returns normally, so pending indicator steps go
                // out before the caller gets the result; a throw skips it.
                SendRemainingUpdateTravelModeIndicatorSteps();

                // Forces a full collection, only on the success path; the catch path skips it.
                GC.Collect();
                return result;
            }
            catch (Exception exception) {
                // Callers receive a failure result instead of an exception escaping this method.
                return new Error(exception);
            }
        }
        #endregion
    }
}
