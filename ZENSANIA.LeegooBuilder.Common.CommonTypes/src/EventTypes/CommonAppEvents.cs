/*
 * Defines generic event-argument classes that hold one or two values, plus the application's Prism
 * PubSubEvent types, through which loosely coupled modules exchange messages. A publisher gets an
 * event from the Prism event aggregator by its class and calls Publish with a payload of the
 * generic argument's type, and each subscriber to that same class receives it. The classes add no
 * members, so the class itself is the channel key and the payload type is the contract. Events
 * with the same payload type, such as the many object-typed ones, stay separate channels.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using Prism.Events;
using System.Globalization;
using System.Windows.Media;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes
{
    /// <summary>
    /// Carries a single value set at construction. The getter only reads it, so the value cannot be
    /// replaced after the args are created, though a mutable reference type can still be changed
    /// through it.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        private T m_value;

        public EventArgs(T value)
        {
            m_value = value;
        }

        public T Value
        {
            get { return m_value; }
        }
    }

    /// <summary>
    /// Two-value variant with both fields readonly, so the pair is fixed at construction; Value1
    /// and Value2 return them in constructor order.
    /// </summary>
    public class EventArgs<T1, T2> : EventArgs
    {
        private readonly T1 _value1;
        private readonly T2 _value2;

        public EventArgs(T1 value1, T2 value2)
        {
            _value1 = value1;
            _value2 = value2;
        }

        public T1 Value1
        {
            get { return _value1; }
        }

        public T2 Value2
        {
            get { return _value2; }
        }
    }
}


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes
{
    /// <summary>
    /// Typed as object, so a subscriber must cast the payload to whatever the publisher sends; a
    /// wrong cast fails only at run time in the subscriber.
    /// </summary>
    public class SendCellTextToDocumentQueryConditionEditorViewModel : PubSubEvent<object>
    {
    }

    public class SendCellTextFromTxHelperBehaviorLostFocus : PubSubEvent<object>
    {
    }

    public class CreateNewEmptyProposalDocumentForTxHelperBehaviorEvent : PubSubEvent<object>
    {
    }

    public class HeaderFooterDeactivatedEvent : PubSubEvent<object>
    {
    }

    public class SaveEvent : PubSubEvent<object>
    {
    }

    public class InfoDialogEvent : PubSubEvent<InfoDialogEventArgs>
    {
    }

    public class LogOutEvent : PubSubEvent<object>
    {
    }

    public class ChangePassword : PubSubEvent<object>
    {
    }

    public class StatusChangedEvent : PubSubEvent<string>
    {
    }

    public class CultureChangedEvent : PubSubEvent<CultureInfo>
    {
    }

    public class BusyIndicatorEvent : PubSubEvent<BusyIndicatorState>
    {
    }

    public class DocumentGeneratorStatusChangedEvent : PubSubEvent<DocumentGeneratorClasses.TextMessage>
    {
    }

    public class QueryConditionChangedEvent : PubSubEvent<object>
    {
    }

    public class RibbonGetSelectedPageEvent : PubSubEvent<object>
    {
    }

    public class RibbonSetSelectedPageEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// The payload is an object array, so publishers and subscribers must agree on the number,
    /// order and types of its elements; nothing checks them.
    /// </summary>
    public class ViewModelActivatedEvent : PubSubEvent<object[]>
    {
    }

    public class ConfiguratorStatusChangedEvent
        : PubSubEvent<ConfiguratorClasses.ConfiguratorStatusMessage>
    {
    }

    /// <summary>
    /// The three tuple items are unnamed, so their meaning rests on the order in which the
    /// publisher fills them.
    /// </summary>
    public class SysCodesSmartRelodedEvent : PubSubEvent<Tuple<object, string, string>>
    {
    }

    public class ExecuteConfigurationTreeSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteConfigurationTreeRefreshDataEvent : PubSubEvent<object>
    {
    }

    public class ExecuteStretchConfigurationTreeListEvent : PubSubEvent<object>
    {
    }

    public class ChangeUserSettingsUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecutePriceListSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteConfigurationCalculationGridSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteToolMenuEditorTreeSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteQueryConditionTreeSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteQueryConditionsTableStructureTreePropertySmartUpdateEvent
        : PubSubEvent<object>
    {
    }

    public class ExecuteTableCellPropertySmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteTableRowPropertySmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteProjectTreeListRowPropertySmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteGridViewDocumentsRowPropertySmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteConfiguratorTreeSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class LoadPDFIntoViewerEvent : PubSubEvent<object>
    {
    }

    public class ViewerCaptionEvent : PubSubEvent<object>
    {
    }

    public class LoadExcelIntoSpreadSheetEvent : PubSubEvent<object>
    {
    }

    public class LoadImageIntoSpreadSheetEvent : PubSubEvent<object>
    {
    }

    public class ExecuteProposalGridRowPropertySmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class ExecuteExportProjectListEvent : PubSubEvent<object>
    {
    }

    public class ExecuteExportProposalListEvent : PubSubEvent<object>
    {
    }

    public class ExecuteTableRowTextElementTypeSmartUpdateEvent : PubSubEvent<object>
    {
    }

    public class WriteLineToScriptingEditorChangeEvent : PubSubEvent<string>
    {
    }

    public class ShowProgramEventCompilingError : PubSubEvent<object[]>
    {
    }


    /// <summary>
    /// A bool payload whose meaning is set by the subscribers; two publishes of the same value are
    /// delivered as separate events.
    /// </summary>
    public class UpdateConfiguratorAttributesEvent : PubSubEvent<bool>
    {
    }

    public class UpdateConfigurationTreeEvent : PubSubEvent<bool>
    {
    }

    public class UpdatePluginConfiguratorAttributesEvent : PubSubEvent<Guid>
    {
    }

    public class UpdatePluginConfigurationTreeEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// Delivers a List of SpecialRequirement by reference, so a subscriber that changes the list
    /// changes what the publisher and the other subscribers see.
    /// </summary>
    public class OpenSpecialRequirementsDialogOnClientEvent : PubSubEvent<List<SpecialRequirement>>
    {
    }

    /// <summary>
    /// Pairs a brush with a string. A SolidColorBrush is a WPF Freezable bound to the thread that
    /// created it, so one made off the UI thread must be frozen before a UI-thread subscriber uses
    /// it.
    /// </summary>
    public class AddOutputTextEvent : PubSubEvent<Tuple<SolidColorBrush, string>>
    {
    }

    public class ClearOutputTextEvent : PubSubEvent<bool>
    {
    }

    public class ConfiguratorLogicChangedEvent : PubSubEvent<object>
    {
    }

    public class ConstructionKitChangedEvent : PubSubEvent<object>
    {
    }

    public class SetActiveViewModelEvent : PubSubEvent<object>
    {
    }

    public class ResetUserSettingsEvent : PubSubEvent<object>
    {
    }

    public class DefaultUserSettingsEvent : PubSubEvent<object>
    {
    }

    public class SetSplashScreenStatusTextEvent : PubSubEvent<string>
    {
    }

    public class SetStatusBarTextEvent : PubSubEvent<string>
    {
    }

    public class ClearStatusBarTextEvent : PubSubEvent<object>
    {
    }

    public class CloseSplashScreenEvent : PubSubEvent<object>
    {
    }

    public class ReOpenSplashScreenEvent : PubSubEvent<object>
    {
    }

    public class RefreshCustomToolsEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// The string and bool carry no names, so publishers and subscribers must agree on what each
    /// means.
    /// </summary>
    public class SaveOrRestoreControlSettings : PubSubEvent<Tuple<string, bool>>
    {
    }

    /// <summary>
    /// Pairs a Proposal with a ProposalHistoryContext in one tuple, so both arrive in a single
    /// publish.
    /// </summary>
    public class AddProposalToHistoryEvent : PubSubEvent<Tuple<Proposal, ProposalHistoryContext>>
    {
    }

    public class ThemeHasChangedEvent : PubSubEvent<string>
    {
    }

    public class ThemeLoadedEvent : PubSubEvent<string>
    {
    }

    public class SetApplicationTitle : PubSubEvent<string>
    {
    }

    public class ShowAttributeInformationTextDialog : PubSubEvent<Tuple<object, bool>>
    {
    }

    public class LockProposalEvent : PubSubEvent<bool>
    {
    }

    public class ChangeProposalCompanyEvent : PubSubEvent<object>
    {
    }

    public class UpdateDocumentViewEvent : PubSubEvent<object>
    {
    }

    #region QueryConditionEvents

    public class QueryConditionBuilderEvent : PubSubEvent<object>
    {
    }

    public class QueryConditionBuilderRefreshEvent : PubSubEvent<object>
    {
    }

    public class QueryConditionBuilderFontColorCommandEvent : PubSubEvent<object>
    {
    }

    public class QueryConditionBuilderTextHighLightColorCommandEvent : PubSubEvent<object>
    {
    }

    /// <summary>
    /// Typed with the args class below, so subscribers read the selected IDs as properties instead
    /// of casting.
    /// </summary>
    public class UpdateProjectAndProposalEvent
        : PubSubEvent<UpdateProjectAndProposalEventArgs>
    {
    }

    /// <summary>
    /// Holds a project and a proposal selection as nullable Guids, so either may be null, plus a
    /// flag for the favorites repository.
    /// </summary>
    public class UpdateProjectAndProposalEventArgs
    {
        /// <summary>
        /// Only the two IDs are set here. ResetFavoritesRepository stays false unless the publisher
        /// sets it after construction, and null IDs are stored as given.
        /// </summary>
        public UpdateProjectAndProposalEventArgs(Guid? SelectedProjectID, Guid? SelectedProposalID)
        {
            this.SelectedProjectID = SelectedProjectID;
            this.SelectedProposalID = SelectedProposalID;
        }

        public Guid? SelectedProjectID { get; set; }
        public Guid? SelectedProposalID { get; set; }
        public bool ResetFavoritesRepository { get; set; }
    }

    public class SelectProposalFromProposalEditorViewEvent : PubSubEvent<object>
    {
    }

    public class PrintTextControlVieweDialogEvent : PubSubEvent<object>
    {
    }

    public class LoadInformationTextTextControlVieweDialogEvent : PubSubEvent<object>
    {
    }

    public class SelectTextInDocumentQueryConditionEditorView : PubSubEvent<object>
    {
    }

    public class ExecuteEditQueryConditionWizardEvent : PubSubEvent<object>
    {
    }

    public class SetProfileEvent : PubSubEvent<string>
    {
    }

    public class ExecuteInsertQueryConditionInQueryConditionWizardEvent : PubSubEvent<object>
    {
    }

    #endregion

    #region ToolsEvents

    public class ExpandToConfigurationTreeItemEvent
        : PubSubEvent<ExpandConfigurationTreeSettings>
    {
    }

    #endregion

    /// <summary>
    /// Carries one bool per publish. Nothing here keeps the last value, so a subscriber that
    /// registers later does not receive earlier publishes.
    /// </summary>
    public class SetLightModeEvent : PubSubEvent<bool>
    {
    }
}
