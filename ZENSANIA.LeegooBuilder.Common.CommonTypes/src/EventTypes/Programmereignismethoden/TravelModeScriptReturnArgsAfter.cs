/*
 * Empty base for after-event travel mode return types; it declares no members.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class TravelModeScriptReturnArgsAfter
    {
    }
}
