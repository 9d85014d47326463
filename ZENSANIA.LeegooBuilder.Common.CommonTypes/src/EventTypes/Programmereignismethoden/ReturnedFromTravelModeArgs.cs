/*
 * After-event arguments for returning from travel mode; the constructor only passes the two
 * database provider objects to the base.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ReturnedFromTravelModeArgs : TravelModeScriptArgsAfter
    {
        public ReturnedFromTravelModeArgs(object providerToMmasterDatabase, object providerToTripDatabase)
            : base(providerToMmasterDatabase, providerToTripDatabase)
        {
        }
    }
}
