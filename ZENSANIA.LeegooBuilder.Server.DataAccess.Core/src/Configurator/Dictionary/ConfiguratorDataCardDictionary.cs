/*
 * Typed collection of ConfiguratorDataCardDictionaryEntry objects. Its constructors only forward
 * to LeegooBuilderContainer, so it can start empty, from a list, or from any sequence of entries.
 */
using System.Collections.Generic;




namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    public   class ConfiguratorDataCardDictionary:LeegooBuilderContainer<ConfiguratorDataCardDictionaryEntry>
    {
        public ConfiguratorDataCardDictionary(){
        }

          public ConfiguratorDataCardDictionary(List<ConfiguratorDataCardDictionaryEntry> list):base(list){
        }

        public ConfiguratorDataCardDictionary(IEnumerable<ConfiguratorDataCardDictionaryEntry> collection): base(collection)
        {

        }
        
    }
}
