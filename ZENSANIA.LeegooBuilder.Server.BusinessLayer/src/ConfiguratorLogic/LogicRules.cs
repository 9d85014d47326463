/*
 * A list of rules that can be searched by rule number.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicRules : List<LogicRule>
	{
		public LogicRule FindRuleByRuleNumber(int? ruleNumber)
		{
			// Returns the first match or null. A null argument matches a rule whose number is
			// null.
			return Find(rule => rule.RuleNumber == ruleNumber);
		}
	}
}
