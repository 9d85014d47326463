/*
 * Business-layer exception with a single message-only constructor and no inner-exception support.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

public class InstanceNotFoundException:BusinessLayerException
{
    public InstanceNotFoundException(string message) : base(message)
    {

    }
}
