/*
 * Defines one column of a calculation data table as a serializable, change-tracked object and can
 * write that column as an SQL column definition. Most property setters compare the old and new
 * values, record the old value in a lazily created ObjectChangeTracker, and then raise
 * PropertyChanged. Setting the data type also resets length and scale to type defaults through
 * those same setters, so those resets are tracked and announced too. Clone and WCF transport both
 * go through DataContract serialization. Its callbacks strip tracker entries that point at tracked
 * objects before writing, and re-attach the tracker to its owner after reading. BeginUpdate and
 * EndUpdate pause tracking over a nested block of edits.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// Only members marked DataMember travel through serialization. ColumnDataTypeString and
    /// FieldDataType are derived from ColumnDataType and come back on the receiving side without
    /// being sent.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CalculationDataColumnDataType))]
    public class CalculationDataColumn : IObjectWithChangeTracker, INotifyPropertyChanged, IControlFields, IBaseControlFields, INotifyDataErrorInfo, ICloneable
    {
        #region private-Fields

        #region private-Fields primary key

        private int _SequentialNumber;

        #endregion private-Fields primary key

        #region private-Fields sec.column key

        private int _SequentialNumber2;

        #endregion private-Fields sec.column key

        #region private-Fields data column

        /// <summary>
        /// Backing fields for the column definition. Every setter below records the old value
        /// before overwriting it, except the setter for Predefined.
        /// </summary>
        private string _ColumnName;
        private CalculationDataColumnDataType _ColumnDataType;
        private int _ColumnLength;
        private int _ColumnScale;
        private bool _AllowNulls;
        private string _filterRelation;
        private bool _Predefined;

        #endregion private-Fields data column

        /// <summary>
        /// Created on the first read of ChangeTracker, so even the constructor's setters create it.
        /// After deserialization it is replaced as a whole.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        #region private-Helper/WCF-Fields

        /// <summary>
        /// The audit fields are public and carry the database field mapping. Their DataMember
        /// properties further down write through these same fields with tracking.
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
        /// Display names of creator and modifier. No database mapping is attached to these two
        /// fields.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        #endregion private-Helper/WCF-Fields

        #endregion private-Fields

        #region Construction

        /// <summary>
        /// Leaves all fields at their defaults. The tracker is created on the first setter call or
        /// ChangeTracker access.
        /// </summary>
        public CalculationDataColumn()
        {
        }

        /// <summary>
        /// The type is set before length and scale because the ColumnDataType setter overwrites
        /// both with type defaults. Example: ("Price", Numeric, 18, 2, false) first gets 18 and 0
        /// from the type; then length 18 is unchanged and scale becomes 2. In the opposite order,
        /// the scale would end as 0.
        /// </summary>
        public CalculationDataColumn(string fieldName, CalculationDataColumnDataType dataType, int length, int scale, bool allowNulls)
        {
            this.ColumnName = fieldName;
            this.ColumnDataType = dataType;
            this.ColumnLength = length;
            this.ColumnScale = scale;
            this.AllowNulls = allowNulls;
        }

        #endregion Construction

        /// <summary>
        /// Makes a deep copy by writing this object with DataContractSerializer to memory and
        /// reading it back. Only DataMember properties are copied, and the serialization callbacks
        /// run on both objects, so writing also strips entries from this instance's own tracker.
        /// PreserveObjectReferences keeps shared references shared in the copy, and the raised item
        /// limit keeps large graphs copyable.
        /// </summary>
        public object Clone()
        {
            var settings = new DataContractSerializerSettings
            {
                MaxItemsInObjectGraph = Int32.MaxValue,
                IgnoreExtensionDataObject = false,
                PreserveObjectReferences = true
            };            

            var serializer = new DataContractSerializer(typeof(CalculationDataColumn), settings);
            using (var stream = new global::System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // Rewinds so that ReadObject starts at the first written byte.
                stream.Position = 0;
                return serializer.ReadObject(stream);
            }
        }

        #region INotifyDataErrorInfo Members

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public global::System.Collections.IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        public bool HasErrors
        {
            get { return false; }
        }

        #endregion INotifyDataErrorInfo Members

        #region Primitive-Properties

        #region primitive-primary-key-property

        /// <summary>
        /// The key properties raise PropertyChanged but record no original value in the tracker,
        /// unlike the column properties.
        /// </summary>
        [DataMember]
        public int SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
                if (_SequentialNumber != value)
                {
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        #endregion primitive-primary-key-property

        #region primitive-sec-column-key-property

        [DataMember]
        public int SequentialNumber2
        {
            get
            {
                return _SequentialNumber2;
            }
            set
            {
                if (_SequentialNumber2 != value)
                {
                    _SequentialNumber2 = value;
                    SendPropertyChanged("SequentialNumber2");
                }
            }
        }

        #endregion primitive-sec-column-key-property

        #region primitive-data-column-property

        /// <summary>
        /// The setters follow one pattern: skip equal values, record the previous value under the
        /// property name, store the new value, then notify. The recording step reads ChangeTracker
        /// and therefore creates the tracker when none exists yet.
        /// </summary>
        [DataMember]
        public string ColumnName
        {
            get
            {
                return _ColumnName;
            }
            set
            {
                if (_ColumnName != value)
                {
                    ChangeTracker.RecordOriginalValue("ColumnName", _ColumnName);
                    _ColumnName = value;
                    SendPropertyChanged("ColumnName");
                }
            }
        }

        /// <summary>
        /// Changing the type also resets ColumnLength and ColumnScale through their own setters.
        /// Each reset is therefore recorded and raises its own PropertyChanged after the one for
        /// ColumnDataType.
        /// </summary>
        [DataMember]
        public CalculationDataColumnDataType ColumnDataType
        {
            get
            {
                return _ColumnDataType;
            }
            set
            {
                if (_ColumnDataType != value)
                {
                    ChangeTracker.RecordOriginalValue("ColumnDataType", _ColumnDataType);
                    _ColumnDataType = value;
                    SendPropertyChanged("ColumnDataType");

                    // Defaults per type are NChar length 10, NVarChar length 50 and Numeric
                    // precision 18, always with scale 0; every other type gets 0 and 0. Example:
                    // switching a column from Numeric(18, 2) to NVarChar leaves length 50 and
                    // scale 0.
                    switch (value)
                    {
                        case CalculationDataColumnDataType.NChar:
                            ColumnLength = 10;
                            ColumnScale = 0;
                            break;
                        case CalculationDataColumnDataType.NVarChar:
                            ColumnLength = 50;
                            ColumnScale = 0;
                            break;
                        case CalculationDataColumnDataType.Numeric:
                            ColumnLength = 18;
                            ColumnScale = 0;
                            break;
                        default:
                            ColumnLength = 0;
                            ColumnScale = 0;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Gives the text form of the type via EnumToString. Setting it parses the text with
        /// ToCalculationDataColumnDataType and routes the result through ColumnDataType, so length
        /// and scale reset as they do there, and then a change for this property is raised as well.
        /// </summary>
        public String ColumnDataTypeString
        {
            get
            {
                return ColumnDataType.EnumToString();
            }
            set
            {
                ColumnDataType = value.ToCalculationDataColumnDataType().Value;
                SendPropertyChanged("ColumnDataTypeString");
            }
        }

        /// <summary>
        /// Derived on every read from the lower-cased type name and AllowNulls. It has no backing
        /// field and is not serialized.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get { return FieldDataTypeHelper.GetFieldDataType(ColumnDataType.EnumToString().ToLower(), this.AllowNulls); }
        }

        /// <summary>
        /// For NChar and NVarChar this is the character length; for Numeric, WriteSql writes it as
        /// the precision.
        /// </summary>
        [DataMember]
        public int ColumnLength
        {
            get
            {
                return _ColumnLength;
            }
            set
            {
                if (_ColumnLength != value)
                {
                    ChangeTracker.RecordOriginalValue("ColumnLength", _ColumnLength);
                    _ColumnLength = value;
                    SendPropertyChanged("ColumnLength");
                }
            }
        }

        /// <summary>
        /// WriteSql uses the scale only for Numeric columns.
        /// </summary>
        [DataMember]
        public int ColumnScale
        {
            get
            {
                return _ColumnScale;
            }
            set
            {
                if (_ColumnScale != value)
                {
                    ChangeTracker.RecordOriginalValue("ColumnScale", _ColumnScale);
                    _ColumnScale = value;
                    SendPropertyChanged("ColumnScale");
                }
            }
        }

        /// <summary>
        /// Decides NULL or NOT NULL in WriteSql and is also passed into FieldDataType.
        /// </summary>
        [DataMember]
        public bool AllowNulls
        {
            get
            {
                return _AllowNulls;
            }
            set
            {
                if (_AllowNulls != value)
                {
                    ChangeTracker.RecordOriginalValue("AllowNulls", _AllowNulls);
                    _AllowNulls = value;
                    SendPropertyChanged("AllowNulls");
                }
            }
        }

        [DataMember]
        public string FilterRelation
        {
            get
            {
                return _filterRelation;
            }
            set
            {
                if (_filterRelation != value)
                {
                    ChangeTracker.RecordOriginalValue("FilterRelation", _filterRelation);
                    _filterRelation = value;
                    SendPropertyChanged("FilterRelation");
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged but, like the key properties, records no original value.
        /// </summary>
        [DataMember]
        public bool Predefined
        {
            get
            {
                return _Predefined;
            }
            set
            {
                if (_Predefined != value)
                {
                    _Predefined = value;                       
                    SendPropertyChanged("Predefined");
                }
            }
        }
        #endregion primitive-data-column-property

        /// <summary>
        /// Returns the column name. A null name yields an empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}", this.ColumnName);
        }

        #endregion Primitive-Properties

        #region Methods

        /// <summary>
        /// Appends one column definition, e.g. [Price] [numeric](18, 2) NOT NULL; only NChar and
        /// NVarChar get a length, only Numeric gets length and scale, and the name is put between
        /// brackets with any closing bracket in it doubled.
        /// </summary>
        public void WriteSql(StringBuilder builder)
        {
            // A null name is formatted as empty text, which produces [].
            builder.AppendFormat("[{0}]", ColumnName == null ? null : ColumnName.Replace("]", "]]"));
            var asString = "[" + ColumnDataTypeString + "]";
            // Only the character types get a length suffix. Other non-numeric types are written as
            // the bracketed type name alone.
            if (ColumnDataType == CalculationDataColumnDataType.NChar || ColumnDataType == CalculationDataColumnDataType.NVarChar)
            {
                asString += string.Format("({0})", ColumnLength);
            }

            // Example: Numeric with length 18 and scale 2 appends (18, 2).
            if (ColumnDataType == CalculationDataColumnDataType.Numeric)
            {
                asString += string.Format("({0}, {1})", ColumnLength, ColumnScale);
            }
            builder.AppendFormat(" {0}", asString);

            builder.Append(AllowNulls ? " NULL" : " NOT NULL");
        }


        #region INotifyPropertyChanged-Member

        /// <summary>
        /// The public event forwards to a private field-like event so that SendPropertyChanged can
        /// invoke it directly.
        /// </summary>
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
        /// Does nothing when no handler is attached. Setters call it only after storing the new
        /// value, so handlers read the new value.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged-Member

        #region IObjectWithChangeTracker Members

        /// <summary>
        /// Order = 1000 makes the tracker the last member written and read. By then the property
        /// setters have already run during deserialization and lazily created a tracker of their
        /// own, which the deserialized tracker replaces through this setter.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The first access builds a tracker owned by this instance and subscribes the
                // state-change handler.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging +=
                    new EventHandler<ObjectStateChangingEventArgs>(this.HandleObjectStateChanging);
                }
                return _changeTracker;
            }
            // Unsubscribes from the old tracker before subscribing to the new one, so a replaced
            // tracker keeps no handler pointing at this object. Assigning null leaves no tracker
            // until the next read creates a fresh one.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -=
                    new EventHandler<ObjectStateChangingEventArgs>(this.HandleObjectStateChanging);
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging +=
                    new EventHandler<ObjectStateChangingEventArgs>(this.HandleObjectStateChanging);
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #region  ObjectGraphDiff Method

        /// <summary>
        /// Runs before this object is written. Without a tracker there is nothing to strip.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            if (_changeTracker == null)
                return;
            //originalValues cannot include references to IObjectWithChangeTracker instances   
            var list = new global::System.Collections.Generic.List<string>();
            // Keys are collected first and removed afterwards, so OriginalValues is not changed
            // while it is being enumerated.
            foreach (var pair in ChangeTracker.OriginalValues)
            {
                if (pair.Value is IObjectWithChangeTracker)
                {
                    list.Add(pair.Key);
                }
            }
            list.ForEach((x) => ChangeTracker.OriginalValues.Remove(x));
        }

        #endregion  ObjectGraphDiff Method

        #region ObjectGraphDiff Methods to care for cleaning up references and setting change tracker

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks, while the serializer is
        /// filling the members.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }

        /// <summary>
        /// Runs after all members, including ChangeTracker, have been read. The deserialized
        /// tracker gets this object as its owner, and tracking is switched on whatever its state
        /// was before serialization.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            this.IsDeserializing = false;

            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion  // ObjectGraphDiff Methods to care for cleaning up references and setting change tracker
        #endregion IObjectWithChangeTracker Members

        #region BeginUpdate

        /// <summary>
        /// Nested calls share one counter, and only the outermost call saves the current tracking
        /// state and stops tracking. Example: Begin, Begin, End, End moves the counter 0, 1, 2, 1,
        /// 0 and restores tracking only on the last End.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        #endregion BeginUpdate

        #region EndUpdate

        /// <summary>
        /// Restores the state saved by the outermost BeginUpdate once the count returns to zero, so
        /// each call must be paired with a BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--this.lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        #endregion EndUpdate

        #region fields lock update

        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        #endregion fields lock update

        #region IsLockUpdate

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return this.lockUpdate != 0;
            }
        }

        #endregion IsLockUpdate

        #region FOREIGN KEY NAVIGATION PROPERTIES FOR WCF

        #region Control-Felder-Navigations-Properties

        /// <summary>
        /// These audit properties map to the same database fields as the public backing fields
        /// above. They record original values just as the column properties do.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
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
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "CHG_DATE")]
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
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "REC_USER")]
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
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "CHG_USER")]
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
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// Creator of the data set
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
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        /// <summary>
        /// Modifier of the data set
        /// </summary>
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
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        #endregion Control-Felder-Navigations-Properties

        #endregion FOREIGN KEY NAVIGATION PROPERTIES FOR WCF

        #endregion Methods
    }
}
