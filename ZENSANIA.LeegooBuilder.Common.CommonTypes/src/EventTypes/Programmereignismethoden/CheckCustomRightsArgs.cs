namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// TypeSafe Scripting ctx with the objects available for the rights check
/// </summary>
public class CheckCustomRightsArgs<T> : CheckCustomRightsBaseArgs
{
    /// <summary>
    /// Objects to be checked
    /// </summary>
    public IList<T> AvailableObjects { get; set; }

    /// <summary>
    /// Protected, so only derived classes such as the maintenance and construction kit args can
    /// construct it.
    /// </summary>
    protected CheckCustomRightsArgs(IList<T> availableObjects)
    {
        AvailableObjects = availableObjects;
    }
}
