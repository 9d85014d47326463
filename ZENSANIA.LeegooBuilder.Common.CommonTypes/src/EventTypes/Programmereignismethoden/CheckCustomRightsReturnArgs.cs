namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// TypeSafe Scripting return ctx with the objects left after the rights check
/// </summary>
public class CheckCustomRightsReturnArgs<T> : CheckCustomRightsBaseReturnArgs
{
    /// <summary>
    /// Objects the user is allowed to see
    /// </summary>
    public IEnumerable<T> FilteredObjects { get; set; }

    /// <summary>
    /// Protected constructor; FilteredObjects is an IEnumerable and may be lazy, so each
    /// enumeration can run the query again.
    /// </summary>
    protected CheckCustomRightsReturnArgs(IEnumerable<T> filteredObjects)
    {
        FilteredObjects = filteredObjects;
    }
}
