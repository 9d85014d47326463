/*
 * Operations of the travel mode workflow, from entering and leaving travel mode to offline
 * requests and test databases.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum TravelModeOperation
    {
        ChangeToTravelMode,
        QuitTravelMode,
        CreateOfflineRequest,
        ImportOfflineResponse,
        CreateTestDatabase,
        OverwriteLocalBaseDataWithTestDatabase
    }
}
