/*
 * Image service exception with message and message-plus-inner constructors only; it has no
 * parameterless one.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Images;

public class ImagesServiceException:BusinessLayerException
{
    public ImagesServiceException(string message) : base(message)
    {

    }
    public ImagesServiceException(string message, Exception innerException) : base(message, innerException)
    {

    }
}
