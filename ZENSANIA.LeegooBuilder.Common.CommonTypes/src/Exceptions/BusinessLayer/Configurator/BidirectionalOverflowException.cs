/*
 * Configurator business-layer exception that is created from a message alone, nothing more.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;

public class BidirectionalOverflowException : BusinessLayerException
{
    public BidirectionalOverflowException(string message) : base(message)
    {

    }
}
