/*
 * Holds the ConfiguratorItem given to its constructor in a settable property, so it can be
 * replaced after construction.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CreateNewConfiguratorArgs
{
    public CreateNewConfiguratorArgs(ConfiguratorItem configuratorItem)
    {
        ConfiguratorItem = configuratorItem;
    }
    public ConfiguratorItem ConfiguratorItem { get; set; }
}
