/*
 * Links one result field of a configurator attribute rule to the per-rule AttributeRuleAssignment
 * records kept on the inherited RuleHeaderInfo. ResultFieldType wraps the inherited integer.
 * FieldName and PropertyName turn that field into the name of a property on
 * AttributeRuleAssignment. The rule-number indexer then fetches or creates the assignment for that
 * rule and reads or writes that named property. Reads and writes both go through
 * GetAttributeRuleAssignmentByRuleNumber.
 */
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
	public class ConfiguratorAttributeAssignmentInfo : ConfiguratorBaseAssignmentInfo
    {

        #region Properties

        /// <summary>
        /// The field index for the result field.
        /// </summary>
        public ConfiguratorAttributeRulesResultFields ResultFieldType
        {
            // A plain cast, so an integer with no matching enum member still converts without
            // error.
            get { return (ConfiguratorAttributeRulesResultFields)ResultFieldTypeAsInt; }

            set { ResultFieldTypeAsInt = (int)value; }
        }

        public override string FieldName
        {
            // Enum.GetName returns null when ResultFieldType has no defined member.
            get { return System.Enum.GetName(typeof(ConfiguratorAttributeRulesResultFields), ResultFieldType); }
        }


        public string PropertyName
        {
            get
            {
                // The Infotext and Multiselect enum names differ in casing from the assignment
                // properties InfoText and MultiSelect, so they are mapped explicitly. Every other
                // field uses its enum name unchanged as the property name.
                if (ResultFieldType == ConfiguratorAttributeRulesResultFields.Infotext)
                {
                    return nameof(AttributeRuleAssignment.InfoText);
                }
                else if (ResultFieldType == ConfiguratorAttributeRulesResultFields.Multiselect)
                {
                    return nameof(AttributeRuleAssignment.MultiSelect);
                }

                return FieldName;
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Get or set the result values.
        /// </summary>
        /// <param name="ruleNumber"></param>
        /// <returns></returns>
        public override string this[int ruleNumber]
        {
            get
            {
                // The helper creates a missing assignment, so even a read for a rule number with
                // no entry adds a new assignment to the header's list.
                return GetAttributeRuleAssignmentByRuleNumber(ruleNumber, RuleHeaderInfo)?[PropertyName];
            }
            set
            {
                GetAttributeRuleAssignmentByRuleNumber(ruleNumber, RuleHeaderInfo)[PropertyName] = value;
                SendPropertyChanged("this");
            }
        }

        #endregion

        /// <summary>
        /// Returns the first assignment whose RuleNumber matches. If none exists, it creates one
        /// with the header's LogicID and appends it, so later calls with the same number return
        /// that same instance. For example, with assignments for rules 1 and 2, asking for 3 adds a
        /// third entry. When duplicates exist, the earliest one wins.
        /// </summary>
        public static AttributeRuleAssignment GetAttributeRuleAssignmentByRuleNumber(int ruleNumber, ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            // Get the assignment, if it is not there then create it.
            var ruleAssignment = ruleHeaderInfo.AttributeRuleAssignments.FirstOrDefault(item => item.RuleNumber == ruleNumber);
            if (ruleAssignment == null)
            {
                ruleAssignment = new AttributeRuleAssignment()
                {
                    RuleNumber = ruleNumber,
                    LogicID = ruleHeaderInfo.LogicID
                };

                ruleHeaderInfo.AttributeRuleAssignments.Add(ruleAssignment);
            }
            return ruleAssignment;
        }
    }
}
