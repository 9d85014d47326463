/*
 * Represents one SYS_TOOLRIGHTS row, a permission value that links a tool to a user group, as a
 * change-tracked entity, and defines a container type for lists of these entities. Each property
 * has a public backing field. Every setter except the key's raises PropertyChanging, records the
 * old value in the ObjectChangeTracker, assigns the new value, then raises PropertyChanged, which
 * also marks the entity Modified. The CustomTool and LbuserGroup references are kept in step with
 * ToolID and GroupID in both directions, except while deserialization is running. Serialization
 * callbacks remove entity-valued original values before writing and turn tracking back on after
 * reading. BeginUpdate and EndUpdate suspend tracking for nested batches of edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System.Runtime.CompilerServices;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract, DatabaseTableMappingAttribute("SYS_TOOLRIGHTS")]
    public class CustomToolRight : IChecksumProtected,ICustomToolRight,ICreatorModifier,IObjectWithChangeTracker,INotifyPropertyChanging,INotifyPropertyChanged,IControlFields,IBaseControlFields
    {
        private ICustomToolRightsRepository customToolRightsRepository;

        /// <summary>
        /// The backing fields are public and carry the same column mappings as their properties, so
        /// writing a field directly skips notifications, original-value recording and the state
        /// change.
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField="SYS_TOOLRIGHTS_ID", IsPrimaryKey=true)]	public Guid _ToolRightID;

        [DatabaseFieldMappingAttribute(DbField="SYS_TOOLS_ID")]	public Nullable<Guid> _ToolID;

        [DatabaseFieldMappingAttribute(DbField="SYS_USERGROUP_ID")]	public Nullable<Guid> _GroupID;

        [DatabaseFieldMappingAttribute(DbField="PERMISSION")]	public Nullable<int> _Permission;

        [DatabaseFieldMappingAttribute(DbField="REC_DATE")]	public Nullable<DateTime> _CreateDate;

        [DatabaseFieldMappingAttribute(DbField="CHG_DATE")]	public Nullable<DateTime> _ModifyDate;

        [DatabaseFieldMappingAttribute(DbField="REC_USER")]	public Nullable<Guid> _Creator;

        [DatabaseFieldMappingAttribute(DbField="CHG_USER")]	public Nullable<Guid> _Modifier;

        [DatabaseFieldMappingAttribute(DbField="CHECKSUM"), DatabaseFieldSizeAttribute(32)]	public string _Checksum;

        /// <summary>
        /// These display names have no column mapping, but their properties are still serialized
        /// and tracked like the mapped ones.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        private CustomTool _CustomTool;

        private LBUsergroup _LbuserGroup;

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Counts how deeply BeginUpdate calls are nested; tracking is restored only when the count
        /// drops back to zero.
        /// </summary>
        private int lockUpdate = 0;

        /// <summary>
        /// Holds the tracking flag saved by the outermost BeginUpdate, which the matching EndUpdate
        /// restores.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public List<string> AdditionalChecksums
        {
            // Each get builds a fresh empty list, so adding to the result has no effect on the
            // entity.
            get { return new List<string>(); }
        }

        /// <summary>
        /// Returns the key, both foreign keys and the permission, in that order; the audit columns,
        /// the names and the checksum itself are left out.
        /// </summary>
        public object[] GetProtectedFields()
        {
            return new object[]
            {
                ToolRightID,
ToolID,
GroupID,
Permission,
            };
        }

        #region Implementation of ICreatorModifier

        /// <summary>
        /// These aliases assign through Creator and Modifier, so a change made here is tracked and
        /// notified exactly like a direct set.
        /// </summary>
        public Guid? CreatorID
        {
            get { return this.Creator; }
            set { this.Creator = value; }
        }

        public Guid? ModifierID
        {
            get { return this.Modifier; }
            set { this.Modifier = value; }
        }

        #endregion

        #region Implementation of ICustomToolRight

        /// <summary>
        /// Reads and writes through Permission, so changes made here are tracked the same way.
        /// </summary>
        public int? PermissionInt
        {
            get { return Permission; }
            set { Permission = value; }
        }

        #endregion

        public CustomToolRight()
        {
        }
        /// <summary>
        /// The repository is only stored here; it can also be replaced later through the
        /// CustomToolRightsRepository property.
        /// </summary>
        public CustomToolRight(ICustomToolRightsRepository customToolRightsRepository) : this()
        {
            this.customToolRightsRepository = customToolRightsRepository;
        }

        public ICustomToolRightsRepository CustomToolRightsRepository
        {
            get { return customToolRightsRepository; }
            set { customToolRightsRepository = value; }
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="SYS_TOOLRIGHTS_ID", IsPrimaryKey=true)]public Guid ToolRightID
        {
            #region get

            get { return _ToolRightID; }

            #endregion

            #region set

            set
            {
                if (_ToolRightID != value)
                {
                    // PropertyChanging has already been raised by the time the exception is
                    // thrown, and the key, unlike the other columns, never has its original value
                    // recorded.
                    SendPropertyChanging("ToolRightID");
                    // Once tracking is on, the key may change only while the entity is in the
                    // Added state; with tracking off, any state allows the change.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ToolRightID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ToolRightID = value;
                    SendPropertyChanged("ToolRightID");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="SYS_TOOLS_ID")]
        public Nullable<Guid> ToolID
        {
            #region get

            get { return _ToolID; }

            #endregion

            #region set

            set
            {
                if(_ToolID != value)
                {
                    SendPropertyChanging("ToolID");
                    // The old value is recorded before the navigation reference is touched, so the
                    // tracker keeps the value the entity held before this change.
                    ChangeTracker.RecordOriginalValue("ToolID", _ToolID);
                    // During deserialization the key and the reference are restored independently,
                    // so neither one clears the other.
                    if (!IsDeserializing)
                    {
                        if (CustomTool != null)
                        {
                            // This drops a loaded tool that no longer matches. Example:
                            // CustomTool.ToolID is A and ToolID is set to B. CustomTool becomes
                            // null, and that setter re-enters this one with null. Listeners
                            // therefore see ToolID go from A to null and then to B, and _ToolID
                            // ends as B.
                            if (value == null || CustomTool.ToolID != value.Value)
                            {
                                CustomTool = null;
                            }
                        }
                    }
                    _ToolID = value;
                    SendPropertyChanged("ToolID");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="SYS_USERGROUP_ID")]
        public Nullable<Guid> GroupID
        {
            #region get

            get { return _GroupID; }

            #endregion

            #region set

            set
            {
                if(_GroupID != value)
                {
                    SendPropertyChanging("GroupID");
                    ChangeTracker.RecordOriginalValue("GroupID", _GroupID);
                    if (!IsDeserializing)
                    {
                        if (LbuserGroup != null)
                        {
                            // This follows the same rule as ToolID: a null value, or a group whose
                            // GroupID differs from the new value, clears LbuserGroup. Clearing it
                            // re-enters this setter with null before the new value is stored.
                            if (value == null || LbuserGroup.GroupID != value.Value)
                            {
                                LbuserGroup = null;
                            }
                        }
                    }
                    _GroupID = value;
                    SendPropertyChanged("GroupID");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="PERMISSION")]
        public Nullable<int> Permission
        {
            #region get

            get { return _Permission; }

            #endregion

            #region set

            set
            {
                if(_Permission != value)
                {
                    SendPropertyChanging("Permission");
                    ChangeTracker.RecordOriginalValue("Permission", _Permission);
                    _Permission = value;
                    SendPropertyChanged("Permission");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="REC_DATE")]
        public Nullable<DateTime> CreateDate
        {
            #region get

            get { return _CreateDate; }

            #endregion

            #region set

            set
            {
                if(_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="CHG_DATE")]
        public Nullable<DateTime> ModifyDate
        {
            #region get

            get { return _ModifyDate; }

            #endregion

            #region set

            set
            {
                if(_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="REC_USER")]
        public Nullable<Guid> Creator
        {
            #region get

            get { return _Creator; }

            #endregion

            #region set

            set
            {
                if(_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="CHG_USER")]
        public Nullable<Guid> Modifier
        {
            #region get

            get { return _Modifier; }

            #endregion

            #region set

            set
            {
                if(_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }

            #endregion
        }

        [DataMember()][DatabaseFieldMappingAttribute(DbField="CHECKSUM"), DatabaseFieldSizeAttribute(32)]
        public string Checksum
        {
            #region get

            get { return _Checksum; }

            #endregion

            #region set

            set
            {
                if(_Checksum != value)
                {
                    SendPropertyChanging("Checksum");
                    ChangeTracker.RecordOriginalValue("Checksum", _Checksum);
                    _Checksum = value;
                    SendPropertyChanged("Checksum");
                }
            }

            #endregion
        }

        [DataMember()]
        public string CreatorName
        {
            #region get

            get { return _CreatorName; }

            #endregion

            #region set

            set
            {
                if(_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }

            #endregion
        }

        [DataMember()]
        public string ModifierName
        {
            #region get

            get { return _ModifierName; }

            #endregion

            #region set

            set
            {
                if(_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }

            #endregion
        }

            public virtual CustomTool CustomTool
            {
                #region get

                get { return _CustomTool; }

                #endregion

                #region set

                set
                {
                    // The comparison is by reference, so assigning a different instance that has
                    // the same ToolID still runs the full update.
                    if (!ReferenceEquals(_CustomTool, value))
                    {
                        SendPropertyChanging("CustomTool");

                        var oldValue = _CustomTool;
                        _CustomTool = value;

                        if (!IsDeserializing)
                        {
                            if (CustomTool != null) 
                            {
                                // The key is copied through the ToolID setter. Because _CustomTool
                                // already holds the new tool, that setter's mismatch check passes
                                // and does not clear the reference again.
                                ToolID = _CustomTool.ToolID;
                            }
                            else 
                            {
                                ToolID = null;
                            }

                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                // If the new reference equals the one recorded as original, the
                                // assignment undoes an earlier change and the entry is removed;
                                // otherwise the replaced tool is recorded.
                                if (ChangeTracker.OriginalValues.ContainsKey("CustomTool") &&
                        (ChangeTracker.OriginalValues["CustomTool"] == (object)this.CustomTool))
                                {
                                    ChangeTracker.OriginalValues.Remove("CustomTool");
                                }
                                else
                                {
                                    ChangeTracker.RecordOriginalValue("CustomTool", oldValue);
                                }

                                // The newly attached tool is switched to tracking, so later edits
                                // made to it are recorded too.
                                if (this.CustomTool != null && !this.CustomTool.ChangeTracker.ChangeTrackingEnabled)
                                {
                                    this.CustomTool.StartTracking();
                                }
                            }
                        }

                        // This notification leaves the state alone; the ToolID set above has
                        // already marked the entity Modified if the key actually changed.
                        SendNavigationPropertyChanged("CustomTool");
                    }
                }

                #endregion
            }
            /// <summary>
            /// Mirrors CustomTool for the user group: it keeps GroupID in step, records or undoes
            /// the original reference and starts tracking on the new group.
            /// </summary>
            public virtual LBUsergroup LbuserGroup
            {
                #region get

                get { return _LbuserGroup; }

                #endregion

                #region set

                set
                {
                    if (!ReferenceEquals(_LbuserGroup, value))
                    {
                        SendPropertyChanging("LbuserGroup");

                        var oldValue = _LbuserGroup;
                        _LbuserGroup = value;

                        if (!IsDeserializing)
                        {
                            if (LbuserGroup != null) 
                            {
                                GroupID = _LbuserGroup.GroupID;
                            }
                            else 
                            {
                                GroupID = null;
                            }

                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                if (ChangeTracker.OriginalValues.ContainsKey("LbuserGroup") &&
                        (ChangeTracker.OriginalValues["LbuserGroup"] == (object)this.LbuserGroup))
                                {
                                    ChangeTracker.OriginalValues.Remove("LbuserGroup");
                                }
                                else
                                {
                                    ChangeTracker.RecordOriginalValue("LbuserGroup", oldValue);
                                }

                                if (LbuserGroup != null && !LbuserGroup.ChangeTracker.ChangeTrackingEnabled)
                                {
                                    LbuserGroup.StartTracking();
                                }
                            }
                        }

                        SendNavigationPropertyChanged("LbuserGroup");
                    }
                }

                #endregion
            }
            /// <summary>
            /// The explicit accessors wrap the private _propertyChanged field, which the Send
            /// methods raise.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        event PropertyChangedEventHandler _propertyChanged;
        
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Any scalar change moves an Unchanged entity to Modified, whether or not tracking is
            // enabled; an Added or Deleted entity keeps its state.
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
        /// Used by the navigation setters, which rely on the key setters for the state change.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }

        event PropertyChangingEventHandler _propertyChanging;
        
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #region ChangeTracking

        #region ObjectChangeTracker

        /// <summary>
        /// The tracker is created on first access, which any setter triggers. Order 1000 makes it
        /// serialize after the other data members.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The state-change subscription moves from the old tracker to the new one, so only
                // the current tracker is listened to.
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

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region Serialization

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker there is nothing to trim, and returning here avoids creating a
            // tracker through the getter.
            if (_changeTracker == null)
            {
                return;
            }

            List<string> removeDynamicChangeTracker = new List<string>();
            // Original values that are themselves tracked entities, such as a replaced CustomTool
            // or LbuserGroup, are not sent. Their keys are collected first and removed afterwards,
            // so the collection is not changed while it is being enumerated.
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    removeDynamicChangeTracker.Add(originalValue.Key);
                }
            }
            removeDynamicChangeTracker.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        #endregion

        #region Deserialization
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, the key setters leave the references alone and the
            // navigation setters skip key syncing and tracking.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // This step needs the tracker to have arrived with the serialized data; its Owner is
            // pointed back at this instance before tracking is enabled.
            _changeTracker.Owner = this;
            IsDeserializing = false;

            // Turn on Change Tracking
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the tracking flag and stops tracking. Example: Begin,
            // Begin, End, End moves lockUpdate through 0, 1, 2, 1 and back to 0, saving at the
            // first Begin and restoring at the last End, so every BeginUpdate needs a matching
            // EndUpdate.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Inner calls only decrement the count; the call that reaches zero restores the flag
            // saved by the outermost BeginUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            get
            {
                // True while at least one BeginUpdate is still waiting for its EndUpdate.
                return lockUpdate != 0;
            }
        }

        #endregion
    }

        /// <summary>
        /// A container of CustomToolRight entities; each constructor passes its argument straight
        /// to the base container.
        /// </summary>
        public class CustomToolRights:LeegooBuilderContainer<CustomToolRight>
        	{
		public CustomToolRights()
        {
        }

        public CustomToolRights(List<CustomToolRight> list) : base(list)
        {
        } 


        public CustomToolRights(IEnumerable<CustomToolRight> collection) : base(collection)	
		{
        }          							
	}
}
