/*
 * Copies configurator attributes, their values, groups and language dictionary entries from an
 * attribute definition or from another configurator item into a target configurator item, and also
 * creates, deletes and renumbers such items. An instance keeps the target's attribute and group
 * collections plus lists of the dictionary entries and values it has created. Each Copy method
 * fills these through CopyAttribute, CopyAttributeValue and CopyAttributeGroup and then persists
 * them. Nothing in the class clears the lists, so a later save on the same instance also includes
 * items from earlier calls. The static members work on a passed ConfiguratorItem and need no
 * instance, and every new ID comes from GetNewGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance;



/// <summary>
/// Holds the target-side state for copy operations: build one instance per target item with the
/// constructor, then call a Copy method, which both fills the state and saves it.
/// </summary>
internal class AttributesCreator
{
    #region Constructors

    /// <summary>
    /// Reads the target's ConfiguratorID, AttributeDefinitionID and type flag once. The attribute
    /// and group collections are taken from the target item, so copied attributes and groups are
    /// added to them. The value and dictionary-entry lists start empty and hold only what this
    /// instance creates.
    /// </summary>
    public AttributesCreator(ConfiguratorItem targetConfiguratorItem, string startVersionNumber = null)
    {
        _targetConfiguratorID = targetConfiguratorItem.ConfiguratorID;
        _targetConfiguratorAttributeDefinitionID = targetConfiguratorItem.AttributeDefinitionID;
        _targetAttributes = targetConfiguratorItem.ConfiguratorAttributes;
        _targetAttributeDictionaryEntries = [];
        _targetAttributeGroups = targetConfiguratorItem.ConfiguratorAttributeGroups;
        _targetGroupDictionaryEntries = [];
        _targetAttributeValues = [];
        _targetAttributeValueDictionaryEntries = [];
        // When no start version is given, copies get ValidFrom "01.00", but only when the target
        // is not an attribute definition.
        _startVersionNumber = startVersionNumber ?? "01.00";
        // Selects the copy mode: for an attribute-definition target, CopyAttribute and
        // CopyAttributeValue set no ValidFrom or ValidTo and copy none of the extra attribute
        // fields.
        IsTargetOfTypeAttributeDefinition = targetConfiguratorItem.IsTypeAttributeDefinition;
    }

    #endregion


    #region Public methods

    /// <summary>
    /// Copies the chosen attributes of an attribute definition, each with all its values, places
    /// each one in a target group and then saves everything. It returns null without saving when
    /// the source is null; otherwise it returns the first save error, or null.
    /// </summary>
    public CoreErrorInfo CopyConfiguratorAttributesFromAttributeDefinition(IIdentityService identityService, ConfiguratorItem sourceAttributeDefinition, IEnumerable<Guid> configuratorAttributeIDsToCopy, Guid? targetConfiguratorAttributeGroupID)
    {
        if (sourceAttributeDefinition == null)
        {
            return null;
        }

        List<Guid> configuratorAttributeIDs = null; // "configuratorAttributeIDsToCopy" null means ALL attributes should be copied
        if (configuratorAttributeIDsToCopy != null)
        {
            configuratorAttributeIDs = configuratorAttributeIDsToCopy.ToList();
        }

        for (int i = 0; i < sourceAttributeDefinition.ConfiguratorAttributes.Count; i++)
        {
            ConfiguratorAttribute sourceAttribute = sourceAttributeDefinition.ConfiguratorAttributes[i];

            if (configuratorAttributeIDs == null || configuratorAttributeIDs.Contains(sourceAttribute.ConfiguratorAttributeID)) // "null" means ALL attributes should be copied, otherwise only the selected ones
            {
                // Passing false treats the source as an attribute definition, so only the basic
                // fields are taken. SourceConfiguratorID then points at the source's configurator,
                // unless that configurator is the target's own attribute definition.
                ConfiguratorAttribute targetAttribute = CopyAttribute(sourceAttribute, false);

                foreach (ConfiguratorAttributeValue sourceAttributeValue in sourceAttribute.ConfiguratorAttributeValues)
                {
                    CopyAttributeValue(targetAttribute, sourceAttributeValue);
                }

                TreeStructureItem<ConfiguratorAttributeGroup> targetGroupItem;

                if (targetConfiguratorAttributeGroupID != null) // destination group was specified (dragged and dropped on existing group) -> assign predefined attributes to this destination group
                {
                    // The group is looked up by ID in the target tree. If no group has that ID,
                    // targetGroupItem stays null and the fallback below copies the source group by
                    // name instead.
                    targetGroupItem = _targetAttributeGroups.FindInBreadth(item =>
                    {
                        Guid targetGroupID = item.Value.AttributeGroupID;
                        if (targetConfiguratorAttributeGroupID == null) return false; return targetGroupID == targetConfiguratorAttributeGroupID.GetValueOrDefault();
                    });
                }
                else // destination group was not specified (dragged and dropped on folder) -> search for matching target group, create new, if not existing
                {
                    // Groups are matched by name only, so the first group with that name found
                    // breadth-first, at any depth of the target tree, is used.
                    targetGroupItem = _targetAttributeGroups.FindInBreadth(item =>
                    {
                        return item.Value.Name == sourceAttribute.AttributeGroupName;
                    });
                }

                if (targetGroupItem == null)
                {
                    // No usable target group exists yet: the source group is found by the
                    // attribute's group name and copied together with its missing ancestors.
                    // Passing true gives the copy the next sequence number among its new siblings
                    // instead of the source's number.
                    TreeStructureItem<ConfiguratorAttributeGroup> sourceGroupItem = sourceAttributeDefinition.ConfiguratorAttributeGroups.FindInBreadth(item =>
                    {
                        return item.Value.Name == sourceAttribute.AttributeGroupName;
                    });

                    // When the source has no group with that name, no group is copied and the
                    // attribute keeps no group and no sequence number.
                    if (sourceGroupItem != null)
                    {
                        targetGroupItem = CopyAttributeGroup(sourceGroupItem, true);
                    }
                }

                if (targetGroupItem != null)
                {
                    // The number is requested from the target attributes, which already contain
                    // the new attribute, before its AttributeGroupID is set to this group.
                    targetAttribute.SequentialNumber = ConfiguratorHelper.GetNextAttributeSequentialNumber(_targetAttributes, targetGroupItem.Value.AttributeGroupID);
                    targetAttribute.AttributeGroupID = targetGroupItem.Value.AttributeGroupID;
                    targetAttribute.ConfiguratorAttributeGroup = targetGroupItem.Value;
                }

                // For boolean attributes, the second copied value, in the source's value order, is
                // flagged as default after the copies have taken over the source flags.
                if (ConfiguratorHelper.IsBooleanAttribute(targetAttribute))
                {
                    // Default-Value als Default setzen
                    targetAttribute.ConfiguratorAttributeValues[1].IsDefaultValue = true; // abfragen vorher nicht noetig
                }
            }
        }

        // Persists everything this instance has collected so far, not only the copies made in this
        // call.
        return Save(identityService);
    }
    #endregion


    #region Internal methods
    /// <summary>
    /// Saves six sets in a fixed order, each after the set whose IDs it carries: groups, group
    /// dictionary entries, attributes, attribute dictionary entries, values and value dictionary
    /// entries. The first non-null error stops the chain and is returned, and the remaining sets
    /// are not passed to their repositories. Null means all six saves returned no error.
    /// </summary>
    internal static CoreErrorInfo SaveGroupsAndAttributes(
        IIdentityService identityService,
        ConfiguratorAttributeGroups groups,
        List<ConfiguratorAttributeGroupDictionaryEntry> groupDictionaryEntries,
        ConfiguratorAttributes attributes,
        List<ConfiguratorAttributeDictionaryEntry> attributeDictionaryEntries,
        List<ConfiguratorAttributeValue> attributeValues,
        List<ConfiguratorAttributeValueDictionaryEntry> attributeValueDictionaryEntries)
    {
        CoreErrorInfo error = identityService.Repository<IConfiguratorAttributeGroupsRepository>().Save(groups);

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Save(groupDictionaryEntries);
        }

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorAttributesRepository>().Save(attributes);
        }

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Save(attributeDictionaryEntries);
        }

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(attributeValues);
        }

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(attributeValueDictionaryEntries);
        }

        return error;
    }

    /// <summary>
    /// Hands the instance's state to SaveGroupsAndAttributes. The attribute and group sets are the
    /// target item's whole collections, existing items included.
    /// </summary>
    private CoreErrorInfo Save(IIdentityService identityService)
    {
        return SaveGroupsAndAttributes(identityService, _targetAttributeGroups, _targetGroupDictionaryEntries, _targetAttributes, _targetAttributeDictionaryEntries, _targetAttributeValues, _targetAttributeValueDictionaryEntries);
    }

    /// <summary>
    /// Builds a new attribute with a fresh ID in the target configurator, adds it to the target
    /// attributes and copies its dictionary entries. Name, unit, type, comment and request class
    /// are always taken, and the Is… flags start false. Version limits and the extra fields are set
    /// only for a target that is not an attribute definition; which extra fields are set depends on
    /// isSourceOfTypeConfigurator.
    /// </summary>
    private ConfiguratorAttribute CopyAttribute(ConfiguratorAttribute sourceAttribute, bool isSourceOfTypeConfigurator)
    {
        ConfiguratorAttribute targetAttribute = new ConfiguratorAttribute
        {
            ConfiguratorAttributeID = GetNewGuid(),
            ConfiguratorID = _targetConfiguratorID,
            IsLeading = false,
            IsMultiselect = false,
            IsMustFill = false,
            IsNoGUI = false,
            ConfiguratorAttributeValues = [],
            Dictionary = [],
            Name = sourceAttribute.Name,
            Unit = sourceAttribute.Unit,
            AttributeType = sourceAttribute.AttributeType,
            Comment = sourceAttribute.Comment,
            RequestClass = sourceAttribute.RequestClass
        };

        if (!IsTargetOfTypeAttributeDefinition)
        {
            targetAttribute.ValidFrom = _startVersionNumber;
            // Every copy gets this same upper bound, as in CopyAttributeValue and
            // CreateConfiguratorAttribute.
            targetAttribute.ValidTo = "99.99";

            if (!isSourceOfTypeConfigurator)
            {
                // An attribute coming from another configurator's definition records that
                // configurator. One coming from the target's own attribute definition leaves
                // SourceConfiguratorID unset.
                if (sourceAttribute.ConfiguratorID != _targetConfiguratorAttributeDefinitionID)
                {
                    targetAttribute.SourceConfiguratorID = sourceAttribute.ConfiguratorID;
                }
            }

            // When copying from a configurator, the ranges, format, defaults, flags, image and
            // file data are carried over. SourceConfiguratorID is taken from the source
            // attribute's own SourceConfiguratorID rather than set to the source configurator.
            if (isSourceOfTypeConfigurator)
            {
                targetAttribute.RangeNumberFrom = sourceAttribute.RangeNumberFrom;
                targetAttribute.RangeNumberTo = sourceAttribute.RangeNumberTo;
                targetAttribute.Format = sourceAttribute.Format;
                targetAttribute.DefaultNumber = sourceAttribute.DefaultNumber;
                targetAttribute.MultiSelect = sourceAttribute.MultiSelect;
                targetAttribute.Inheritance = sourceAttribute.Inheritance;
                targetAttribute.OutputLevel = sourceAttribute.OutputLevel;
                targetAttribute.Leading = sourceAttribute.Leading;
                targetAttribute.MustFill = sourceAttribute.MustFill;
                targetAttribute.NoGUI = sourceAttribute.NoGUI;

                targetAttribute.Unit = sourceAttribute.Unit;
                targetAttribute.DefaultText = sourceAttribute.DefaultText;
                targetAttribute.Comment = sourceAttribute.Comment;
                targetAttribute.Fixed = sourceAttribute.Fixed;
                targetAttribute.ImageID = sourceAttribute.ImageID;
                targetAttribute.FileDataStatus = sourceAttribute.FileDataStatus;
                targetAttribute.FileData = sourceAttribute.FileData;

                targetAttribute.SourceConfiguratorID = sourceAttribute.SourceConfiguratorID;
            }
        }

        // The attribute is added before its group is chosen, so the caller's sequence-number
        // lookup already sees it among the target attributes.
        _targetAttributes.Add(targetAttribute);

        foreach (var sourceAttributeDictionaryEntry in sourceAttribute.Dictionary)
        {
            CopyAttributeDictionaryEntry(targetAttribute, sourceAttributeDictionaryEntry);
        }

        // The current entry is re-pointed to the new copy with the same language. If the copied
        // dictionary lacks that language, the current entry ends up null.
        if (sourceAttribute.CurrentDictionaryEntry != null)
        {
            targetAttribute.CurrentDictionaryEntry = targetAttribute.Dictionary.FirstOrDefault(item => (item.Language == sourceAttribute.CurrentDictionaryEntry.Language));
        }

        return targetAttribute;
    }

    /// <summary>
    /// Each copied entry gets its own ID and the new attribute's ID. It goes into both the save
    /// list and the attribute's Dictionary, so it is saved and also reachable in memory.
    /// </summary>
    private void CopyAttributeDictionaryEntry(ConfiguratorAttribute targetAttribute, ConfiguratorAttributeDictionaryEntry sourceAttributeDictionaryEntry)
    {
        ConfiguratorAttributeDictionaryEntry targetAttributeDictionaryEntry = new ConfiguratorAttributeDictionaryEntry
        {
            AttributeDefinitionDictionaryID = GetNewGuid(),
            ConfiguratorAttributeID = targetAttribute.ConfiguratorAttributeID,
            Language = sourceAttributeDictionaryEntry.Language,
            Description = sourceAttributeDictionaryEntry.Description
        };

        _targetAttributeDictionaryEntries.Add(targetAttributeDictionaryEntry);
        targetAttribute.Dictionary.Add(targetAttributeDictionaryEntry);
    }

    /// <summary>
    /// Copies one group and, recursively, any of its ancestors whose names are not yet in the
    /// target, then inserts the copy under its target parent in SequentialNumber order. With
    /// mustCreateNewGroupSequentialNumber false the source number is kept; with true each copied
    /// group, ancestors included, gets the next number among its target siblings. Example: for
    /// source A &gt; B &gt; C and a target holding only A, copying C first copies B under the
    /// existing A, then places C under the new B.
    /// </summary>
    private TreeStructureItem<ConfiguratorAttributeGroup> CopyAttributeGroup(TreeStructureItem<ConfiguratorAttributeGroup> sourceAttributeGroupTreeItem, bool mustCreateNewGroupSequentialNumber)
    {
        ConfiguratorAttributeGroup targetAttributeGroup = new ConfiguratorAttributeGroup
        {
            AttributeGroupID = GetNewGuid(),
            Name = sourceAttributeGroupTreeItem.Value.Name,
            SequentialNumber = sourceAttributeGroupTreeItem.Value.SequentialNumber,
            ConfiguratorID = _targetConfiguratorID,
            ConfiguratorAttributes = [],
            Dictionary = []
        };

        foreach (var sourceGroupDictionaryEntry in sourceAttributeGroupTreeItem.Value.Dictionary)
        {
            CopyGroupDictionaryEntry(targetAttributeGroup, sourceGroupDictionaryEntry);
        }

        // This is null when the source has no current entry. In that case the copy's current entry
        // becomes whichever copied entry has a null language, if there is one.
        string sourceAttributeGroupLanguage = sourceAttributeGroupTreeItem.Value.CurrentDictionaryEntry?.Language;
        targetAttributeGroup.CurrentDictionaryEntry = targetAttributeGroup.Dictionary.FirstOrDefault(item => (item.Language == sourceAttributeGroupLanguage));

        // copy recursively the source parents into the target until we have found one that already exists
        TreeStructureItem<ConfiguratorAttributeGroup> targetParentAttributeGroupTreeItem = null;

        // A parent without a Value ends the climb, and the copy goes under the target root.
        if (sourceAttributeGroupTreeItem.Parent?.Value != null)
        {
            // Parents are matched by name across the whole target tree, so an existing group with
            // that name becomes the parent wherever it sits.
            targetParentAttributeGroupTreeItem = _targetAttributeGroups.FindInBreadth(item =>
            {
                return item.Value.Name == sourceAttributeGroupTreeItem.Parent.Value.Name;
            });

            if (targetParentAttributeGroupTreeItem == null)
            {
                targetParentAttributeGroupTreeItem = CopyAttributeGroup(sourceAttributeGroupTreeItem.Parent, mustCreateNewGroupSequentialNumber);
            }

            targetAttributeGroup.ParentAttributeGroupID = targetParentAttributeGroupTreeItem.Value.AttributeGroupID;
        }

        if (mustCreateNewGroupSequentialNumber)
        {
            // Numbering uses the new parent's children, or the root's children when there is no
            // target parent.
            TreeStructureItemCollection<ConfiguratorAttributeGroup> targetChildren = targetParentAttributeGroupTreeItem != null ? targetParentAttributeGroupTreeItem.Children : _targetAttributeGroups.Root.RootTreeItem.Children;
            targetAttributeGroup.SequentialNumber = ConfiguratorHelper.GetNextAttributeGroupSequentialNumber(targetChildren);
        }

        return AddGroupToTarget(targetParentAttributeGroupTreeItem, targetAttributeGroup);
    }

    /// <summary>
    /// Inserts the group before the first sibling with a larger SequentialNumber, otherwise appends
    /// it, which keeps the siblings in number order if they already were. Example: with siblings 1,
    /// 3, 5, a new 4 gives 1, 3, 4, 5, and a new 3 lands after the existing 3. A null number makes
    /// the comparison false, so such a group is appended.
    /// </summary>
    private TreeStructureItem<ConfiguratorAttributeGroup> AddGroupToTarget(TreeStructureItem<ConfiguratorAttributeGroup> targetParentAttributeGroupTreeItem, ConfiguratorAttributeGroup targetAttributeGroup)
    {
        if (targetParentAttributeGroupTreeItem == null)
        {
            targetParentAttributeGroupTreeItem = _targetAttributeGroups.Root.RootTreeItem;
        }

        TreeStructureItem<ConfiguratorAttributeGroup> sino = targetParentAttributeGroupTreeItem.Children.FirstOrDefault(item => { return item.Value.SequentialNumber > targetAttributeGroup.SequentialNumber; });

        if (sino != null)
        {
            return targetParentAttributeGroupTreeItem.Children.InsertBefore(sino, targetAttributeGroup);
        }

        return targetParentAttributeGroupTreeItem.Children.Add(targetAttributeGroup);
    }

    /// <summary>
    /// Same pattern as the attribute entries: a new ID, the new group as owner, and the entry is
    /// added to both the save list and the group's Dictionary.
    /// </summary>
    private void CopyGroupDictionaryEntry(ConfiguratorAttributeGroup targetGroup, ConfiguratorAttributeGroupDictionaryEntry sourceGroupDictionaryEntry)
    {
        ConfiguratorAttributeGroupDictionaryEntry targetGroupDictionaryEntry = new ConfiguratorAttributeGroupDictionaryEntry
        {
            AttributeGroupDictionaryID = GetNewGuid(),
            AttributeGroupID = targetGroup.AttributeGroupID,
            Language = sourceGroupDictionaryEntry.Language,
            Description = sourceGroupDictionaryEntry.Description
        };

        _targetGroupDictionaryEntries.Add(targetGroupDictionaryEntry);
        targetGroup.Dictionary.Add(targetGroupDictionaryEntry);
    }

    /// <summary>
    /// Copies a value onto the target attribute with a fresh ID, keeping the source's default flag,
    /// text, comment, sequence number and image. The caller may overwrite the sequence number
    /// afterwards. Version limits follow the same target-type rule as in CopyAttribute.
    /// </summary>
    private ConfiguratorAttributeValue CopyAttributeValue(ConfiguratorAttribute targetAttribute, ConfiguratorAttributeValue sourceAttributeValue)
    {
        ConfiguratorAttributeValue targetAttributeValue = new ConfiguratorAttributeValue
        {
            AttributeValueID = GetNewGuid(),
            ConfiguratorAttributeID = targetAttribute.ConfiguratorAttributeID,
            IsDefaultValue = sourceAttributeValue.IsDefaultValue,
            IsNotMultiselectable = sourceAttributeValue.IsNotMultiselectable,
            Dictionary = [],
            AttributeValue = sourceAttributeValue.AttributeValue,
            Comment = sourceAttributeValue.Comment,
            SequentialNumber = sourceAttributeValue.SequentialNumber,
            ImageID = sourceAttributeValue.ImageID,
            ConfiguratorAttribute = targetAttribute
        };

        if (!IsTargetOfTypeAttributeDefinition)
        {
            targetAttributeValue.ValidFrom = _startVersionNumber;
            targetAttributeValue.ValidTo = "99.99";
        }

        // The value is registered both for saving and on the attribute, whose value list then
        // follows the order in which the caller copies.
        _targetAttributeValues.Add(targetAttributeValue);
        targetAttribute.ConfiguratorAttributeValues.Add(targetAttributeValue);

        foreach (var sourceAttributeValueDictionaryEntry in sourceAttributeValue.Dictionary)
        {
            CopyAttributeValueDictionaryEntry(targetAttributeValue, sourceAttributeValueDictionaryEntry);
        }

        if (sourceAttributeValue.CurrentDictionaryEntry != null)
        {
            targetAttributeValue.CurrentDictionaryEntry = targetAttributeValue.Dictionary.FirstOrDefault(item => (item.Language == sourceAttributeValue.CurrentDictionaryEntry.Language));
        }

        return targetAttributeValue;
    }

    private void CopyAttributeValueDictionaryEntry(ConfiguratorAttributeValue targetAttributeValue, ConfiguratorAttributeValueDictionaryEntry sourceAttributeValueDictionaryEntry)
    {
        ConfiguratorAttributeValueDictionaryEntry targetAttributeValueDictionaryEntry = new ConfiguratorAttributeValueDictionaryEntry
        {
            AttributeValueDictionaryID = GetNewGuid(),
            AttributeValueID = targetAttributeValue.AttributeValueID,
            Language = sourceAttributeValueDictionaryEntry.Language,
            Description = sourceAttributeValueDictionaryEntry.Description
        };

        _targetAttributeValueDictionaryEntries.Add(targetAttributeValueDictionaryEntry);
        targetAttributeValue.Dictionary.Add(targetAttributeValueDictionaryEntry);
    }

    /// <summary>
    /// Every ID created in this class comes from the core utils repository through the static
    /// DataRepository, not from the passed identity service.
    /// </summary>
    internal static Guid GetNewGuid()
    {
        return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
    }

    /// <summary>
    /// Removes a group found anywhere in the configurator's tree, first renumbering its siblings 1,
    /// 2, 3… in tree order while skipping the deleted group. Example: with siblings 1, 2, 3, 4,
    /// deleting the second leaves 1, 2, 3, and changedGroupSequence gets the last two IDs with 2
    /// and 3. Only siblings are renumbered, not the deleted group's children. An unknown ID returns
    /// null with an empty map.
    /// </summary>
    internal static CoreErrorInfo DeleteConfiguratorAttributeGroup(IIdentityService identityService, ConfiguratorItem configuratorItem, Guid attributeGroupID, out Dictionary<Guid, int> changedGroupSequence)
    {
        TreeStructureItem<ConfiguratorAttributeGroup> deleteGroupItem = configuratorItem.ConfiguratorAttributeGroups.FindInDepth(item => (item.Value.AttributeGroupID == attributeGroupID));

        changedGroupSequence = new Dictionary<Guid, int>();

        if (deleteGroupItem == null)
        {
            return null;
        }

        int sequenzVal = 0;
        // Without a Parent, the siblings are taken from the root's children.
        TreeStructureItemCollection<ConfiguratorAttributeGroup> siblingGroupItems = configuratorItem.ConfiguratorAttributeGroups.Root.RootTreeItem.Children;

        if (deleteGroupItem.Parent != null)
        {
            siblingGroupItems = deleteGroupItem.Parent.Children;
        }

        for (int iSGI = 0; iSGI < siblingGroupItems.Count; iSGI++)
        {
            if (deleteGroupItem != siblingGroupItems[iSGI])
            {
                ++sequenzVal;

                // Only numbers that actually change are written and reported, so the map lists
                // just the groups that moved.
                if (siblingGroupItems[iSGI].Value.SequentialNumber != sequenzVal)
                {
                    siblingGroupItems[iSGI].Value.SequentialNumber = sequenzVal;
                    changedGroupSequence.Add(siblingGroupItems[iSGI].Value.AttributeGroupID, siblingGroupItems[iSGI].Value.SequentialNumber.Value);
                }
            }
        }

        // The group is flagged deleted and the whole tree is saved while the group is still in it.
        // The in-memory removal that follows happens whatever the save returns.
        deleteGroupItem.Value.MarkAsDeleted();
        CoreErrorInfo error = identityService.Repository<IConfiguratorAttributeGroupsRepository>().Save(configuratorItem.ConfiguratorAttributeGroups);

        configuratorItem.ConfiguratorAttributeGroups.Delete(deleteGroupItem);
        // The item then gets a new ConfiguratorAttributeGroups built from the same root tree item,
        // after the node has been removed.
        configuratorItem.ConfiguratorAttributeGroups = new ConfiguratorAttributeGroups(configuratorItem.ConfiguratorAttributeGroups.Root.RootTreeItem);

        return error;
    }

    /// <summary>
    /// Deletes one attribute: renumbers the other attributes of its group, deletes its global
    /// attributes and data cards, then saves the group's attributes with the deleted one flagged.
    /// Each later step runs only when the earlier one returned no error, and the last error is
    /// returned. An unknown ID returns null with an empty map.
    /// </summary>
    internal static CoreErrorInfo DeleteConfiguratorAttribute(IIdentityService identityService, ConfiguratorItem configuratorItem, Guid configuratorAttributeID, out Dictionary<Guid, int> changedAttributeSequence)
    {
        ConfiguratorAttribute deleteAttribute = configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => (item.ConfiguratorAttributeID == configuratorAttributeID));

        changedAttributeSequence = new Dictionary<Guid, int>();

        if (deleteAttribute == null)
        {
            return null;
        }

        // The global attributes are loaded before anything changes, so they can be deleted first.
        GlobalAttributes globalAttributes = identityService.Repository<IGlobalAttributesRepository>().LoadByConfiguratorAttributeID(null, deleteAttribute.ConfiguratorAttributeID);

        int sequenzVal = 0;
        // Group membership is equality of AttributeGroupID with the deleted attribute's value,
        // whatever that value is. The list keeps the configurator's attribute order, which decides
        // the new numbers.
        List<ConfiguratorAttribute> affectedItems = new List<ConfiguratorAttribute>(configuratorItem.ConfiguratorAttributes.Where(item =>
        {
            if (item.AttributeGroupID != deleteAttribute.AttributeGroupID)
            {
                return false;
            }

            return true;
        }));

        for (int i = 0; i < affectedItems.Count; i++)
        {
            if (affectedItems[i] != deleteAttribute)
            {
                ++sequenzVal;

                // Example: with group members numbered 1, 2, 3 and the first deleted, the others
                // become 1 and 2, and both are added to changedAttributeSequence.
                if (affectedItems[i].SequentialNumber != sequenzVal)
                {
                    affectedItems[i].SequentialNumber = sequenzVal;
                    changedAttributeSequence.Add(affectedItems[i].ConfiguratorAttributeID, affectedItems[i].SequentialNumber.Value);
                }
            }
        }

        CoreErrorInfo error = null;

        if (globalAttributes.Any())
        {
            foreach (GlobalAttribute globalAttribute in globalAttributes)
            {
                globalAttribute.MarkAsDeleted();
            }

            error = identityService.Repository<IGlobalAttributesRepository>().Save(globalAttributes);
        }

        if (error == null)
        {
            error = identityService.Repository<IConfiguratorDataCardsRepository>().DeleteByAttributeID(configuratorAttributeID);
        }

        if (error == null)
        {
            // The renumbered group members and the flagged attribute are saved together. The
            // attribute then leaves the in-memory list whatever that save returns.
            deleteAttribute.MarkAsDeleted();
            error = identityService.Repository<IConfiguratorAttributesRepository>().Save(affectedItems);
            configuratorItem.ConfiguratorAttributes.Remove(deleteAttribute);
        }

        return error;
    }

    /// <summary>
    /// Finds the attribute that owns the value by searching all attributes, renumbers its other
    /// values 1, 2, 3… in list order, saves the full value list with the deleted value flagged,
    /// then removes that value from memory. An unknown ID returns null with an empty map.
    /// </summary>
    internal static CoreErrorInfo DeleteConfiguratorAttributeValue(IIdentityService identityService, ConfiguratorItem configuratorItem, Guid configuratorAttributeValueID, out Dictionary<Guid, int> changedAttributeValueSequence)
    {
        ConfiguratorAttribute configuratorAttribute = configuratorItem.ConfiguratorAttributes.FirstOrDefault(item => (item.ConfiguratorAttributeValues.Any(val => val.AttributeValueID == configuratorAttributeValueID)));

        changedAttributeValueSequence = new Dictionary<Guid, int>();

        if (configuratorAttribute == null)
        {
            return null;
        }

        ConfiguratorAttributeValue deleteAttributeValue = configuratorAttribute.ConfiguratorAttributeValues.FirstOrDefault(val => val.AttributeValueID == configuratorAttributeValueID);

        if (deleteAttributeValue == null)
        {
            return null;
        }

        int sequenzVal = 0;

        for (int i = 0; i < configuratorAttribute.ConfiguratorAttributeValues.Count; i++)
        {
            ConfiguratorAttributeValue item = configuratorAttribute.ConfiguratorAttributeValues[i];

            if (item != deleteAttributeValue)
            {
                ++sequenzVal;

                if (item.SequentialNumber != sequenzVal)
                {
                    item.SequentialNumber = sequenzVal;
                    changedAttributeValueSequence.Add(item.AttributeValueID, item.SequentialNumber.Value);
                }
            }
        }

        deleteAttributeValue.MarkAsDeleted();
        CoreErrorInfo error = identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(configuratorAttribute.ConfiguratorAttributeValues);

        configuratorAttribute.ConfiguratorAttributeValues.Remove(deleteAttributeValue);

        return error;
    }

    /// <summary>
    /// Creates an unsaved group with a fresh ID and a dictionary entry in the given language. That
    /// entry is set only as CurrentDictionaryEntry and is not added to Dictionary. No name or
    /// sequence number is set.
    /// </summary>
    internal static ConfiguratorAttributeGroup CreateConfiguratorAttributeGroup(Guid configuratorID, Guid? parentGroupID, string language)
    {
        ConfiguratorAttributeGroup groupItem = new ConfiguratorAttributeGroup
        {
            AttributeGroupID = GetNewGuid(),
            ConfiguratorID = configuratorID,
            ParentAttributeGroupID = parentGroupID,
            Dictionary = []
        };

        groupItem.CurrentDictionaryEntry = CreateConfiguratorAttributeGroupDictionaryEntry(groupItem, language);

        return groupItem;
    }

    internal static ConfiguratorAttributeGroupDictionaryEntry CreateConfiguratorAttributeGroupDictionaryEntry(ConfiguratorAttributeGroup attributeGroup, string language)
    {
        return new ConfiguratorAttributeGroupDictionaryEntry
        {
            AttributeGroupDictionaryID = GetNewGuid(),
            AttributeGroupID = attributeGroup.AttributeGroupID,
            Language = language
        };
    }

    /// <summary>
    /// Creates an unsaved attribute of type "S" with a fresh ID and a current dictionary entry in
    /// the given language. A null startVersion leaves both ValidFrom and ValidTo null; otherwise
    /// they become startVersion and "99.99".
    /// </summary>
    internal static ConfiguratorAttribute CreateConfiguratorAttribute(Guid configuratorID, string startVersion, string language)
    {
        ConfiguratorAttribute attribute = new ConfiguratorAttribute
        {
            ConfiguratorAttributeID = GetNewGuid(),
            ConfiguratorID = configuratorID,
            AttributeType = "S",
            ValidFrom = startVersion,
            ValidTo = startVersion == null ? null : "99.99",
            IsMultiselect = false,
            IsNoGUI = false,
            IsLeading = false,
            IsMustFill = false
        };

        attribute.CurrentDictionaryEntry = CreateConfiguratorAttributeDictionaryEntry(attribute, language);

        return attribute;
    }

    internal static ConfiguratorAttributeDictionaryEntry CreateConfiguratorAttributeDictionaryEntry(ConfiguratorAttribute attribute, string language)
    {
        return new ConfiguratorAttributeDictionaryEntry
        {
            AttributeDefinitionDictionaryID = GetNewGuid(),
            ConfiguratorAttributeID = attribute.ConfiguratorAttributeID,
            Language = language,
        };
    }

    /// <summary>
    /// Works like CreateConfiguratorAttribute but for values: IsDefault is 0, the value is not
    /// flagged as not multiselectable, and the dictionary entry is built inline as the current
    /// entry only.
    /// </summary>
    internal static ConfiguratorAttributeValue CreateConfiguratorAttributeValue(Guid configuratorAttributeID, string startVersion, string language)
    {
        ConfiguratorAttributeValue attribute = new ConfiguratorAttributeValue
        {
            AttributeValueID = GetNewGuid(),
            ConfiguratorAttributeID = configuratorAttributeID,
            ValidFrom = startVersion,
            ValidTo = startVersion == null ? null : "99.99",
            IsDefault = 0,
            IsNotMultiselectable = false,
        };

        attribute.CurrentDictionaryEntry = new ConfiguratorAttributeValueDictionaryEntry
        {
            AttributeValueDictionaryID = GetNewGuid(),
            AttributeValueID = attribute.AttributeValueID,
            Language = language,
        };

        return attribute;
    }

    /// <summary>
    /// Copies only the listed values of sourceAttribute onto targetAttribute, numbers them after
    /// the target's highest SequentialNumber, then saves the values and value dictionary entries
    /// this instance holds. Attributes and groups are not saved here. A missing source or target
    /// returns an MSG_AttributeNotFound error.
    /// </summary>
    internal CoreErrorInfo CopyAttributeValuesFromAttributeDefinition(IIdentityService identityService, ConfiguratorAttribute sourceAttribute, ConfiguratorAttribute targetAttribute, IEnumerable<Guid> configuratorAttributeValueIDsToCopy)
    {
        if (sourceAttribute == null || targetAttribute == null)
        {
            return new CoreErrorInfo(new BusinessLayerCoreException("MSG_AttributeNotFound"));
        }

        // This is a lazy filter in source order, and the copies below keep that order.
        IEnumerable<ConfiguratorAttributeValue> sourceAttributeValues = sourceAttribute.ConfiguratorAttributeValues.Where(item =>
        {
            return (configuratorAttributeValueIDsToCopy.Contains(item.AttributeValueID)); // only the selected ones
        });

        // Example: target values numbered 1, 2, 5 give a maximum of 5, so two copies get 6 and 7;
        // an empty target starts at 1. If every existing number is null, Max returns null and all
        // copies get null.
        int? seqNumber = 1; // start

        if (targetAttribute.ConfiguratorAttributeValues.Count > 0)
        {
            int? maxSeqNumber = targetAttribute.ConfiguratorAttributeValues.Max(item => item.SequentialNumber);
            seqNumber = maxSeqNumber == null ? null : (maxSeqNumber + 1);
        }

        foreach (ConfiguratorAttributeValue t in sourceAttributeValues)
        {
            ConfiguratorAttributeValue targetAttributeValue = CopyAttributeValue(targetAttribute, t);
            targetAttributeValue.SequentialNumber = seqNumber;
            int? maxSeqNumber = seqNumber;
            seqNumber = maxSeqNumber == null ? null : (maxSeqNumber + 1);
        }

        // The whole instance lists are passed, so values copied by earlier calls on this instance
        // go to the repository again.
        CoreErrorInfo result = identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(_targetAttributeValues);

        if (result == null)
        {
            result = identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(_targetAttributeValueDictionaryEntries);
        }

        return result;
    }

    /// <summary>
    /// Copies groups of an attribute definition into the target, then saves only groups and group
    /// dictionary entries. With null IDs every group is copied and keeps its source number. With a
    /// list, each group found is copied with its missing ancestors and the copies get new sequence
    /// numbers. IDs not found in the source are skipped.
    /// </summary>
    internal CoreErrorInfo CopyAttributeGroupsFromAttributeDefinition(IIdentityService identityService, ConfiguratorItem sourceAttributeDefinition, IEnumerable<Guid> configuratorAttributeGroupIDsToCopy)
    {
        if (configuratorAttributeGroupIDsToCopy == null) // "null" means ALL attributeGroups should be copied
        {
            // copy and save all groups depth-first, parents before their children
            foreach (TreeStructureItem<ConfiguratorAttributeGroup> sourceAttributeGroupTreeItem in sourceAttributeDefinition.ConfiguratorAttributeGroups.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                // Tree items without a Value are skipped.
                if (sourceAttributeGroupTreeItem?.Value != null)
                {
                    CopyAttributeGroup(sourceAttributeGroupTreeItem, false);
                }
            }
        }
        else // only the selected groups and their parents should be copied
        {
            foreach (Guid groupID in configuratorAttributeGroupIDsToCopy)
            {
                TreeStructureItem<ConfiguratorAttributeGroup> sourceAttributeGroupTreeItem = sourceAttributeDefinition.ConfiguratorAttributeGroups.FindInDepth(item =>
                {
                    return item.Value.AttributeGroupID == groupID;
                });

                if (sourceAttributeGroupTreeItem?.Value != null)
                {
                    // copy and save selected group and only relevant parents
                    CopyAttributeGroup(sourceAttributeGroupTreeItem, true);
                }
            }
        }

        CoreErrorInfo result = identityService.Repository<IConfiguratorAttributeGroupsRepository>().Save(_targetAttributeGroups);

        if (result == null)
        {
            result = identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Save(_targetGroupDictionaryEntries);
        }

        return result;
    }

    /// <summary>
    /// Copies the attributes and values of another configurator that fall within its highest
    /// version into existing target groups matched by name. No groups are created, so an attribute
    /// whose group name has no match stays ungrouped. A null source returns null without saving.
    /// </summary>
    public CoreErrorInfo CopyConfiguratorAttributesFromConfiguratorItem(IIdentityService identityService, ConfiguratorItem sourceConfiguratorItem)
    {
        if (sourceConfiguratorItem == null)
        {
            return null;
        }

        // This is the highest version string by default string comparison. It is null when
        // ConfiguratorVersions is null or empty, and that null is what MatchToLimits then
        // receives.
        string maxVersion = sourceConfiguratorItem.ConfiguratorVersions?.Max(item => item.Version);

        for (int i = 0; i < sourceConfiguratorItem.ConfiguratorAttributes.Count; i++)
        {
            ConfiguratorAttribute sourceAttribute = sourceConfiguratorItem.ConfiguratorAttributes[i];

            if (ConfiguratorHelper.MatchToLimits(sourceAttribute.ValidFrom, sourceAttribute.ValidTo, maxVersion))
            {
                // Passing true carries over the full configurator settings and the source's own
                // SourceConfiguratorID.
                ConfiguratorAttribute targetAttribute = CopyAttribute(sourceAttribute, true);

                foreach (ConfiguratorAttributeValue sourceAttributeValue in sourceAttribute.ConfiguratorAttributeValues)
                {
                    // Values are filtered with the same version check as their attribute, so a
                    // kept attribute may end up with fewer values than in the source.
                    if (ConfiguratorHelper.MatchToLimits(sourceAttributeValue.ValidFrom, sourceAttributeValue.ValidTo, maxVersion))
                    {
                        CopyAttributeValue(targetAttribute, sourceAttributeValue);
                    }
                }

                TreeStructureItem<ConfiguratorAttributeGroup> targetGroupItem = _targetAttributeGroups.FindInBreadth(item =>
                {
                    return item.Value.Name == sourceAttribute.AttributeGroupName;
                });

                if (targetGroupItem != null)
                {
                    targetAttribute.SequentialNumber = ConfiguratorHelper.GetNextAttributeSequentialNumber(_targetAttributes, targetGroupItem.Value.AttributeGroupID);
                    targetAttribute.AttributeGroupID = targetGroupItem.Value.AttributeGroupID;
                    targetAttribute.ConfiguratorAttributeGroup = targetGroupItem.Value;
                }
            }
        }

        return Save(identityService);
    }

    #endregion

    #region Private readonly local variables

    /// <summary>
    /// The target item's attribute collection: copies are appended to it, and the whole collection
    /// is saved.
    /// </summary>
    private readonly ConfiguratorAttributes _targetAttributes;
    private readonly List<ConfiguratorAttributeDictionaryEntry> _targetAttributeDictionaryEntries;

    /// <summary>
    /// The target item's group tree: new groups are inserted into it, and the whole tree is saved.
    /// </summary>
    private readonly ConfiguratorAttributeGroups _targetAttributeGroups;
    private readonly List<ConfiguratorAttributeGroupDictionaryEntry> _targetGroupDictionaryEntries;

    /// <summary>
    /// Holds only the values created by this instance; the target's existing values are not in this
    /// list.
    /// </summary>
    private readonly List<ConfiguratorAttributeValue> _targetAttributeValues;
    private readonly List<ConfiguratorAttributeValueDictionaryEntry> _targetAttributeValueDictionaryEntries;

    private readonly Guid _targetConfiguratorID;
    private readonly string _startVersionNumber;

    /// <summary>
    /// Compared in CopyAttribute to decide whether SourceConfiguratorID is recorded.
    /// </summary>
    private readonly Guid? _targetConfiguratorAttributeDefinitionID;

    private bool IsTargetOfTypeAttributeDefinition { get; }

    #endregion
}
