/*
 * Another ElementsServiceException subtype; its message, message-plus-inner and empty constructors
 * just forward, so base catch blocks handle it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;

public class CreateElementException : ElementsServiceException
{
    public CreateElementException(string message) : base(message)
    {

    }
    public CreateElementException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public CreateElementException() : base()
    {

    }
}
