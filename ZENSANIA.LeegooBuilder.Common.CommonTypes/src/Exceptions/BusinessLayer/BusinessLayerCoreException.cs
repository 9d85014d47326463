/*
 * Business-layer exception that can carry a CoreErrorInfo; ErrorInfo has a private setter and is
 * filled only by the CoreErrorInfo constructor.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;

public class BusinessLayerCoreException : BusinessLayerException
{
    public BusinessLayerCoreException(string message) : base(message)
    {

    }
    public BusinessLayerCoreException(string message, Exception innerException) : base(message, innerException)
    {

    }
    public CoreErrorInfo ErrorInfo { get; private set; }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="info"></param>
    public BusinessLayerCoreException(CoreErrorInfo info)
    {
        // That constructor calls the parameterless base, so Message is the framework default; the
        // message constructors leave ErrorInfo null.
        ErrorInfo = info;
    }
}
