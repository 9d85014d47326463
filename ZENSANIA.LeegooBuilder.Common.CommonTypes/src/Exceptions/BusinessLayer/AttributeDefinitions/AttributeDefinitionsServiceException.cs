/*
 * Base exception for attribute definition service errors, offering message, message-plus-inner and
 * parameterless constructors that all forward to BusinessLayerException.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.AttributeDefinitions;

public class AttributeDefinitionsServiceException:BusinessLayerException
{
    public AttributeDefinitionsServiceException(string message):base(message)
    {
        
    }
    public AttributeDefinitionsServiceException(string message, Exception innerException) : base(message, innerException)
    {

    }
    public AttributeDefinitionsServiceException() : base()
        {
        
        }
}
