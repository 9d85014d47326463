/*
 * Copies components produced by a logic configurator run, held in a separate local configuration,
 * into the branch of a proposal configuration below a start tree item. Generate marks every
 * existing descendant of the start item as deleted and clones the local tree beneath it.
 * ReGenerate instead walks the construction kit and pairs local and proposal items through their
 * MasterStructureItemID, using lazily built hashtables. It updates paired items, inserts items
 * found only locally and deletes logic-made items found only in the proposal. Deleted items stay
 * in the tree until RemoveDeletedTreeItemsFromTreeStructure runs, and status report entries
 * collect until BuildStatusReport returns them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// An instance is bound to one start item and one local configuration. Its lookup tables are
    /// built on first use and never rebuilt, so one instance should not be reused after either tree
    /// is changed elsewhere.
    /// </summary>
    public class ConfigurationBranchGenerator
    {
        /// <summary>
        /// The proposal tree item that becomes the parent of the generated branch. Its Owner also
        /// supplies ProposalConfiguration.
        /// </summary>
        private readonly TreeStructureItem<ConfigurationItem> _startProposalConfigurationTreeItem;
        /// <summary>
        /// Configuration filled by the logic run. Generate copies the children of its first
        /// top-level item; ReGenerate looks up its items by MasterStructureItemID.
        /// </summary>
        private readonly DataAccess.Core.Configuration.Configuration _localConfiguration;
        private readonly LogicConfiguratorItem _logicConfiguratorItem;

        /// <summary>
        /// Items marked deleted during the current run. The field stays null until Generate or
        /// ReGenerate creates the list, and RemoveDeletedTreeItemsFromTreeStructure reads it
        /// afterwards.
        /// </summary>
        private List<TreeStructureItem<ConfigurationItem>> _deletedConfigurationTreeItems;
        /// <summary>
        /// Backing field for HashtableLocalConfigurationTreeItems; null until first access.
        /// </summary>
        private Hashtable _hashtableLocalConfigurationTreeItems;
        /// <summary>
        /// Backing field for HashtableStartProposalConfigurationTreeItems.
        /// AddComponentToProposalConfiguration keeps it current for the items it inserts.
        /// </summary>
        private Hashtable _hashtableStartProposalConfigurationTreeItems;
        /// <summary>
        /// Date against which the validity range of an element's calculation data is checked in
        /// FillElementMissingData. When it is null, loaded calculation data is never treated as out
        /// of range.
        /// </summary>
        private readonly DateTime? _referenceDate;
        /// <summary>
        /// True only when the system setting holds exactly "1"; every other value turns it off.
        /// When it is on, released or technical-OK components are neither indexed, deleted nor
        /// overwritten.
        /// </summary>
        private readonly bool _isReleasedComponentIgnoredForRegeneration;
        /// <summary>
        /// Client status callback. ShowConfiguratorStatusOnClient fills only the message and tree
        /// item arguments and passes null for the rest.
        /// </summary>
        private readonly Action<Stopwatch, string, TreeStructureItem<ConfigurationItem>, string, bool?> _showConfiguratorStatusOnClient;
        private readonly ICustomDefinitionsService _customDefinitionsService;
        private readonly IConfigurationProtocolService _configurationProtocolService;
        /// <summary>
        /// Report entries for the current run. Generate and ReGenerate replace it with a new list,
        /// and CheckDuplicatesOfReleasedComponents clears it.
        /// </summary>
        private List<StatusReportItemInfo> _statusReportItemInfos;
        private readonly IConfigurationService _configurationService;
        private readonly IProgramEventService _programEventService;
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Pool of component GUIDs fetched in batches by GetNewComponentID. Resetting it to null
        /// forces a fresh batch.
        /// </summary>
        private IList<Guid> _guidsForComponentIDs;

        private DataAccess.Core.Constructionkit.ConstructionKit ConstructionKit => _logicConfiguratorItem.ConstructionKitHeader.ConstructionKit;

        /// <summary>
        /// Null when the start item's owner is not a Configuration.
        /// AddComponentToProposalConfiguration then adds nothing, and
        /// RemoveDeletedTreeItemsFromTreeStructure deletes nothing.
        /// </summary>
        private DataAccess.Core.Configuration.Configuration ProposalConfiguration => _startProposalConfigurationTreeItem.Owner as DataAccess.Core.Configuration.Configuration;

        private Hashtable _hashtableConstructionKitItems;
        private Hashtable _hashtableElementsFromConstructionKit;

        /// <summary>
        /// Maps MasterStructureItemID to local tree items, built on first read. Skip(1) leaves out
        /// the root tree item, items without an ID are left out, and when two items share an ID the
        /// first in depth-first order wins.
        /// </summary>
        private Hashtable HashtableLocalConfigurationTreeItems
        {
            get
            {
                if (_hashtableLocalConfigurationTreeItems == null)
                {
                    _hashtableLocalConfigurationTreeItems = new Hashtable();
                    foreach (var item in _localConfiguration.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1))
                    {
                        if (item.Value.MasterStructureItemID.HasValue &&
                            !_hashtableLocalConfigurationTreeItems.ContainsKey(item.Value.MasterStructureItemID))
                        {
                            _hashtableLocalConfigurationTreeItems.Add(item.Value.MasterStructureItemID, item);
                        }
                    }
                }
                return _hashtableLocalConfigurationTreeItems;
            }
        }

        /// <summary>
        /// Maps MasterStructureItemID to tree items of the start branch, built on first read by
        /// AddToHashTableRek. Later inserts are added to it by AddComponentToProposalConfiguration.
        /// </summary>
        private Hashtable HashtableStartProposalConfigurationTreeItems
        {
            get
            {
                if (_hashtableStartProposalConfigurationTreeItems == null)
                {
                    _hashtableStartProposalConfigurationTreeItems = new Hashtable();
                    AddToHashTableRek(_startProposalConfigurationTreeItem);
                }

                return _hashtableStartProposalConfigurationTreeItems;
            }
        }

        /// <summary>
        /// Indexes the descendants of the start item, but not the start item itself. An item with a
        /// null Value stops the walk there. Items in the Deleted state, and released or
        /// technical-OK items while the ignore setting is on, are not indexed, but their children
        /// still are. The first item found for an ID is kept. Below an item whose configurator
        /// version belongs to the current configurator the walk stops. That item is indexed, but
        /// its children are not.
        /// </summary>
        private void AddToHashTableRek(TreeStructureItem<ConfigurationItem> configurationTreeItem)
        {
            if (configurationTreeItem.Value == null)
            {
                return;
            }
            var isVersion = false;
            if (configurationTreeItem != _startProposalConfigurationTreeItem)
            {
                if (configurationTreeItem.Value.MasterStructureItemID != null)
                {
                    var isNotRelevant = _isReleasedComponentIgnoredForRegeneration && configurationTreeItem.Value.IsEditStateReleasedOrTechnicalOkInherited;
                    if (configurationTreeItem.Value.State() == ObjectState.Deleted)
                    {
                        isNotRelevant = true;
                    }
                    if (!isNotRelevant)
                    {
                        if (!_hashtableStartProposalConfigurationTreeItems.ContainsKey(configurationTreeItem.Value.MasterStructureItemID))
                        {
                            _hashtableStartProposalConfigurationTreeItems.Add(configurationTreeItem.Value.MasterStructureItemID, configurationTreeItem);
                        }
                    }
                }
                // Computed after the item has been indexed, so a version item is itself in the
                // table; only its subtree is left out.
                isVersion = IsVersionOfCurrentConfigurator(configurationTreeItem.Value);
            }
            if (!isVersion)
            {
                foreach (var child in configurationTreeItem.Children)
                {
                    AddToHashTableRek(child);
                }
            }
        }

        /// <summary>
        /// Maps MasterStructureItemID to construction kit items. Hashtable.Add throws when two kit
        /// items share an ID or when an ID is null.
        /// </summary>
        private Hashtable HashtableConstructionKitItems
        {
            get
            {
                if (_hashtableConstructionKitItems == null)
                {
                    _hashtableConstructionKitItems = new Hashtable();
                    foreach (var item in ConstructionKit.ToList())
                    {
                        _hashtableConstructionKitItems.Add(item.MasterStructureItemID, item);
                    }
                }

                return _hashtableConstructionKitItems;
            }
        }

        /// <summary>
        /// Maps InternalElementID to all elements of the configurator's master structure, loaded in
        /// one query without the row limit. When the query returns an ErrorInfo the table stays
        /// empty and is still cached, so the load is not retried.
        /// </summary>
        private Hashtable HashtableElementsFromConstructionKit
        {
            get
            {
                if (_hashtableElementsFromConstructionKit == null)
                {
                    _hashtableElementsFromConstructionKit = new Hashtable();


                    var filterElement = new FilterElement() { MasterStructureID = _logicConfiguratorItem.MasterStructureID };
                    filterElement.NotCheckMaxRowNumber = true;
                    var filterQuery = filterElement;
                    var elementResponse = _identityService.Repository<IElementsRepository>()
                        .GetElementsWithFilter(filterQuery);

                    if (elementResponse.ErrorInfo == null)
                    {
                        foreach (var element in elementResponse.ObjectData)
                        {
                            _hashtableElementsFromConstructionKit.Add(element.InternalElementID, element);
                        }
                    }
                }
                return _hashtableElementsFromConstructionKit;
            }
        }

        /// <summary>
        /// When false, the instance BuildStatusReportItem adds nothing, so BuildStatusReport
        /// returns an empty list after a run.
        /// </summary>
        public bool MustCreateStatusReport { get; }

        /// <summary>
        /// Fallback language used by FillElementMissingData when an element has no description in
        /// the login language.
        /// </summary>
        private readonly string _basicLanguage;

        /// <summary>
        /// Reads both system settings once here, so a setting changed later does not affect this
        /// instance. The configurator item and status callback are taken from the logic service at
        /// construction time.
        /// </summary>
        public ConfigurationBranchGenerator(
            TreeStructureItem<ConfigurationItem> startProposalConfigurationTreeItem,
            DataAccess.Core.Configuration.Configuration localConfiguration,
            IConfiguratorLogicService configuratorLogicService,
            DateTime? referenceDate,
            ISysSettingsService sysSettingsService,
            ICustomDefinitionsService customDefinitionsService,
            IConfigurationProtocolService configurationProtocolService,
            IConfigurationService configurationService,
            bool mustCreateStatusReport,
            IProgramEventService programEventService,
            IIdentityService identityService)
        {
            _startProposalConfigurationTreeItem = startProposalConfigurationTreeItem;
            _localConfiguration = localConfiguration;
            _logicConfiguratorItem = configuratorLogicService.LogicConfiguratorItem;
            _referenceDate = referenceDate;
            _showConfiguratorStatusOnClient = configuratorLogicService.ShowConfiguratorStatusOnClient;
            _customDefinitionsService = customDefinitionsService;
            _configurationProtocolService = configurationProtocolService;
            _configurationService = configurationService;
            MustCreateStatusReport = mustCreateStatusReport;
            _programEventService = programEventService;
            _identityService = identityService;
            _isReleasedComponentIgnoredForRegeneration = sysSettingsService.GetParameterValue(SysSettingsParameter.IgnoreReleasedComponentsForRegeneration) == "1";
            _basicLanguage = sysSettingsService.GetDefaultLanguage();
        }

        /// <summary>
        /// Starts a fresh deleted list and marks every descendant of the start item as deleted,
        /// without status report entries. The start item itself is never marked.
        /// </summary>
        private void ClearSubConfiguration()
        {
            _deletedConfigurationTreeItems = new List<TreeStructureItem<ConfigurationItem>>();
            foreach (var childItem in _startProposalConfigurationTreeItem.Children)
            {
                DeleteConfigurationItemRecursive(childItem, false);
            }
        }

        /// <summary>
        /// Works in post-order, children before the item, so the check below already sees which
        /// children survived. With the ignore setting on, a released item is kept, and so is any
        /// item with a child that was not deleted. For example, parent P with a released child A
        /// and a normal child B: A is kept, B is deleted, and P is kept because A is not Deleted.
        /// When the deleted list is null the item is marked but not recorded, so
        /// RemoveDeletedTreeItemsFromTreeStructure will not remove it.
        /// </summary>
        private void DeleteConfigurationItemRecursive(TreeStructureItem<ConfigurationItem> childItem, bool mustAddToStatusReport)
        {
            foreach (var item in childItem.Children)
            {
                DeleteConfigurationItemRecursive(item, mustAddToStatusReport);
            }

            if (_isReleasedComponentIgnoredForRegeneration)
            {
                if (childItem.Value.IsEditStateReleasedOrTechnicalOkInherited)
                {
                    return;
                }
                // Uses the change tracker state of the children as it stands after the recursive
                // calls above.
                if (childItem.Children.Any(item => item.Value.ChangeTracker.State != ObjectState.Deleted))
                {
                    return;
                }
            }

            // Marks the item and its local attributes and custom definition values deleted. The
            // objects stay in memory and in the tree.
            childItem.Value.MarkAsDeleted();
            if (childItem.Value.LocalAttributes != null)
            {
                foreach (var localAttribute in childItem.Value.LocalAttributes)
                {
                    localAttribute.MarkAsDeleted();
                }
            }

            if (childItem.Value.CustomDefinitionValues != null)
            {
                foreach (var componentCustomDefinition in childItem.Value.CustomDefinitionValues)
                {
                    componentCustomDefinition.MarkAsDeleted();
                }
            }

            // Protocol entries that refer to the component are removed together with it.
            _configurationProtocolService.DeleteProtocolEntriesForConfigurationItem(childItem.Value, true);

            // The Contains check keeps an item from being listed or reported twice when it is
            // reached by more than one deletion path.
            if (_deletedConfigurationTreeItems != null && !_deletedConfigurationTreeItems.Contains(childItem))
            {
                _deletedConfigurationTreeItems.Add(childItem);
                if (mustAddToStatusReport)
                    BuildStatusReportItem(childItem);
            }
        }


        /// <summary>
        /// The order matters. Old children are marked deleted first, and the new clones are then
        /// added beside them, because the deleted ones stay in the tree until
        /// RemoveDeletedTreeItemsFromTreeStructure. The report list is reset after clearing, so it
        /// holds no entries for the cleared items. Only the first top-level local item is used: its
        /// values go onto the start item, and its children become new children of the start item.
        /// When the local configuration is empty, the old children are only marked deleted.
        /// </summary>
        public void Generate()
        {
            ClearSubConfiguration();
            _statusReportItemInfos = new List<StatusReportItemInfo>();
            // Forces GetNewComponentID to fetch a new batch sized for the current local
            // configuration.
            _guidsForComponentIDs = null;

            if (_localConfiguration.Root.RootTreeItem.Children.Count > 0)
            {
                var localConfigurationTreeItem = _localConfiguration.Root.RootTreeItem.Children[0];
                // A released or technical-OK start item keeps its own values, but children are
                // still added below it.
                if (IsEditingOfComponentAllowed(_startProposalConfigurationTreeItem.Value))
                    AssignValuesFromStructureItemLogic(localConfigurationTreeItem.Value, _startProposalConfigurationTreeItem.Value);
                foreach (var childItem in localConfigurationTreeItem.Children)
                {
                    AddComponentToProposalConfigurationRek(_startProposalConfigurationTreeItem, childItem);
                }
            }
        }

        /// <summary>
        /// Clones one local item under the given proposal parent and then recurses into its
        /// children. The lock check applies to the children only. A child whose element has
        /// Flag2_WithGeneralLock is skipped together with its whole subtree, while the item passed
        /// in is added whatever its own lock. When the add returns null, no child is descended
        /// into.
        /// </summary>
        private void AddComponentToProposalConfigurationRek(TreeStructureItem<ConfigurationItem> parentProposalConfigurationTreeItem, TreeStructureItem<ConfigurationItem> localConfigurationTreeItem)
        {
            var proposalChildItem = AddComponentToProposalConfiguration(parentProposalConfigurationTreeItem, localConfigurationTreeItem, null);
            foreach (var childItem in localConfigurationTreeItem.Children)
            {
                if (!IsElementLocked(childItem.Value.Element) && proposalChildItem != null)
                {
                    AddComponentToProposalConfigurationRek(proposalChildItem, childItem);
                }
            }
        }

        /// <summary>
        /// Builds a proposal item from a clone of the local value with a new ComponentID, completes
        /// its element data, and inserts it as the last child of the parent. When a construction
        /// kit sequential number is given, the item is then moved before the sibling that follows
        /// it in kit order. Returns null, with nothing changed, when there is no
        /// ProposalConfiguration.
        /// </summary>
        private TreeStructureItem<ConfigurationItem> AddComponentToProposalConfiguration(TreeStructureItem<ConfigurationItem> parentProposalConfigurationTreeItem, TreeStructureItem<ConfigurationItem> localConfigurationTreeItem, int? sequentialNumberFromConstructionKit)
        {
            if (ProposalConfiguration == null)
                return null;

            var proposalConfigurationTreeItem = new TreeStructureItem<ConfigurationItem>(ProposalConfiguration);
            proposalConfigurationTreeItem.Value = localConfigurationTreeItem.Value.Clone();
            // Must run before AssignLocalAttributes and the calculation data steps below, because
            // they stamp or store this ComponentID.
            AssignComponentID(proposalConfigurationTreeItem.Value);

            FillElementMissingData(proposalConfigurationTreeItem.Value.Element);

            // InternalProposalID has to be set before AssignLocalAttributes, which copies it onto
            // every local attribute.
            proposalConfigurationTreeItem.Value.InternalProposalID = parentProposalConfigurationTreeItem.Value.InternalProposalID;
            proposalConfigurationTreeItem.Value.Proposal = parentProposalConfigurationTreeItem.Value.Proposal;
            AssignLocalAttributes(localConfigurationTreeItem.Value, proposalConfigurationTreeItem.Value);
            // Flags are taken from the element after FillElementMissingData, not from the clone.
            proposalConfigurationTreeItem.Value.MultipleCallableFlags = proposalConfigurationTreeItem.Value.Element.MultipleCallableFlags;
            ProposalConfiguration.Insert(proposalConfigurationTreeItem, parentProposalConfigurationTreeItem, TreeStructureItemInsertMode.AddChild);
            proposalConfigurationTreeItem.Value.ParentID = parentProposalConfigurationTreeItem.Value.ComponentID;
            // Marks the new item Added, so status reports built for it later classify it as
            // AddedByLogic.
            proposalConfigurationTreeItem.Value.MarkAsAdded();
            //Wenn das Element in der Stückliste vorkommt, überspringe alle Elemente vorher.
            if (sequentialNumberFromConstructionKit != null)
            {
                //find next new child item to insert before if set!
                var nextConfigurationTreeItem = FindNextConfigurationTreeItemByConstructionKit(parentProposalConfigurationTreeItem, sequentialNumberFromConstructionKit);
                // Null when no sibling has a higher sequential number; the item then stays last.
                if (nextConfigurationTreeItem != null)
                {
                   ProposalConfiguration.MoveTo(proposalConfigurationTreeItem, nextConfigurationTreeItem, TreeStructureItemInsertMode.Before);
                }
            }

            // Registering the new item, or replacing an older entry with it, lets ReGenerate's
            // later lookups and the duplicate check find the generated item instead of a deleted
            // one.
            if (proposalConfigurationTreeItem.Value.MasterStructureItemID != null)
            {
                if (HashtableStartProposalConfigurationTreeItems.ContainsKey(proposalConfigurationTreeItem.Value.MasterStructureItemID))
                {
                    HashtableStartProposalConfigurationTreeItems[proposalConfigurationTreeItem.Value.MasterStructureItemID] = proposalConfigurationTreeItem;
                }
                else
                {
                    HashtableStartProposalConfigurationTreeItems.Add(proposalConfigurationTreeItem.Value.MasterStructureItemID, proposalConfigurationTreeItem);
                }
            }

            // Replaces the cloned calculation data with an empty collection. AssignCalculationData
            // then creates one fresh item with its own ID instead of sharing the local one.
            proposalConfigurationTreeItem.Value.ConfigCalculationData = new ConfigCalculationData();
            AssignCalculationData(localConfigurationTreeItem.Value, proposalConfigurationTreeItem.Value);
            AssignSpecializedDescriptions(localConfigurationTreeItem.Value, proposalConfigurationTreeItem.Value);

            return proposalConfigurationTreeItem;
        }

        /// <summary>
        /// Physically removes the items collected during Generate, ReGenerate or the duplicate
        /// check, except a root item. It does nothing before either run has created the list, or
        /// when there is no ProposalConfiguration.
        /// </summary>
        public void RemoveDeletedTreeItemsFromTreeStructure()
        {
            if (_deletedConfigurationTreeItems == null)
            {
                return;
            }
            for (int i = 0; i < _deletedConfigurationTreeItems.Count; i++)
            {
                var configurationTreeItem = _deletedConfigurationTreeItems[i];
                if (!configurationTreeItem.IsRoot)
                {
                    ProposalConfiguration?.Delete(configurationTreeItem);
                }
            }
        }

        /// <summary>
        /// Unlike Generate, it clears nothing up front. It starts from the first child of the
        /// construction kit root and lets ReGenerateConstructionKitItem decide per kit item whether
        /// to update, add or delete. The whole pass is timed under the name "Regenerate".
        /// </summary>
        public void ReGenerate()
        {
            using (new DebugStopWatch("Regenerate"))
            {
                _deletedConfigurationTreeItems = new List<TreeStructureItem<ConfigurationItem>>();
                _statusReportItemInfos = new List<StatusReportItemInfo>();
                _guidsForComponentIDs = null;
                if (ConstructionKit.Root.RootTreeItem.HasChildren)
                {
                    ReGenerateConstructionKitItem(ConstructionKit.Root.RootTreeItem.Children[0]);
                }
            }
        }

        /// <summary>
        /// Handles one construction kit item and then its children, pairing local and proposal
        /// items by the kit item's MasterStructureItemID. Both present: the proposal item is
        /// updated when editable. Only local: it is added under the matching proposal parent. Only
        /// proposal: it is deleted unless it was made manually or is released. Neither: nothing
        /// happens. Parents are handled before children, so a parent added here is found by its
        /// children's parent search.
        /// </summary>
        private void ReGenerateConstructionKitItem(TreeStructureItem<ConstructionKitItem> constructionKitTreeItem)
        {
            var masterStructureItemID = constructionKitTreeItem.Value.MasterStructureItemID;
            // The Hashtable indexer returns null for a missing key, which selects the cases below.
            var localConfigurationTreeItem = HashtableLocalConfigurationTreeItems[masterStructureItemID] as TreeStructureItem<ConfigurationItem>;
            var proposalConfigurationTreeItem = HashtableStartProposalConfigurationTreeItems[masterStructureItemID] as TreeStructureItem<ConfigurationItem>;

            // The kit root always maps to the start item, whatever the hashtable holds for its ID.
            if (constructionKitTreeItem.Value.ParentItemID == null)
            {
                //This is the root item, so the proposal configuration root item is found
                proposalConfigurationTreeItem = _startProposalConfigurationTreeItem;
            }

            if (localConfigurationTreeItem != null && proposalConfigurationTreeItem != null)
            {
                if (IsEditingOfComponentAllowed(proposalConfigurationTreeItem.Value))
                {
                    AssignValuesFromStructureItemLogic(localConfigurationTreeItem.Value, proposalConfigurationTreeItem.Value);
                    if (proposalConfigurationTreeItem.Value.HasConfigurator)
                    {
                        // An item with a configurator gets the None validity instead of null after
                        // its values are refreshed.
                        if (proposalConfigurationTreeItem.Value.ConfiguratorValidity == null)
                            proposalConfigurationTreeItem.Value.ConfiguratorValidity = ConfiguratorValidityStatus.None;
                    }
                    BuildStatusReportItem(proposalConfigurationTreeItem);
                }
            }

            if (localConfigurationTreeItem != null && proposalConfigurationTreeItem == null)
            {
                // Searches the start branch breadth-first for an item whose MasterStructureItemID
                // equals that of the local parent; the first match becomes the parent.
                var parentProposalConfigurationTreeItem = localConfigurationTreeItem.Parent == null
                    ? _startProposalConfigurationTreeItem
                    : _startProposalConfigurationTreeItem.FindInBreadth(treeitem =>
                        treeitem.Value.MasterStructureItemID == localConfigurationTreeItem.Parent.Value.MasterStructureItemID);
                // Without a matching parent in the proposal, the new item goes directly below the
                // start item.
                if (parentProposalConfigurationTreeItem == null)
                    parentProposalConfigurationTreeItem = _startProposalConfigurationTreeItem;

                if (IsEditingOfComponentAllowed(parentProposalConfigurationTreeItem.Value)
                   && !IsElementLocked(localConfigurationTreeItem.Value.Element))
                {
                    // Passing the kit's sequential number places the new item among its siblings
                    // in construction kit order.
                    proposalConfigurationTreeItem = AddComponentToProposalConfiguration(parentProposalConfigurationTreeItem, localConfigurationTreeItem, constructionKitTreeItem.Value.SequentialNumber);
                    if (proposalConfigurationTreeItem != null)
                    {
                        BuildStatusReportItem(proposalConfigurationTreeItem);
                    }
                }
            }

            if (localConfigurationTreeItem == null && proposalConfigurationTreeItem != null)
            {
                // Manually created components are never removed by regeneration, and neither are
                // released or technical-OK ones.
                if (proposalConfigurationTreeItem.Value.Origin != ConfigurationItemOrigins.Manually && IsEditingOfComponentAllowed(proposalConfigurationTreeItem.Value))
                {
                    DeleteConfigurationItemRecursive(proposalConfigurationTreeItem, true);
                }
            }

            for (int i = 0; i < constructionKitTreeItem.Children.Count; i++)
            {
                ReGenerateConstructionKitItem(constructionKitTreeItem.Children[i]);
            }
        }

        /// <summary>
        /// A null element counts as not locked.
        /// </summary>
        private bool IsElementLocked(Element element)
        {
            return element != null && element.Flag2_WithGeneralLock;
        }

        /// <summary>
        /// A component may be edited unless its edit state is released or technical OK, whether set
        /// on itself or inherited.
        /// </summary>
        private bool IsEditingOfComponentAllowed(ConfigurationItem proposalConfigurationItem)
        {
            return !proposalConfigurationItem.IsEditStateReleasedOrTechnicalOkInherited;
        }
        /// <summary>
        /// Among the children of the parent, finds the one whose construction kit item has the
        /// smallest sequential number still greater than the given one. For example, new number 30
        /// with siblings at 10, 40, 20 and 35 returns the sibling at 35. Children without a kit
        /// item are ignored, and a null input number matches nothing, because lifted comparisons
        /// with null are false.
        /// </summary>
        private TreeStructureItem<ConfigurationItem> FindNextConfigurationTreeItemByConstructionKit(TreeStructureItem<ConfigurationItem> proposalParentConfigurationTreeItem, int? sequentialNumberOfNewConstructionKitItem)
        {
            TreeStructureItem<ConfigurationItem> result = null;
            int? lastSequentialNumber = int.MaxValue;
            for (int i = 0; i < proposalParentConfigurationTreeItem.Children.Count; i++)
            {
                var childItem = proposalParentConfigurationTreeItem.Children[i];
                ConstructionKitItem constructionKitItem = null;
                if (childItem.Value.MasterStructureItemID != null)
                {
                    if (HashtableConstructionKitItems.ContainsKey(childItem.Value.MasterStructureItemID))
                    {
                        constructionKitItem = HashtableConstructionKitItems[childItem.Value.MasterStructureItemID] as ConstructionKitItem;
                    }
                }
                if (constructionKitItem != null &&
                    constructionKitItem.SequentialNumber > sequentialNumberOfNewConstructionKitItem &&
                    constructionKitItem.SequentialNumber < lastSequentialNumber)
                {
                    lastSequentialNumber = constructionKitItem.SequentialNumber;
                    result = childItem;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the named properties from the local item to the proposal item by reflection,
        /// while property change notifications are suspended. QuantityTotal and the two value
        /// source properties are never copied. A name that is not a public ConfigurationItem
        /// property is skipped. A property whose value source on the proposal is Manually is left
        /// untouched. When checkLogicValueSource is true, each written property is also marked as
        /// coming from Logic.
        /// </summary>
        private void AssignChangedPropertiesForConfigurationItem(List<string> changedPropertyNames,
            ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem, bool checkLogicValueSource)
        {
            proposalConfigurationItem.SetSuspendingPropertyChanged(true);
            foreach (var propertyName in changedPropertyNames)
            {
                if (propertyName == nameof(ConfigurationItem.QuantityTotal)
                    || propertyName == nameof(ConfigurationItem.BoolsValueSource)
                    || propertyName == nameof(ConfigurationItem.ValueSources))
                    continue;
                var propertyInfo = typeof(ConfigurationItem).GetProperty(propertyName);
                if (propertyInfo != null)
                {
                    var value = propertyInfo.GetValue(localConfigurationItem);
                    if (ConfigurationItemHelper.GetValueSourceFromConfigurationItemProperty(proposalConfigurationItem, propertyName) !=
                        PropertyValueSource.Manually)
                    {
                        // Flags go through a helper that keeps the proposal's manual pricing item
                        // setting while taking the other flags.
                        if (propertyName == nameof(ConfigurationItem.Flags))
                        {
                            ConfigurationItemHelper.AssignFlagsPreservingManualPricingItem(proposalConfigurationItem, value as string);
                        }
                        else if (propertyName == nameof(ConfigurationItem.GroupCharacteristics) && localConfigurationItem.GroupCharacteristics != null)
                        {
                            // GroupCharacteristics are handled per position, using the 1-based
                            // index as a string key. With the logic check, only positions the
                            // local item marks as Logic are copied, and positions set manually on
                            // the proposal are kept. For example, if local position 2 is Logic and
                            // proposal position 2 is Manually, nothing changes at position 2.
                            for (var i = 1; i <= localConfigurationItem.GroupCharacteristics.Length; i++)
                            {
                                var indexString = i.ToString();
                                if (!checkLogicValueSource ||
                                    (localConfigurationItem.GroupCharacteristicsValueSourceField[indexString] ==
                                     PropertyValueSource.Logic))
                                {
                                    if (proposalConfigurationItem.GroupCharacteristicsValueSourceField[indexString] !=
                                        PropertyValueSource.Manually)
                                    {
                                        proposalConfigurationItem.GroupCharacteristicsField[indexString] =
                                            localConfigurationItem.GroupCharacteristicsField[indexString];
                                        if (checkLogicValueSource)
                                            proposalConfigurationItem.GroupCharacteristicsValueSourceField[indexString] =
                                                PropertyValueSource.Logic;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The pricing item flag is handed to a helper before the plain
                            // reflection set below also writes it.
                            if (propertyName == "IsPricingItem")
                            {
                                ConfigurationItemHelper.AssignPricingItemFlagFromLocal(proposalConfigurationItem, localConfigurationItem);
                            }

                            propertyInfo.SetValue(proposalConfigurationItem, value);

                            if (checkLogicValueSource)
                            {
                                // Pricing item field names get the pricing item value source
                                // forced to Logic instead of a per-property source.
                                if (ConfigurationItemHelper.IsPricingItemSetFieldPropertyName(propertyName))
                                {
                                    ConfigurationItemHelper.ForcePricingItemValueSourceLogic(proposalConfigurationItem);
                                }
                                else
                                {
                                    ConfigurationItemHelper.SetValueSourceOnConfigurationItemProperty(proposalConfigurationItem, propertyName, PropertyValueSource.Logic);
                                }
                            }
                        }
                    }

                }
            }

            // QuantityTotal is recalculated through the tree whenever Quantity is among the names,
            // even if the Quantity itself was kept because it was manual.
            if (changedPropertyNames.Contains(nameof(ConfigurationItem.Quantity)))
            {
                ConfigurationItemHelper.ChangeQuantityTotal(proposalConfigurationItem.TreeItem);
            }

            proposalConfigurationItem.SetSuspendingPropertyChanged(false);
        }

        /// <summary>
        /// Applies one logic result to an existing proposal item. The changed names are the keys of
        /// the local item's original values, which are the properties the logic run changed, and
        /// they are taken before anything else is copied. Element-driven values are copied first,
        /// so logic changes written afterwards win over them. Varfields, local attributes,
        /// calculation data, custom definition values and specialized descriptions follow. All of
        /// it is bracketed by BeginUpdate and EndUpdate on the tree item when there is one.
        /// </summary>
        private void AssignValuesFromStructureItemLogic(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            var changedPropertyNames = localConfigurationItem.ChangeTracker.OriginalValues.Keys.ToList();

            proposalConfigurationItem.TreeItem?.BeginUpdate();
            AssignPropertiesFromExchangedElement(localConfigurationItem, proposalConfigurationItem);
            AssignChangedPropertiesForConfigurationItem(changedPropertyNames, localConfigurationItem, proposalConfigurationItem, true);
            foreach (var localComponentVarfield in localConfigurationItem.ComponentVarfields)
            {
                // Only varfields added by the logic run are copied. A proposal varfield of the
                // same type is reused, otherwise one is created with the proposal's ComponentID.
                if (localComponentVarfield.State() == ObjectState.Added)
                {
                    var proposalComponentVarfield = proposalConfigurationItem.ComponentVarfields.FirstOrDefault(item => item.VarFieldType == localComponentVarfield.VarFieldType);
                    if (proposalComponentVarfield == null)
                    {
                        proposalComponentVarfield = new ComponentVarField { ComponentID = proposalConfigurationItem.ComponentID, VarFieldType = localComponentVarfield.VarFieldType };
                        proposalConfigurationItem.ComponentVarfields.Add(proposalComponentVarfield);
                    }
                    proposalComponentVarfield.VarFieldData = localComponentVarfield.VarFieldData;
                }
            }

            AssignLocalAttributes(localConfigurationItem, proposalConfigurationItem);
            AssignCalculationData(localConfigurationItem, proposalConfigurationItem);

            AssignCustomDefinitionValues(localConfigurationItem, proposalConfigurationItem);
            AssignSpecializedDescriptions(localConfigurationItem, proposalConfigurationItem);
            proposalConfigurationItem.TreeItem?.EndUpdate();

        }

        /// <summary>
        /// Runs only when the local item points to a different element than the proposal item,
        /// meaning the logic exchanged the element. A blank item, with changes accepted and
        /// tracking switched on, is initialized from the new element. Every property that
        /// initialization sets therefore shows up as changed. Those property names are then copied
        /// from the local item to the proposal without marking them as Logic.
        /// </summary>
        private void AssignPropertiesFromExchangedElement(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            if (localConfigurationItem.InternalElementID == proposalConfigurationItem.InternalElementID &&
                localConfigurationItem.ElementID == proposalConfigurationItem.ElementID)
                return;
            var comparisonConfigurationItem = new ConfigurationItem();
            comparisonConfigurationItem.AcceptChanges();
            comparisonConfigurationItem.SetChangeTrackingEnabled(true);

            comparisonConfigurationItem.Initialize(localConfigurationItem.Element, _identityService.LoginLanguage, true);

            // Custom values of the element are applied to the blank item too, so properties set by
            // them are included in the names to copy.
            _customDefinitionsService.GetComponentCustomValues(comparisonConfigurationItem)
                    .InitializeFromElementCustomDefinitionValue(localConfigurationItem.Element);

            var changedPropertyNames = new List<string>();
            foreach (var key in comparisonConfigurationItem.ChangeTracker.OriginalValues.Keys)
            {
                changedPropertyNames.Add(key);
            }

            if (changedPropertyNames.Any())
            {
                AssignChangedPropertiesForConfigurationItem(changedPropertyNames, localConfigurationItem, proposalConfigurationItem, false);
            }
            // Completes the element data of the proposal item once the new values are in place.
            FillElementMissingData(proposalConfigurationItem.Element);
        }

        /// <summary>
        /// Brings the proposal item's local attributes in line with the local item. Nothing happens
        /// when the local item has none. Proposal attributes not loaded yet are read from the
        /// repository first, so the merge does not create duplicates of stored rows.
        /// </summary>
        private void AssignLocalAttributes(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            if (!localConfigurationItem.LocalAttributes.Any())
            {
                return;
            }
            if (proposalConfigurationItem.LocalAttributes == null)
            {
                _identityService.Repository<IConfigurationRepository>().LoadLocalAttributes(proposalConfigurationItem);
            }

            MergeLocalAttributesFromLocalConfiguration(localConfigurationItem, proposalConfigurationItem);

            if (proposalConfigurationItem.LocalAttributes != null)
            {
                foreach (var localAttribute in proposalConfigurationItem.LocalAttributes)
                {
                    // Merged and newly created attributes are stamped with the proposal's keys,
                    // whatever component they were copied from.
                    localAttribute.ComponentID = proposalConfigurationItem.ComponentID;
                    localAttribute.InternalProposalID = proposalConfigurationItem.InternalProposalID;
                    // An attribute that was only just created and carries no value is accepted, so
                    // it leaves the Added state.
                    if (localAttribute.State() == ObjectState.Added && string.IsNullOrEmpty(localAttribute.AttributeValue))
                    {
                        localAttribute.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Merges local attributes into the proposal item's attributes by LocalAttributeID,
        /// creating the collection if needed. Attributes without a value source only refresh
        /// proposal attributes that also have none. Attributes from Logic or Script with a
        /// non-empty value are created or overwritten unless the proposal copy is Manually or
        /// Script. All others, and attributes with an empty value, are ignored.
        /// </summary>
        internal static void MergeLocalAttributesFromLocalConfiguration(ConfigurationItem localConfigurationItem,
            ConfigurationItem proposalConfigurationItem)
        {
            if (proposalConfigurationItem.LocalAttributes == null)
                proposalConfigurationItem.LocalAttributes = new LocalAttributes();

            foreach (var localAttributeFromLocalConfiguration in localConfigurationItem.LocalAttributes)
            {
                var valueSource = localAttributeFromLocalConfiguration.PropertyValueSource;
                if (IsMasterDataDefault(valueSource))
                {
                    RefreshUnsourcedProposalDefault(proposalConfigurationItem, localAttributeFromLocalConfiguration);
                    continue;
                }

                if (!string.IsNullOrEmpty(localAttributeFromLocalConfiguration.AttributeValue))
                {
                    if (valueSource == PropertyValueSource.Logic ||
                        valueSource == PropertyValueSource.Script)
                    {
                        var proposalLocalAttribute = proposalConfigurationItem.LocalAttributes.FirstOrDefault(
                            item => item.LocalAttributeID == localAttributeFromLocalConfiguration.LocalAttributeID);
                        if (proposalLocalAttribute == null)
                        {
                            proposalLocalAttribute = new LocalAttribute
                            {
                                LocalAttributeID =
                                    localAttributeFromLocalConfiguration.LocalAttributeID,
                                VariableDataType =
                                    localAttributeFromLocalConfiguration.VariableDataType,
                                Unit = localAttributeFromLocalConfiguration.Unit
                            };
                            proposalConfigurationItem.LocalAttributes.Add(proposalLocalAttribute);
                        }

                        if (proposalLocalAttribute.PropertyValueSource != PropertyValueSource.Manually
                         && proposalLocalAttribute.PropertyValueSource != PropertyValueSource.Script)
                        {
                            // The "<NULL>" marker is turned into a real null. For example, a Logic
                            // attribute with value "<NULL>" leaves the proposal attribute with a
                            // null value and the Logic source.
                            proposalLocalAttribute.AttributeValue =
                                localAttributeFromLocalConfiguration.AttributeValue == "<NULL>"
                                    ? null
                                    : localAttributeFromLocalConfiguration.AttributeValue;
                            proposalLocalAttribute.LocalAttributeValueID =
                                localAttributeFromLocalConfiguration.LocalAttributeValueID;
                            proposalLocalAttribute.PropertyValueSource = localAttributeFromLocalConfiguration.PropertyValueSource;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null or None value source means the value came from master data and was not set by
        /// logic, script or a user.
        /// </summary>
        private static bool IsMasterDataDefault(PropertyValueSource? valueSource)
        {
            return valueSource == null || valueSource == PropertyValueSource.None;
        }

        /// <summary>
        /// Updates value and value ID of an existing proposal attribute only when it also has no
        /// value source. A missing attribute is not created, and any sourced attribute is left
        /// alone. An empty local value becomes null.
        /// </summary>
        private static void RefreshUnsourcedProposalDefault(ConfigurationItem proposalConfigurationItem,
            LocalAttribute localAttributeFromLocalConfiguration)
        {
            var proposalAttribute = proposalConfigurationItem.LocalAttributes.FirstOrDefault(
                item => item.LocalAttributeID == localAttributeFromLocalConfiguration.LocalAttributeID);

            if (proposalAttribute == null || !IsMasterDataDefault(proposalAttribute.PropertyValueSource))
                return;

            proposalAttribute.AttributeValue = string.IsNullOrEmpty(localAttributeFromLocalConfiguration.AttributeValue)
                ? null
                : localAttributeFromLocalConfiguration.AttributeValue;
            proposalAttribute.LocalAttributeValueID = localAttributeFromLocalConfiguration.LocalAttributeValueID;
        }

        /// <summary>
        /// Merges the first local calculation data item into the proposal's first item, creating
        /// that item with a new GUID when the proposal has none. Only fields whose value differs
        /// are replaced. Each replacement updates the change-control fields with the current UTC
        /// time and the login user. For example, proposal "5" and local "5" are skipped, while
        /// local "&lt;NULL&gt;" against proposal "3" stores null. Nothing happens when the local
        /// item has no calculation data.
        /// </summary>
        private void AssignCalculationData(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            if (localConfigurationItem.ConfigCalculationData == null || !localConfigurationItem.ConfigCalculationData.Any())
            {
                return;
            }

            ConfigCalculationDataItem proposalConfigCalculationDataItem;
            if (proposalConfigurationItem.ConfigCalculationData.IsNullOrEmpty())
            {
                proposalConfigCalculationDataItem = new ConfigCalculationDataItem
                {
                    ComponentCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    ComponentID = proposalConfigurationItem.ComponentID,
                    ElementID = proposalConfigurationItem.ElementID
                };
                if (proposalConfigurationItem.ConfigCalculationData != null)
                {
                    proposalConfigurationItem.ConfigCalculationData.Add(proposalConfigCalculationDataItem);
                    // The new item is added and marked Added only when the collection exists.
                    proposalConfigCalculationDataItem.MarkAsAdded();
                }
            }
            else
            {
                // The existing first item is taken out and appended again, so it moves to the end
                // of the collection before its fields are updated.
                proposalConfigCalculationDataItem = proposalConfigurationItem.ConfigCalculationData[0];
                proposalConfigurationItem.ConfigCalculationData.Remove(proposalConfigCalculationDataItem);
                proposalConfigurationItem.ConfigCalculationData.Add(proposalConfigCalculationDataItem);
            }


            foreach (var field in localConfigurationItem.ConfigCalculationData[0].CalculationFields.Values)
            {
                string fieldName = field.FieldName;
                var proposalField = proposalConfigCalculationDataItem.CalculationFields[fieldName];
                // Only fields whose value differs are replaced, so the change-control fields are
                // stamped only when something really changed. field.Value may be null here.
                if (proposalField?.Value == null || !proposalField.Value.Equals(field.Value))
                {
                    proposalField = new CalculationField(fieldName, field.DataType, null);
                    proposalConfigCalculationDataItem.CalculationFields[fieldName] = proposalField;

                    proposalField.Value = "<NULL>".Equals(field.Value) ? null : field.Value;
                    SqlCoreStartupInfo.AssignChgControlFields(proposalConfigCalculationDataItem, DateTime.UtcNow, _identityService.LoginUserID);
                }
            }
        }

        /// <summary>
        /// Transfers custom definition values the logic changed or deleted onto the proposal item
        /// through its custom values object from the service. Unchanged and added local values are
        /// not transferred. A property whose value source on the proposal is Manually is skipped. A
        /// deleted value clears the property, and a modified one is written with the Logic source.
        /// </summary>
        private void AssignCustomDefinitionValues(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            if (localConfigurationItem.CustomDefinitionValues == null ||
                localConfigurationItem.CustomDefinitionValues.Any() == false)
            {
                return;
            }

            var componentCustomCustomDefinitionValueDefinitions =
                    this._customDefinitionsService.GetComponentCustomValues(
                            proposalConfigurationItem);


            foreach (var componentCustomDefinitionValueItem in localConfigurationItem.CustomDefinitionValues)
            {
                if (componentCustomDefinitionValueItem.ChangeTracker.State == ObjectState.Modified||
                    componentCustomDefinitionValueItem.ChangeTracker.State == ObjectState.Deleted
                    )
                {
                    string customPropertyName = componentCustomDefinitionValueItem.ComponentCustomDefinitionItem.CustomPropertyName;
                    var propertyValueSources = componentCustomCustomDefinitionValueDefinitions.PropertyValueSources;
                    if (propertyValueSources?.ContainsKey(customPropertyName) == true &&
                        propertyValueSources[customPropertyName] == PropertyValueSource.Manually) continue;

                    if (componentCustomDefinitionValueItem.ChangeTracker.State == ObjectState.Deleted)
                    {
                        componentCustomCustomDefinitionValueDefinitions[customPropertyName] = null;
                    }
                    else
                    {
                        componentCustomCustomDefinitionValueDefinitions.AssignValue(customPropertyName,
                            componentCustomDefinitionValueItem.StringValue,
                            PropertyValueSource.Logic);

                    }
                }
            }
        }

        /// <summary>
        /// Compares the named properties of two items and returns false at the first difference.
        /// Null and the empty string count as equal in either direction, so null against "" and ""
        /// against null both match. Other values use Equals, so "a" differs from "A". An empty list
        /// of names returns true.
        /// </summary>
        public static bool HasEqualProperties(ConfigurationItem sourceItem, ConfigurationItem destItem,
                                              params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                var sourceValue = sourceItem.GetPropertyValue(propertyName);
                var destValue = destItem.GetPropertyValue(propertyName);
                if (sourceValue == null)
                {
                    if (destValue is string s && String.IsNullOrEmpty(s))
                        destValue = null;
                    if (destValue != null)
                        return false;
                }
                else
                {
                    if (destValue == null && sourceValue.Equals(String.Empty))
                        destValue = String.Empty;
                    if (!sourceValue.Equals(destValue))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the ConfigurationItem children made by Logic or Script whose MasterStructureItemID
        /// belongs to the construction kit, depth first. A non-released item returns false after
        /// its children have been checked. For a released item with no true result below, another
        /// item with the same ID but a different ComponentID is searched in the start branch and
        /// compared through the CompareWithReleasedComponent program event. A reported difference
        /// keeps the duplicate and returns true. An equal result deletes the duplicate with a
        /// status entry.
        /// </summary>
        private bool CompareAndDeleteComponentsEqualToReleasedComponents(ConfigurationItem checkConfigurationItem, Hashtable allMasterStructureItemIDsOfConstructionKit)
        {
            bool componentWasMatching = false;
            if (checkConfigurationItem.Children != null)
                foreach (var childItem in checkConfigurationItem.Children)
                {
                    if (childItem.Origin != ConfigurationItemOrigins.Logic
                        && childItem.Origin != ConfigurationItemOrigins.Script)
                    {
                        continue;
                    }
                    if (childItem.MasterStructureItemID != null)
                    {
                        // Hashtable.Contains checks the keys, which are the MasterStructureItemIDs
                        // of the construction kit items.
                        if (allMasterStructureItemIDsOfConstructionKit.Contains(childItem.MasterStructureItemID.Value)
                            && CompareAndDeleteComponentsEqualToReleasedComponents(childItem, allMasterStructureItemIDsOfConstructionKit))
                        {
                            componentWasMatching = true;
                        }
                    }
                }

            if (!checkConfigurationItem.IsEditStateReleasedOrTechnicalOkInherited)
                return false;
            if (!componentWasMatching)
            {
                var duplicateConfigurationItem = _startProposalConfigurationTreeItem.FindInDepth(item =>
                    item.MasterStructureItemID == checkConfigurationItem.MasterStructureItemID && item.ComponentID != checkConfigurationItem.ComponentID);

                if (duplicateConfigurationItem != null)
                {
                    // The released item's local attributes are loaded before the comparison when
                    // they are not present yet.
                    if (checkConfigurationItem.LocalAttributes == null)
                        DataAccess.Persistence.SqlClient.Configuration.ConfigurationItemHelper.LoadLocalAttributes(checkConfigurationItem, _identityService.ToCoreStartupInfo());
                    var compareWithReleasedComponentArgs =
                        new CompareWithReleasedComponentArgs(duplicateConfigurationItem,
                            checkConfigurationItem);

                    CompareWithReleasedComponentReturnArgs compareWithReleasedComponentReturnArgs;
                    _programEventService.CompareWithReleasedComponent(compareWithReleasedComponentArgs,
                        out compareWithReleasedComponentReturnArgs);
                    // Only an explicit IsEqual of false counts as a difference. Null return args
                    // are treated like equal, so the duplicate is deleted.
                    if (compareWithReleasedComponentReturnArgs?.IsEqual == false)
                    {
                        componentWasMatching = true;
                    }
                    // A duplicate without a tree item can be neither deleted nor shown, so the
                    // result is returned as it stands.
                    if (duplicateConfigurationItem.TreeItem == null)
                    {
                        return componentWasMatching;
                    }
                    if (!componentWasMatching)
                    {
                        // The status message uses the same tree item after marking, because it
                        // stays in the tree until RemoveDeletedTreeItemsFromTreeStructure.
                        DeleteConfigurationItemRecursive(duplicateConfigurationItem.TreeItem, true);
                        ShowConfiguratorStatusOnClient("DuplicateOfReleasedComponentDeleted", duplicateConfigurationItem.TreeItem);
                    }
                    else
                    {
                        ShowConfiguratorStatusOnClient("DuplicatedReleasedComponent", duplicateConfigurationItem.TreeItem);
                    }
                }
            }
            return componentWasMatching;
        }

        /// <summary>
        /// Runs only with the ignore-released setting on. The collected report entries are cleared
        /// first, so only entries from this check are appended to the caller's list. Entries are
        /// created only when MustCreateStatusReport is set.
        /// </summary>
        public void CheckDuplicatesOfReleasedComponents(List<StatusReportItemInfo> statusReportItemInfos)
        {
            if (_isReleasedComponentIgnoredForRegeneration)
            {
                _statusReportItemInfos?.Clear();
                CompareAndDeleteComponentsEqualToReleasedComponents(_startProposalConfigurationTreeItem.Value, HashtableConstructionKitItems);
                if (_statusReportItemInfos != null)
                {
                    statusReportItemInfos.AddRange(_statusReportItemInfos);
                }
            }
        }

        /// <summary>
        /// Sends a message and tree item to the client status callback; it does nothing when no
        /// callback was supplied.
        /// </summary>
        public void ShowConfiguratorStatusOnClient(string message, TreeStructureItem<ConfigurationItem> configurationTreeItem)
        {
            _showConfiguratorStatusOnClient?.Invoke(null, message, configurationTreeItem, null, null);
        }

        /// <summary>
        /// Returns the collected list itself, not a copy. Generate and ReGenerate later replace the
        /// field with a new list, but CheckDuplicatesOfReleasedComponents clears the current one,
        /// which would also empty a list returned earlier.
        /// </summary>
        public List<StatusReportItemInfo> BuildStatusReport()
        {
            return _statusReportItemInfos;
        }

        /// <summary>
        /// Adds an entry to this run's list only when status reports were requested.
        /// </summary>
        private void BuildStatusReportItem(TreeStructureItem<ConfigurationItem> configurationTreeItem)
        {
            if (MustCreateStatusReport)
            {
                BuildStatusReportItem(_statusReportItemInfos, configurationTreeItem);
            }
        }

        /// <summary>
        /// Appends one entry describing what happened to the item. The state is read from the item
        /// unless one is passed. Added and Deleted give AddedByLogic and DeletedByLogic. Any other
        /// state gives ChangedQuantity only when Quantity has an original value; otherwise nothing
        /// is added. For example, a Modified item with original quantity 2 and current quantity 5
        /// yields old 2 and new 5. Null list or item adds nothing.
        /// </summary>
        public static void BuildStatusReportItem(List<StatusReportItemInfo> statusReportItemInfos, TreeStructureItem<ConfigurationItem> configurationTreeItem, ObjectState? objectState = null)
        {
            StatusReportItemInfo statusReportItemInfo = null;
            if (statusReportItemInfos == null)
            {
                return;
            }
            if (configurationTreeItem == null)
            {
                return;
            }
            if (objectState == null)
                objectState = configurationTreeItem.Value.State();
            if (objectState != null)
            {
                switch (objectState)
                {
                    case ObjectState.Added:
                        statusReportItemInfo = new StatusReportItemInfo { Type = StatusReportItemType.AddedByLogic };
                        break;
                    case ObjectState.Deleted:
                        statusReportItemInfo = new StatusReportItemInfo { Type = StatusReportItemType.DeletedByLogic };
                        break;
                    default:
                    {
                        if (configurationTreeItem.Value.ChangeTracker.OriginalValues.ContainsKey(
                            nameof(ConfigurationItem.Quantity)))
                        {
                            // The cast requires the tracked original quantity to be a double or
                            // null.
                            statusReportItemInfo =
                                new StatusReportItemInfo {
                                    Type = StatusReportItemType.ChangedQuantity,
                                    OldQuantity =
                                    (double?)configurationTreeItem.Value.ChangeTracker
                                        .OriginalValues[
                                            nameof(ConfigurationItem
                                                .Quantity)],
                                    NewQuantity = configurationTreeItem.Value.Quantity };
                        }

                        break;
                    }
                }
            }

            if (statusReportItemInfo != null)
            {
                statusReportItemInfo.ChangedComponentID = configurationTreeItem.Value.ComponentID;
                statusReportItemInfo.Position = configurationTreeItem.PathAsString;
                // The substituted description is preferred, with the plain description used when
                // it is null or empty.
                statusReportItemInfo.Description =
                    String.IsNullOrEmpty(configurationTreeItem.Value.SubstitutedDescription)
                        ? configurationTreeItem.Value.Description
                        : configurationTreeItem.Value.SubstitutedDescription;
                statusReportItemInfo.CatalogueID = configurationTreeItem.Value.CatalogueID;
                statusReportItemInfo.ElementID = configurationTreeItem.Value.ElementID;
                statusReportItemInfo.Origin = configurationTreeItem.Value.Origin;
                statusReportItemInfos.Add(statusReportItemInfo);
            }
        }

        /// <summary>
        /// Saves or clears, per language, the specialized descriptions the logic changed on the
        /// local item. An empty description clears the language, and any other value is saved. A
        /// status report entry is added for the proposal tree item for every changed entry, before
        /// the save is tried. Failures, both returned errors and exceptions, are only written to
        /// the console, and the loop goes on with the next entry.
        /// </summary>
        private void AssignSpecializedDescriptions(ConfigurationItem localConfigurationItem, ConfigurationItem proposalConfigurationItem)
        {
            if (localConfigurationItem.Dictionary == null || !localConfigurationItem.Dictionary.Any())
                return;
            foreach (var dictionaryEntry in localConfigurationItem.Dictionary)
            {
                if (dictionaryEntry.State() != ObjectState.Unchanged)
                {
                    CoreErrorInfo coreErrorInfo = null;
                    if (proposalConfigurationItem.TreeItem != null)
                    {
                        BuildStatusReportItem(proposalConfigurationItem.TreeItem);
                    }
                    try
                    {
                        if (string.IsNullOrEmpty(dictionaryEntry.Description))
                        {
                            _configurationService.ClearSpecializedDescription(
                                ProposalConfiguration,
                                proposalConfigurationItem.ComponentID,
                                dictionaryEntry.Language);
                        }
                        else
                        {

                            _configurationService.SaveSpecializedDescription(
                                ProposalConfiguration,
                                proposalConfigurationItem.ComponentID,
                                dictionaryEntry.Language,
                                dictionaryEntry.Description,
                                out coreErrorInfo);
                        }
                    }
                    catch (Exception exception)
                    {
                        coreErrorInfo = new CoreErrorInfo(exception);
                    }

                    if (coreErrorInfo != null)
                    {
                        System.Console.WriteLine("Error assigning specialized description: " + coreErrorInfo.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Fills in element data a clone or exchanged element may lack. Varfields and dictionary
        /// are taken from the construction kit element with the same InternalElementID, and the
        /// description falls back to the basic language. Attribute definitions and custom
        /// definition values are loaded when null, and calculation data is reloaded for priced
        /// elements. Each step checks for null first, so calling it again on a complete element
        /// does not reload the same data.
        /// </summary>
        private void FillElementMissingData(Element element)
        {
            if (element.ElementVarfields == null)
            {
                if (HashtableElementsFromConstructionKit.ContainsKey(element.InternalElementID))
                {
                    var elementFromConstructionKit = HashtableElementsFromConstructionKit[element.InternalElementID] as Element;
                    if (elementFromConstructionKit != null)
                    {
                        element.Dictionary = elementFromConstructionKit.Dictionary;
                        element.SetCurrentDictionaryEntry(_identityService.LoginLanguage);
                        element.ElementVarfields = elementFromConstructionKit.ElementVarfields;
                    }
                }
            }

            // When the login language has no description, the basic language's dictionary entry
            // becomes current instead.
            if (element.DescriptionInLoginLanguage.IsNullOrEmpty())
            {
                element.SetCurrentDictionaryEntry(_basicLanguage);
            }

            if (element.AttributeDefinitionValues == null)
            {
                ElementHelper.LoadAttributeDefinitionValues(element, _identityService.ToCoreStartupInfo());
            }

            // A priced element reloads its calculation data when none is present, or when a
            // reference date exists and falls before ValidFrom or after ValidTo of any loaded
            // item. Without a reference date only missing data triggers a load. An empty list is
            // set when the load returns nothing, so later checks see data as present.
            if
            (element.IsPriced
                // ReSharper disable ConstantConditionalAccessQualifier
                // ReSharper disable PossibleNullReferenceException
                && (element.StammCalculationDataItems == null
                   || element.StammCalculationDataItems.Any(
                          item =>
                          this._referenceDate != null && ((this._referenceDate < item.ValidFrom)
                                                          ||
                                                          (this._referenceDate > item.ValidTo))))
                )
            // ReSharper restore ConstantConditionalAccessQualifier
            {
                _identityService.Repository<IElementsRepository>().LoadStammCalculationItem(
                    element, this._referenceDate);
                if (element.StammCalculationDataItems == null)
                {
                    element.StammCalculationDataItems = new List<StammCalculationDataItem>();
                }
            }

            if (element.CustomDefinitionValues == null)
            {
                _identityService.Repository<IElementsRepository>().LoadCustomDefinitionValues(element);
            }
        }

        /// <summary>
        /// Tells whether the item was made by any version of the current configurator. Items
        /// without a version ID never match. All version IDs are loaded once and cached on the
        /// shared configurator item. When the configurator has no ID and no list exists, the result
        /// is false.
        /// </summary>
        private bool IsVersionOfCurrentConfigurator(ConfigurationItem configurationItem)
        {
            if (configurationItem == null || configurationItem.ConfiguratorVersionID == null)
            {
                return false;
            }

            if (_logicConfiguratorItem?.ConfiguratorID != null && _logicConfiguratorItem.AllConfiguratorVersionIDs == null)
            {
                _logicConfiguratorItem.AllConfiguratorVersionIDs = _identityService.Repository<IConfiguratorVersionsRepository>()
                    .Load(_logicConfiguratorItem.ConfiguratorID.Value).Select(item => item.ConfiguratorVersionID).ToList();
            }
            return _logicConfiguratorItem.AllConfiguratorVersionIDs != null && _logicConfiguratorItem.AllConfiguratorVersionIDs.Contains(configurationItem.ConfiguratorVersionID.Value);
        }
        /// <summary>
        /// Hands out component IDs from a pool that is refilled with as many GUIDs as the local
        /// configuration's Count whenever it is empty. For example, with a Count of 12, the
        /// thirteenth call in a run fetches a second batch of 12.
        /// </summary>
        private Guid GetNewComponentID()
        {
            if (_guidsForComponentIDs == null || _guidsForComponentIDs.Count == 0)
            {
                _guidsForComponentIDs =
                    DataRepository.Repository<ICoreUtilsRepository>()
                        .GetNewGuids(_localConfiguration.Count);
            }
            Guid guid = _guidsForComponentIDs[0];
            _guidsForComponentIDs.RemoveAt(0);
            return guid;
        }
        /// <summary>
        /// Gives the proposal item a new ComponentID and copies it to its varfields and custom
        /// definition values, each changed inside BeginUpdate and EndUpdate. After a clone they
        /// still carry the local component's ID.
        /// </summary>
        private void AssignComponentID(ConfigurationItem proposalConfigurationItem)
        {
            proposalConfigurationItem.ComponentID = GetNewComponentID();
            if (proposalConfigurationItem.ComponentVarfields !=null)
                foreach (var item in proposalConfigurationItem.ComponentVarfields)
                {
                    item.BeginUpdate();
                    item.ComponentID = proposalConfigurationItem.ComponentID;
                    item.EndUpdate();
                }

            if (proposalConfigurationItem.CustomDefinitionValues != null)
                foreach (var item in proposalConfigurationItem.CustomDefinitionValues)
                {
                    item.BeginUpdate();
                    item.ComponentID = proposalConfigurationItem.ComponentID;
                    item.EndUpdate();
                }
        }
    }
}
