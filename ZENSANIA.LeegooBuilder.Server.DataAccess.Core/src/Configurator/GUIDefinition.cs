/*
 * Represents one persisted GUI element row: its type text, name, parent link, position, size, a
 * free-form properties string, an image link and audit stamps, each exposed through a
 * change-tracked property. Apart from the key, every scalar setter follows the same path: it
 * returns early when the value is unchanged, raises PropertyChanging, records the old value in the
 * ChangeTracker, stores the new value and then raises PropertyChanged. Raising PropertyChanged
 * also moves the tracker's state to Modified unless the object is Added or Deleted. The version
 * and image links exist both as an id and as a navigation object, and their setters keep the two
 * in step except while deserialization is in progress. BeginUpdate and EndUpdate form a nestable
 * pair that suspends tracking between the outermost calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Serialization;
// using ZENSANIA.Data;
// using ZENSANIA.Data.ObjectChangeTracker;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    /// <summary>
    /// The ChangeTracker is itself a data member, so its state and recorded original values are
    /// serialized along with the mapped columns.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("FO_GUIDEFS")]
    public class GUIDefinition : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Values stored in ObjectType. IsZENSANIAEdit compares against this exact string, so it
        /// must match the stored text character for character.
        /// </summary>
        public const string GuiTypeZENSANIAEdit = "TEASEdit";
        public const string GuiTypeLabel = "TLabel";
        public const string GuiTypeButton = "TButton";
        public const string GuiTypePanel = "TPanel";
        public const string GuiTypeImage = "TImage";
        public const string GuiTypeGroupBox = "TGroupBox";
        public const string GuiTypeTabSheet = "TTabSheet";

        /// <summary>
        /// The backing fields are public and carry the same column mappings as their properties.
        /// Writing them directly skips change tracking, both change events and the id/navigation
        /// syncing done by the setters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_GUIDEFS_ID", IsPrimaryKey = true)]
        public Guid _ConfiguratorGUIDefinitionID;
        [DatabaseFieldMapping(DbField = "GUIDEFID")]
        [DatabaseFieldSize(10)]
        public string _GUIDEFID;
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID")]
        public Guid? _ConfiguratorVersionID;
        [DatabaseFieldMapping(DbField = "OBJ_NAME")]
        [DatabaseFieldSize(70)]
        public string _ObjectName;
        [DatabaseFieldMapping(DbField = "OBJ_TYP")]
        [DatabaseFieldSize(50)]
        public string _ObjectType;
        [DatabaseFieldMapping(DbField = "PARENT")]
        public Guid? _ParentGUIDefinitionID;
        [DatabaseFieldMapping(DbField = "POSX")]
        public int? _Left;
        [DatabaseFieldMapping(DbField = "POSY")]
        public int? _Top;
        [DatabaseFieldMapping(DbField = "SIZEX")]
        public int? _Width;
        [DatabaseFieldMapping(DbField = "SIZEY")]
        public int? _Height;
        [DatabaseFieldMapping(DbField = "PROPERTIES")]
        [DatabaseFieldSize(-1)]
        public string _GUIProperties;
        [DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
        public Guid? _ImageID;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;
        /// <summary>
        /// These two have no column mapping, but through their properties they are serialized and
        /// change-tracked like the mapped values.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// These are the navigation objects behind ConfiguratorVersionID and ImageID, and the
        /// property setters keep each one consistent with its id.
        /// </summary>
        private ConfiguratorVersionItem _ConfiguratorVersionItem;
        private StammImageItem _StammImageItem;
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionary _Dictionary;
        /// <summary>
        /// The ChangeTracker getter creates this on first access, and the ChangeTracker setter
        /// replaces it, including when the serializer assigns the restored tracker.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Holds the nesting depth of BeginUpdate calls; zero means no update is open.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Holds the tracking flag saved by the outermost BeginUpdate, which the matching EndUpdate
        /// restores.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Falls back to the default type-name text when ObjectName is null or empty.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ObjectName))
                return base.ToString();
            else
                return ObjectName;
        }
        public string LocalizedCaption { get; set; }
        /// <summary>
        /// Uses an ordinal, case-sensitive string comparison, so a null ObjectType yields false.
        /// </summary>
        public bool IsZENSANIAEdit => ObjectType == GuiTypeZENSANIAEdit;
        public GUIDefinition()
        {

        }

        /// <summary>
        /// Stays null when the parameterless constructor is used and nothing assigns the property.
        /// </summary>
        IGUIDefinitionsRepository gUIDefinitionsRepository;

        public GUIDefinition(IGUIDefinitionsRepository gUIDefinitionsRepository) : this()
        {
            this.gUIDefinitionsRepository = gUIDefinitionsRepository;
        }

        public IGUIDefinitionsRepository GUIDefinitionsRepository
        {
            get {
                return gUIDefinitionsRepository;
            }
            set
            {
                gUIDefinitionsRepository = value;
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_GUIDEFS_ID", IsPrimaryKey = true)]
        public Guid ConfiguratorGUIDefinitionID
        {
            get { return _ConfiguratorGUIDefinitionID; }
            set
            {
                if (_ConfiguratorGUIDefinitionID != value)
                {
                    SendPropertyChanging("ConfiguratorGUIDefinitionID");
                    // Once tracking is on, the primary key may change only while the object is
                    // Added. In any other state the setter throws after PropertyChanging has
                    // already been raised but before the field changes. No original value is
                    // recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ConfiguratorGUIDefinitionID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ConfiguratorGUIDefinitionID = value;
                    SendPropertyChanged("ConfiguratorGUIDefinitionID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GUIDEFID")]
        [DatabaseFieldSize(10)]
        public string GUIDEFID
        {
            get { return _GUIDEFID; }
            set
            {
                // Strings compare by value here, so assigning an equal string raises no events and
                // leaves the tracker untouched.
                if (_GUIDEFID != value)
                {
                    SendPropertyChanging("GUIDEFID");
                    // The old value is recorded before the field is overwritten, and every tracked
                    // setter below uses the same order.
                    ChangeTracker.RecordOriginalValue("GUIDEFID", _GUIDEFID);
                    _GUIDEFID = value;
                    SendPropertyChanged("GUIDEFID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID")]
        public Guid? ConfiguratorVersionID
        {
            get { return _ConfiguratorVersionID; }
            set
            {
                if (_ConfiguratorVersionID != value)
                {
                    SendPropertyChanging("ConfiguratorVersionID");
                    ChangeTracker.RecordOriginalValue("ConfiguratorVersionID", _ConfiguratorVersionID);
                    // Drops a loaded ConfiguratorVersionItem whose id no longer matches: if the
                    // item has id A and the id is set to B, the item becomes null. Clearing the
                    // item re-enters this setter with null before the outer call stores B, so
                    // listeners see the id pass through null, but the final id is still B. When
                    // the item setter itself assigns this id, the ids already match and the item
                    // is kept. Nothing is cleared while deserializing.
                    if (!IsDeserializing && ConfiguratorVersionItem != null && ConfiguratorVersionItem.ConfiguratorVersionID != value)
                        ConfiguratorVersionItem = null;
                    _ConfiguratorVersionID = value;
                    SendPropertyChanged("ConfiguratorVersionID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "OBJ_NAME")]
        [DatabaseFieldSize(70)]
        public string ObjectName
        {
            get { return _ObjectName; }
            set
            {
                if (_ObjectName != value)
                {
                    SendPropertyChanging("ObjectName");
                    ChangeTracker.RecordOriginalValue("ObjectName", _ObjectName);
                    _ObjectName = value;
                    SendPropertyChanged("ObjectName");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "OBJ_TYP")]
        [DatabaseFieldSize(50)]
        public string ObjectType
        {
            get { return _ObjectType; }
            set
            {
                if (_ObjectType != value)
                {
                    SendPropertyChanging("ObjectType");
                    ChangeTracker.RecordOriginalValue("ObjectType", _ObjectType);
                    _ObjectType = value;
                    SendPropertyChanged("ObjectType");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PARENT")]
        public Guid? ParentGUIDefinitionID
        {
            get { return _ParentGUIDefinitionID; }
            set
            {
                if (_ParentGUIDefinitionID != value)
                {
                    SendPropertyChanging("ParentGUIDefinitionID");
                    ChangeTracker.RecordOriginalValue("ParentGUIDefinitionID", _ParentGUIDefinitionID);
                    _ParentGUIDefinitionID = value;
                    SendPropertyChanged("ParentGUIDefinitionID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSX")]
        public int? Left
        {
            get { return _Left; }
            set
            {
                if (_Left != value)
                {
                    SendPropertyChanging("Left");
                    ChangeTracker.RecordOriginalValue("Left", _Left);
                    _Left = value;
                    SendPropertyChanged("Left");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSY")]
        public int? Top
        {
            get { return _Top; }
            set
            {
                if (_Top != value)
                {
                    SendPropertyChanging("Top");
                    ChangeTracker.RecordOriginalValue("Top", _Top);
                    _Top = value;
                    SendPropertyChanged("Top");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SIZEX")]
        public int? Width
        {
            get { return _Width; }
            set
            {
                if (_Width != value)
                {
                    SendPropertyChanging("Width");
                    ChangeTracker.RecordOriginalValue("Width", _Width);
                    _Width = value;
                    SendPropertyChanged("Width");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SIZEY")]
        public int? Height
        {
            get { return _Height; }
            set
            {
                if (_Height != value)
                {
                    SendPropertyChanging("Height");
                    ChangeTracker.RecordOriginalValue("Height", _Height);
                    _Height = value;
                    SendPropertyChanged("Height");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PROPERTIES")]
        [DatabaseFieldSize(-1)]
        public string GUIProperties
        {
            get { return _GUIProperties; }
            set
            {
                if (_GUIProperties != value)
                {
                    SendPropertyChanging("GUIProperties");
                    ChangeTracker.RecordOriginalValue("GUIProperties", _GUIProperties);
                    _GUIProperties = value;
                    SendPropertyChanged("GUIProperties");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
        public Guid? ImageID
        {
            get { return _ImageID; }
            set
            {
                if (_ImageID != value)
                {
                    SendPropertyChanging("ImageID");
                    ChangeTracker.RecordOriginalValue("ImageID", _ImageID);
                    // Applies the same id/navigation rule as ConfiguratorVersionID, here to
                    // StammImageItem and ImageID.
                    if (!IsDeserializing && StammImageItem != null && StammImageItem.ImageID != value)
                        StammImageItem = null;
                    _ImageID = value;
                    SendPropertyChanged("ImageID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get { return _SequentialNumber; }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        public virtual ConfiguratorVersionItem ConfiguratorVersionItem
        {
            get { return _ConfiguratorVersionItem; }
            set
            {
                if (!ReferenceEquals(_ConfiguratorVersionItem, value))
                {
                    SendPropertyChanging("ConfiguratorVersionItem");
                    var previousValue = _ConfiguratorVersionItem;
                    // The field is assigned before the id is synced. As a result, when the
                    // ConfiguratorVersionID setter checks the item, the item's id already matches
                    // and the item is not cleared again.
                    _ConfiguratorVersionItem = value;
                    if (!IsDeserializing)
                    {
                        // Copies the new item's id, or null when the item is cleared. When the id
                        // actually changes, this goes through the tracked id setter, which also
                        // marks this object Modified unless it is Added or Deleted.
                        if (ConfiguratorVersionItem != null)
                            ConfiguratorVersionID = _ConfiguratorVersionItem.ConfiguratorVersionID;
                        else
                            ConfiguratorVersionID = null;

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Assigning back the item held as the original value removes that
                            // entry, so a round trip leaves no recorded change for the navigation.
                            // Any other assignment records the previous item.
                            if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorVersionItem") && ChangeTracker.OriginalValues["ConfiguratorVersionItem"] == ConfiguratorVersionItem)
                                ChangeTracker.OriginalValues.Remove("ConfiguratorVersionItem");
                            else
                                ChangeTracker.RecordOriginalValue("ConfiguratorVersionItem", previousValue);

                            // A newly attached item that is not yet tracking gets tracking started
                            // on it.
                            if (ConfiguratorVersionItem != null && !ConfiguratorVersionItem.ChangeTracker.ChangeTrackingEnabled)
                                ObjectChangeTrackerExtensions.StartTracking<ConfiguratorVersionItem>(ConfiguratorVersionItem);
                        }
                    }
                    SendNavigationPropertyChanged("ConfiguratorVersionItem");
                }
            }
        }

        public virtual StammImageItem StammImageItem
        {
            get { return _StammImageItem; }
            set
            {
                if (!ReferenceEquals(_StammImageItem, value))
                {
                    SendPropertyChanging("StammImageItem");
                    var previousValue = _StammImageItem;
                    // Uses the same order and original-value handling as ConfiguratorVersionItem,
                    // here syncing ImageID.
                    _StammImageItem = value;
                    if (!IsDeserializing)
                    {
                        if (StammImageItem != null)
                            ImageID = _StammImageItem.ImageID;
                        else
                            ImageID = null;

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("StammImageItem") && ChangeTracker.OriginalValues["StammImageItem"] == StammImageItem)
                                ChangeTracker.OriginalValues.Remove("StammImageItem");
                            else
                                ChangeTracker.RecordOriginalValue("StammImageItem", previousValue);

                            if (StammImageItem != null && !StammImageItem.ChangeTracker.ChangeTrackingEnabled)
                                ObjectChangeTrackerExtensions.StartTracking<StammImageItem>(StammImageItem);
                        }
                    }
                    SendNavigationPropertyChanged("StammImageItem");
                }
            }
        }

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.GuidefsDictionary Dictionary
        {
            get { return _Dictionary; }
            set
            {
                // This property is not change-tracked and not tied to any id. Replacing it only
                // raises the changing and changed events and leaves the tracker state as it is.
                if (!ReferenceEquals(_Dictionary, value))
                {
                    SendPropertyChanging("Dictionary");
                    _Dictionary = value;
                    SendNavigationPropertyChanged("Dictionary");
                }
            }
        }

        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // A real change to a tracked property moves the object to Modified, while Added and
            // Deleted objects keep their state.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Navigation properties use this variant, which notifies listeners but leaves the tracker
        /// state unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private PropertyChangingEventHandler _propertyChanging;

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Data contract serialization writes members without an explicit order first and ordered
        /// members by ascending Order, so the tracker comes after all other members.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily, so the first setter call or any other access
                // allocates a tracker owned by this instance and subscribes the state-changing
                // handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the outgoing tracker before subscribing to the incoming one,
                // so the handler is never attached twice. Assigning null lets the getter create a
                // fresh tracker on the next access.
                if (_changeTracker != null)
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null)
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // There is nothing to strip when no tracker was ever created.
            if (_changeTracker == null)
                return;

            // Removes only the originals that are themselves tracked objects, that is, previous
            // navigation items, while scalar originals are kept and serialized. Keys are collected
            // first and removed after the loop rather than during enumeration. This changes the
            // live tracker, so after serializing, the object no longer remembers its previous
            // navigation items.
            var keysToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                    keysToRemove.Add(originalValue.Key);
            }
            keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// This is true only between the OnDeserializing and OnDeserialized callbacks, and while it
        /// is set the id and navigation setters skip their syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects the tracker to have been restored from the serialized data. It re-points the
            // tracker's owner at this new instance, then turns tracking on whatever its earlier
            // setting was.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the current tracking flag and stops tracking; nested
            // calls only deepen the count.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled<GUIDefinition>(this);
                ObjectChangeTrackerExtensions.StopTracking<GUIDefinition>(this);
            }
        }

        public virtual void EndUpdate()
        {
            // Restores the saved flag only when the count returns to zero, so each BeginUpdate
            // needs exactly one matching EndUpdate. For example, Begin, Begin, End leaves tracking
            // off, and the second End restores the flag.
            if (--lockUpdate == 0)
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled<GUIDefinition>(this, oldChangeTrackingEnabled);
        }

        public bool IsLockUpdate => lockUpdate != 0;
    }
}
