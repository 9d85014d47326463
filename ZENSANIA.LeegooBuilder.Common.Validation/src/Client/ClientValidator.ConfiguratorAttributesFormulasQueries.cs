/*
 * Decides whether configurator editing commands for attribute groups, formulas, queries, attribute
 * definitions, GUI definitions and the debug window may run, and whether a proposed name is
 * acceptable. Each public ValidateCanExecute or ValidateCanUseName method chains small predicates
 * with short-circuit &&. Every predicate sets errorMessage to null on success or to a message key
 * on failure, so the out value holds the key of the first failing check. Order matters: selection
 * and null checks run before checks that dereference the same object. Apart from its arguments,
 * the code reads only HasAnyUserRightToLoadProductGroups and IdentityService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
	public partial class ClientValidator : IClientValidator
	{
		#region Attributes

		/// <summary>
		/// The selection check runs first because IsNoAttributeAssignedToGroup reads
		/// configuratorAttributeGroupTreeItem.Value and needs a non-null group. A group that still
		/// has attributes in the list cannot be deleted.
		/// </summary>
		public bool ValidateCanExecuteDeleteConfiguratorAttributeGroup(
			TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem,
			IEnumerable<ConfiguratorAttribute> configuratorAttributes, out string errorMessage)
		{
			return IsAttributeGroupSelected(configuratorAttributeGroupTreeItem, out errorMessage) &&
			       IsNoAttributeAssignedToGroup(configuratorAttributes, configuratorAttributeGroupTreeItem.Value,
				       out errorMessage);
		}

		/// <summary>
		/// An empty name is rejected here by IsTextNotEmpty, because the uniqueness check lets
		/// empty names pass. A name clashes with a group only if the match is exact and
		/// case-sensitive.
		/// </summary>
		public bool ValidateCanUseNameForConfiguratorAttributeGroup(string name,
			ConfiguratorAttributeGroups configuratorAttributeGroups, out string errorMessage)
		{
			return IsTextNotEmpty(name, out errorMessage) && IsNameUniqueForAttributeGroups(name, configuratorAttributeGroups, out errorMessage);
		}
		
		#endregion

		#region Formulas

		/// <summary>
		/// A formula name must be non-empty and must not match any non-deleted formula, any
		/// attribute, any query or any reserved function name. All four comparisons ignore case, so
		/// "Price" fails with NameAlreadyUsedForQuery if a query named "price" exists.
		/// </summary>
		public bool ValidateCanUseNameForConfiguratorFormula(string name, IEnumerable<ConfiguratorFormula> configuratorFormulas, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorLookup> configuratorLookups, out string errorMessage, List<string> reservedFunctionNames)
		{
			return  IsTextNotEmpty(name, out errorMessage) &&
					IsNameUniqueForFormulas(name, configuratorFormulas, out errorMessage) &&
					IsNameNotContainedInConfiguratorAttributes(name, configuratorAttributes, out errorMessage) &&
					IsNameNotContainedInConfiguratorQueries(name, configuratorLookups, out errorMessage) &&
					IsNameNotReservedFunctionName(name, reservedFunctionNames, out errorMessage);
		}
		
		#endregion
		
		#region Queries

		/// <summary>
		/// This is the query counterpart of the formula name check. Here the uniqueness test runs
		/// over queries and the cross-check runs against formulas. The same case-insensitive rules
		/// and the same order of error keys apply.
		/// </summary>
		public bool ValidateCanUseNameForConfiguratorQuery(string name, IEnumerable<ConfiguratorLookup> configuratorQueries, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorFormula> configuratorFormulas, out string errorMessage, List<string> reservedFunctionNames)
		{
			return  IsTextNotEmpty(name, out errorMessage) &&
			        IsNameUniqueForQueries(name, configuratorQueries, out errorMessage) &&
			        IsNameNotContainedInConfiguratorAttributes(name, configuratorAttributes, out errorMessage) &&
			        IsNameNotContainedInConfiguratorFormulas(name, configuratorFormulas, out errorMessage) &&
			        IsNameNotReservedFunctionName(name, reservedFunctionNames, out errorMessage);
		}
		#endregion
		#region ActionButtons

		/// <summary>
		/// Deleting a formula needs only a selected formula. No state or permission check is made.
		/// </summary>
		public bool ValidateCanExecuteDeleteConfiguratorFormula(ConfiguratorFormula formula, out string errorMessage)
		{
			return IsFormulaSelected(formula, out errorMessage);
		}
		
		public bool ValidateCanExecuteDeleteConfiguratorQuery(ConfiguratorLookup query, out string errorMessage)
		{
			return IsQuerySelected(query, out errorMessage);
		}
		
		/// <summary>
		/// IsQueryModified calls State() on the query, so IsQuerySelected must run first to rule
		/// out null. An unchanged query cannot be saved.
		/// </summary>
		public bool ValidateCanExecuteSaveConfiguratorQuery(ConfiguratorLookup query, out string errorMessage)
		{
			return IsQuerySelected(query, out errorMessage) && IsQueryModified(query, out errorMessage);
		}
		
		/// <summary>
		/// Like the query save check, selection comes before the modification test, which
		/// dereferences the formula.
		/// </summary>
		public bool ValidateCanExecuteSaveConfiguratorFormula(ConfiguratorFormula formula, out string errorMessage)
		{
			return IsFormulaSelected(formula, out errorMessage) && IsFormulaModified(formula, out errorMessage);
		}
		
		public bool ValidateCanExecuteEditAttributeDefinition(ConfiguratorItem attributeDefinition,
			out string errorMessage)
		{
			return IsConfiguratorLoaded(attributeDefinition, out errorMessage);
		}

		/// <summary>
		/// Creation depends only on the product-group viewing right. It does not look at any loaded
		/// configurator.
		/// </summary>
		public bool ValidateCanExecuteCreateAttributeDefinition(out string errorMessage)
		{
			if (!HasAnyUserRightToLoadProductGroups)
			{
				errorMessage = "NotAllowedToViewProductGroups";
				return false;
			}

			errorMessage = null;
			return true;
		}

		public bool ValidateCanExecuteDeleteAttributeDefinition(ConfiguratorItem attributeDefinition,
			out string errorMessage)
		{
			// The permission check comes before the loaded check. A user without the Delete right
			// gets NotAllowedToDeleteConfigurator even when no configurator is loaded.
			if (!IdentityService.ClaimsPrincipal
				.CheckAccess(() => SecurityAction.Configurator.Delete))
			{
				errorMessage = "NotAllowedToDeleteConfigurator";
				return false;
			}

			return IsConfiguratorLoaded(attributeDefinition, out errorMessage);
		}

		/// <summary>
		/// The version must pass the general modify check first. After that, the GUI definitions
		/// must contain at least one item under their root.
		/// </summary>
		public bool ValidateCanExecuteSaveGUIDefinitions(ConfiguratorVersionItem configuratorVersionItem, GUIDefinitions guiDefinitions,
														out string errorMessage)
		{
			return ValidateCanExecuteModifyConfiguratorObjects(configuratorVersionItem, out errorMessage) &&
				   IsGUIDefinitionsNotEmpty(guiDefinitions, out errorMessage);
		}

		public bool ValidateCanExecuteModifyGUIControls(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage)
		{
			return ValidateCanExecuteModifyConfiguratorObjects(configuratorVersionItem, out errorMessage);
		}

		/// <summary>
		/// The three checks report, in order: no proposal, proposal configuration not loaded,
		/// configurator not loaded. Only the first failure is returned.
		/// </summary>
		public bool ValidateCanExecuteShowDebugWindow(Proposal proposal, ConfiguratorItem configuratorItem, out string errorMessage)
		{
			return IsProposalSelected(proposal, out errorMessage) && IsProposalConfigurationLoaded(proposal, out errorMessage) &&
				   IsConfiguratorLoaded(configuratorItem, out errorMessage);
		}

		#endregion

		#region Rule

		bool IsRuleHeaderSelected(RuleHeader ruleHeader, out string errorMessage)
		{
			if (ruleHeader != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoRuleHeaderSelected";
			return false;
		}

		/// <summary>
		/// A null header and a header with Release status both fail with the same key. Any status
		/// other than Release passes.
		/// </summary>
		bool IsRuleHeaderNotReleased(RuleHeader ruleHeader, out string errorMessage)
		{
			if (ruleHeader != null)
			{
				if (ruleHeader.ConfiguratorReleaseStatus != ConfiguratorReleaseStatus.Release)
				{
					errorMessage = null;
					return true;
				}
			}

			errorMessage = "RuleHeaderHasStatusReleased";
			return false;
		}

		/// <summary>
		/// Only TestMode passes. Null and every other status give RuleHeaderHasNotStatusTestMode.
		/// </summary>
		bool IsRuleHeaderInTestMode(RuleHeader ruleHeader, out string errorMessage)
		{
			if (ruleHeader != null)
			{
				if (ruleHeader.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.TestMode)
				{
					errorMessage = null;
					return true;
				}
			}

			errorMessage = "RuleHeaderHasNotStatusTestMode";
			return false;
		}

		bool IsAttributeRuleConditionSelected(ConfiguratorConditionRow configuratorConditionRow, out string errorMessage)
		{
			if (configuratorConditionRow != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoConditionRowSelected";
			return false;
		}

		/// <summary>
		/// Rule numbers start at 1. For example, 0 and -3 fail, while 1 passes.
		/// </summary>
		bool IsRuleNumberValid(int ruleNumber, out string errorMessage)
		{
			if (ruleNumber > 0)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "RuleNumberInvalid";
			return false;
		}

		#endregion



		#region Edit GUI Definition

		bool IsConstructionKitItemSelected(TreeStructureItem<ConstructionKitItemInfo> constructionKitInfoTreeItem, out string errorMessage)
		{
			// Both the tree item and the value it wraps must be present. A tree node without a
			// value counts as no selection.
			if (constructionKitInfoTreeItem != null && constructionKitInfoTreeItem.Value != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoConstructionKitItemSelected";
			return false;
		}

		bool IsGUIDefinitionsNotEmpty(GUIDefinitions guiDefinitions, out string errorMessage)
		{
			// This needs a non-null definitions object whose root tree item has children. A
			// definitions object with an empty root fails just like null.
			if (guiDefinitions != null && guiDefinitions.Root.RootTreeItem.HasChildren)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoGUIDefinitionsExisting";
			return false;
		}
		#endregion

		#region Helper Methods

		protected bool IsConfiguratorLoaded(ConfiguratorItem configuratorItem, out string errorMessage)
		{
			if (configuratorItem != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "MSG_ConfiguratorNotLoaded";

			return false;
		}
		
		protected bool IsAttributeOfTypeString(ConfiguratorAttribute configuratorAttribute, out string errorMessage)
		{
			// IsStringAttribute is read directly, so the caller must pass a non-null attribute.
			if (configuratorAttribute.IsStringAttribute)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "AttributeNotOfTypeString";

			return false;
		}

		protected bool IsAttributeValueSelected(ConfiguratorAttributeValue configuratorAttributeValue,
			out string errorMessage)
		{
			if (configuratorAttributeValue != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoAttributeValueSelected";

			return false;
		}

		protected bool IsAttributeGroupSelected(
			TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem, out string errorMessage)
		{
			// A group whose AttributeGroupID is Guid.Empty counts as not selected, even when the
			// tree item and its value exist.
			if (configuratorAttributeGroupTreeItem != null && configuratorAttributeGroupTreeItem.Value != null &&
			    configuratorAttributeGroupTreeItem.Value.AttributeGroupID != Guid.Empty)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoAttributeGroupSelected";

			return false;
		}

		protected bool IsNameUniqueForAttributeGroups(string name, ConfiguratorAttributeGroups configuratorAttributeGroups,
			out string errorMessage)
		{
			// Empty names and a missing collection pass here. Rejecting empty names is left to
			// IsTextNotEmpty, which callers run first.
			if (string.IsNullOrEmpty(name) || configuratorAttributeGroups == null)
			{
				errorMessage = null;
				return true;
			}

			// FindInDepth searches with this predicate and returns null when nothing matches. Name
			// comparison uses ==, so it is case-sensitive, and groups marked Deleted are ignored.
			if (configuratorAttributeGroups.FindInDepth(item => item.Name == name && item.State() != ObjectState.Deleted) ==
			    null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForOtherAttributeGroup";
			return false;
		}

		protected bool IsNameUniqueForAttributes(string name, IEnumerable<ConfiguratorAttribute> configuratorAttributes,
			out string errorMessage)
		{
			if (string.IsNullOrEmpty(name) || configuratorAttributes == null)
			{
				errorMessage = null;
				return true;
			}

			// Up to one match is allowed, so an attribute that is itself in the list does not
			// clash with its own name. Two non-deleted attributes both named "Width" give a count
			// of 2 and fail. The comparison is case-sensitive.
			if (configuratorAttributes.Count(item => item.Name == name && item.IsNotDeleted) <= 1)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForOtherAttribute";
			return false;
		}

		protected bool IsTextUniqueForAttributeValues(string text,
			IEnumerable<ConfiguratorAttributeValue> configuratorAttributeValues, out string errorMessage)
		{
			if (string.IsNullOrEmpty(text) || configuratorAttributeValues == null)
			{
				errorMessage = null;
				return true;
			}

			// The same one-match tolerance applies to values. The comparison is an exact,
			// case-sensitive match on AttributeValue, and deleted values are not counted.
			if (configuratorAttributeValues.Count(item => item.AttributeValue == text && item.IsNotDeleted) <= 1)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "AttributeValueAlreadyExisting";
			return false;
		}

		protected bool IsNameUniqueForAllAttributeValues(string name, IEnumerable<ConfiguratorAttribute> configuratorAttributes,
			out string errorMessage)
		{
			if (string.IsNullOrEmpty(name) || configuratorAttributes == null)
			{
				errorMessage = null;
				return true;
			}

			// Deleted attributes and attributes with no value list are skipped. The search returns
			// on the first non-deleted value equal to the name under the current culture, ignoring
			// case.
			foreach (var configuratorAttribute in configuratorAttributes.Where(item => item.IsNotDeleted))
			{
				if (configuratorAttribute.ConfiguratorAttributeValues != null)
				{
					if (configuratorAttribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue != null &&
																						  item.AttributeValue.Equals(name, StringComparison.CurrentCultureIgnoreCase) &&
																						  item.IsNotDeleted))
					{
						errorMessage = "NameCantBeEqualToExistingAttributeValue";
						return false;
					}
				}
			}

			errorMessage = null;
			return true;
		}

		/// <summary>
		/// Null and "" fail. A string of only spaces passes, since it is not empty.
		/// </summary>
		protected bool IsTextNotEmpty(string text, out string errorMessage)
		{
			if (!string.IsNullOrEmpty(text))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "EmptyTextIsNotAllowed";
			return false;
		}

		protected bool IsNameUniqueForFormulas(string name, IEnumerable<ConfiguratorFormula> configuratorFormulas,
			out string errorMessage)
		{
			if (string.IsNullOrEmpty(name) || configuratorFormulas == null)
			{
				errorMessage = null;
				return true;
			}

			// Unlike attributes, no match is tolerated. Any non-deleted formula with the same
			// name, ignoring case, fails. For example, "Total" is rejected when "TOTAL" exists.
			if (configuratorFormulas.Count(item =>
					string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase) &&
					item.State() != ObjectState.Deleted) == 0)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForOtherFormula";
			return false;
		}

		private bool IsNameNotContainedInConfiguratorAttributes(string name,
			IEnumerable<ConfiguratorAttribute> configuratorAttributes, out string errorMessage)
		{
			// There is no null guard, so the collection must be non-null. Every attribute counts,
			// whatever its deletion state, and names are compared ignoring case.
			if (!configuratorAttributes.Any(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForAttribute";
			return false;
		}

		protected bool IsNameUniqueForQueries(string name, IEnumerable<ConfiguratorLookup> configuratorQueries,
			out string errorMessage)
		{
			if (string.IsNullOrEmpty(name) || configuratorQueries == null)
			{
				errorMessage = null;
				return true;
			}

			// This follows the formula rule: zero case-insensitive matches among non-deleted
			// queries are required.
			if (configuratorQueries.Count(item =>
					string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase) &&
					item.State() != ObjectState.Deleted) == 0)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForOtherQuery";
			return false;
		}
		
		protected bool IsFormulaSelected(ConfiguratorFormula formula, out string errorMessage)
		{
			if (formula != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoFormulaSelected";
			return false;
		}
		
		protected bool IsQuerySelected(ConfiguratorLookup query, out string errorMessage)
		{
			if (query != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoQuerySelected";
			return false;
		}

		protected bool IsNoAttributeAssignedToGroup(IEnumerable<ConfiguratorAttribute> configuratorAttributes,
			ConfiguratorAttributeGroup configuratorAttributeGroup, out string errorMessage)
		{
			// A null list passes. The group is dereferenced for its AttributeGroupID, so it must
			// be non-null, which the delete validator ensures through IsAttributeGroupSelected.
			if (configuratorAttributes == null ||
			    !configuratorAttributes.Any(item => item.AttributeGroupID == configuratorAttributeGroup.AttributeGroupID))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "AttributeGroupContainsAttributes";
			return false;
		}

		protected bool HasNoAttributeLogic(Guid configuratorAttributeID, RuleHeaders ruleHeaders, out string errorMessage)
		{
			// This passes when no rule header references the attribute ID. All over an empty
			// collection is true, so an empty ruleHeaders passes, but null must not be passed.
			if (ruleHeaders.All(item => item.ConfiguratorAttributeID != configuratorAttributeID))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "AttributeHasLogic";
			return false;
		}

		bool IsConfiguratorRuleColumnInfoAssigned(ConfiguratorRuleColumnInfo configuratorRuleColumnInfo,
			out string errorMessage)
		{
			if (configuratorRuleColumnInfo != null)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoColumnInformationAvailable";
			return false;
		}

		bool IsNotColumnFieldNameEmpty(string columnFieldName, out string errorMessage)
		{
			if (!string.IsNullOrEmpty(columnFieldName))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "MissingColumnName";
			return false;
		}
		
		bool IsQueryModified(ConfiguratorLookup query, out string errorMessage)
		{
			// Any state other than Unchanged counts as modified.
			if (query.State() != ObjectState.Unchanged)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "QueryNotModified";
			return false;
		}
		
		bool IsFormulaModified(ConfiguratorFormula formula, out string errorMessage)
		{
			if (formula.State() != ObjectState.Unchanged)
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "FormulaNotModified";
			return false;
		}

		bool IsConfiguratorVersionNotReleased(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage)
		{
			// A null version fails with the released key, just like a version whose status is
			// Release.
			if (configuratorVersionItem != null)
			{
				if (configuratorVersionItem.ConfiguratorReleaseStatus != ConfiguratorReleaseStatus.Release)
				{
					errorMessage = null;
					return true;
				}
			}

			errorMessage = "ConfiguratorVersionHasStatusReleased";
			return false;
		}

		bool IsConfiguratorVersionNotLocked(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage)
		{
			if (configuratorVersionItem != null)
			{
				// Only the Locked status fails among non-null versions. A null version fails as
				// well.
				if (!(configuratorVersionItem.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Locked))
				{
					errorMessage = null;
					return true;
				}
			}

			errorMessage = "ConfiguratorVersionHasStatusLocked";
			return false;
		}

		bool IsAttributeCreationSettingsFilled(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings,
			out string errorMessage)
		{
			// Name, Description and GroupName are always required.
			bool fillErrors = string.IsNullOrEmpty(configuratorAttributeCreationSettings.Name) ||
			                  string.IsNullOrEmpty(configuratorAttributeCreationSettings.Description) ||
			                  string.IsNullOrEmpty(configuratorAttributeCreationSettings.GroupName);

			// AttributeValues is required only when AttributeType starts with "S", and only
			// checked once the other three fields are filled. AttributeType is then read directly
			// and must be non-null.
			if (!fillErrors && configuratorAttributeCreationSettings.AttributeType.StartsWith("S"))
				fillErrors = string.IsNullOrEmpty(configuratorAttributeCreationSettings.AttributeValues);

			if (fillErrors)
			{
				errorMessage = "MissingSettings";
				return false;
			}

			errorMessage = null;
			return true;
		}

		bool HasAttributeValues(IEnumerable<ConfiguratorAttributeValue> attributeValues, out string errorMessage)
		{
			// Both a null sequence and an empty one give NoValuesExisting.
			if (attributeValues != null && attributeValues.Any())
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NoValuesExisting";
			return false;
		}

		bool IsNameNotContainedInConfiguratorQueries(string name, IEnumerable<ConfiguratorLookup> configuratorLookups,
			out string errorMessage)
		{
			// A null collection passes. Matching ignores case and does not consider deletion
			// state.
			if (configuratorLookups == null ||
			    !configuratorLookups.Any(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForQuery";
			return false;
		}

		bool IsNameNotContainedInConfiguratorFormulas(string name, IEnumerable<ConfiguratorFormula> configuratorFormulas,
			out string errorMessage)
		{
			if (configuratorFormulas == null ||
			    !configuratorFormulas.Any(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForFormula";
			return false;
		}

		bool IsNameNotReservedFunctionName(string name, List<string> reservedFunctionNames,
			out string errorMessage)
		{
			// A null reserved list passes. Matching ignores case, so a reserved "SUM" blocks the
			// name "sum".
			if (reservedFunctionNames == null ||
			    !reservedFunctionNames.Any(item => string.Equals(item, name, StringComparison.OrdinalIgnoreCase)))
			{
				errorMessage = null;
				return true;
			}

			errorMessage = "NameAlreadyUsedForFunction";
			return false;
		}

		#endregion
	}
}
