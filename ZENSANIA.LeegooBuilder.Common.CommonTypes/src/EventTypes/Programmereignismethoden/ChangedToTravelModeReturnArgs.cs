/*
 * Empty return type for the changed-to-travel-mode event; it carries no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ChangedToTravelModeReturnArgs
    {
        public ChangedToTravelModeReturnArgs()
        {
        }
    }
}
