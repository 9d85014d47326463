using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents the rule header info.
    /// </summary>
    [DataContract]
    public class ConfiguratorRuleHeaderInfo
    {
        /// <summary>
        /// Gets or sets the configurator condition rows.
        /// </summary>
        /// <value>
        /// The configurator condition rows.
        /// </value>
        [DataMember]
        public IEnumerable<ConfiguratorConditionRow> ConfiguratorConditionRows { get; set; }

        /// <summary>
        /// Gets or sets the attribute rule assignments.
        /// </summary>
        /// <value>
        /// The attribute rule assignments.
        /// </value>
        [DataMember]
        public AttributeRuleAssignments AttributeRuleAssignments { get; set; }


        /// <summary>
        /// Gets or sets the structure item rule assignments.
        /// </summary>
        /// <value>
        /// The structure item rule assignments.
        /// </value>
        [DataMember]
        public StructureItemRuleAssignments StructureItemRuleAssignments { get; set; }


        /// <summary>
        /// Gets or sets the rule assignment infos.
        /// </summary>
        /// <value>
        /// The rule assignment infos.
        /// </value>
        [DataMember]
        public IEnumerable<ConfiguratorBaseAssignmentInfo> RuleAssignmentInfos { get; set; }

        /// <summary>
        /// Gets or sets the logic ID.
        /// </summary>
        /// <value>
        /// The logic ID.
        /// </value>
        [DataMember]
        public Guid LogicID { get; set; }
    }
}
