/*
 * Pairs a condition value, which carries the rule, operator and right-hand value, with the
 * condition attribute that names the left-hand side. FirstExpression needs RuleConditionAttribute,
 * which LogicLinker sets only when a condition attribute with the same condition number exists.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class RuleCondition
	{
		public RuleConditionAttribute RuleConditionAttribute;
		public RuleConditionValue RuleConditionValue;

		public string FirstExpression => RuleConditionAttribute.AttributeName;
		public string Operator => RuleConditionValue.Operator;
		public string SecondExpression => RuleConditionValue.Value;

		public string GetConditionAsString()
		{
			// Gives text such as "Width > 100" for attribute Width, operator ">" and value "100".
			return $"{FirstExpression} {Operator} {SecondExpression}";
		}
	}
}
