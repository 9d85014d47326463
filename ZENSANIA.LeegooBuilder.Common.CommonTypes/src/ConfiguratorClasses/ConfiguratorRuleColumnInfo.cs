using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents the configurator rule column information for one column.
    /// </summary>
    public class ConfiguratorRuleColumnInfo
    {
        /// <summary>
        /// Gets or sets the rule condition value infos.
        /// </summary>
        /// <value>
        /// The rule condition value infos.
        /// </value>
        public List<RuleConditionValueInfo> RuleConditionValueInfos { get; set; }


        /// <summary>
        /// Gets or sets the attribute rule assignment info.
        /// </summary>
        /// <value>
        /// The attribute rule assignment info.
        /// </value>
        public AttributeRuleAssignmentInfo AttributeRuleAssignmentInfo { get; set; }


        /// <summary>
        /// Gets or sets the structure item rule assignment info.
        /// </summary>
        /// <value>
        /// The structure item rule assignment info.
        /// </value>
        public StructureItemRuleAssignmentInfo StructureItemRuleAssignmentInfo { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfiguratorRuleColumnInfo"/> class.
        /// </summary>
        public ConfiguratorRuleColumnInfo()
        {
            // Only the condition list starts non-null; both assignment infos stay null until set.
            this.RuleConditionValueInfos = new List<RuleConditionValueInfo>();
        }
    }

    /// <summary>
    /// Represents a condition value of the rule
    /// </summary>
    public class RuleConditionValueInfo
    {
        /// <summary>
        /// Gets or sets the condition number.
        /// </summary>
        /// <value>
        /// The condition number.
        /// </value>
        public int? ConditionNumber { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>
        /// The operator.
        /// </value>
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }
    }

    /// <summary>
    /// Represents an attribute assigment for one rule.
    /// </summary>
    public class AttributeRuleAssignmentInfo
    {
        /// <summary>
        /// Gets or sets the range.
        /// </summary>
        /// <value>
        /// The range.
        /// </value>
        public string Range { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the relevant.
        /// </summary>
        /// <value>
        /// The relevant.
        /// </value>
        public string Relevant { get; set; }

        /// <summary>
        /// Gets or sets the view only.
        /// </summary>
        /// <value>
        /// The view only.
        /// </value>
        public string ViewOnly { get; set; }

        /// <summary>
        /// Gets or sets the multi select.
        /// </summary>
        /// <value>
        /// The multi select.
        /// </value>
        public string MultiSelect { get; set; }

        /// <summary>
        /// Gets or sets the information text.
        /// </summary>
        /// <value>
        /// The information text.
        /// </value>
        public string InfoText { get; set; }

        /// <summary>
        /// Gets or sets the formula.
        /// </summary>
        /// <value>
        /// The formula.
        /// </value>
        public string Formula { get; set; }

        /// <summary>
        /// Gets or sets the visible of GUI.
        /// </summary>
        /// <value>
        /// The visible of GUI.
        /// </value>
        public string Visible { get; set; }
    }

    /// <summary>
    /// Represents the structure item rule assignment info.
    /// </summary>
    public class StructureItemRuleAssignmentInfo
    {
        /// <summary>
        /// Gets or sets the selection.
        /// </summary>
        /// <value>
        /// The selection.
        /// </value>
        public string Selection { get; set; }

        /// <summary>
        /// Gets or sets the quantity.
        /// </summary>
        /// <value>
        /// The quantity.
        /// </value>
        public string Quantity { get; set; }

        /// <summary>
        /// Gets or sets the price per piece.
        /// </summary>
        /// <value>
        /// The price per piece.
        /// </value>
        public string PricePerPiece { get; set; }

        /// <summary>
        /// Gets or sets the element list.
        /// </summary>
        /// <value>
        /// The element list.
        /// </value>
        public string ElementList { get; set; }

        /// <summary>
        /// Gets or sets the userfield1.
        /// </summary>
        /// <value>
        /// The userfield1.
        /// </value>
        public string Userfield1 { get; set; }

        /// <summary>
        /// Gets or sets the userfield2.
        /// </summary>
        /// <value>
        /// The userfield2.
        /// </value>
        public string Userfield2 { get; set; }

        /// <summary>
        /// Gets or sets the formula.
        /// </summary>
        /// <value>
        /// The formula.
        /// </value>
        public string Formula { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public string Weight { get; set; }

        /// <summary>
        /// Gets or sets the cost per piece.
        /// </summary>
        /// <value>
        /// The cost per piece.
        /// </value>
        public string CostPerPiece { get; set; }
    }
}
