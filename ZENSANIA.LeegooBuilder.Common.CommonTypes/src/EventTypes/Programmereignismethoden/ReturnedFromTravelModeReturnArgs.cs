/*
 * Empty return type for the returned-from-travel-mode event, adding nothing to its base.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ReturnedFromTravelModeReturnArgs : TravelModeScriptReturnArgsAfter
    {
    }
}
