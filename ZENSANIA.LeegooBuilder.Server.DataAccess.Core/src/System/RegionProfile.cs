/*
 * Represents one row of the SYS_PROFILE table as a serializable, self-tracking entity that holds
 * separators, digits, a date mask, a price postfix, flags and audit columns. Each scalar setter
 * follows the same sequence: skip when the value is unchanged, raise PropertyChanging, record the
 * old value with the ChangeTracker, store the new value, then raise PropertyChanged, which also
 * moves the tracker state to Modified unless the object is Added or Deleted. Navigation properties
 * raise the events but touch neither the recorded original values nor the state. Serialization
 * hooks prune trackable original values before writing, and re-own and re-enable the tracker after
 * reading. BeginUpdate and EndUpdate bracket bulk edits with tracking suspended, and
 * RegionProfiles is a typed container of these entities.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// The public fields and the matching properties both carry the column mapping attributes, but
    /// only the properties are data members, so data-contract serialization reads and writes
    /// through the setters while the fields are plain storage.
    /// </summary>
    [DataContract]
    [DatabaseTableMappingAttribute("SYS_PROFILE")]
    public class RegionProfile : IRegionProfile , ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {       
        // Fields
        [DatabaseFieldMappingAttribute(DbField="SYS_PROFILE_ID",IsPrimaryKey=true)]
        public Guid _ProfileID;

        /// <summary>
        /// Writing these public fields directly bypasses the property setters: no events fire, no
        /// original value is recorded and the tracker state does not change.
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField="PROFCODE")]
        public int? _Code;

        [DatabaseFieldMappingAttribute(DbField="PROFILNAME")]
        [DatabaseFieldSizeAttribute(20)]
        public string _Name;

        [DatabaseFieldMappingAttribute(DbField="DESCRIPTION")]
        [DatabaseFieldSizeAttribute(50)]
        public string _Description;

        [DatabaseFieldMappingAttribute(DbField="SEPDECIMAL")]
        [DatabaseFieldSizeAttribute(1)]
        public string _DecimalSeparator;

        [DatabaseFieldMappingAttribute(DbField="DECIMALCOUNT")]
        [DatabaseFieldSizeAttribute(2)]
        public string _Digits;

        [DatabaseFieldMappingAttribute(DbField="SEPTHOUSEND")]
        [DatabaseFieldSizeAttribute(1)]
        public string _ThousandSeparator;

        [DatabaseFieldMappingAttribute(DbField="METRIC")]
        public int? _UseImperial;

        [DatabaseFieldMappingAttribute(DbField="DATEMASK")]
        [DatabaseFieldSizeAttribute(30)]
        public string _DateFormat;

        [DatabaseFieldMappingAttribute(DbField="SHOWLOGIN")]
        public int? _LoginFlag;

        [DatabaseFieldMappingAttribute(DbField="PRICEPOSTFIX")]
        [DatabaseFieldSizeAttribute(5)]
        public string _PricePostFix;

        [DatabaseFieldMappingAttribute(DbField="REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMappingAttribute(DbField="CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMappingAttribute(DbField="REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMappingAttribute(DbField="CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// _CreatorName and _ModifierName have no column mapping; they travel only through their
        /// data-member properties.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        #region interface
        /// <summary>
        /// CreatorID and ModifierID forward to Creator and Modifier, so setting them goes through
        /// the same tracking and notification path as the REC_USER and CHG_USER columns.
        /// </summary>
        public Guid? CreatorID {
            get    { return Creator; }
            set    { Creator = value; }
        }


        public Guid? ModifierID {
            get    { return Modifier; }
            set    { Modifier = value; }
        }
        
        #endregion

        private IRegionProfilesRepository regionProfilesRepository;

        public RegionProfile()
        {
        }

        /// <summary>
        /// The two constructors differ only in whether the repository is set; with the
        /// parameterless one it stays null until assigned through RegionProfilesRepository.
        /// </summary>
        public RegionProfile(IRegionProfilesRepository regionProfilesRepository)
            : this()
        {
            this.regionProfilesRepository = regionProfilesRepository;
        }

        public IRegionProfilesRepository RegionProfilesRepository
        {
            get { return regionProfilesRepository; }
            set { regionProfilesRepository = value; }
        }
    

        


        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="SYS_PROFILE_ID",IsPrimaryKey=true)]
        public Guid ProfileID
        {
            get { return _ProfileID; }
            set
            {
                // For the key, PropertyChanging is raised before the tracking check, so a rejected
                // change still notifies PropertyChanging listeners but never reaches
                // PropertyChanged. No original value is recorded for the key.
                if (_ProfileID != value)
                {
                    SendPropertyChanging("ProfileID");
                    // Example: with tracking enabled and State Unchanged, assigning a new Guid
                    // throws; with tracking disabled, or with State Added, the assignment goes
                    // through.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ProfileID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    
                    _ProfileID = value; 
                    SendPropertyChanged("ProfileID");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="PROFCODE")]
        public int? Code
        {
            get { return _Code; }
            set 
            {
                // This is a lifted comparison on int?, so null and 0 count as different and
                // changing null to 0 is recorded. The old value must reach RecordOriginalValue
                // before the field is overwritten, which fixes the order of these steps.
                if (_Code != value)
                {
                    SendPropertyChanging("Code");
                    ChangeTracker.RecordOriginalValue("Code", _Code);
                    _Code = value; 
                    SendPropertyChanged("Code");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="PROFILNAME")]
        [DatabaseFieldSizeAttribute(20)]
        public string Name
        {
            get { return _Name; }
            set 
            {
                // String != compares by content, so assigning an equal string from another
                // instance raises no events and records nothing.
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
        [DatabaseFieldMappingAttribute(DbField="DESCRIPTION")]
        [DatabaseFieldSizeAttribute(50)]
        public string Description
        {
            get { return _Description; }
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
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="SEPDECIMAL")]
        [DatabaseFieldSizeAttribute(1)]
        public string DecimalSeparator
        {
            get { return _DecimalSeparator; }
            set 
            {
                if (_DecimalSeparator != value)
                {
                    SendPropertyChanging("DecimalSeparator");
                    ChangeTracker.RecordOriginalValue("DecimalSeparator", _DecimalSeparator);
                    _DecimalSeparator = value; 
                    SendPropertyChanged("DecimalSeparator");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="DECIMALCOUNT")]
        [DatabaseFieldSizeAttribute(2)]
        public string Digits
        {
            get { return _Digits; }
            set 
            {
                if (_Digits != value)
                {
                    SendPropertyChanging("Digits");
                    ChangeTracker.RecordOriginalValue("Digits", _Digits);
                    _Digits = value; 
                    SendPropertyChanged("Digits");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="SEPTHOUSEND")]
        [DatabaseFieldSizeAttribute(1)]
        public string ThousandSeparator
        {
            get { return _ThousandSeparator; }
            set 
            {
                if (_ThousandSeparator != value)
                {
                    SendPropertyChanging("ThousandSeparator");
                    ChangeTracker.RecordOriginalValue("ThousandSeparator", _ThousandSeparator);
                    _ThousandSeparator = value; 
                    SendPropertyChanged("ThousandSeparator");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="METRIC")]
        public int? UseImperial
        {
            get { return _UseImperial; }
            set 
            {
                if (_UseImperial != value)
                {
                    SendPropertyChanging("UseImperial");
                    ChangeTracker.RecordOriginalValue("UseImperial", _UseImperial);
                    _UseImperial = value; 
                    SendPropertyChanged("UseImperial");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="DATEMASK")]
        [DatabaseFieldSizeAttribute(30)]
        public string DateFormat
        {
            get { return _DateFormat; }
            set 
            {
                if (_DateFormat != value)
                {
                    SendPropertyChanging("DateFormat");
                    ChangeTracker.RecordOriginalValue("DateFormat", _DateFormat);
                    _DateFormat = value; 
                    SendPropertyChanged("DateFormat");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="SHOWLOGIN")]
        public int? LoginFlag
        {
            get { return _LoginFlag; }
            set 
            {
                if (_LoginFlag != value)
                {
                    SendPropertyChanging("LoginFlag");
                    ChangeTracker.RecordOriginalValue("LoginFlag", _LoginFlag);
                    _LoginFlag = value; 
                    SendPropertyChanged("LoginFlag");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="PRICEPOSTFIX")]
        [DatabaseFieldSizeAttribute(5)]
        public string PricePostFix
        {
            get { return _PricePostFix; }
            set 
            {
                if (_PricePostFix != value)
                {
                    SendPropertyChanging("PricePostFix");
                    ChangeTracker.RecordOriginalValue("PricePostFix", _PricePostFix);
                    _PricePostFix = value; 
                    SendPropertyChanged("PricePostFix");
                }
            }
        }
        
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField="REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set 
            {
                // Audit values use the same tracking as the user-edited settings, so setting
                // CreateDate on an Unchanged object marks it Modified.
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
        [DatabaseFieldMappingAttribute(DbField="CHG_DATE")]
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
        [DatabaseFieldMappingAttribute(DbField="REC_USER")]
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
        [DatabaseFieldMappingAttribute(DbField="CHG_USER")]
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
        public string CreatorName
        {
            get { return _CreatorName; }
            set 
            {
                // Although CreatorName has no column mapping, a change here still records an
                // original value and marks the object Modified through SendPropertyChanged.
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

        private TemplateSetDescriptions _TemplateSetDescriptions;

        public virtual TemplateSetDescriptions TemplateSetDescriptions
        {
            get { return _TemplateSetDescriptions; }
            set
            {
                // Navigation setters compare by reference, not by value, and finish with
                // SendNavigationPropertyChanged, so replacing a related object neither records an
                // original value nor changes the tracker state.
                if (!ReferenceEquals(_TemplateSetDescriptions, value))
                {
                    SendPropertyChanging("TemplateSetDescriptions");
                    _TemplateSetDescriptions = value;
                    SendNavigationPropertyChanged("TemplateSetDescriptions");
                }
            }
        }

        private TemplateSetHeaders _TemplateSetHeaders;

        public virtual TemplateSetHeaders TemplateSetHeaders
        {
            get { return _TemplateSetHeaders; }
            set
            {
                if (!ReferenceEquals(_TemplateSetHeaders, value))
                {
                    SendPropertyChanging("TemplateSetHeaders");
                    _TemplateSetHeaders = value;
                    SendNavigationPropertyChanged("TemplateSetHeaders");
                }
            }
        }

        private TextModule _TextModule;

        public virtual TextModule TextModule
        {
            get { return _TextModule; }
            set
            {
                if (!ReferenceEquals(_TextModule, value))
                {
                    SendPropertyChanging("TextModule");
                    _TextModule = value;
                    SendNavigationPropertyChanged("TextModule");
                }
            }
        }

        private LBUsers _Lbusers;

        public virtual LBUsers Lbusers
        {
            get { return _Lbusers; }
            set
            {
                if (!ReferenceEquals(_Lbusers, value))
                {
                    SendPropertyChanging("Lbusers");
                    _Lbusers = value;
                    SendNavigationPropertyChanged("Lbusers");
                }
            }
        }

        private ProposalDocuments _ProposalDocuments;

        public virtual ProposalDocuments ProposalDocuments
        {
            get { return _ProposalDocuments; }
            set
            {
                if (!ReferenceEquals(_ProposalDocuments, value))
                {
                    SendPropertyChanging("ProposalDocuments");
                    _ProposalDocuments = value;
                    SendNavigationPropertyChanged("ProposalDocuments");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified, so Added and Deleted are
            // kept as they are. Reading ChangeTracker here also creates a tracker if none exists
            // yet.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event fires after the state update, so handlers already see the new state.
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged only; leaving the ChangeTracker untouched is what keeps
        /// navigation assignments from marking the object Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before any value is stored, so handlers can still read the old value through the
        /// getter.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order = 1000 places the tracker after the other data members in the contract, so it is
        /// read last and replaces any tracker that the earlier setters created through the lazy
        /// getter.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // lazy init pattern
                if ((_changeTracker == null))
                {
                    // Creating the tracker on first access means every setter, which all go
                    // through this getter, gets an instance; the state handler is attached once,
                    // at creation.
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker before the swap, so a replaced
                // tracker no longer calls into this object; assigning null leaves the object
                // without a tracker until the getter next creates one.
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if ((_changeTracker != null))
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
            }
        }

        // This method is called by the serializer before serializing this object.
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checked on the field, not the property, so serializing an object that never had a
            // tracker does not create one.
            if (_changeTracker != null)
            {
                // Keys are gathered first and removed afterwards, so OriginalValues is not changed
                // while it is being enumerated. Example: an entry whose value implements
                // IObjectWithChangeTracker is dropped, while an entry such as Name with a string
                // value stays and is serialized.
                var originalValuesThatAreTrackable = new List<string>();
                foreach (KeyValuePair<string, object> pair in ChangeTracker.OriginalValues)
                {
                    if (pair.Value is IObjectWithChangeTracker)
                    {
                        originalValuesThatAreTrackable.Add(pair.Key);
                    }
                }
                originalValuesThatAreTrackable.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        // This method is called by the serializer before deserializing into this object.
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        // This method is called by the serializer after deserializing into this object.
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The tracker's Owner is pointed back at this instance before tracking is switched on,
            // so changes made after deserialization are recorded against this object.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// lockUpdate counts nested BeginUpdate calls; oldChangeTrackingEnabled holds the setting
        /// captured by the outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the current setting and calls StopTracking. Example:
            // two BeginUpdate calls take the count from 0 to 1 to 2 and capture the setting once;
            // two EndUpdate calls take it from 2 to 1 to 0, and only the last one restores it.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        
        public virtual void EndUpdate()
        {
            // Each call must pair with an earlier BeginUpdate. Restoring the captured value,
            // rather than always enabling tracking, keeps tracking off if it was already off
            // before the bracket began.
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while any BeginUpdate call is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }

    /// <summary>
    /// ZENSANIA Generated Collection Class.
    /// </summary>
    public class RegionProfiles : LeegooBuilderContainer<RegionProfile>
    {
        /// <summary>
        /// RegionProfiles Constructor
        /// </summary>
        public RegionProfiles() {}

        /// <summary>
        /// RegionProfiles Constructor
        /// </summary>
        public RegionProfiles(List<RegionProfile> list) :
            base(list) {}

        /// <summary>
        /// RegionProfiles Constructor
        /// </summary>
        public RegionProfiles(IEnumerable<RegionProfile> collection) :
            base(collection) {}
    }
}
