/*
 * Defines a change-tracked entity for one row of table FO_MERKMALLOGBT, holding an operator and a
 * value string for a numbered condition and rule under a rule header identified by LogicID. Each
 * scalar setter except the key fires a partial Changing hook and PropertyChanging, records the old
 * value on ChangeTracker, assigns, raises PropertyChanged (marking the object Modified) and fires
 * a partial Changed hook. The LogicID foreign key and the RuleHeader navigation property update
 * each other, except while IsDeserializing is set during deserialization. IsEmpty and ToString
 * read only Operator and Value, and BeginUpdate/EndUpdate suspend tracking across a nestable
 * block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    [DataContract]
    [DatabaseTableMapping("FO_MERKMALLOGBT")]
    public partial class RuleConditionValue : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Extension Contracts        
        
        /// <summary>
        /// Kept exactly as supplied by the constructor or the property setter, null included.
        /// </summary>
        private IRuleConditionValuesRepository ruleConditionValuesRepository;

        /// <summary>
        /// Creates no tracker; the ChangeTracker getter builds one lazily.
        /// </summary>
        public RuleConditionValue()
        {
        }

        public RuleConditionValue(IRuleConditionValuesRepository ruleConditionValuesRepository) : this()
        {
            this.ruleConditionValuesRepository = ruleConditionValuesRepository;
        }
        
        public IRuleConditionValuesRepository RuleConditionValuesRepository
        {
            get { return this.ruleConditionValuesRepository; }
            set { this.ruleConditionValuesRepository = value; }
        }
        #endregion

        #region Primitive Properties

        /// <summary>
        /// Public backing field mapped to the same primary-key column; assigning it directly
        /// bypasses the key check, the events and the tracker.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGBT_ID", IsPrimaryKey = true)]
        public global::System.Guid _LogicConditionValueID;
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGBT_ID", IsPrimaryKey = true)]
        public global::System.Guid LogicConditionValueID
        {
            get { return _LogicConditionValueID; }
            set
            {
                if (_LogicConditionValueID != value)
                {
                    // The hook and PropertyChanging run before the key check, so a rejected change
                    // still produces a Changing notification without a Changed one.
                    OnLogicConditionValueIDChanging(value);
                    SendPropertyChanging("LogicConditionValueID");
                    // The key is writable only when tracking is off or the state is Added; a
                    // tracked Unchanged or Modified entity throws and keeps its current ID.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'LogicConditionValueID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    // Unlike the other scalar setters, this one records no original value for the
                    // key.
                    _LogicConditionValueID = value;
                    SendPropertyChanged("LogicConditionValueID");
                    OnLogicConditionValueIDChanged();
                }
            }
        }
    
        /// <summary>
        /// Foreign key that mirrors RuleHeader.LogicID while a header is attached.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID")]
        public global::System.Nullable<global::System.Guid> _LogicID;
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID")]
        public global::System.Nullable<global::System.Guid> LogicID
        {
            get { return _LogicID; }
            set
            {
                if (_LogicID != value)
                {
                    OnLogicIDChanging(value);
                    SendPropertyChanging("LogicID");
                    // Recorded before the header check, because detaching the header below calls
                    // back into this setter.
                    ChangeTracker.RecordOriginalValue("LogicID", _LogicID);
                    // Skipped while deserializing, since members may arrive before or after the
                    // header and the link must not be cleared midway.
                    if (!IsDeserializing)
                    {
                        // Example: with the current LogicID and RuleHeader.LogicID both A, setting
                        // B detaches the header; its setter calls back here with null, briefly
                        // storing null and raising events, and then this call stores B.
                        if (this.RuleHeader != null && RuleHeader.LogicID != value)
                        {
                            this.RuleHeader = null;
                        }
                    }

                    _LogicID = value;
                    SendPropertyChanged("LogicID");
                    OnLogicIDChanged();
                }
            }
        }
    
        /// <summary>
        /// ConditionNumber and RuleNumber are independent nullable integers; no code here relates
        /// them to each other or to LogicID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "CONDNR")]
        public global::System.Nullable<int> _ConditionNumber;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CONDNR")]
        public global::System.Nullable<int> ConditionNumber
        {
            get { return _ConditionNumber; }
            set
            {
                if (_ConditionNumber != value)
                {
                    OnConditionNumberChanging(value);
                    SendPropertyChanging("ConditionNumber");
                    ChangeTracker.RecordOriginalValue("ConditionNumber", _ConditionNumber);
                    _ConditionNumber = value;
                    SendPropertyChanged("ConditionNumber");
                    OnConditionNumberChanged();
                }
            }
        }
    
        [DatabaseFieldMapping(DbField = "RULENR")]
        public global::System.Nullable<int> _RuleNumber;
        [DataMember]
        [DatabaseFieldMapping(DbField = "RULENR")]
        public global::System.Nullable<int> RuleNumber
        {
            get { return _RuleNumber; }
            set
            {
                if (_RuleNumber != value)
                {
                    OnRuleNumberChanging(value);
                    SendPropertyChanging("RuleNumber");
                    ChangeTracker.RecordOriginalValue("RuleNumber", _RuleNumber);
                    _RuleNumber = value;
                    SendPropertyChanged("RuleNumber");
                    OnRuleNumberChanged();
                }
            }
        }
    
        /// <summary>
        /// The declared size of 5 is metadata for the column; the setter accepts strings of any
        /// length, and null.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OPERATOR")] 		
        [DatabaseFieldSize(5)]
        public string _Operator;
        [DataMember]
        [DatabaseFieldMapping(DbField = "OPERATOR")]
        [DatabaseFieldSize(5)]
        public string Operator
        {
            get { return _Operator; }
            set
            {
                if (_Operator != value)
                {
                    OnOperatorChanging(value);
                    SendPropertyChanging("Operator");
                    ChangeTracker.RecordOriginalValue("Operator", _Operator);
                    _Operator = value;
                    SendPropertyChanged("Operator");
                    OnOperatorChanged();
                }
            }
        }
    
        /// <summary>
        /// Condition value text with a declared column size of 4000; the setter stores it
        /// unchecked, and IsEmpty and ToString read it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "MWERT")] 		
        [DatabaseFieldSize(4000)]
        public string _Value;
        [DataMember]
        [DatabaseFieldMapping(DbField = "MWERT")]
        [DatabaseFieldSize(4000)]
        public string Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    OnValueChanging(value);
                    SendPropertyChanging("Value");
                    ChangeTracker.RecordOriginalValue("Value", _Value);
                    _Value = value;
                    SendPropertyChanged("Value");
                    OnValueChanged();
                }
            }
        }
    
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> _CreateDate;
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    OnCreateDateChanging(value);
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                    OnCreateDateChanged();
                }
            }
        }
    
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> _ModifyDate;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    OnModifyDateChanging(value);
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                    OnModifyDateChanged();
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> _Creator;
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    OnCreatorChanging(value);
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                    OnCreatorChanged();
                }
            }
        }
    
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> _Modifier;
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    OnModifierChanging(value);
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                    OnModifierChanged();
                }
            }
        }
    
        /// <summary>
        /// No DatabaseFieldMapping here, so CreatorName and ModifierName are serialized but not
        /// tied to a column; changing them still marks the object Modified.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    OnCreatorNameChanging(value);
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                    OnCreatorNameChanged();
                }
            }
        }

        public string _ModifierName;
        [DataMember]
        public string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    OnModifierNameChanging(value);
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                    OnModifierNameChanged();
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Without DataMember, the header reference is left out of serialization and only LogicID
        /// is carried.
        /// </summary>
        private RuleHeader _RuleHeader;
        public virtual RuleHeader RuleHeader
        {
            get
            {
                return this._RuleHeader;
            }
            set
            {
                // Reference comparison: a different header object with an equal LogicID still
                // counts as a change.
                if (!ReferenceEquals(_RuleHeader, value))
                {
                    SendPropertyChanging("RuleHeader");
                    var previousValue = _RuleHeader;
                    // Assigned before LogicID is updated, so when the LogicID setter runs it finds
                    // this header with the same LogicID and leaves it attached.
                    _RuleHeader = value;
                    if (!IsDeserializing)
                    {
                        if (RuleHeader != null)
                        {
                            // Copies the header's key. If it equals the current LogicID, that
                            // setter does nothing and this entity's state is not changed.
                            LogicID = RuleHeader.LogicID;
                        }
                        else
                        {
                            // Removing the header also nulls the foreign key.
                            LogicID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Reverting to the header stored as original deletes that entry, so a
                            // change and its undo leave nothing recorded; otherwise the header
                            // being replaced is recorded.
                            if (ChangeTracker.OriginalValues.ContainsKey("RuleHeader")
                                && ChangeTracker.OriginalValues["RuleHeader"] == RuleHeader)
                            {
                                ChangeTracker.OriginalValues.Remove("RuleHeader");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("RuleHeader", previousValue);
                            }
                            // A linked header whose tracking is off has tracking started, so both
                            // ends of the link are tracked.
                            if (RuleHeader != null && !RuleHeader.ChangeTracker.ChangeTrackingEnabled)
                            {
                                RuleHeader.StartTracking();
                            }
                        }
                    }
                    // Notifies listeners without touching the object state; only a real LogicID
                    // change above marks the entity Modified.
                    SendNavigationPropertyChanged("RuleHeader");
                }
            }
        }

        #endregion

        #region PropertyChanged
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
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Runs after each scalar assignment. It switches the state to Modified unless it is Added
        /// or Deleted, regardless of ChangeTrackingEnabled, and reading ChangeTracker creates a
        /// tracker if needed.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }

            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region PropertyChanging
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
        /// Raised before the field changes, so handlers still see the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region ChangeTracking
        
        /// <summary>
        /// Serialized last among the members through Order 1000. The getter lazily creates a
        /// tracker owned by this entity; the setter detaches the state-changing handler from the
        /// previous tracker and attaches it to the new one, which may be null.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {                
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region NotifyPropertyChanging
        /// <summary>
        /// Partial hooks that bracket each setter's change; any hook without an implementing
        /// declaration disappears together with its calls.
        /// </summary>
        partial void OnLogicConditionValueIDChanging(global::System.Guid value);
        partial void OnLogicConditionValueIDChanged();
        partial void OnLogicIDChanging(global::System.Nullable<global::System.Guid> value);
        partial void OnLogicIDChanged();
        partial void OnConditionNumberChanging(global::System.Nullable<int> value);
        partial void OnConditionNumberChanged();
        partial void OnRuleNumberChanging(global::System.Nullable<int> value);
        partial void OnRuleNumberChanged();
        partial void OnOperatorChanging(string value);
        partial void OnOperatorChanged();
        partial void OnValueChanging(string value);
        partial void OnValueChanged();
        partial void OnCreateDateChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnCreateDateChanged();
        partial void OnModifyDateChanging(global::System.Nullable<global::System.DateTime> value);
        partial void OnModifyDateChanged();
        partial void OnCreatorChanging(global::System.Nullable<global::System.Guid> value);
        partial void OnCreatorChanged();
        partial void OnModifierChanging(global::System.Nullable<global::System.Guid> value);
        partial void OnModifierChanged();
        partial void OnCreatorNameChanging(string value);
        partial void OnCreatorNameChanged();
        partial void OnModifierNameChanging(string value);
        partial void OnModifierNameChanged();
        #endregion
        /// <summary>
        /// True only when both Value and Operator are null or empty; for example, Operator "=" with
        /// an empty Value is not empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Value) && string.IsNullOrEmpty(Operator); }
        }

        /// <summary>
        /// Joins Operator and Value with one space, with null shown as empty: Operator "=" and
        /// Value "5" give "= 5", and both null give a single space.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}",Operator, Value);
        }
        #region Serialization Handling

        /// <summary>
        /// Removes original values that are themselves tracked entities, such as a replaced
        /// RuleHeader, before writing. Keys are collected first so the dictionary is not altered
        /// inside the loop, and the field test keeps this step from creating a tracker.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
           if (_changeTracker != null)
           {
               var removeKeys = new List<string>();
               foreach (var originalValue in ChangeTracker.OriginalValues)
               {
                   var value = originalValue.Value;
                   if (value is IObjectWithChangeTracker)
                   {
                       // avoid storing reference as original value when property is being set to an unattached entity
                       removeKeys.Add(originalValue.Key);
                   }
               }

               removeKeys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
           }
        }

        /// <summary>
        /// Set from OnDeserializingMethod until OnDeserializedMethod; the LogicID and RuleHeader
        /// setters consult it to skip syncing during that window.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        /// <summary>
        /// Reads the tracker field directly, so the serialized ChangeTracker must have been
        /// restored by now. The owner is re-pointed at this instance, and the flag is cleared
        /// before tracking is switched on.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {        
           _changeTracker.Owner = this;        
           this.IsDeserializing = false;
           ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        /// <summary>
        /// Count of open BeginUpdate calls; nonzero while an update block is active.
        /// </summary>
        private int lockUpdate;

        /// <summary>
        /// Locks the query updates.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Post-increment means only the call that finds the counter at zero saves the flag and
            // stops tracking; with two nested BeginUpdate calls, the counter goes 0 to 1 (save and
            // stop) and then 1 to 2 (nothing).
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }

        }

        /// <summary>
        /// The tracking setting in effect when the outermost BeginUpdate ran.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Unlocks the query updates.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Only the call that brings the counter back to zero restores tracking. The calls must
            // balance: an unmatched EndUpdate leaves the counter negative, so IsLockUpdate stays
            // true and the following BeginUpdate skips saving and stopping.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// Gibt an ob das Objekt gerade im Mode Updatemode ist
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }
    }
}
