/*
 * Maps a row of STAMM_DGTEMPLATE to a self-tracking entity. Most setters raise PropertyChanging,
 * record the old value in the ObjectChangeTracker, assign, then raise PropertyChanged, which also
 * moves the entity to Modified unless it is Added or Deleted. The two navigation references are
 * kept in step with their foreign-key IDs in both directions: setting a reference copies its ID,
 * and setting an ID that disagrees with the reference drops the reference. Serialization hooks
 * pause that syncing while data is read back, and strip tracked original values that are
 * themselves tracked objects before writing. BeginUpdate and EndUpdate pair up to pause tracking
 * across a batch of changes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Z.ExtensionMethods;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    [DataContract]
    [DatabaseTableMapping("STAMM_DGTEMPLATE")]
	public class TemplateSetEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
		/// <summary>
		/// Set by the second constructor or through the TemplateSetEntriesRepository property.
		/// </summary>
		private ITemplateSetEntriesRepository templateSetEntriesRepository;

		/// <summary>
		/// The public underscore fields carry the same column mappings as their properties. Writing
		/// them directly skips change events, original-value recording and the Modified state
		/// change.
		/// </summary>
		[DatabaseFieldMapping(DbField="STAMM_DGTEMPLATE_ID", IsPrimaryKey=true)]
		public Guid _TemplateID;
		[DatabaseFieldMapping(DbField="POSI")]
		public Int32? _SequentialNumber;
		[DatabaseFieldMapping(DbField="IMAGEIDX")]
		public Int32? _ImageIndex;
		[DatabaseFieldMapping(DbField="INSUMMARY")]
		public Int32? _IsInSummary;
		[DatabaseFieldMapping(DbField="STAMM_DGTEMPLATEKP_ID")]
		public Guid? _TemplateHeaderID;
		[DatabaseFieldMapping(DbField="STAMM_DGTEXTMODULE_ID")]
		public Guid? _TextModuleID;
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField="REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public Guid? _Modifier;
		/// <summary>
		/// DatabaseFieldSize declares a 10-character column, but the LFDNR setter does not check
		/// the length.
		/// </summary>
		[DatabaseFieldMapping(DbField="LFDNR")]
		[DatabaseFieldSize(10)]
		public String _LFDNR;
		[DatabaseFieldMapping(DbField="PARENT_DGTEMPLATE_ID")]
		public Guid? _Parent_TemplateID;
		/// <summary>
		/// These two name fields have no column mapping and travel only through their DataMember
		/// properties.
		/// </summary>
		public String _CreatorName;
		public String _ModifierName;
		/// <summary>
		/// Navigation references behind TemplateSetHeaderItem and TextModulItem, kept consistent
		/// with _TemplateHeaderID and _TextModuleID.
		/// </summary>
		private TemplateSetHeaderItem _TemplateSetHeaderItem;
		private TextModulItem _TextModulItem;
		/// <summary>
		/// Created on first read of ChangeTracker, or replaced through its setter or by
		/// deserialization.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

        public TemplateSetEntry()
        {
		}
		
		public TemplateSetEntry(ITemplateSetEntriesRepository templateSetEntriesRepository) : this()
        {
			this.templateSetEntriesRepository = templateSetEntriesRepository;
		}		
		
		public ITemplateSetEntriesRepository TemplateSetEntriesRepository
        {
			get { return templateSetEntriesRepository; }
            set { templateSetEntriesRepository = value; }
        }

        [DataMember]
		[DatabaseFieldMapping(DbField="STAMM_DGTEMPLATE_ID", IsPrimaryKey=true)]
		public Guid TemplateID
		{
			get { return _TemplateID; }
			set
            {    
			    // Primary key: once tracking is enabled, it may change only in the Added state.
			    // PropertyChanging is raised before the check, so a rejected change still reaches
			    // Changing listeners but not Changed ones. Unlike the other setters, no original
			    // value is recorded.
			    if (_TemplateID != value)
                {
                    SendPropertyChanging("TemplateID");
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'TemplateID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					_TemplateID = value;
                    SendPropertyChanged("TemplateID");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="POSI")]
		public Int32? SequentialNumber
		{
			get { return _SequentialNumber; }
			set
            {    
			    // Nullable comparison treats null and null as equal, so assigning null twice
			    // raises no events and records nothing.
			    if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
					// Recorded before the assignment so that the tracker sees the value as it was
					// before this change.
					this.ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
					_SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="IMAGEIDX")]
		public Int32? ImageIndex
		{
			get { return _ImageIndex; }
			set
            {    
			    if (_ImageIndex != value)
                {
                    SendPropertyChanging("ImageIndex");
					this.ChangeTracker.RecordOriginalValue("ImageIndex", _ImageIndex);
					_ImageIndex = value;
                    SendPropertyChanged("ImageIndex");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="INSUMMARY")]
		public Int32? IsInSummary
		{
			get { return _IsInSummary; }
			set
            {    
			    if (_IsInSummary != value)
                {
                    SendPropertyChanging("IsInSummary");
					this.ChangeTracker.RecordOriginalValue("IsInSummary", _IsInSummary);
					_IsInSummary = value;
                    SendPropertyChanged("IsInSummary");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="STAMM_DGTEMPLATEKP_ID")]
		public Guid? TemplateHeaderID
		{
			get { return _TemplateHeaderID; }
			set
            {    
			    if (_TemplateHeaderID != value)
                {
                    SendPropertyChanging("TemplateHeaderID");
					this.ChangeTracker.RecordOriginalValue("TemplateHeaderID", _TemplateHeaderID);
					// While deserializing, the reference is left alone even if its ID differs,
					// because members may arrive in any order.
					if (!IsDeserializing)
                    {
                        // Trace: the item has ID A and TemplateHeaderID is set to B. Clearing the
                        // item calls this setter with null, which records A again, stores null and
                        // raises Changed. The outer call then stores B and raises Changed again.
                        // Listeners therefore see A, then null, then B.
                        if (TemplateSetHeaderItem != null && TemplateSetHeaderItem.TemplateHeaderID != value)
                        {
                            TemplateSetHeaderItem = null;
                        }
                    }
                	_TemplateHeaderID = value;
                    SendPropertyChanged("TemplateHeaderID");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="STAMM_DGTEXTMODULE_ID")]
		public Guid? TextModuleID
		{
			get { return _TextModuleID; }
			set
            {    
			    if (_TextModuleID != value)
                {
                    SendPropertyChanging("TextModuleID");
					this.ChangeTracker.RecordOriginalValue("TextModuleID", _TextModuleID);
					// Same rule as TemplateHeaderID: outside deserialization, a TextModulItem
					// whose TextModuleID differs from the new value is dropped, and that passes
					// through a null TextModuleID first.
					if (!IsDeserializing)
                    {
                        if (TextModulItem != null && TextModulItem.TextModuleID != value)
                        {
                            TextModulItem = null;
                        }
                    }
                	_TextModuleID = value;
                    SendPropertyChanged("TextModuleID");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public DateTime? CreateDate
		{
			get { return _CreateDate; }
			set
            {    
			    if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
					this.ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public DateTime? ModifyDate
		{
			get { return _ModifyDate; }
			set
            {    
			    if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
					this.ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="REC_USER")]
		public Guid? Creator
		{
			get { return _Creator; }
			set
            {    
			    if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
					this.ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public Guid? Modifier
		{
			get { return _Modifier; }
			set
            {    
			    if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
					this.ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="LFDNR")]
		[DatabaseFieldSize(10)]
		public String LFDNR
		{
			get { return _LFDNR; }
			set
            {    
			    if (_LFDNR != value)
                {
                    SendPropertyChanging("LFDNR");
					this.ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
					_LFDNR = value;
                    SendPropertyChanged("LFDNR");
                }
            }
        }
		
        [DataMember]
		[DatabaseFieldMapping(DbField="PARENT_DGTEMPLATE_ID")]
		public Guid? Parent_TemplateID
		{
			get { return _Parent_TemplateID; }
			set
            {    
			    if (_Parent_TemplateID != value)
                {
                    SendPropertyChanging("Parent_TemplateID");
					this.ChangeTracker.RecordOriginalValue("Parent_TemplateID", _Parent_TemplateID);
					_Parent_TemplateID = value;
                    SendPropertyChanged("Parent_TemplateID");
                }
            }
        }

        /// <summary>
        /// Not mapped to a column, yet the setter still records the original value and marks the
        /// entity Modified.
        /// </summary>
        [DataMember]
        public String CreatorName
		{
			get { return _CreatorName; }
			set
            {    
			    if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
					this.ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
		
        [DataMember]
        public String ModifierName
		{
			get { return _ModifierName; }
			set
            {    
			    if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
					this.ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
		
		public virtual TemplateSetHeaderItem TemplateSetHeaderItem
		{
			get { return _TemplateSetHeaderItem; }
			set
			{
			    // Reference comparison: a different instance with equal data still counts as a
			    // change.
			    if (!ReferenceEquals(_TemplateSetHeaderItem, value))
                {
                    SendPropertyChanging("TemplateSetHeaderItem");
                    var oldValue = _TemplateSetHeaderItem;
					// Assigned before the ID is synced so that the re-entrant TemplateHeaderID
					// setter finds a matching reference and does not clear it.
					_TemplateSetHeaderItem = value;

                    // Keeps the foreign key in step: a non-null item supplies its
                    // TemplateHeaderID, and null clears the ID.
                    if (!IsDeserializing)
                    {
                        if (TemplateSetHeaderItem != null)
                        {
                            TemplateHeaderID = _TemplateSetHeaderItem.TemplateHeaderID;
                        }else
                        {
                            TemplateHeaderID = null;
                        }
					    if (ChangeTracker.ChangeTrackingEnabled)
                        {
						    // If the item being set is the one recorded as original, the entry is
						    // removed because the reference is back to its starting value.
						    // Otherwise the replaced item is recorded.
						    if (ChangeTracker.OriginalValues.ContainsKey("TemplateSetHeaderItem") && ChangeTracker.OriginalValues["TemplateSetHeaderItem"] == TemplateSetHeaderItem)
                            {
							    ChangeTracker.OriginalValues.Remove("TemplateSetHeaderItem");
						    }else
                            {
							    ChangeTracker.RecordOriginalValue("TemplateSetHeaderItem", oldValue);
						    }
						    // A newly attached item that is not yet tracking is made to start, so
						    // its own changes are recorded as well.
						    if (TemplateSetHeaderItem != null && !TemplateSetHeaderItem.ChangeTracker.ChangeTrackingEnabled)
                            {
							    TemplateSetHeaderItem.StartTracking();
						    }
					    }
                    }

                    // Raised through the navigation variant, which leaves the state alone. The
                    // foreign-key setter above has already marked the entity Modified if the ID
                    // changed.
                    SendNavigationPropertyChanged("TemplateSetHeaderItem");
                }
			}
		}

		public virtual TextModulItem TextModulItem
		{
			get { return _TextModulItem; }
			set
			{
			    // Mirrors TemplateSetHeaderItem: assign first, sync TextModuleID, adjust the
			    // recorded original, start tracking on the new item, then notify.
			    if (!ReferenceEquals(_TextModulItem, value))
                {
                    SendPropertyChanging("TextModulItem");
                    var oldValue = _TextModulItem;
					_TextModulItem = value;

                    if (!IsDeserializing)
                    {
                        if (TextModulItem != null)
                        {
                            TextModuleID = _TextModulItem.TextModuleID;
                        }else
                        {
                            TextModuleID = null;
                        }
					    if (ChangeTracker.ChangeTrackingEnabled)
                        {
						    if (ChangeTracker.OriginalValues.ContainsKey("TextModulItem") && ChangeTracker.OriginalValues["TextModulItem"] == TextModulItem)
                            {
							    ChangeTracker.OriginalValues.Remove("TextModulItem");
						    }else
                            {
							    ChangeTracker.RecordOriginalValue("TextModulItem", oldValue);
						    }
						    if (TextModulItem != null && !TextModulItem.ChangeTracker.ChangeTrackingEnabled)
                            {
							    TextModulItem.StartTracking();
						    }
					    }
                    }

                    SendNavigationPropertyChanged("TextModulItem");
                }
			}
		}
        /// <summary>
        /// Explicit accessors wrap the private _propertyChanged event, so only the two Send methods
        /// below can raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any scalar change promotes Unchanged to Modified, while Added and Deleted are kept.
            // No ChangeTrackingEnabled check is made here.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
                ChangeTracker.State = ObjectState.Modified;
            if (this._propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notifies listeners without touching the tracker state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this._propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Order 1000 places the tracker after the members that have no explicit order, so the
        /// scalar values are read back before it.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazy creation hooks the state-changing handler exactly once per tracker created
                // here.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }

            // Moves the handler subscription from the old tracker to the new one. A null value
            // leaves no tracker until the getter creates a fresh one.
            set
            {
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
            if (_changeTracker == null)
                return;            

            // Keys are gathered first because removing entries while enumerating OriginalValues
            // would invalidate the enumerator.
            var keysToRemove = new List<string>();

            foreach (var item in this.ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(item.Key);
                }
            }

            keysToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }

        #region LockUpdate

        /// <summary>
        /// Nesting depth of BeginUpdate calls.
        /// </summary>
        private int lockUpdate = 0;
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the value from GetChangeTrackingEnabled and calls
            // StopTracking. For Begin, Begin, End, End the counter goes 1 (saved), 2, 1, 0
            // (restored).
            if (++lockUpdate == 1)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Holds the tracking setting from the outermost BeginUpdate until the matching EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;
        public virtual void EndUpdate()
        {
            // Restores the saved setting only when the count returns to zero. An EndUpdate with no
            // matching BeginUpdate takes the counter to -1 and restores nothing.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True whenever the counter is not zero, including after unbalanced calls.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        #endregion
    }
}
