/*
 * Subtype of ElementClassesServiceException; its three constructors forward unchanged, so handlers
 * for that base or for BusinessLayerException also catch it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.ElementClasses;

public class DeleteElementClassItemException : ElementClassesServiceException
{
    public DeleteElementClassItemException(string message) : base(message)
    {

    }
    public DeleteElementClassItemException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public DeleteElementClassItemException() : base()
    {

    }
}
