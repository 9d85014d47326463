/*
 * Holds one product group row as a change-tracked entity. Each mapped property setter skips equal
 * values, raises PropertyChanging, stores the old value in the ObjectChangeTracker, assigns, then
 * raises PropertyChanged, which also moves the tracker to Modified. The key property
 * ProductGroupID records no original value and refuses changes while tracking is on unless the
 * item is Added. Serialization hooks drop navigation-object originals before writing and re-enable
 * tracking after reading. BeginUpdate and EndUpdate nest to pause tracking over a batch of
 * changes.
 */
using System.Runtime.Serialization;
// using ZENSANIA.DataTransfer.Core;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups
{
    /// <summary>
    /// Object representation of the database table Stamm_ProdGrp
    /// </summary>
    [IsScriptRelevant, DataContract, DatabaseTableMapping("STAMM_PRODGRP")]
    public class ProductGroupItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Members

        /// <summary>
        /// These text fields carry no DatabaseFieldMapping. Their setters still record an original
        /// value and call SendPropertyChanged, so setting one marks the item Modified, but unlike
        /// the mapped properties they raise no PropertyChanging.
        /// </summary>
        private string _BusinessFieldText;
        [DataMember]
        public string BusinessFieldText
        {
            get => _BusinessFieldText;
            set
            {
                // Assigning the current value does nothing: no original is recorded and the state
                // does not change.
                if (_BusinessFieldText != value)
                {
                    // The original must be recorded before the assignment, because the old value
                    // is lost once the field is overwritten.
                    ChangeTracker.RecordOriginalValue("BusinessFieldText", _BusinessFieldText);
                    _BusinessFieldText = value;
                    SendPropertyChanged("BusinessFieldText");
                }
            }
        }

        private string _MainProductGroupText;
        [DataMember]
        public string MainProductGroupText
        {
            get => _MainProductGroupText;
            set
            {
                if (_MainProductGroupText != value)
                {
                    ChangeTracker.RecordOriginalValue("MainProductGroupText", _MainProductGroupText);
                    _MainProductGroupText = value;
                    SendPropertyChanged("MainProductGroupText");
                }
            }
        }

        private string _ProductGroupText;
        [DataMember]
        public string ProductGroupText
        {
            get => _ProductGroupText;
            set
            {
                if (_ProductGroupText != value)
                {
                    ChangeTracker.RecordOriginalValue("ProductGroupText", _ProductGroupText);
                    _ProductGroupText = value;
                    SendPropertyChanged("ProductGroupText");
                }
            }
        }
        #endregion

        #region Constructors

        public ProductGroupItem()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor; the repository is only stored and may be null,
        /// which is also its value after the parameterless constructor.
        /// </summary>
        public ProductGroupItem(IProductGroupsRepository productGroupsRepository) : this()
        {
            this.productGroupsRepository = productGroupsRepository;
        }

        private IProductGroupsRepository productGroupsRepository;
        public IProductGroupsRepository ProductGroupsRepository
        {
            get { return productGroupsRepository; }
            set { productGroupsRepository = value; }
        }
        #endregion

        #region Primitive Properties

        /// <summary>
        /// The public backing field repeats the key mapping of the property. Writing the field
        /// directly skips the key check, the tracking and the notifications.
        /// </summary>
        [DatabaseFieldMapping(IsPrimaryKey = true, DbField = "STAMM_PRODGRP_ID")]
        public Guid _ProductGroupID;
        [DataMember, DatabaseFieldMapping(IsPrimaryKey = true, DbField = "STAMM_PRODGRP_ID")]
        public Guid ProductGroupID
        {
            get => _ProductGroupID;
            set
            {
                // For the key, setting an equal Guid returns before the state check, so
                // re-assigning the same key never throws.
                if (_ProductGroupID != value)
                {
                    SendPropertyChanging("ProductGroupID");
                    // Key changes are allowed only while tracking is off or the item is Added. For
                    // example, an Unchanged item with tracking enabled throws here, while a new
                    // Added item, or an item inside BeginUpdate, takes the new key. No original
                    // value is kept for the key.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException("The property 'ProductGroupID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    _ProductGroupID = value;
                    SendPropertyChanged("ProductGroupID");
                }
            }
        }

        /// <summary>
        /// Like every public underscore field here, writing it directly skips change tracking and
        /// notifications; only the property setter records and notifies.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? _BusinessField;
        [DataMember, DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? BusinessField
        {
            get => _BusinessField;

            set
            {
                if (_BusinessField != value)
                {
                    // Order in every tracked setter: PropertyChanging, record the original,
                    // assign, PropertyChanged. Listeners on PropertyChanging therefore still see
                    // the old value.
                    this.SendPropertyChanging("BusinessField");
                    this.ChangeTracker.RecordOriginalValue("BusinessField", this._BusinessField);
                    _BusinessField = value;
                    this.SendPropertyChanged("BusinessField");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;
        [DataMember, DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get => _SequentialNumber;

            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "PRODGRPMAIN")]
        public int? _MainProductGroup;
        [DataMember, DatabaseFieldMapping(DbField = "PRODGRPMAIN")]
        public int? MainProductGroup
        {
            get => _MainProductGroup;

            set
            {
                if (_MainProductGroup != value)
                {
                    this.SendPropertyChanging("MainProductGroup");
                    this.ChangeTracker.RecordOriginalValue("MainProductGroup", this._MainProductGroup);
                    _MainProductGroup = value;
                    this.SendPropertyChanged("MainProductGroup");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "PRODGRP")]
        public int? _ProductGroup;
        [DataMember, DatabaseFieldMapping(DbField = "PRODGRP")]
        public int? ProductGroup
        {
            get => _ProductGroup;

            set
            {
                if (_ProductGroup != value)
                {
                    this.SendPropertyChanging("ProductGroup");
                    this.ChangeTracker.RecordOriginalValue("ProductGroup", this._ProductGroup);
                    _ProductGroup = value;
                    this.SendPropertyChanged("ProductGroup");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;

            set
            {
                if (_CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    _CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DataMember, DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;

            set
            {
                if (_ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    _ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DataMember, DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get => _Creator;

            set
            {
                if (_Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    _Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DataMember, DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get => _Modifier;

            set
            {
                if (_Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    _Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// CreatorName and ModifierName carry no field mapping, yet they are serialized and
        /// change-tracked like the mapped columns.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get => _CreatorName;

            set
            {
                if (_CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    _CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

        public string _ModifierName;
        [DataMember]
        public string ModifierName
        {
            get => _ModifierName;

            set
            {
                if (_ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    _ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The navigation collection is compared by reference, so a different instance with the
        /// same content still counts as a change. No original value is recorded for it.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements _Elements;
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements Elements
        {
            get => _Elements;

            set
            {
                if (!ReferenceEquals(_Elements, value))
                {
                    this.SendPropertyChanging("Elements");
                    this._Elements = value;
                    // Uses the navigation notifier, so replacing Elements leaves the tracker state
                    // untouched.
                    this.SendNavigationPropertyChanged("Elements");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChanged += value;

            remove => _propertyChanged -= value;
        }

        /// <summary>
        /// The backing object for the event PropertyChanged
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Raises a change notification indicating the property has been changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed.</param>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // State transition: Unchanged or Modified becomes Modified, while Added and Deleted
            // are kept so a new or removed row is not turned into an update.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises a change notification indicating the navigation property has been changed.
        /// </summary>
        /// <param name="propertyName">The name of the navigation property that was changed.</param>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            // Unlike SendPropertyChanged, this only notifies and never changes the tracker state.
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add => _propertyChanging += value;

            remove => _propertyChanging -= value;
        }

        /// <summary>
        /// The backing object for the PropertyChanging event
        /// </summary>
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raises a change notification indicating that a property value is changing.
        /// </summary>
        /// <param name="propertyName">The name of the property that was changed.</param>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            // Called by each setter except the four text properties.
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region ChangeTracking

        /// <summary>
        /// Serialized with Order 1000, so it is written after the data members with lower order.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember(Order=1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access. Any setter call therefore creates a tracker if
                // none exists.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // When the tracker is replaced, the handler moves from the old tracker to the new
                // one, so only the current tracker is wired to this item.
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

        #region ComplexTypes

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Returning here avoids the getter creating a tracker just to serialize it.
            if (_changeTracker == null)
                return;

            // Originals whose value is itself a tracked object are removed, so the serialized
            // tracker carries only scalar originals. ToList is needed because removing keys while
            // enumerating the dictionary would throw.
            var originalNavigationProperties = ChangeTracker.OriginalValues.Where(
                p => p.Value is IObjectWithChangeTracker).ToList();

            originalNavigationProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x.Key));
        }
        #endregion

        #region Additional Properties
        /// <summary>
        /// This property gets set to true when the object is
        /// deserialized. This allows us to differentiate between
        /// newly craeted objects and ones that were deserialized,
        /// and thus already exist in the database.
        /// </summary>
        protected bool IsDeserializing { get; private set; }


        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read; the flag stays true while the serializer fills the
            // properties.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Re-points the deserialized tracker at this instance, clears the flag and turns
            // tracking on, so changes made after reading are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Update Lock

        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled keeps the tracking flag
        /// seen at the outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the flag and calls StopTracking. Trace: two
            // BeginUpdate calls take the count 0 to 1 (save and stop) and 1 to 2 (nothing).
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Only the call that brings the count back to 0 restores the saved flag. Continuing
            // the trace, EndUpdate goes 2 to 1 with no effect, then 1 to 0 and restores tracking
            // as it was before the first BeginUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is not yet matched by an EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }
        #endregion
    }
}
