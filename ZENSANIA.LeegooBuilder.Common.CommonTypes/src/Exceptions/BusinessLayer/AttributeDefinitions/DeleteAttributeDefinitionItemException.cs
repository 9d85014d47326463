/*
 * Subtype of AttributeDefinitionsServiceException with the same three forwarding constructors;
 * handlers for that base or for BusinessLayerException catch it too.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.AttributeDefinitions;

public class DeleteAttributeDefinitionItemException : AttributeDefinitionsServiceException
{
    public DeleteAttributeDefinitionItemException(string message) : base(message)
    {

    }
    public DeleteAttributeDefinitionItemException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public DeleteAttributeDefinitionItemException() : base()
    {

    }
}
