using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class NavigatedFromArgs
{
    /// <summary>
    /// The navigation source is fixed at construction; only the reference object can be replaced.
    /// </summary>
    public NavigatedFromArgs(object referenceObject, NavigationSource navigationSource)
    {
        ReferenceObject = referenceObject;
        NavigationSource = navigationSource;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the _reference object.
    /// </summary>
    /// <value>
    /// The _reference object.
    /// </value>
    public object ReferenceObject { get; set; }

    /// <summary>
    /// Gets the navigation source.
    /// </summary>
    /// <value>
    /// The navigation source.
    /// </value>
    public NavigationSource NavigationSource { get; private set; }

    #endregion
}

public class NavigatedFromReturnArgs
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NavigatedFromReturnArgs"/> class.
    /// </summary>
    public NavigatedFromReturnArgs()
    {
        // Closing proceeds unless a hook explicitly aborts it.
        AbortClosing = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NavigatedFromReturnArgs"/> class.
    /// </summary>
    /// <param name="abortClosing">if set to <c>true</c> [abort closing].</param>
    /// <param name="reason">The reason.</param>
    public NavigatedFromReturnArgs(bool abortClosing, string reason = null)
    {
        AbortClosing = abortClosing;
        Reason = reason;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the abort.
    /// </summary>
    /// <value>
    /// The abort.
    /// </value>
    public bool AbortClosing { get; private set; }

    /// <summary>
    /// Gets or sets the reason.
    /// </summary>
    /// <value>
    /// The reason.
    /// </value>
    public string Reason { get; private set; }

    #endregion
}
