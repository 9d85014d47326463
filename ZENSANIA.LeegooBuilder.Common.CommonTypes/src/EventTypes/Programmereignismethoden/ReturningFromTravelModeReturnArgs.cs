/*
 * Empty return type for the returning-from-travel-mode event; it adds nothing to its empty base.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ReturningFromTravelModeReturnArgs : TravelModeScriptReturnArgsBefore
    {
    }
}
