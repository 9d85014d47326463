/*
 * Business-layer exception carrying only a message; no inner exception can be attached.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

public class RightsManagementException : BusinessLayerException
{
    public RightsManagementException(string message) : base(message)
    {
    }
}
