/*
 * Defines a self-tracking entity for one row of the FO_MERKMALLOGAT table, along with a list type
 * for it. Most scalar properties use the same setter sequence: raise PropertyChanging, pass the
 * old value to the change tracker, assign the public backing field, then raise PropertyChanged.
 * That last step also sets the state to Modified unless the object is Added or Deleted. The
 * RuleHeader navigation and the LogicID key keep each other in step, and an IsDeserializing flag
 * turns that syncing off while the serializer fills the object. Serialization hooks drop originals
 * that are tracked entities and switch tracking on afterwards, while BeginUpdate and EndUpdate
 * suspend tracking for a batch of edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Reflection;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Builder;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic
{
    [DataContract]
    [DatabaseTableMappingAttribute("FO_MERKMALLOGAT")]
    public partial class AttributeRuleAssignment : IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields 
    {
        /// <summary>
        /// Set by the repository constructor or the AttributeRuleAssignmentsRepository property,
        /// and null after the parameterless constructor. It has no DataMember attribute, so under
        /// DataContract serialization it is not carried and reads as null on a deserialized copy.
        /// </summary>
        private IAttributeRuleAssignmentsRepository attributeRuleAssignmentsRepository;
        /// <summary>
        /// Reads and writes a property by name through reflection. An unknown name reads as null
        /// and is ignored on write. A write only works on String properties; setting any other type
        /// by a string throws.
        /// </summary>
        public String this[String fieldName]
        {
            get
            {
                // The lookup is by exact, case-sensitive name among public properties, so "range"
                // finds nothing and reads as null, while "Range" finds the Range property.
                PropertyInfo pi = typeof(AttributeRuleAssignment).GetProperty(fieldName);
                // Non-string values are formatted with ToString, so a RuleNumber of 5 reads as
                // "5". A nullable property holding null reads as null, the same as an unknown
                // name.
                if (pi != null && pi.GetValue(this) != null)
                    return pi.GetValue(this).ToString();
                else
                    return null;
            }
            set
            {
                PropertyInfo pi = typeof(AttributeRuleAssignment).GetProperty(fieldName);
                // SetValue goes through the property's own setter, so a write by name raises the
                // same notifications and records the same original value as a direct assignment.
                if (pi != null)
                    pi.SetValue(this, value);
            }
        }

        /// <summary>
        /// True only when all eight rule fields are null or empty. The key, the rule number and the
        /// audit fields are not checked.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(this.Range) 
                               && string.IsNullOrEmpty(this.Value) 
                               && string.IsNullOrEmpty(this.Relevant) 
                               && string.IsNullOrEmpty(this.MultiSelect) 
                               && string.IsNullOrEmpty(this.ViewOnly) 
                               && string.IsNullOrEmpty(this.InfoText) 
                               && string.IsNullOrEmpty(this.Formula) 
                               && string.IsNullOrEmpty(this.Visible);

        /// <summary>
        /// Setting each field to empty rather than null still goes through the setters, so each
        /// change is recorded and the object is marked as modified. Afterwards IsEmpty is true.
        /// </summary>
        public void Clear()
        {
            // Each setter compares before acting, so a field that is already empty changes
            // nothing. A null field is not equal to string.Empty, so clearing a never-set field
            // still counts as a change and marks the object Modified.
            this.Range = string.Empty;
            this.Value = string.Empty;
            this.Relevant = string.Empty;
            this.MultiSelect = string.Empty;
            this.ViewOnly = string.Empty;
            this.InfoText = string.Empty;
            this.Formula = string.Empty;
            this.Visible = string.Empty;
        }

        /// <summary>
        /// Creates no change tracker; the ChangeTracker getter builds one on first access.
        /// </summary>
        public AttributeRuleAssignment()
        {
        }
             
        /// <summary>
        /// Chaining to this() runs the parameterless constructor first, so any setup placed there
        /// also applies here.
        /// </summary>
        public AttributeRuleAssignment(IAttributeRuleAssignmentsRepository attributeRuleAssignmentsRepository)
            : this()
        {
            this.attributeRuleAssignmentsRepository = attributeRuleAssignmentsRepository;
        }

        /// <summary>
        /// A plain property that raises no notifications and records no change, so swapping the
        /// repository never alters the tracked state.
        /// </summary>
        public IAttributeRuleAssignmentsRepository AttributeRuleAssignmentsRepository 
        { 
            get
            {
                return attributeRuleAssignmentsRepository;
            }
            set
            {
                attributeRuleAssignmentsRepository = value;
            }
        }


        // Primitive Properties
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGAT_ID", IsPrimaryKey = true)]
        public Guid _LogicAttributeAssignmentsID;

        /// <summary>
        /// The backing fields are public and repeat their properties' mapping attributes. Assigning
        /// a field directly skips both notifications, the original-value record and the move to
        /// Modified. They carry no DataMember, so serialization moves these values only through the
        /// properties.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGKP_ID")]
        public Guid? _LogicID;

        [DatabaseFieldMapping(DbField = "RULENR")]
        public Int32? _RuleNumber;

        /// <summary>
        /// The sizes 4000 and 255 are attribute metadata only; no setter in this class checks a
        /// string's length on assignment.
        /// </summary>
        [DatabaseFieldMapping(DbField = "ARANGE")]
        [DatabaseFieldSize(4000)]
        public String _Range;

        [DatabaseFieldMapping(DbField = "AVALUE")]
        [DatabaseFieldSize(4000)]
        public String _Value;

        /// <summary>
        /// The Relevant property and field map to the AENABLED column, so the column name and
        /// member name differ here.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AENABLED")]
        [DatabaseFieldSize(255)]
        public String _Relevant;

        [DatabaseFieldMapping(DbField = "AVIEWONLY")]
        [DatabaseFieldSize(255)]
        public String _ViewOnly;

        [DatabaseFieldMapping(DbField = "AMULTSEL")]
        [DatabaseFieldSize(255)]
        public String _MultiSelect;

        [DatabaseFieldMapping(DbField = "AINFOTEXT")]
        [DatabaseFieldSize(4000)]
        public String _InfoText;

        [DatabaseFieldMapping(DbField = "AFORMULA")]
        [DatabaseFieldSize(4000)]
        public String _Formula;

        [DatabaseFieldMapping(DbField = "AVISIBLE")]
        [DatabaseFieldSize(255)]
        public String _Visible;

        /// <summary>
        /// The audit dates and users are ordinary tracked properties, so assigning them marks the
        /// object Modified like any rule field. Nothing in this class fills them in.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// The two name fields have no column mapping, yet their properties are DataMembers, so
        /// they travel with the object and are change-tracked.
        /// </summary>
        public String _CreatorName;

        public String _ModifierName;

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_MERKMALLOGAT_ID", IsPrimaryKey = true)]
        public Guid LogicAttributeAssignmentsID
        {
            get
            {
                return _LogicAttributeAssignmentsID;
            }
            // This is the primary key. While tracking is on, it may change only in the Added
            // state. The check comes after the Changing notification, so listeners may already
            // have been told about a change that then throws.
            set
            {
                // Assigning the current key value is a no-op and never reaches the key check, even
                // on a tracked, non-Added object.
                if (_LogicAttributeAssignmentsID != value)
                {
                    SendPropertyChanging("LogicAttributeAssignmentsID");
				    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
				    {
				        throw new InvalidOperationException("The property 'LogicAttributeAssignmentsID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
				    }

                    // Unlike the other scalar setters, this one passes no original value to the
                    // tracker, so a key change made in the Added state leaves no recorded
                    // original.
                    _LogicAttributeAssignmentsID = value;
                    SendPropertyChanged("LogicAttributeAssignmentsID");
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
                // Nullable comparison treats two nulls as equal and null against any Guid as
                // unequal, so clearing an already null LogicID does nothing.
                if (_LogicID != value)
                {
                    SendPropertyChanging("LogicID");
					// The original is recorded before the header is detached. Detaching runs this
					// setter again for null and records again from the still-unchanged field, so
					// both calls pass the same old value.
					ChangeTracker.RecordOriginalValue("LogicID", _LogicID);
                    // If the new ID no longer matches the attached header, the header is detached
                    // to keep the two consistent. The RuleHeader setter then sets LogicID to null,
                    // and the assignment below overwrites that with the new value.
                    if ((!IsDeserializing && this.RuleHeader != null) && (value != this.RuleHeader.LogicID))
                    {
                        this.RuleHeader = null;
                    }

                    _LogicID = value;
                    SendPropertyChanged("LogicID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "RULENR")]
        public Int32? RuleNumber
        {
            get
            {
                return _RuleNumber;
            }
            set
            {
                // Same sequence as the string properties; comparing nullable ints treats null and
                // 0 as different, so moving between them is a change.
                if (_RuleNumber != value)
                {
                    SendPropertyChanging("RuleNumber");
					ChangeTracker.RecordOriginalValue("RuleNumber", _RuleNumber);
                    _RuleNumber = value;
                    SendPropertyChanged("RuleNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ARANGE")]
        [DatabaseFieldSize(4000)]
        public String Range
        {
            get
            {
                return _Range;
            }
            set
            {
                // String inequality compares content ordinally, so assigning an equal string from
                // another instance does nothing, while null and empty count as different.
                if (_Range != value)
                {
                    SendPropertyChanging("Range");
					ChangeTracker.RecordOriginalValue("Range", _Range);
                    _Range = value;
                    SendPropertyChanged("Range");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AVALUE")]
        [DatabaseFieldSize(4000)]
        public String Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                {
                    SendPropertyChanging("Value");
					ChangeTracker.RecordOriginalValue("Value", _Value);
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AENABLED")]
        [DatabaseFieldSize(255)]
        public String Relevant
        {
            get
            {
                return _Relevant;
            }
            set
            {
                if (_Relevant != value)
                {
                    SendPropertyChanging("Relevant");
					ChangeTracker.RecordOriginalValue("Relevant", _Relevant);
                    _Relevant = value;
                    SendPropertyChanged("Relevant");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AVIEWONLY")]
        [DatabaseFieldSize(255)]
        public String ViewOnly
        {
            get
            {
                return _ViewOnly;
            }
            set
            {
                if (_ViewOnly != value)
                {
                    SendPropertyChanging("ViewOnly");
					ChangeTracker.RecordOriginalValue("ViewOnly", _ViewOnly);
                    _ViewOnly = value;
                    SendPropertyChanged("ViewOnly");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AMULTSEL")]
        [DatabaseFieldSize(255)]
        public String MultiSelect
        {
            get
            {
                return _MultiSelect;
            }
            set
            {
                if (_MultiSelect != value)
                {
                    SendPropertyChanging("MultiSelect");
					ChangeTracker.RecordOriginalValue("MultiSelect", _MultiSelect);
                    _MultiSelect = value;
                    SendPropertyChanged("MultiSelect");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AINFOTEXT")]
        [DatabaseFieldSize(4000)]
        public String InfoText
        {
            get
            {
                return _InfoText;
            }
            set
            {
                if (_InfoText != value)
                {
                    SendPropertyChanging("InfoText");
					ChangeTracker.RecordOriginalValue("InfoText", _InfoText);
                    _InfoText = value;
                    SendPropertyChanged("InfoText");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AFORMULA")]
        [DatabaseFieldSize(4000)]
        public String Formula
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
                    _Formula = value;
                    SendPropertyChanged("Formula");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "AVISIBLE")]
        [DatabaseFieldSize(255)]
        public String Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                if (_Visible != value)
                {
                    SendPropertyChanging("Visible");
					ChangeTracker.RecordOriginalValue("Visible", _Visible);
                    _Visible = value;
                    SendPropertyChanged("Visible");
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
                // Nullable DateTime equality compares ticks only, so assigning the same instant
                // with a different DateTimeKind is not treated as a change.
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
                    _ModifyDate = value;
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
                    _Creator = value;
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
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// Tracked the same way as mapped fields, so setting a display name alone marks the object
        /// Modified even though the name has no column here.
        /// </summary>
        [DataMember]
        public String CreatorName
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
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }
        /// <summary>
        /// Same pattern as CreatorName: serialized and tracked, but not mapped to a column.
        /// </summary>
        [DataMember]
        public String ModifierName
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
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }
        // Navigation Properties
        private RuleHeader _RuleHeader;
        public virtual RuleHeader RuleHeader
        {
            get { return _RuleHeader; }
            // Reference comparison, so replacing a header with an equal but distinct instance
            // still counts as a change.
            set
            {
                if (!ReferenceEquals(_RuleHeader, value))
                {
                    SendPropertyChanging("RuleHeader");
                    // The old reference is kept because _RuleHeader is overwritten before the
                    // tracker code runs, which needs the previous header as the original value.
                    var previousValue = _RuleHeader;
                    _RuleHeader = value;
                    // During deserialization the header is only stored, so the deserialized
                    // LogicID is not overwritten and no original values are recorded.
                    if (!IsDeserializing)
                    {
                        // The getter already returns the new value here, so this tests the header
                        // just assigned.
                        if (this.RuleHeader != null)
                        {
                            // The assignment goes through the LogicID setter. Because the new ID
                            // equals the header's own LogicID, that setter's detach check fails
                            // and no recursion back into this setter happens.
                            this.LogicID = this._RuleHeader.LogicID;
                        }
                        else
                        {
                            // With the header already null, the LogicID setter skips its detach
                            // branch. Clearing a header whose LogicID was already null changes no
                            // key and raises no LogicID events.
                            this.LogicID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the header back to its recorded original cancels the pending
                            // change instead of recording a new original value.
                            if (ChangeTracker.OriginalValues.ContainsKey("RuleHeader")
                                && (ChangeTracker.OriginalValues["RuleHeader"] == this.RuleHeader))
                            {
                                ChangeTracker.OriginalValues.Remove("RuleHeader");
                            }
                            else
                            {
                                // The original is recorded only while tracking is enabled; with
                                // tracking off, header swaps leave no recorded original.
                                ChangeTracker.RecordOriginalValue("RuleHeader", previousValue);
                            }
                            // A newly attached header starts tracking as well, so edits made
                            // through it are recorded.
                            if (this.RuleHeader != null && !this.RuleHeader.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.RuleHeader.StartTracking();
                            }
                        }
                    }
                    // This event does not change the object's state. Attaching a header with a
                    // different LogicID still marks the object Modified through the LogicID
                    // setter, but attaching one with the same LogicID leaves the state unchanged.
                    SendNavigationPropertyChanged("RuleHeader");
                }
            }
        }
        /// <summary>
        /// Has no DataMember, so this navigation is not carried through DataContract serialization.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.ConfiguratorTextAttributeDictionary _TextAttributeDictionary;
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary.ConfiguratorTextAttributeDictionary TextAttributeDictionary
        {
            get { return _TextAttributeDictionary; }
            // Unlike RuleHeader, this setter syncs no key and records no original value.
            set
            {
                if (!ReferenceEquals(_TextAttributeDictionary, value))
                {
                    SendPropertyChanging("TextAttributeDictionary");
                    _TextAttributeDictionary = value;
                    SendNavigationPropertyChanged("TextAttributeDictionary");
                }
            }
        }
    
        #region INotifyPropertyChanged Members
    
        /// <summary>
        /// The public event only forwards subscriptions to the private _propertyChanged field,
        /// which the Send methods raise.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Any property change moves Unchanged to Modified. Added and Deleted are kept, because an
        /// added row still needs an insert and a deleted row a delete.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
    		// The state is set before the event is raised, so handlers already see Modified. The
    		// check does not consult ChangeTrackingEnabled, and reading ChangeTracker here creates
    		// the tracker if none exists yet.
    		if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
    		{
    			ChangeTracker.State = ObjectState.Modified;
    		}
    
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes raise the event but leave the object's state as it is.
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
        /// <summary>
        /// Raised before any field is assigned, so handlers can still read the old value. It
        /// changes no tracking state.
        /// </summary>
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
        /// The ChangeTracker property is required for by self-tracking entities.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily and subscribed to state changes, so a Deleted
            // transition always clears navigation properties.
            get
            {
                // Creating and subscribing in one step means every tracker built by this getter
                // reports state changes back to this object.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Unsubscribes from the old tracker before switching, so a replaced tracker can no
            // longer trigger ClearNavigationProperties on this object.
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
    
        /// <summary>
        /// Only the move to Deleted triggers work; every other state change is ignored here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        /// <summary>
        /// A partial method with no implementation does nothing when called, so deleting then
        /// clears no navigations.
        /// </summary>
        partial void ClearNavigationProperties();
        #endregion

        /// <summary>
        /// Read by the LogicID and RuleHeader setters to skip key and header syncing. Set only by
        /// the two deserialization hooks.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// The removal edits this object's own tracker rather than a copy. After serializing, a
        /// recorded original RuleHeader is gone, so setting the old header back no longer cancels
        /// the change and records a new original instead.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // do not serialize original values that reference tracked entities.
            if (_changeTracker == null) return;

            // Keys are collected first and removed afterwards, because removing entries while
            // enumerating the dictionary would throw.
            var itemsToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                    itemsToRemove.Add(originalValue.Key);
            }

            itemsToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        
        /// <summary>
        /// Runs before members are populated. DataContract deserialization calls no constructor, so
        /// fields such as lockUpdate start at their defaults, and this flag is the only setup done.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Assumes the tracker was deserialized as a data member. Owner is reattached because
            // serialization does not keep that back reference. Tracking is then turned on for
            // every deserialized object.
            this._changeTracker.Owner = this;
            // The flag is cleared before tracking is enabled, so later setter calls sync the key
            // and header normally.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// A nesting counter. Only the outermost BeginUpdate saves the tracking state and stops
        /// tracking, and only the matching outermost EndUpdate restores it. For example, two Begins
        /// and two Ends restore it once. Calls must be paired: an extra EndUpdate makes the counter
        /// negative.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Holds the tracking state saved by the outermost BeginUpdate, for the matching EndUpdate
        /// to restore.
        /// </summary>
        private bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            // Post-increment compares the old count. From 0 the test passes and the count becomes
            // 1; a nested call sees 1, fails the test and makes it 2.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<AttributeRuleAssignment>();
                this.StopTracking<AttributeRuleAssignment>();
            }
        }
        public virtual void EndUpdate()
        {
            // Pre-decrement compares the new count. From 2 it becomes 1 and nothing is restored;
            // from 1 it becomes 0 and the saved tracking state is put back.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled<AttributeRuleAssignment>(oldChangeTrackingEnabled);
            }
        }
        public bool IsLockUpdate
        {
            // True for any nonzero count, including a negative one after an unpaired EndUpdate.
            get { return (lockUpdate != 0); }
        }        

    
    }

    /// <summary>
    /// Adds no behavior of its own; each constructor passes its argument to LeegooBuilderContainer.
    /// </summary>
    public class AttributeRuleAssignments : LeegooBuilderContainer<AttributeRuleAssignment>
    {
        #region Constructors
        public AttributeRuleAssignments()
            : base()
        { }
        /// <summary>
        /// Takes a List and forwards it to the base constructor; whether the base copies it is
        /// decided there.
        /// </summary>
        public AttributeRuleAssignments(List<AttributeRuleAssignment> list) : base(list)
        { }
        public AttributeRuleAssignments(IEnumerable<AttributeRuleAssignment> collection) : base(collection)
        { }
        #endregion
    }    
}
