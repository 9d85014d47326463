namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ApplicationClosingReturnArgs
{
    public ApplicationClosingReturnArgs()
    {
    }

    /// <summary>
    /// Reason defaults to null; it is meant to be set when AllowClosing is false.
    /// </summary>
    public ApplicationClosingReturnArgs(bool allowClosing, string reason = null)
    {
        AllowClosing = allowClosing;
        Reason = reason;
    }

    /// <summary>
    /// true if it is safe to close
    /// </summary>
    public bool AllowClosing { get; set; }

    /// <summary>
    /// If ApplicationClosingArgs true
    /// </summary>
    public string Reason { get; set; }
}
