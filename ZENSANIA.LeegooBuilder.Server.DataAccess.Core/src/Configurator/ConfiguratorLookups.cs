/*
 * A typed collection of ConfiguratorLookup entities; its constructors pass nothing, a List or any
 * sequence to the LeegooBuilderContainer base and add no behaviour of their own.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class ConfiguratorLookups : LeegooBuilderContainer<ConfiguratorLookup>
    {
        #region Constructors

        public ConfiguratorLookups()
        {

        }

        public ConfiguratorLookups(List<ConfiguratorLookup> list)
            : base(list)
        {

        }

        public ConfiguratorLookups(IEnumerable<ConfiguratorLookup> collection)
            : base(collection)
        {

        }

        #endregion
    }
}
