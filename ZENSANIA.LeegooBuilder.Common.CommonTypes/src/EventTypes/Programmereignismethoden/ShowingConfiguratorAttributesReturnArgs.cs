/*
 * Return data holding the filtered configurator attributes as an IQueryable; it is null until a
 * handler sets it.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ShowingConfiguratorAttributesReturnArgs
    {
        public IQueryable<SimpleConfiguratorAttribute> FilteredConfiguratorAttributes { get; set; }

        public ShowingConfiguratorAttributesReturnArgs()
        {
        }
    }
}
