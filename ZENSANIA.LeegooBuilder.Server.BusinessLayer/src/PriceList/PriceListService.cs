/*
 * Manages the price list attached to one configuration item. It loads the price-list construction
 * kit whose MasterStructureID matches that item, maps each kit item to a PriceListItemInfo, and
 * marks as selected the items that already have a matching configuration item. Selecting or
 * deselecting an item inserts or deletes configuration items through the configuration service.
 * RunLogic then re-applies group validity and combination-matrix constraints, and these can
 * trigger further inserts and removals. The working state is kept in the caching service's
 * GlobalData under the property names, not in the instance: the owning item, the kit header, the
 * item infos, the reset quantities and a subtree snapshot. Because of this, a load must run before
 * select, reset, undo or calculation-data restore, since all of these read that cached state.
 */
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Pricelist;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using EventTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using ConstructionKitItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitItem;
using ConstructionKitHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.PriceList;

/// <summary>
/// Service class that needs a loaded price list for most members. The identity service goes to the
/// base class, which provides the repository used to fill the kit header.
/// </summary>
[IsScriptRelevant]
public class PriceListService : ServiceBase, IPriceListService
{
    #region Private fields

    /// <summary>
    /// Backs every cached private property below, so price-list state is read from and written to
    /// GlobalData rather than kept in fields.
    /// </summary>
    private readonly ICachingService _cachingService;

    private readonly IConfigurationService _configurationService;

    private readonly IConstructionKitService _constructionKitService;

    private readonly IProgramEventService _programEventService;

    private readonly IProposalService _proposalService;

    private readonly IServerValidator _serverValidator;

    private readonly ISysSettingsService _sysSettingsService;

    private readonly ITravelModeService _travelModeService;

    /// <summary>
    /// Set by LoadPriceListTreeStructure and passed to every edit-permission check. If it contains
    /// the owning item's ComponentID, the whole price list becomes read-only.
    /// </summary>
    private List<Guid> _sourceConfigurationIds;

    /// <summary>
    /// Computed once per tree load and read by GetIsGenerallyReadOnly, so a fresh load is needed
    /// for a change in source configurations to take effect.
    /// </summary>
    private bool _isReadOnlyDueSourceConfiguration;

    /// <summary>
    /// Filled through the out parameter of IsTravelModeInUse during the tree load and passed to the
    /// validator together with the source configuration IDs.
    /// </summary>
    private bool _isRunningInTravelMode;

    /// <summary>
    /// Lazily cached setting. It stays null when the parameter has no value, so in that case the
    /// setting is queried again on each access.
    /// </summary>
    private bool? _supportCascadedPriceLists;

    #endregion Private fields

    #region Private properties

    /// <summary>
    /// The configuration item that owns the open price list. All search branches, read-only state
    /// and logic runs start from it, and it stays null until a load stores it.
    /// </summary>
    private TreeStructureItem<ConfigurationItem> ConfigurationItemWithPriceList
    {
        get => _cachingService.GlobalData.Get<TreeStructureItem<ConfigurationItem>>(nameof(ConfigurationItemWithPriceList));
        set => _cachingService.GlobalData.Store(nameof(ConfigurationItemWithPriceList), value);
    }

    /// <summary>
    /// Kit header of the open price list, with its construction kit already loaded. Every lookup
    /// from a price-list info to its kit node depends on it.
    /// </summary>
    private ConstructionKitHeader CurrentConstructionKitHeader
    {
        get => _cachingService.GlobalData.Get<ConstructionKitHeader>(nameof(CurrentConstructionKitHeader));
        set => _cachingService.GlobalData.Store(nameof(CurrentConstructionKitHeader), value);
    }

    private List<PriceListItemInfo> CurrentPriceListItems
    {
        // Falls back to a fresh empty list when nothing is cached. That list is not stored, so
        // changes to it are lost unless the setter is called afterwards.
        get => _cachingService.GlobalData.Get<List<PriceListItemInfo>>(nameof(CurrentPriceListItems)) ?? [];
        set => _cachingService.GlobalData.Store(nameof(CurrentPriceListItems), value);
    }

    /// <summary>
    /// Quantity of each item at load time, keyed by MasterStructureItemID, which
    /// ResetCurrentPriceList writes back.
    /// </summary>
    private Dictionary<Guid, double> QuantitysForReset
    {
        get => _cachingService.GlobalData.Get<Dictionary<Guid, double>>(nameof(QuantitysForReset));
        set => _cachingService.GlobalData.Store(nameof(QuantitysForReset), value);
    }

    /// <summary>
    /// Cached copy of nested child subtrees. UndoCurrentPriceList writes it, and both the tree load
    /// and the end of undo clear it to null.
    /// </summary>
    private Dictionary<Guid, List<TreeStructure<ConfigurationItem>>> NestedChildPriceListSubtreeSnapshot
    {
        get => _cachingService.GlobalData.Get<Dictionary<Guid, List<TreeStructure<ConfigurationItem>>>>(nameof(NestedChildPriceListSubtreeSnapshot));
        set => _cachingService.GlobalData.Store(nameof(NestedChildPriceListSubtreeSnapshot), value);
    }

    private bool? SupportCascadedPriceLists
    {
        // True only when the parameter equals "1" and false for any other value. The two branches
        // that check "is true" and "is false" therefore both skip when the parameter is missing.
        get => _supportCascadedPriceLists ??=
                   _sysSettingsService.GetParameterValue(SysSettingsParameter.CalculateConfigurationItemQuantityBasedOnPriceListItemQuantity)?
                                      .Equals("1");
    }

    #endregion Private properties

    #region Construction

    public PriceListService(
        IProposalService proposalService,
        IConfigurationService configurationService,
        IConstructionKitService constructionKitService,
        IProgramEventService programEventService,
        IServerValidator serverValidator,
        ITravelModeService travelModeService,
        ISysSettingsService sysSettingsService,
        IIdentityService identityService,
        ICachingService cachingService)
      : base(identityService)
    {
        // Stores the injected services; no service is called during construction.
        _proposalService = proposalService;
        _configurationService = configurationService;
        _constructionKitService = constructionKitService;
        _programEventService = programEventService;
        _serverValidator = serverValidator;
        _travelModeService = travelModeService;
        _sysSettingsService = sysSettingsService;
        _cachingService = cachingService;
        // Replaces any cached reset dictionary with an empty one. The later calls that use "?."
        // also cope with the cache returning null.
        QuantitysForReset = [];
    }
    #endregion Construction

    #region IPriceListService implementation

    /// <seealso cref="IPriceListService.LoadPriceList(string, TreeStructureItem{ConfigurationItem})" />
    public List<PriceListItemInfo> LoadPriceList(string language, TreeStructureItem<ConfigurationItem> configurationItem)
    {
        // The MasterStructureID selects which price-list kit to load. Without it the method throws
        // before anything is cached.
        var configurationItemValue = configurationItem.Value;
        if (configurationItemValue?.Element?.MasterStructureID == null)
        {
            throw new NullReferenceException("MasterStructureID not set");
        }

        // Needs a loaded proposal configuration, because existing selections are read from it.
        if (_proposalService.CurrentProposal?.Configuration == null)
        {
            throw new NullReferenceException("Configuration not loaded");
        }

        // Searches the whole proposal configuration by ComponentID. The branch of the match, not
        // the passed item, is then searched for configuration items that already exist.
        var relatedConfigurationItem = _proposalService.CurrentProposal.Configuration.FindInBreadth(item => item.Value.ComponentID == configurationItem.Value.ComponentID);
        if (relatedConfigurationItem == null)
        {
            // No configuration item with the same ComponentID exists in the proposal
            // configuration.
            throw new InstanceNotFoundException("ConfigurationItem not found");
        }

        // Cached before the kit is looked up, because the selection logic and RunLogic at the end
        // read it back from the cache.
        ConfigurationItemWithPriceList = configurationItem;
        var relatedConfigurationBranch = relatedConfigurationItem.Branch();

        // Select price list to load
        var masterStructureId = configurationItem.Value!.Element!.MasterStructureID!.Value;
        // Takes the first price-list header with a matching MasterStructureID among all headers of
        // type Pricelist in the requested language.
        var constructionKitHeader = _constructionKitService.LoadKitHeadersByType(language, MasterStructureType.Pricelist)
                                                .FirstOrDefault(item => item.MasterStructureID == masterStructureId);

        if (constructionKitHeader == null)
        {
            // No price-list header carries the item's MasterStructureID.
            throw new InstanceNotFoundException($"Price list not found! (MasterStructureId: {masterStructureId}");
        }

        // Load price list description
        IdentityService.Repository<IConstructionKitHeadersRepository>().LoadConstructionKit(constructionKitHeader);
        // Stored only after LoadConstructionKit has filled the kit, so later kit lookups see its
        // items.
        CurrentConstructionKitHeader = constructionKitHeader;

        // Skip first item, because it's the root item
        var priceListItems = constructionKitHeader.ConstructionKit.ToList().Skip(1).ToList();

        // Build and initialize the result list: Convert construction kit (price list) items to PriceListItemInfo items (mapping)
        var priceListItemInfos = new List<PriceListItemInfo>();
        QuantitysForReset?.Clear();

        // Walks the flattened kit items after the root, and each of them yields exactly one
        // PriceListItemInfo.
        for (int i = 0; i < priceListItems.Count(); i++)
        {
            // Get item with data from kit (standard, display, text)
            var priceListItem = priceListItems.ElementAt(i);

            // (Already) Create the configuration item if item exists in configuration and has been selected
            var configurationRelatedToPriceListItem = FindRelatedConfigurationItem(relatedConfigurationBranch, priceListItem);

            // Create record/bind
            var record = new PriceListItemInfo(configurationRelatedToPriceListItem?.Value);
            // The record is bound to the configuration value (or null) and then takes its kit
            // data, so both sources are available on one object.
            record.AssignFromConstructionKitItem(priceListItem);

            // The kit tree is searched again by MasterStructureItemID only to get the path string
            // stored as Position.
            var treeStructureItem = constructionKitHeader.ConstructionKit.FindInBreadth(item => item.Value.MasterStructureItemID == priceListItem.MasterStructureItemID);
            record.Position = treeStructureItem.PathAsString;

            // A PriceListItem is valid per default
            record.IsValid = true;

            if (configurationRelatedToPriceListItem != null)
            {
                // The quantity in the configuration wins, and the kit quantity is kept when the
                // configuration quantity is null. Example: kit 1 and configuration 4 give 4; kit 1
                // and configuration null give 1.
                record.Quantity = configurationRelatedToPriceListItem.Value.Quantity ?? record.Quantity;
            }

            // Dictionary.Add throws on a repeated MasterStructureItemID. The Clear above stops
            // keys from an earlier load from causing that.
            QuantitysForReset?.Add(record.MasterStructureItemID, record.Quantity);

            // Yes, check if exists in configuration
            record.IsSelected = configurationRelatedToPriceListItem != null;
            // WasSelected records the state at load time. UndoCurrentPriceList and
            // RemoveParentItemsIfPossible rely on it.
            record.WasSelected = configurationRelatedToPriceListItem != null;

            // Add to list
            priceListItemInfos.Add(record);
        }

        // Cached before RunLogic, because RunLogic reads CurrentPriceListItems. The returned list
        // holds the same objects, so flag changes made by the logic show up in it.
        CurrentPriceListItems = priceListItemInfos;

        // Without a specific item, this applies the combination matrix for every selected item and
        // discards the change list.
        RunLogic(out _, ConfigurationItemWithPriceList);

        return priceListItemInfos;
    }

    public TreeStructure<PriceListItemInfo> LoadPriceListTreeStructure(string language, TreeStructureItem<ConfigurationItem> configurationItem, List<Guid> sourceConfigurationIds, SqlCredentials credentialsToLocalTripDb)
    {
        // The same two preconditions as LoadPriceList apply: a MasterStructureID on the item and a
        // loaded proposal configuration.
        var configurationItemValue = configurationItem.Value;
        if (configurationItemValue?.Element?.MasterStructureID == null)
        {
            throw new NullReferenceException("MasterStructureID not set");
        }

        if (_proposalService.CurrentProposal?.Configuration == null)
        {
            throw new NullReferenceException("Configuration not loaded");
        }

        // Kept for later edit checks in this load and in subsequent selection logic.
        _sourceConfigurationIds = sourceConfigurationIds;
        ConfigurationItemWithPriceList = configurationItem;

        // Unlike LoadPriceList, existing selections are searched in the branch of the passed item
        // itself, without a lookup in the proposal.
        var relatedConfigurationBranch = configurationItem.Branch();

        // When the owning item is one of the source configurations, every price-list item is
        // treated as read-only for this load.
        _isReadOnlyDueSourceConfiguration = ConfigurationItemWithPriceList != null && _sourceConfigurationIds?.Contains(ConfigurationItemWithPriceList.Value.ComponentID) == true;

        // Select price list to load
        var masterStructureId = configurationItem.Value!.Element!.MasterStructureID!.Value;
        // The header is chosen exactly as in LoadPriceList: the first price-list header whose
        // MasterStructureID matches.
        var constructionKitHeader = _constructionKitService.LoadKitHeadersByType(language, MasterStructureType.Pricelist)
                                                .FirstOrDefault(item => item.MasterStructureID == masterStructureId);

        if (constructionKitHeader == null)
        {
            throw new InstanceNotFoundException($"Price list not found! (MasterStructureId: {masterStructureId}");
        }

        // Load price list description
        IdentityService.Repository<IConstructionKitHeadersRepository>().LoadConstructionKit(constructionKitHeader);
        // Stored only after the kit contents are loaded, because the combination-matrix and kit
        // lookups below read it through the cache.
        CurrentConstructionKitHeader = constructionKitHeader;

        // Load combination matrix if exists
        _constructionKitService.LoadCombinationMatrix(constructionKitHeader);

        // Locked entries are removed relative to the proposal's reference date, or relative to the
        // current UTC time when the proposal has none.
        var referenceDate = _proposalService.CurrentProposal?.ReferenceDate ?? DateTime.UtcNow;
        _constructionKitService.EliminateLockedEntries(constructionKitHeader, referenceDate);

        var priceListTreeStructure = new TreeStructure<PriceListItemInfo>();
        QuantitysForReset?.Clear();
        // Clears any subtree snapshot that belonged to a previously opened price list.
        NestedChildPriceListSubtreeSnapshot = null;

        // The travel-mode result lands directly in the field through the out parameter and feeds
        // every later edit-permission check.
        _travelModeService.IsTravelModeInUse(credentialsToLocalTripDb, out _isRunningInTravelMode);

        // Skip first item, because it's the root item
        foreach (var treeStructureItem in constructionKitHeader.ConstructionKit.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
        {
            // The depth-first order puts each parent before its children, so the parent lookup
            // below finds the already added record of the kit parent.
            var priceListItem = treeStructureItem.Value;

            // (Already) Create the configuration item if item exists in configuration and has been selected
            var configurationRelatedToPriceListItem = FindRelatedConfigurationItem(relatedConfigurationBranch, priceListItem);

            // Create record/bind
            var record = new PriceListItemInfo(configurationRelatedToPriceListItem?.Value);
            record.AssignFromConstructionKitItem(priceListItem);

            // The kit node is looked up again by MasterStructureItemID only to take its path
            // string as the initial Position.
            var currentTreeStructureItem = constructionKitHeader.ConstructionKit.FindInBreadth(item => item.Value.MasterStructureItemID == priceListItem.MasterStructureItemID);
            record.Position = currentTreeStructureItem.PathAsString;

            // A PriceListItem is valid per default
            record.IsValid = true;

            if (configurationRelatedToPriceListItem != null)
            {
                record.Quantity = configurationRelatedToPriceListItem.Value.Quantity ?? record.Quantity;
            }

            // Dictionary.Add throws if two kit items share a MasterStructureItemID.
            QuantitysForReset?.Add(record.MasterStructureItemID, record.Quantity);

            // Yes, check if exists in configuration
            if (configurationRelatedToPriceListItem != null)
            {
                record.IsSelected = true;
                record.WasSelected = true;
            }

            // Items without a configuration counterpart start as editable. Only existing
            // configuration items are checked against the validator.
            var isReadOnly = false;
            var reasonForReadOnly = string.Empty;
            if (configurationRelatedToPriceListItem != null)
            {
                // A validator result of false makes the item read-only and fills the reason text.
                // With no validator the comparison is null == false, which leaves the item
                // editable.
                isReadOnly = _serverValidator?.ValidateCanEditConfigurationItemStandardProperty(_proposalService.CurrentProposal, configurationRelatedToPriceListItem.Value, _isRunningInTravelMode, _sourceConfigurationIds, out reasonForReadOnly) == false;
            }

            // A frozen-prices or EnergyMrs edit state, or a source configuration, overrides any
            // per-item result.
            if (GetIsGenerallyReadOnly())
            {
                isReadOnly = true;
            }

            // Yes, check if is standard property
            record.IsReadOnly = isReadOnly;
            record.ReasonForReadOnly = reasonForReadOnly;

            // The parent record is found by the kit parent's MasterStructureItemID among the
            // records added so far. When nothing matches, the record is added under the tree's
            // root item.
            var parentTreeItem = priceListTreeStructure.Root.RootTreeItem.FindInBreadth(item => item.Value.MasterStructureItemID == treeStructureItem.Parent?.Value.MasterStructureItemID)
                              ?? priceListTreeStructure.Root.RootTreeItem;
            parentTreeItem.Children.Add(record);
        }

        // Flat list of the built records without the first entry. The propagation, event handling
        // and caching below all work on it.
        var priceListItems = priceListTreeStructure.ToList().Skip(1).ToList();

        // Save read only state of all items regarding the alternative replaced by the selected read only item, otherwise an alternative item can be activated by program logic
        priceListItems.Where(item => item.IsReadOnly).ForEach(readOnlyItem =>
        {
            // Read-only spreads sideways: every alternative of a read-only item becomes read-only
            // too, with a reason that names the item. This keeps later logic from activating an
            // alternative in its place.
            var alternativeItems = readOnlyItem.ConstructionKitItem.AlternativeItems?.ToList();
            alternativeItems?.ForEach(alternative =>
            {
                var alternativeItem = priceListTreeStructure.FindInBreadth(item => item.ConstructionKitItem.MasterStructureItemID == alternative.MasterStructureItemID);
                if (!alternativeItem.IsReadOnly)
                {
                    alternativeItem.IsReadOnly = true;
                    alternativeItem.ReasonForReadOnly = $"Alternative '{readOnlyItem.Description}' is read only";
                }
            });

            // Save read only state of all parents if a sub item is read only
            var parent = priceListTreeStructure.FindInBreadth(item => item.Value.ConstructionKitItem.MasterStructureItemID == readOnlyItem.MasterStructureItemID).Parent;
            // Read-only also spreads upward. Every ancestor up to the top is marked, and the
            // root's null Value is skipped.
            while (parent != null)
            {
                if (parent.Value != null)
                {
                    parent.Value.IsReadOnly = true;
                    parent.Value.ReasonForReadOnly = $"Sub item '{readOnlyItem.Description}' is read only";
                }

                parent = parent.Parent;
            }
        });

        // Selection is recomputed for every record against the configuration branch, which gives
        // the baseline state the program event is measured against.
        priceListItems.ForEach(item =>
        {
            var configurationRelatedToPriceListItem = FindRelatedConfigurationItem(relatedConfigurationBranch, item.ConstructionKitItem);
            item.IsSelected = configurationRelatedToPriceListItem != null;
            item.WasSelected = configurationRelatedToPriceListItem != null;
        });

        // Save all selected price list items
        var selectedItemsBeforeProgramEvent = priceListItems.Where(item => item.IsSelected).Select(item => item.MasterStructureItemID).ToList();

        // Save all unselected price list items
        var unselectedItemsBeforeProgramEvent = priceListItems.Where(item => !item.IsSelected).Select(item => item.MasterStructureItemID).ToList();

        // The PriceListLoaded event gets the proposal, the owning item, the kit and the record
        // tree, and it may change IsSelected on the records.
        var result = _programEventService.PriceListLoaded(_proposalService.CurrentProposal, configurationItem, constructionKitHeader.ConstructionKit, priceListTreeStructure);
        // The difference after the event gives the items the event selected or deselected.
        // Example: an item unselected before and selected after ends up in
        // selectedItemsToPostProcess.
        var selectedItemsToPostProcess = priceListItems.Where(item => item.IsSelected).Select(item => item.MasterStructureItemID).Except(selectedItemsBeforeProgramEvent).ToList();
        var unselectedItemsToPostProcess = priceListItems.Where(item => !item.IsSelected).Select(item => item.MasterStructureItemID).Except(unselectedItemsBeforeProgramEvent).ToList();

        // Every selection is put back to its state before the event. The event's changes are then
        // replayed further down through RunPriceListItemLogic, which actually inserts or removes
        // the configuration items.
        priceListItems.ForEach(item =>
        {
            if (selectedItemsBeforeProgramEvent.Contains(item.MasterStructureItemID))
            {
                item.IsSelected = true;
            }

            if (unselectedItemsBeforeProgramEvent.Contains(item.MasterStructureItemID))
            {
                item.IsSelected = false;
            }
        });

        // Event errors abort the load before positions are assigned and before the cached item
        // list is replaced.
        if (result.HasErrors)
        {
            throw new Exception(result.MessageAsString);
        }

        // Position and Index are recomputed over the final tree in depth-first order, starting at
        // 0 for the first record after the root.
        var index = 0;
        foreach (var treeStructureItem in priceListTreeStructure.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
        {
            treeStructureItem.Value.Position = treeStructureItem.PathAsString;
            treeStructureItem.Value.Index = index;
            index++;
        }

        // Cached before RunLogic and the replay, because both read CurrentPriceListItems.
        CurrentPriceListItems = priceListItems.ToList();
        // Call normal logic after program event is done (selection of post processed items)
        RunLogic(out _, configurationItem);

        // The replay only runs when the event changed at least one selection.
        if (selectedItemsToPostProcess.HasItems() || unselectedItemsToPostProcess.HasItems())
        {
            // If item was selected by program event: Run logic again
            priceListTreeStructure.ToList().ForEach(item =>
            {
                // Without an owning item there is no ComponentID to apply the logic to.
                if (ConfigurationItemWithPriceList == null)
                {
                    return;
                }

                var selected = selectedItemsToPostProcess.Contains(item.MasterStructureItemID);
                var unselected = unselectedItemsToPostProcess.Contains(item.MasterStructureItemID);

                // Items selected by the event are inserted only if they are valid and editable.
                // Items deselected by the event are removed without that check.
                if (selected && item != null && item.IsValid && !item.IsReadOnly)
                {
                    RunPriceListItemLogic(true, item.MasterStructureItemID, ConfigurationItemWithPriceList.Value.ComponentID, out _);
                }

                if (unselected)
                {
                    RunPriceListItemLogic(false, item.MasterStructureItemID, ConfigurationItemWithPriceList.Value.ComponentID, out _);
                }

                // The flag is set only for items the event selected that are still selected after
                // the replay. UndoCurrentPriceList restores these items.
                if (selected && item.IsSelected)
                {
                    item.IsSetByProgramEvent = true;
                }
            });
        }

        return priceListTreeStructure;
    }

    /// <seealso cref="IPriceListService.FireOnPriceListClosed" />
    public ScriptExecuteResult FireOnPriceListClosed(EventTypes.PriceListClosedArgs args, out EventTypes.PriceListClosedReturnArgs returnArgs)
    {
        // Passes the event straight to the program event service and returns its result together
        // with its out arguments.
        return _programEventService.PriceListClosed(args, out returnArgs);
    }
    #endregion IPriceListService implementation

    #region Public services

    public List<PriceListItemInfo> ResetCurrentPriceList()
    {
        // Null when no price list is open. In that case only flags and quantities are reset and no
        // configuration items are touched.
        var branch = ConfigurationItemWithPriceList?.Branch();

        // Reset item states
        foreach (var childItem in CurrentPriceListItems.AsEnumerable().Reverse())
        {
            // Clears every selection and logic flag, and makes each item valid, with read-only
            // coming only from the general edit state.
            childItem.IsManuallySet = false;
            childItem.IsSetByLogic = false;
            childItem.IsSelected = false;
            childItem.IsValid = true;
            childItem.IsReadOnly = GetIsGenerallyReadOnly();

            // Restores the quantity recorded at load. Items without a recorded quantity keep their
            // current value.
            if (QuantitysForReset?.ContainsKey(childItem.MasterStructureItemID) == true)
            {
                childItem.Quantity = QuantitysForReset[childItem.MasterStructureItemID];
            }

            // Every item is now unselected, so this deletes any configuration item that still
            // matches it. In a depth-first list the reversed loop reaches sub items before their
            // parents.
            if (branch != null)
            {
                UpdateVisibilityOfPriceListItem(childItem, branch);
            }
        }

        if (ConfigurationItemWithPriceList != null)
        {
            // Re-applies the combination matrix for the items that are still selected; the change
            // list is discarded.
            RunLogic(out _, ConfigurationItemWithPriceList);
        }

        return CurrentPriceListItems;
    }

    /// <summary>
    /// Selects or deselects one item and then runs the constraints for it. It returns false only
    /// when a removal fails, and then gives an empty change list. An unknown kit item, price-list
    /// info or configuration item throws InstanceNotFoundException. The proposal configuration is
    /// read before those checks.
    /// </summary>
    public bool RunPriceListItemLogic(bool selected, Guid priceListItemId, Guid configurationItemId, out List<PriceListItemInfo> processedPriceList)
    {
        // Find price list item
        var constructionKitItem = CurrentConstructionKitHeader?.ConstructionKit.FindInBreadth(item => item.Value.MasterStructureItemID == priceListItemId);
        var priceListItem = CurrentPriceListItems.FirstOrDefault(item => item.MasterStructureItemID == priceListItemId);

        // Find configuration item
        var configurationItem = _proposalService.CurrentProposal.Configuration.FindInBreadth(item => item.Value.ComponentID == configurationItemId);

        if (constructionKitItem == null)
        {
            throw new InstanceNotFoundException("PriceListItem not found");
        }

        if (priceListItem == null)
        {
            throw new InstanceNotFoundException("PriceListItemInfo not found");
        }

        if (configurationItem == null)
        {
            throw new InstanceNotFoundException("ConfigurationItem not found");
        }

        // Add new price list item
        if (selected)
        {
            // Inserts the configuration item and invalidates the other members of the item's
            // group.
            InternalInsertPriceListItem(constructionKitItem, priceListItem, out _);
            // A selection counts as manual only if the item was not already selected when the
            // price list was loaded.
            priceListItem.IsManuallySet = !priceListItem.WasSelected;
        }
        else
        {
            // Remove price list item
            if (!InternalRemovePriceListItem(constructionKitItem, priceListItem, configurationItem))
            {
                // No constraint logic runs after a failed removal.
                processedPriceList = [];
                return false;
            }
        }

        // Process constraints
        RunLogic(out processedPriceList, configurationItem, priceListItem);

        // At this point processedPriceList holds every item that the logic run changed.
        return true;
    }

    public List<PriceListItemInfo> UndoCurrentPriceList(bool resetProgramEventFlag = true)
    {
        // The snapshot is taken before the reset, because the reset deletes configuration items
        // together with their nested children.
        var nestedChildPriceListSubtreeSnapshot = SnapshotNestedChildPriceListSubtrees();

        // Reset item states
        ResetCurrentPriceList();

        // With the flag kept, items selected by the program event are reselected below as well.
        if (resetProgramEventFlag)
        {
            CurrentPriceListItems.ForEach(item => item.IsSetByProgramEvent = false);
        }

        // Restore original item states
        var branch = ConfigurationItemWithPriceList?.Branch();
        CurrentPriceListItems.ForEach(item =>
        {
            // After the reset every IsSelected is false, so an item counts as changed exactly when
            // WasSelected or IsSetByProgramEvent is true.
            var hasChanged = item.IsSelected != item.WasSelected || item.IsSelected != item.IsSetByProgramEvent;
            // Example: WasSelected false and IsSetByProgramEvent true. The item is marked changed
            // and selected, its configuration item is inserted again, and its constraints are run.
            item.IsSelected = item.WasSelected || item.IsSetByProgramEvent;
            if (hasChanged)
            {
                if (branch != null)
                {
                    UpdateVisibilityOfPriceListItem(item, branch);
                }

                if (ConfigurationItemWithPriceList != null)
                {
                    RunLogic(out _, ConfigurationItemWithPriceList, item);
                }
            }
        });

        // Nested children are put back only under reinserted containers that are still empty.
        RestoreNestedChildPriceListSubtrees(nestedChildPriceListSubtreeSnapshot);
        NestedChildPriceListSubtreeSnapshot = null;

        return CurrentPriceListItems;
    }

    public Dictionary<Guid, Dictionary<string, decimal?>> SnapshotConfigurationCalculationData(TreeStructureItem<ConfigurationItem> rootItem)
    {
        var calculationDataSnapshot = new Dictionary<Guid, Dictionary<string, decimal?>>();
        // The first entry of the branch list is dropped. A null root yields an empty snapshot.
        var configurationItems = rootItem?.Branch().ToList().Skip(1);
        if (configurationItems == null)
        {
            return calculationDataSnapshot;
        }

        foreach (var item in configurationItems)
        {
            var masterStructureItemId = item.MasterStructureItemID;
            // Items without a MasterStructureItemID cannot be matched on restore and are skipped.
            if (!masterStructureItemId.HasValue || masterStructureItemId.Value == Guid.Empty)
            {
                continue;
            }

            // A new dictionary copies the entries, so later edits to VKField do not change the
            // snapshot. If two items share an ID, the last one wins.
            var dictionaryCopy = new Dictionary<string, decimal?>(item.VKField.Dictionary);
            calculationDataSnapshot[masterStructureItemId.Value] = dictionaryCopy;
        }

        return calculationDataSnapshot;
    }

    public void RestoreConfigurationCalculationData(IReadOnlyDictionary<Guid, Dictionary<string, decimal?>> calculationDataSnapshot)
    {
        // An empty snapshot leaves the configuration untouched.
        if (calculationDataSnapshot.Count == 0)
        {
            return;
        }

        // Restores onto the branch of the owning item, dropping its first entry. Nothing happens
        // when no price list is open.
        var configurationItems = ConfigurationItemWithPriceList?
                                 .Branch()
                                 .ToList()
                                 .Skip(1);
        if (configurationItems == null)
        {
            return;
        }

        foreach (var item in configurationItems)
        {
            // Only configuration items that match a current price-list info are restored, and the
            // snapshot is keyed by that info's MasterStructureItemID.
            var priceListItemInfo = CurrentPriceListItems.FirstOrDefault(priceListItemInfo => priceListItemInfo.MasterStructureItemID == item.MasterStructureItemID);
            if (priceListItemInfo == null)
            {
                continue;
            }

            var masterStructureItemId = priceListItemInfo.MasterStructureItemID;
            if (masterStructureItemId == Guid.Empty ||
                !calculationDataSnapshot.TryGetValue(masterStructureItemId, out var dictionarySnapshot))
            {
                continue;
            }

            var vkField = item.VKField;
            // The clear and refill happen between BeginUpdate and EndUpdate, and the finally block
            // makes sure EndUpdate runs even if a write throws.
            vkField.BeginUpdate();
            try
            {
                // Clearing before copying removes keys that are not in the snapshot, so the field
                // ends up equal to the snapshot.
                vkField.Dictionary.Clear();

                foreach (var pair in dictionarySnapshot)
                {
                    vkField.Dictionary[pair.Key] = pair.Value;
                }
            }
            finally
            {
                vkField.EndUpdate();
            }
        }
    }
    #endregion Public services

    #region Private services

    /// <summary>
    /// Checks if the item is still valid (mandatory group members and so on)
    /// </summary>
    private void CheckValidity(List<PriceListItemInfo> priceListItems, out List<PriceListItemInfo> changedPriceListItems)
    {
        // Collects the items whose IsValid or IsReadOnly actually changed.
        var changes = new List<PriceListItemInfo>();
        // Only items flagged IsMust or IsOption trigger a group check. Any member of such a group
        // can then be processed once per flagged member in it.
        priceListItems.Where(item => (item.ConstructionKitItem?.IsMust ?? false) || (item.ConstructionKitItem?.IsOption ?? false))
                      .ForEach(item =>
                      {
                          // Get all group members
                          var groupMembers = GetGroupMembers(item).ToList();
                          // A group of one member is never restricted.
                          if (groupMembers.Count <= 1)
                          {
                              return;
                          }

                          // Search for selected group member
                          var selectedGroupMember = groupMembers.FirstOrDefault(groupItem => groupItem.IsSelected);

                          // Set IsValid to false for other items
                          groupMembers.ForEach(groupItem =>
                          {
                              // Example: group A, B, C with B selected makes A and C invalid and
                              // read-only while B stays valid. With nothing selected, all three
                              // are valid.
                              var isValid = selectedGroupMember == null || groupItem == selectedGroupMember;
                              var isReadOnly = !isValid;
                              // The change test compares the group-derived read-only state before
                              // the general edit state is added, so a frozen list alone does not
                              // report every member as changed.
                              if (groupItem.IsValid != isValid || groupItem.IsReadOnly != isReadOnly)
                              {
                                  changes.Add(groupItem);
                              }

                              groupItem.IsValid = isValid;
                              groupItem.IsReadOnly = isReadOnly || GetIsGenerallyReadOnly();
                          });
                      });

        // Return result
        changedPriceListItems = changes;
    }

    /// <summary>
    /// Gets all group items from priceListItem
    /// </summary>
    private List<PriceListItemInfo> GetGroupMembers(PriceListItemInfo priceListItemInfo)
    {
        // Returns an empty list when the info has no kit node or no Status.
        var result = new List<PriceListItemInfo>();

        var constructionKitItem = FindRelatedConstructionKitItem(priceListItemInfo);
        if (constructionKitItem == null || priceListItemInfo.Status == null)
        {
            return result;
        }

        // Search for first group item
        while (constructionKitItem is { Value.IsMust: false, Value.IsOption: false })
        {
            // Walks back to the nearest earlier sibling flagged IsMust or IsOption. If there is
            // none, the item becomes null and the loop below adds nothing.
            constructionKitItem = constructionKitItem.PreviousSibling();
        }

        // Search for all group items
        for (var item = constructionKitItem; item != null && (item == constructionKitItem || item.Value.Status == "A"); item = item.NextSibling())
        {
            // The group is its first item plus the following siblings whose Status is "A", and it
            // ends at the first other status. Example: X(must), Y(A), Z(A), W(other) gives X, Y,
            // Z.
            var priceListItem = FindRelatedPriceListItemInfo(item);
            if (priceListItem != null)
            {
                result.Add(priceListItem);
            }
        }

        return result;
    }

    private bool GetIsGenerallyReadOnly()
    {
        // The edit state is inherited from the owning item. With no price list open it is null and
        // does not count.
        var editState = ConfigurationItemWithPriceList?.Value.EditStateInherited;
        // True for the inherited FreezeOfPrices or EnergyMrs states, or when the owning item is a
        // source configuration.
        return editState is EditState.FreezeOfPrices or EditState.EnergyMrs || _isReadOnlyDueSourceConfiguration;
    }

    /// <summary>
    /// Returns all selected subitems from priceListItem
    /// </summary>
    private List<PriceListItemInfo> GetSelectedSubItems(PriceListItemInfo priceListItemInfo)
    {
        // Walks the item's whole kit branch in branch order and keeps the entries whose info is
        // selected. Callers treat the first entry as the item itself.
        var constructionKitItems = FindRelatedConstructionKitItem(priceListItemInfo);
        var children = constructionKitItems?.Branch().ToList();
        var priceListItems = new List<PriceListItemInfo>();

        if (children != null)
        {
            foreach (var constructionKitItem in children)
            {
                // Matching is done only by MasterStructureItemID, so kit items without an info are
                // skipped.
                var currentPriceListItem = CurrentPriceListItems.FirstOrDefault(item => item.MasterStructureItemID == constructionKitItem.MasterStructureItemID);
                if (currentPriceListItem?.IsSelected == true)
                {
                    priceListItems.Add(currentPriceListItem);
                }
            }
        }

        return priceListItems;
    }

    /// <summary>
    /// Adds all required item(es) in the configuration for this price list item
    /// </summary>
    private TreeStructureItem<ConfigurationItem> InsertPricelistItem(TreeStructureItem<ConstructionKitItem> priceListItem)
    {
        // Check if there are price list groups in the configuration
        var configurationSearchSource = ConfigurationItemWithPriceList?.Branch();
        // An item already present in the owning branch is returned as it is, so repeated selection
        // never inserts it twice.
        var searchResult = configurationSearchSource?.FindInBreadth(item => item.Value.MasterStructureItemID.HasValue && item.Value.MasterStructureItemID.Value == priceListItem.Value?.MasterStructureItemID);
        if (searchResult != null)
        {
            return searchResult;
        }

        // If first item of price list, is it a sumprice item?
        if (ConfigurationItemWithPriceList?.Branch() is { } && ConfigurationItemWithPriceList.Branch().FindAllInBreadth(item => item.Value.MasterStructureItemID.HasValue).Skip(1)
                                                      .Any(item => item.Value.MasterStructureItemID.HasValue) is false && priceListItem.Parent is { Parent.IsRoot: true })
        {
            // When the owning branch has no price-list item yet beyond its first entry, and the
            // kit item's parent sits directly under the kit root, the item is created as a direct
            // child of the owning item.
            return _configurationService.CreateConfigurationItemFromConstructionKitItem(_proposalService.CurrentProposal, priceListItem.Value, ConfigurationItemWithPriceList.Value.ComponentID, TreeStructureItemInsertMode.AddChild, false);
        }

        // No, search for previous construction kit item
        for (var previousSibling = priceListItem.PreviousSibling(); previousSibling != null; previousSibling = previousSibling.PreviousSibling())
        {
            // Placement prefers going right after the nearest earlier sibling that already exists
            // in the configuration.
            var referenceItem = FindRelatedConfigurationItem(configurationSearchSource, previousSibling.Value);
            if (referenceItem != null)
            {
                var newItem = _configurationService.CreateConfigurationItemFromConstructionKitItem(_proposalService.CurrentProposal, priceListItem.Value, referenceItem.Value.ComponentID, TreeStructureItemInsertMode.After, false);

                // Reset quantity
                var searchResultPriceListItem = FindRelatedPriceListItemInfo(newItem);
                // Only this path resets the quantity: it takes the info's quantity, then the kit
                // quantity, then 1.
                newItem.Value.Quantity = searchResultPriceListItem?.Quantity ?? priceListItem.Value.Quantity.GetValueOrDefault(1);

                return newItem;
            }
        }

        // No, search for next construction kit item
        for (var nextSibling = priceListItem.NextSibling(); nextSibling != null; nextSibling = nextSibling.NextSibling())
        {
            var referenceItem = FindRelatedConfigurationItem(configurationSearchSource, nextSibling.Value);
            if (referenceItem != null)
            {
                // The next choice is going right before the nearest later sibling that already
                // exists.
                return _configurationService.CreateConfigurationItemFromConstructionKitItem(_proposalService.CurrentProposal, priceListItem.Value, referenceItem.Value.ComponentID, TreeStructureItemInsertMode.Before, false);
            }
        }

        // No, try with parent construction kit item
        if (priceListItem.Parent?.Value is null && SupportCascadedPriceLists is false)
        {
            // When the kit item has no parent value and the setting is present but not "1", no
            // placement is possible and the method throws. With a missing setting this check does
            // not apply.
            throw new UnambiguouslyDeterminedInternalElementIdInConfigurationException($"Related ConfigurationItem cannot be unambiguously determined (by ElementId){Environment.NewLine}{priceListItem.Value.Description}.", priceListItem.Value.InternalElementID);
        }

        var parentReferenceItem = FindRelatedConfigurationItem(configurationSearchSource, priceListItem.Parent?.Value);
        if (parentReferenceItem != null)
        {
            // If the kit parent already has a configuration item, the new item becomes its child.
            return _configurationService.CreateConfigurationItemFromConstructionKitItem(_proposalService.CurrentProposal, priceListItem.Value, parentReferenceItem.Value.ComponentID, TreeStructureItemInsertMode.AddChild, false);
        }

        // No, try to insert parent construction kit item(!recursion) and then this item...
        TreeStructureItem<ConfigurationItem> parentItem = priceListItem.Parent != null ? InsertPricelistItem(priceListItem.Parent) : null;
        // With no kit parent, the lookup falls through to the internal-element search with null,
        // which throws InstanceNotFoundException.
        PriceListItemInfo parentPriceListItem = FindRelatedPriceListItemInfo(priceListItem.Parent);
        if (parentPriceListItem != null)
        {
            parentPriceListItem.IsSelected = true;
            parentPriceListItem.IsSetByLogic = true;
        }

        // Null means the parent could not be placed, and callers treat that as nothing inserted.
        if (parentItem?.Value?.ComponentID is null)
        {
            return null;
        }

        return _configurationService.CreateConfigurationItemFromConstructionKitItem(_proposalService.CurrentProposal, priceListItem.Value, parentItem.Value.ComponentID, TreeStructureItemInsertMode.AddChild, false);
    }

    /// <summary>
    /// Adds a pricelist item to the configuration
    /// </summary>
    private TreeStructureItem<ConfigurationItem> InternalInsertPriceListItem(TreeStructureItem<ConstructionKitItem> priceListItem, PriceListItemInfo priceListItemInfo,
                                                                       out List<PriceListItemInfo> changedPriceListItems)
    {
        var changes = new List<PriceListItemInfo>();
        // Finds or creates the configuration item that matches the kit item.
        var updatedTreeStructureItem = InsertPricelistItem(priceListItem);
        // A null result from InsertPricelistItem means placement failed, so nothing is inserted.
        if (updatedTreeStructureItem == null)
        {
            changedPriceListItems = changes;
            return null;
        }

        // Binds the info to the configuration item that now backs it.
        priceListItemInfo.ComponentID = updatedTreeStructureItem.Value.ComponentID;

        // The configuration quantity is used unless it is null or its value source is None; in
        // those cases the info's quantity is used.
        var quantity = updatedTreeStructureItem.Value.Quantity ?? priceListItemInfo.Quantity;
        if (updatedTreeStructureItem.Value.QuantityValueSource == PropertyValueSource.None)
        {
            quantity = priceListItemInfo.Quantity;
        }

        // Tolerance of 1e-8 so that floating-point noise is not treated as a quantity change.
        if (Math.Abs(priceListItemInfo.Quantity - quantity) > 1e-08)
        {
            priceListItemInfo.Quantity = quantity;
        }

        updatedTreeStructureItem.Value.Origin = ConfigurationItemOrigins.PriceList;

        // Example: info 3 against kit 1 marks the quantity as set manually, and info 1 against kit
        // 1 sets the source to None. A missing kit item counts as no difference.
        var quantityDifference = priceListItemInfo.Quantity - priceListItemInfo.ConstructionKitItem?.Quantity;
        if (Math.Abs(quantityDifference ?? 0) > 1e-08)
        {
            updatedTreeStructureItem.Value.QuantityValueSource = PropertyValueSource.Manually;
        }
        else
        {
            updatedTreeStructureItem.Value.QuantityValueSource = PropertyValueSource.None;
        }

        updatedTreeStructureItem.Value.Quantity = quantity;
        // The origin recorded on the info is System, while the configuration item's origin is
        // PriceList.
        priceListItemInfo.ConfigurationItemOrigin = Origin.System;
        priceListItemInfo.IsSelected = true;

        // Invalidate other group items
        GetGroupMembers(priceListItemInfo).ForEach(item =>
        {
            // Every other group member becomes invalid and read-only, and only those members are
            // reported as changes.
            var isInvalid = item != priceListItemInfo;
            item.IsReadOnly = isInvalid;
            item.IsValid = !isInvalid;
            if (isInvalid)
            {
                changes.Add(item);
            }
        });

        // Return result
        changedPriceListItems = changes;

        return updatedTreeStructureItem;
    }

    /// <summary>
    /// Removes a price list item from this configuration
    /// </summary>
    private bool InternalRemovePriceListItem(TreeStructureItem<ConstructionKitItem> priceListItem, PriceListItemInfo priceListItemInfo,
                                             TreeStructureItem<ConfigurationItem> configurationItem)
    {
        // Looks up the matching configuration item inside the given item's branch. If there is
        // none, nothing is removed and the call still succeeds.
        var node = FindRelatedConfigurationItem(configurationItem.Branch(), priceListItem?.Value);

        if (node != null)
        {
            // Remove subitems (if any) which are selected in the price list
            var parentItem = node.Parent;

            // The parent is taken before deletion, so pruning can climb from it afterwards.
            // Selected sub items are removed first, and a failure there stops the removal before
            // the item itself is touched.
            if (RemoveSubItems(node) is false)
            {
                return false;
            }

            // Remove item itself
            var result = _configurationService.DeleteConfigurationItem(_proposalService.CurrentProposal, node.Value.ComponentID);
            // A non-null result from DeleteConfigurationItem is treated as failure, and the info's
            // flags stay as they were.
            if (result != null)
            {
                return false;
            }

            // Set flags
            if (priceListItemInfo != null)
            {
                // Clearing these flags keeps a reset or undo from treating the removed item as
                // chosen.
                priceListItemInfo.IsManuallySet = false;
                priceListItemInfo.IsSelected = false;
                priceListItemInfo.IsSetByLogic = false;
            }

            // Remove parent (if possible)
            RemoveParentItemsIfPossible(parentItem);
        }

        // True also when no matching configuration item existed.
        return true;
    }

    /// <summary>
    /// Processes all combination matrix logic
    /// </summary>
    private void ProcessCombinationMatrixLogic(PriceListItemInfo priceListItemInfo, TreeStructureItem<ConfigurationItem> configurationItem, out List<PriceListItemInfo> processedPriceListItems)
    {
        var changes = new List<PriceListItemInfo>();
        // The dependencies stored on the item's kit data, or null when there is no kit item.
        var dependencies = priceListItemInfo.ConstructionKitItem?.Dependencies?.Items;
        var orderedDependencies = new List<CombinationMatrixConstraint>();

        // Dependencies are put into the order of the kit's flat list under its first top-level
        // item. Dependencies whose dependent is not in that list are dropped, and without a kit
        // item nothing is processed.
        priceListItemInfo.ConstructionKitItem?.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem.Children.First().GetFlatList().ForEach(item =>
        {
            var dependency = dependencies?.FirstOrDefault(x => x.ComponentIdDependent == item.Value.MasterStructureItemID);
            if (dependency is not null)
            {
                orderedDependencies.Add(dependency);
            }
        });

        // The current selection decides between the two cases: if selected, add or exclude
        // dependents; if not, release them.
        var selected = priceListItemInfo.IsSelected;
        // The branch of the configuration item the logic runs on; every existence check below
        // searches in it.
        var branch = configurationItem.Branch();

        // Add all mandatory items
        orderedDependencies.Where(item => item.Value.EqualsAny(CombinationMatrixConstraintValue.Overwrite, CombinationMatrixConstraintValue.Must)).ForEach(constraint =>
        {
            // Find construction kit item
            var dependentConstructionKitItem = CurrentConstructionKitHeader?.ConstructionKit.FindInBreadth(item => item.Value.MasterStructureItemID == constraint.ComponentIdDependent);

            // Find price list item
            var dependentPriceListItemInfo = CurrentPriceListItems.FirstOrDefault(item => item.MasterStructureItemID == constraint.ComponentIdDependent);
            // Selected source with an Overwrite or Must constraint: the dependent is added if it
            // is missing and either valid or the constraint counts as an overwrite.
            if (selected)
            {
                // Try to find corresponding configuration item
                var searchResult = FindRelatedConfigurationItem(branch, dependentConstructionKitItem?.Value);

                // If configuration item is not selected
                if (searchResult == null)
                {
                    // Check if price list item is valid or MRS overwrite
                    if ((dependentPriceListItemInfo?.IsValid == true || constraint.Value.GetValueOrDefault().IsOverwritePseudoLogicEnum()))
                    {
                        // -> Select the dependent price list item
                        var selectedItems = dependentPriceListItemInfo != null ? GetGroupMembers(dependentPriceListItemInfo) : null;
                        // The selected members of the dependent's group. An Overwrite with a
                        // multi-member group removes them first to make room for the dependent.
                        var groups = selectedItems?.Where(item => item.IsSelected).ToList();

                        if (selectedItems?.Count > 1 && constraint.Value.GetValueOrDefault().IsOverwritePseudoLogicEnum())
                        {
                            groups?.ForEach(item =>
                            {
                                if (item != dependentPriceListItemInfo)
                                {
                                    InternalRemovePriceListItem(FindRelatedConstructionKitItem(item), item, configurationItem);
                                }
                            });
                        }

                        // The group members that were selected before are reported as changed,
                        // even if they stayed selected.
                        groups?.ForEach(item => changes.AddIfNotContains(item));

                        // Insert selected price list item and all required price list items of the path
                        if (dependentConstructionKitItem != null && dependentPriceListItemInfo != null)
                        {
                            // Inserting may also add the dependent's missing parents.
                            InternalInsertPriceListItem(dependentConstructionKitItem, dependentPriceListItemInfo, out _);

                            // Update flags
                            dependentPriceListItemInfo.ConfigurationItemOrigin = Origin.Constraint;
                            dependentPriceListItemInfo.IsSetByLogic = true;
                            // Must locks the dependent, while Overwrite leaves it editable unless
                            // the general edit state forbids it.
                            dependentPriceListItemInfo.IsReadOnly = constraint.Value == CombinationMatrixConstraintValue.Must || GetIsGenerallyReadOnly();

                            // Add to list of changes
                            changes.Add(dependentPriceListItemInfo);
                        }
                    }
                }
                else
                {
                    if (dependentPriceListItemInfo != null)
                    {
                        // If the dependent already exists, it is read-only for Must, for the
                        // general edit state, or when the validator denies editing its
                        // configuration item.
                        dependentPriceListItemInfo.IsReadOnly = constraint.Value == CombinationMatrixConstraintValue.Must || GetIsGenerallyReadOnly() ||
                                                                _serverValidator.ValidateCanEditConfigurationItemStandardProperty(_proposalService.CurrentProposal, searchResult.Value, _isRunningInTravelMode, _sourceConfigurationIds, out _) == false;
                    }
                }
            }
            else
            {
                // Check if inverse dependency is one-to-one (2)
                if (constraint.Value.GetValueOrDefault().IsOneToOneRelationEnum())
                {
                    // Remove selected dependent price list item if exists in configuration
                    var dependentConfigurationItem = FindRelatedConfigurationItem(configurationItem.Branch(), dependentConstructionKitItem?.Value);
                    // With the source deselected, only one-to-one constraints remove the
                    // dependent; any other constraint just releases its read-only flag.
                    if (dependentConfigurationItem != null)
                    {
                        InternalRemovePriceListItem(dependentConstructionKitItem, dependentPriceListItemInfo, configurationItem);
                    }

                    // Update flags
                    if (dependentPriceListItemInfo != null)
                    {
                        // The dependent is no longer held by logic and is editable unless the
                        // general edit state forbids it.
                        dependentPriceListItemInfo.IsSetByLogic = false;
                        dependentPriceListItemInfo.IsReadOnly = GetIsGenerallyReadOnly();

                        // Add to list of changes
                        changes.Add(dependentPriceListItemInfo);
                    }

                    if (dependentConfigurationItem != null)
                    {
                        // After the dependent is removed, its parents are pruned if nothing else
                        // keeps them.
                        RemoveParentItemsIfPossible(dependentConfigurationItem);
                    }
                }
                else if (dependentPriceListItemInfo != null)
                {
                    dependentPriceListItemInfo.IsReadOnly = GetIsGenerallyReadOnly();
                }
            }
        });

        // Remove all instructive items
        orderedDependencies.Where(item => item.Value.Equals(CombinationMatrixConstraintValue.Unknown)).ForEach(constraint =>
        {
            // Find construction kit item
            var dependentConstructionKitItem = CurrentConstructionKitHeader?.ConstructionKit.FindInBreadth(item => item.Value.MasterStructureItemID == constraint.ComponentIdDependent);

            // Find price list item
            var dependentPriceListItemInfo = CurrentPriceListItems.FirstOrDefault(item => item.MasterStructureItemID == constraint.ComponentIdDependent);

            // Unknown constraints act as exclusions. A selected source removes an existing
            // dependent and marks it invalid and read-only, and a deselected source makes the
            // dependent valid again.
            if (selected)
            {
                // Try to find corresponding configuration item
                var searchResult = FindRelatedConfigurationItem(branch, dependentConstructionKitItem?.Value);

                if (searchResult != null)
                {
                    // Remove configuration item
                    if (dependentPriceListItemInfo != null)
                    {
                        // Removes the dependent's configuration item together with its selected
                        // sub items.
                        InternalRemovePriceListItem(dependentConstructionKitItem, dependentPriceListItemInfo, configurationItem);
                    }

                    // Update flags
                    if (dependentPriceListItemInfo != null)
                    {
                        // The dependent is marked invalid and read-only only when it was actually
                        // present in the configuration.
                        dependentPriceListItemInfo.IsValid = false;
                        dependentPriceListItemInfo.IsReadOnly = true;
                        changes.Add(dependentPriceListItemInfo);
                    }
                }
            }
            else
            {
                // Update flags
                if (dependentPriceListItemInfo != null)
                {
                    // Releasing happens even if the dependent was never excluded, so it is always
                    // reported as changed.
                    dependentPriceListItemInfo.IsValid = true;
                    dependentPriceListItemInfo.IsReadOnly = GetIsGenerallyReadOnly();
                    changes.Add(dependentPriceListItemInfo);
                }
            }
        });

        // Return result
        processedPriceListItems = changes;
    }

    /// <summary>
    /// Removes parent items if there is only one selected item in the group and this item was not be selected by a user manually
    /// </summary>
    private void RemoveParentItemsIfPossible(TreeStructureItem<ConfigurationItem> configurationItem)
    {
        // Only parents that were not selected at load are pruned; items the user had before are
        // never removed here.
        var parentItem = FindRelatedPriceListItemInfo(configurationItem);
        if (parentItem?.WasSelected == false)
        {
            var items = GetSelectedSubItems(parentItem);

            // Remove parent, if there is no other item
            if (items.Count == 1)
            {
                parentItem.IsSelected = false;
                parentItem.IsSetByLogic = true;

                // The next parent is read before the deletion, and pruning then climbs until a
                // parent is kept or has no matching info.
                var nextParent = configurationItem.Parent;
                _configurationService.DeleteConfigurationItem(_proposalService.CurrentProposal, configurationItem.Value.ComponentID);
                RemoveParentItemsIfPossible(nextParent);
            }
        }
    }

    /// <summary>
    /// Removes all selected subitems of the given item
    /// </summary>
    private bool RemoveSubItems(TreeStructureItem<ConfigurationItem> configurationItem)
    {
        bool result = true;

        // Remove configuration items for subitems
        var priceListItem = FindRelatedPriceListItemInfo(configurationItem);
        // Drops the first entry (the item itself) and deletes the rest from last to first, so
        // deeper entries go before the entries above them.
        var items = priceListItem != null ? GetSelectedSubItems(priceListItem).Skip(1).Reverse().ToList() : null;

        if (items != null)
        {
            foreach (var item in items)
            {
                // Sub items are looked up anywhere under the owning item by MasterStructureItemID.
                var childItem = ConfigurationItemWithPriceList?.FindInBreadth(item1 => item1.Value.MasterStructureItemID.HasValue && item1.Value.MasterStructureItemID.Value == item.MasterStructureItemID)!;

                if (childItem?.Value?.ComponentID != null)
                {
                    var deleteResult = _configurationService.DeleteConfigurationItem(_proposalService.CurrentProposal, childItem.Value.ComponentID);
                    // The first failed deletion stops the loop, and the failed item and the
                    // remaining items keep their flags.
                    if (deleteResult != null)
                    {
                        result = false;
                        break;
                    }
                }

                item.IsSelected = false;
                item.IsManuallySet = false;
                // Marked as set by logic, so the next RunLogic for a specific item reports these
                // items as changed and clears the mark.
                item.IsSetByLogic = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Runs all constraint logic
    /// </summary>
    private void RunLogic(out List<PriceListItemInfo> processedPriceList, TreeStructureItem<ConfigurationItem> configurationItem, PriceListItemInfo priceListItemInfo = null)
    {
        var changes = new List<PriceListItemInfo>();
        // Without a specific item, only the combination matrix runs, for every selected item in
        // reverse list order. Group validity is not checked in this mode.
        if (priceListItemInfo == null)
        {
            // Check only internal logic
            CurrentPriceListItems.Where(plItem => plItem.IsSelected).Reverse().ForEach(plItem =>
            {
                ProcessCombinationMatrixLogic(plItem, configurationItem, out var combinationMatrixChanges);
                // The same item is reported at most once, even when several constraints touch it.
                combinationMatrixChanges?.ForEach(item => changes.AddIfNotContains(item));
            });

            // Return result
            processedPriceList = changes;
            return;
        }

        // Check if item is selected by logic
        CurrentPriceListItems.Where(item => item.IsSetByLogic).ForEach(item =>
        {
            // Every item changed by logic since the last run is reported once and its mark is
            // cleared.
            item.IsSetByLogic = false;
            changes.Add(item);
        });

        // Check validity of current changed item
        CheckValidity(CurrentPriceListItems, out var checkValidityChanges);
        // Validity is rechecked over the whole list, because one selection can invalidate members
        // of several groups.
        checkValidityChanges.ForEach(item => changes.AddIfNotContains(item));

        // Check combination matrix logic
        ProcessCombinationMatrixLogic(priceListItemInfo, configurationItem, out var combinationMatrixChangesForSpecificItem);
        // Constraints run only for the item that triggered the logic; the other selected items are
        // not reprocessed.
        combinationMatrixChangesForSpecificItem.ForEach(item => changes.AddIfNotContains(item));

        // Return result
        processedPriceList = changes;
    }

    /// <summary>
    /// Creates deep copies of all descendants of selected price-list items that can be attached
    /// as children to their newly inserted price-list targets after insert/remove triggered by logic.
    /// Returns a dictionary keyed by the masterStructureItemId of each relevant price-list item.
    /// </summary>
    private Dictionary<Guid, List<TreeStructure<ConfigurationItem>>> SnapshotNestedChildPriceListSubtrees()
    {
        // Without a price list the result is an empty snapshot, which is cached as well.
        var snapshot = new Dictionary<Guid, List<TreeStructure<ConfigurationItem>>>();
        var root = ConfigurationItemWithPriceList?.Branch();
        if (root is null)
        {
            NestedChildPriceListSubtreeSnapshot = snapshot;
            return snapshot;
        }

        foreach (var currentPriceListItem in CurrentPriceListItems)
        {
            var constructionKitItem = FindRelatedConstructionKitItem(currentPriceListItem);
            if (constructionKitItem is null)
            {
                continue;
            }

            var configurationItem = FindRelatedConfigurationItem(root, constructionKitItem.Value);
            // Only configuration items flagged IsPriceList that have children are captured.
            if (configurationItem?.Value is not { IsPriceList: true } || !configurationItem.HasChildren)
            {
                continue;
            }

            var masterStructureItemId = currentPriceListItem.MasterStructureItemID;
            // Items without an ID cannot be matched on restore.
            if (masterStructureItemId == Guid.Empty)
            {
                continue;
            }

            // Each child subtree is deep-cloned, so later deletions of the original items do not
            // empty the snapshot.
            var childrenSnapshots = configurationItem.Children
                .Select(CloneConfigurationSubtree)
                .ToList();

            if (childrenSnapshots.Count > 0)
            {
                snapshot[masterStructureItemId] = childrenSnapshots;
            }
        }

        // The cached copy is kept as well as the return value.
        NestedChildPriceListSubtreeSnapshot = snapshot;
        return snapshot;
    }

    /// <summary>
    /// Reinserts snapshot children under their newly inserted price-list container items, but only
    /// for target items that currently have no children of their own (so we never overwrite data).
    /// </summary>
    private void RestoreNestedChildPriceListSubtrees(Dictionary<Guid, List<TreeStructure<ConfigurationItem>>> snapshot)
    {
        // A null or empty snapshot restores nothing.
        if (snapshot is null || snapshot.Count == 0)
        {
            return;
        }

        var root = ConfigurationItemWithPriceList?.Branch();
        if (root is null)
        {
            return;
        }

        foreach (var (masterStructureItemId, childrenSnapshots) in snapshot)
        {
            // Snapshot entries whose item is no longer in the price list are skipped.
            var currentPriceListItem = CurrentPriceListItems.FirstOrDefault(item => item.MasterStructureItemID == masterStructureItemId);
            if (currentPriceListItem is null)
            {
                continue;
            }

            var constructionKitItem = FindRelatedConstructionKitItem(currentPriceListItem);
            if (constructionKitItem is null)
            {
                continue;
            }

            var targetConfigurationItem = FindRelatedConfigurationItem(root, constructionKitItem.Value);
            // Targets that are missing from the configuration or already have children are
            // skipped, so existing children are never replaced.
            if (targetConfigurationItem is null || targetConfigurationItem.HasChildren)
            {
                continue;
            }

            // Reinserts every captured child subtree under the target.
            RestoreNestedChildPriceListSubtreeChildren(targetConfigurationItem, childrenSnapshots);
        }
    }

    private void RestoreNestedChildPriceListSubtreeChildren(TreeStructureItem<ConfigurationItem> targetPriceListItem, List<TreeStructure<ConfigurationItem>> childrenSnapshots)
    {
        // Checked again here because this method is also a standalone entry point for one target.
        if (childrenSnapshots.Count == 0 || targetPriceListItem.HasChildren)
        {
            return;
        }

        // Without a loaded proposal no insert is possible, and the snapshot is dropped silently.
        var proposal = _proposalService.CurrentProposal;
        if (proposal is null)
        {
            return;
        }

        foreach (var childSubtree in childrenSnapshots)
        {
            // Each cloned subtree goes in as a child of the target, with origin PriceList and the
            // configuration item value source copied.
            var insertParameters = new InsertConfigurationItemParameters(
                childSubtree,
                targetPriceListItem.Value.ComponentID,
                TreeStructureItemInsertMode.AddChild,
                ConfigurationItemOrigins.PriceList,
                // overwriteQuantityByAssignmentComponentId: true, (InsertConfigurationItemParameters has no such parameter or member)
                // appendDeepCopyPostfixToTreeName: false,
                copySpecializedData: CopySpecialDataFlags.CopyConfigurationItemValueSource);

            // The insert result is discarded, so a failed insert does not stop the remaining
            // subtrees.
            _configurationService.InsertConfigurationItem(proposal, insertParameters, out _);
        }
    }

    /// <summary>
    /// Builds a new tree whose single top item is a clone of the source value, with all descendants
    /// cloned under it.
    /// </summary>
    private static TreeStructure<ConfigurationItem> CloneConfigurationSubtree(TreeStructureItem<ConfigurationItem> sourceItem)
    {
        var clonedStructure = new TreeStructure<ConfigurationItem>();
        var clonedRootValue = sourceItem.Value.Clone();
        clonedStructure.Root.RootTreeItem.Children.Add(clonedRootValue);

        // The copy recurses from the cloned top item, which is the only child of the new root.
        CloneConfigurationSubtreeChildren(sourceItem, clonedStructure.Root.RootTreeItem.Children.First(), clonedStructure);

        return clonedStructure;
    }

    private static void CloneConfigurationSubtreeChildren(TreeStructureItem<ConfigurationItem> sourceItem, TreeStructureItem<ConfigurationItem> targetItem, TreeStructure<ConfigurationItem> branch)
    {
        foreach (var sourceChild in sourceItem.Children)
        {
            var clonedChildValue = sourceChild.Value.Clone();
            // Every cloned node is created for the same new structure, so the whole subtree
            // belongs to one tree.
            var clonedChild = new TreeStructureItem<ConfigurationItem>(branch, clonedChildValue);
            targetItem.Children.Add(clonedChild);

            // Depth-first recursion keeps the original child order at every level.
            CloneConfigurationSubtreeChildren(sourceChild, clonedChild, branch);
        }
    }

    /// <summary>
    /// Makes the configuration match the item's IsSelected. An unselected item's configuration item
    /// is deleted, and a selected item without one is inserted with the info's quantity. Items
    /// without a kit node are left as they are.
    /// </summary>
    private void UpdateVisibilityOfPriceListItem(PriceListItemInfo currentPriceListItem, TreeStructure<ConfigurationItem> branch)
    {
        var relatedConstructionKitItem = FindRelatedConstructionKitItem(currentPriceListItem);
        if (relatedConstructionKitItem is not null)
        {
            var relatedConfigurationItem = FindRelatedConfigurationItem(branch, relatedConstructionKitItem.Value);

            if (currentPriceListItem.IsSelected is false && relatedConfigurationItem is not null)
            {
                _configurationService.DeleteConfigurationItem(_proposalService.CurrentProposal, relatedConfigurationItem.Value.ComponentID);
            }

            if (currentPriceListItem.IsSelected && relatedConfigurationItem is null)
            {
                var insertedItem = InsertPricelistItem(relatedConstructionKitItem);
                if (insertedItem != null)
                {
                    // The info's quantity overrides whatever quantity the insertion set.
                    insertedItem.Value.Quantity = currentPriceListItem.Quantity;
                }
            }
        }
    }

    private TreeStructureItem<ConstructionKitItem> FindRelatedConstructionKitItem(PriceListItemInfo priceListItemInfo)
    {
        // Null when no kit header is cached or no kit node has the info's MasterStructureItemID.
        return CurrentConstructionKitHeader?.ConstructionKit?.FindInBreadth(item => item.Value.MasterStructureItemID == priceListItemInfo.MasterStructureItemID);
    }

    private PriceListItemInfo FindRelatedPriceListItemInfo(TreeStructureItem<ConstructionKitItem> constructionKitTreeItem)
    {
        // Matches by MasterStructureItemID first and falls back to the unique InternalElementID.
        // The fallback throws when the kit item has no internal element ID.
        var foundPriceListItemInfo = CurrentPriceListItems?.FirstOrDefault(item => item.MasterStructureItemID == constructionKitTreeItem?.Value.MasterStructureItemID);
        return foundPriceListItemInfo ?? FindRelatedPriceListItemInfoByInternalElementId(constructionKitTreeItem?.Value.InternalElementID);
    }

    private PriceListItemInfo FindRelatedPriceListItemInfo(TreeStructureItem<ConfigurationItem> configurationTreeItem)
    {
        // The same two-step match for a configuration item, using the configuration value's IDs.
        var foundPriceListItemInfo = CurrentPriceListItems?.FirstOrDefault(item => item.MasterStructureItemID == configurationTreeItem.Value?.MasterStructureItemID);
        return foundPriceListItemInfo ?? FindRelatedPriceListItemInfoByInternalElementId(configurationTreeItem.Value?.InternalElementID);
    }

    private PriceListItemInfo FindRelatedPriceListItemInfoByInternalElementId(Guid? internalElementId)
    {
        // An empty or missing internal element ID cannot identify an item, so the lookup throws
        // instead of returning null.
        if (internalElementId is null || internalElementId.Equals(Guid.Empty))
        {
            throw new InstanceNotFoundException($"Related {nameof(PriceListItemInfo)} cannot be determined due to undefined {nameof(PriceListItemInfo.InternalElementId)}");
        }

        var foundPriceListItemInfos = CurrentPriceListItems?.Where(item => item.InternalElementId == internalElementId).ToList();
        // More than one info with the same internal element ID is rejected as ambiguous.
        if (foundPriceListItemInfos?.Count > 1)
        {
            throw new UnambiguouslyDeterminedInternalElementIdInPriceListException($"Related {nameof(PriceListItemInfo)} cannot be unambiguously determined (by {nameof(PriceListItemInfo.InternalElementId)})", internalElementId);
        }

        // Exactly one match is returned, and no match gives null.
        return foundPriceListItemInfos.HasItems() ? foundPriceListItemInfos.First() : null;
    }

    private void UpdateReadOnlyStates(TreeStructure<ConfigurationItem> relatedConfigurationBranch, TreeStructure<PriceListItemInfo> priceListTreeStructure)
    {
        // Save read only state of all selected items, because they will be affected by constraints
        priceListTreeStructure.ToList().Skip(1).ToList().Where(item => item.IsSelected).ForEach(item =>
        {
            // Selected records without a kit item, or whose kit item has no configuration
            // counterpart, are skipped.
            var configurationItem = (item?.ConstructionKitItem != null) ? FindRelatedConfigurationItem(relatedConfigurationBranch, item.ConstructionKitItem) : null;

            // Is item part of combination matrix?
            if (item != null && configurationItem != null)
            {
                // Constraint results are discarded; only the read-only and validity flags set on
                // the records remain.
                ProcessCombinationMatrixLogic(item, configurationItem, out _);
            }
        });
    }

    private TreeStructureItem<ConfigurationItem> FindRelatedConfigurationItem(TreeStructure<ConfigurationItem> relatedConfigurationBranch, ConstructionKitItem constructionKitTreeItemSource)
    {
        // The first lookup is a breadth-first search by MasterStructureItemID.
        var result = relatedConfigurationBranch?.FindInBreadth(item => item.Value.MasterStructureItemID == constructionKitTreeItemSource?.MasterStructureItemID);
        if (result is null)
        {
            // The internal element ID is used as the second match only when the setting equals
            // "1".
            result = SupportCascadedPriceLists is true ? relatedConfigurationBranch?.FindInBreadth(item => item.Value.InternalElementID == constructionKitTreeItemSource?.InternalElementID) : null;
        }

        if (result is null)
        {
            // As a last resort, the first child of the branch root is returned when its internal
            // element ID equals the source's. First throws if the root has no children.
            var configurationRootItem = relatedConfigurationBranch?.Root?.RootTreeItem?.Children?.First();
            result = configurationRootItem?.Value?.InternalElementID == constructionKitTreeItemSource?.InternalElementID ? configurationRootItem : null;
        }

        return result;
    }

    #endregion Private services
}
