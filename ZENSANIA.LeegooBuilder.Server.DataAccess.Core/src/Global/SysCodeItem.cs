/*
 * Represents one row of the SYS_CODES table as a change-tracked, data-contract-serializable
 * entity: a code with its short and long text for one data group and language. It also provides an
 * equality comparer and a sequence-number ordering comparer for such rows. Each mapped property
 * setter raises PropertyChanging, hands the old value to the ObjectChangeTracker, stores the new
 * value and raises PropertyChanged. Raising PropertyChanged moves any object that is neither Added
 * nor Deleted to Modified. DataGroupID and the DataGroupItem navigation property keep each other
 * in step except while deserialization is running. BeginUpdate and EndUpdate pause tracking for a
 * batch of edits and are meant to be called in pairs.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Collections;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    /// <summary>
    /// Class for database table "SYS_CODES"
    /// </summary>
    [DataContract, DatabaseTableMapping("SYS_CODES"), IsScriptRelevant]
    public partial class SysCodeItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields
    {
        #region private fields

        #region Workaround
        /// <summary>
        /// Workaround, because [RefreshProperties(RefreshProperties.All)] does not work
        /// </summary>
        private ISysCodesRepository sysCodesRepository;
        #endregion

        /// <summary>
        /// The backing fields are public and carry the same column mappings as their properties, so
        /// assigning a field directly skips both the notifications and the change tracking that the
        /// property setters perform.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_CODES_ID", IsPrimaryKey = true)]
        public Guid _SystemTableID;

        [DatabaseFieldMapping(DbField = "DATAGRP"), DatabaseFieldSize(50)]
        public string _DataGroup;

        [DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string _Language;

        [DatabaseFieldMapping(DbField = "LFD")]
        public int? _Code;

        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;

        [DatabaseFieldMapping(DbField = "DEVS"), DatabaseFieldSize(50)]
        public string _ShortText;

        [DatabaseFieldMapping(DbField = "DEVAL"), DatabaseFieldSize(100)]
        public string _Text;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        
        [DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")]
        public Guid? _DataGroupID;

        /// <summary>
        /// These display names have no DatabaseFieldMapping, unlike the column fields above, yet
        /// their properties are tracked and serialized like the mapped ones.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        #region For single object retrieval

        /// <summary>
        /// Cached related data group, kept consistent with _DataGroupID by the DataGroupID and
        /// DataGroupItem setters.
        /// </summary>
        private DataGroupItem _DataGroupItem;
        #endregion

        #region Change-Tracking

        /// <summary>
        /// Normally reached through the ChangeTracker property, which creates it on demand.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        #endregion
        #endregion

        /// <summary>
        /// Falls back to an empty string so display code never receives null when Text is unset.
        /// </summary>
        public override string ToString()
        {
            return Text ?? String.Empty;
        }

        /// <summary>
        /// Null when Code has no value, otherwise its text, for example 42 gives "42"; the Code
        /// setter also raises a change notification for this property.
        /// </summary>
        public string CodeAsString { get { return Code.HasValue ? Code.ToString() : null; } }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SysCodeItem()
            : base()
        {
        }

        /// <summary>
        /// Keeps the repository given by the caller; the parameterless constructor leaves it null,
        /// and the SysCodesRepository property can set it later.
        /// </summary>
        public SysCodeItem(ISysCodesRepository sysCodesRepository)
            : this()
        {
            this.sysCodesRepository = sysCodesRepository;
        }

        #region Workaround

        /// <summary>
        /// Workaround, because [RefreshProperties(RefreshProperties.All)] does not work
        /// </summary>
        public ISysCodesRepository SysCodesRepository
        {
            get { return sysCodesRepository; }
            set { sysCodesRepository = value; }
        }
        #endregion

        #region Public Properties

        #region SystemTableID

        /// <summary>
        /// Primary key property for SYS_CODES_ID
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "SYS_CODES_ID", IsPrimaryKey = true)]
        public Guid SystemTableID
        {
            get
            {
                return this._SystemTableID;
            }
            set
            {
                // Equal values return at once, so no events fire and the tracker state stays as it
                // is.
                if (this._SystemTableID != value)
                {
                    this.SendPropertyChanging("SystemTableID");
                    // The key may change only while tracking is off or the object is still Added;
                    // otherwise the setter throws after PropertyChanging has been raised and the
                    // field keeps its old value. Unlike the other properties, no original value is
                    // recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'SystemTableID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");

                    this._SystemTableID = value;
                    this.SendPropertyChanged("SystemTableID");
                }
            }
        }
        #endregion

        #region DataGroup

        /// <summary>
        /// Mapped property for DATAGRP
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "DATAGRP"), DatabaseFieldSize(50)]
        public string DataGroup
        {
            get
            {
                return this._DataGroup;
            }
            set
            {
                // Strings compare by value, so assigning equal text does nothing; the tracker is
                // given the previous value while the field still holds it, before it is
                // overwritten.
                if (this._DataGroup != value)
                {
                    this.SendPropertyChanging("DataGroup");
                    ChangeTracker.RecordOriginalValue("DataGroup", this._DataGroup);
                    this._DataGroup = value;
                    this.SendPropertyChanged("DataGroup");
                }
            }
        }
        #endregion

        #region Language

        /// <summary>
        /// Mapped property for SPRACHE
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string Language
        {
            get
            {
                return this._Language;
            }
            set
            {
                if (this._Language != value)
                {
                    this.SendPropertyChanging("Language");
                    ChangeTracker.RecordOriginalValue("Language", this._Language);
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }
        #endregion

        #region Code

        /// <summary>
        /// Mapped property for LFD
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "LFD")]
        public int? Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                // Nullable comparison treats null and a number as different, so going from null to
                // 0 counts as a change.
                if (this._Code != value)
                {
                    this.SendPropertyChanging("Code");
                    ChangeTracker.RecordOriginalValue("Code", this._Code);
                    this._Code = value;
                    this.SendPropertyChanged("Code");

                    // The derived CodeAsString is reported only after Code itself has been
                    // reported.
                    OnCodeChanged();
                }
            }
        }

        /// <summary>
        /// Going through SendPropertyChanged reapplies the Modified rule, which changes nothing
        /// here because the Code change has already applied it.
        /// </summary>
        private void OnCodeChanged()
        {
            this.SendPropertyChanged("CodeAsString");
        }
        #endregion

        #region SequentialNumber

        /// <summary>
        /// Mapped property for POSI
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get
            {
                return this._SequentialNumber;
            }
            set
            {
                // This number drives SysCodeSequentialNumberAscendingComparer and is set per
                // language by SysCodeItemDataGroup.SetSequentialNumber.
                if (this._SequentialNumber != value)
                {
                    this.SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }
        #endregion

        #region ShortText

        /// <summary>
        /// Mapped property for DEVS
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "DEVS"), DatabaseFieldSize(50)]
        public string ShortText
        {
            get
            {
                return this._ShortText;
            }
            set
            {
                if (this._ShortText != value)
                {
                    this.SendPropertyChanging("ShortText");
                    ChangeTracker.RecordOriginalValue("ShortText", this._ShortText);
                    this._ShortText = value;
                    this.SendPropertyChanged("ShortText");
                }
            }
        }
        #endregion

        #region Text

        /// <summary>
        /// Mapped property for DEVAL
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "DEVAL"), DatabaseFieldSize(100)]
        public string Text
        {
            get
            {
                return this._Text;
            }
            set
            {
                if (this._Text != value)
                {
                    this.SendPropertyChanging("Text");
                    ChangeTracker.RecordOriginalValue("Text", this._Text);
                    this._Text = value;
                    this.SendPropertyChanged("Text");
                }
            }
        }
        #endregion

        #region CreateDate

        /// <summary>
        /// Mapped property for REC_DATE
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
        #endregion

        #region ModifyDate

        /// <summary>
        /// Mapped property for CHG_DATE
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
        #endregion

        #region Creator

        /// <summary>
        /// Mapped property for REC_USER
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        #endregion

        #region Modifier

        /// <summary>
        /// Mapped property for CHG_USER
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion

        #region DataGroupID

        /// <summary>
        /// Mapped property for SYS_DATAGROUP_ID
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "SYS_DATAGROUP_ID")]
        public Guid? DataGroupID
        {
            get
            {
                return this._DataGroupID;
            }
            set
            {
                if (this._DataGroupID != value)
                {
                    this.SendPropertyChanging("DataGroupID");
                    ChangeTracker.RecordOriginalValue("DataGroupID", this._DataGroupID);

                    // During deserialization the ID is taken as it arrives, so the order in which
                    // the ID and the navigation item are read does not matter.
                    if (!IsDeserializing)
                    {
                        if (DataGroupItem != null)
                        {
                            // A cached item that points to another group is dropped. Trace with
                            // the item's ID A, _DataGroupID A and value B: setting DataGroupItem
                            // to null runs its setter, which calls this setter with null; the item
                            // is already null there, so it only stores null. Control then returns
                            // here, and _DataGroupID becomes B.
                            if (DataGroupItem.DataGroupID != value)
                                DataGroupItem = null;
                        }
                    }

                    this._DataGroupID = value;
                    this.SendPropertyChanged("DataGroupID");
                }
            }
        }
        #endregion

        #region CreatorName

        /// <summary>
        /// Tracked and serialized like the mapped properties even though it has no column mapping.
        /// </summary>
        [DataMember]
        public string CreatorName
        {
            get
            {
                return this._CreatorName;
            }
            set
            {
                if (this._CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get
            {
                return this._ModifierName;
            }
            set
            {
                if (this._ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }
        #endregion
        #endregion

        #region Private Properties
        #region For single object retrieval

        /// <summary>
        /// Navigation to the related data group. Outside deserialization, assigning it overwrites
        /// DataGroupID with the item's ID, or with null when cleared; an item whose ID matches the
        /// current one leaves DataGroupID untouched because that setter ignores equal values.
        /// </summary>
        public virtual DataGroupItem DataGroupItem
        {
            get
            {
                return _DataGroupItem;
            }

            set
            {
                if (this._DataGroupItem != value)
                {
                    this.SendPropertyChanging("DataGroupItem");
                    // The previous reference is kept because it is recorded as the original value
                    // after the field has been replaced.
                    var oldValue = this._DataGroupItem;
                    this._DataGroupItem = value;

                    if (!IsDeserializing)
                    {
                        if (DataGroupItem != null)
                        {
                            DataGroupID = _DataGroupItem.DataGroupID;
                        }
                        else
                        {
                            DataGroupID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Switching from item A to B and back to A removes the pending entry
                            // instead of recording B, so an undone switch leaves nothing behind
                            // for this property; any other change records the previous item.
                            if (ChangeTracker.OriginalValues.ContainsKey("DataGroupItem")
                                && (ChangeTracker.OriginalValues["DataGroupItem"] == DataGroupItem))
                            {
                                // Original value was restored, remove it from original values
                                ChangeTracker.OriginalValues.Remove("DataGroupItem");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("DataGroupItem", oldValue);
                            }

                            // An assigned item that is not tracking yet has tracking switched on,
                            // so edits made through it are recorded as well.
                            if (DataGroupItem != null && !DataGroupItem.ChangeTracker.ChangeTrackingEnabled)
                                DataGroupItem.StartTracking();
                        }
                    }

                    // The navigation variant does not change this object's state itself; any state
                    // change comes from the DataGroupID assignment above.
                    this.SendNavigationPropertyChanged("DataGroupItem");
                }
            }


        }
        #endregion
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to send when a property is changed.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method to raise the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted objects keep their state; every other state becomes Modified on
            // any property change, including the derived CodeAsString notification.
            if ((ChangeTracker.State != ObjectState.Added) &&
                (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises PropertyChanged without touching the tracker state; it is used for navigation
        /// properties, whose ID property applies the state rule instead.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Event to send when a property is changing.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Method to raise the PropertyChanging event
        /// </summary>
        /// <param name="propertyName">The name of the property that is changing</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region Change-Tracking

        /// <summary>
        /// Order = 1000 places the tracker after the data members that have no explicit order, so
        /// in the serialized form it follows the property values.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access with the state-change handler attached; every tracked
                // setter reaches this getter, so an object gets a tracker as soon as any property
                // changes.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler moves from the replaced tracker to the new one so the discarded
                // tracker no longer calls into this object; null is accepted and leaves no
                // subscription.
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Called before serialization to remove tracked objects
        /// from the original values.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Without a tracker there is nothing to prune, and reading the field directly keeps
            // serialization from creating one.
            if (_changeTracker != null)
            {
                // Remove every object of type "IObjectWithChangeTracker" because
                // of errors during serialization
                List<string> keysToDelete = new List<string>();
                // Keys are collected first and removed afterwards so the collection is not
                // modified while it is being enumerated.
                foreach (var entry in _changeTracker.OriginalValues)
                {
                    if (entry.Value is IObjectWithChangeTracker)
                        keysToDelete.Add(entry.Key);
                }

                keysToDelete.ForEach(x => _changeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks; while it is set the
        /// DataGroupID and DataGroupItem setters skip their updates of each other.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is read, so every setter called by the serializer sees the
            // flag.
            IsDeserializing = true;
        }

        /// <summary>
        /// Called during deserialization to set navigation properties
        /// with the correct instance references.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Binds the deserialized tracker to this instance, then enables tracking so edits made
            // after deserialization are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region update lock

        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled holds the tracking flag
        /// saved by the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Locks the this instance until <see cref="EndUpdate"/> called.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // The post-increment means only the call that finds the count at 0 saves the flag and
            // stops tracking. Example: Begin, Begin, End, End stops tracking on the first Begin
            // and restores it on the second End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Unlocks the this instance if <see cref="BeginUpdate"/> was called before
        ///  .
        /// </summary>
        public virtual void EndUpdate()
        {
            // The pre-decrement restores the saved flag only when the count returns to 0; an
            // EndUpdate without a matching BeginUpdate makes the count negative, and IsLockUpdate
            // then reads true.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate { get { return lockUpdate != 0; } }

        #endregion
    }

    #region SysCodeItemComparer

    /// <summary>
    /// Two rows are equal when data group, code and language all match; primary key, texts and
    /// sequence number are ignored.
    /// </summary>
    public class SysCodeItemComparer : IEqualityComparer<SysCodeItem>
    {
        #region IEqualityComparer<SysCode> Members

        public bool Equals(SysCodeItem x, SysCodeItem y)
        {
            return x.DataGroup == y.DataGroup
                && x.Code == y.Code
                && x.Language == y.Language;
        }

        public int GetHashCode(SysCodeItem obj)
        {
            if (obj == null)
                return 0;

            // Combines the same three fields that Equals compares, so equal rows hash alike; null
            // strings count as empty and a missing code adds 0. Example: code 7 adds 7 to the sum
            // of the two string hashes. The sum wraps on overflow in an unchecked context.
            return (obj.DataGroup ?? string.Empty).GetHashCode()
                + (obj.Language ?? string.Empty).GetHashCode()
                + obj.Code.GetValueOrDefault();
        }

        #endregion
    }
    #endregion

    #region SysCodeSequentialNumberAscendingComparer

    /// <summary>
    /// Orders null rows first, then rows without a SequentialNumber, then numbered rows in
    /// ascending order. Example: numbers 3, null and 1 sort to null, 1, 3.
    /// </summary>
    public class SysCodeSequentialNumberAscendingComparer : IComparer<SysCodeItem>
    {
        public int Compare(SysCodeItem x, SysCodeItem y)
        {
            if (x == null)
            {
                if (y == null)
                    return 0;
                
                return -1;
            }

            if (y == null)
                return 1;

            if (x.SequentialNumber == null)
            {
                if (y.SequentialNumber == null)
                    return 0;

                return -1;
            }

            if (y.SequentialNumber == null)
                return 1;

            if (x.SequentialNumber < y.SequentialNumber)
                return -1;

            if (x.SequentialNumber > y.SequentialNumber)
                return 1;

            return 0;
        }
    }
    #endregion
}
