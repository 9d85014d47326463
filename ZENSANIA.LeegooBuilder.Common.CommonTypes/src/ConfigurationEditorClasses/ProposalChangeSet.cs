/*
 * Collects edits to configuration data as an ordered list of data-contract alteration records.
 * ProposalChangeSet is the entry point: each of its Add methods builds one Alteration subtype from
 * its arguments and appends it to a private list, which is serialized with the set and exposed
 * through Alterations. Every alteration carries the full name of the edited type and an Id, and
 * optionally a second Guid or an integer field id to narrow the target. Subtypes add a property
 * name and text value, a new object to insert, or nothing for deletions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    /// <summary>
    /// DataContractSerializer only accepts the listed subtypes where an Alteration is declared,
    /// such as in the change list, so a new subtype left out of this list fails to serialize.
    /// Deserialization does not run these constructors, so values come only from the data members.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ChangeAlteration))]
    [KnownType(typeof(AddChildAlteration))]
    [KnownType(typeof(DeleteAlteration))]
    [KnownType(typeof(AddDictionaryEntryAlteration))]
    [KnownType(typeof(AddVarFieldAlteration))]
    [KnownType(typeof(AddCalculationDataItemAlteration))]
    [KnownType(typeof(AddGlobalAttributeAlteration))]
    [KnownType(typeof(AddLocalAttributeAlteration))]
    [KnownType(typeof(AddComponentCustomDefinitionValueItem))]
    public abstract class Alteration
    {
        /// <summary>
        /// Only the Type's FullName string is kept, so the Type object itself is never serialized;
        /// a null type throws NullReferenceException here. SecondId and FieldId keep their
        /// defaults, Guid.Empty and 0.
        /// </summary>
        protected Alteration(Type type, Guid id)
        {
            TypeName = type.FullName;
            Id = id;
        }

        /// <summary>
        /// Narrows the target by a second Guid; FieldId stays 0.
        /// </summary>
        protected Alteration(Type type, Guid id, Guid secondId)
        {
            TypeName = type.FullName;
            Id = id;
            SecondId = secondId;
        }

        /// <summary>
        /// Narrows the target by an integer field id; SecondId stays Guid.Empty.
        /// </summary>
        protected Alteration(Type type, Guid id, int fieldId)
        {
            TypeName = type.FullName;
            Id = id;
            FieldId = fieldId;
        }

        [DataMember]
        public string TypeName { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid SecondId { get; set; }

        [DataMember]
        public int FieldId { get; set; }
    }

    /// <summary>
    /// Records that one named property of the target received a new value.
    /// </summary>
    [DataContract]
    public class ChangeAlteration : Alteration
    {
        public ChangeAlteration(Type type, Guid id, string propertyName, object propertyValue) : base(type, id)
        {
            PropertyName = propertyName;
            // The value is flattened to its ToString() text: an int 3 becomes "3", and a null
            // value stays null. Whoever applies the change must parse it back to the property's
            // type.
            PropertyValue = propertyValue != null ? propertyValue.ToString() : null;
        }

        public ChangeAlteration(Type type, Guid id, Guid secondId, string propertyName, object propertyValue) : base(type, id, secondId)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue != null ? propertyValue.ToString() : null;
        }

        /// <summary>
        /// The int argument binds to the base constructor that takes fieldId, so despite its name
        /// it lands in FieldId, not SecondId.
        /// </summary>
        public ChangeAlteration(Type type, Guid id, int secondId, string propertyName, object propertyValue) : base(type, id, secondId)
        {
            PropertyName = propertyName;
            PropertyValue = propertyValue != null ? propertyValue.ToString() : null;
        }

        [DataMember]
        public string PropertyName { get; set; }

        [DataMember]
        public string PropertyValue { get; set; }
    }

    [DataContract]
    public class AddChildAlteration : Alteration
    {
        /// <summary>
        /// Id names the reference item. Position and the new item are stored as given, with no
        /// range or null checks.
        /// </summary>
        public AddChildAlteration(Type type, Guid id, int position, ConfigurationItem newConfigurationItem) : base(type, id)
        {
            Position = position;
            NewConfigurationItem = newConfigurationItem;
        }

        [DataMember]
        public int Position { get; set; }

        [DataMember]
        public ConfigurationItem NewConfigurationItem { get; set; }
    }
    [DataContract]
    public class AddGlobalAttributeAlteration : Alteration
    {
        public AddGlobalAttributeAlteration(Type type, Guid id, GlobalAttribute newGlobalAttribute) : base(type, id)
        {
            NewGlobalAttribute = newGlobalAttribute;
        }


        [DataMember]
        public GlobalAttribute NewGlobalAttribute { get; set; }
    }
    [DataContract]
    public class AddLocalAttributeAlteration : Alteration
    {
        public AddLocalAttributeAlteration(Type type, Guid id, LocalAttribute newLocalAttribute) : base(type, id)
        {
            NewLocalAttribute = newLocalAttribute;
        }

        [DataMember]
        public LocalAttribute NewLocalAttribute { get; set; }
    }
    [DataContract]
    public class AddDictionaryEntryAlteration : Alteration
    {
        public AddDictionaryEntryAlteration(Type type, Guid id, ComponentDictionaryEntry newComponentDictionaryEntry) : base(type, id)
        {
            NewComponentDictionaryEntry = newComponentDictionaryEntry;
        }

        [DataMember]
        public ComponentDictionaryEntry NewComponentDictionaryEntry { get; set; }
    }
    [DataContract]
    public class AddVarFieldAlteration : Alteration
    {
        public AddVarFieldAlteration(Type type, Guid id, ComponentVarField newComponentVarField) : base(type, id)
        {
            NewComponentVarFieldEntry = newComponentVarField;
        }

        [DataMember]
        public ComponentVarField NewComponentVarFieldEntry { get; set; }
    }

    [DataContract]
    public class AddCalculationDataItemAlteration : Alteration
    {
        public AddCalculationDataItemAlteration(Type type, Guid id, ConfigCalculationDataItem newConfigCalculationDataItem) : base(type, id)
        {
            NewConfigCalculationDataItem = newConfigCalculationDataItem;
        }

        [DataMember]
        public ConfigCalculationDataItem NewConfigCalculationDataItem { get; set; }
    }

    [DataContract]
    public class AddComponentCustomDefinitionValueItem : Alteration
    {
        /// <summary>
        /// Unlike the other additions, ProposalChangeSet passes the new item's own ID as Id rather
        /// than a component or description id.
        /// </summary>
        public AddComponentCustomDefinitionValueItem(Type type, Guid id, ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem) : base(type, id)
        {
            NewComponentCustomDefinitionValueItem = componentCustomDefinitionValueItem;
        }

        [DataMember]
        public ComponentCustomDefinitionValueItem NewComponentCustomDefinitionValueItem { get; set; }
    }

    /// <summary>
    /// A deletion carries no payload; the target is identified only by Id and, optionally, SecondId
    /// or FieldId.
    /// </summary>
    [DataContract]
    public class DeleteAlteration : Alteration
    {
        public DeleteAlteration(Type type, Guid id) : base(type, id)
        {
        }

        /// <summary>
        /// Sets SecondId after the one-id base constructor, which gives the same state as the base
        /// constructor that takes a second Guid.
        /// </summary>
        public DeleteAlteration(Type type, Guid id, Guid secondId) : base(type, id)
        {
            SecondId = secondId;
        }

        public DeleteAlteration(Type type, Guid id, int fieldId) : base(type, id)
        {
            FieldId = fieldId;
        }
    }


    /// <summary>
    /// Alterations are appended in call order and are never merged or removed here, so editing the
    /// same target twice yields two entries.
    /// </summary>
    [DataContract]
    public class ProposalChangeSet
    {
        /// <summary>
        /// The list is private but marked DataMember, so it travels with the set. On
        /// deserialization the field initializer does not run, and the list comes from the data.
        /// </summary>
        [DataMember]
        private List<Alteration> _listOfChanges = new List<Alteration>();
        public void AddAlteration(Type type, Guid senderId, string propertyName, object propertyValue)
        {
            _listOfChanges.Add(new ChangeAlteration(type, senderId, propertyName, propertyValue));
        }
        
        public void AddAlteration(Type type, Guid senderId,Guid secondId, string propertyName, object propertyValue)
        {
            _listOfChanges.Add(new ChangeAlteration(type, senderId, secondId, propertyName, propertyValue));
        }

        public void AddAlteration(Type type, Guid senderId, int fieldId, string propertyName, object propertyValue)
        {
            _listOfChanges.Add(new ChangeAlteration(type, senderId, fieldId, propertyName, propertyValue));
        }

        public void AddAddChildAlteration(Type type, Guid referenceConfigurationItemId, int position, ConfigurationItem newConfigurationItem)
        {
            _listOfChanges.Add(new AddChildAlteration(type, referenceConfigurationItemId, position, newConfigurationItem));
        }

        public void AddDictionaryEntryAlteration(Type type, Guid componentDescriptionId, ComponentDictionaryEntry newComponentDictionaryEntry)
        {
            _listOfChanges.Add(new AddDictionaryEntryAlteration(type, componentDescriptionId, newComponentDictionaryEntry));
        }

        public void AddGlobalAttributeAlteration(Type type, Guid componentDescriptionId, GlobalAttribute newGlobalAttribute)
        {
            _listOfChanges.Add(new AddGlobalAttributeAlteration(type, componentDescriptionId, newGlobalAttribute));
        }

        /// <summary>
        /// An attribute removal becomes a DeleteAlteration whose Id is the configuration item and
        /// whose SecondId is the attribute.
        /// </summary>
        public void AddRemoveGlobalAttributeToProposalChangeSet(Type type, Guid configurationItemId, Guid globalAttributeID)
        {
            _listOfChanges.Add(new DeleteAlteration(type, configurationItemId, globalAttributeID));
        }

        public void AddLocalAttributeAlteration(Type type, Guid componentDescriptionId, LocalAttribute newLocalAttribute)
        {
            _listOfChanges.Add(new AddLocalAttributeAlteration(type, componentDescriptionId, newLocalAttribute));
        }

        public void AddRemoveLocalAttributeToProposalChangeSet(Type type, Guid configurationItemId, Guid localAttributeID)
        {
            _listOfChanges.Add(new DeleteAlteration(type, configurationItemId, localAttributeID));
        }


        /// <summary>
        /// componentDescriptionId becomes the SecondId of the delete record.
        /// </summary>
        public void AddRemoveDictionaryEntryToProposalChangeSet(Type type, Guid configurationItemId, Guid componentDescriptionId)
        {
            _listOfChanges.Add(new DeleteAlteration(type, configurationItemId, componentDescriptionId));
        }

        public void AddVarFieldAlterationToProposalChangeSet(Type type, ComponentVarField newComponentVarField)
        {
            // The Id is read from ComponentID.Value, so ComponentID must be set before this call.
            // The whole var field goes along as the payload.
            _listOfChanges.Add(new AddVarFieldAlteration(type, newComponentVarField.ComponentID.Value, newComponentVarField));
        }

        public void AddRemoveVarFieldToProposalChangeSet(Type type, ComponentVarField componentVarField)
        {
            // Nothing of the var field is stored except its component ID and its VarFieldType
            // value, which together identify it.
            _listOfChanges.Add(new DeleteAlteration(type, componentVarField.ComponentID.Value, componentVarField.VarFieldType.Value));
        }

        public void AddCalculationDataItemAlteration(Type type, ConfigCalculationDataItem newCalculationDataItem)
        {
            // As with var fields, ComponentID must hold a value, because it supplies the Id.
            _listOfChanges.Add(new AddCalculationDataItemAlteration(type, newCalculationDataItem.ComponentID.Value, newCalculationDataItem));
        }

        public void AddRemoveCalculationDataItemToProposalChangeSet(Type type, ConfigCalculationDataItem CalculationDataItem)
        {
            // The calculation item is identified by its component ID and its
            // ComponentCalculationDataID.
            _listOfChanges.Add(new DeleteAlteration(type, CalculationDataItem.ComponentID.Value, CalculationDataItem.ComponentCalculationDataID));
        }

        public void AddComponentCustomDefinitionValueItemToProposalChangeSet(Type type, 
            ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
        {
            _listOfChanges.Add(new AddComponentCustomDefinitionValueItem(type, 
                componentCustomDefinitionValueItem.ID, componentCustomDefinitionValueItem));
        }

        public void AddRemoveComponentCustomDefinitionValueItemToProposalChangeSet(Type type,
            ComponentCustomDefinitionValueItem componentCustomDefinitionValueItem)
        {
            // Only the item's own ID is recorded; SecondId and FieldId keep their defaults.
            _listOfChanges.Add(new DeleteAlteration(type, 
                componentCustomDefinitionValueItem.ID));
        }

        public void AddDeleteAlteration(Type type, Guid referenceConfigurationItemId)
        {
            // Targets the referenced configuration item itself, with no second key.
            _listOfChanges.Add(new DeleteAlteration(type, referenceConfigurationItemId));
        }

        /// <summary>
        /// Returns the internal list itself, not a copy, so changes made through it alter this set
        /// and what gets serialized.
        /// </summary>
        public List<Alteration> Alterations { get { return _listOfChanges; } }
    }
}
