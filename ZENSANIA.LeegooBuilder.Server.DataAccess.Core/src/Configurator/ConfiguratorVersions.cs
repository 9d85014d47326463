/*
 * Typed collection of configurator version entities; its three constructors hand an empty start, a
 * list or any sequence to the LeegooBuilderContainer base unchanged.
 */
using System.Collections.Generic;
using System.Collections;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class ConfiguratorVersions : LeegooBuilderContainer<ConfiguratorVersionItem>
    {
        public ConfiguratorVersions() : base()
        {
        }

        public ConfiguratorVersions(List<ConfiguratorVersionItem> list) : base(list)
        {
        }

        public ConfiguratorVersions(IEnumerable<ConfiguratorVersionItem> collection) : base(collection)
        {
        }
    }
}
