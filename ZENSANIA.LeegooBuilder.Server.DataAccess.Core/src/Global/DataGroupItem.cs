/*
 * Holds one row of the SYS_DATAGROUP table as a self-tracking entity: the mapping attributes tie
 * fields and properties to columns, and an ObjectChangeTracker records what changed. Each scalar
 * setter runs the same sequence: raise PropertyChanging, hand the old value to the tracker, store
 * the new value, then raise PropertyChanged, which also marks the tracker Modified. Navigation
 * setters raise both events but leave the tracker's state and original values alone. BeginUpdate
 * and EndUpdate nest, so change tracking can be switched off for a stretch; RefreshData uses them
 * to send a one-shot signal. The serialization hooks strip entity-valued originals before writing
 * and turn tracking back on after reading.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using global::System;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

    [IsScriptRelevant]
	[DataContract()]
	[DatabaseTableMapping("SYS_DATAGROUP")]
    public class DataGroupItem : INotifyDataErrorInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		bool _HasItems;
		bool _RefreshDataSignal;
        private IDataGroupsRepository dataGroupsRepository;


		/// <summary>
		/// These public backing fields carry the same column mappings as their properties, but
		/// writing them directly skips the change events and the original-value recording.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID", IsPrimaryKey = true)]
		public Guid _DataGroupID;
		[DatabaseFieldMapping(DbField = "DATAGRP")]
		[DatabaseFieldSize(50)]
		public String _Name;
		[DatabaseFieldMapping(DbField = "CUSTOMIZEFLAG")]
		public int? _CustomizeFlag;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "MAPPINGFLAGS")]
		[DatabaseFieldSize(20)]
		public String _MappingFlags;
		/// <summary>
		/// Unlike the fields above, the two name fields have no column mapping.
		/// </summary>
		public String _CreatorName;
		public String _ModifierName;

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		/// <summary>
		/// Returns null for every property name, and HasErrors returns false, so binding clients
		/// see no validation errors.
		/// </summary>
		public global::System.Collections.IEnumerable GetErrors (String propertyName)
		{
		    return null;
		}

		public bool HasErrors
		{
		    get { return false; }
		}

        /// <summary>
        /// Returns null when Dictionary is null or no entry has the given language; SingleOrDefault
        /// throws InvalidOperationException if two entries share that language.
        /// </summary>
        public String Description(String language)
        {
            if (Dictionary == null) return null;
            var entry = Dictionary.SingleOrDefault(y => y.Language == language);
            if (entry != null)
            {
                return entry.Description;
            }
            return null;
        }
        /// <summary>
        /// A null CustomizeFlag counts as 0, so only an explicit value of 1 makes the group custom.
        /// </summary>
        public bool IsCustom
        {
            // 1 = Customized
            get { return CustomizeFlag.GetValueOrDefault() == 1; }
        }

        /// <summary>
        /// Not mapped to a column, and no original value is recorded, but SendPropertyChanged still
        /// marks the tracker Modified when the value actually changes.
        /// </summary>
        [DataMember]
		public bool HasItems
		{
			get
			{
				return _HasItems;
			}
			set
			{
				if (_HasItems != value)
				{
                    SendPropertyChanging("HasItems");

					_HasItems = value;
                    SendPropertyChanged("HasItems");
				}
			}
		}

		public bool RefreshDataSignal { 
			get { return _RefreshDataSignal; }
			set {
				if (_RefreshDataSignal != value)
				{
					SendPropertyChanging("RefreshDataSignal");
					_RefreshDataSignal = value;
					SendPropertyChanged("RefreshDataSignal");
				}
			}
		}

		/// <summary>
		/// Pulses RefreshDataSignal so listeners see a change to true. When useChangeTracking is
		/// false, the pulse runs inside BeginUpdate/EndUpdate, which stop tracking for its
		/// duration.
		/// </summary>
		public void RefreshData(bool useChangeTracking) {
            if (!useChangeTracking)
                BeginUpdate();
            RefreshDataSignal = true;
            // Resets the field rather than the property, so no second pair of events fires; the
            // value is false again, so the next call differs and notifies again.
            _RefreshDataSignal = false;
            if (!useChangeTracking)
                EndUpdate();

		}

        /// <summary>
        /// True only when the first character of MappingFlags is '1'.
        /// </summary>
        public bool IsMappedToBusiField
        {
            get
            {
                return (GetIntFlag(0) == 1);
            }
        }

        /// <summary>
        /// Reads one digit of MappingFlags at position pos. Null becomes "0", and the trimmed text
        /// is right-padded with '0' to 20 characters. Example: " 1 " trims to "1", pads to "1"
        /// followed by nineteen zeros, and position 0 gives 1. A non-digit at pos makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        private int GetIntFlag(int pos)
        {
            return Convert.ToInt32((MappingFlags ?? "0").Trim().PadRight(20, '0').Substring(pos, 1));
        }

		public DataGroupItem()
			: base()
		{
		}
        /// <summary>
        /// Stores the repository for the DataGroupsRepository property; the parameterless
        /// constructor leaves it null.
        /// </summary>
        public DataGroupItem(IDataGroupsRepository dataGroupsRepository) : this()
		{
			this.dataGroupsRepository = dataGroupsRepository;
		}

		public IDataGroupsRepository DataGroupsRepository
		{
			get { return dataGroupsRepository; }
			set { dataGroupsRepository = value; }
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID", IsPrimaryKey = true)]
		public Guid DataGroupID {
			get { return _DataGroupID; }
			set {
				if (_DataGroupID != value)
				{
				    SendPropertyChanging("DataGroupID");

                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'DataGroupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    
					_DataGroupID = value;
                    SendPropertyChanged("DataGroupID");
				}
			}
		}

		/// <summary>
		/// The old value goes to RecordOriginalValue before it is overwritten; the scalar setters
		/// below follow this same Changing, record, assign, Changed order.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "DATAGRP")]
		[DatabaseFieldSize(50)]
		public String Name {
			get { return _Name; }
			set {
				if (_Name != value)
				{
					SendPropertyChanging("Name");
                    ChangeTracker.RecordOriginalValue("Name", _Name);

					_Name = value;
					SendPropertyChanged("Name");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "CUSTOMIZEFLAG")]
		public int? CustomizeFlag {
			get { return _CustomizeFlag; }
			set {
				if (_CustomizeFlag != value)
				{
					SendPropertyChanging("CustomizeFlag");
                    ChangeTracker.RecordOriginalValue("CustomizeFlag", _CustomizeFlag);

					_CustomizeFlag = value;
					SendPropertyChanged("CustomizeFlag");
				}
			}
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate {
			get { return _CreateDate; }
			set {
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
		public DateTime? ModifyDate {
			get { return _ModifyDate; }
			set {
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
		public Guid? Creator {
			get { return _Creator; }
			set {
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
		public Guid? Modifier {
			get { return _Modifier; }
			set {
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
		[DatabaseFieldMapping(DbField = "MAPPINGFLAGS")]
		[DatabaseFieldSize(20)]
		public String MappingFlags {
			get { return _MappingFlags; }
			set {
				if (_MappingFlags != value)
				{
					SendPropertyChanging("MappingFlags");
                    ChangeTracker.RecordOriginalValue("MappingFlags", _MappingFlags);

					_MappingFlags = value;
					SendPropertyChanged("MappingFlags");
				}
			}
		}

		/// <summary>
		/// Has no column mapping, yet a change still records the original value and marks the
		/// tracker Modified.
		/// </summary>
		[DataMember]
		public String CreatorName {
			get { return _CreatorName; }
			set {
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
		public String ModifierName {
			get { return _ModifierName; }
			set {
				if (_ModifierName != value)
				{
					SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);

					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
		}

		SysCodes _SysCodes;
		/// <summary>
		/// Compares by reference, so assigning an equal but distinct instance still notifies. The
		/// navigation path leaves the tracker state unchanged.
		/// </summary>
		[DataMember]
		public virtual SysCodes SysCodes {
			get { return _SysCodes; }
			set
			{
				if (!Object.ReferenceEquals(_SysCodes, value))
				{
					SendPropertyChanging("SysCodes");
					_SysCodes = value;
					SendNavigationPropertyChanged("SysCodes");
				}
			}
		}

		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary _Dictionary;

		[DataMember]
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.DataGroupDictionary Dictionary {
			get { return _Dictionary; }
			set
			{
				if (!Object.ReferenceEquals(_Dictionary, value))
				{
					SendPropertyChanging("Dictionary");
					_Dictionary = value;
					SendNavigationPropertyChanged("Dictionary");
				}
			}
		}


		/// <summary>
		/// These two navigation properties lack DataMember, so DataContract serialization leaves
		/// them out.
		/// </summary>
		MappingDatagroups _MappingDatagroupRefs;

		public virtual MappingDatagroups MappingDatagroupRefs {
			get { return _MappingDatagroupRefs; }
			set
			{
				if (!Object.ReferenceEquals(_MappingDatagroupRefs, value))
				{
					SendPropertyChanging("MappingDatagroupRefs");
					_MappingDatagroupRefs = value;
					SendNavigationPropertyChanged("MappingDatagroupRefs");
				}
			}
		}


		MappingDatagroups _MappingDatagroups;

		public virtual MappingDatagroups MappingDatagroups {
			get { return _MappingDatagroups; }
			set
			{
				if (!Object.ReferenceEquals(_MappingDatagroups, value))
				{
					SendPropertyChanging("MappingDatagroups");
					_MappingDatagroups = value;
					SendNavigationPropertyChanged("MappingDatagroups");
				}
			}
		}


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit accessors forward to the private event, so only SendPropertyChanged and
        /// SendNavigationPropertyChanged raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Switches any state other than Added or Deleted to Modified, so those two states are
        /// never overwritten. Reading ChangeTracker here creates the tracker if none exists yet.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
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
        /// Raises PropertyChanged without touching the tracker state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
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
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Created lazily on first read, with this object as owner and the state-changing handler
        /// attached. Order 1000 writes it after the other data members.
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
            // Moves the handler from the old tracker to the new one, so only the current tracker's
            // events reach it; assigning null lets the getter create a fresh tracker later.
            set
            {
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
        }

        #endregion

        #region Serialization Handling

        /// <summary>
        /// Removes original values that are themselves change-tracked objects, so their graphs are
        /// not written along with the tracker. The keys are collected first so OriginalValues is
        /// not changed while it is being enumerated. If there is no tracker yet, it returns early
        /// rather than creating one.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
                return;
            var listofitems = new List<string>(); 
            foreach (var item in ChangeTracker.OriginalValues) 
            { 
                if (item.Value is IObjectWithChangeTracker) 
                    listofitems.Add(item.Key); 
            } 
            listofitems.ForEach(x=> ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; } 
        /// <summary>
        /// Marks the object as being deserialized until OnDeserializedMethod clears the flag.
        /// </summary>
        [OnDeserializing] 
        public void OnDeserializingMethod(StreamingContext context) 
        { 
            IsDeserializing = true; 
        } 
        [OnDeserialized] 
        public void OnDeserializedMethod(StreamingContext context) 
        { 
            // Expects the payload to have filled _changeTracker, since the field is used directly
            // here; it then points the tracker back at this instance and re-enables tracking.
            _changeTracker.Owner = this; 
            IsDeserializing = false; 
            ChangeTracker.ChangeTrackingEnabled = true; 
        } 

        #endregion Serialization Handling


        #region UpdateLock
        
        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking is suspended while it is above zero.
        /// </summary>
        private int lockUpdate;

        /// <summary>
        /// Only the outermost call saves the current enabled state and stops tracking. Example:
        /// Begin, Begin, End, End moves the count 1, 2, 1, 0, and the saved state is restored only
        /// on the last End.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        bool oldChangeTrackingEnabled;
        /// <summary>
        /// Must pair with BeginUpdate; restores the state saved by the outermost BeginUpdate once
        /// the count returns to zero.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
        		this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while any BeginUpdate is still unmatched.
        /// </summary>
        public Boolean IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

		#endregion // UpdateLock
    }
}
