/*
 * Holds the action chosen in the duplicate-proposal import dialog and whether that action applies
 * to all.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport
{
    public class ImportProposalDuplicateDialogResult
    {
        public ImportProposalDuplicateDialogAction Action { get; set; }

        public bool SetActionForAll { get; set; }

    }
}
