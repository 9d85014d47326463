/*
 * Bundles eight callbacks handed to script execution: output, busy-indicator initialization, show
 * and hide, message boxes, waiting for a background worker, tree refresh, and the
 * special-requirements dialog. Every property is getter-only and set once in the constructor, so
 * the bundle cannot be changed after creation.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class EventDelegates
    {
        /// <summary>
        /// No argument is checked, so any delegate may be null and callers must test before
        /// invoking.
        /// </summary>
        public EventDelegates(WriteLineDelegate writeLineDelegate, InitializeBusyIndicatorDelegate initializeBusyIndicatorDelegate, ShowMessageBoxDelegate showMessageBoxDelegate,
                              ShowBusyIndicatorDelegate showBusyIndicatorDelegate, HideBusyIndicatorDelegate hideBusyIndicatorDelegate,
                              WaitForBackgoundWorkerToBeFinishedDelegate waitForBackgoundWorkerToBeFinishedDelegate, UpdateConfigurationTreeOnClientDelegate updateConfigurationTreeOnClientDelegate,
                              OpenSpecialRequirementsDialogOnClientDelegate openSpecialRequirementsDialogOnClientDelegate)
        {
            WriteLineDelegate = writeLineDelegate;
            InitializeBusyIndicatorDelegate = initializeBusyIndicatorDelegate;
            ShowMessageBoxDelegate = showMessageBoxDelegate;
            ShowBusyIndicatorDelegate = showBusyIndicatorDelegate;
            HideBusyIndicatorDelegate = hideBusyIndicatorDelegate;
            WaitForBackgoundWorkerToBeFinishedDelegate = waitForBackgoundWorkerToBeFinishedDelegate;
            UpdateConfigurationTreeOnClientDelegate = updateConfigurationTreeOnClientDelegate;
            OpenSpecialRequirementsDialogOnClientDelegate = openSpecialRequirementsDialogOnClientDelegate;
        }

        public WriteLineDelegate WriteLineDelegate { get; }

        public InitializeBusyIndicatorDelegate InitializeBusyIndicatorDelegate { get; }

        public ShowMessageBoxDelegate ShowMessageBoxDelegate { get; }

        public ShowBusyIndicatorDelegate ShowBusyIndicatorDelegate { get; }

        public HideBusyIndicatorDelegate HideBusyIndicatorDelegate { get; }

        public WaitForBackgoundWorkerToBeFinishedDelegate WaitForBackgoundWorkerToBeFinishedDelegate { get; }

        public UpdateConfigurationTreeOnClientDelegate UpdateConfigurationTreeOnClientDelegate { get; }

        public OpenSpecialRequirementsDialogOnClientDelegate OpenSpecialRequirementsDialogOnClientDelegate { get; }
    }
}
