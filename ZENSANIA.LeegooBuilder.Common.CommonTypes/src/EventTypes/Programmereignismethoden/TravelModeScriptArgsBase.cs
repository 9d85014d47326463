/*
 * Root of the travel mode argument types, storing the master and trip database providers as
 * untyped objects.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class TravelModeScriptArgsBase
    {
        public TravelModeScriptArgsBase(object providerToMmasterDatabase, object providerToTripDatabase)
        {
            ProviderToMasterDatabase = providerToMmasterDatabase;
            ProviderToTripDatabase = providerToTripDatabase;
        }

        public object ProviderToMasterDatabase
        {
            get;
            // The internal setter lets code outside this assembly read the providers but not
            // replace them after construction.
            internal set;
        }

        public object ProviderToTripDatabase
        {
            get;
            internal set;
        }
    }
}
