/*
 * Arguments for the changed-to-travel-mode event, passing both database providers to the base and
 * adding a settable AbortOperation flag.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ChangedToTravelModeArgs : TravelModeScriptArgsAfter
    {
        public ChangedToTravelModeArgs(object providerToMasterDatabase, object providerToTripDatabase)
            : base(providerToMasterDatabase, providerToTripDatabase)
        {
        }

        public bool AbortOperation { get; set; }
    }
}
