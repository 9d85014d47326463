/*
 * Typed container of text attribute dictionary entries; its constructors hand the base container
 * nothing, a list, or any enumerable of entries.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    public class ConfiguratorTextAttributeDictionary : LeegooBuilderContainer<ConfiguratorTextAttributeDictionaryEntry>
    {
        public ConfiguratorTextAttributeDictionary() : base()
        {
        }

        public ConfiguratorTextAttributeDictionary(List<ConfiguratorTextAttributeDictionaryEntry> list) : base(list)
        {
        }

        public ConfiguratorTextAttributeDictionary(IEnumerable<ConfiguratorTextAttributeDictionaryEntry> collection) : base(collection)
        {
        }
    }
}
