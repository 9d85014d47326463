/*
 * Configurator business-layer exception with one message-only constructor, so no cause can be
 * chained.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;

public class IncompleteAttributeLogicException:BusinessLayerException
{
    public IncompleteAttributeLogicException(string message) : base(message)
    {

    }
}
