using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Per-entity change state carried with the entity through data contract serialization.
    /// IsReference keeps shared trackers as one instance across the object graph.
    /// </summary>
    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        IObjectWithChangeTracker owner;
        bool _isDeserializing;
        bool _changeTrackingEnabled;
        OriginalValuesDictionary _originalValues;
        ExtendedPropertiesDictionary _extendedProperties;
        /// <summary>
        /// Also lazily recreated by its getter, because a deserializer may skip field initializers
        /// and leave this null.
        /// </summary>
        ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();

        public ObjectChangeTracker(IObjectWithChangeTracker owner)
        {
            this.owner = owner;
        }

        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;
        public event EventHandler ObjectStateChanged;

        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            if (ObjectStateChanging != null) ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = newState });
        }

        protected virtual void OnObjectStateChanged()
        {
            if (ObjectStateChanged != null) ObjectStateChanged.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts as Added, so an entity built with new is inserted unless it is marked otherwise.
        /// </summary>
        ObjectState _objectState = ObjectState.Added; //default to added so state tracking is enabled from the beginning
        [DataMember]
        public ObjectState State
        {
            get { return _objectState; }
            // Assignments are silently dropped while tracking is off and no deserialization is
            // running. The events fire only when the value is actually stored.
            set
            {
                //only allow state changing when deserializing or state tracking is turned on
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                    OnObjectStateChanged();
                }
            }
        }

        public bool ChangeTrackingEnabled
        {
            get { return _changeTrackingEnabled; }
            set { _changeTrackingEnabled = value; }
        }

        /// <summary>
        /// This is the dictionary that contains all the objects that were removed from collection properties
        /// </summary>
        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get
            {
                if (_objectsRemovedFromCollections == null) _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
                return _objectsRemovedFromCollections;
            }
        }

        /// <summary>
        /// This is the dictionary that contains all the original values for any properties that were changed
        /// </summary>
        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get
            {
                if (_originalValues == null) _originalValues = new OriginalValuesDictionary();
                return _originalValues;
            }
        }

        /// <summary>
        /// This is a bag for storing transient data that are not mapped to the properties of the object.
        /// </summary>
        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get
            {
                if (_extendedProperties == null)
                {
                    _extendedProperties = new ExtendedPropertiesDictionary();
                }
                return _extendedProperties;
            }
        }

        ObjectsAddedToCollectionProperties _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
        /// <summary>
        /// This is the collection containing objects that were added to a collection
        /// </summary>
        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get
            {
                if (_objectsAddedToCollections == null) _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
                return _objectsAddedToCollections;
            }
        }

        public IObjectWithChangeTracker Owner
        {
            get
            {
                return owner;
            }
            set { owner = value; }
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Lets State be restored from the wire even while tracking is disabled.
            _isDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _isDeserializing = false;
        }

        /// <summary>
        /// Resets the state and list of modified properties.  
        /// </summary>
        public void AcceptChanges()
        {
            OnObjectStateChanging(ObjectState.Unchanged);
            //remove original values
            OriginalValues.Clear();
            this.ObjectsAddedToCollectionProperties.Clear();
            this.ObjectsRemovedFromCollectionProperties.Clear();
            // Accepting changes always leaves tracking switched on.
            ChangeTrackingEnabled = true;
            _objectState = ObjectState.Unchanged;
            OnObjectStateChanged();
        }

        /// <summary>
        /// Resets a changed object to its unchanged state, and then resets its state.  Clears list of modified properties and references to original nav property values.
        /// </summary>
        public void CancelChanges()
        {
            // Tracking is turned off first so that restoring the old values does not record new
            // originals. AcceptChanges then turns it back on.
            ChangeTrackingEnabled = false;
            foreach (var originalValue in OriginalValues)
            {
                //Revert the current value back to the original value
                owner.SetValue(originalValue.Key, originalValue.Value, null);
            }
            AcceptChanges();
        }

        /// <summary>
        /// Keeps only the first value seen per property, so repeated edits still revert to the
        /// value from before the first edit; a repeated edit moves the property to the end, so the
        /// last entry names the property changed last. Nothing is recorded for Added objects,
        /// because they have no stored original.
        /// </summary>
        public void RecordOriginalValue(string propertyName, object value)
        {
            if (_changeTrackingEnabled && _objectState != ObjectState.Added)
            {
                if (OriginalValues.Remove(propertyName, out var firstValue)) value = firstValue; //only record the original value once
                OriginalValues[propertyName] = value; // the property changed last stands last
            }
        }

        /// <summary>
        /// Adding an item that was removed earlier cancels the removal instead of recording an
        /// addition. An empty list is dropped together with its key. Duplicate additions are not
        /// filtered out.
        /// </summary>
        public void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            //when object is added to a collection let's keep track of it
            if (_changeTrackingEnabled)
            {
                //if the collection contains the item in the ObjectsRemovedFromCollectionProperties collection, we'll just remove it from that collection 
                if (ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName) && ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    ObjectsRemovedFromCollectionProperties[propertyName].Remove(value);
                    if (ObjectsRemovedFromCollectionProperties[propertyName].Count == 0) ObjectsRemovedFromCollectionProperties.Remove(propertyName);
                }
                else if (!ObjectsAddedToCollectionProperties.ContainsKey(propertyName))
                {
                    ObjectsAddedToCollectionProperties[propertyName] = new ObjectList();
                    ObjectsAddedToCollectionProperties[propertyName].Add(value);
                }
                else
                {
                    ObjectsAddedToCollectionProperties[propertyName].Add(value);
                }
            }
        }

        /// <summary>
        /// Mirror of the addition case. Removing an item that was added earlier cancels the
        /// addition, and a removal is stored at most once per item.
        /// </summary>
        public void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                //if the object is already in the ObjectsAddedToCollectionProperties list, we can just remove from that collection 
                if (ObjectsAddedToCollectionProperties.ContainsKey(propertyName) && ObjectsAddedToCollectionProperties[propertyName].Contains(value))
                {
                    ObjectsAddedToCollectionProperties[propertyName].Remove(value);
                    if (ObjectsAddedToCollectionProperties[propertyName].Count == 0) ObjectsAddedToCollectionProperties.Remove(propertyName);
                }
                else if (!ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName))
                {
                    ObjectsRemovedFromCollectionProperties[propertyName] = new ObjectList();
                    ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                }
                else if (!ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                }
            }
        }
    }

    [CollectionDataContract(Name = "ObjectsAddedToCollectionProperties", ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList>
    {
        public ObjectsAddedToCollectionProperties()
            : base() { }
    }

    [CollectionDataContract(Name = "ObjectsRemovedFromCollectionProperties", ItemName = "DeletedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList>
    {
        public ObjectsRemovedFromCollectionProperties()
            : base() { }
    }

    [CollectionDataContract(Name = "OriginalValuesDictionary", ItemName = "OriginalValues", KeyName = "Name", ValueName = "OriginalValue")]
    public class OriginalValuesDictionary : OrderedDictionary<string, object>
    {
        public OriginalValuesDictionary()
            : base() { }
    }

    [CollectionDataContract(Name = "ExtendedPropertiesDictionary", ItemName = "ExtendedProperties", KeyName = "Name", ValueName = "ExtendedProperty")]
    public class ExtendedPropertiesDictionary : Dictionary<string, object>
    {
        public ExtendedPropertiesDictionary()
            : base() { }
    }

    /// <summary>
    /// Untyped list, so any item type can be serialized under the ObjectValue element name.
    /// </summary>
    [CollectionDataContract(ItemName = "ObjectValue")]
    public class ObjectList : List<object>
    {
        public ObjectList() : base()
        {

        }
    }

}
