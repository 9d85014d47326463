/*
 * Forwards each client-facing operation (status and splash texts, busy indicator, message boxes,
 * exception dialogs, configurator and document generator updates, script output, dialogs and
 * server events) to the duplex callback channel of the client whose request created the instance.
 * The channel is captured once in the constructor and never changes, so an instance is tied to one
 * client session. Each method passes its arguments through unchanged. Where a method returns a
 * value, that value is the one the client sends back.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public sealed partial class ClientCommunicationServiceThinClient : IClientCommunicationService
    {
        /// <summary>
        /// Set only in the constructor and readonly, so every call on this instance reaches the
        /// same client; the CallbackChannel property simply exposes it.
        /// </summary>
        private readonly IClientCommunicationService callbackChannel;

        private IClientCommunicationService CallbackChannel
        {
            get { return callbackChannel; }
        }

        public ClientCommunicationServiceThinClient()
        {
            // OperationContext.Current is only set while a WCF operation is running, so
            // constructing this class outside a service call throws a NullReferenceException here.
            this.callbackChannel = OperationContext.Current.GetCallbackChannel<IClientCommunicationService>();
        }

        public void ChangeStatus(string statusText)
        {
            CallbackChannel.ChangeStatus(statusText);
        }

        /// <summary>
        /// The params array is handed on as one array, so the client receives the substitutions in
        /// the order the caller gave them.
        /// </summary>
        public void ChangeSplashScreenText(string termId, params object[] substitutions)
        {
            CallbackChannel.ChangeSplashScreenText(termId, substitutions);
        }

        public void ChangeStatusBarText(string termId, params object[] substitutions)
        {
            CallbackChannel.ChangeStatusBarText(termId, substitutions);
        }

        public void ClearStatusBarText()
        {
            CallbackChannel.ClearStatusBarText();
        }

        /// <summary>
        /// With the defaults, a call passes translate as false.
        /// </summary>
        public void SetBusyIndicator(BusyIndicatorState state, bool translate = false)
        {
            CallbackChannel.SetBusyIndicator(state, translate);
        }

        public void SetBusyIndicator(BusyIndicatorState state, TermIdParameterInfo termIdParameterInfo)
        {
            CallbackChannel.SetBusyIndicator(state, termIdParameterInfo);
        }

        /// <summary>
        /// The defaults mean a bare call shows an OK-only box with no icon and OK as the default
        /// result; the returned button is the one chosen on the client.
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption = null, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.OK,
                                               bool translateString = false)
        {
            return CallbackChannel.ShowMessageBox(messageBoxText, caption, button, icon, defaultResult, translateString);
        }

        /// <summary>
        /// Uses the field directly rather than the property; both refer to the same channel.
        /// </summary>
        public void ShowExceptionDialog(Exception exception, bool quitButtonClosesApplication = false, bool saveErrorReport = false, string customTitle = null, string customDescription = null)
        {
            callbackChannel.ShowExceptionDialog(exception, quitButtonClosesApplication, saveErrorReport, customTitle, customDescription);
        }

        public void UpdateDocumentGeneratorStatus(TextMessage statusText)
        {
            CallbackChannel.UpdateDocumentGeneratorStatus(statusText);
        }

        public void UpdateConfiguratorStatus(ConfiguratorStatusMessage statusMessage)
        {
            CallbackChannel.UpdateConfiguratorStatus(statusMessage);
        }

        public void WriteLineToScriptingEditorOutput(string text)
        {
            CallbackChannel.WriteLineToScriptingEditorOutput(text);
        }

        public void ShowProgramEventCompilingError(ProgramEventTypes programEventType, ScriptExecuteResult scriptExecuteResult)
        {
            CallbackChannel.ShowProgramEventCompilingError(programEventType, scriptExecuteResult);
        }

        public void UpdateConfiguratorAttributesOnClient()
        {
            CallbackChannel.UpdateConfiguratorAttributesOnClient();
        }

        public void UpdateConfigurationTreeOnClient()
        {
            CallbackChannel.UpdateConfigurationTreeOnClient();
        }

        public void OpenSpecialRequirementsDialogOnClient(List<SpecialRequirement> specialRequirements)
        {
            CallbackChannel.OpenSpecialRequirementsDialogOnClient(specialRequirements);
        }


        /// <summary>
        /// The payload is typed as object, so whatever is passed must be something the callback
        /// channel can serialize.
        /// </summary>
        public void PublishServerEvent(string eventName, object payload)
        {
            CallbackChannel.PublishServerEvent(eventName, payload);
        }

        /// <summary>
        /// Returns the result the client produces for the duplicate-proposal dialog shown with the
        /// given data.
        /// </summary>
        public ImportProposalDuplicateDialogResult ShowDuplicateProposalDialog(ImportProposalDuplicateDialogData data)
        {
            return CallbackChannel.ShowDuplicateProposalDialog(data);
        }

    }
}
