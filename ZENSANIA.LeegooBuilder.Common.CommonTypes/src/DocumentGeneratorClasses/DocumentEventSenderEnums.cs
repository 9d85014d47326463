/*
 * Enumerates the senders that tell where a document-generator event came from: creating, loading,
 * saving, printing, exporting and importing documents, the text-editor commands, and messages
 * passed between view models and the TxHelperBehavior. No two members share a number, and the
 * numbers run without gaps from 1 to 95, so each number maps back to exactly one name. Renumbering
 * existing members changes what a number already in use means.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Static holder, so the enum is written as DocumentEventSenderEnums.EventSender.
    /// </summary>
    public static class DocumentEventSenderEnums
    {
        /// <summary>
        /// Auflistung der Sender für das DocumentGenerator-Event im Zusammenhang mit dem Erstellen,
        /// Laden und Speichern der ProposalText.RTF-Daten
        /// </summary>
        [Flags]
        public enum EventSender
        {
            /// <summary>
            /// Values 1 to 6 mark creating a proposal document, text module, repetition area,
            /// template set header, component document or element document.
            /// </summary>
            CreateProposalDocument = 1,
            CreateTextModulItem = 2,
            CreateTextRepetitionAreaItem = 3,
            CreateTemplateSetHeaderItem = 4,
            CreateComponentDocument = 5,
            CreateElementDocument = 6,

            /// <summary>
            /// Values 7 to 10 mark printing, file export and import, and sending by e-mail.
            /// </summary>
            PrintDocument = 7,
            ExportToFile = 8,
            ImportFromFile = 9,
            SendEMail = 10,

            /// <summary>
            /// Values 11 to 16 repeat the creation group for saving, in the same order, so each
            /// save value is its create value plus 10. For example, CreateComponentDocument is 5
            /// and SaveComponentDocument is 15.
            /// </summary>
            SaveProposalDocument = 11,
            SaveTextModulItem = 12,
            SaveTextRepetitionAreaItem = 13,
            SaveTemplateSetHeaderItem = 14,
            SaveComponentDocument = 15,
            SaveElementDocument = 16,
            ClearDocument = 17,
            ActivedRowToTxHelperBehavior = 18,
            ActivedCellToTxHelperBehavior = 19,
            /// <summary>
            /// Values 20 to 38 are editor commands for formatting, inserting and deleting content,
            /// the clipboard, undo and redo, and the table dialog.
            /// </summary>
            FontColorCommand = 20,
            TextHighLightColorCommand = 21,
            ParagraphFormattingCommand = 22,
            InsertImageCommand = 23,
            InsertSymbolCommand = 24,
            FontCharacterFormattingCommand = 25,
            InsertTableCommand = 26,
            TableFormattingCommand = 27,
            ControlCharacterCommand = 28,
            BulletFormattingCommand = 29,
            InsertSubstituteFieldCommand = 30,
            DeleteSubstituteFieldCommand = 31,
            NewCommand = 32,
            CutCommand = 33,
            CopyCommand = 34,
            PasteCommand = 35,
            UndoCommand = 36,
            RedoCommand = 37,
            ShowTableDialog = 38,
            SendCellTextFromTxHelperBehavior = 39,
            SendCellRTFTextFromTxHelperBehavior = 40,
            LoadTableStructureFromTxHelperBehavior = 41,
            SaveAsTextRepetitionAreaItem = 42,
            MouseDownCommand = 43,
            SendTableCellFormatToTxHelperBehavior = 44,
            SendParagraphFormatFromTxHelperBehavior = 45,
            SendParagraphFormatToTxHelperBehavior = 46,

            SendTableRowFormatToTxHelperBehavior = 47,
            
            /// <summary>
            /// Values 48 to 54 carry substitute-field, table-position, header-footer, long-text and
            /// content messages, and all of them except 48 go to or from the TxHelperBehavior.
            /// </summary>
            SendSubstituteFieldFromDocumentSubstituteAndQueryFieldsViewModel = 48,
            SendSubstituteFieldTextFromTxHelperBehavior = 49,
            InputPositionInTableFromTxHelperBehavior = 50,
            HeaderFooterActivatedFromTxHelperBehavior = 51,
            LongTextEditorViewModelToTxHelperBehavior = 52,
            AddToExistingLongTextEditorViewModelToTxHelperBehavior = 53,
            SendTextControlContentFromTxHelperBehavior = 54,
            
            /// <summary>
            /// Values 55 to 68 are the table editing commands for deleting, inserting, merging and
            /// splitting tables, rows, columns and cells.
            /// </summary>
            DeleteTableCommand = 55,
            DeleteTableCellCommand = 56,
            DeleteTableRowCommand = 57,
            DeleteTableColumnCommand = 58,
            InsertTableRowAboveCommand = 59,
            InsertTableRowBelowCommand = 60,
            InsertTableColumnLeftCommand = 61,
            InsertTableColumnRightCommand = 62,
            MergeTableCellCommand = 63,
            SplitTableCellCommand = 64,
            SplitTableAboveCommand = 65,
            SplitTableBelowCommand = 66,
            InsertTableCellLeftCommand = 67,
            InsertTableCellRightCommand = 68,
            DeleteElementDocument = 69,

            SaveAsTextModulItem = 70,
            LoadRepetitionAreaText = 71,

            SaveConfiguratorAttributeInformationText = 72,
            TextControlFocus = 73,
            FocusedQueryConditionsTableStructureItemUpdate = 74,
            
            ExportRepetitionAreaOrTemplateToFile = 75,
            ImportRepetitionAreaOrTemplateFromFile = 76,
            
            /// <summary>
            /// Values 77 to 80 pass queries and conditions between the query-and-condition view
            /// models, the TxHelperProxy and the TxHelperBehavior.
            /// </summary>
            SendConditionFromSubstituteQueryAndConditionViewModelToQueryAndConditionViewModel = 77,
            SendSubstitutedConditionFromSubstituteQueryAndConditionViewModelToTxHelperProxy = 78,
            SendCellQueryAndConditionFromQueryAndConditionViewModelToDocumentQueryAndConditionEditorViewModel = 79,
            SendQueryAndConditionToTxHelperBehavior = 80,

            /// <summary>
            /// Proposal notes (81 to 83) and project notes (90 to 92) use the same order: save,
            /// delete, then visibility.
            /// </summary>
            SaveProposalNote = 81,
            DeleteProposalNote = 82,
            ProposalNoteIsVisible = 83,

            LoadProposalDocument = 84,
            LoadInformationText = 85,

            SendSubStringFromDocumentQueryConditionViewModel = 86,
            SendConditionFromQueryConditionTreeViewToTextControlEditorViewModelEventArgs = 87,

            SaveProjectDocument = 88,
            LoadProjectDocument = 89,

            SaveProjectNote = 90,
            DeleteProjectNote = 91,
            ProjectNoteIsVisible = 92,

            ShowTableGridLines = 93,

            SendQueryConditionToTextControlEditorViewModel = 94,
            SetRepetitionAreaEditMode = 95
        }
    }
}
