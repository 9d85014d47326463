/*
 * Holds one row of the FO_AUSWAHLLOGAT table as a change-tracked entity that can be serialized as
 * a data contract. Each public underscore field maps to a column, and a matching property wraps
 * it. A property setter raises PropertyChanging, records the old value in the ObjectChangeTracker
 * and then raises PropertyChanged, which also moves the tracker state to Modified. The RuleHeader
 * navigation property and LogicID are kept in step with each other, but only while the object is
 * not being deserialized. BeginUpdate and EndUpdate can be nested to pause tracking around a batch
 * of edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    
    [DataContract()]
    [DatabaseTableMapping("FO_AUSWAHLLOGAT")]
    public class StructureItemRuleAssignment : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Set by the repository constructor or the property below; no other shown member of this
        /// class reads it.
        /// </summary>
        private IStructureItemRuleAssignmentsRepository structureItemRuleAssignmentsRepository;

        /// <summary>
        /// The public underscore fields hold the same state as the properties, but writing a field
        /// directly skips change notification and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_AUSWAHLLOGAT_ID", IsPrimaryKey = true)]
        public Guid _LogicStructureAssignmentsID;

        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID")]
        public Guid? _LogicID;

        [DatabaseFieldMapping(DbField = "RULENR")]
        public int? _RuleNumber;

        /// <summary>
        /// Quantity, price, weight and cost are kept as text, not numbers, so IsEmpty and Clear
        /// handle them as plain strings.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MENGE")]
        [DatabaseFieldSize(4000)]
        public string _Quantity;

        [DatabaseFieldMapping(DbField = "PREIS")]
        [DatabaseFieldSize(4000)]
        public string _PricePerPiece;

        [DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(2000)]
        public string _ElementList;

        [DatabaseFieldMapping(DbField = "INFO")]
        [DatabaseFieldSize(2000)]
        public string _Userfield1;

        [DatabaseFieldMapping(DbField = "SPEC")]
        [DatabaseFieldSize(2000)]
        public string _Userfield2;

        [DatabaseFieldMapping(DbField = "FORMULA")]
        [DatabaseFieldSize(4000)]
        public string _Formula;

        [DatabaseFieldMapping(DbField = "GEWICHT")]
        [DatabaseFieldSize(50)]
        public string _Weight;

        [DatabaseFieldMapping(DbField = "KOSTEN")]
        [DatabaseFieldSize(50)]
        public string _CostPerPiece;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        
        [DatabaseFieldMapping(DbField = "USED")]
        [DatabaseFieldSize(2000)]
        public string _Selection;

        /// <summary>
        /// Finds a public property by its exact, case-sensitive name through reflection. The getter
        /// returns the value's ToString, or null when the name is unknown or the value is null. The
        /// setter passes the string to the property setter, so tracking and events still run. An
        /// unknown name is silently ignored. A property that is not a string, such as RuleNumber,
        /// makes SetValue throw an ArgumentException.
        /// </summary>
        public string this[string fieldName]
        {
            get
            {
                var prop = typeof(StructureItemRuleAssignment).GetProperty(fieldName);
                if (prop != null && prop.GetValue(this) != null)
                {
                    return prop.GetValue(this).ToString();
                }
                return null;
            }
            set
            {
                var prop = typeof(StructureItemRuleAssignment).GetProperty(fieldName);
                if (prop != null)
                {
                    prop.SetValue(this, value);
                }
            }
        }

        /// <summary>
        /// Looks only at the eight content strings; key, LogicID, RuleNumber, Selection and the
        /// audit fields do not count. For example, Formula "x" with every other content field null
        /// gives false.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return
                     String.IsNullOrEmpty(this.Quantity) &&
                     String.IsNullOrEmpty(this.PricePerPiece) &&
                     String.IsNullOrEmpty(this.ElementList) &&
                     String.IsNullOrEmpty(this.Userfield1) &&
                     String.IsNullOrEmpty(this.Userfield2) &&
                     String.IsNullOrEmpty(this.Formula) &&
                     String.IsNullOrEmpty(this.CostPerPiece) &&
                     String.IsNullOrEmpty(this.Weight);
            }
        }

        /// <summary>
        /// Sets the fields to an empty string rather than null, which still makes IsEmpty true.
        /// Each assignment goes through a setter, so null to "" counts as a change: it records the
        /// original value and marks the object Modified.
        /// </summary>
        public void Clear()
        {
            this.Quantity = string.Empty;
            this.PricePerPiece = string.Empty;
            this.ElementList = string.Empty;
            this.Userfield1 = string.Empty;
            this.Userfield2 = string.Empty;
            this.Formula = string.Empty;
            this.CostPerPiece = string.Empty;
            this.Weight = string.Empty;
        }

        /// <summary>
        /// Leaves the repository reference null.
        /// </summary>
        public StructureItemRuleAssignment()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then stores the repository.
        /// </summary>
        public StructureItemRuleAssignment(IStructureItemRuleAssignmentsRepository structureItemRuleAssignmentsRepository) : this()
        {
            this.structureItemRuleAssignmentsRepository = structureItemRuleAssignmentsRepository;
        }

        public IStructureItemRuleAssignmentsRepository StructureItemRuleAssignmentsRepository
        {
            get { return this.structureItemRuleAssignmentsRepository; }
            set { this.structureItemRuleAssignmentsRepository = value; }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_AUSWAHLLOGAT_ID", IsPrimaryKey = true)]
        public Guid LogicStructureAssignmentsID
        {
            get
            {
                return _LogicStructureAssignmentsID;
            }
            set
            {
                // The changing event fires before the key check, so if the check throws, listeners
                // get PropertyChanging with no matching PropertyChanged. No original value is
                // recorded for the key.
                if (_LogicStructureAssignmentsID != value)
                {
                    SendPropertyChanging("LogicStructureAssignmentsID");
                    // The key may only change while tracking is off or the object is still in the
                    // Added state.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LogicStructureAssignmentsID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._LogicStructureAssignmentsID = value;
                    SendPropertyChanged("LogicStructureAssignmentsID");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID")]
        public Guid? LogicID
        {
            get
            {
                return _LogicID;
            }
            set
            {
                if (_LogicID != value)
                {
                    SendPropertyChanging("LogicID");
                    ChangeTracker.RecordOriginalValue("LogicID", _LogicID);
                    // Drops a RuleHeader whose LogicID no longer matches. Trace: LogicID is X and
                    // the header has Y. Clearing the header re-enters this setter with null, which
                    // records and sets null, and then this call stores X. The result is LogicID X,
                    // RuleHeader null, and two PropertyChanging events for LogicID.
                    if (!IsDeserializing && RuleHeader != null && RuleHeader.LogicID != value)
                        RuleHeader = null;
                    _LogicID = value;
                    SendPropertyChanged("LogicID");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "RULENR")]
        public int? RuleNumber
        {
            get
            {
                return _RuleNumber;
            }
            set
            {
                if (_RuleNumber != value)
                {
                    SendPropertyChanging("RuleNumber");
                    ChangeTracker.RecordOriginalValue("RuleNumber", _RuleNumber);
                    this._RuleNumber = value;
                    SendPropertyChanged("RuleNumber");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "MENGE")]
        [DatabaseFieldSize(4000)]
        public string Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                if (_Quantity != value)
                {
                    SendPropertyChanging("Quantity");
                    ChangeTracker.RecordOriginalValue("Quantity", _Quantity);
                    this._Quantity = value;
                    SendPropertyChanged("Quantity");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "PREIS")]
        [DatabaseFieldSize(4000)]
        public string PricePerPiece
        {
            get
            {
                return _PricePerPiece;
            }
            set
            {
                if (_PricePerPiece != value)
                {
                    SendPropertyChanging("PricePerPiece");
                    ChangeTracker.RecordOriginalValue("PricePerPiece", _PricePerPiece);
                    this._PricePerPiece = value;
                    SendPropertyChanged("PricePerPiece");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "BAUSTEINID")]
        [DatabaseFieldSize(2000)]
        public string ElementList
        {
            get
            {
                return _ElementList;
            }
            set
            {
                if (_ElementList != value)
                {
                    SendPropertyChanging("ElementList");
                    ChangeTracker.RecordOriginalValue("ElementList", _ElementList);
                    this._ElementList = value;
                    SendPropertyChanged("ElementList");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "INFO")]
        [DatabaseFieldSize(2000)]
        public string Userfield1
        {
            get
            {
                return _Userfield1;
            }
            set
            {
                if (_Userfield1 != value)
                {
                    SendPropertyChanging("Userfield1");
                    ChangeTracker.RecordOriginalValue("Userfield1", _Userfield1);
                    this._Userfield1 = value;
                    SendPropertyChanged("Userfield1");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "SPEC")]
        [DatabaseFieldSize(2000)]
        public string Userfield2
        {
            get
            {
                return _Userfield2;
            }
            set
            {
                if (_Userfield2 != value)
                {
                    SendPropertyChanging("Userfield2");
                    ChangeTracker.RecordOriginalValue("Userfield2", _Userfield2);
                    this._Userfield2 = value;
                    SendPropertyChanged("Userfield2");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "FORMULA")]
        [DatabaseFieldSize(4000)]
        public string Formula
        {
            get
            {
                return _Formula;
            }
            set
            {
                if (_Formula != value)
                {
                    SendPropertyChanging("Formula");
                    ChangeTracker.RecordOriginalValue("Formula", _Formula);
                    this._Formula = value;
                    SendPropertyChanged("Formula");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "GEWICHT")]
        [DatabaseFieldSize(50)]
        public string Weight
        {
            get
            {
                return _Weight;
            }
            set
            {
                if (_Weight != value)
                {
                    SendPropertyChanging("Weight");
                    ChangeTracker.RecordOriginalValue("Weight", _Weight);
                    this._Weight = value;
                    SendPropertyChanged("Weight");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "KOSTEN")]
        [DatabaseFieldSize(50)]
        public string CostPerPiece
        {
            get
            {
                return _CostPerPiece;
            }
            set
            {
                if (_CostPerPiece != value)
                {
                    SendPropertyChanging("CostPerPiece");
                    ChangeTracker.RecordOriginalValue("CostPerPiece", _CostPerPiece);
                    this._CostPerPiece = value;
                    SendPropertyChanged("CostPerPiece");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    this._CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    this._ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    this._Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    this._Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
    
        [DataMember]
        [DatabaseFieldMapping(DbField = "USED")]
        [DatabaseFieldSize(2000)]
        public string Selection
        {
            get
            {
                return _Selection;
            }
            set
            {
                if (_Selection != value)
                {
                    SendPropertyChanging("Selection");
                    ChangeTracker.RecordOriginalValue("Selection", _Selection);
                    this._Selection = value;
                    SendPropertyChanged("Selection");
                }
            }
        }
    
        /// <summary>
        /// Has no column mapping, so it is carried only in the data contract, yet it is still
        /// tracked like the mapped properties.
        /// </summary>
        [DataMember]
        public string CreatorName
        {
            get
            {
                return _CreatorName;
            }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    this._CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
        public string _CreatorName;
    
        [DataMember]
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    this._ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
        public string _ModifierName;

    
        /// <summary>
        /// Compares by reference, so assigning an equal but different instance still counts as a
        /// change. Outside deserialization it copies the header's LogicID into LogicID, or null
        /// when the header is cleared. That goes through the LogicID setter, so the entity is
        /// marked Modified only if LogicID actually changes.
        /// </summary>
        public virtual RuleHeader RuleHeader
        {
            get
            {
                return _RuleHeader;
            }
            set
            {
                // The previous header is kept so it can be recorded as the original relation.
                if (!ReferenceEquals(_RuleHeader, value))
                {
                    SendPropertyChanging("RuleHeader");
                    var previousValue = _RuleHeader;
                    _RuleHeader = value;
                    // During deserialization only the reference is stored; LogicID and the tracker
                    // are left as the incoming data set them.
                    if (!IsDeserializing)
                    {
                        if (RuleHeader != null)
                        {
                            LogicID = _RuleHeader.LogicID;
                        }
                        else
                        {
                            LogicID = null;
                        }
    
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("RuleHeader") && ChangeTracker.OriginalValues["RuleHeader"] == RuleHeader)
                            {
                                // Restoring original , so remove prior relation
                                ChangeTracker.OriginalValues.Remove("RuleHeader");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("RuleHeader", previousValue);
                            }
                            // Starts tracking on a newly attached header so that its own edits are
                            // recorded as well.
                            if (RuleHeader != null && !RuleHeader.ChangeTracker.ChangeTrackingEnabled)
                                RuleHeader.StartTracking();
                        }
                    }
                    // Uses the navigation notifier, which does not touch the tracker state itself.
                    SendNavigationPropertyChanged("RuleHeader");
                }
            }
        }
        private RuleHeader _RuleHeader;
        private ObjectChangeTracker _changeTracker;

        #region ChangeTracking
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// Explicit accessors forward to a private event so SendPropertyChanged can raise it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// An Added or Deleted object keeps its state, and any other state becomes Modified.
        /// ChangeTrackingEnabled is not checked here, so edits made between BeginUpdate and
        /// EndUpdate still assign Modified.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            
        }
        /// <summary>
        /// Only raises the event; it leaves the tracker state alone.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            
        }
        #endregion
        #region INotifyPropertyChanging Members
    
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
        private event PropertyChangingEventHandler _propertyChanging;
        /// <summary>
        /// Raised by every setter before the value is replaced, so handlers still see the old
        /// value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
        #region IObjectWithChangeTracker Members

        /// <summary>
        /// Created on first access and wired to the state-changing handler. Order 1000 places it
        /// after the other data members when serialized.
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
            // Unhooks the handler from the old tracker before hooking it to the new one, so a
            // replaced tracker holds no reference back to this object.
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

        #region Serialization

        /// <summary>
        /// Strips original values that are themselves tracked entities, such as a recorded previous
        /// RuleHeader, so they are not serialized along with this object. Keys are collected first
        /// because removing from the dictionary while enumerating it would break the enumeration.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker != null)
            {
                // Remove all original value entries for related entities
                List<string> tobeRemove = new List<string>();
                foreach (var item in ChangeTracker.OriginalValues)
                {
                    if (item.Value is IObjectWithChangeTracker)
                        tobeRemove.Add(item.Key);
                }
                tobeRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True between the deserializing and deserialized callbacks; the LogicID and RuleHeader
        /// setters check it to skip their cross-updates.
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
            // Reads the field directly, so it needs a deserialized tracker to be present;
            // otherwise this line throws a NullReferenceException. Tracking is switched on
            // afterwards, so edits made from then on are recorded.
            _changeTracker.Owner = this; 
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region UpdatingProperties

        /// <summary>
        /// Nesting depth of BeginUpdate calls. Two Begins take it to 2; the first End brings it to
        /// 1 and does nothing, and the second brings it to 0 and restores tracking. An End without
        /// a Begin drops it to -1, which IsLockUpdate reports as locked.
        /// </summary>
        private int lockUpdate = 0;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the current tracking flag and stops tracking, so inner
            // calls cannot overwrite the saved flag.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Restores the flag saved by the outermost BeginUpdate, so tracking that was already
            // off before the batch stays off.
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// True whenever the counter is not zero, including after unmatched EndUpdate calls.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion


        #endregion
    }
}
