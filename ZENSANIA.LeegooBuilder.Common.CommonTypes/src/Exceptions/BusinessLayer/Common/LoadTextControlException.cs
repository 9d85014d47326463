/*
 * Business-layer exception that only takes a message, with no inner exception.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;

public class LoadTextControlException:BusinessLayerException
{
    public LoadTextControlException(string message) : base(message)
    {
    }
}
