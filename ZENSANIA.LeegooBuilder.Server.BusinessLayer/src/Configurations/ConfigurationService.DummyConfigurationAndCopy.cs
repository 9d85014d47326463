/*
 * Builds detached "dummy" configurations from selected tree items and copies per-item data
 * (descriptions, long texts, calculation data) onto newly inserted configuration items.
 * CreateDummyConfiguration clones the first selected item as root and recursively clones its
 * subtree. It then adds the other selected items not already present, renews their IDs, and prunes
 * branches with RemoveNotExplicitSelectedChildren. CopyAndInsertConfigurationItem clones an item
 * into a proposal's configuration, either as a root or relative to a reference node. The Copy*
 * helpers read from the item a dummy clone was made from and take new GUIDs from
 * ICoreUtilsRepository for each new entity.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

public partial class ConfigurationService : Automapper.ServiceWithIdentityCheck.ServiceBase, IConfigurationService
{
    #region Public operations

    /// <summary>
    /// Clones one source item, inserts the clone relative to referenceTreeNode with mode After, and
    /// then recurses over the source children, passing the new clone as their reference node so
    /// each subtree is rebuilt beneath its own copy.
    /// </summary>
    private void CreateDummyConfigurationItemsRek(Configuration configuration, TreeStructureItem<ConfigurationItem> itemToBeInserted, TreeStructureItem<ConfigurationItem> referenceTreeNode)
    {
        var configurationItemClone = itemToBeInserted.Value.Clone();

        var insertedNode = new TreeStructureItem<ConfigurationItem>(configuration, configurationItemClone);
        configuration.Insert(insertedNode, referenceTreeNode, TreeStructureItemInsertMode.After);

        foreach (var child in itemToBeInserted.Children)
        {
            CreateDummyConfigurationItemsRek(configuration, child, insertedNode);
        }
    }

    /// <summary>
    /// The first list element becomes the root of the new tree. An empty list yields an empty
    /// configuration still flagged as dummy. Further elements are only attached when they are not
    /// already reachable from that root.
    /// </summary>
    public Configuration CreateDummyConfiguration(List<TreeStructureItem<ConfigurationItem>> itemsToBeInserted)
    {
        var configuration = new Configuration
        {
            IsDummyConfiguration = true
        };

        if(!itemsToBeInserted.Any())
            return configuration;

        var rootNode = itemsToBeInserted.First();

        var configurationItemClone = rootNode.Value.Clone();

        var rootInsertedNode = new TreeStructureItem<ConfigurationItem>(configuration)
        {
            Value = configurationItemClone
        };
        // The root has no reference node to insert against, so it is appended directly to
        // RootTreeItem's children instead of going through Configuration.Insert.
        configuration.Root.RootTreeItem.Children.Add(rootInsertedNode);

        foreach (var child in rootNode.Children)
        {
            CreateDummyConfigurationItemsRek(configuration, child, rootInsertedNode);
        }


        foreach (var explicitRootNode in itemsToBeInserted.Skip(1))
        {
            // This check works because the clones still carry their source ComponentIDs at this
            // point; new IDs are only assigned in the loop below, so this match must run before
            // it.
            if(configuration.FindInBreadth(item => item.ComponentID == explicitRootNode.Value.ComponentID) != null)
                continue; // skip if already inserted by parent

            CreateDummyConfigurationItemsRek(configuration, explicitRootNode, rootInsertedNode);
        }

        // ParentID is read from the parent's current ComponentID. It ends up pointing at the
        // renewed ID only when the flat list visits a parent before its children.
        configuration.Root.RootTreeItem.GetFlatList().Skip(1).ForEach(item =>
        {
            // assign new ComponentID to all cloned items, but not the root item
            item.Value.ComponentID = Guid.NewGuid();
            item.Value.ParentID = item.Value.Parent?.ComponentID;
        });

        // Pruning runs after the ID renewal and matches clones through WasClonedFrom rather than
        // ComponentID, because the clones' own IDs no longer equal the source IDs.
        RemoveNotExplicitSelectedChildren(configuration, itemsToBeInserted);

        return configuration;
    }

    /// <summary>
    /// For each explicitly selected item that has selected items below it, keeps only the paths to
    /// those items and deletes its other descendants. An explicit item with no selected items below
    /// keeps its whole subtree. Example: source A with children B (holding C) and D, selection A
    /// and C: A, B and C with C's subtree stay, and D's branch is deleted.
    /// </summary>
    private void RemoveNotExplicitSelectedChildren(Configuration configuration, List<TreeStructureItem<ConfigurationItem>> explicitItems)
    {
        var explicitCloneItems = new List<TreeStructureItem<ConfigurationItem>>();
        foreach (var explicitItem in explicitItems)
        {
            // Each explicit source item is mapped to its clone by WasClonedFrom's ComponentID, so
            // this list keeps the order of explicitItems.
            explicitCloneItems.Add(configuration.FindInBreadth(item => item.Value.WasClonedFrom?.ComponentID == explicitItem.Value.ComponentID));
        }

        foreach (var explicitTreeItem in explicitCloneItems)
        {
            // Only the other explicit clones that IsChildOf reports under explicitTreeItem decide
            // what gets pruned. Without such items the branch is left untouched.
            var childrenOfExplicitTreeItem = explicitCloneItems.Where(item => item.IsChildOf(explicitTreeItem));

            if (childrenOfExplicitTreeItem.Any())
            {
                var treeItemsWhichShouldBeKept = new List<Guid>
                {
                    explicitTreeItem.Value.ComponentID
                };

                foreach (var childOfExplicitTreeItem in childrenOfExplicitTreeItem)
                {
                    // A selected descendant keeps its entire branch, so everything beneath it
                    // survives.
                    treeItemsWhichShouldBeKept.AddRange(childOfExplicitTreeItem.Branch().ToList().Select(item => item.ComponentID));

                    var parent = childOfExplicitTreeItem.Parent;

                    // Walks upward from the selected descendant and stops at explicitTreeItem,
                    // adding every intermediate ancestor so the path connecting the two is kept.
                    while (parent != explicitTreeItem)
                    {
                        treeItemsWhichShouldBeKept.Add(parent.Value.ComponentID);
                        parent = parent.Parent;
                    }
                }

                // The branch IDs are taken as a list before deleting and processed in reverse
                // order. Each item is then looked up again by ComponentID, because earlier
                // deletions change the tree.
                foreach (var componentID in explicitTreeItem.Branch().ToList().Select(item => item.ComponentID).Reverse())
                {
                    if (!treeItemsWhichShouldBeKept.Contains(componentID))
                    {
                        var item = configuration.FindInBreadth(item => item.Value.ComponentID == componentID);
                        configuration.Delete(item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clones and initializes the source value, then places it in the proposal's configuration.
    /// With a null referenceTreeNode it becomes a new top-level item; otherwise it is placed with
    /// insertMode. doNotInitialize is passed through to InitializeNewConfigurationItem, and the new
    /// node is returned.
    /// </summary>
    private TreeStructureItem<ConfigurationItem> CopyAndInsertConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> itemToBeInserted, TreeStructureItem<ConfigurationItem> referenceTreeNode, TreeStructureItemInsertMode insertMode, bool doNotInitialize = false)
    {
        var configurationItemClone = CloneAndInitializeConfigurationItem(itemToBeInserted.Value, proposal);
;

        if (referenceTreeNode == null)
        {
            // we are inserting the root ConfigurationItem
            var insertedNode = new TreeStructureItem<ConfigurationItem>(proposal.Configuration)
            {
                Value = configurationItemClone
            };
            proposal.Configuration.Root.RootTreeItem.Children.Add(insertedNode);
            InitializeNewConfigurationItem(insertedNode, proposal, doNotInitialize);
            return insertedNode;
        }
        else
        {
            var insertedNode = new TreeStructureItem<ConfigurationItem>(proposal.Configuration, configurationItemClone);
            proposal.Configuration.Insert(insertedNode, referenceTreeNode, insertMode);
            InitializeNewConfigurationItem(insertedNode, proposal, doNotInitialize);
            return insertedNode;
        }
    }


    /// <summary>
    /// When the source belongs to a dummy configuration, the data is loaded for the item it was
    /// cloned from, because the dummy clone has a renewed ComponentID. The destination always gets
    /// a fresh dictionary, even when nothing is loaded.
    /// </summary>
    private void CopySpecializedDescriptions(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem, bool isDummy = false)
    {
        var actualSourceConfigurationItem = sourceConfigurationItem;

        if (sourceConfigurationItem?.Value?.TreeItem?.Owner is Configuration { IsDummyConfiguration: true })
        {
            // We are in dummy configuration, copy from original item
            actualSourceConfigurationItem = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
        }

        // Load from database
        var dictionary = LoadDictionary(actualSourceConfigurationItem.Value.ComponentID);

        // Copy explicit
        destinationConfigurationItem.Value.Dictionary = new ComponentDictionary();

        // Get new guids from database
        var dictionaryIDs = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(dictionary.Count);
        // i walks the GUID list in step with the loaded entries; GetNewGuids was asked for exactly
        // dictionary.Count IDs, so each entry gets one.
        var i = 0;
        foreach (var componentDictionaryEntry in dictionary)
        {
            var newComponentDictionaryEntry = new ComponentDictionaryEntry
            {
                ComponentDescriptionID = dictionaryIDs[i],
                ConfigurationItem = destinationConfigurationItem.Value,
                Language = componentDictionaryEntry.Language,
                Description = componentDictionaryEntry.Description
            };

            newComponentDictionaryEntry.MarkAsAdded();
            destinationConfigurationItem.Value.Dictionary.Add(newComponentDictionaryEntry);
            // The flag is set only inside the loop, so an empty source dictionary leaves
            // HasSpecializedDescription as it was.
            destinationConfigurationItem.Value.HasSpecializedDescription = 1;

            // In dummy mode the copied entries stay in memory on the destination item and are not
            // saved through IdentityService.
            if (!isDummy)
            {
                IdentityService.Repository<IComponentDictionaryRepository>().Save(newComponentDictionaryEntry);
            }

            newComponentDictionaryEntry.Description = componentDictionaryEntry.Description; // This needs to be done again to make sure we also have arrived here in the list of PropertyChangedWithOriginalValue of the dictionary entry, otherwise it's not seen as changed
            i++;
        }
    }

    /// <summary>
    /// Copies the component texts in the document repository first, then rebuilds
    /// ComponentDocuments from the loaded long texts with new IDs. Unlike descriptions, every
    /// copied long text is saved immediately.
    /// </summary>
    private void CopySpecializedLongTexts(Proposal proposal, TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
    {
        var actualSourceConfigurationItem = sourceConfigurationItem;

        if (sourceConfigurationItem?.Value?.TreeItem?.Owner is Configuration { IsDummyConfiguration: true })
        {
            // We are in dummy configuration, copy from original item
            actualSourceConfigurationItem = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
        }

        // Copy the component texts
        _documentCreatorRepository.CopyComponentTexts(actualSourceConfigurationItem.Value.ComponentID, destinationConfigurationItem.Value.ComponentID);

        // Load from database
        var longTexts = LoadLongtexts(actualSourceConfigurationItem.Value.ComponentID);

        // Copy explicit
        destinationConfigurationItem.Value.ComponentDocuments = new ComponentDocuments();
            
        // Get new guids from database
        var longTextIDs = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(longTexts.Count);
        // Index into longTextIDs, advanced once per long text; one GUID was requested per loaded
        // entry.
        var i = 0;
        foreach (var longText in longTexts)
        {
            var newLongText = new ComponentDocument
            {
                ComponentTextID = longTextIDs[i],
                ComponentID = destinationConfigurationItem.Value.ComponentID,
                ConfigurationItem = destinationConfigurationItem.Value,
                Language = longText.Language,
                DocumentType = longText.DocumentType,
                Description = longText.Description,
                FileData = longText.FileData
            };
            newLongText.MarkAsAdded();
            destinationConfigurationItem.Value.ComponentDocuments.Add(newLongText);
            // As with descriptions, an empty long text list leaves HasAnySpecializedLongText
            // unchanged while the destination still gets an empty ComponentDocuments.
            destinationConfigurationItem.Value.HasAnySpecializedLongText = true;

            IdentityService.Repository<IComponentDocumentsRepository>().Save(newLongText);
            i++;
        }
    }

    /// <summary>
    /// Rebuilds the source's calculation data as new items owned by the current user, copying each
    /// field's key, data type and value. Without source data, the destination's
    /// ConfigCalculationData is not touched.
    /// </summary>
    private void CopyCalculationData(TreeStructureItem<ConfigurationItem> sourceConfigurationItem, TreeStructureItem<ConfigurationItem> destinationConfigurationItem)
    {
        var actualSourceConfigurationItem = sourceConfigurationItem;

        if (sourceConfigurationItem?.Value?.TreeItem?.Owner is Configuration { IsDummyConfiguration: true })
        {
            // We are in dummy configuration, copy from original item
            actualSourceConfigurationItem = sourceConfigurationItem.Value.WasClonedFrom.TreeItem;
        }

        if (actualSourceConfigurationItem.Value.ConfigCalculationData != null && actualSourceConfigurationItem.Value.ConfigCalculationData.Any())
        {
            var configCalculationData = new ConfigCalculationData();
            destinationConfigurationItem.Value.ConfigCalculationData = configCalculationData;
            var index = 0;
            foreach (var sourceCalculationDataItem in actualSourceConfigurationItem.Value.ConfigCalculationData)
            {
                // Take next entry of proposal, to ensure we copy also the entries with the same elementid
                var compareSourceCalculationDataItem = actualSourceConfigurationItem.Value.ConfigCalculationData[index++];

                var newCalculationDataItem = new ConfigCalculationDataItem
                {
                    CreateDate = DateTime.UtcNow,
                    Creator = CurrentLBUser.UserID,
                    ElementID = compareSourceCalculationDataItem.ElementID
                };
                configCalculationData.Add(newCalculationDataItem);

                for (var calcFieldsIdx = 0; calcFieldsIdx < sourceCalculationDataItem.CalculationFields.Count; calcFieldsIdx++)
                {
                    var x = sourceCalculationDataItem.CalculationFields.ElementAt(calcFieldsIdx);
                    var calcFieldKey = x.Key;
                    var calcFieldDataType = x.Value.DataType;

                    // Copy the original calculationField
                    var newCalcField = new CalculationField(calcFieldKey, calcFieldDataType);
                    // Accepting changes on the empty field sets its baseline before the value is
                    // assigned on the next line.
                    newCalcField.AcceptChanges();
                    newCalcField.Value = x.Value?.Value;

                    // Link the calculationField to the CalculationData
                    newCalculationDataItem.CalculationFields[calcFieldKey] = newCalcField;
                }
            }

            // Assign IDs for EntityFramework
            if (destinationConfigurationItem.Value.ConfigCalculationData.Any() == true)
            {
                // One GUID is requested per new calculation data item. Each item is also tied to
                // the destination ComponentID, assigned by position.
                var configCalcDataIDs = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(destinationConfigurationItem.Value.ConfigCalculationData.Count);
                for (var idx = 0; idx < destinationConfigurationItem.Value.ConfigCalculationData.Count; idx++)
                {
                    var configCalcDataItem = destinationConfigurationItem.Value.ConfigCalculationData[idx];
                    configCalcDataItem.ComponentCalculationDataID = configCalcDataIDs[idx];
                    configCalcDataItem.ComponentID = destinationConfigurationItem.Value.ComponentID;
                }
            }
        }
    }

    #endregion
}
