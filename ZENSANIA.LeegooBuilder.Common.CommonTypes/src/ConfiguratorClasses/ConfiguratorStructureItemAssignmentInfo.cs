using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents structure item assignment information of configurator rules.
    /// </summary>
    public class ConfiguratorStructureItemAssignmentInfo : ConfiguratorBaseAssignmentInfo
    {
        /// <summary>
        /// Gets or sets the type of the result field.
        /// </summary>
        /// <value>
        /// The type of the result field.
        /// </value>
        public ConfiguratorStructureItemRulesResultFields ResultFieldType { get => (ConfiguratorStructureItemRulesResultFields)ResultFieldTypeAsInt; set => ResultFieldTypeAsInt = (int)value; }



        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public override string FieldName
        {
            // Returns null when ResultFieldType holds an int with no matching enum member.
            get
            {
                return System.Enum.GetName(typeof(ConfiguratorStructureItemRulesResultFields), this.ResultFieldType);
            }
        }


        /// <summary>
        /// Gets or sets the <see cref="string"/> with the specified rule number.
        /// </summary>
        /// <value>
        /// The <see cref="string"/>.
        /// </value>
        /// <param name="ruleNumber">The rule number.</param>
        /// <returns></returns>
        public override string this[int ruleNumber]
        {
            get
            {
                // The lookup may create and add an empty assignment for an unknown rule number, so
                // even reading can grow StructureItemRuleAssignments.
                var structureItemRuleAssignment = GetStructureItemRuleAssignmentByRuleNumber(ruleNumber, this.RuleHeaderInfo);

                if (structureItemRuleAssignment != null)
                {
                    // The field name from the enum serves as the indexer key into the assignment.
                    return structureItemRuleAssignment[this.FieldName];
                }

                return null;
            }
            set
            {
                var structureItemRuleAssignment = GetStructureItemRuleAssignmentByRuleNumber(ruleNumber, this.RuleHeaderInfo);
                // The lookup never returns null, because a missing rule number gets a new
                // assignment tied to this header's LogicID.
                structureItemRuleAssignment[this.FieldName] = value;

                // The change is raised under the name "this", not the indexer name "Item[]".
                this.SendPropertyChanged("this");
            }
        }


        /// <summary>
        /// Gets the structure item rule assignment by rule number.
        /// </summary>
        /// <param name="ruleNumber">The rule number.</param>
        /// <param name="ruleHeaderInfo">The rule header info.</param>
        /// <returns></returns>
        public static StructureItemRuleAssignment GetStructureItemRuleAssignmentByRuleNumber(int ruleNumber, ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            // Only the first assignment with this rule number is used;
            // StructureItemRuleAssignments must be non-null.
            var structureItemRuleAssignment = ruleHeaderInfo.StructureItemRuleAssignments.FirstOrDefault(item => item.RuleNumber == ruleNumber);                              

            if (structureItemRuleAssignment == null)
            {
                // The new entry copies LogicID from the header so it belongs to the same logic.
                structureItemRuleAssignment = new StructureItemRuleAssignment()
                {
                    RuleNumber = ruleNumber,
                    LogicID = ruleHeaderInfo.LogicID
                };
                ruleHeaderInfo.StructureItemRuleAssignments.Add(structureItemRuleAssignment);
            }

            return structureItemRuleAssignment;
        }

    }
}
