/*
 * Scripting service exception with message, message-plus-inner and parameterless constructors,
 * each forwarding directly to BusinessLayerException.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

public class ScriptingServiceException:BusinessLayerException
{
    public ScriptingServiceException(string message) : base(message)
    {

    }
    public ScriptingServiceException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public ScriptingServiceException():base()
    {
        
    }
}
