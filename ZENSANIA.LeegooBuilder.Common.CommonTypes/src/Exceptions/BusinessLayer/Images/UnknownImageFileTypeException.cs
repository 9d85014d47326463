/*
 * Subtype of ImagesServiceException; like its base it offers no parameterless constructor, only a
 * message or a message plus an inner exception.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Images;

public class UnknownImageFileTypeException : ImagesServiceException
{
    public UnknownImageFileTypeException(string message) : base(message)
    {

    }
    public UnknownImageFileTypeException(string message, Exception innerException) : base(message, innerException)
    {

    }
}
