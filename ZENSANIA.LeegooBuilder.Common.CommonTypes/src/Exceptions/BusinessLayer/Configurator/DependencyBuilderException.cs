/*
 * Configurator business-layer exception taking only a message; it cannot wrap an inner exception.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;

public class DependencyBuilderException : BusinessLayerException
{
    public DependencyBuilderException(string message) : base(message)
    {

    }
}
