/*
 * Empty result type for the edit-state-changed event; it returns no data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ComponentEditStateChangedReturnArgs
{
}
