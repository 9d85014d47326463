/*
 * A change-tracked record mapped by attributes to the STAMM_TEMPLATES table, holding a file's
 * type, name, bytes, description and hash, audit dates and users, and a category link. Each
 * property setter raises PropertyChanging, usually stores the old value in the lazily created
 * ObjectChangeTracker, assigns the field, then raises PropertyChanged. Raising PropertyChanged
 * also marks the tracker Modified unless it is Added or Deleted. Serialization hooks trim tracked
 * originals before writing and, after reading, point the tracker back at this object and re-enable
 * tracking. BeginUpdate and EndUpdate nest a counter that suspends tracking until the outermost
 * call ends.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Runtime.Serialization;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
  
    [DataContract()]
    [DatabaseTableMapping("STAMM_TEMPLATES")]
    public class StammTemplate : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
    {

        IStammTemplatesRepository stammTemplatesRepository = null;

        public StammTemplate()
        {
        }
        /// <summary>
        /// Keeps the given repository so callers can reach it through StammTemplatesRepository; the
        /// parameterless constructor leaves it null.
        /// </summary>
        public StammTemplate(IStammTemplatesRepository stammTemplatesRepository)
            : this()
        {
            this.stammTemplatesRepository = stammTemplatesRepository;
        }

        public IStammTemplatesRepository StammTemplatesRepository
        {
            get { return stammTemplatesRepository; }
            set { this.stammTemplatesRepository = value; }
        }

        /// <summary>
        /// The key property records no original value, unlike most setters below.
        /// SendPropertyChanging runs before the guard, so listeners are told of a change even when
        /// the setter then throws and the value stays the same.
        /// </summary>
        [DataMember()]
        [DatabaseFieldMapping( DbField = "STAMM_TEMPLATES_ID", IsPrimaryKey = true)]
        public Guid TemplateID
        {
          get {
            return _TemplateID;
          }
          set {
            if (_TemplateID != value) {
                SendPropertyChanging("TemplateID");
                // Key changes are allowed only while tracking is off or the object is still Added.
                // For example, a new object in state Added may get its key, but a tracked object
                // in any other state throws here.
                if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                {
                    throw new InvalidOperationException("The property 'TemplateID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                }

              _TemplateID = value;
              SendPropertyChanged("TemplateID");
            }
          }
        }
        
        /// <summary>
        /// The public fields carry the same mapping attributes as their properties. Writing a field
        /// directly skips notification, original-value recording and the Modified state change.
        /// </summary>
        [DatabaseFieldMapping( DbField = "STAMM_TEMPLATES_ID", IsPrimaryKey = true)]
        public Guid _TemplateID;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "FILETYPE")]
        [DatabaseFieldSize( 16)]
        public string FileType
        {
          get {
            return _FileType;
          }
          set {
            if (_FileType != value) {
                SendPropertyChanging("FileType");
                // The old value must be recorded before the assignment below, otherwise the
                // tracker would store the new value as the original.
                ChangeTracker.RecordOriginalValue("FileType", _FileType);
              _FileType = value;
              SendPropertyChanged("FileType");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "FILETYPE")]
        [DatabaseFieldSize( 16)]
        public string _FileType;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "FILENAME")]
        [DatabaseFieldSize( 4000)]
        public string FileName
        {
          get {
            return _FileName;
          }
          set {
            if (_FileName != value) {
                SendPropertyChanging("FileName");
                ChangeTracker.RecordOriginalValue("FileName", _FileName);
              _FileName = value;
              SendPropertyChanged("FileName");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "FILENAME")]
        [DatabaseFieldSize( 4000)]
        public string _FileName;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "FILEDATA")]
        [DatabaseFieldSize( -1)]
        public byte[] FileData
        {
          get {
            return _FileData;
          }
          set {
            // Arrays are compared by reference. Assigning a different array with identical bytes
            // still counts as a change, and editing the current array in place raises nothing and
            // is not tracked.
            if (_FileData != value) {
                SendPropertyChanging("FileData");
                ChangeTracker.RecordOriginalValue("FileData", _FileData);
              _FileData = value;
              SendPropertyChanged("FileData");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "FILEDATA")]
        [DatabaseFieldSize( -1)]
        public byte[] _FileData;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "DESCRIPTION")]
        [DatabaseFieldSize( 200)]
        public string Description
        {
          get {
            return _Description;
          }
          set {
            if (_Description != value) {
                SendPropertyChanging("Description");
                ChangeTracker.RecordOriginalValue("Description", _Description);
              _Description = value;
              SendPropertyChanged("Description");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "DESCRIPTION")]
        [DatabaseFieldSize( 200)]
        public string _Description;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "HASHCODE")]
        [DatabaseFieldSize( 40)]
        public string HashCode
        {
          get {
            return _HashCode;
          }
          set {
            if (_HashCode != value) {
                SendPropertyChanging("HashCode");
                ChangeTracker.RecordOriginalValue("HashCode", _HashCode);
              _HashCode = value;
              SendPropertyChanged("HashCode");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "HASHCODE")]
        [DatabaseFieldSize( 40)]
        public string _HashCode;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "REC_DATE")]
        public Nullable<DateTime> CreateDate
        {
          get {
            return _CreateDate;
          }
          set {
            // Nullable values use lifted equality: null to null is no change, and null to a date
            // is a change.
            if (_CreateDate != value) {
                SendPropertyChanging("CreateDate");
                ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
              _CreateDate = value;
              SendPropertyChanged("CreateDate");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "REC_DATE")]
        public Nullable<DateTime> _CreateDate;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "CHG_DATE")]
        public Nullable<DateTime> ModifyDate
        {
          get {
            return _ModifyDate;
          }
          set {
            if (_ModifyDate != value) {
                SendPropertyChanging("ModifyDate");
                ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
              _ModifyDate = value;
              SendPropertyChanged("ModifyDate");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "CHG_DATE")]
        public Nullable<DateTime> _ModifyDate;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "REC_USER")]
        public Nullable<Guid> Creator
        {
          get {
            return _Creator;
          }
          set {
            if (_Creator != value) {
                SendPropertyChanging("Creator");
                ChangeTracker.RecordOriginalValue("Creator", _Creator);
              _Creator = value;
              SendPropertyChanged("Creator");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "REC_USER")]
        public Nullable<Guid> _Creator;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "CHG_USER")]
        public Nullable<Guid> Modifier
        {
          get {
            return _Modifier;
          }
          set {
            if (_Modifier != value) {
                SendPropertyChanging("Modifier");
                ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
              _Modifier = value;
              SendPropertyChanged("Modifier");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "CHG_USER")]
        public Nullable<Guid> _Modifier;

        [DataMember()]
        [DatabaseFieldMapping( DbField = "STAMM_CATEGORIES_ID")]
        public global::System.Nullable<global::System.Guid> CategoryID
        {
          get {
            return _CategoryID;
          }
          set {
            // CategoryID skips RecordOriginalValue, so its earlier value is not kept.
            // SendPropertyChanged still marks the object Modified.
            if (_CategoryID != value) {
                SendPropertyChanging("CategoryID");
              _CategoryID = value;
              SendPropertyChanged("CategoryID");
            }
          }
        }
        
        [DatabaseFieldMapping( DbField = "STAMM_CATEGORIES_ID")]
        public global::System.Nullable<global::System.Guid> _CategoryID;

        /// <summary>
        /// CreatorName and ModifierName carry no DatabaseFieldMapping, so they are only serialized
        /// data members. Setting them still records originals and marks the object Modified.
        /// </summary>
        [DataMember()]
        public string CreatorName
        {
          get {
            return _CreatorName;
          }
          set {
            if (_CreatorName != value) {
                SendPropertyChanging("CreatorName");
                ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
              _CreatorName = value;
              SendPropertyChanged("CreatorName");
            }
          }
        }
        
        public string _CreatorName;

        [DataMember()]
        public string ModifierName
        {
          get {
            return _ModifierName;
          }
          set {
            if (_ModifierName != value) {
                SendPropertyChanging("ModifierName");
                ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
              _ModifierName = value;
              SendPropertyChanged("ModifierName");
            }
          }
        }
        
        public string _ModifierName;

        /// <summary>
        /// Category has no notification or tracking and no DataMember attribute. Under the
        /// DataContract attribute it is therefore left out of serialization.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category Category
        {
            get { return _Category; }
            set { this._Category = value; }
        }
        
        private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category _Category;

    	#region INotifyPropertyChanged
    
    	/// <summary>
    	/// Explicit accessors forward subscriptions to the private _propertyChanged event, which
    	/// the Send methods raise.
    	/// </summary>
    	public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
    		add {
    			this._propertyChanged += value;
    		}
    		remove {
    			this._propertyChanged -= value;
    		}
    	}
    	
    	private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

    	/// <summary>
    	/// Every tracked setter ends here, which moves the state to Modified unless it is Added or
    	/// Deleted. For example, a loaded object whose FileName is set becomes Modified, while a
    	/// new Added object stays Added. This method does not check ChangeTrackingEnabled itself.
    	/// </summary>
    	protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.ChangeTracker.State != ObjectState.Added && (this.ChangeTracker.State != ObjectState.Deleted)))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// This raises the same event as SendPropertyChanged but leaves the tracker state
        /// untouched.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    	#endregion
    	
    	#region INotifyPropertyChanging
    	
    	public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
    		add {
    			this._propertyChanging += value;
    		}
    		remove {
    			this._propertyChanging -= value;
    		}
    	}
    	private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;
        /// <summary>
        /// This runs before the field changes, so handlers still see the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
    	#endregion

        #region ChangeTracking
        /// <summary>
        /// The backing field stays null until the ChangeTracker getter first runs, or until the
        /// serializer or a caller assigns a tracker.
        /// </summary>
        private ObjectChangeTracker _changeTracker = null;
        /// <summary>
        /// Order=1000 makes the serializer handle this member after the data properties. When
        /// reading, the tracker that the property setters create lazily is then replaced by the
        /// serialized one, and the setter below unhooks the temporary tracker.
        /// </summary>
        [DataMember(Order=1000)]
        public ObjectChangeTracker ChangeTracker
        {
          get
          {
            // Any read creates a tracker on demand, including the reads made by every property
            // setter. The getter therefore never returns null.
            if (_changeTracker == null)
            {
              _changeTracker = new ObjectChangeTracker(this);
              _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return _changeTracker;
          }
          set
          {
              // Detaching from the old tracker stops it from calling back into this object after
              // it is replaced. Assigning null is allowed, and the next read creates a fresh
              // tracker.
              if(_changeTracker != null)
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
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // If no tracker was ever created, there are no original values to trim.
            if (_changeTracker == null)
            {
                return;
            }

            // Keys are collected first and removed afterwards, because removing entries from the
            // dictionary while enumerating it would throw. For example, with originals {FileName:
            // "a", X: someTrackedObject}, only X is removed, and FileName is serialized.
            var relatedObjects = new List<string>();
            
            foreach(var kvp in ChangeTracker.OriginalValues)
            {
                if(kvp.Value is IObjectWithChangeTracker)
                {
                    relatedObjects.Add(kvp.Key);
                }
            }

            relatedObjects.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks; derived classes can
        /// read it during that time.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The deserialized tracker does not know its owner, so the link is set back to this
            // object. Tracking is then switched on, whatever it was before serialization.
            this._changeTracker.Owner = this; // reset the change tracker's owner (i.e. this object)
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion ChangeTracking

        #region Methods

        #region LockUpdate

        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking is suspended while it is above zero.
        /// </summary>
        int lockUpdate = 0;

        /// <summary>
        /// Tracking setting captured at the outermost BeginUpdate and restored by the matching
        /// outermost EndUpdate.
        /// </summary>
        bool oldChangeTrackingEnabled;

        /// <summary>
        ///     Sperrt das Update des Objektes für <see cref="IObjectWithChangeTracker"/>-Objekte.
        /// </summary>
        public virtual void BeginUpdate()
        {           
            // Only the first call saves the setting and stops tracking. For example, Begin (0→1)
            // saves true and stops, Begin (1→2) does nothing, End (2→1) does nothing, and End
            // (1→0) restores true. Every BeginUpdate must be paired with exactly one EndUpdate.
            if (lockUpdate++ == 0)
            {               
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        ///    Entsperrt das Update des Objektes für <see cref="IObjectWithChangeTracker"/>-Objekte.
        /// </summary>
        public virtual void EndUpdate()
        {
            // The pre-decrement means only the call that brings the count back to zero restores
            // the saved setting.
            if(--lockUpdate == 0)
            {               
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }            
        }

        /// <summary>
        ///     Ist das Objekt für ein Update für <see cref="IObjectWithChangeTracker"/>-Objekte gesperrt? 
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        #endregion

        #endregion
    }
}
