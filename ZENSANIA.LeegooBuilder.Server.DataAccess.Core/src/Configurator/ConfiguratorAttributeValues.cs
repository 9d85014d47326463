/*
 * Typed container of ConfiguratorAttributeValue objects whose three constructors pass nothing, a
 * list or any enumerable straight to LeegooBuilderContainer, adding no behaviour of their own.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    /// <summary>
    /// Collection-Klasse für ConfiguratorAttributeValue
    /// </summary>
    public class ConfiguratorAttributeValues : LeegooBuilderContainer<ConfiguratorAttributeValue>
    {
        public ConfiguratorAttributeValues()
        {
        }

        public ConfiguratorAttributeValues(List<ConfiguratorAttributeValue> list) :
            base(list)
        {
        }

		public ConfiguratorAttributeValues(IEnumerable<ConfiguratorAttributeValue> collection) :
			base(collection)
		{ }

    }
}
