using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents a configurator definition.
    /// </summary>
    [DataContract]
    public class ConfiguratorInfo
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the configurator.
        /// </summary>
        [DataMember]
        public Guid? ConfiguratorID { get; set; }

        /// <summary>
        /// Gets or sets the configurator version id.
        /// </summary>
        /// <value>
        /// The configurator version id.
        /// </value>
        [DataMember]
        public Guid ConfiguratorVersionID { get; set; }

        /// <summary>
        /// Gets or sets the remark.
        /// </summary>
        [DataMember]
        public string Remark { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the configurator GUI definitions.
        /// </summary>
        [DataMember]
        public GUIDefinitions GuiDefinitions { get; set; }

        /// <summary>
        /// Gets or sets the configurator attribute groups.
        /// </summary>
        [DataMember]
        public List<SimpleConfiguratorAttributeGroup> ConfiguratorAttributeGroups { get; set; }

        /// <summary>
        /// Gets or sets a dictionary with key = Element ID of the Attribute Value and with value = Localized attribute value description.
        /// </summary>
        [DataMember]
        public Dictionary<Guid, string> LocalizedAttributeValueDescriptions { get; set; }

        /// <summary>
        /// Gets or sets the flag whether real time configuring is used or not.
        /// </summary>
        [DataMember]
        public bool IsRealTimeConfiguring { get; set; }

        /// <summary>
        /// Gets or sets the flag whether real time calculation is used or not.
        /// </summary>
        [DataMember]
        public bool IsRealTimeCalculation { get; set; }

        /// <summary>
        /// Gets or sets the configurator expand level.
        /// </summary>
        [DataMember]
        public int? ConfiguringExpandLevel { get; set; }


        /// <summary>
        /// Gets the description with version.
        /// </summary>
        public string DescriptionWithVersion { get { return Name + " (" + Version + ")"; } }

        /// <summary>
        /// Gets or sets the configurator release status.
        /// </summary>
        [DataMember]
        public ConfiguratorReleaseStatus? ConfiguratorReleaseStatus { get; set; }


        /// <summary>
        /// Gets or sets the flag whether progress bar should be suppressed while opening the configurator.
        /// </summary>
        [DataMember]
        public bool IsSuppressProgressbarWhileConfiguring { get; set; }


        /// <summary>
        /// Assigns the groups.
        /// Valid Groups are:
        /// - The groups that are already present in the ConfiguratorAttributeGroups list, with their description set
        /// - Any other group that the ConfiguratorAttributeGroups list does not know yet
        /// Groups that are not valid anymore (that are not available in the ConfiguratorAttributeGroups list) are removed
        /// </summary>
        /// <param name="configuratorAttributeGroups">The configurator attribute groups.</param>
        /// <param name="mustKeepDescriptions">if set to <c>true</c> then existing groups will keep their descriptions.</param>
        public void AssignGroups(ConfiguratorAttributeGroups configuratorAttributeGroups, bool mustKeepDescriptions = false)
        {
            // The result list is built fresh and swapped in at the end, so groups missing from the
            // incoming collection drop out and the order follows the incoming collection.
            List<SimpleConfiguratorAttributeGroup> tmpList = new List<SimpleConfiguratorAttributeGroup>();

            // The incoming collection is enumerated once via ToList; a null argument throws here.
            foreach (var attributeGroup in configuratorAttributeGroups.ToList())
            {
                string tmpDescription = null;

                // When descriptions are not kept, every group gets a null description.
                if (mustKeepDescriptions)
                {
                    //Check whether the group is already there.
                    var oldAttributeGroupWithDescription = this.ConfiguratorAttributeGroups.Find(item => item.AttributeGroupID == attributeGroup.AttributeGroupID);
                    // A group not found in the current list gets a null description; with
                    // mustKeepDescriptions set, a null ConfiguratorAttributeGroups list throws on
                    // Find.
                    tmpDescription = oldAttributeGroupWithDescription?.Description;
                }

                tmpList.Add(new SimpleConfiguratorAttributeGroup(attributeGroup, tmpDescription));
            }

            // Replaces the list reference rather than editing it, so anyone holding the old list
            // keeps the old contents.
            this.ConfiguratorAttributeGroups = tmpList;
        }
    }
}
