using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    /// <summary>
    /// The rest of IClientCommunicationService: like the first part, each call goes unchanged to the client's callback channel.
    /// </summary>
    public sealed partial class ClientCommunicationServiceThinClient
    {
        public bool ShowAll(ZENSANIA.DataTransfer.DTO.Common.OperationResult result) => CallbackChannel.ShowAll(result);

        public bool ShowError(ZENSANIA.DataTransfer.DTO.Common.OperationResult result) => CallbackChannel.ShowError(result);

        public void DoEvents() => CallbackChannel.DoEvents();

        public void UpdateBusyIndicator(string text, int? percentage = null) => CallbackChannel.UpdateBusyIndicator(text, percentage);

        public void UpdateBusyIndicator(TermIdParameterInfo termIdParameterInfo) => CallbackChannel.UpdateBusyIndicator(termIdParameterInfo);

        public void HideBusiIndicator(bool hide) => CallbackChannel.HideBusiIndicator(hide);

        public void ExecuteFileOnClient(ClientFile clientFile, bool modal = false) => CallbackChannel.ExecuteFileOnClient(clientFile, modal);

        public void ExecuteFileOnClient(string fileNameOnClient, bool modal = false) => CallbackChannel.ExecuteFileOnClient(fileNameOnClient, modal);

        public bool SaveFileAsOnClient(ClientFile clientFile, ClientFileHandlerSaveDialogParameters options, out string selectedFileName)
            => CallbackChannel.SaveFileAsOnClient(clientFile, options, out selectedFileName);

        public bool SaveFileOnClient(ClientFile clientFile) => CallbackChannel.SaveFileOnClient(clientFile);

        public ClientFile LoadFileOnClient(string fileNameOnClient) => CallbackChannel.LoadFileOnClient(fileNameOnClient);

        public ClientFile LoadFileOnClientUsingDialog(string fileName, ClientFileHandlerOpenDialogParameters options)
            => CallbackChannel.LoadFileOnClientUsingDialog(fileName, options);

        public void UpdateSysCodes(string dataGroup, string language) => CallbackChannel.UpdateSysCodes(dataGroup, language);

        public void WriteLineToFuzzyScriptEditorOutput(string text) => CallbackChannel.WriteLineToFuzzyScriptEditorOutput(text);

        public void UpdateConfiguratorAttributesOnClient(bool mustReloadGlobalAttributes = false)
            => CallbackChannel.UpdateConfiguratorAttributesOnClient(mustReloadGlobalAttributes);

        public void UpdateSelectedProposalInProposalList() => CallbackChannel.UpdateSelectedProposalInProposalList();

        public void UpdateSelectedProjectInProjectList() => CallbackChannel.UpdateSelectedProjectInProjectList();

        public void AddProjectToProjectList(Guid internalProjectId) => CallbackChannel.AddProjectToProjectList(internalProjectId);

        public void UpdateCalculationGrid() => CallbackChannel.UpdateCalculationGrid();

        public void SmartUpdateCalculationGrid() => CallbackChannel.SmartUpdateCalculationGrid();

        public AskUserForExternalCredentialsReturnArgs AskUserForExternalCredentials(AskUserForExternalCredentialsArgs inputParameters)
            => CallbackChannel.AskUserForExternalCredentials(inputParameters);

        public void UpdateTravelModeIndicator(List<TravelModeProgressDetailItemInfo> progressDetailItemInfos)
            => CallbackChannel.UpdateTravelModeIndicator(progressDetailItemInfos);

        public void UpdateDatabaseAndServerInStatusBar() => CallbackChannel.UpdateDatabaseAndServerInStatusBar();

        public void OpenConfiguratorAttributeSelectorDialogOnClient(OpenConfiguratorAttributeSelectorDialogInputArgs inpArgs, out OpenConfiguratorAttributeSelectorDialogOutputArgs outArgs)
            => CallbackChannel.OpenConfiguratorAttributeSelectorDialogOnClient(inpArgs, out outArgs);

        public void SetProposalViewOnlyOnClient() => CallbackChannel.SetProposalViewOnlyOnClient();

        public IUserDialogResponse ShowDialog(UserDialogRequestForm form) => CallbackChannel.ShowDialog(form);

        public void MakeProposalVisible(Proposal proposal) => CallbackChannel.MakeProposalVisible(proposal);

        public void UpdateCustomTablesSqlQueryInfoMessage(CustomTablesSqlQueryInfoMessage infoMessage)
            => CallbackChannel.UpdateCustomTablesSqlQueryInfoMessage(infoMessage);

        public void UpdateDocumentCreatorStatus(GenerationLog log) => CallbackChannel.UpdateDocumentCreatorStatus(log);

        public void UpdateProjectList(UpdateProjectListParameters parameters) => CallbackChannel.UpdateProjectList(parameters);

        public void UpdateProposalList(UpdateProposalListParameters parameters) => CallbackChannel.UpdateProposalList(parameters);

        public void NotifyExternalDebugModeEnabled(string assemblyFileName) => CallbackChannel.NotifyExternalDebugModeEnabled(assemblyFileName);
    }
}
