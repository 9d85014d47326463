/*
 * Empty base for before-event travel mode return types; ChangingToTravelModeReturnArgs adds
 * AbortOperation on top.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class TravelModeScriptReturnArgsBefore
    {
    }
}
