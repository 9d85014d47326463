/*
 * Exports LeegooBuilder proposal and project data to an external CRM system through the gateway
 * client held in CurrentConfiguration, and offers a few lookups on that same client. ExportData
 * connects or reconnects the client when needed, resolves the start object, loads the CRM-side and
 * local data models if they are not already held, then lets HandleAgiRelevantData fill the shared
 * compileError and propertiesToBeUpdated fields from the outbound assignments. The collected
 * changes pass through the OnCrmDataExporting program event, and the properties, components and
 * documents that event returns are what the client's ProcessChanges receives. The
 * OnCrmDataExported event runs last. Each stage that reports failure ends the export with an
 * unsuccessful result stamped with the start time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.DataExchangeClasses;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using NLog;
using EventTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {
        #region " Methods "

        /// <summary>
        /// Runs the whole export as a fixed sequence, and later steps depend on state built by
        /// earlier ones: the client and login, then the start ID, then the data models, then the
        /// collected changes. Any failed check returns at once with OperationResult.Successful set
        /// to false, so later stages and events do not run.
        /// </summary>
        public ExportCrmDataResultParameters ExportData(
            ExportCrmDataParameters inputParameters)
        {

            _logger.Debug("ExportData was called.");

            // Every result, successful or not, is built with this start time; the end time is used
            // only for the duration written to the debug log.
            DateTime startTime = DateTime.Now;

            Proposal recommendedProposal = inputParameters.Proposal;

            if (recommendedProposal != null)
            {
                _logger.Debug($"Loading additional data for proposal (ID: {recommendedProposal.InternalProposalID}).");
                // The proposal is completed before the project lookup and the start ID lookup
                // below, which both receive it.
                this.LoadAdditionalData(recommendedProposal);
                _logger.Debug("Additional data for proposal loaded successfully.");
            }

            Project recommendedProject = this.TryToGetRecommendedProject(recommendedProposal);

            if (recommendedProject != null)
            {
                _logger.Debug($"Recommended project found (ID: {recommendedProject.InternalProjectID}). Loading additional data.");
                this.LoadAdditionalData(recommendedProject);
                _logger.Debug("Additional data for project loaded successfully.");
            }
            else
            {
                _logger.Debug("No recommended project found for proposal.");
            }

            #region External Data

            // The first clause guarantees Client is not null when CrmSystem is read in the second.
            // A connected client for another CRM system is replaced rather than reused.
            if (CurrentConfiguration?.Client == null ||
                CurrentConfiguration?.Client.CrmSystem != inputParameters.CrmData.CrmSystem)
            {
                _logger.Debug($"CRM client not connected or wrong CRM system. Setting up CRM gateway client for system: {inputParameters.CrmData.CrmSystem}.");

                SetCrmGatewayClient(inputParameters.CrmData.CrmSystem);

                // A failed login is only logged. The export continues, and a later step such as
                // ProcessChanges is where the failure shows up.
                if (!Login(GetRequiredLoginCredentialProperties(), out var loginError))
                {
                    _logger.Error($"Login to CRM system failed: {loginError}");
                }
                else
                {
                    _logger.Debug($"Successfully connected to CRM system: {inputParameters.CrmData.CrmSystem}.");
                }
            }
            else
            {
                _logger.Debug($"Already connected to CRM system: {CurrentConfiguration?.Client.CrmSystem}.");
            }

            // Items supplied by the caller are used as given; only a null list is replaced with
            // the configured assignments.
            if (inputParameters.AssignedDataItems == null)
            {
                inputParameters.AssignedDataItems = GetAssignedDataItems();
            }

            _logger.Debug($"AssignedDataItems loaded. Count: {inputParameters.AssignedDataItems?.Count() ?? 0}.");

            #endregion

            #region Startobject und Zuordnungen

            // The start ID identifies the CRM object the export targets. Without it neither the
            // CRM data model nor the event script has an anchor, so an empty value aborts before
            // any data is loaded or sent.
            var startId = this.TryToGetRecommendedStartId(recommendedProposal, inputParameters.AssignedDataItems);

            if (string.IsNullOrEmpty(startId))
            {
                _logger.Error("StartId could not be determined from proposal or assigned data items.");
                return new ExportCrmDataResultParameters(startTime)
                {
                    OperationResult = new(false, "StartId could not be determined"),
                    Changes = null,
                    Proposal = recommendedProposal
                };
            }

            _logger.Debug($"StartId determined: {startId}.");

            #endregion

            #region CrmGatewayClient Daten

            // A model that is already present on the configuration is reused, so it is loaded at
            // most once per configuration. If there are no settings, no model is loaded and
            // processing continues without it.
            if (CurrentConfiguration?.CrmGatewayCrmDataModel == null)
            {
                if (CurrentConfiguration?.Settings != null)
                {
                    _logger.Debug($"Loading CRM gateway data model for start object class: {CurrentConfiguration?.Settings?.StartObjectClassName ?? "unknown"}, StartId: {startId}.");

                    GetCrmGatewayCrmDataModel(CurrentConfiguration?.Settings?.StartObjectClassName ?? string.Empty, startId);

                    _logger.Debug("CRM gateway data model loaded successfully.");
                }
            }

            #endregion

            #region LeegooBuilder Daten

            // The local model needs both IDs, so it is skipped when no project could be found for
            // the proposal or there is no proposal.
            if (CurrentConfiguration?.LocalGatewayCrmDataModel == null)
            {
                if (recommendedProject != null && recommendedProposal != null)
                {
                    _logger.Debug($"Loading local gateway data model for project: {recommendedProject.InternalProjectID}, proposal: {recommendedProposal.InternalProposalID}.");
                    GetCrmGatewayLocalDataModel(recommendedProject.InternalProjectID, recommendedProposal.InternalProposalID);
                    _logger.Debug("Local gateway data model loaded successfully.");
                }
            }

            #endregion

            // These fields are shared instance state that HandleAgiRelevantData writes into.
            // Resetting them here keeps errors and changes from an earlier call out of this
            // export.
            this.compileError = string.Empty;
            this.propertiesToBeUpdated = new CrmDataUpdateProperties();

            _logger.Debug($"Starting to process {inputParameters.AssignedDataItems?.Count() ?? 0} assigned data items for export.");

            // Only assignments flowing toward the CRM (AssignToCrm or AssignTwoWay) contribute;
            // items assigned only in the other direction are skipped.
            inputParameters.AssignedDataItems?.Where(item => item.AssignmentDirection == AssignmentDirection.AssignTwoWay || item.AssignmentDirection == AssignmentDirection.AssignToCrm)
                ?.ForEach(this.HandleAgiRelevantData);

            // A compile error recorded by any item stops the export before the script runs or the
            // CRM is touched. The partial change set is still returned for inspection.
            if (!string.IsNullOrEmpty(this.compileError))
            {
                _logger.Error($"Cannot proceed with export due to compile error: {this.compileError}");
                return new ExportCrmDataResultParameters(startTime)
                {
                    //String als Fehlertext nach oben geben
                    OperationResult = new(false, this.compileError),
                    Changes = this.propertiesToBeUpdated,
                    Proposal = recommendedProposal
                };
            }

            _logger.Debug($"Total properties to be updated: {this.propertiesToBeUpdated.Items.Count}.");

            _logger.Debug("Executing program event script 'OnCrmDataExporting'.");
            // The script receives the collected changes and the export trigger, and its return
            // arguments replace them. Whatever the script removes or adds is what reaches the CRM.
            var scriptResult = this._programEventService.CrmDataExporting(
                new EventTypes.Programmereignismethoden.CrmDataExportingArgs(
                    CurrentClient,
                    recommendedProject,
                    recommendedProposal,
                    startId,
                    this.propertiesToBeUpdated,
                    inputParameters.ExportTrigger),
                out EventTypes.Programmereignismethoden.CrmDataExportingReturnArgs crmDataExportingReturn);

            if (scriptResult.HasErrors)
            {
                _logger.Error($"Program event script 'OnCrmDataExporting' failed: {scriptResult.ErrorMessage}");
                return new ExportCrmDataResultParameters(startTime)
                {
                    OperationResult = new(false, scriptResult.ErrorMessage),
                    Changes = null,
                };
            }

            _logger.Debug("Program event script 'OnCrmDataExporting' executed successfully.");

            var updateCrmParameters = new ProcessChangesParameters()
            {
                Properties = crmDataExportingReturn.Properties,
                Components = crmDataExportingReturn.Components,
                Documents = [],
            };

            // Documents whose BinaryData is null or empty fail the Length > 0 test and are
            // dropped, so only documents with content are sent.
            if (crmDataExportingReturn.Documents != null)
            {
                updateCrmParameters.Documents.AddRange(crmDataExportingReturn.Documents.Where(item => item.Properties.BinaryData?.Length > 0));
            }

            _logger.Debug($"Sending {updateCrmParameters.Properties.Items.Count} property changes to CRM system.");
            // With no client present the result is null; the check below compares with false, so a
            // null result is not treated as a failure.
            var processChangesResult = CurrentConfiguration?.Client?.ProcessChanges(updateCrmParameters);

            if (processChangesResult?.Successful == false)
            {
                _logger.Error($"CrmGatewayClient.ProcessChanges() returned errors or unsuccessful status.");
                return new ExportCrmDataResultParameters(startTime)
                {
                    OperationResult = new(false, "Error in CrmGatewayClient.ProcessChanges()"),
                    Changes = this.propertiesToBeUpdated,
                    Proposal = recommendedProposal,
                    Protocol = processChangesResult.Protocol
                };
            }

            _logger.Debug("CRM system changes processed successfully.");

            #region Programmereignis "AppCrmdataExported"

            _logger.Debug("Executing program event script 'OnCrmDataExported'.");
            // Runs only after ProcessChanges reported success or returned no result. Its return
            // arguments are not read here.
            var appCrmDataExportedResult = this._programEventService.CrmDataExported(
                new EventTypes.Programmereignismethoden.CrmDataExportedArgs(
                    CurrentClient),
                    out EventTypes.Programmereignismethoden.CrmDataExportedReturnArgs crmDataExportedReturn);

            if (appCrmDataExportedResult.HasErrors)
            {
                _logger.Error($"Program event script 'OnCrmDataExported' failed: {appCrmDataExportedResult.ErrorMessage}");
                return new ExportCrmDataResultParameters(startTime)
                {
                    OperationResult = new(false, appCrmDataExportedResult.ErrorMessage),
                    Changes = this.propertiesToBeUpdated,
                    Proposal = recommendedProposal,
                    Protocol = processChangesResult?.Protocol
                };
            }

            _logger.Debug("Program event script 'OnCrmDataExported' executed successfully.");

            #endregion

            var endTime = DateTime.Now;
            var timeSpan = endTime - startTime;
            _logger.Debug($"ExportData completed successfully in {timeSpan.TotalMilliseconds}ms.");

            return new ExportCrmDataResultParameters(startTime)
            {
                OperationResult = new OperationResult() { Successful = true },
                Changes = this.propertiesToBeUpdated,
                Protocol = processChangesResult?.Protocol
            };
        }

        /// <summary>
        /// Returns the existing options or creates whatever is missing along the chain. For
        /// example, with a configuration whose Settings is null, a new CrmGatewaySettings is
        /// attached and receives fresh options. With Settings present but Options null, only new
        /// options are assigned. Either way, later calls return the same stored instance.
        /// </summary>
        public CrmGatewayOptions GetCrmGatewayOptions()
        {
            return CurrentConfiguration?.Settings?.Options
                   ?? (((CurrentConfiguration ?? (CurrentConfiguration = new CrmConfiguration(_cachingService))).Settings
                        ?? (CurrentConfiguration.Settings = new CrmGatewaySettings())).Options = new CrmGatewayOptions());
        }

        /// <summary>
        /// Maps a CRM start ID back to a local proposal by its external ID. When no proposal
        /// matches, both output values are null.
        /// </summary>
        public void GetCrmRelatedProjectAndProposal(string startId, out Guid? relatedProjectId, out Guid? relatedProposalId)
        {

            var proposal = IdentityService.Repository<IProposalsRepository>().GetProposalByExternalID(startId);

            relatedProjectId = proposal?.ProjectID;
            relatedProposalId = proposal?.InternalProposalID;
            return;
        }

        public GetObjectsResult GetObjects(string objectClassName,
            CrmObjectProperties whereClause = null)
        {
            // Delegates directly to the current client, with no check for a missing client and no
            // error handling.
            return CurrentClient.GetObjects(objectClassName, whereClause);
        }

        /// <summary>
        /// Returns null both when the client reports errors and when no client is configured.
        /// Otherwise it returns the client's list of supported objects.
        /// </summary>
        public List<CrmGatewayClassDefinition> GetSupportedObjects()
        {
            var result = CurrentConfiguration?.Client?.GetSupportedObjects();

            if (result?.HasErrors == true)
            {
                return null;
            }

            return result?.SupportedObjects;
        }

        #endregion
    }
}
