/*
 * A self-tracking entity for rows of table FO_GUIDEFSDICTIONARY, with a key, an optional
 * GUI-definition foreign key, language, text and audit fields. Every scalar setter ignores equal
 * values; otherwise it raises PropertyChanging, records the old value with the ChangeTracker,
 * stores the new one and raises PropertyChanged, which also marks the entity Modified. The
 * GuiDefinition navigation and ConfiguratorGUIDefinitionID keep each other in step, except while
 * IsDeserializing is set by the serialization callbacks. BeginUpdate and EndUpdate nest and
 * suspend tracking until the outermost pair closes.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
// using ZENSANIA.LeegooBuilder.Common.Server.DataAccessInterfaces;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ConfiguratorWebInterface;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary
{
    [DataContract]
	[DatabaseTableMapping("FO_GUIDEFSDICTIONARY")]
    public class GuidefsDictionaryEntry: IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields 
	{


        public GuidefsDictionaryEntry()
        { }


        /// <summary>
        /// The repository is kept only for callers through GuidefsDictionaryRepository. It has no
        /// DataMember, so it is not serialized.
        /// </summary>
        public GuidefsDictionaryEntry(IGuidefsDictionaryRepository guidefsDictionaryRepository) : this()
        {
            this.guidefsDictionaryRepository = guidefsDictionaryRepository;
        }
        IGuidefsDictionaryRepository guidefsDictionaryRepository;
        
        public IGuidefsDictionaryRepository GuidefsDictionaryRepository
        { 
            get { return guidefsDictionaryRepository; }
            set { guidefsDictionaryRepository = value; }
        }
        
		/// <summary>
		/// This public field has the same column mapping as its property. Writing the field
		/// directly skips notification and change tracking.
		/// </summary>
		[DatabaseFieldMapping(DbField = "FO_GUIDEFSDICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid _ConfiguratorGUIDefinitionDictionaryID;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "FO_GUIDEFSDICTIONARY_ID", IsPrimaryKey = true)]
		public global::System.Guid ConfiguratorGUIDefinitionDictionaryID 
		{
            get {
				return _ConfiguratorGUIDefinitionDictionaryID;
			}
            set 
            {
                if (_ConfiguratorGUIDefinitionDictionaryID != value)
                {
                    SendPropertyChanging("ConfiguratorGUIDefinitionDictionaryID");
                    // Once tracking is on, the key may change only while the entity is Added; in
                    // any other state this throws. PropertyChanging has already been raised by
                    // then.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ConfiguratorGUIDefinitionDictionaryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
					_ConfiguratorGUIDefinitionDictionaryID = value;
                    SendPropertyChanged("ConfiguratorGUIDefinitionDictionaryID");
                }
            }
        }

		[DatabaseFieldMapping(DbField = "FO_GUIDEFS_ID")]
		public global::System.Nullable<global::System.Guid> _ConfiguratorGUIDefinitionID;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "FO_GUIDEFS_ID")]
		public global::System.Nullable<global::System.Guid> ConfiguratorGUIDefinitionID 
		{
            get {
				return _ConfiguratorGUIDefinitionID;
			}
            set 
            {
			
                if (_ConfiguratorGUIDefinitionID != value)
                {
                    SendPropertyChanging("ConfiguratorGUIDefinitionID");
		            ChangeTracker.RecordOriginalValue("ConfiguratorGUIDefinitionID", _ConfiguratorGUIDefinitionID);
                if (!IsDeserializing)
                {
                    // If the loaded definition's id differs from the new key, it is dropped.
                    // Example: the id is A and GuiDefinition has id A, then B is assigned.
                    // Clearing GuiDefinition re-enters this setter with null, which records A and
                    // stores null; the outer call then stores B and raises PropertyChanged.
                    if (GuiDefinition != null)
                    {
                        if (GuiDefinition.ConfiguratorGUIDefinitionID != value)
                            GuiDefinition = null;
                    }
                }

					_ConfiguratorGUIDefinitionID = value;
					SendPropertyChanged("ConfiguratorGUIDefinitionID");
				}
			}
		}

		/// <summary>
		/// Size 15 is declared for this column; the setter does not check the length.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string _Language;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language 
		{
            get {
				return _Language;
			}
            set 
            {
			
                // Language, Description, the dates and the user ids all follow the same steps: an
                // equal value returns early, and otherwise the old value is recorded before being
                // overwritten.
                if (_Language != value)
                {
                    SendPropertyChanging("Language");
		            ChangeTracker.RecordOriginalValue("Language", _Language);
					_Language = value;
					SendPropertyChanged("Language");
				}
			}
		}

		[DatabaseFieldMapping(DbField = "OBJTEXT")]
		[DatabaseFieldSize(255)]
		public string _Description;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "OBJTEXT")]
		[DatabaseFieldSize(255)]
		public string Description 
		{
            get {
				return _Description;
			}
            set 
            {
			
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
		            ChangeTracker.RecordOriginalValue("Description", _Description);
					_Description = value;
					SendPropertyChanged("Description");
				}
			}
		}

		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public global::System.Nullable<global::System.DateTime> _CreateDate;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public global::System.Nullable<global::System.DateTime> CreateDate 
		{
            get {
				return _CreateDate;
			}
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

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public global::System.Nullable<global::System.DateTime> _ModifyDate;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public global::System.Nullable<global::System.DateTime> ModifyDate 
		{
            get {
				return _ModifyDate;
			}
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

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public global::System.Nullable<global::System.Guid> _Creator;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public global::System.Nullable<global::System.Guid> Creator 
		{
            get {
				return _Creator;
			}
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

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public global::System.Nullable<global::System.Guid> _Modifier;

        
        [DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public global::System.Nullable<global::System.Guid> Modifier 
		{
            get {
				return _Modifier;
			}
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

		/// <summary>
		/// This has no database mapping, so it travels only through serialization. Its setter still
		/// records an original value and marks the entity Modified.
		/// </summary>
		public string _CreatorName;

        
        [DataMember]
		public string CreatorName 
		{
            get {
				return _CreatorName;
			}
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

		public string _ModifierName;

        
        [DataMember]
		public string ModifierName 
		{
            get {
				return _ModifierName;
			}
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
		
        
        /// <summary>
        /// This is the navigation behind ConfiguratorGUIDefinitionID. It has no DataMember, so it
        /// is not serialized.
        /// </summary>
        private GUIDefinition _GuiDefinition;

        public virtual GUIDefinition GuiDefinition
        {
            get { return _GuiDefinition; }
            set 
            { 
                if(_GuiDefinition != value)
                {
                    SendPropertyChanging("GuiDefinition");
                    var _oldValue = _GuiDefinition;
                    // The field is assigned before the key is synced. The nested
                    // ConfiguratorGUIDefinitionID setter then finds a definition whose id already
                    // matches and does not clear it again.
                    _GuiDefinition = value;
                    if (!IsDeserializing)
                    {
                        if (GuiDefinition != null)
                        {
                            ConfiguratorGUIDefinitionID = _GuiDefinition.ConfiguratorGUIDefinitionID;
                        }
                        else ConfiguratorGUIDefinitionID = null;

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new definition equals the recorded original, that entry is
                            // removed, so switching back leaves no pending navigation change.
                            // Otherwise the previous definition is passed to RecordOriginalValue.
                            if (ChangeTracker.OriginalValues.ContainsKey("GuiDefinition")
                                && (ChangeTracker.OriginalValues["GuiDefinition"] == GuiDefinition))
                                ChangeTracker.OriginalValues.Remove("GuiDefinition");
                            else
                                ChangeTracker.RecordOriginalValue("GuiDefinition", _oldValue);
                            // A newly attached definition that is not yet tracked has tracking
                            // started, so it is tracked along with this entry.
                            if (GuiDefinition != null && !GuiDefinition.ChangeTracker.ChangeTrackingEnabled)
                                GuiDefinition.StartTracking();
                        }
                    }
                    // This runs even during deserialization, and unlike SendPropertyChanged it
                    // does not alter the tracker state.
                    SendNavigationPropertyChanged("GuiDefinition");
                }
            }
        }

    
		
        #region ChangeTracking
		
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // A scalar change sets the state to Modified, but Added and Deleted entities keep
            // their state, so a new row stays an insert and a removed row stays a delete.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This only notifies listeners; state changes for the navigation come from the foreign key
        /// setter instead.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
#endregion
        
        
        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
        #region IObjectWithChangeTracker Members

        private ObjectChangeTracker _changeTracker;

        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first read and hooked to HandleObjectStateChanging.
                // Any code that reads ChangeTracker, including every setter above, therefore gets
                // a non-null tracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            set
            {
                // When a tracker is assigned, for example by the serializer, the old one is
                // unhooked and the new one hooked, so only one tracker notifies this entity.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;

                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            ObjectState newState = e.NewState;
        }

        #endregion

        
        #region Serialization

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Nothing is stripped when no tracker has been created yet.
            if (_changeTracker == null) return;

            // Don't serialize object properties in OriginalValues 
            List<string> originalValuesKeysToBeRemoved = new List<string>();
            // Original values that are tracked entities themselves, such as an earlier
            // GuiDefinition, are left out of the stream. Keys are collected first because the
            // dictionary cannot change during enumeration, and the removal also affects this live
            // instance.
            foreach (KeyValuePair<string, object> originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    originalValuesKeysToBeRemoved.Add(originalValue.Key);
                }
            }
            originalValuesKeysToBeRemoved.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The deserialized tracker's owner is pointed back at this instance. IsDeserializing
            // is then cleared before tracking is switched on, so later setter calls sync and track
            // as usual.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// This is true between OnDeserializing and OnDeserialized. While it is set, the key and
        /// navigation setters skip their cross-updates, so members can be restored in any order.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        #endregion
        



        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the current tracking flag and stops tracking. Example:
            // Begin, Begin, End, End stops tracking at the first Begin and restores the saved flag
            // at the last End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// This counts the BeginUpdate calls not yet closed by EndUpdate, so calls must be paired.
        /// </summary>
        private int lockUpdate = 0;
        /// <summary>
        /// This holds the tracking flag saved by the outermost BeginUpdate, which is restored when
        /// the counter returns to zero.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public virtual void EndUpdate()
        {
            // Tracking is restored only when the decrement reaches exactly zero; inner EndUpdate
            // calls just lower the count.
            if(--lockUpdate == 0) 
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// This reports whether an update block is open, that is, whether BeginUpdate calls are
        /// still waiting for their EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }
	}
}
