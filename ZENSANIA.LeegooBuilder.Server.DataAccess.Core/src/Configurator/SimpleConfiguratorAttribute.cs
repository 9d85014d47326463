/*
 * Builds a simplified copy of a ConfiguratorAttribute. The constructor turns off change tracking
 * on the new object, copies the scalar settings and the text dictionary from the source, then
 * replaces the value list and the group with their simple counterparts. The dictionary entry gets
 * only a description, taken from the optional argument or, when that is null or empty, from the
 * source's Description.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    public class SimpleConfiguratorAttribute : ConfiguratorAttribute
    {
        public List<SimpleConfiguratorAttributeValue> ConfiguratorAttributeValues { get; set; }
        public SimpleConfiguratorAttributeGroup ConfiguratorAttributeGroup { get; set; }

        public SimpleConfiguratorAttribute(ConfiguratorAttribute configuratorAttribute, string attributeDescription = null)
        {
            // Tracking is switched off before any property is assigned and is not switched back on
            // here, so the copy starts with tracking disabled.
            ChangeTracker.ChangeTrackingEnabled = false;
            Name = configuratorAttribute.Name;
            Description = configuratorAttribute.Description;
            AttributeType = configuratorAttribute.AttributeType;
            RangeNumberFrom = configuratorAttribute.RangeNumberFrom;
            RangeNumberTo = configuratorAttribute.RangeNumberTo;
            DefaultNumber = configuratorAttribute.DefaultNumber;
            Format = configuratorAttribute.Format;
            Fixed = configuratorAttribute.Fixed;
            NoGUI = configuratorAttribute.NoGUI;
            FileDataStatus = configuratorAttribute.FileDataStatus;
            ImageID = configuratorAttribute.ImageID;
            Unit = configuratorAttribute.Unit;
            ConfiguratorID = configuratorAttribute.ConfiguratorID;
            ConfiguratorAttributeID = configuratorAttribute.ConfiguratorAttributeID;
            AttributeGroupID = configuratorAttribute.AttributeGroupID;
            RequestClass = configuratorAttribute.RequestClass;
            RequestStatus = configuratorAttribute.RequestStatus;
            Inheritance = configuratorAttribute.Inheritance;
            MultiSelect = configuratorAttribute.MultiSelect;
            DefaultText = configuratorAttribute.DefaultText;
            Leading = configuratorAttribute.Leading;
            MustFill = configuratorAttribute.MustFill;
            SequentialNumber = configuratorAttribute.SequentialNumber;
            ValidFrom = configuratorAttribute.ValidFrom;
            ValidTo = configuratorAttribute.ValidTo;
            Comment = configuratorAttribute.Comment;
            OutputLevel = configuratorAttribute.OutputLevel;
            TextAttributeDictionary = configuratorAttribute.TextAttributeDictionary;

            if (string.IsNullOrEmpty(attributeDescription))
                attributeDescription = configuratorAttribute.Description;

            // Creates a new entry rather than copying the source's, and the entry carries nothing
            // but the description.
            CurrentDictionaryEntry = new ConfiguratorAttributeDictionaryEntry()
            {
                Description = attributeDescription,
            };
            // The list is always created, so it is empty rather than null when the source has no
            // values; each source value is wrapped one by one in source order.
            ConfiguratorAttributeValues = new List<SimpleConfiguratorAttributeValue>();
            if (configuratorAttribute.ConfiguratorAttributeValues != null)
            {
                foreach (var value in configuratorAttribute.ConfiguratorAttributeValues)
                    ConfiguratorAttributeValues.Add(new SimpleConfiguratorAttributeValue(value));

            }
            // Without a source group the property stays null, and when a group exists the wrapper
            // is built with null as its second argument.
            if (configuratorAttribute.ConfiguratorAttributeGroup!=null)
                ConfiguratorAttributeGroup = new SimpleConfiguratorAttributeGroup(configuratorAttribute.ConfiguratorAttributeGroup, null);

        }

    }
}
