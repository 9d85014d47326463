/*
 * Data-access exception deriving straight from Exception, not from the business-layer hierarchy;
 * ErrorInfo is set only by the CoreErrorInfo constructor.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.DataAccess;

public class CoreException: Exception
{
    public CoreException()
    {
    }

    public CoreException(string message)
        : base(message)
    {
    }

    public CoreException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    public CoreErrorInfo ErrorInfo{ get; private set; }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="info"></param>
    public CoreException(CoreErrorInfo info)
    {
        // That constructor calls the parameterless base, so Message stays the framework default;
        // the other three constructors leave ErrorInfo null.
        ErrorInfo = info;
    }

}
