using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents Attribute and KnowledgeBase information for one configurator tree item.
    /// </summary>
    [DataContract]
    public class ConfiguratorItemInfos
    {
        /// <summary>
        /// Gets or sets the construction kit configurator node.
        /// This is not part of the logic, but only for the configurator GUI
        /// </summary>
        /// <value>
        /// The construction kit configurator node.
        /// </value>
        [DataMember]
        public TreeStructure<ConstructionKitItemInfo> ConstructionKitTreeInfo;

        /// <summary>
        /// Gets or sets the configurator attributes associated with the configurator item.
        /// </summary>
        [DataMember]
        public ConfiguratorAttributes ConfiguratorAttributes { get; set; }

        /// <summary>
        /// Gets or sets the configurator attribute groups associated with the configurator item.
        /// </summary>
        [DataMember]
        public ConfiguratorAttributeGroups ConfiguratorAttributeGroups { get; set; }

        /// <summary>
        /// Gets or sets the configurator attribute values associated with the configurator item.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, ConfiguratorAttributeValues> AllConfiguratorAttributeValues { get; set; }

        /// <summary>
        /// Gets or sets the configurator dictionaries.
        /// </summary>
        /// <value>
        /// The configurator dictionaries.
        /// </value>
        [DataMember]
        public Dictionary<Guid, ConfiguratorAttributeDictionaryEntry> AllConfiguratorAttributeDictionaries { get; set; }

        /// <summary>
        /// Gets or sets the configurator attribute group dictionaries.
        /// </summary>
        /// <value>
        /// The configurator attribute group dictionaries.
        /// </value>
        [DataMember]
        public Dictionary<Guid, ConfiguratorAttributeGroupDictionaryEntry> AllConfiguratorAttributeGroupsDictionaries { get; set; }

        /// <summary>
        /// Gets or sets the configurator attribute value dictionaries.
        /// </summary>
        /// <value>
        /// The configurator dictionaries.
        /// </value>
        [DataMember]
        public Dictionary<Guid, ConfiguratorAttributeValueDictionaryEntry> AllConfiguratorAttributeValuesDictionaries { get; set; }
    }
}
