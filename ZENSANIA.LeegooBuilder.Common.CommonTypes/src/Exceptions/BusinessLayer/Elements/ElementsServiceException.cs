/*
 * Base for element service errors; it derives from BusinessLayerException and forwards all three
 * standard constructor forms unchanged.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Elements;

public class ElementsServiceException : BusinessLayerException
{
    public ElementsServiceException(string message) : base(message)
    {

    }
    public ElementsServiceException(string message, Exception innerException) : base(message, innerException)
    {

    }
    public ElementsServiceException() : base()
    {

    }
}
