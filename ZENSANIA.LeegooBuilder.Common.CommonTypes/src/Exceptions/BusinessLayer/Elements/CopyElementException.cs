/*
 * ElementsServiceException subtype with three forwarding constructors and no state of its own;
 * catching the base handles it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;

public class CopyElementException : ElementsServiceException
{
    public CopyElementException(string message) : base(message)
    {

    }
    public CopyElementException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public CopyElementException() : base()
    {

    }
}
