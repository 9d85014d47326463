/*
 * A list of rule conditions that can be searched by rule number and condition number.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class RuleConditions : List<RuleCondition>
	{
		public RuleCondition FindCondition(int ruleNumber, int conditionNumber)
		{
			// Returns the first condition matching both numbers, or null. A null number on a
			// condition never equals an int argument.
			return Find(cond => cond.RuleConditionValue.RuleNumber == ruleNumber
			                    && cond.RuleConditionValue.ConditionNumber == conditionNumber);
		}

		/// <summary>
		/// A null condition number returns null rather than an empty list, so any caller that
		/// iterates the result needs a non-null number. The returned list is new, but it holds the
		/// same condition objects. LogicLinker relies on this when it sets attributes through the
		/// result.
		/// </summary>
		public RuleConditions FindConditionsForByConditionNumber(int? conditionNumber)
		{
			if (conditionNumber == null)
			{
				return null;
			}

			var conditions = FindAll(cond => cond.RuleConditionValue.ConditionNumber == conditionNumber).ToList();
			var findConditionsForByConditionNumber = new RuleConditions();
			findConditionsForByConditionNumber.AddRange(conditions);
			return findConditionsForByConditionNumber;
		}
	}
}
