/*
 * Attaches the rule headers of a configurator item to attribute or structure-item objects, then
 * builds each target's LogicRules from the header's condition values, condition attributes and
 * assignments. Both public entry points filter headers by logic type and by a known target id.
 * When a version is given, they also filter by the header's validity limits. Each matched header
 * is stored on its target and then expanded. Expansion first groups conditions into rules by rule
 * number, then attaches assignments, creating a rule for an assignment that has no conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicLinker
	{
		public static void LinkAttributesToRuleheader(
			LogicConfiguratorItem configuratorItem,
			LogicAttributes logicAttributes,
			string version = null)
		{
			// Each attribute needs a distinct ConfiguratorAttributeID, because ToDictionary throws
			// on duplicate keys.
			Dictionary<Guid, LogicAttribute> dictionaryLogicAttributes = logicAttributes
				.ToDictionary(item => item.ConfiguratorAttribute.ConfiguratorAttributeID);

			foreach (var ruleHeader in configuratorItem.RuleHeaders)
			{
				if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.Attribute)
				{
					// A null or empty version turns off the validity check, so every attribute
					// header with a known id is linked.
					if (string.IsNullOrEmpty(version) || ConfiguratorHelper.MatchToLimits(ruleHeader.ValidFrom, ruleHeader.ValidTo, version))
					{
						if (ruleHeader.ConfiguratorAttributeID != null)
						{
							if (dictionaryLogicAttributes.ContainsKey(ruleHeader.ConfiguratorAttributeID.Value))
							{
								LogicAttribute logicAttribute = dictionaryLogicAttributes[ruleHeader.ConfiguratorAttributeID.Value];
								if (logicAttribute != null)
								{
									// If several headers match the same attribute, the last one
									// stays as RuleHeader. The rules from every matched header
									// still accumulate in the same AttributeLogicRules list.
									logicAttribute.RuleHeader = ruleHeader;
									LinkRuleToAttribute(logicAttribute);
								}
							}
						}
					}
				}
			}
		}

		private static void LinkConditionsToRules(RuleHeader ruleHeader, LogicRules logicRules)
		{
			// Step one creates one condition per condition value; each condition knows its rule
			// number and condition number.
			var ruleConditions = new RuleConditions();
			foreach (RuleConditionValue ruleConditionValue in ruleHeader.RuleConditionValues)
			{
				var ruleCondition = new RuleCondition
				{
					RuleConditionValue = ruleConditionValue
				};
				ruleConditions.Add(ruleCondition);
			}

			// Step two links a condition attribute to every condition with the same condition
			// number, across all rules. For example, condition number 2 used in rules 1 and 3
			// gives both conditions the same attribute. This works because the search returns the
			// original condition objects.
			foreach (RuleConditionAttribute ruleConditionAttribute in ruleHeader.RuleConditionAttributes)
			{
				foreach (var ruleCondition in ruleConditions.FindConditionsForByConditionNumber(ruleConditionAttribute.ConditionNumber))
				{
					ruleCondition.RuleConditionAttribute = ruleConditionAttribute;
				}
			}

			// Step three groups conditions by rule number. A rule is created the first time its
			// number appears, so rules keep the order of their first condition value.
			foreach (var ruleCondition in ruleConditions)
			{
				LogicRule logicRule = logicRules.FindRuleByRuleNumber(ruleCondition.RuleConditionValue.RuleNumber);
				if (logicRule == null)
				{
					logicRule = new LogicRule(ruleCondition.RuleConditionValue.RuleNumber);
					logicRules.Add(logicRule);
				}
				logicRule.Conditions.Add(ruleCondition);
			}
		}

		private static void LinkRuleToAttribute(LogicAttribute attribute)
		{
			LinkConditionsToRules(attribute.RuleHeader, attribute.AttributeLogicRules);

			// Assignments are processed after conditions so that they land on rules that already
			// exist. A rule with no conditions, such as the else rule numbered -1, is created here
			// with only its assignment. A later assignment with the same rule number replaces the
			// earlier one.
			foreach (var attributeRuleAssignment in attribute.RuleHeader.AttributeRuleAssignments)
			{
				LogicRule logicRule = attribute.AttributeLogicRules.FindRuleByRuleNumber(attributeRuleAssignment.RuleNumber);
				if (logicRule != null)
				{
					logicRule.Assignment = attributeRuleAssignment;
				}
				else
				{
					logicRule = new LogicRule(attributeRuleAssignment.RuleNumber) { Assignment = attributeRuleAssignment };
					attribute.AttributeLogicRules.Add(logicRule);
				}
			}
		}

		/// <summary>
		/// The caller supplies the structure-item map here. A null or empty version still turns off
		/// the validity check.
		/// </summary>
		public static void LinkStructureItemsToRuleheader(LogicConfiguratorItem configuratorItem, Dictionary<Guid, LogicStructureItem> dictionaryLogicStructureItems, string version)
		{
			foreach (var ruleHeader in configuratorItem.RuleHeaders)
			{
				if (ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.Structure)
				{
					if (ruleHeader.MasterStructureItemID != null)
					{
						if (dictionaryLogicStructureItems.ContainsKey(ruleHeader.MasterStructureItemID.Value))
						{
							if (string.IsNullOrEmpty(version) || ConfiguratorHelper.MatchToLimits(ruleHeader.ValidFrom, ruleHeader.ValidTo, version))
							{
								LogicStructureItem logicStructureItem = dictionaryLogicStructureItems[ruleHeader.MasterStructureItemID.Value];
								logicStructureItem.RuleHeader = ruleHeader;
								LinkRuleToStructureItem(logicStructureItem);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same two-step expansion as for attributes: conditions first, then structure-item
		/// assignments.
		/// </summary>
		private static void LinkRuleToStructureItem(LogicStructureItem structureItem)
		{
			LinkConditionsToRules(structureItem.RuleHeader, structureItem.StructureItemLogicRules);

			foreach (var structureItemRuleAssignment in structureItem.RuleHeader.StructureItemRuleAssignments)
			{
				LogicRule logicRule = structureItem.StructureItemLogicRules.FindRuleByRuleNumber(structureItemRuleAssignment.RuleNumber);
				if (logicRule != null)
				{
					logicRule.Assignment = structureItemRuleAssignment;
				}
				else
				{
					logicRule = new LogicRule(structureItemRuleAssignment.RuleNumber) { Assignment = structureItemRuleAssignment };
					structureItem.StructureItemLogicRules.Add(logicRule);
				}
			}
		}
	}
}
