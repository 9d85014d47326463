/*
 * Before-event arguments for changing to travel mode; the constructor only forwards the two
 * database provider objects to the base.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ChangingToTravelModeArgs : TravelModeScriptArgsBefore
    {
        public ChangingToTravelModeArgs(object providerToMmasterDatabase, object providerToTripDatabase)
            : base(providerToMmasterDatabase, providerToTripDatabase)
        {
        }
    }
}
