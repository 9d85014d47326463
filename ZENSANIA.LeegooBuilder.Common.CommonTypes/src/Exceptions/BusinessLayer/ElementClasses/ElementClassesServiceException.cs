/*
 * Base for element class service errors, adding no state and forwarding a message, an inner
 * exception or nothing to BusinessLayerException.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.ElementClasses;

public class ElementClassesServiceException : BusinessLayerException
{
    public ElementClassesServiceException(string message) : base(message)
    {

    }
    public ElementClassesServiceException(string message, Exception innerException) : base(message, innerException)
    {

    }
    public ElementClassesServiceException() : base()
    {

    }
}
