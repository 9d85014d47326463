using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;

/// <summary>
/// Gathers the edits of one open proposal into a ProposalChangeSet. Most edits arrive through
/// change tracker and collection events. VK and VK text fields raise no events here, so they are
/// compared against a snapshot instead.
/// </summary>
public class ProposalChangesCollector : IProposalChangesCollector
{
    #region Fields

    /// <summary>
    /// Gets or sets the selected proposal
    /// </summary>
    private Proposal Proposal { get; set; }

    /// <summary>
    /// Gets or sets the proposal change set
    /// </summary>
    private ProposalChangeSet ChangeSet { get; set; }

    /// <summary>
    /// Gets or sets the original vk fields values structure
    /// </summary>
    private Dictionary<string, VKFieldBackupDetail> VkFieldsBackup { get; set; }

    /// <summary>
    /// Gets or sets the original vk fields values structure
    /// </summary>
    private Dictionary<string, VKTextFieldBackupDetail> VkTextFieldsBackup { get; set; }

    #endregion

    #region Public Functions And Methods

    /// <summary>
    /// Start collecting all changes from the given proposal
    /// </summary>
    /// <param name="proposal"></param>
    public void StartCollecting(Proposal proposal)
    {
        //Discard the current collector by default
        Discard();

        //Set the given proposal
        Proposal = proposal;

        //Create a new change set
        ChangeSet = new ProposalChangeSet();

        //Subcribe all objecttrackch events
        SubscribeChangeTrackerEvents(Proposal);

        //Backup vk fields
        BackupVkFields(proposal);
    }
    
    /// <summary>
     /// Method returns current proposal changeset.
     /// The collector starts a new changeset afterwards.
     /// </summary>
     /// <returns>Complete changeset collected since the last call</returns>
     public ProposalChangeSet GetChanges()
     {
         // VK field edits are turned into alterations only at this point. The snapshot comparison
         // must run before the change set is swapped out, or those edits would end up in the next
         // change set.
         ProcessVkFieldsBackup();

         //Return the collected change set
         var changeSet = ChangeSet;

         //Create a new change set
         ChangeSet = new ProposalChangeSet();

         //Return the collected change set
         return changeSet;
     }

    /// <summary>
    /// Stop collecting all changes from the selected proposal
    /// </summary>

    public ProposalChangeSet StopCollecting()
    {
        // VK field edits are compared before the events are unsubscribed, so the returned change
        // set also holds them. The collector keeps its change set, which means a later GetChanges
        // returns the same instance.
        ProcessVkFieldsBackup();

        //Unsubscribe all objecttrackch events
        UnSubcribeChangeTrackerEvents(Proposal);

        //Return the collected change set
        return ChangeSet;
    }

    /// <summary>
    /// Discard the selected proposal and ChangeTrak
    /// </summary>
    public void Discard()
    {
        //Unsubscribe all objecttrackch events
        UnSubcribeChangeTrackerEvents(Proposal);

        //Clear backup
        VkFieldsBackup?.Clear();
        // The backups are cleared rather than dropped. ProcessVkFieldsBackup still needs non-null
        // dictionaries afterwards, and BackupVkFields creates new ones anyway.
        VkTextFieldsBackup?.Clear();
        
        //Clear the selected change set
        ChangeSet = null;
    }

    #endregion

    #region Private Functions And Methods

    /// <summary>
    /// Backup all vk fields
    /// </summary>
    /// <param name="proposal"></param>
    private void BackupVkFields(Proposal proposal)
    {
        // Fresh dictionaries are created on every call, even when the proposal is null. The caller
        // can therefore always enumerate them.
        VkFieldsBackup = new Dictionary<string, VKFieldBackupDetail>();
        VkTextFieldsBackup = new Dictionary<string, VKTextFieldBackupDetail>();

        // A null proposal or a null configuration leaves both snapshots empty. In that case every
        // VK field found later counts as new.
        if (proposal != null )
        {
            // Backup fields of all configuration
            if (proposal.Configuration == null)
            {
                // The return only ends the backup; the empty dictionaries created above stay in
                // place.
                return;
            }

            // Keys have the form "<ComponentID>|<field name>", for example "3f2a…|Price".
            // Dictionary.Add throws if two configuration items share a ComponentID and a field
            // name.
            proposal.Configuration.ToList().ForEach(item =>
            {
                // Only the current values are stored. The value stored is the one in the item's VK
                // dictionary at the moment of the snapshot.
                item.VKField.Dictionary.ForEach(field =>
                {
                    // ComponentId and FieldName are kept next to the key so the alteration can be
                    // built without parsing the key again.
                    VkFieldsBackup.Add($"{item.ComponentID}|{field.Key}", new VKFieldBackupDetail { ComponentId = item.ComponentID, FieldName = field.Key, Value = field.Value });
                });

                // VK text fields get their own dictionary, so the same key may appear in both
                // without a clash.
                item.VKTextField.Dictionary.ForEach(field =>
                {
                    VkTextFieldsBackup.Add($"{item.ComponentID}|{field.Key}", new VKTextFieldBackupDetail { ComponentId = item.ComponentID, FieldName = field.Key, Value = field.Value });
                });
            });
        }
    }

    /// <summary>
    /// Process all vk fields backup
    /// </summary>
    private void ProcessVkFieldsBackup()
    {
        // The references to the previous snapshot are kept before BackupVkFields replaces the
        // properties with new dictionaries.
        var oldVkFieldBackup = VkFieldsBackup;
        var oldVkTextFieldBackup = VkTextFieldsBackup;

        //Update backup with the current value
        BackupVkFields(Proposal);

        // These types tag the alterations so that VK and VK text field edits can be told apart in
        // the change set.
        var vkFieldType = typeof(VKField);
        var vkTextFieldType = typeof(VKTextField);

        // After Discard the change set is null. A new one is created so that the comparison below
        // always has a target.
        if (ChangeSet == null)
        {
            ChangeSet = new ProposalChangeSet();
        }

        // Only fields in the new snapshot are visited. A field that exists only in the old
        // snapshot produces no alteration.
        VkFieldsBackup.ForEach(item =>
        {
            //Compare with old value
            if (oldVkFieldBackup.ContainsKey(item.Key) && oldVkFieldBackup[item.Key].Value == item.Value.Value)
            {
                // If the key exists and the value is unchanged, nothing is recorded. A key missing
                // from the old snapshot is recorded as a change.
                return;
            }

            (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAlteration(vkFieldType, item.Value.ComponentId,
                item.Value.FieldName, item.Value.Value);
        });

        // Text fields use the same rule: they are recorded if new or if the value differs.
        VkTextFieldsBackup.ForEach(item =>
        {
            //Compare with old value
            if (oldVkTextFieldBackup.ContainsKey(item.Key) && oldVkTextFieldBackup[item.Key].Value == item.Value.Value)
            {
                return;
            }

            (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAlteration(vkTextFieldType, item.Value.ComponentId,
                item.Value.FieldName, item.Value.Value);
        });
        
        oldVkFieldBackup.Clear();
        oldVkTextFieldBackup.Clear();
        
        GC.Collect();
    }

    /// <summary>
    /// Subcribe all objecttrackch events
    /// </summary>
    /// <param name="proposal"></param>
    private void SubscribeChangeTrackerEvents(Proposal proposal)
    {
        // A null proposal subscribes nothing. The backups are still reset by the caller.
        if (proposal != null)
        {
            // Subscribe events for the proposal itself
            proposal.ChangeTracker.ObjectStateChanged += ProposalChangedEvent;
            
            // Subscribe events for all companies
            if (proposal.Company1 != null) proposal.Company1.ChangeTracker.ObjectStateChanged += CompanyChangedEvent;
            // Each company slot is optional and is subscribed only when set. The same handler
            // serves all four slots, because the owner of the tracker identifies the company.
            if (proposal.Company2 != null) proposal.Company2.ChangeTracker.ObjectStateChanged += CompanyChangedEvent;
            if (proposal.Company3 != null) proposal.Company3.ChangeTracker.ObjectStateChanged += CompanyChangedEvent;
            if (proposal.Company4 != null) proposal.Company4.ChangeTracker.ObjectStateChanged += CompanyChangedEvent;

            // Subscribe events for all persons
            if (proposal.Person1 != null) proposal.Person1.ChangeTracker.ObjectStateChanged += PersonChangedEvent;
            // Person slots follow the same rule as companies: they are optional, and one handler
            // serves all of them.
            if (proposal.Person2 != null) proposal.Person2.ChangeTracker.ObjectStateChanged += PersonChangedEvent;
            if (proposal.Person3 != null) proposal.Person3.ChangeTracker.ObjectStateChanged += PersonChangedEvent;
            if (proposal.Person4 != null) proposal.Person4.ChangeTracker.ObjectStateChanged += PersonChangedEvent;

            //Subscribe events for the configuration
            if (proposal.Configuration != null)
            {
                //Subscribe tree changes with events (new items)
                proposal.Configuration.Root.OnTreeItemChanged += ConfigurationChangeEvent;

                //Subscribe tree items changes
                var items = proposal.Configuration.ToList();
                // Items present at start are subscribed here. Items added later are subscribed by
                // ConfigurationChangeEvent.
                for (var itemIndex = 0; itemIndex < items.Count; itemIndex++)
                {
                    // This subscribes the item itself and every child collection and entry it
                    // owns.
                    SubscribeConfigurationItemEvents(items[itemIndex]);
                }
            }
        }
    }

    /// <summary>
    /// Subcribe for all events of a specific configuration item
    /// </summary>
    /// <param name="configurationItem"></param>
    private void SubscribeConfigurationItemEvents(ConfigurationItem configurationItem)
    {
        //Subscribe events for all configuration items
        configurationItem.ChangeTracker.ObjectStateChanged += ConfigurationItemChangedEvent;


        // Subscribe file events for all configuration item global attribute changes
        if (configurationItem.GlobalAttributes != null)
        {
            //Subscribe list item add/remove events
            configurationItem.GlobalAttributes.CollectionChanged += ConfigurationItemGlobalAttributeCollectionChangedEvent;

            //Subscribe change events for all list items
            foreach (var globalAttribute in configurationItem.GlobalAttributes)
            {
                // Entries present now are subscribed directly. Entries added later are subscribed
                // in the CollectionChanged handler.
                globalAttribute.ChangeTracker.ObjectStateChanged += ConfigurationItemGlobalAttributeChangedEvent;
            }
        }

        // Subscribe file events for all configuration item local attribute changes
        if (configurationItem.LocalAttributes != null)
        {
            //Subscribe list item add/remove events
            configurationItem.LocalAttributes.CollectionChanged += ConfigurationItemLocalAttributeCollectionChangedEvent;

            //Subscribe change events for all list items
            foreach (var localAttribute in configurationItem.LocalAttributes)
            {
                // Local attributes follow the same rule as global ones: existing entries are
                // subscribed here, added ones in the collection handler.
                localAttribute.ChangeTracker.ObjectStateChanged += ConfigurationItemLocalAttributeChangedEvent;
            }
        }

        // Subscribe file events for all configuration item description changes
        if (configurationItem.Dictionary == null)
        {
            // A missing description dictionary is created on the item itself, so later additions
            // raise CollectionChanged. Note that this changes the item.
            configurationItem.Dictionary = new ComponentDictionary();
        }

        //Subscribe list item add/remove events
        configurationItem.Dictionary.CollectionChanged += ConfigurationItemDescriptionCollectionChangedEvent;

        //Subscribe change events for all list items
        foreach (var description in configurationItem.Dictionary)
        {
            description.ChangeTracker.ObjectStateChanged += ConfigurationItemDescriptionChangedEvent;
        }

        // Subscribe file events for all configuration item component var field value changes
        if (configurationItem.ComponentVarfields == null)
        {
            // The var field collection is created in the same way. This lets added var fields be
            // tracked on items that started without any.
            configurationItem.ComponentVarfields = new ComponentVarFields();
        }

        //Subscribe list item add/remove events
        configurationItem.ComponentVarfields.CollectionChanged += ConfigurationItemComponentVarFieldCollectionChangedEvent;

        //Subscribe change events for all list items
        foreach (var componentVarField in configurationItem.ComponentVarfields)
        {
            componentVarField.ChangeTracker.ObjectStateChanged += ConfigurationItemComponentVarFieldChangedEvent;
        }

        // Subscribe file events for all configuration item config calculation data changes
        if (configurationItem.ConfigCalculationData != null)
        {
            //Subscribe list item add/remove events
            configurationItem.ConfigCalculationData.CollectionChanged += ConfigurationItemConfigCalculationDataCollectionChangedEvent;

            //Subscribe change events for all list items
            foreach (var componentVarField in configurationItem.ConfigCalculationData)
            {
                // Calculation data needs three levels of events: the item tracker, its
                // CalculationFields collection, and each field's PropertyChanged.
                componentVarField.ChangeTracker.ObjectStateChanged += ConfigurationItemConfigCalculationDataChangedEvent;
                // Fields added to or removed from this collection are subscribed or unsubscribed
                // in the matching collection handler.
                componentVarField.CalculationFields.CollectionChanged += ConfigurationItemConfigCalculationDataCalculationFieldsChangedEvent;

                // Each existing field gets its own PropertyChanged handler.
                foreach (var calcField in componentVarField.CalculationFields.Values)
                {
                    calcField.PropertyChanged += ConfigurationItemConfigCalculationDataCalculationFieldChangedEvent;
                    // The field's change state is accepted right after subscribing, so that edits
                    // made before collection started are not carried over.
                    calcField.AcceptChanges();
                }
            }
        }

        // Subscribe component custom definition value items
        if (configurationItem.ComponentCustomDefinitionValues != null)
        {
            //Subscribe list item add/remove events
            configurationItem.ComponentCustomDefinitionValues.CollectionChanged += ConfigurationItemComponentCustomDefinitionValueCollectionChangedEvent;

            //Subscribe change events for all list items
            foreach (var componentCustomDefinitionValueItem in configurationItem.ComponentCustomDefinitionValues)
            {
                // The handler for these trackers records a change only when the sender is the
                // value item itself.
                componentCustomDefinitionValueItem.ChangeTracker.ObjectStateChanged += ConfigurationItemComponentCustomDefinitionValueChangedEvent;
            }
        }
    }

    /// <summary>
    /// UnSubscribe for all events of a specific configuration item
    /// </summary>
    /// <param name="configurationItem"></param>
    private void UnSubscribeConfigurationItemEvents(ConfigurationItem configurationItem)
    {
        //Unsubscribe events for all configuration items
        configurationItem.ChangeTracker.ObjectStateChanged -= ConfigurationItemChangedEvent;

        // Unsubscribe file events for all configuration item global attribute changes
        if (configurationItem.GlobalAttributes != null)
        {
            //Unsubscribe list item add/remove events
            configurationItem.GlobalAttributes.CollectionChanged -= ConfigurationItemGlobalAttributeCollectionChangedEvent;

            //Unsubscribe change events for all list items
            for (var itemIndex = configurationItem.GlobalAttributes.Count - 1; itemIndex >= 0; itemIndex--)
            {
                // The loop runs backwards by index. It only removes handlers and does not change
                // the collection.
                configurationItem.GlobalAttributes[itemIndex].ChangeTracker.ObjectStateChanged -= ConfigurationItemGlobalAttributeChangedEvent;
            }
        }

        // Unsubscribe file events for all configuration item local attribute changes
        if (configurationItem.LocalAttributes != null)
        {
            //Unsubscribe list item add/remove events
            configurationItem.LocalAttributes.CollectionChanged -= ConfigurationItemLocalAttributeCollectionChangedEvent;

            //Unsubscribe change events for all list items
            for (var itemIndex = configurationItem.LocalAttributes.Count - 1; itemIndex >= 0; itemIndex--)
            {
                // The same backwards loop is used for local attributes.
                configurationItem.LocalAttributes[itemIndex].ChangeTracker.ObjectStateChanged -= ConfigurationItemLocalAttributeChangedEvent;
            }
        }

        // Unsubscribe file events for all configuration item description changes
        if (configurationItem.Dictionary != null)
        {
            //Unsubscribe list item add/remove events
            configurationItem.Dictionary.CollectionChanged -= ConfigurationItemDescriptionCollectionChangedEvent;

            //Unsubscribe change events for all list items
            for (var itemIndex = configurationItem.Dictionary.Count - 1; itemIndex >= 0; itemIndex--)
            {
                // Descriptions are unsubscribed by index, in reverse.
                configurationItem.Dictionary[itemIndex].ChangeTracker.ObjectStateChanged -= ConfigurationItemDescriptionChangedEvent;
            }
        }

        // Unsubscribe file events for all configuration item component var field value changes
        if (configurationItem.ComponentVarfields != null)
        {
            //Unsubscribe list item add/remove events
            configurationItem.ComponentVarfields.CollectionChanged -= ConfigurationItemComponentVarFieldCollectionChangedEvent;

            //Unsubscribe change events for all list items
            for (var itemIndex = configurationItem.ComponentVarfields.Count - 1; itemIndex >= 0; itemIndex--)
            {
                // Var fields are unsubscribed by index, in reverse.
                configurationItem.ComponentVarfields[itemIndex].ChangeTracker.ObjectStateChanged -= ConfigurationItemComponentVarFieldChangedEvent;
            }
        }

        // Unsubscribe file events for all configuration item config calculation data changes
        if (configurationItem.ConfigCalculationData != null)
        {
            //Unsubscribe list item add/remove events
            configurationItem.ConfigCalculationData.CollectionChanged -= ConfigurationItemConfigCalculationDataCollectionChangedEvent;

            //Unsubscribe change events for all items
            foreach (var configCalculationData in configurationItem.ConfigCalculationData)
            {
                // Calculation data is unsubscribed at all three levels subscribed above. Custom
                // definition values are not unsubscribed here.
                configCalculationData.ChangeTracker.ObjectStateChanged -= ConfigurationItemConfigCalculationDataChangedEvent;
                // CalculationFields must not be null here, because it is dereferenced without a
                // check.
                configCalculationData.CalculationFields.CollectionChanged -= ConfigurationItemConfigCalculationDataCalculationFieldsChangedEvent;

                // Only the fields present now are unsubscribed. Any field removed earlier has
                // already been unsubscribed by the collection handler.
                foreach (var calcField in configCalculationData.CalculationFields.Values)
                {
                    // Removing a handler that was never added does nothing.
                    calcField.PropertyChanged -= ConfigurationItemConfigCalculationDataCalculationFieldChangedEvent;
                }
            }
        }
    }

    /// <summary>
    /// Method adds the given command to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter</param>
    /// <param name="senderId">Senders id</param>
    /// <param name="propertyName">Name of the change property</param>
    /// <param name="propertyValue">New value of the property</param>
    private void AddToProposalChangeSet(Type type, Guid senderId, string propertyName, object propertyValue)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAlteration(type, senderId, propertyName, propertyValue);
    }

    /// <summary>
    /// Method adds the given collection added or removed item to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter</param>
    /// <param name="senderId">Id of the configuration item, where the object is added to</param>
    /// <param name="secondId">Id of the second key in the case of two id dictionaries (e.g. localAttributes, globalAttributes, description or varfield)</param>
    /// <param name="propertyName">Name of the change property</param>
    /// <param name="propertyValue">New value of the property</param>
    private void AddToProposalChangeSet(Type type, Guid senderId, Guid secondId, string propertyName, object propertyValue)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAlteration(type, senderId, secondId, propertyName, propertyValue);
    }

    /// <summary>
    /// Method adds the given vk field change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter</param>
    /// <param name="senderId">Senders id</param>
    /// <param name="fieldId">Field id</param>
    /// <param name="propertyName">Name of the change property</param>
    /// <param name="propertyValue">New value of the property</param>
    private void AddToProposalChangeSet(Type type, Guid senderId, int fieldId, string propertyName, object propertyValue)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAlteration(type, senderId, fieldId, propertyName, propertyValue);
    }

    /// <summary>
    /// Method adds the given add child change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to configuration item)</param>
    /// <param name="configurationItemId">Id of the configuration item</param>
    /// <param name="position">Index of the inserted configuration item</param>
    /// <param name="newConfigurationItem">New configuration item</param>
    private void AddAddChildToProposalChangeSet(Type type, Guid configurationItemId, int position, ConfigurationItem newConfigurationItem)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddAddChildAlteration(type, configurationItemId, position, newConfigurationItem);
    }

    /// <summary>
    /// Method adds the given remove child change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to configuration item)</param>
    /// <param name="configurationItemId">Id of the configuration item</param>
    private void AddDeleteAlterationToProposalChangeSet(Type type, Guid configurationItemId)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddDeleteAlteration(type, configurationItemId);
    }

    /// <summary>
    /// Method adds the given description collection add change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to ComponentDictionaryEntry)</param>
    /// <param name="componentDescriptionId">Id of the entry</param>
    /// <param name="newComponentDictionaryEntry">New entry</param>
    private void AddDictionaryEntryToProposalChangeSet(Type type, Guid componentDescriptionId, ComponentDictionaryEntry newComponentDictionaryEntry)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddDictionaryEntryAlteration(type, componentDescriptionId, newComponentDictionaryEntry);
    }

    /// <summary>
    /// Method adds the given global attribute collection remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to globalAttribute)</param>
    /// <param name="configurationItemId">Component id of the globalAttribute</param>
    /// <param name="globalAttribute">Id of the globalAttribute</param>
    private void AddRemoveGlobalAttributeToProposalChangeSet(Type type, Guid configurationItemId, Guid globalAttribute)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveGlobalAttributeToProposalChangeSet(type, configurationItemId, globalAttribute);
    }

    /// <summary>
    /// Method adds the given local attribute collection remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to localAttribute)</param>
    /// <param name="configurationItemId">Component id of the localAttribute</param>
    /// <param name="localAttribute">Id of the localAttribute</param>
    private void AddRemoveLocalAttributeToProposalChangeSet(Type type, Guid configurationItemId, Guid localAttribute)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveLocalAttributeToProposalChangeSet(type, configurationItemId, localAttribute);
    }

    /// <summary>
    /// Method adds the given description collection remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to Description)</param>
    /// <param name="configurationItemId">Id of the configuration item</param>
    /// <param name="componentDescriptionId">DescriptionId</param>
    private void AddRemoveDictionaryEntryToProposalChangeSet(Type type, Guid configurationItemId, Guid componentDescriptionId)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveDictionaryEntryToProposalChangeSet(type, configurationItemId, componentDescriptionId);
    }

    /// <summary>
    /// Method adds the given global attributes collection change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to globalAttribute)</param>
    /// <param name="componentDescriptionId">Component id of the globalAttribute</param>
    /// <param name="newGlobalAttribute">Added globalAttribute</param>
    private void AddGlobalAttributeToProposalChangeSet(Type type, Guid componentDescriptionId, GlobalAttribute newGlobalAttribute)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddGlobalAttributeAlteration(type, componentDescriptionId, newGlobalAttribute);
    }

    /// <summary>
    /// Method adds the given local attributes collection change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to localAttribute)</param>
    /// <param name="componentDescriptionId">Component id of the localAttribute</param>
    /// <param name="newLocalAttribute">Added localAttribute</param>
    private void AddLocalAttributeToProposalChangeSet(Type type, Guid componentDescriptionId, LocalAttribute newLocalAttribute)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddLocalAttributeAlteration(type, componentDescriptionId, newLocalAttribute);
    }

    /// <summary>
    /// Method adds the given varfield add change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to varfield)</param>
    /// <param name="newComponentVarField">New varfield</param>
    private void AddVarFieldToProposalChangeSet(Type type, ComponentVarField newComponentVarField)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddVarFieldAlterationToProposalChangeSet(type, newComponentVarField);
    }

    /// <summary>
    /// Method adds the given varfield remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to varfield)</param>
    /// <param name="varField">VarField</param>
    private void AddRemoveVarFieldToProposalChangeSet(Type type, ComponentVarField varField)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveVarFieldToProposalChangeSet(type, varField);
    }

    /// <summary>
    /// Method adds the configCalculationDataItem add change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to configCalculationDataItem)</param>
    /// <param name="newCalculationDataItem">Added new calculation data item to the collection</param>
    private void AddCalculationDataItemToProposalChangeSet(Type type, ConfigCalculationDataItem newCalculationDataItem)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddCalculationDataItemAlteration(type, newCalculationDataItem);
    }

    /// <summary>
    /// Method adds the configCalculationDataItem remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to configCalculationDataItem)</param>
    /// <param name="calculationDataItem">Removed calculation data item from the collection</param>
    private void AddRemoveCalculationDataItemToProposalChangeSet(Type type, ConfigCalculationDataItem calculationDataItem)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveCalculationDataItemToProposalChangeSet(type, calculationDataItem);
    }

    /// <summary>
    /// Method adds the ComponentCustomDefinitionValueItem add change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to SystemInfoObjectComponentCustomDefinitionValueObjectItem)</param>
    /// <param name="componentCustomDefinitionValueItem">Added new SystemInfoObjectComponentCustomDefinitionValueObjectItem to the collection</param>
    private void AddComponentCustomDefinitionValueItemToProposalChangeSet(Type type, ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddComponentCustomDefinitionValueItemToProposalChangeSet(type, componentCustomDefinitionValueItem);
    }

    /// <summary>
    /// Method adds the SystemInfoObjectComponentCustomDefinitionValueObjectItem remove change to the proposalChangeSet
    /// </summary>
    /// <param name="type">Type of the parameter (fixed to SystemInfoObjectComponentCustomDefinitionValueObjectItem)</param>
    /// <param name="componentCustomDefinitionValueItem">Removed SystemInfoObjectComponentCustomDefinitionValueObjectItem from the collection</param>
    private void AddRemoveComponentCustomDefinitionValueItemToProposalChangeSet(Type type, ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
    {
        (ChangeSet ?? (ChangeSet = new ProposalChangeSet())).AddRemoveComponentCustomDefinitionValueItemToProposalChangeSet(type, componentCustomDefinitionValueItem);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Handle all changes in proposal
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ProposalChangedEvent(object sender, EventArgs e)
    {
        // The cast throws if the sender is not an ObjectChangeTracker.
        var changeTracker = (ObjectChangeTracker)sender;

        // An empty OriginalValues means no property has changed, for example when a state change
        // follows AcceptChanges, so nothing is recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            //The owner of this change tracker object is a propsal, because it is the only object type of all these
            //property change handlers, that is only instanciated one (e.g. the owner of all 'Company' trackers is the company).
            var proposal = (Proposal)changeTracker.Owner;
            // The last entry of OriginalValues is taken as the property just changed. The value
            // recorded is the current one, not the original.
            var propertyName = changeTracker.OriginalValues.Last().Key;
            AddToProposalChangeSet(typeof(Proposal), proposal.InternalProposalID, propertyName,
                (proposal.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all changes in configuration
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationChangeEvent(object sender, TreeStructureEventArgs<ConfigurationItem> e)
    {
        // Only AddSibling is handled. Removals of configuration items arrive through the item
        // tracker's Deleted state instead.
        switch (e.Change)
        {
            case ETreeItemEvent.ChildAdded://New configuration item
                //Get needed data
                var treeItem = e.TreeItem;
                // The new item sits at e.Index among the children of e.TreeItem. That means
                // e.TreeItem is the parent.
                var newTreeItem = treeItem.Children[e.Index];

                // A tree node without a value, whether the parent or the child, is ignored
                // completely and is not subscribed.
                if (treeItem.Value != null && newTreeItem.Value != null)
                {
                    //Add to changeset
                    AddAddChildToProposalChangeSet(typeof(Configuration), treeItem.Value.ComponentID, e.Index, newTreeItem.Value);

                    //Subscribe configurationitem events
                    SubscribeConfigurationItemEvents(newTreeItem.Value);
                }

                // Any other tree event falls through without being recorded.
                break;
        }
    }

    /// <summary>
    /// Handle all changes in any configuration item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemChangedEvent(object sender, EventArgs e)
    {
        // The sender must be the tracker of a ConfigurationItem, otherwise the casts throw.
        var changeTracker = (ObjectChangeTracker)sender;

        var configurationItem = (ConfigurationItem)changeTracker.Owner;
        // A deleted item is unsubscribed first, so that later events from its children no longer
        // reach the collector.
        if (changeTracker.State == ObjectState.Deleted)
        {
            //- If parameter was deleted => unsubscribe all properties
            UnSubscribeConfigurationItemEvents(configurationItem);

            //Add to changeset
            AddDeleteAlterationToProposalChangeSet(typeof(Configuration), configurationItem.ComponentID);

            // A deleted item records only the delete alteration, with no property changes.
            return;
        }

        //Check for property changes
        if (changeTracker.OriginalValues.Count > 0)
        {
            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(ConfigurationItem), configurationItem.ComponentID, propertyName,
                (configurationItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all add/remove events in configuration item global attribute
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemGlobalAttributeCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Only Add and Remove are handled. Replace, Move and Reset raise no alteration.
            foreach (var newItem in e.NewItems)
            {
                // Entries without a change tracker are skipped. They are neither subscribed nor
                // recorded.
                if (newItem is GlobalAttribute globalAttribute and { ChangeTracker: not null })
                {
                    // Subscribing before recording means later edits to the new entry are tracked
                    // as well.
                    globalAttribute.ChangeTracker.ObjectStateChanged += ConfigurationItemGlobalAttributeChangedEvent;

                    //Add to changeset
                    AddGlobalAttributeToProposalChangeSet(typeof(GlobalAttribute), globalAttribute.GlobalConfigurationAttributeID, globalAttribute);
                }
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // For Remove, the handler is detached from each old item and the removal is recorded.
            foreach (var oldItem in e.OldItems)
            {
                if (oldItem is GlobalAttribute globalAttribute and { ChangeTracker: not null })
                {
                    // The handler is detached so the removed entry no longer adds alterations.
                    globalAttribute.ChangeTracker.ObjectStateChanged -= ConfigurationItemGlobalAttributeChangedEvent;

                    //Add to changeset
                    AddRemoveGlobalAttributeToProposalChangeSet(typeof(GlobalAttribute), globalAttribute.GlobalConfigurationAttributeID, globalAttribute.GlobalConfigurationAttributeID);
                }
            }
        }
    }

    /// <summary>
    /// Handle all aggList item value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemGlobalAttributeChangedEvent(object sender, EventArgs e)
    {
        // A sender that is not a tracker is ignored.
        if (!(sender is ObjectChangeTracker changeTracker))
        {
            // Nothing is recorded for such a sender.
            return;
        }

        // An empty OriginalValues means no property changed, so nothing is recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // The cast throws if the owner is not a GlobalAttribute.
            var listItem = (GlobalAttribute)changeTracker.Owner;

            // A null owner or a ComponentID without a value ends the handler, because the
            // alteration needs the component as its key.
            if (!listItem?.ComponentID.HasValue ?? true)
            {
                // Nothing is recorded for an attribute that has no component.
                return;
            }

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(GlobalAttribute), listItem.ComponentID.Value, listItem.GlobalConfigurationAttributeID,
                propertyName, (listItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all add/remove events in configuration item local attribute
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemLocalAttributeCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Local attributes follow the same Add/Remove-only rule as global ones.
            foreach (var newItem in e.NewItems)
            {
                // Entries without a change tracker are skipped.
                if (newItem is LocalAttribute localAttribute and { ChangeTracker: not null })
                {
                    // The new entry is subscribed before the addition is recorded.
                    localAttribute.ChangeTracker.ObjectStateChanged += ConfigurationItemLocalAttributeChangedEvent;

                    //Add to changeset
                    AddLocalAttributeToProposalChangeSet(typeof(LocalAttribute), localAttribute.LocalConfigurationAttributeID, localAttribute);
                }
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // Removed local attributes are unsubscribed and recorded.
            foreach (var oldItem in e.OldItems)
            {
                if (oldItem is LocalAttribute localAttribute and { ChangeTracker: not null })
                {
                    // The handler is detached so the removed entry no longer adds alterations.
                    localAttribute.ChangeTracker.ObjectStateChanged -= ConfigurationItemLocalAttributeChangedEvent;

                    //Add to changeset
                    AddRemoveLocalAttributeToProposalChangeSet(typeof(LocalAttribute), localAttribute.LocalConfigurationAttributeID, localAttribute.LocalConfigurationAttributeID);
                }
            }
        }
    }

    /// <summary>
    /// Handle all attribute item value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemLocalAttributeChangedEvent(object sender, EventArgs e)
    {
        // A sender that is not a tracker is ignored.
        if (!(sender is ObjectChangeTracker changeTracker))
        {
            // Nothing is recorded for such a sender.
            return;
        }

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // The cast throws if the owner is not a LocalAttribute.
            var listItem = (LocalAttribute)changeTracker.Owner;

            // A missing owner or ComponentID ends the handler without recording anything.
            if (!listItem?.ComponentID.HasValue ?? true)
            {
                // Nothing is recorded for such an entry.
                return;
            }

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(LocalAttribute), listItem.ComponentID.Value, listItem.LocalConfigurationAttributeID, propertyName,
                (listItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all add/remove events in configuration item description
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemDescriptionCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Descriptions are filtered by ComponentID rather than by the tracker. A null
            // ChangeTracker on an entry with a ComponentID would throw on the next line.
            foreach (var newItem in e.NewItems)
            {
                // Entries without a ComponentID are neither subscribed nor recorded.
                if (newItem is ComponentDictionaryEntry componentDictionaryEntry && componentDictionaryEntry.ComponentID != null)
                {
                    // The new entry is subscribed before the addition is recorded.
                    componentDictionaryEntry.ChangeTracker.ObjectStateChanged += ConfigurationItemDescriptionChangedEvent;

                    //Add to changeset
                    AddDictionaryEntryToProposalChangeSet(typeof(ComponentDictionaryEntry), componentDictionaryEntry.ComponentDescriptionID, componentDictionaryEntry);
                }
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // Removal needs ComponentID.Value, which is the reason for the null check before it.
            foreach (var oldItem in e.OldItems)
            {
                // Only entries that have a ComponentID are handled.
                if (oldItem is ComponentDictionaryEntry componentDictionaryEntry && (componentDictionaryEntry.ComponentID != null && componentDictionaryEntry.ComponentID != null))
                {
                    // The handler is detached so the removed entry no longer adds alterations.
                    componentDictionaryEntry.ChangeTracker.ObjectStateChanged -= ConfigurationItemDescriptionChangedEvent;

                    //Add to changeset
                    AddRemoveDictionaryEntryToProposalChangeSet(typeof(ComponentDictionaryEntry), componentDictionaryEntry.ComponentID.Value, componentDictionaryEntry.ComponentDescriptionID);
                }
            }
        }
    }

    /// <summary>
    /// Handle all description item value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemDescriptionChangedEvent(object sender, EventArgs e)
    {
        // The cast throws if the sender is not an ObjectChangeTracker.
        var changeTracker = (ObjectChangeTracker)sender;

        // A deleted description records no property change. Its removal is reported by the
        // collection handler.
        if (changeTracker.State == ObjectState.Deleted)
        {
            // Nothing is recorded for a deleted description.
            return;
        }

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // ComponentID.Value below throws if the entry has no component.
            var listItem = (ComponentDictionaryEntry)changeTracker.Owner;

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(ComponentDictionaryEntry), listItem.ComponentID.Value, listItem.ComponentDescriptionID,
                propertyName, (listItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all add/remove events in configuration item varfields
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemComponentVarFieldCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Var fields follow the same Add/Remove-only rule.
            foreach (var newItem in e.NewItems)
            {
                // Entries without a change tracker are skipped.
                if (newItem is ComponentVarField componentVarField and { ChangeTracker: not null })
                {
                    // The new var field is subscribed before the addition is recorded.
                    componentVarField.ChangeTracker.ObjectStateChanged += ConfigurationItemComponentVarFieldChangedEvent;

                    //Add to changeset
                    AddVarFieldToProposalChangeSet(typeof(ComponentVarField), componentVarField);
                }
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // Removed var fields are unsubscribed and recorded with the whole object.
            foreach (var oldItem in e.OldItems)
            {
                if (oldItem is ComponentVarField componentVarField and { ChangeTracker: not null })
                {
                    // The handler is detached so the removed var field no longer adds alterations.
                    componentVarField.ChangeTracker.ObjectStateChanged -= ConfigurationItemComponentVarFieldChangedEvent;

                    //Add to changeset
                    AddRemoveVarFieldToProposalChangeSet(typeof(ComponentVarField), componentVarField);
                }
            }
        }
    }

    /// <summary>
    /// Handle all varfield value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemComponentVarFieldChangedEvent(object sender, EventArgs e)
    {
        // A sender that is not a tracker is ignored.
        if (!(sender is ObjectChangeTracker changeTracker))
        {
            // Nothing is recorded for such a sender.
            return;
        }

        // Deletions are reported through the collection, so a Deleted state is not recorded here.
        if (changeTracker.State == ObjectState.Deleted)
        {
            // Nothing is recorded for a deleted var field.
            return;
        }

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // The cast throws if the owner is not a ComponentVarField.
            var listItem = (ComponentVarField)changeTracker.Owner;

            // An alteration needs a non-empty ComponentID and a VarFieldType, which serves as the
            // integer field id. Without both, nothing is recorded.
            if ((!listItem?.ComponentID.HasValue ?? true) || !listItem.VarFieldType.HasValue || listItem.ComponentID == Guid.Empty)
            {
                // Nothing is recorded for such a var field.
                return;
            }

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(ComponentVarField), listItem.ComponentID.Value, listItem.VarFieldType.Value, propertyName,
                (listItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Collection changed event for config calculation data
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemConfigCalculationDataCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // Calculation data items follow the same Add/Remove-only rule.
            foreach (var newItem in e.NewItems)
            {
                // Entries without a change tracker are skipped.
                if (newItem is ConfigCalculationDataItem configCalculationDataItem and { ChangeTracker: not null })
                {
                    // The new item is subscribed before the addition is recorded.
                    configCalculationDataItem.ChangeTracker.ObjectStateChanged += ConfigurationItemConfigCalculationDataChangedEvent;

                    //Add to changeset
                    AddCalculationDataItemToProposalChangeSet(typeof(ConfigCalculationDataItem), configCalculationDataItem);

                    //AcceptChanges to config calculation data item (clearing old changes after re-/adding)
                    configCalculationDataItem.ChangeTracker.AcceptChanges();
                }
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // Removed calculation data items are unsubscribed and recorded.
            foreach (var oldItem in e.OldItems)
            {
                // Entries without a change tracker are skipped.
                if (oldItem is ConfigCalculationDataItem configCalculationDataItem and { ChangeTracker: not null })
                {
                    // Only the item's tracker handler is detached here. The handlers on its
                    // CalculationFields stay attached.
                    configCalculationDataItem.ChangeTracker.ObjectStateChanged -= ConfigurationItemConfigCalculationDataChangedEvent;

                    //Add to changeset
                    AddRemoveCalculationDataItemToProposalChangeSet(typeof(ConfigCalculationDataItem), configCalculationDataItem);
                }
            }
        }
    }

    /// <summary>
    /// Collection changed event for ConfigCalculationDataItem.CalculationFields
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemConfigCalculationDataCalculationFieldsChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        //Added
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
        {
            // The explicit loop type casts each item. Anything other than KeyValuePair<string,
            // CalculationField> throws InvalidCastException.
            foreach (KeyValuePair<string, CalculationField> newItem in e.NewItems)
            {
                // A null Value on the next line would throw, because the Add branch does not check
                // for null.
                var calcField = newItem.Value;

                // The new field is subscribed before its change state is accepted.
                calcField.PropertyChanged += ConfigurationItemConfigCalculationDataCalculationFieldChangedEvent;

                //AcceptChanges to calc field item (clearing old changes after re-/adding)
                calcField.AcceptChanges();
            }
        }

        //Removed
        if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
        {
            // The same cast rule applies to removed items.
            foreach (KeyValuePair<string, CalculationField> oldItem in e.OldItems)
            {
                // The value of the removed pair is read before detaching its handler.
                var calcField = oldItem.Value;

                // A null field is skipped, so only real fields are unsubscribed.
                if (calcField != null)
                {
                    // The handler is detached so the removed field no longer adds alterations.
                    calcField.PropertyChanged -= ConfigurationItemConfigCalculationDataCalculationFieldChangedEvent;
                }
            }
        }
    }

    /// <summary>
    /// Collection changed event for ConfigurationItem.ConfigCustomScriptFields
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemConfigCustomScriptFieldsCollectionChangedEvent(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Handle all config config calculation data value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemConfigCalculationDataChangedEvent(object sender, EventArgs e)
    {
        // The cast throws if the sender is not an ObjectChangeTracker.
        var changeTracker = (ObjectChangeTracker)sender;

        // Deletions of calculation data are not recorded by this handler.
        if (changeTracker.State == ObjectState.Deleted)
        {
            // Nothing is recorded for a deleted item.
            return;
        }

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // ComponentID.Value in the next call throws if the item has no component.
            var listItem = (ConfigCalculationDataItem)changeTracker.Owner;

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            // The key is the component and ComponentCalculationDataID. The value recorded is the
            // current value of the last changed property.
            AddToProposalChangeSet(typeof(ConfigCalculationDataItem), listItem.ComponentID.Value,
                listItem.ComponentCalculationDataID, propertyName, (listItem.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all config config calculation data value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemConfigCalculationDataCalculationFieldChangedEvent(object sender, PropertyChangedEventArgs e)
    {
        // A sender of another type gives null, and null name and value are then recorded.
        var calcField = sender as CalculationField;

        // Calculation field changes carry Guid.Empty as their id. Only the field name identifies
        // them in the change set.
        AddToProposalChangeSet(typeof(CalculationField), System.Guid.Empty, calcField?.FieldName, calcField?.Value);
    }

    /// <summary>
    /// Handle all config vkField value changes in configuration item parameter
    /// </summary>
    /// <param name="componentId"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    private void ConfigurationItemVkFieldChangedEvent(Guid componentId, string key, decimal? value)
    {
        //Add to changeset
        AddToProposalChangeSet(typeof(VKField), componentId, key, value);
    }

    /// <summary>
    /// Handle all config vkTxtField value changes in configuration item parameter
    /// </summary>
    /// <param name="componentId"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    private void ConfigurationItemVkTxtFieldChangedEvent(Guid componentId, string key, string value)
    {
        //Add to changeset
        AddToProposalChangeSet(typeof(VKTextField), componentId, key, value);
    }

    /// <summary>
    /// Handle all company changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void CompanyChangedEvent(object sender, EventArgs e)
    {
        // The sender must be the tracker of a CompanyItem.
        var changeTracker = (ObjectChangeTracker)sender;

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // The cast throws if the owner is not a CompanyItem.
            var company = (CompanyItem)changeTracker.Owner;

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(CompanyItem), company.InternalCompanyID, propertyName, (company.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Handle all person changes
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PersonChangedEvent(object sender, EventArgs e)
    {
        // The sender must be the tracker of a PersonItem.
        var changeTracker = (ObjectChangeTracker)sender;

        // Only property changes are recorded.
        if (changeTracker.OriginalValues.Count > 0)
        {
            // The cast throws if the owner is not a PersonItem.
            var person = (PersonItem)changeTracker.Owner;

            //Get the changed property name
            var propertyName = changeTracker.OriginalValues.Last().Key;

            //Add to changeset
            AddToProposalChangeSet(typeof(PersonItem), person.InternalPersonID, propertyName, (person.GetValue(propertyName)));
        }
    }

    /// <summary>
    /// Collection changed event for config ComponentCustomDefinitionValueItem
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemComponentCustomDefinitionValueCollectionChangedEvent(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
    }

    /// <summary>
    /// Handle all config custom def value changes in configuration item parameter
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ConfigurationItemComponentCustomDefinitionValueChangedEvent(object sender, EventArgs e)
    {
        // Handlers on trackers receive the tracker as the sender. In that case the result is null
        // and nothing is recorded.
        var customFieldValueItem = sender as ComponentCustomDefinitionValueItem;

        // Only a sender that is the value item itself is recorded.
        if (customFieldValueItem != null)
        {
            // The key is the item ID together with its custom field name. The value is recorded as
            // a string.
            AddToProposalChangeSet(typeof(ComponentCustomDefinitionValueItem), customFieldValueItem.ID, customFieldValueItem?.CustomFieldName, customFieldValueItem?.StringValue);
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Method unsubcribe all objecttrackch events
    /// </summary>
    /// <param name="proposal"></param>
    private void UnSubcribeChangeTrackerEvents(Proposal proposal)
    {
        // A null proposal means nothing is subscribed, so there is nothing to detach.
        if (proposal != null)
        {
            //Unsubscribe events for all configuration items
            if (proposal.Configuration != null)
            {
                // The configuration items are unsubscribed before the tree handler, in reverse
                // order of subscription.
                var items = proposal.Configuration.ToList();
                // The loop runs backwards over a list copy.
                for (var itemIndex = items.Count - 1; itemIndex >= 0; itemIndex--)
                {
                    // This detaches the item and its child collections.
                    UnSubscribeConfigurationItemEvents(items[itemIndex]);
                }
            }

            //Unsubscribe events for all companies
            if (proposal.Company4 != null) proposal.Company4.ChangeTracker.ObjectStateChanged -= CompanyChangedEvent;
            // Companies and persons are detached in the reverse order of
            // SubscribeChangeTrackerEvents. Removing a handler that was never added does nothing.
            if (proposal.Company3 != null) proposal.Company3.ChangeTracker.ObjectStateChanged -= CompanyChangedEvent;
            // The next company slot is detached in reverse order.
            if (proposal.Company2 != null) proposal.Company2.ChangeTracker.ObjectStateChanged -= CompanyChangedEvent;
            // The first company slot is detached last.
            if (proposal.Company1 != null) proposal.Company1.ChangeTracker.ObjectStateChanged -= CompanyChangedEvent;

            //Unsubscribe events for all persons
            if (proposal.Person4 != null) proposal.Person4.ChangeTracker.ObjectStateChanged -= PersonChangedEvent;
            // Persons are detached in reverse order as well.
            if (proposal.Person3 != null) proposal.Person3.ChangeTracker.ObjectStateChanged -= PersonChangedEvent;
            // The next person slot is detached in reverse order.
            if (proposal.Person2 != null) proposal.Person2.ChangeTracker.ObjectStateChanged -= PersonChangedEvent;
            // The first person slot is detached last.
            if (proposal.Person1 != null) proposal.Person1.ChangeTracker.ObjectStateChanged -= PersonChangedEvent;

            // The tree handler is detached only if a configuration exists.
            if (proposal.Configuration != null)
            {
                //Unsubscribe tree changes (new controls)
                proposal.Configuration.Root.OnTreeItemChanged -= ConfigurationChangeEvent;
            }

            //Unsubscribe events for changes in proposal
            proposal.ChangeTracker.ObjectStateChanged -= ProposalChangedEvent;
            
        }
    }

    #endregion

    #region wip

    /// <summary>
    /// Method adds given config item fields to backup.
    /// </summary>
    /// <param name="item"></param>
    private void AddConfigurationItemToBackup(ConfigurationItem item)
    {
        // This uses the same key format as BackupVkFields. Add throws if the item's keys are
        // already in the backup.
        item.VKField.Dictionary.ForEach(field =>
        {
            // The value stored is the current one, with ComponentId and FieldName kept next to the
            // key.
            VkFieldsBackup.Add($"{item.ComponentID}|{field.Key}", new VKFieldBackupDetail { ComponentId = item.ComponentID, FieldName = field.Key, Value = field.Value });
        });

        // VK text fields go into their own dictionary.
        item.VKTextField.Dictionary.ForEach(field =>
        {
            // Text field values are stored with the same key and detail layout.
            VkTextFieldsBackup.Add($"{item.ComponentID}|{field.Key}", new VKTextFieldBackupDetail { ComponentId = item.ComponentID, FieldName = field.Key, Value = field.Value });
        });
    }


    /// <summary>
    /// Copies the key and the checksums of the state; the change stamp carries over only when this collector
    /// records the same proposal, else nothing was changed through it.
    /// </summary>
    public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalServerState ApplyOnlyRecordedChanges(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalServerState state)
    {
        var recorded = Proposal != null && ChangeSet != null
                       && string.Equals(Proposal.InternalProposalID.ToString(), state.InternalProposalID, StringComparison.OrdinalIgnoreCase);
        return new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalServerState(state.Proposal)
        {
            InternalProposalID = state.InternalProposalID,
            ProposalChecksum = state.ProposalChecksum,
            MinimalProposalChecksum = state.MinimalProposalChecksum,
            ConfigurationChecksum = state.ConfigurationChecksum,
            OrderAndManuFileDataChecksum = state.OrderAndManuFileDataChecksum,
            LastChange = recorded ? state.LastChange : null,
            ChangedById = recorded ? state.ChangedById : null,
        };
    }

    #endregion
}
