/*
 * Builds a detached copy of a configurator attribute group with the source group's ID, name,
 * ordering, parent and fallback fields, plus one freshly created dictionary entry. That entry
 * holds a single description, taken from the caller or, when the caller passes null or empty, from
 * the source group's own Description.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class SimpleConfiguratorAttributeGroup : ConfiguratorAttributeGroup
    {
        public SimpleConfiguratorAttributeGroup(ConfiguratorAttributeGroup configuratorAttributeGroup, String groupDescription = null)
        {
            AttributeGroupID = configuratorAttributeGroup.AttributeGroupID;
            Name = configuratorAttributeGroup.Name;
            SequentialNumber = configuratorAttributeGroup.SequentialNumber;
            ParentAttributeGroupID = configuratorAttributeGroup.ParentAttributeGroupID;
            FallbackDescription = configuratorAttributeGroup.FallbackDescription;

            // An empty string counts as absent here, so passing "" also falls back to the source's
            // description.
            if (String.IsNullOrEmpty(groupDescription))
            {
                groupDescription = configuratorAttributeGroup.Description;
            }

            // The new entry sets only Description, so this constructor carries nothing else over
            // from the source's dictionary.
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.ConfiguratorAttributeGroupDictionaryEntry newDictionaryEntry = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.ConfiguratorAttributeGroupDictionaryEntry() {  Description = groupDescription };

            CurrentDictionaryEntry = newDictionaryEntry;
        }
    }
}
