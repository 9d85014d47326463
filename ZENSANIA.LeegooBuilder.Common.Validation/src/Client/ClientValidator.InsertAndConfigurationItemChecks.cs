/*
 * Validation checks for inserting configuration items into a proposal's configuration tree, plus
 * small helpers that check a single condition. Each check returns a bool and passes an error
 * message identifier through an out parameter; the first failing check decides which identifier is
 * reported. IsInsertingThisComponentGenerallyOk rejects a missing item, then runs
 * IsInsertingGenerallyOk, then adds checks on the item itself. The general check runs in a fixed
 * order: permission, proposal editability, technical release, reference item presence, edit states
 * around the insert position, source configuration lists, sum items, checkout state, and
 * descendant working copies. Most single-condition helpers return true with a null message when
 * the condition holds. IsInsertingMoreThanOneConfigurationItem is the exception: it returns true
 * when there is a problem.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using Configuration = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.IO;
using ZENSANIA.BasicHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

#endregion

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
	public partial class ClientValidator : IClientValidator
	{
		#region Methods

		/// <summary>
		/// Checks whether an insert relative to referenceConfigurationItem is allowed, whatever
		/// item is being inserted. It returns at the first failed check with that check's
		/// identifier.
		/// </summary>
		protected bool IsInsertingGenerallyOk(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItemInsertMode? insertMode, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
		{
			// The current principal needs the configuration-manage action before any proposal
			// state is looked at.
			if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Configuration.Manage))
			{
				errorMessage = "NotAllowedInsertConfigurationItem";
				return false;
			}

			// IsProposalEditable sets errorMessage itself, so this branch only passes its result
			// on.
			if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, false))
			{
				return false;
			}

			// A null proposal skips this check and the root check below.
			if (proposal?.ProposalIsTechnicalReleased == true)
			{
				errorMessage = "ProposalIsTechnicalReleased";
				return false;
			}

			// A null reference item is only accepted when the configuration has no root yet, so
			// the first item goes in as root. Otherwise a reference item is required.
			if (referenceConfigurationItem == null)
			{
				if (proposal?.Configuration?.ROOT != null)
				{
					errorMessage = "NoSourceConfigurationItem";
					return false;
				}
			}

			else
			{
				#region EditState Checks

				// True when the reference item's inherited state is TechnicalOk and its owner is
				// not a dummy configuration, unless a Before insert has a previous sibling and
				// parent that are both neither TechnicalOk nor Released. It is also true for an
				// After insert whose next item is Released or TechnicalOk.
				var isDestinationTechnicalOk = (referenceConfigurationItem.Value.EditStateInherited == EditState.TechnicalOk && !((Configuration.Configuration) referenceConfigurationItem.Owner).IsDummyConfiguration
					&& !(insertMode == TreeStructureItemInsertMode.Before && referenceConfigurationItem.PreviousSibling()?.Value?.EditStateInherited != EditState.TechnicalOk && referenceConfigurationItem.PreviousSibling()?.Value?.EditStateInherited != EditState.Released && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.TechnicalOk && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.Released)
					&& !(insertMode == TreeStructureItemInsertMode.After && referenceConfigurationItem.Value?.EditStateInherited != EditState.TechnicalOk && referenceConfigurationItem.Value?.EditStateInherited != EditState.Released))
					|| (insertMode == TreeStructureItemInsertMode.After && (referenceConfigurationItem.Next?.Value?.EditStateInherited == EditState.Released || referenceConfigurationItem.Next?.Value?.EditStateInherited == EditState.TechnicalOk));

				// Because == binds tighter than &&, this fails when the destination is
				// technical-ok and neither exception holds. An exception is a Before or After
				// neighbour with EditState None, TechnicalOk or Released while the parent's
				// inherited state is neither. Example: AddChild under a TechnicalOk item matches
				// no exception and fails. After, with the next item in None and the parent in
				// None, passes.
				if (isDestinationTechnicalOk && ((insertMode == TreeStructureItemInsertMode.Before && (referenceConfigurationItem.Previous?.Value?.EditState == EditState.None || referenceConfigurationItem.Previous?.Value?.EditState == EditState.TechnicalOk || referenceConfigurationItem.Previous?.Value?.EditState == EditState.Released) && !(referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.TechnicalOk || referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.Released)) || (insertMode == TreeStructureItemInsertMode.After && (referenceConfigurationItem.Next?.Value?.EditState == EditState.None || referenceConfigurationItem.Next?.Value?.EditState == EditState.TechnicalOk || referenceConfigurationItem.Next?.Value?.EditState == EditState.Released) && !(referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.TechnicalOk || referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.Released))) == false)
				{
					errorMessage = "DestinationConfigurationItemHasEditStateTechnicalOk";
					return false;
				}

				// Same test as the technical-ok one, keyed on Released. For After inserts it uses
				// NextSibling instead of Next.
				var isDestinationReleased = referenceConfigurationItem.Value?.EditStateInherited == EditState.Released && !((Configuration.Configuration) referenceConfigurationItem.Owner).IsDummyConfiguration
					&& !(insertMode == TreeStructureItemInsertMode.Before && referenceConfigurationItem.PreviousSibling()?.Value.EditStateInherited != EditState.Released && referenceConfigurationItem.PreviousSibling()?.Value.EditStateInherited != EditState.TechnicalOk && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.Released && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.TechnicalOk)
					&& !(insertMode == TreeStructureItemInsertMode.After && referenceConfigurationItem.NextSibling()?.Value.EditStateInherited != EditState.Released && referenceConfigurationItem.NextSibling()?.Value.EditStateInherited != EditState.TechnicalOk && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.Released && referenceConfigurationItem.Parent?.Value?.EditStateInherited != EditState.TechnicalOk);

				// Same exception pattern as the technical-ok check, again with == applied before
				// &&.
				if (isDestinationReleased && ((insertMode == TreeStructureItemInsertMode.Before && (referenceConfigurationItem.Previous?.Value?.EditState == EditState.None || referenceConfigurationItem.Previous?.Value?.EditState == EditState.TechnicalOk || referenceConfigurationItem.Previous?.Value?.EditState == EditState.Released) && !(referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.TechnicalOk || referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.Released)) || (insertMode == TreeStructureItemInsertMode.After && (referenceConfigurationItem.Next?.Value?.EditState == EditState.None || referenceConfigurationItem.Next?.Value?.EditState == EditState.TechnicalOk || referenceConfigurationItem.Next?.Value?.EditState == EditState.Released) && !(referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.TechnicalOk || referenceConfigurationItem.Parent?.Value?.EditStateInherited == EditState.Released))) == false)
				{
					errorMessage = "DestinationConfigurationItemHasEditStateReleased";
					return false;
				}

				#endregion EditState Checks

				if (referenceConfigurationItem.Value != null)
				{
					// Only runs when the reference item's component is itself in the source
					// configuration list and the owner is not a dummy configuration.
					if (sourceConfigurationIds?.Contains(referenceConfigurationItem.Value.ComponentID) == true
						&& !((Configuration.Configuration) referenceConfigurationItem.Owner).IsDummyConfiguration)
					{
						// Treats a null item or null value as not listed, so a missing parent or
						// sibling never fails the check.
						bool IsInDestinationConfigurationList(TreeStructureItem<ConfigurationItem> item) => item?.Value != null && sourceConfigurationIds.Contains(item.Value.ComponentID);
						// The neighbour to test depends on direction: the previous sibling for
						// Before, the next sibling for After. Child insert modes have no sibling
						// to test.
						var destinationItem = insertMode switch
						{
							TreeStructureItemInsertMode.Before => referenceConfigurationItem.PreviousSibling(),
							TreeStructureItemInsertMode.After => referenceConfigurationItem.NextSibling(),
							_ => null
						};

						// Fails if the parent or that neighbour is also listed in the source
						// configuration.
						if (IsInDestinationConfigurationList(referenceConfigurationItem.Parent) || IsInDestinationConfigurationList(destinationItem))
						{
							errorMessage = "DestinationConfigurationItemIsListedInSourceConfiguration";
							return false;
						}
					}
				}

				// Applies in every insert mode. When Value is null the lifted comparison is false,
				// so the check passes.
				if (referenceConfigurationItem.Value?.Element.IsSumItem > 0)
				{
					errorMessage = "SumItemsMustNotHaveSubConfigurationItems";
					return false;
				}

				// Because the pattern binds before &&, this reads: the reference is read-only, or
				// the mode is one of the four listed and the parent is read-only. A null mode or
				// another mode checks only the reference.
				if (referenceConfigurationItem.Value?.IsReadOnlyByConcurrentEngineering == true ||
				    insertMode is TreeStructureItemInsertMode.Before or TreeStructureItemInsertMode.After or TreeStructureItemInsertMode.AddFirstChild or
					    TreeStructureItemInsertMode.AddChild && referenceConfigurationItem.Parent?.Value
					                                               ?.IsReadOnlyByConcurrentEngineering == true)
				{
					errorMessage = "DestinationConfigurationItemIsNotCheckedOut";
					return false;
				}

				// Skip(1) drops the first enumerated item, so only the items after it in
				// breadth-first order are matched against the working copy keys.
				if (referenceConfigurationItem.BreadthFirstTreeItemEnumerator.Skip(1)
				    .Any(cfi => WorkingCopyExchanger.ChildWorkingCopies.ContainsKey(
					    (cfi.Value as ConfigurationItem)?.ComponentID)))
				{
					errorMessage = "ConfigurationItemCannotBeMovedInsideItsOwnBranch";
					return false;
				}
			}

			// Success returns an empty string, not null as the single-condition helpers do.
			errorMessage = string.Empty;
			return true;
		}

		/// <summary>
		/// Combines the general insert checks with checks on the specific item being inserted.
		/// </summary>
		protected bool IsInsertingThisComponentGenerallyOk(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, TreeStructureItemInsertMode? insertMode, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
		{
			// The null-item check comes first, so it is reported even when the general checks
			// would also fail.
			if (itemToBeInserted == null)
			{
				errorMessage = "NoSourceConfigurationItem";
				return false;
			}

			if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, insertMode, runningInTravelMode, sourceConfigurationIds, out errorMessage))
			{
				return false;
			}

			// Rejects inserting an item whose ComponentID matches the existing root.
			if (proposal?.Configuration?.ROOT != null && proposal.Configuration.ROOT.ComponentID == itemToBeInserted.Value.ComponentID)
			{
				errorMessage = "RootConfigurationItemMustBeUnique";
				return false;
			}

			// Only applies to items from the same proposal. Such an item fails if it is read-only
			// by concurrent engineering, or if it inherits Released or TechnicalOk and is not a
			// source configuration; && binds inside the ||.
			if (itemToBeInserted.Value?.Proposal?.InternalProposalID == proposal?.InternalProposalID &&
				(itemToBeInserted?.Value?.IsReadOnlyByConcurrentEngineering == true || itemToBeInserted?.Value?.IsEditStateReleasedOrTechnicalOkInherited == true && itemToBeInserted.Value.IsSourceConfiguration == false))
			{
				errorMessage = "SourceConfigurationItemIsViewOnly";
				return false;
			}

			errorMessage = string.Empty;
			return true;
		}

		/// <summary>
		/// Returns true when there is a problem; a null list has no count and so passes.
		/// </summary>
		private static bool IsInsertingMoreThanOneConfigurationItem(List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted, out string errorMessage)
		{
			if (itemsToBeInserted?.Count > 1)
			{
				errorMessage = "MoreThanOneConfigurationItemSelected";
				return true;
			}

			errorMessage = string.Empty;
			return false;
		}

		/// <summary>
		/// Returns true when any item in depth has changes. A null configuration returns false with
		/// a null message.
		/// </summary>
		protected static bool IsConfigurationModified(Configuration.Configuration configuration, [NotNullWhen(false)] out string errorMessage)
		{
			errorMessage = null;

			if (configuration == null)
			{
				return false;
			}

			// An item counts as changed if it is modified itself, has deleted local attributes, or
			// has any local attribute, calculation entry or custom definition value whose state is
			// not Unchanged. A null result means no item matched.
			var res = configuration.FindInDepth(item => item.IsModified || (item.LocalAttributes != null && (item.LocalAttributes.DeletedItems?.Count > 0 || item.LocalAttributes.Any(attr => attr.State() != ObjectState.Unchanged))) || (item.ConfigCalculationData != null && item.ConfigCalculationData.Any(entry => entry.State() != ObjectState.Unchanged)) || (item.ComponentCustomDefinitionValues != null && item.ComponentCustomDefinitionValues.Any(entry => entry.State() != ObjectState.Unchanged)));

			if (res == null)
			{
				errorMessage = "MSG_ConfigurationNotModified";
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Only an Unchanged proposal state is reported as not modified; every other state counts
		/// as modified.
		/// </summary>
		protected static bool IsProposalModified(Proposal proposal, [NotNullWhen(false)] out string errorMessage)
		{
			if (proposal.State() == ObjectState.Unchanged)
			{
				errorMessage = "MSG_ProposalNotModified";
				return false;
			}
			else
			{
				errorMessage = null;
				return true;
			}
		}

		/// <summary>
		/// Passes only when the upper region is visible; a hidden upper region gives the maximized
		/// message.
		/// </summary>
		protected static bool IsCalculationViewIsMaximized(bool isUpperRegionVisible, [NotNullWhen(false)] out string errorMessage)
		{
			if (!isUpperRegionVisible)
			{
				errorMessage = "MSG_CalculationViewIsMaximized";
				return false;
			}
			else
			{
				errorMessage = null;
				return true;
			}
		}

		protected static bool IsConfigurationItemPriced(ConfigurationItem configurationItem, [NotNullWhen(false)] out string errorMessage)
		{
			if (configurationItem.IsPriced)
			{
				errorMessage = null;
				return true;
			}
			else
			{
				errorMessage = "ConfigurationItemNotPriced";
				return false;
			}
		}

		protected static bool HasConfigurationItemSpecializedMaterialData(ConfigurationItem configurationItem, [NotNullWhen(false)] out string errorMessage)
		{
			if (configurationItem.HasSpecializedMaterialData)
			{
				errorMessage = null;
				return true;
			}
			else
			{
				errorMessage = "ConfigurationItemHasNoSpecializedMaterialList";
				return false;
			}
		}

		/// <summary>
		/// A null sequence and an empty sequence both fail with the same identifier.
		/// </summary>
		protected static bool IsNotMaterialListEmpty(IEnumerable<MaterialItemInfo> materialItemInfos, [NotNullWhen(false)] out string errorMessage)
		{
			if (materialItemInfos != null && materialItemInfos.Any())
			{
				errorMessage = null;
				return true;
			}
			else
			{
				errorMessage = "MaterialListIsEmpty";
				return false;
			}
		}

		/// <summary>
		/// Only an Element whose price setting is CanNot blocks editing; a null item or null
		/// Element passes.
		/// </summary>
		protected static bool IsConfigurationItemCalculationDataEditable(ConfigurationItem configurationItem, [NotNullWhen(false)] out string errorMessage)
		{
			if (configurationItem != null && configurationItem.Element?.GetBasicPriceEditable == BasicPriceEditable.CanNot)
			{
				errorMessage = "ComponentCalculationDataForElementNotEditable";
				return false;
			}

			errorMessage = null;
			return true;
		}

		#endregion Methods
	}
}
