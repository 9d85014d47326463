/*
 * Holds one row of the STAMM_DGTEMPLATEKPMATRIX table, tying a template header, a business field
 * and a company together, as a self-tracking entity that can be serialized as a data contract.
 * Each data property setter except the key raises PropertyChanging, records the old value in the
 * ObjectChangeTracker, assigns the field and raises PropertyChanged, which also marks the object
 * Modified. The TemplateSetHeaderItem and Company navigation properties are kept in step with the
 * TemplateHeaderID and CompanyID foreign keys in both directions, except while deserializing.
 * BeginUpdate and EndUpdate nest to pause tracking, and two small container classes below only
 * forward constructors to LeegooBuilderContainer.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    
    [DataContract()]
    [DatabaseTableMapping("STAMM_DGTEMPLATEKPMATRIX")]
    public class TemplateSetMatrixItem : IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Has no DataMember, so the data contract serializer does not carry it; a deserialized
        /// item has no repository until one is assigned.
        /// </summary>
        ITemplateSetMatrixRepository templateSetMatrixRepository;
        
        /// <summary>
        /// The backing fields are public and carry the same mapping as their properties, so writing
        /// them directly skips change notification, original-value recording and the key guard.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKPMATRIX_ID",IsPrimaryKey = true)]
        public Guid _TemplateMatrixID;
        
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID")]
        public Guid? _TemplateHeaderID;
        
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public Int32? _BusinessField;
        
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
        public Guid? _CompanyID;
        
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// No DatabaseFieldMapping here, so the creator and modifier names travel only through the
        /// DataMember properties below.
        /// </summary>
        public String _CreatorName;

        public String _ModifierName;

        /// <summary>
        /// Neither navigation field is a DataMember, so the attached header and company objects are
        /// not serialized with this item.
        /// </summary>
        TemplateSetHeaderItem _TemplateSetHeaderItem;

        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem _Company;
        
        /// <summary>
        /// Created lazily by the ChangeTracker getter, or replaced by the deserialized tracker.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        public TemplateSetMatrixItem()
        {
        }

        public TemplateSetMatrixItem(ITemplateSetMatrixRepository templateSetMatrixRepository)
            : this()
        {
            this.templateSetMatrixRepository = templateSetMatrixRepository;
        }

        public ITemplateSetMatrixRepository TemplateSetMatrixRepository
        {
            get { return templateSetMatrixRepository; }
            set { templateSetMatrixRepository = value; }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKPMATRIX_ID",IsPrimaryKey = true)]
        public Guid TemplateMatrixID
        {
            get { return _TemplateMatrixID; }
            set { if (_TemplateMatrixID != value)
                { SendPropertyChanging("TemplateMatrixID");
                    // The key can change only while tracking is off or the state is Added. A
                    // loaded, tracked item throws here, while a newly added one may take a new
                    // key. PropertyChanging has already fired at this point, so listeners may see
                    // it with no matching PropertyChanged. No original value is recorded for the
                    // key.
                    if (ChangeTracker.ChangeTrackingEnabled) { if (ChangeTracker.State != ObjectState.Added) { throw new InvalidOperationException("The property 'TemplateMatrixID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); } }
                    _TemplateMatrixID = value;
                    SendPropertyChanged("TemplateMatrixID");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID")]
        public Guid? TemplateHeaderID
        {
            get { return _TemplateHeaderID; }
            set { if (_TemplateHeaderID != value)
                { SendPropertyChanging("TemplateHeaderID");
                // A header with a different ID gets detached. Trace: the header has ID Y and the
                // value set is X. The navigation setter runs with null and sets TemplateHeaderID
                // to null, which raises its own events because the field still holds Y. Control
                // then returns here and the field becomes X, so listeners see an intermediate
                // null.
                ChangeTracker.RecordOriginalValue("TemplateHeaderID", _TemplateHeaderID); if (!IsDeserializing) { if (this.TemplateSetHeaderItem != null && this.TemplateSetHeaderItem.TemplateHeaderID != value) { this.TemplateSetHeaderItem = null; } }
                    _TemplateHeaderID = value;
                    SendPropertyChanged("TemplateHeaderID");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public Int32? BusinessField
        {
            get { return _BusinessField; }
            set { if (_BusinessField != value)
                { SendPropertyChanging("BusinessField");
                // This follows the plain pattern with no related navigation; equality of nullable
                // values treats two nulls as equal, so null to null raises nothing.
                ChangeTracker.RecordOriginalValue("BusinessField", _BusinessField);
                    _BusinessField = value;
                    SendPropertyChanged("BusinessField");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID")]
        public Guid? CompanyID
        {
            get { return _CompanyID; }
            set { if (_CompanyID != value)
                { SendPropertyChanging("CompanyID");
                // This mirrors TemplateHeaderID: a company whose InternalCompanyID differs from
                // the new value is detached first, through the same round trip via the Company
                // setter.
                ChangeTracker.RecordOriginalValue("CompanyID", _CompanyID); if (!IsDeserializing) { if (Company != null && Company.InternalCompanyID != value) { Company = null; } }
                    _CompanyID = value;
                    SendPropertyChanged("CompanyID");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set { if (_CreateDate != value)
                { SendPropertyChanging("CreateDate");
                // The audit dates and users are only stored here; nothing in this class stamps
                // them on change.
                ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set { if (_ModifyDate != value)
                { SendPropertyChanging("ModifyDate");
                ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get { return _Creator; }
            set { if (_Creator != value)
                { SendPropertyChanging("Creator");
                ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                } }
        }
        
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get { return _Modifier; }
            set { if (_Modifier != value)
                { SendPropertyChanging("Modifier");
                ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                } }
        }
        
        [DataMember()]
        public String CreatorName
        {
            get { return _CreatorName; }
            // String != compares by value, so setting an equal string raises no events and records
            // nothing.
            set { if (_CreatorName != value)
                { SendPropertyChanging("CreatorName");
                ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                } }
        }
        
        [DataMember()]
        public String ModifierName
        {
            get { return _ModifierName; }
            set { if (_ModifierName != value)
                { SendPropertyChanging("ModifierName");
                ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                } }
        }

        public virtual TemplateSetHeaderItem TemplateSetHeaderItem
        {
            get { return _TemplateSetHeaderItem; }
            set { if (!ReferenceEquals(_TemplateSetHeaderItem, value))
                    { SendPropertyChanging("TemplateSetHeaderItem");
    // Setting the navigation writes the foreign key through its property, so the state change to
    // Modified comes from that setter, not from SendNavigationPropertyChanged.
    var previousValue = _TemplateSetHeaderItem; _TemplateSetHeaderItem = value;
    if (!IsDeserializing) { if (this.TemplateSetHeaderItem != null) { TemplateHeaderID = _TemplateSetHeaderItem.TemplateHeaderID; } else { TemplateHeaderID = null; }
        if (ChangeTracker.ChangeTrackingEnabled) {
            // If the stored original is the very header now being assigned, the change has been
            // undone and the entry is dropped. Setting A, then B, then A again leaves no original
            // value recorded for this property.
            if (ChangeTracker.OriginalValues.ContainsKey("TemplateSetHeaderItem") && ChangeTracker.OriginalValues["TemplateSetHeaderItem"] == (object)this.TemplateSetHeaderItem)
            {ChangeTracker.OriginalValues.Remove("TemplateSetHeaderItem");} else {
                        ChangeTracker.RecordOriginalValue("TemplateSetHeaderItem", previousValue);}
                        // A newly attached header starts tracking too, so the edits made to it are
                        // recorded.
                        if (this.TemplateSetHeaderItem != null &&!this.TemplateSetHeaderItem.ChangeTracker.ChangeTrackingEnabled) {this.TemplateSetHeaderItem.StartTracking();}}}
                        // This notification sits outside the deserialization check, so it fires
                        // during deserialization as well.
                        SendNavigationPropertyChanged("TemplateSetHeaderItem");}}}
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem Company
        {
            get { return _Company; }
            set
            { if (!ReferenceEquals(_Company, value))
                    { SendPropertyChanging("Company");
                // Company follows the same steps as TemplateSetHeaderItem, using InternalCompanyID
                // as the foreign key value for CompanyID.
                var previousValue = _Company; _Company = value;
                    if (!IsDeserializing) 
                        { if (Company != null) { CompanyID = _Company.InternalCompanyID; } else { CompanyID = null; }
                        if (ChangeTracker.ChangeTrackingEnabled) {
                            if (ChangeTracker.OriginalValues.ContainsKey("Company") && ChangeTracker.OriginalValues["Company"] == Company)
                            { ChangeTracker.OriginalValues.Remove("Company"); } else {
                        ChangeTracker.RecordOriginalValue("Company", previousValue); }
                        if (Company != null && !Company.ChangeTracker.ChangeTrackingEnabled) { Company.StartTracking(); } }
                        } SendNavigationPropertyChanged("Company"); } } }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit accessors forward to a private event, which SendPropertyChanged and
        /// SendNavigationPropertyChanged raise.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;
        
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept, because an insert or a delete must not become an update.
            // Reading ChangeTracker here creates the tracker if none exists yet.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
                { ChangeTracker.State = ObjectState.Modified; }
            if (_propertyChanged != null) { _propertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }
    
        /// <summary>
        /// Raises the event without touching the object state.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                { _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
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

        /// <summary>
        /// Fires before a value is assigned, and before the key check in TemplateMatrixID.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName) 
        {
            if (_propertyChanging != null)
                { _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region ChangeTracking
        /// <summary>Gets an object that manages changes for this instance.</summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker { get { if (_changeTracker == null) { _changeTracker = new ObjectChangeTracker(this); _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } return _changeTracker; } set { if (_changeTracker != null) { _changeTracker.ObjectStateChanging -= HandleObjectStateChanging; } _changeTracker = value; if (_changeTracker != null) { _changeTracker.ObjectStateChanging += HandleObjectStateChanging; } } }

        /// <summary>
        /// This is an empty handler; the ChangeTracker setter moves its subscription from the old
        /// tracker to the new one.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region Serialization-related methods
        [OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // If the tracker was never created, there are no original values to trim.
            if (_changeTracker == null)
                { return; } 
            // Original values that are themselves tracked objects, the old navigation targets, are
            // removed, so only scalar originals are serialized. This changes the live tracker too.
            // Keys are gathered first because removing entries inside the foreach would change the
            // collection while it is being enumerated.
            var originalBusinessObjectProperties = new global::System.Collections.Generic.List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
                { if (originalValue.Value is IObjectWithChangeTracker) { originalBusinessObjectProperties.Add(originalValue.Key); } }
            originalBusinessObjectProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        
        /// <summary>
        /// While true, foreign key and navigation setters skip their synchronisation, so the order
        /// in which the serializer fills members cannot detach related objects.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // The serializer sets DataMember properties through their setters, which touch
            // ChangeTracker. ChangeTracker has Order 1000 and is therefore read last, so its
            // setter replaces whatever tracker those earlier setters created.
            IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Reattaches the deserialized tracker to this instance before tracking is switched
            // back on.
            _changeTracker.Owner = (this);
            IsDeserializing = false;
            // This reactivates tracking.
            // We don't want to remove the values, but reactivate tracking.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        #region Update and Read only mechanisms
       /// <summary>
       /// Counts nested BeginUpdate calls; only the outermost pair saves and restores the tracking
       /// flag.
       /// </summary>
       private int lockUpdate = 0;//In order to know if called from BeginUpdate EndUpdate
       private bool oldChangeTrackingEnabled;
       public virtual void BeginUpdate()
        {
           // Begin, Begin, End, End moves the counter 1, 2, 1, 0. Tracking stops on the first call
           // and the saved flag is restored only when the count returns to 0.
           if (lockUpdate++ == 0)//if not Update called
           {
               oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
               this.StopTracking();
           }
        }
        public virtual void EndUpdate()
        {
            // The flag saved by the outermost BeginUpdate is restored, so tracking that was
            // already off stays off.
            if (--lockUpdate == 0)//if not Update called
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        public bool IsLockUpdate
        {
            // True while any BeginUpdate is still waiting for its matching EndUpdate.
            get { return lockUpdate!=0; }
        }
        #endregion
    }
    
    /// <summary>
    /// This is a typed container for TextModulItem; each constructor passes its argument to the
    /// LeegooBuilderContainer base and adds no behaviour.
    /// </summary>
    public class TextModule : LeegooBuilderContainer<TextModulItem>
    {
        #region Constructors
        public TextModule()
        {
        }
        
        public TextModule(global::System.Collections.Generic.List<TextModulItem> list) : base(list)
        {
        }
        
        public TextModule(global::System.Collections.Generic.IEnumerable<TextModulItem> collection) : base(collection)
        {
        }
        #endregion
    }
    /// <summary>
    /// This is the same kind of container, for TextModulItemInfo entries.
    /// </summary>
    public class TextModuleInfo : LeegooBuilderContainer<TextModulItemInfo>
    {
        #region Constructors
        public TextModuleInfo()
        {
        }
        
        public TextModuleInfo(global::System.Collections.Generic.List<TextModulItemInfo> list) : base(list)
        {
        }
        
        public TextModuleInfo(global::System.Collections.Generic.IEnumerable<TextModulItemInfo> collection) : base(collection)
        {
        }
        #endregion
    }
}
