/*
 * Shared base for before-event travel mode arguments; it only forwards both database provider
 * objects to TravelModeScriptArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class TravelModeScriptArgsBefore : TravelModeScriptArgsBase
    {
        public TravelModeScriptArgsBefore(object providerToMmasterDatabase, object providerToTripDatabase)
            : base(providerToMmasterDatabase, providerToTripDatabase)
        {
        }
    }
}
