/*
 * ElementsServiceException subtype for deletion, adding nothing beyond the three forwarded
 * constructors; base handlers catch it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;

public class DeleteElementException : ElementsServiceException
{
    public DeleteElementException(string message) : base(message)
    {

    }
    public DeleteElementException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public DeleteElementException() : base()
    {

    }
}
