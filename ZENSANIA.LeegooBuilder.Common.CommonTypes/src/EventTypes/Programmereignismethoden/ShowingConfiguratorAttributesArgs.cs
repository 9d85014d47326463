/*
 * Arguments for the showing-configurator-attributes event: the attributes as an IQueryable, so
 * filtering can stay deferred, and the configurator root element.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ShowingConfiguratorAttributesArgs
    {
        public IQueryable<SimpleConfiguratorAttribute> ConfiguratorAttributes { get; set; }

        public Element ConfiguratorRootElement { get; set; }

        public ShowingConfiguratorAttributesArgs()
        {
        }
    }
}
