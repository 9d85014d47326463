/*
 * Subtype of AttributeDefinitionsServiceException for copying; its three constructors only
 * forward, so catch blocks for either base also catch it.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.AttributeDefinitions;

public class CopyAttributeDefinitionItemException : AttributeDefinitionsServiceException
{
    public CopyAttributeDefinitionItemException(string message) : base(message)
    {

    }
    public CopyAttributeDefinitionItemException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public CopyAttributeDefinitionItemException() : base()
    {

    }
}
