/*
 * Supplies the text keys for the travel mode process. Each property returns its own name through
 * nameof, so each key is exactly the property name as spelled. Most steps come in pairs of a start
 * key and a matching Done key.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scipting
{
    /// <summary>
    /// Keys of the texts of the travel mode steps and messages; the client translates them by key.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// These are properties rather than constants, so their values can't appear in switch case
        /// labels or attribute arguments. Renaming a property silently changes the key it yields.
        /// </summary>
        public static string MasterDatabaseHasDifferentId => nameof(MasterDatabaseHasDifferentId);

        public static string MasterDatabaseHostNotReachable => nameof(MasterDatabaseHostNotReachable);

        public static string MasterDatabaseNotFoundReachable => nameof(MasterDatabaseNotFoundReachable);

        public static string MasterDatabaseNotReachable => nameof(MasterDatabaseNotReachable);

        public static string TravelModeProcessStepAdaptConfigFiles => nameof(TravelModeProcessStepAdaptConfigFiles);

        public static string TravelModeProcessStepAdaptConfigFilesDone => nameof(TravelModeProcessStepAdaptConfigFilesDone);

        public static string TravelModeProcessStepCheckingPrerequisits => nameof(TravelModeProcessStepCheckingPrerequisits);

        public static string TravelModeProcessStepCheckingPrerequisitsDone => nameof(TravelModeProcessStepCheckingPrerequisitsDone);

        public static string TravelModeProcessStepCopyProposals => nameof(TravelModeProcessStepCopyProposals);

        public static string TravelModeProcessStepCopyProposalsDone => nameof(TravelModeProcessStepCopyProposalsDone);

        public static string TravelModeProcessStepDeleteDynamicData => nameof(TravelModeProcessStepDeleteDynamicData);

        public static string TravelModeProcessStepDeleteDynamicDataDone => nameof(TravelModeProcessStepDeleteDynamicDataDone);

        public static string TravelModeProcessStepDeleteTempFiles => nameof(TravelModeProcessStepDeleteTempFiles);

        public static string TravelModeProcessStepDeleteTempFilesDone => nameof(TravelModeProcessStepDeleteTempFilesDone);

        /// <summary>
        /// The Done key for export uses the stem Exporting, so it can't be built by appending Done
        /// to TravelModeProcessStepExportProposal. The import pair below differs in the same way.
        /// </summary>
        public static string TravelModeProcessStepExportProposal => nameof(TravelModeProcessStepExportProposal);

        public static string TravelModeProcessStepExportingProposalDone => nameof(TravelModeProcessStepExportingProposalDone);

        /// <summary>
        /// Finalizing and Initializing have no Done counterpart here.
        /// </summary>
        public static string TravelModeProcessStepFinalizing => nameof(TravelModeProcessStepFinalizing);

        public static string TravelModeProcessStepFireOnReturnedFromTravelModeEvent => nameof(TravelModeProcessStepFireOnReturnedFromTravelModeEvent);

        public static string TravelModeProcessStepFireOnReturnedFromTravelModeEventDone => nameof(TravelModeProcessStepFireOnReturnedFromTravelModeEventDone);

        public static string TravelModeProcessStepFireOnReturningFromTravelModeEvent => nameof(TravelModeProcessStepFireOnReturningFromTravelModeEvent);

        public static string TravelModeProcessStepFireOnReturningFromTravelModeEventDone => nameof(TravelModeProcessStepFireOnReturningFromTravelModeEventDone);

        public static string TravelModeProcessStepImportProposal => nameof(TravelModeProcessStepImportProposal);

        public static string TravelModeProcessStepImportingProposalDone => nameof(TravelModeProcessStepImportingProposalDone);

        public static string TravelModeProcessStepInitializing => nameof(TravelModeProcessStepInitializing);

        /// <summary>
        /// This Done key has no start key of its own, and the following SwitchToMasterTripDb key
        /// has no Done key.
        /// </summary>
        public static string TravelModeProcessStepSwitchToLocalMasterDbDone => nameof(TravelModeProcessStepSwitchToLocalMasterDbDone);

        public static string TravelModeProcessStepSwitchToMasterTripDb => nameof(TravelModeProcessStepSwitchToMasterTripDb);
    }
}
