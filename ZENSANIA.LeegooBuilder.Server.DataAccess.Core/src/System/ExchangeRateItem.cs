/*
 * A change-tracked exchange-rate record whose public fields map to database columns and whose
 * properties wrap those fields. Every scalar setter runs the same sequence. It raises
 * PropertyChanging, records the old value in the lazily created ObjectChangeTracker, stores the
 * new value, then raises PropertyChanged, which also moves the tracker to Modified unless the item
 * is Added or Deleted. An item can hold a nested ExchangeRates collection, and changing its
 * DateFrom or DateTo pushes the new date down to every nested item, except while the serializer is
 * filling the object. BeginUpdate and EndUpdate bracket batches of changes with change tracking
 * switched off, and the serialization hooks trim the tracker before writing and switch tracking
 * back on after reading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("SYS_WAEHRUNGSKURSE")]
    public class ExchangeRateItem : object, ICloneable, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Fields

        /// <summary>
        /// Optional nested collection of items; OnDateFromChanged and OnDateToChanged keep its
        /// items' dates equal to this item's dates.
        /// </summary>
        private ExchangeRates _ExchangeRates;
        /// <summary>
        /// The opposite rates and the two copy dates carry no column mapping attribute, unlike the
        /// public fields below, and travel only through their DataMember properties.
        /// </summary>
        private double? _OppositeExchangeRate;
        private double? _OppositeExchangeRate1;
        private double? _OppositeExchangeRate2;
        private double? _OppositeExchangeRate3;
        /// <summary>
        /// ExchangeRates.CopyRange sets these to the source item's original range; IsCopy is true
        /// only while both hold a value.
        /// </summary>
        private DateTime? _DateFrom_Copy;
        private DateTime? _DateTo_Copy;
        private IExchangeRatesRepository exchangeRatesRepository;

        /// <summary>
        /// Each public field repeats the column mapping of its property; assigning a field directly
        /// skips change notification and original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_WAEHRUNGSKURSE_ID", IsPrimaryKey = true)]
        public Guid _ExchangeRateID;
        [DatabaseFieldMapping(DbField = "DATUMVON")]
        public DateTime? _DateFrom;
        [DatabaseFieldMapping(DbField = "DATUMBIS")]
        public DateTime? _DateTo;
        [DatabaseFieldMapping(DbField = "CURBASIS")]
        [DatabaseFieldSize(5)]
        public string _SourceCurrency;
        [DatabaseFieldMapping(DbField = "CURZIEL")]
        [DatabaseFieldSize(5)]
        public string _DestinationCurrency;
        [DatabaseFieldMapping(DbField = "KURS")]
        public double? _ExchangeRate;
        [DatabaseFieldMapping(DbField = "KURS1")]
        public double? _ExchangeRate1;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DatabaseFieldMapping(DbField = "KURS2")]
        public double? _ExchangeRate2;
        [DatabaseFieldMapping(DbField = "KURS3")]
        public double? _ExchangeRate3;
        /// <summary>
        /// CreatorName and ModifierName have no column mapping, unlike the Creator and Modifier
        /// IDs.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; oldChangeTrackingEnabled keeps the tracking setting
        /// seen at depth zero so the outermost EndUpdate can restore it.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        #endregion

        /// <summary>
        /// Builds a detached copy of the rate values only: the source ID is not taken over, and the
        /// audit fields, names, copy dates and nested ExchangeRates are not copied, which is why
        /// CopyRange clones the nested collection itself. Each non-null value passes through a
        /// property setter, so it goes through the copy's own change tracker.
        /// </summary>
        public object Clone()
        {
            return new ExchangeRateItem()
            {
                ExchangeRateID = Guid.Empty,
                DateFrom = this.DateFrom,
                DateTo = this.DateTo,
                SourceCurrency = this.SourceCurrency,
                DestinationCurrency = this.DestinationCurrency,
                ExchangeRate = this.ExchangeRate,
                ExchangeRate1 = this.ExchangeRate1,
                OppositeExchangeRate = this.OppositeExchangeRate,
                OppositeExchangeRate1 = this.OppositeExchangeRate1,
                ExchangeRate2 = this.ExchangeRate2,
                ExchangeRate3 = this.ExchangeRate3,
                OppositeExchangeRate2 = this.OppositeExchangeRate2,
                OppositeExchangeRate3 = this.OppositeExchangeRate3
            };
        }

        #region Navigation Properties

        [DataMember]
        public virtual ExchangeRates ExchangeRates
        {
            get { return _ExchangeRates; }
            set
            {
                // Compared by reference, so an equal but distinct collection still counts as a
                // change; unlike the scalar setters, no original value is recorded and
                // SendNavigationPropertyChanged leaves the tracker state untouched.
                if (!ReferenceEquals(_ExchangeRates, value))
                {
                    SendPropertyChanging("ExchangeRates");
                    _ExchangeRates = value;
                    SendNavigationPropertyChanged("ExchangeRates");
                }
            }
        }

        #endregion

        #region Simple Properties
        [DataMember]
        public double? OppositeExchangeRate
        {
            get { return _OppositeExchangeRate; }
            set
            {
                // Lifted nullable comparison: assigning null over null is no change and raises
                // nothing, while assigning 0 over null is a change.
                if (_OppositeExchangeRate != value)
                {
                    SendPropertyChanging("OppositeExchangeRate");
                    // The recorded value is the old one, so this call must stay after
                    // PropertyChanging and ahead of the assignment.
                    ChangeTracker.RecordOriginalValue("OppositeExchangeRate", _OppositeExchangeRate);
                    _OppositeExchangeRate = value;
                    SendPropertyChanged("OppositeExchangeRate");
                }
            }
        }
        [DataMember]
        public double? OppositeExchangeRate1
        {
            get { return _OppositeExchangeRate1; }
            set
            {
                if (_OppositeExchangeRate1 != value)
                {
                    SendPropertyChanging("OppositeExchangeRate1");
                    ChangeTracker.RecordOriginalValue("OppositeExchangeRate1", _OppositeExchangeRate1);
                    _OppositeExchangeRate1 = value;
                    SendPropertyChanged("OppositeExchangeRate1");
                }
            }
        }
        [DataMember]
        public double? OppositeExchangeRate2
        {
            get { return _OppositeExchangeRate2; }
            set
            {
                if (_OppositeExchangeRate2 != value)
                {
                    SendPropertyChanging("OppositeExchangeRate2");
                    ChangeTracker.RecordOriginalValue("OppositeExchangeRate2", _OppositeExchangeRate2);
                    _OppositeExchangeRate2 = value;
                    SendPropertyChanged("OppositeExchangeRate2");
                }
            }
        }
        [DataMember]
        public double? OppositeExchangeRate3
        {
            get { return _OppositeExchangeRate3; }
            set
            {
                if (_OppositeExchangeRate3 != value)
                {
                    SendPropertyChanging("OppositeExchangeRate3");
                    ChangeTracker.RecordOriginalValue("OppositeExchangeRate3", _OppositeExchangeRate3);
                    _OppositeExchangeRate3 = value;
                    SendPropertyChanged("OppositeExchangeRate3");
                }
            }
        }
        [DataMember]
        public DateTime? DateFrom_Copy
        {
            get { return _DateFrom_Copy; }
            set
            {
                if (_DateFrom_Copy != value)
                {
                    SendPropertyChanging("DateFrom_Copy");
                    ChangeTracker.RecordOriginalValue("DateFrom_Copy", _DateFrom_Copy);
                    _DateFrom_Copy = value;
                    SendPropertyChanged("DateFrom_Copy");
                }
            }
        }
        [DataMember]
        public DateTime? DateTo_Copy
        {
            get { return _DateTo_Copy; }
            set
            {
                if (_DateTo_Copy != value)
                {
                    SendPropertyChanging("DateTo_Copy");
                    ChangeTracker.RecordOriginalValue("DateTo_Copy", _DateTo_Copy);
                    _DateTo_Copy = value;
                    SendPropertyChanged("DateTo_Copy");
                }
            }
        }
        #endregion

        public bool IsCopy
        {
            // Both copy dates must be set; one date alone does not mark the item as a copy.
            get { return DateFrom_Copy != null && DateTo_Copy != null; }
        }

        /// <summary>
        /// Clears both copy dates with tracking suspended; EndUpdate restores the tracking setting
        /// in effect before the call, or the outer block does if one is already open.
        /// </summary>
        public void ResetCopy()
        {
            this.BeginUpdate();
            this.DateFrom_Copy = null;
            this.DateTo_Copy = null;
            this.EndUpdate();
        }

        public bool IsActualRate
        {
            // Lifted comparisons make the result false when either date is null. DateTime.Today is
            // midnight, so a DateFrom of today at 09:00 is not actual until tomorrow, while a
            // DateTo of today at any time still counts.
            get { return DateFrom <= DateTime.Today && DateTo >= DateTime.Today; }
        }

        public DateTime? DateFromMinusDay
        {
            // Requires DateFrom to have a value. The time of day is dropped first, so a DateFrom
            // of today at 15:30 gives yesterday at midnight; CopyRange uses this to end the
            // previous range the day before a new one starts.
            get { return DateFrom.Value.Date.AddDays(-1); }
        }

        /// <summary>
        /// Leaves the repository null; the second constructor or the ExchangeRatesRepository
        /// property supplies one.
        /// </summary>
        public ExchangeRateItem() { }
        public ExchangeRateItem(IExchangeRatesRepository exchangeRatesRepository) : this()
        {
            this.exchangeRatesRepository = exchangeRatesRepository;
        }

        public IExchangeRatesRepository ExchangeRatesRepository
        {
            get { return exchangeRatesRepository; }
            set { exchangeRatesRepository = value; }
        }

        #region Scalar Properties

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_WAEHRUNGSKURSE_ID", IsPrimaryKey = true)]
        public Guid ExchangeRateID
        {
            get { return _ExchangeRateID; }
            set
            {
                if (_ExchangeRateID != value)
                {
                    SendPropertyChanging("ExchangeRateID");
                    // Key changes are rejected while tracking is on, except for Added items;
                    // PropertyChanging has already been raised when this throws, and no original
                    // value is recorded for the key.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ExchangeRateID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ExchangeRateID = value;
                    SendPropertyChanged("ExchangeRateID");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATUMVON")]
        public DateTime? DateFrom
        {
            get { return _DateFrom; }
            set
            {
                if (_DateFrom != value)
                {
                    SendPropertyChanging("DateFrom");
                    ChangeTracker.RecordOriginalValue("DateFrom", _DateFrom);
                    _DateFrom = value;
                    SendPropertyChanged("DateFrom");
                    // Runs after PropertyChanged, so nested items and IsActualRate listeners see
                    // the date that was just stored.
                    OnDateFromChanged();
                }
            }
        }

        private void OnDateFromChanged()
        {
            // Skipped while deserializing, so nested items that were loaded keep their serialized
            // dates instead of being overwritten from this item.
            if (IsDeserializing)
                return;

            if (ExchangeRates != null)
            {
                foreach (ExchangeRateItem item in ExchangeRates)
                {
                    // Each nested item's setter runs its own OnDateFromChanged, so the date flows
                    // down through every level; items that already hold the date raise nothing.
                    item.DateFrom = DateFrom;
                }
            }
            // Raised through SendPropertyChanged, so this also marks the item Modified unless it
            // is Added or Deleted.
            SendPropertyChanged("IsActualRate");
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "DATUMBIS")]
        public DateTime? DateTo
        {
            get { return _DateTo; }
            set
            {
                if (_DateTo != value)
                {
                    SendPropertyChanging("DateTo");
                    ChangeTracker.RecordOriginalValue("DateTo", _DateTo);
                    _DateTo = value;
                    SendPropertyChanged("DateTo");
                    OnDateToChanged();
                }
            }
        }

        /// <summary>
        /// Mirrors OnDateFromChanged for the end date, with the same deserialization guard and the
        /// same recursive push into nested items.
        /// </summary>
        private void OnDateToChanged()
        {
            if (IsDeserializing)
                return;

            if (ExchangeRates != null)
            {
                foreach (ExchangeRateItem item in ExchangeRates)
                {
                    item.DateTo = DateTo;
                }
            }
            SendPropertyChanged("IsActualRate");
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CURBASIS")]
        [DatabaseFieldSize(5)]
        public string SourceCurrency
        {
            get { return _SourceCurrency; }
            set
            {
                if (_SourceCurrency != value)
                {
                    SendPropertyChanging("SourceCurrency");
                    ChangeTracker.RecordOriginalValue("SourceCurrency", _SourceCurrency);
                    _SourceCurrency = value;
                    SendPropertyChanged("SourceCurrency");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CURZIEL")]
        [DatabaseFieldSize(5)]
        public string DestinationCurrency
        {
            get { return _DestinationCurrency; }
            set
            {
                if (_DestinationCurrency != value)
                {
                    SendPropertyChanging("DestinationCurrency");
                    ChangeTracker.RecordOriginalValue("DestinationCurrency", _DestinationCurrency);
                    _DestinationCurrency = value;
                    SendPropertyChanged("DestinationCurrency");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "KURS")]
        public double? ExchangeRate
        {
            get { return _ExchangeRate; }
            set
            {
                if (_ExchangeRate != value)
                {
                    SendPropertyChanging("ExchangeRate");
                    ChangeTracker.RecordOriginalValue("ExchangeRate", _ExchangeRate);
                    _ExchangeRate = value;
                    SendPropertyChanged("ExchangeRate");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "KURS1")]
        public double? ExchangeRate1
        {
            get { return _ExchangeRate1; }
            set
            {
                if (_ExchangeRate1 != value)
                {
                    SendPropertyChanging("ExchangeRate1");
                    ChangeTracker.RecordOriginalValue("ExchangeRate1", _ExchangeRate1);
                    _ExchangeRate1 = value;
                    SendPropertyChanged("ExchangeRate1");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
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
        [DatabaseFieldMapping(DbField = "REC_USER")]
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
        [DatabaseFieldMapping(DbField = "CHG_USER")]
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
        [DatabaseFieldMapping(DbField = "KURS2")]
        public double? ExchangeRate2
        {
            get { return _ExchangeRate2; }
            set
            {
                if (_ExchangeRate2 != value)
                {
                    SendPropertyChanging("ExchangeRate2");
                    ChangeTracker.RecordOriginalValue("ExchangeRate2", _ExchangeRate2);
                    _ExchangeRate2 = value;
                    SendPropertyChanged("ExchangeRate2");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "KURS3")]
        public double? ExchangeRate3
        {
            get { return _ExchangeRate3; }
            set
            {
                if (_ExchangeRate3 != value)
                {
                    SendPropertyChanging("ExchangeRate3");
                    ChangeTracker.RecordOriginalValue("ExchangeRate3", _ExchangeRate3);
                    _ExchangeRate3 = value;
                    SendPropertyChanged("ExchangeRate3");
                }
            }
        }

        [DataMember]
        public string CreatorName
        {
            get { return _CreatorName; }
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

        #endregion
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Unchanged or Modified items become Modified, while Added and Deleted items keep their
        /// state. The state changes before listeners are notified, so handlers already see the new
        /// state.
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
        /// Raises the event without touching the tracker state, so replacing the nested collection
        /// on its own does not mark the item Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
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
        /// <summary>
        /// Order = 1000 places the tracker after the other data members when serializing. The
        /// getter creates the tracker on first use, so the first setter call on a new item creates
        /// it.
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
            set
            {
                // Unhooks the old tracker so a replaced tracker no longer calls into this item,
                // then hooks the new one; assigning null is allowed, and the next getter call
                // creates a fresh tracker.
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
            var newState = e.NewState;
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // An item whose tracker was never created has nothing to trim, and reading
            // ChangeTracker here would create one.
            if (_changeTracker == null)
                return;

            // Original values that are themselves change-tracked objects are dropped before
            // serializing, which leaves only plain values. Keys are collected first because
            // removing inside the foreach would modify the collection being enumerated.
            List<string> ostoDelete = new List<string>();
            foreach (var item in ChangeTracker.OriginalValues)
            {
                if (item.Value is IObjectWithChangeTracker)
                {
                    ostoDelete.Add(item.Key);
                }
            }
            ostoDelete.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so the DateFrom and DateTo setters called by the
            // serializer skip propagation to nested items.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects the serializer to have restored _changeTracker. The tracker is pointed back
            // at this instance before tracking is switched on, so changes made after loading are
            // recorded against this item.
            _changeTracker.Owner = this;
            IsDeserializing = false;

            ChangeTracker.ChangeTrackingEnabled = true;
        }

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the tracking setting and stops tracking. For example,
            // Begin, Begin, End, End moves the counter 0→1→2→1→0, and only the last End restores
            // the saved setting, so calls must be paired.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            // True while any BeginUpdate still lacks its matching EndUpdate.
            get { return lockUpdate != 0; }
        }

        /// <summary>
        /// Midnight at the start of the last representable day; CopyRange uses it as the open end
        /// of a new range. DateMinValue equals DateTime.MinValue, which is already at midnight.
        /// </summary>
        public static readonly DateTime DateMaxValue = DateTime.MaxValue.Date;
        public static readonly DateTime DateMinValue = DateTime.MinValue.Date;
    }
}
