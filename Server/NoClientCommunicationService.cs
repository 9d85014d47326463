// Stand-in for the connected client: the desktop client (a host program, not in this repo) hands the server an
// IClientCommunicationService per call over its WCF callback channel. The start has no client, so status and busy
// messages go nowhere, message boxes give their default answer, and file and dialog requests get no file or answer.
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
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.Start
{
    /// <summary>
    /// Each member either does nothing or returns an answer computed from its arguments alone. The
    /// class has no fields, so calls share no state and their order does not matter.
    /// </summary>
    public class NoClientCommunicationService : IClientCommunicationService
    {
        // Nothing is shown; the answers say what a client would have shown: any result, and a failed one.
        public bool ShowAll(OperationResult result) => result != null;

        /// <summary>
        /// A null result gives false; otherwise the answer is the negation of Successful, so a
        /// failed OperationResult gives true and a successful one gives false.
        /// </summary>
        public bool ShowError(OperationResult result) => result != null && !result.Successful;

        /// <summary>
        /// Status, splash screen and status bar texts are dropped together with their termId
        /// substitutions, so no term is looked up here.
        /// </summary>
        public void ChangeStatus(string statusText) { }

        public void ChangeSplashScreenText(string termId, params object[] substitutions) { }

        public void ChangeStatusBarText(string termId, params object[] substitutions) { }

        public void ClearStatusBarText() { }

        /// <summary>
        /// Neither SetBusyIndicator overload keeps the state, so the UpdateBusyIndicator and
        /// HideBusiIndicator calls below have nothing to act on.
        /// </summary>
        public void SetBusyIndicator(BusyIndicatorState state, bool translate = false) { }

        /// <summary>
        /// Returns at once; there is no message loop to pump.
        /// </summary>
        public void DoEvents() { }

        public void SetBusyIndicator(BusyIndicatorState state, TermIdParameterInfo termIdParameterInfo) { }

        public void UpdateBusyIndicator(string text, int? percentage = null) { }

        public void UpdateBusyIndicator(TermIdParameterInfo termIdParameterInfo) { }

        public void HideBusiIndicator(bool hide) { }

        public MessageBoxResult ShowMessageBox( string messageBoxText, string? caption = null, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.OK, bool translateString = false )
        {
            // The caller's defaultResult comes back unchanged whatever buttons were asked for: a
            // call with MessageBoxButton.YesNo that leaves defaultResult unset still gets
            // MessageBoxResult.OK.
            return defaultResult;
        }

        /// <summary>
        /// The exception is neither shown nor rethrown, and saveErrorReport writes no report here.
        /// </summary>
        public void ShowExceptionDialog(Exception exception, bool quitButtonClosesApplication = false, bool saveErrorReport = false, string? customTitle = null, string? customDescription = null) { }

        /// <summary>
        /// Neither overload runs a file; the modal flag has no effect.
        /// </summary>
        public void ExecuteFileOnClient(ClientFile clientFile, bool modal = false) { }

        public void ExecuteFileOnClient(string fileNameOnClient, bool modal = false) { }

        public bool SaveFileAsOnClient( ClientFile clientFile, ClientFileHandlerSaveDialogParameters options, out string selectedFileName)
        {
            // The out name is null and the result is false, so a caller sees no file chosen and
            // nothing saved.
            selectedFileName = default;
            return default;
        }

        public bool SaveFileOnClient(ClientFile clientFile)
        {
            // Always false.
            return default;
        }

        public ClientFile LoadFileOnClient(string fileNameOnClient)
        {
            // Always null, so callers get no ClientFile to read.
            return default;
        }

        public ClientFile LoadFileOnClientUsingDialog(string fileName, ClientFileHandlerOpenDialogParameters options)
        {
            // Null as well; the dialog options are ignored.
            return default;
        }

        /// <summary>
        /// The status and refresh notifications from here to UpdateSelectedProjectInProjectList are
        /// dropped, so any list, grid or tree they name stays as it was.
        /// </summary>
        public void UpdateDocumentGeneratorStatus(TextMessage statusText) { }

        public void UpdateConfiguratorStatus(ConfiguratorStatusMessage statusText) { }

        public void UpdateSysCodes(string dataGroup, string language) { }

        public void WriteLineToScriptingEditorOutput(string text) { }

        public void WriteLineToFuzzyScriptEditorOutput(string text) { }

        public void UpdateConfiguratorAttributesOnClient(bool mustReloadGlobalAttributes = false) { }

        public void UpdateConfigurationTreeOnClient() { }

        public void UpdateSelectedProposalInProposalList() { }

        public void UpdateSelectedProjectInProjectList() { }

        public void AddProjectToProjectList(Guid internalProjectId) { }

        public void UpdateCalculationGrid() { }

        public void SmartUpdateCalculationGrid() { }

        public void OpenSpecialRequirementsDialogOnClient(List<SpecialRequirement> specialRequirements) { }

        /// <summary>
        /// The payload is dropped, so no subscriber receives the event through this class.
        /// </summary>
        public void PublishServerEvent(string eventName, object payload = null) { }

        public void ShowProgramEventCompilingError(ProgramEventTypes programEventType, ScriptExecuteResult scriptExecuteResult) { }

        public ImportProposalDuplicateDialogResult ShowDuplicateProposalDialog(ImportProposalDuplicateDialogData data)
        {
            // Returns the default value of the result type, whatever the data holds.
            return default;
        }

        public AskUserForExternalCredentialsReturnArgs AskUserForExternalCredentials(AskUserForExternalCredentialsArgs inputParameters)
        {
            // Returns the default value of the return type; no credentials are asked for.
            return default;
        }

        public void UpdateTravelModeIndicator(List<TravelModeProgressDetailItemInfo> progressDetailItemInfos) { }

        public void UpdateDatabaseAndServerInStatusBar() { }

        public void OpenConfiguratorAttributeSelectorDialogOnClient(OpenConfiguratorAttributeSelectorDialogInputArgs inpArgs, out OpenConfiguratorAttributeSelectorDialogOutputArgs outArgs)
        {
            // The out argument gets the default value of its type, since the method must assign it
            // before returning.
            outArgs = default;
        }

        public void SetProposalViewOnlyOnClient() { }

        public IUserDialogResponse ShowDialog(UserDialogRequestForm form)
        {
            // The return type is an interface, so the answer is null.
            return default;
        }

        public void MakeProposalVisible(Proposal proposal) { }

        public void UpdateCustomTablesSqlQueryInfoMessage(CustomTablesSqlQueryInfoMessage infoMessage) { }

        public void UpdateDocumentCreatorStatus(GenerationLog log) { }

        public void UpdateProjectList(UpdateProjectListParameters parameters) { }

        public void UpdateProposalList(UpdateProposalListParameters parameters) { }

        public void NotifyExternalDebugModeEnabled(string assemblyFileName) { }
    }
}
