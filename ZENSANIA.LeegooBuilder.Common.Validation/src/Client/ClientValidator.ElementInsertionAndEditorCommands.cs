using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
// using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions.Strings;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client;

/// <summary>
/// Class ClientValidator
/// Implements the <see cref="IClientValidator" />
/// </summary>
/// <seealso cref="IClientValidator" />
public partial class ClientValidator : IClientValidator
{
  #region IClientValidator Members

  /// <summary>
  /// Validates the can execute insert configuration item last child.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="itemToBeInserted">The item to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns>
  ///   <c>true</c> if [is inserting last child generally ok] [the specified proposal]; otherwise, <c>false</c>.
  /// </returns>
  public bool ValidateCanExecuteInsertConfigurationItemLastChild(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode,
    List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    // The general check runs first, so its error key wins over every later rule. Later checks
    // receive the items through null-conditional access, so a null item still reaches them.
    if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, itemToBeInserted, TreeStructureItemInsertMode.AddChild,
          runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    // This helper returns true when the reference item is among the source configuration ids, so a
    // true result means refusal. It runs only after the general check has passed, so that check's
    // error key takes precedence.
    if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
      return false;
    // The reference item itself is the prospective parent here, so it is passed to the
    // priced-component rule as is, not its Parent.
    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
      return false;
    if (IsInsertingLockedConfigurationItem(itemToBeInserted?.Value, out errorMessage))
      return false;
    if (!CheckParentInternalElementID(referenceConfigurationItem, itemToBeInserted, out errorMessage))
      return false;
    if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, itemToBeInserted, out errorMessage))
      return false;
    if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem, itemToBeInserted, out errorMessage))
      return false;
    // This check compares the inserted item against the proposal's root, so it must also run for
    // items that passed every structural rule.
    if (!IsDuplicatingRoot(proposal, itemToBeInserted, out errorMessage))
      return false;

    return true;
  }

  /// <summary>
  /// Validates the can execute insert configuration items last child.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="itemsToBeInserted">The items to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if this is inserting last child of many configuration item generally ok; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertConfigurationItemsLastChild(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
    bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    // A null list is accepted with an empty error key. Otherwise each item is validated on its own
    // against the same reference, and the first refusal stops the loop and keeps that item's error
    // key.
    if (itemsToBeInserted is not null)
      foreach (var configurationItem in itemsToBeInserted)
        if (!ValidateCanExecuteInsertConfigurationItemLastChild(proposal, referenceConfigurationItem, configurationItem, runningInTravelMode, sourceConfigurationIds, out errorMessage))
          return false;

    // This line is reached only when every item passed or the list was null, so the key is cleared
    // explicitly; the loop leaves the key from the last passing item.
    errorMessage = string.Empty;
    return true;
  }

  /// <summary>
  /// Validates the can execute insert clip board configuration item last child.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="itemsToBeInserted">The items to be inserted.</param>
  /// <param name="itemsToBeMoved">The items to be moved.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting clip board configuration item last child generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertClipBoardConfigurationItemLastChild(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted,
    List<TreeStructureItem<ConfigurationItem>> itemsToBeMoved, bool runningInTravelMode, List<Guid> sourceConfigurationIds,
    out string errorMessage)
  {
    //// The item that is dragged, cannot be dragged underneath itself
    if (itemsToBeMoved is not null && referenceConfigurationItem is not null && itemsToBeMoved.Contains(referenceConfigurationItem))
    {
      // Contains relies on the equality of TreeStructureItem, so the dragged set must hold the
      // same node instances, or equal ones, as the tree for this to match.
      errorMessage = nameof(Constants.ErrorMessages.CannotMoveComponentUnderneathItself);
      return false;
    }

    // The clipboard content wins. Only when it is null or empty are the moved items validated, so
    // a drag with an empty clipboard list is still checked. When both are null or empty, the
    // last-child check receives that list and accepts it.
    var configurationItems = itemsToBeInserted is not null && itemsToBeInserted.Any() ? itemsToBeInserted : itemsToBeMoved;

    return ValidateCanExecuteInsertConfigurationItemsLastChild(proposal, referenceConfigurationItem, configurationItems,
      runningInTravelMode, sourceConfigurationIds, out errorMessage);
  }

  /// <summary>
  /// Validates the can execute replace configuration item.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="itemsToBeInserted">The items to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is replacing proposal configuration generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteReplaceConfigurationItem(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>>? itemsToBeInserted, bool runningInTravelMode,
    List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    // The count rule runs before the per-item loop, so a multi-item replace is refused with that
    // key even when every single item would pass.
    if (IsInsertingMoreThanOneConfigurationItem(itemsToBeInserted, out errorMessage))
      return false;

    if (itemsToBeInserted is not null)
      foreach (var configurationItem in itemsToBeInserted)
      {
        // Replace passes the default insert mode, not a positional one, because the new item takes
        // the reference item's place.
        if (!IsInsertingThisComponentGenerallyOk(proposal, referenceConfigurationItem, configurationItem, default, runningInTravelMode,
              sourceConfigurationIds, out errorMessage))
          return false;
        if (!IsReplacingRootComponent(referenceConfigurationItem, out errorMessage))
          return false;
        if (IsInsertingLockedConfigurationItem(configurationItem.Value, out errorMessage))
          return false;
        // This check does not depend on the loop variable, so it gives the same result on every
        // pass. It is still evaluated only once there is at least one item.
        if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
          return false;
        if (!CheckIfThisWillEndInPricedUnderPricedConfigurationItem(referenceConfigurationItem, configurationItem, out errorMessage))
          return false;
        if (!IsDuplicatingRoot(proposal, configurationItem, out errorMessage))
          return false;
        if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem, configurationItem, out errorMessage))
          return false;
        // The text-item rule is applied both to the reference item and to its parent. The
        // replacement ends up at the reference's position under that parent, and the reference
        // node is also checked.
        if (!IsInsertingComponentUnderTextItem(referenceConfigurationItem?.Parent, configurationItem, out errorMessage))
          return false;
      }

    // An empty list is refused, but with an empty error key, so the caller gets no message. A null
    // list skips this and is accepted.
    if (itemsToBeInserted?.Count == 0)
    {
      errorMessage = string.Empty;
      return false;
    }

    errorMessage = string.Empty;
    return true;
  }

  /// <summary>
  /// Validates the can execute insert clip board configuration item replace.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="itemsToBeInserted">The items to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is replacing proposal configuration generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertClipBoardConfigurationItemReplace(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<TreeStructureItem<ConfigurationItem>>? itemsToBeInserted, bool runningInTravelMode,
    List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    //// The item cannot be replaced with itself
    if (referenceConfigurationItem is not null && itemsToBeInserted is not null && itemsToBeInserted.Contains(referenceConfigurationItem))
    {
      // This check runs before the general replace rules, so replacing with itself always reports
      // this key, not a later rule's.
      errorMessage = nameof(Constants.ErrorMessages.CannotReplaceComponentWithItself);
      return false;
    }

    return
      ValidateCanExecuteReplaceConfigurationItem(proposal, referenceConfigurationItem, itemsToBeInserted, runningInTravelMode, sourceConfigurationIds, out errorMessage);
  }

  /// <summary>
  /// Validates whether while can be or can not be executed the search for proposal cross references command.
  /// </summary>
  /// <param name="configurationItem">The selected configuration item.</param>
  /// <param name="errorMessage">In case that the check is false, there is more info in this variable.</param>
  /// <returns>False if not allowed to execute.</returns>
  public bool ValidateCanExecuteSearchCrossReferenceCommand(ConfigurationItem configurationItem, out string errorMessage)
  {
    if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
      return false;
    return true;
  }

  /// <summary>
  /// Validates the can execute insert elements after.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The elements to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting elements after generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertElementsAfter(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds,
    out string errorMessage)
  {
    // The null-elements rule comes first because the later element checks walk the list.
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;
    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, TreeStructureItemInsertMode.After, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage))
      return false;
    // Inserting after the root is judged by a separate rule. A positive result means the insert is
    // allowed.
    if (!IsInsertingAfterRoot(referenceConfigurationItem, out errorMessage))
      return false;
    // For before and after inserts, the new elements become siblings of the reference, so the
    // priced-component and text-item rules look at the reference's Parent. The child and
    // last-sibling variants pass the reference itself.
    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem?.Parent, out errorMessage))
      return false;
    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;
    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem?.Parent, elementsToBeInserted, out errorMessage))
      return false;

    return true;
  }

  /// <summary>
  /// Validates the can execute insert elements before.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The elements to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting elements before generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertElementsBefore(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds,
    out string errorMessage)
  {
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, TreeStructureItemInsertMode.Before, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    // Comparing with true gives the same result as the plain boolean test used in the other
    // variants.
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage) == true)
      return false;

    if (!IsInsertingBeforeRoot(referenceConfigurationItem, out errorMessage))
      return false;

    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem?.Parent, out errorMessage))
      return false;

    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem?.Parent, elementsToBeInserted, out errorMessage))
      return false;

    return true;
  }

  /// <summary>
  /// Validates the can execute insert elements last.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The elements to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting elements generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertElementsLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
    List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;

    // Unlike the after and before variants, these variants refuse early when the reference is
    // listed among the source configuration ids, before the general check runs.
    if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
      return false;

    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, TreeStructureItemInsertMode.Last, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage))
      return false;
    // The last-sibling insert uses the after-root rule together with the child-style rules on the
    // reference itself. The priced, price-list and text-item checks all receive the reference, not
    // its parent.
    if (!IsInsertingAfterRoot(referenceConfigurationItem, out errorMessage))
      return false;

    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
      return false;

    if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    return true;
  }

  /// <summary>
  /// Validates the can execute insert elements first child.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The elements to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting elements generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertElementsFirstChild(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode,
    List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;

    if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
      return false;

    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, TreeStructureItemInsertMode.AddFirstChild, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
      return false;

    if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    return true;
  }

  /// <summary>
  /// Validates the can execute insert elements last child.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The elements to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is inserting elements generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteInsertElementsLastChild(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode,
    List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;

    if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
      return false;

    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, TreeStructureItemInsertMode.AddChild, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingUnderPricedComponent(referenceConfigurationItem, out errorMessage))
      return false;

    if (!IsInsertingPriceListUnderPriceList(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;
    return true;
  }

  /// <summary>
  /// Validates the can execute replace element.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="referenceConfigurationItem">The reference configuration item.</param>
  /// <param name="elementsToBeInserted">The proposal items to be inserted.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="sourceConfigurationIds">The source configuration ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if [is replacing proposal element generally ok] [the specified proposal]; otherwise, <c>false</c>.</returns>
  public bool ValidateCanExecuteReplaceElement(Proposal proposal,
    TreeStructureItem<ConfigurationItem> referenceConfigurationItem, List<Element> elementsToBeInserted, bool runningInTravelMode, List<Guid> sourceConfigurationIds,
    out string errorMessage)
  {
    if (IsInsertingNullElements(elementsToBeInserted, out errorMessage))
      return false;

    if (IsConfigurationItemListedIsSourcesInConfigurationEditor(referenceConfigurationItem?.Value, sourceConfigurationIds, out errorMessage))
      return false;

    if (!IsInsertingGenerallyOk(proposal, referenceConfigurationItem, default, runningInTravelMode, sourceConfigurationIds, out errorMessage))
      return false;
    // An element replace accepts exactly one element. This runs after the general check, so an
    // uneditable proposal reports that key first.
    if (IsInsertingMoreThanOneElement(elementsToBeInserted, out errorMessage))
      return false;
    if (IsInsertingLockedElements(elementsToBeInserted, out errorMessage))
      return false;
    if (!IsReplacingRootComponent(referenceConfigurationItem, out errorMessage))
      return false;

    // The priced-under-priced rule looks at where the replacement will end up, using the reference
    // and the new elements together. The plain insert variants use the priced-component rule on
    // the parent instead.
    if (!CheckIfThisWillEndInPricedUnderPricedConfigurationItem(referenceConfigurationItem, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsDuplicatingRoot(proposal, elementsToBeInserted, out errorMessage))
      return false;

    if (!IsInsertingElementsUnderTextItem(referenceConfigurationItem?.Parent, elementsToBeInserted, out errorMessage))
      return false;
    return true;
  }

  /// <summary>
  /// Validates the can execute clear source configuration.
  /// </summary>
  /// <param name="sourceConfigurationIds">The ids.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteClearSourceConfiguration(List<Guid> sourceConfigurationIds, out string errorMessage)
  {
    // A null list and an empty list are both refused. Count is null-conditional, so a null list
    // compares as not greater than zero.
    errorMessage = sourceConfigurationIds?.Count > 0 ? string.Empty : nameof(Constants.ErrorMessages.NoComponentsInSourceConfiguration);

    return sourceConfigurationIds?.Count > 0;
  }

  /// <summary>
  /// Validates the can execute save proposal changes.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="runningInTravelMode">if set to <c>true</c> [running in travel mode].</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteSaveProposalChanges(Proposal proposal, bool runningInTravelMode, out string errorMessage)
  {
    // This relies on short-circuit evaluation. The error key is whatever the last evaluated check
    // wrote. When the proposal itself is modified, the configuration is not inspected. When
    // neither is modified, the key comes from the configuration check. proposal.Configuration is
    // read only after IsProposalEditable passed, so a null proposal has to be handled inside that
    // check.
    return IsProposalEditable(proposal, runningInTravelMode, out errorMessage) &&
           (IsProposalModified(proposal, out errorMessage) || IsConfigurationModified(proposal.Configuration, out errorMessage));
  }

  /// <summary>
  /// Validates the can execute toggle characteristics.
  /// </summary>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="isUpperRegionVisible">if set to <c>true</c> [is upper region visible].</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteToggleCharacteristics(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage)
  {
    // The key from the view check is overwritten with an empty one on success. ToggleSource
    // instead returns that check's key unchanged.
    if (!IsCalculationViewIsMaximized(isUpperRegionVisible, out errorMessage))
      return false;

    errorMessage = string.Empty;

    return true;
  }

  /// <summary>
  /// Validates the can execute toggle source.
  /// </summary>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="isUpperRegionVisible">if set to <c>true</c> [is upper region visible].</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteToggleSource(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage)
  {
    return IsCalculationViewIsMaximized(isUpperRegionVisible, out errorMessage);
  }

  /// <summary>
  /// Validates the can execute maximize sub view.
  /// </summary>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="isCaracteristicsVisible">if set to <c>true</c> [is caracteristics visible].</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteMaximizeSubView(ConfigurationItem configurationItem, bool isCaracteristicsVisible, out string errorMessage)
  {
    // The result follows the characteristics flag alone, and the error key is empty even on
    // refusal, so a disabled command shows no message.
    errorMessage = "";

    return isCaracteristicsVisible;
  }

  /// <summary>
  /// Validates the can execute toggle hidden regions.
  /// </summary>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="isUpperRegionVisible">if set to <c>true</c> [is upper region visible].</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteToggleHiddenRegions(ConfigurationItem configurationItem, bool isUpperRegionVisible, out string errorMessage)
  {
    // The result follows the upper-region flag alone, with an empty error key in both outcomes.
    errorMessage = string.Empty;

    return isUpperRegionVisible;
  }

  /// <summary>
  /// Validates the can execute unspecialize.
  /// </summary>
  /// <param name="proposal"></param>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="runningInTravelMode">if true, then in travel mode.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteUnspecialize(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage)
  {
    // A null proposal skips both editability checks, so only the selection and specialized-data
    // rules apply.
    if (proposal is not null && !IsProposalEditable(proposal, runningInTravelMode, out errorMessage))
      return false;

    if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
      return false;

    // This dereference is reached only after the selection check passed, and that check is relied
    // on to reject a null item.
    if (!configurationItem.HasAnySpecializedCalculationData)
    {
      errorMessage = nameof(Constants.ErrorMessages.ConfigurationItemHasNoSpecializedCalculationData);
      return false;
    }

    // Item-level editability is checked last, after the cheaper item checks, so an item without
    // specialized data reports that key even when it is also locked.
    if (proposal is not null && !IsConfigurationItemEditable(proposal, configurationItem, runningInTravelMode, out errorMessage))
      return false;

    errorMessage = string.Empty;

    return true;
  }

  /// <summary>
  /// Validates the can execute open find calculation view dialog.
  /// </summary>
  /// <param name="availableCalculationViews">There must be more calculation column views than 2 when we want to allow this action</param>
  /// <param name="errorMessage">In case that the check is false, there is more info in this variable.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteOpenFindCalculationViewDialog(List<ConfigurationCalculationDataColumnView> availableCalculationViews,
    out string errorMessage)
  {
    // The comparison is lifted over a nullable count. A null list gives null, and null is not less
    // than or equal to 2, so a null list is accepted. At least 3 views are needed; for example, 2
    // views are refused and 3 are allowed.
    if (availableCalculationViews?.Count <= 2)
    {
      errorMessage = nameof(Constants.ErrorMessages.TooFewCalculationViewsForFindDialog);
      return false;
    }

    errorMessage = string.Empty;
    return true;
  }

  /// <summary>
  /// Validates the can execute select this item in configuration tree.
  /// </summary>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteSelectThisItemInConfigurationTree(ConfigurationItem configurationItem, out string errorMessage)
  {
    if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
      return false;

    errorMessage = string.Empty;
    return true;
  }

  /// <summary>
  /// Validates if the find and replace dialog upon calculation data can be opened
  /// </summary>
  /// <param name="usedProposal">The currently used proposal</param>
  /// <param name="runningInTravelMode">if true, then in travel mode.</param>
  /// <param name="configurationItem">The configuration item.</param>
  /// <param name="filteredCalculationItems">All calculation data grid rows.</param>
  /// <param name="currentColumn">The currently selected column</param>
  /// <param name="calculationDataStillLoading">True if still loading calculation data</param>
  /// <param name="isSourceConfiguration">True if we are currently dealing with the source configuration</param>
  /// <param name="errorMessage">In case that we can't open the find and replace dialog</param>
  /// <returns><b>False</b>, if find and replace is not possible.</returns>
  public bool ValidateCanExecuteOpenFindAndReplaceCalculationDataDialog(Proposal usedProposal, bool runningInTravelMode, ConfigurationItem configurationItem,
    CalculationGridDataSource? filteredCalculationItems, ConfigurationCalculationDataColumnBase? currentColumn, bool calculationDataStillLoading,
    bool isSourceConfiguration, out string errorMessage)
  {
    if (!IsConfigurationItemSelected(configurationItem, out errorMessage))
      return false;

    if (!IsProposalEditable(usedProposal, runningInTravelMode, out errorMessage))
      return false;

    // A source configuration is refused only after selection and editability have passed, so those
    // keys take precedence.
    if (isSourceConfiguration)
    {
      errorMessage = nameof(Constants.ErrorMessages.SourceProposalIsGenerallyViewOnly);
      return false;
    }

    // A missing grid source is treated like an empty one.
    if (filteredCalculationItems is null || filteredCalculationItems.Count == 0)
    {
      errorMessage = nameof(Constants.ErrorMessages.NoItemsToChangeInCalculationDataGrid);
      return false;
    }

    if (currentColumn is null)
    {
      errorMessage = nameof(Constants.ErrorMessages.NoCalculationColumnSelected);
      return false;
    }

    // A column counts as read-only when either flag is set.
    if (currentColumn.IsReadOnly || currentColumn.ShouldBeReadOnly)
    {
      errorMessage = nameof(Constants.ErrorMessages.CurrentCalculationColumnIsReadOnly);
      return false;
    }

    // The loading state is checked after the column checks, so a missing or read-only column is
    // reported even while data is still loading.
    if (calculationDataStillLoading)
    {
      errorMessage = nameof(Constants.ErrorMessages.CalculationGridStillLoading);
      return false;
    }

    // Hidden rows are ignored. A row without a tree item value counts as editable, so it keeps the
    // dialog available. When every row is hidden, All on the empty sequence yields true, and the
    // dialog is refused with the all-released key.
    if (filteredCalculationItems!.Where(item => !item.IsHidden).All(item =>
          item.ConfigurationTreeItem?.Value is not null &&
          (item.ConfigurationTreeItem.Value.EditStateInherited == EditState.Released ||
           item.ConfigurationTreeItem.Value.EditStateInherited == EditState.FreezeOfPrices)))
    {
      errorMessage = nameof(Constants.ErrorMessages.AllComponentsAreReleased);
      return false;
    }

    errorMessage = string.Empty;
    return true;
  }

  /// <summary>
  /// Validates the can execute insert free items.
  /// </summary>
  /// <param name="proposal">The proposal.</param>
  /// <param name="freeElementsCount">The free elements count.</param>
  /// <param name="runningInTravelMode">if true, then in travel mode.</param>
  /// <param name="errorMessage">The error message.</param>
  /// <returns><c>true</c> if ... <c>false</c> otherwise.</returns>
  public bool ValidateCanExecuteInsertFreeItems(Proposal proposal, int freeElementsCount, bool runningInTravelMode, out string errorMessage)
  {
    // Unlike the other editability calls, this one passes an extra true argument to
    // IsProposalEditable.
    if (!IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true))
      return false;

    // Only exactly zero is refused. A negative count passes this test.
    if (freeElementsCount == 0)
    {
      errorMessage = nameof(Constants.ErrorMessages.MSG_NoFreeElements);
      return false;
    }

    errorMessage = string.Empty;
    return true;
  }
  #endregion
}
