/*
 * Represents one rule of an attribute or structure item: its number, the conditions grouped under
 * it by LogicLinker and the assignment that LogicLinker attaches.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicRule
	{
		/// <summary>
		/// RuleAssignment set by LogicLinker
		/// Either type AttributeRuleAssignment or StructureItemRuleAssignment
		/// </summary>
		internal object Assignment;

		public int? RuleNumber;
		public RuleConditions Conditions = new RuleConditions();

		public LogicRule(int? ruleNumber)
		{
			RuleNumber = ruleNumber;
		}

		/// <summary>
		/// Rule number -1 marks the else rule. A null number counts as 0, so it is not an else
		/// rule.
		/// </summary>
		public bool IsElseRule()
		{
			return RuleNumber.GetValueOrDefault() == -1;
		}
	}
}
