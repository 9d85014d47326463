/*
 * Holds one permitted value of an attribute range as an entity that is mapped to the database,
 * serializable by data contract, and tracked for changes property by property. Most scalar setters
 * compare the old and new value first. They then raise PropertyChanging, record the prior value on
 * the ChangeTracker, store the field and raise PropertyChanged, which moves the tracker state to
 * Modified unless the object is Added or Deleted. The AttributeDefinitionItem reference and
 * LocalAttributeID keep each other consistent, and this link is suspended while IsDeserializing is
 * true. Serialization callbacks strip tracked objects from the recorded original values before
 * writing and re-enable tracking after reading, while BeginUpdate/EndUpdate bracket work that runs
 * with tracking switched off.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions
{
    /// <summary>
    /// Attributbereichswert
    /// </summary>
    [IsScriptRelevant]
    [DataContract()]
    [DatabaseTableMappingAttribute("STAMM_ATTRRANGEVAL")]
    public  class AttributeRangeValue: INotifyDataErrorInfo, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
	public const string AttributeRangeQueryMarker = ":";
	public event EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

    	/// <summary>
    	/// GetErrors always returns null and HasErrors is fixed at false, so this
    	/// INotifyDataErrorInfo implementation reports no validation errors and the shown code
    	/// never raises ErrorsChanged.
    	/// </summary>
    	public global::System.Collections.IEnumerable GetErrors(string propertyName)
    	{
            return null;
    	}
	public bool HasErrors  => false;


			/// <summary>
			/// Finds the Dictionary entry whose Language equals the argument and returns its
			/// Description. It returns null when there is no Dictionary or no matching entry.
			/// SingleOrDefault throws if two entries share the same language, so at most one entry
			/// per language is expected.
			/// </summary>
			public string Description(string language)
			{
				if (Dictionary == null)
					return null;
				var tmp = Dictionary.SingleOrDefault(y => y.Language == language);
				if (tmp != null)
					return tmp.Description;
				return null;
			}

			/// <summary>
			/// Works like Description but falls back to StringValue when the language entry is
			/// missing or its Description is null or empty. Example: an entry for "de" with
			/// Description "" yields StringValue. With no Dictionary at all the result is null, not
			/// StringValue.
			/// </summary>
			public string DescriptionSmart(string language)
			{
				if (Dictionary == null)
					return null;
				var tmpDesc = Dictionary.SingleOrDefault(y => y.Language == language);
	            string localDesc = tmpDesc == null ? string.Empty : tmpDesc.Description;
	            if (!string.IsNullOrEmpty(localDesc))
	            	return localDesc;
	            return StringValue;
			}



        /// <summary>
        /// Erzwingt eine Aktualisierung aller abhainger Objekte.
        /// </summary>
        /// <remarks>Hack: Damit refresht nur im Client durch Änderung dieser Eigenschaft händisch
        /// eine neue Benachrichtigung zum Update angesprungen werden kann, wird hier ein INotify implementiert.
        /// Da wir im Controller schon nicht mehr auf den WinForm-letz Bescheid wissen, wird hier auch auf
        /// die UI-spezifische Synchronisation verzichtet.</remarks>
        public bool RefreshDataSignal {
            get {
                return this._RefreshDataSignal;
            }
            set {
                if ((_RefreshDataSignal != value)) {
                    this.SendPropertyChanging("RefreshDataSignal");
                    this._RefreshDataSignal = value;
                    this.SendPropertyChanged("RefreshDataSignal");
                }
            }
        }
        
        /// <summary>
        /// Rests at false between RefreshData calls, so that every call produces a fresh
        /// false-to-true transition.
        /// </summary>
        private bool _RefreshDataSignal;
        
        /// <summary>
        /// Triggert eine Aktualisierung aller abhängiger Objekte.
        /// </summary>
        public void RefreshData(bool useChangeTracking)
        {
            // Ohne ChangeTracking wird die Signalisierung in einem BeginUpdate/EndUpdate-Block
            // ohne Änderungsverfolgung ausgeführt.

            if (useChangeTracking == false)
            {
                // Neuen änderungstracking-Kontext starten für internals.
                BeginUpdate();
            }

            // Setting the property to true raises the changing and changed events, and through
            // SendPropertyChanged may also mark the tracker Modified. Resetting only the backing
            // field afterwards skips any notification, so the next call sees false again and fires
            // once more. Without the reset, a second RefreshData would do nothing, because the
            // setter ignores equal values.
            RefreshDataSignal = true;
            this._RefreshDataSignal = false;

            // EndUpdate runs only when BeginUpdate ran above, which keeps the nesting counter
            // balanced.
            if (useChangeTracking == false)
                EndUpdate();
        }


        public AttributeRangeValue()
        {
        }
    	public AttributeRangeValue(IAttributeRangeValuesRepository attributeRangeValuesRepository) : this()
    	{
    		this.attributeRangeValuesRepository = attributeRangeValuesRepository;
    	}

        private IAttributeRangeValuesRepository attributeRangeValuesRepository;

    	public IAttributeRangeValuesRepository AttributeRangeValuesRepository
        {
            get { return attributeRangeValuesRepository; }
            set { attributeRangeValuesRepository = value; }
    	}

        [DataMember]
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_ATTRRANGEVAL_ID",
            IsPrimaryKey = true)]
        /// <summary>
        /// AttributeRangeValueID
        /// </summary>
        public Guid AttributeRangeValueID
        {
            get
            {

                return _AttributeRangeValueID;
            }
            set
            {
                // Unlike the other scalar setters, this key setter records no original value.
                if ((_AttributeRangeValueID != value))
                {
                    this.SendPropertyChanging("AttributeRangeValueID");
                    // Once tracking is on, the ID may change only while the object is in the Added
                    // state. In any other state the setter throws before the field is written,
                    // although PropertyChanging has already been raised.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property '" + "AttributeRangeValueID" + @"' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._AttributeRangeValueID = value;
                    this.SendPropertyChanged("AttributeRangeValueID");
                }
            }
        }

        /// <summary>
        /// Interne AttributbereichsvariablenID
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRRANGEVAL_ID", IsPrimaryKey = true)]
        public Guid _AttributeRangeValueID = default(Guid);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRDEF_ID")]
        /// <summary>
        /// LocalAttributeID
        /// </summary>
        public Guid LocalAttributeID
        {
            get
            {
                return _LocalAttributeID;
            }
            set
            {
                if ((_LocalAttributeID != value))
                {
                    this.SendPropertyChanging("LocalAttributeID");
                    ChangeTracker.RecordOriginalValue("LocalAttributeID", this._LocalAttributeID);
                    // Changing the foreign key away from the linked definition's own ID drops that
                    // now-mismatched reference, so the ID and the navigation property never
                    // disagree. While IsDeserializing is true the reference is left untouched.
                    if (IsDeserializing == false && this.AttributeDefinitionItem != null && this.AttributeDefinitionItem.LocalAttributeID != value)
                    {
                        this.AttributeDefinitionItem = null;
                    }
                    this._LocalAttributeID = value;
                    this.SendPropertyChanged("LocalAttributeID");
                }
            }
        }

        /// <summary>
        /// lokale ID des Attributs
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "STAMM_ATTRDEF_ID")]
        public Guid _LocalAttributeID = default(Guid);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "LFD")]
        /// <summary>
        /// SequentialNumber
        /// </summary>
        public int? SequentialNumber
        {
            get
            {

                return _SequentialNumber;
            }
            set
            {
                // Values count as equal only if both the number and HasValue match, so null and 0
                // differ. Example: old null, new 0 gives GetValueOrDefault 0 on both sides, but
                // HasValue differs, so the change is notified and recorded.
                if ((_SequentialNumber.GetValueOrDefault() == value.GetValueOrDefault() 
                            && _SequentialNumber.HasValue == value.HasValue) == false)
                {
                    this.SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        /// <summary>
        /// Sequentielle Nummer
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "LFD")]
        public int? _SequentialNumber = default(int?);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "MWERT")]
        [DatabaseFieldSizeAttribute(120)]
        /// <summary>
        /// StringValue
        /// </summary>
        public string StringValue
        {
            get
            {
                return _StringValue;
            }
            set
            {
                // This is a plain string comparison, so null and "" count as different and either
                // change is recorded. StringValue is also the fallback text returned by
                // DescriptionSmart.
                if ((_StringValue != value))
                {
                    this.SendPropertyChanging("StringValue");
                    ChangeTracker.RecordOriginalValue("StringValue", this._StringValue);
                    this._StringValue = value;
                    this.SendPropertyChanged("StringValue");
                }
            }
        }

        /// <summary>
        /// Inhaltswert
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "MWERT")]
        [DatabaseFieldSizeAttribute(120)]
        public string _StringValue = default(string);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        /// <summary>
        /// CreateDate
        /// </summary>
        public DateTime? CreateDate
        {
            get
            {

                return _CreateDate;
            }
            set
            {
                // The value counts as unchanged only when both are null or both hold the same
                // value. Example: null to null raises nothing, while null to any date raises
                // events and records null as the original. ModifyDate, Creator and Modifier use
                // the same test.
                if ((_CreateDate.HasValue == value.HasValue 
                            && ((_CreateDate.HasValue && _CreateDate.GetValueOrDefault() == value.GetValueOrDefault())
                            || _CreateDate.HasValue == false)) == false)
                {
                    this.SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        /// <summary>
        /// Datum
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public DateTime? _CreateDate = default(DateTime?);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        /// <summary>
        /// ModifyDate
        /// </summary>
        public DateTime? ModifyDate
        {
            get
            {

                return _ModifyDate;
            }
            set
            {
                if ((_ModifyDate.HasValue == value.HasValue 
                            && ((_ModifyDate.HasValue && _ModifyDate.GetValueOrDefault() == value.GetValueOrDefault())
                            || _ModifyDate.HasValue == false)) == false)
                {
                    this.SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        /// <summary>
        /// Datum
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate = default(DateTime?);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        /// <summary>
        /// Creator
        /// </summary>
        public Guid? Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if ((_Creator.HasValue == value.HasValue 
                            && ((_Creator.HasValue && _Creator.GetValueOrDefault() == value.GetValueOrDefault())
                            || _Creator.HasValue == false)) == false)
                {
                    this.SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// Ersteller
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Guid? _Creator = default(Guid?);

        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        /// <summary>
        /// Modifier
        /// </summary>
        public Guid? Modifier
        {
            get
            {

                return _Modifier;
            }
            set
            {
                if ((_Modifier.HasValue == value.HasValue 
                            && ((_Modifier.HasValue && _Modifier.GetValueOrDefault() == value.GetValueOrDefault())
                            || _Modifier.HasValue == false)) == false)
                {
                    this.SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// Guid des Modifizierungsbenutzers
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Guid? _Modifier = default(Guid?);

        /// <summary>
        /// CreatorName and ModifierName are data members but, unlike Creator and Modifier, carry no
        /// DatabaseFieldMapping attribute.
        /// </summary>
        [DataMember]

        /// <summary>
        /// CreatorName
        /// </summary>
        public string CreatorName
        {
            get
            {

                return _CreatorName;
            }
            set
            {
                if ((_CreatorName != value))
                {
                    this.SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

        /// <summary>
        /// Name des Erstellers
        /// </summary>
        public string _CreatorName = default(string);

        [DataMember]

        /// <summary>
        /// ModifierName
        /// </summary>
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if ((_ModifierName != value))
                {
                    this.SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }

        /// <summary>
        /// Name des Benutzers, der das Dokument geändert hat
        /// </summary>
        public string _ModifierName = default(string);

        public virtual AttributeDefinitionItem AttributeDefinitionItem {
            get
            {
                return this._AttributeDefinitionItem;
            }
            set
            {
                if ((this._AttributeDefinitionItem != value))
                {
                    this.SendPropertyChanging(nameof(AttributeDefinitionItem));
                    var oldValue = _AttributeDefinitionItem;
                    // The new reference is stored before LocalAttributeID is assigned below. That
                    // way the LocalAttributeID setter compares against the new item, finds
                    // matching IDs and leaves the reference in place instead of re-entering this
                    // setter to clear it.
                    this._AttributeDefinitionItem = value;
                    if (IsDeserializing == false)
                    {
                    // The nested sync and tracking steps are skipped while deserializing, so
                    // incoming members do not overwrite each other or create tracker entries.
                    if ((this.AttributeDefinitionItem != null))
                    {
                        this.LocalAttributeID = _AttributeDefinitionItem.LocalAttributeID;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // If the new item equals the recorded original, the change has been undone
                        // and its entry is removed; otherwise the previous item is recorded.
                        // Example: A to B records A; B back to A finds A as the original and drops
                        // the entry.
                        if (ChangeTracker.OriginalValues.ContainsKey(nameof(AttributeDefinitionItem))
                                    && (ChangeTracker.OriginalValues[nameof(AttributeDefinitionItem)] == this.AttributeDefinitionItem))
                        {
                            ChangeTracker.OriginalValues.Remove(nameof(AttributeDefinitionItem));
                        }
                        else
                        {
                            ChangeTracker.RecordOriginalValue(nameof(AttributeDefinitionItem), oldValue);
                        }
                        // A newly attached definition whose own tracking is off is switched on
                        // through StartTracking.
                        if (this.AttributeDefinitionItem != null && 
                        	this.AttributeDefinitionItem.ChangeTracker.ChangeTrackingEnabled == false)
                        {
                            this.AttributeDefinitionItem.StartTracking();
                        }
                    }
                    }
                    // Navigation notifications leave the tracker state alone, so assigning a
                    // definition does not by itself mark this object Modified. Only a resulting
                    // LocalAttributeID change does.
                    this.SendNavigationPropertyChanged(nameof(AttributeDefinitionItem));
                }
            }
        }

        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitionItem _AttributeDefinitionItem;

        [DataMember]
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.AttributeRangeValueDictionary Dictionary {
            get
            {
                return this._Dictionary;
            }
            set
            {
                if ((this._Dictionary != value))
                {
                    this.SendPropertyChanging(nameof(Dictionary));
                    this._Dictionary = value;
                    // Replacing the Dictionary neither records an original value nor changes the
                    // tracker state; it only notifies listeners.
                    this.SendNavigationPropertyChanged(nameof(Dictionary));
                }
            }
        }

        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.AttributeRangeValueDictionary _Dictionary;

        // Graph Änderungsbenachrichtigungen

        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add
            {
                // Handlers are kept in a private event field, so the Send methods can invoke the
                // delegate directly and skip it when nobody is subscribed.
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        // Diese Methode wird überladen, damit INotifyPropertyChanging und INotifyPropertyChanged
        // implementiert wird, um die Ableitung von den Proxy-Klassen (DynamicProxies)
        // zu ermöglichen.
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Any scalar change promotes the state to Modified unless the object is Added or
            // Deleted; those two states are kept as they are.
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if ((_propertyChanged != null))
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if ((_propertyChanged != null))
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging {
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }
        
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        private ObjectChangeTracker _changeTracker;

        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker {
            get
            {
                // The tracker is created on first access, so the getter does not return null
                // unless the setter has assigned null. The ObjectStateChanging subscription is
                // attached to each instance created here.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Replacing the tracker moves the ObjectStateChanging subscription from the old
                // instance to the new one, so the old tracker no longer calls into this object.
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
        
        [global::System.Runtime.Serialization.OnSerializing()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // If no tracker exists, nothing has been recorded. Returning early also avoids the
            // getter creating a tracker just for serialization.
            if (_changeTracker == null)
                return;
            // Original values that are themselves change-tracked objects, such as a previous
            // AttributeDefinitionItem, are removed before writing. Their keys are collected first
            // and removed afterwards, so the collection is not modified while it is being
            // enumerated.
            var exJust = new global::System.Collections.Generic.List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    exJust.Add(item.Key);
                }
            }
            exJust.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        
        protected bool IsDeserializing {
            get;
            private set;
        }
        
        [global::System.Runtime.Serialization.OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before the members are filled so the setters skip the
            // AttributeDefinitionItem/LocalAttributeID sync; OnDeserializedMethod clears it again.
            IsDeserializing = true;
        }
        
        [global::System.Runtime.Serialization.OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The deserialized tracker is pointed back at this instance as its owner, and then
            // tracking is enabled, so changes made after reading are recorded.
            this._changeTracker.Owner = this;
            IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        public virtual void BeginUpdate()
        {
            // lockUpdate counts nested calls. Only the outermost BeginUpdate saves the current
            // tracking flag and stops tracking, and only the matching outermost EndUpdate restores
            // it. Example: Begin, Begin, End, End moves the counter 0, 1, 2, 1, 0, stopping
            // tracking at the first call and restoring it at the last. Calls must be paired.
            if (lockUpdate++ == 0)
            {
	            oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
	            this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
	            this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }
        private int lockUpdate = 0;
        /// <summary>
        /// Holds the tracking flag saved by the outermost BeginUpdate, for EndUpdate to restore.
        /// </summary>
        private bool oldChangeTrackingEnabled;
    }
    
    /// <summary>
    /// Named collection of range values on the shared container type; each constructor passes its
    /// argument to the base.
    /// </summary>
    public class AttributeRangeValues: LeegooBuilderContainer<AttributeRangeValue>
    {
    	public AttributeRangeValues() : base()
    	{}
    	public AttributeRangeValues(global::System.Collections.Generic.List<AttributeRangeValue> list) : base(list)
    	{}
    	public AttributeRangeValues(global::System.Collections.Generic.IEnumerable<AttributeRangeValue> collection) : base(collection)
    	{}
    }

    /// <summary>
    /// Maps a Guid to a collection of range values. The data contract names set the serialized
    /// element names ARVDic, ARV, Key and RangeValues.
    /// </summary>
    [CollectionDataContract(Name = "ARVDic", ItemName = "ARV", KeyName = "Key", ValueName = "RangeValues")]
    public class AttributeRangeValuesDictionary: global::System.Collections.Generic.Dictionary<Guid, AttributeRangeValues>
    {
    	public AttributeRangeValuesDictionary()
    	{}
    }
}
