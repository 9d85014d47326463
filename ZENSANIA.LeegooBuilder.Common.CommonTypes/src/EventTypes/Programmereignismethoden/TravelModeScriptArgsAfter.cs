/*
 * Shared base for after-event travel mode arguments; it only forwards both database provider
 * objects to TravelModeScriptArgsBase.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class TravelModeScriptArgsAfter : TravelModeScriptArgsBase
    {
        public TravelModeScriptArgsAfter(object providerToMmasterDatabase, object providerToTripDatabase)
            : base(providerToMmasterDatabase, providerToTripDatabase)
        {
        }
    }
}
