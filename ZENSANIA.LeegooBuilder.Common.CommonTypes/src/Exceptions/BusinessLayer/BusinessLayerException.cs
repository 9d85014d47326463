/*
 * Root of the business-layer exceptions, deriving from Exception with the three usual constructors
 * forwarded unchanged.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;

public class BusinessLayerException:Exception
{
    public BusinessLayerException(string message) : base(message)
    {

    }
    public BusinessLayerException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public BusinessLayerException():base()
    {
        
    }
}
