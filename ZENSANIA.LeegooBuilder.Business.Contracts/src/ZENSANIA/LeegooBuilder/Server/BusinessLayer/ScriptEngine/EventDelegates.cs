/*
 * Bundles the callbacks a script can use toward the client into one object: output, logging,
 * message box, busy indicator, waiting for a background worker, refreshing the configuration tree
 * or the selected proposal or project, and opening two dialogs. The constructor stores the twelve
 * delegates in get-only properties, so the set cannot change afterwards.
 * IScriptContext.EventDelegates exposes this object to scripts.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class EventDelegates
    {
        /// <summary>
        /// No argument is checked, so any property may hold null, and invoking a null delegate
        /// throws. Five of the parameters share the parameterless void signature, so lambdas or
        /// method groups passed in the wrong position still compile.
        /// </summary>
        public EventDelegates(
            WriteLineDelegate writeLineDelegate,
            AddLogDelegate addLogDelegate,
            InitializeBusyIndicatorDelegate initializeBusyIndicatorDelegate,
            ShowMessageBoxDelegate showMessageBoxDelegate,
            ShowBusyIndicatorDelegate showBusyIndicatorDelegate,
            HideBusyIndicatorDelegate hideBusyIndicatorDelegate,
            WaitForBackgoundWorkerToBeFinishedDelegate waitForBackgoundWorkerToBeFinishedDelegate,
            UpdateConfigurationTreeOnClientDelegate updateConfigurationTreeOnClientDelegate,
            OpenSpecialRequirementsDialogOnClientDelegate openSpecialRequirementsDialogOnClientDelegate,
            OpenConfiguratorAttributeSelectorDialogOnClientDelegate openConfiguratorAttributeSelectorDialogOnClientDelegate,
            UpdateSelectedProposalInProposalListDelegate updateSelectedProposalInProposalListDelegate,
            UpdateSelectedProjectInProjectListDelegate updateSelectedProjectInProjectListDelegate)
        {
            WriteLineDelegate = writeLineDelegate;
            AddLogDelegate = addLogDelegate;
            InitializeBusyIndicatorDelegate = initializeBusyIndicatorDelegate;
            ShowMessageBoxDelegate = showMessageBoxDelegate;
            ShowBusyIndicatorDelegate = showBusyIndicatorDelegate;
            HideBusyIndicatorDelegate = hideBusyIndicatorDelegate;
            WaitForBackgoundWorkerToBeFinishedDelegate = waitForBackgoundWorkerToBeFinishedDelegate;
            UpdateConfigurationTreeOnClientDelegate = updateConfigurationTreeOnClientDelegate;
            OpenSpecialRequirementsDialogOnClientDelegate = openSpecialRequirementsDialogOnClientDelegate;
            OpenConfiguratorAttributeSelectorDialogOnClientDelegate = openConfiguratorAttributeSelectorDialogOnClientDelegate;
            UpdateSelectedProposalInProposalListDelegate = updateSelectedProposalInProposalListDelegate;
            UpdateSelectedProjectInProjectListDelegate = updateSelectedProjectInProjectListDelegate;
        }

        public WriteLineDelegate WriteLineDelegate { get; }
        public AddLogDelegate AddLogDelegate { get; }
        /// <summary>
        /// The only callback that returns a value. If several handlers are combined into it, only
        /// the last handler's bool comes back.
        /// </summary>
        public InitializeBusyIndicatorDelegate InitializeBusyIndicatorDelegate { get; }
        public ShowMessageBoxDelegate ShowMessageBoxDelegate { get; }
        public ShowBusyIndicatorDelegate ShowBusyIndicatorDelegate { get; }
        public HideBusyIndicatorDelegate HideBusyIndicatorDelegate { get; }
        public WaitForBackgoundWorkerToBeFinishedDelegate WaitForBackgoundWorkerToBeFinishedDelegate { get; }
        public UpdateConfigurationTreeOnClientDelegate UpdateConfigurationTreeOnClientDelegate { get; }
        public UpdateSelectedProposalInProposalListDelegate UpdateSelectedProposalInProposalListDelegate { get; }
        public UpdateSelectedProjectInProjectListDelegate UpdateSelectedProjectInProjectListDelegate { get; }
        public OpenSpecialRequirementsDialogOnClientDelegate OpenSpecialRequirementsDialogOnClientDelegate { get; }
        /// <summary>
        /// Its result comes through an out parameter, so a caller needs a local variable to receive
        /// the output arguments.
        /// </summary>
        public OpenConfiguratorAttributeSelectorDialogOnClientDelegate OpenConfiguratorAttributeSelectorDialogOnClientDelegate { get; }
    }
}
