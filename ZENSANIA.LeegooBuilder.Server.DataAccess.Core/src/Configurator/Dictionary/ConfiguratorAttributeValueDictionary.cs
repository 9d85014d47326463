/*
 * Typed collection of ConfiguratorAttributeValueDictionaryEntry objects. Every constructor passes
 * straight to LeegooBuilderContainer, so the collection can start empty, from a list, or from any
 * sequence of entries.
 */
using System.Collections.Generic;




namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary
{
    public   class ConfiguratorAttributeValueDictionary:LeegooBuilderContainer<ConfiguratorAttributeValueDictionaryEntry>
    {
        public ConfiguratorAttributeValueDictionary(){
        }

          public ConfiguratorAttributeValueDictionary(List<ConfiguratorAttributeValueDictionaryEntry> list):base(list){
        }

        public ConfiguratorAttributeValueDictionary(IEnumerable<ConfiguratorAttributeValueDictionaryEntry> collection): base(collection)
        {

        }
        
    }
}
