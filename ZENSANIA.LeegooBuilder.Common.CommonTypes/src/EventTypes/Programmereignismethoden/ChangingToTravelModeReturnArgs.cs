/*
 * Return data for the changing-to-travel-mode event, adding an AbortOperation flag that starts
 * false.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ChangingToTravelModeReturnArgs : TravelModeScriptReturnArgsBefore
    {
        public bool AbortOperation { get; set; }
    }
}
