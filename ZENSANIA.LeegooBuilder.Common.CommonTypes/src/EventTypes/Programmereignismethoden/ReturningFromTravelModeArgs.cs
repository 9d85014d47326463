/*
 * Before-event arguments for returning from travel mode, forwarding both database providers to the
 * base and adding a settable AbortOperation flag.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ReturningFromTravelModeArgs : TravelModeScriptArgsBefore
    {
        public ReturningFromTravelModeArgs(object providerToMmasterDatabase, object providerToTripDatabase)
            : base(providerToMmasterDatabase, providerToTripDatabase)
        {
        }

        public bool AbortOperation { get; set; }
    }
}
