using ZENSANIA.DataTransfer.Interface;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ServersideDialogInvokeHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Client communication service.
/// </summary>
public interface IClientCommunicationService : IResultValidatorService
{
    /// <summary>
    /// Change splash screen text for the status change.
    /// </summary>
    /// <param name="statusText">StatusText.</param>
    void ChangeStatus(string statusText);

    /// <summary>
    /// Changes the splashscreen's text dynamically.
    /// </summary>
    /// <param name="termId">The id of the term.</param>
    /// <param name="substitutions">Substitutions (optional).</param>
    void ChangeSplashScreenText(string termId, params object[] substitutions);

    /// <summary>
    /// Changes the status bar's text dynamically.
    /// </summary>
    /// <param name="termId">The id of the term.</param>
    /// <param name="substitutions">Substitutions (optional).</param>
    void ChangeStatusBarText(string termId, params object[] substitutions);

    /// <summary>
    /// Clears the status bar text.
    /// </summary>
    void ClearStatusBarText();

    /// <summary>
    /// Changes the busyindicator stage.
    /// </summary>
    /// <param name="state">Busy indicator state.</param>
    /// <param name="translate">
    /// Determines whether translations should be performed.</param>
    void SetBusyIndicator(BusyIndicatorState state, bool translate = false);

    /// <summary>
    /// Triggers a DoEvents on the client. Perfoms all events in the queue.
    /// </summary>
    void DoEvents();

    /// <summary>
    /// Changes the busyindicator stage.
    /// </summary>
    /// <param name="state">Busy indicator state.</param>
    /// <param name="termIdParameterInfo">TermIdParameterInfo.</param>
    void SetBusyIndicator(BusyIndicatorState state, TermIdParameterInfo termIdParameterInfo);

    /// <summary>
    /// Update busyindidactor.
    /// </summary>
    /// <param name="text">Text to show.</param>
    /// <param name="percentage">percentage use only to estimate.</param>
    void UpdateBusyIndicator(string text, int? percentage = null);

    /// <summary>
    /// Update busyindidactor.
    /// </summary>
    /// <param name="termIdParameterInfo">TermIdParameterInfo.</param>
    void UpdateBusyIndicator(TermIdParameterInfo termIdParameterInfo);

    /// <summary>
    /// Hides the busy indicator.
    /// </summary>
    /// <param name="hide">Hide busy indicator.</param>
    void HideBusiIndicator(bool hide);

    /// <summary>
    /// Shows a message box on the client.
    /// </summary>
    /// <param name="messageBoxText">Message text</param>
    /// <param name="caption">Caption for the dialog</param>
    /// <param name="button">Buttons to be used</param>
    /// <param name="icon">Icon to use</param>
    /// <param name="defaultResult">Default result of calculation</param>
    /// <param name="translateString">Should the supplied message text be translated</param>
    MessageBoxResult ShowMessageBox(
        string messageBoxText,
        string? caption = null,
        MessageBoxButton button = MessageBoxButton.OK,
        MessageBoxImage icon = MessageBoxImage.None,
        MessageBoxResult defaultResult = MessageBoxResult.OK,
        bool translateString = false
    );

    /// <summary>
    /// Shows the client exception dialog.
    /// </summary>
    /// <param name="exception">The exception.</param>
    /// <param name="quitButtonClosesApplication">if set to <c>true</c> [quit button closes application].</param>
    /// <param name="saveErrorReport">if set to <c>true</c> [save error report].</param>
    /// <param name="customTitle">The custom title.</param>
    /// <param name="customDescription">The custom description.</param>
    void ShowExceptionDialog(Exception exception, bool quitButtonClosesApplication = false, bool saveErrorReport = false, string? customTitle = null, string? customDescription = null);

    /// <summary>
    /// Executes a file on the client.
    /// </summary>
    /// <param name="clientFile">The client file.</param>
    /// <param name="modal">Execute modal.</param>
    void ExecuteFileOnClient(ClientFile clientFile, bool modal = false);

    /// <summary>
    /// Executes a file on the client.
    /// </summary>
    /// <param name="fileNameOnClient">File name on the client.</param>
    /// <param name="modal">Execute modal.</param>
    void ExecuteFileOnClient(string fileNameOnClient, bool modal = false);

    /// <summary>
    /// Saves a file on the client using a save dialog.
    /// </summary>
    /// <param name="clientFile">The client file.</param>
    /// <param name="options">Dialog options.</param>
    /// <param name="selectedFileName">The selected file name.</param>
    bool SaveFileAsOnClient(
        ClientFile clientFile,
        ClientFileHandlerSaveDialogParameters options,
        out string selectedFileName);

    /// <summary>
    /// Saves a file on the client.
    /// </summary>
    /// <param name="clientFile">The client file.</param>
    bool SaveFileOnClient(ClientFile clientFile);

    /// <summary>
    /// Loads a file on the client.
    /// </summary>
    /// <param name="fileNameOnClient">File name on the client.</param>
    ClientFile LoadFileOnClient(string fileNameOnClient);

    /// <summary>
    /// Loads a file on the client using an open dialog.
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <param name="options">Dialog options.</param>
    ClientFile LoadFileOnClientUsingDialog(string fileName, ClientFileHandlerOpenDialogParameters options);

    /// <summary>
    /// Updates the document generator status on client.
    /// </summary>
    void UpdateDocumentGeneratorStatus(TextMessage statusText);

    /// <summary>
    /// Updates the configuration status bar on client.
    /// </summary>
    /// <param name="statusText">Status text.</param>
    void UpdateConfiguratorStatus(ConfiguratorStatusMessage statusText);

    /// <summary>
    /// Update the language dependent translations on the client for a specific data group.
    /// </summary>
    /// <param name="dataGroup">The data group name.</param>
    /// <param name="language">The language code.</param>
    void UpdateSysCodes(string dataGroup, string language);

    /// <summary>
    /// Writes a line to scripting editor output.
    /// </summary>
    /// <param name="text">Text.</param>
    void WriteLineToScriptingEditorOutput(string text);

    /// <summary>
    /// Writes a line to fuzzyscript editor output.
    /// </summary>
    /// <param name="text">Text.</param>
    void WriteLineToFuzzyScriptEditorOutput(string text);

    /// <summary>
    /// Raise an event on the client to update attributes with definition.
    /// </summary>
    /// <param name="mustReloadGlobalAttributes">Forces a complete reload of global attribute instead of a selective
    /// update of only the synchronized global ones that belong to the current configuration item.</param>
    void UpdateConfiguratorAttributesOnClient(bool mustReloadGlobalAttributes = false);

    /// <summary>
    /// Raise an event on the client to refresh the configuration tree.
    /// </summary>
    void UpdateConfigurationTreeOnClient();

    /// <summary>
    /// Updates the selected proposal in proposal list.
    /// </summary>
    void UpdateSelectedProposalInProposalList();

    /// <summary>
    /// Updates the selected project in project list.
    /// </summary>
    void UpdateSelectedProjectInProjectList();

    /// <summary>
    /// Add project to project list.
    /// </summary>
    /// <param name="internalProjectId">Project request id.</param>
    void AddProjectToProjectList(Guid internalProjectId);

    /// <summary>
    /// Triggers updating the calculation grid in the client by reloading the calculation list.
    /// </summary>
    void UpdateCalculationGrid();

    /// <summary>
    /// Triggers updating the calculation grid in the client by reloading
    /// the calculation list with a smart (a more selective) event.
    /// </summary>
    void SmartUpdateCalculationGrid();

    /// <summary>
    /// Opens Special requirements dialog on client.
    /// </summary>
    /// <param name="specialRequirements">SpecialRequirements.</param>
    void OpenSpecialRequirementsDialogOnClient(List<SpecialRequirement> specialRequirements);


    /// <summary>
    /// Publish a server event for all clients.
    /// </summary>
    /// <param name="eventName">EventName.</param>
    /// <param name="payload">Payload.</param>
    void PublishServerEvent(string eventName, object payload = null);

    /// <summary>
    /// Shows an error dialog if a compiling error occures.
    /// </summary>
    /// <param name="programEventType">Instruction of the scripting event.</param>
    /// <param name="scriptExecuteResult">Result of the compiled script.</param>
    void ShowProgramEventCompilingError(ProgramEventTypes programEventType, ScriptExecuteResult scriptExecuteResult);

    /// <summary>
    /// Shows the dialog for a duplicate proposal on import.
    /// </summary>
    /// <param name="data">Dialog data.</param>
    ImportProposalDuplicateDialogResult ShowDuplicateProposalDialog(ImportProposalDuplicateDialogData data);

    /// <summary>
    /// Opens a dialog for the user to as for a credential, alternatively
    /// there is another URL to ask fpr credentials.
    /// </summary>
    /// <param name="inputParameters">The input parameters.</param>
    AskUserForExternalCredentialsReturnArgs AskUserForExternalCredentials(AskUserForExternalCredentialsArgs inputParameters);

    /// <summary>
    /// Update the travel mode indicator on the client.
    /// </summary>
    /// <param name="progressDetailItemInfos">The result list.</param>
    void UpdateTravelModeIndicator(List<TravelModeProgressDetailItemInfo> progressDetailItemInfos);

    /// <summary>
    /// Updates the database and server in the status bar of the client.
    /// </summary>
    void UpdateDatabaseAndServerInStatusBar();

    /// <summary>
    /// Opens the configurator attribute selector dialog on the client.
    /// </summary>
    /// <param name="inpArgs">Input arguments.</param>
    /// <param name="outArgs">Output arguments.</param>
    void OpenConfiguratorAttributeSelectorDialogOnClient(OpenConfiguratorAttributeSelectorDialogInputArgs inpArgs, out OpenConfiguratorAttributeSelectorDialogOutputArgs outArgs);

    /// <summary>
    /// Sets the proposal to view only on the client.
    /// </summary>
    void SetProposalViewOnlyOnClient();

    /// <summary>
    /// Shows a dialog on the client.
    /// </summary>
    /// <param name="form">The dialog request form.</param>
    /// <returns>The response of the user.</returns>
    IUserDialogResponse ShowDialog(UserDialogRequestForm form);

    /// <summary>
    /// Makes the proposal visible on client proposal list.
    /// </summary>
    /// <param name="proposal">The Proposal.</param>
    void MakeProposalVisible(Proposal proposal);

    /// <summary>
    /// Updates the custom tables sql query information message on all clients.
    /// </summary>
    /// <param name="infoMessage">The custom tables sql query information message.</param>
    void UpdateCustomTablesSqlQueryInfoMessage(CustomTablesSqlQueryInfoMessage infoMessage);

    /// <summary>
    /// Updates the Document Creator status.
    /// </summary>
    /// <param name="log">The generation log entry</param>
    void UpdateDocumentCreatorStatus(GenerationLog log);

    /// <summary>
    /// Updates the project list.
    /// </summary>
    /// <param name="parameters">Update parameters.</param>
    void UpdateProjectList(UpdateProjectListParameters parameters);

    /// <summary>
    /// Updates the proposal list.
    /// </summary>
    /// <param name="parameters">Update parameters.</param>
    void UpdateProposalList(UpdateProposalListParameters parameters);

    /// <summary>
    /// Notifies user about external debug mode.
    /// </summary>
    /// <param name="assemblyFileName">Assembly file name.</param>
    void NotifyExternalDebugModeEnabled(string assemblyFileName);
}
