namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Base class for TypeSafe Scripting ctx, also for have an possibility to handle all types in a list. No implementations.
/// </summary>
public abstract class CheckCustomRightsBaseArgs
{
}
