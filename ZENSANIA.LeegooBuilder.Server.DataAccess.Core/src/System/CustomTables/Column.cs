/*
 * Describes one column of a table: its position, name, SQL data type, length, scale, null rule and
 * primary-key flag, with change tracking around every edit. Each tracked setter first records the
 * old value in ChangeTracker, then updates the field, then calls SendPropertyChanged, which marks
 * the object Modified and raises PropertyChanged. Setting ColumnDataType also resets ColumnLength
 * and ColumnScale through their own setters, so one type change can produce up to three tracked
 * changes. The type, length and scale together drive three outputs: a display string, a CLR type,
 * and the SQL text written by WriteSql. BeginUpdate and EndUpdate nest to pause tracking, and the
 * serialization callbacks trim and restore the tracker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    /// <summary>
    /// Only members marked DataMember are serialized. ColumnDataTypeString is not one of them, so
    /// on a deserialized column it stays null until it is assigned, and DataType then returns null.
    /// </summary>
    [DataContract]
    public class Column : IObjectWithChangeTracker, INotifyPropertyChanged, ICloneable, INotifyDataErrorInfo
    {

        #region Primitive Properties

        [DataMember]
        public int SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
                // When the same value is assigned, nothing is recorded, the state is left alone
                // and no notification is raised.
                if (_SequentialNumber != value)
                {
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }
        /// <summary>
        /// The backing field is public, so writing it directly skips the original-value record, the
        /// Modified state and the notification.
        /// </summary>
        public int _SequentialNumber;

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
        /// Writing this public field directly skips tracking and notification in the same way.
        /// </summary>
        public string _ColumnName;

        [DataMember]
        public CustomTableColumnDataType? ColumnDataType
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

                    // Clearing the type resets both length and scale to 0, so the last type's size
                    // does not carry over to the next one.
                    if (value == null)
                    {
                        ColumnLength = 0;
                        ColumnScale = 0;
                    }
                    else
                    {
                        // Each type gets a starting length. For example, choosing NVarChar gives
                        // ColumnLength 50 and ColumnScale 0, and the display string then reads
                        // "nvarchar(50)" when ColumnDataTypeString is "nvarchar".
                        switch (value)
                        {
                            case CustomTableColumnDataType.NChar:
                                ColumnLength = 10;
                                ColumnScale = 0;
                                break;
                            case CustomTableColumnDataType.NVarChar:
                            case CustomTableColumnDataType.VarChar:
                            case CustomTableColumnDataType.Binary:
                                ColumnLength = 50;
                                ColumnScale = 0;
                                break;
                            case CustomTableColumnDataType.VarBinary:
                                // A length of -1 is written as "MAX" by both
                                // ColumnDataTypeDisplayString and WriteSql.
                                ColumnLength = -1;
                                ColumnScale = 0;
                                break;
                            case CustomTableColumnDataType.Numeric:
                                ColumnLength = 18;
                                ColumnScale = 0;
                                break;
                            case CustomTableColumnDataType.Char:
                                ColumnLength = 10;
                                ColumnScale = 0;
                                break;
                            case CustomTableColumnDataType.DateTime2:
                            case CustomTableColumnDataType.Datetimeoffset:
                            case CustomTableColumnDataType.Time:
                                ColumnLength = 7;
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
        }
        CustomTableColumnDataType? _ColumnDataType;

        public string ColumnDataTypeString
        {
            get
            {
                return _ColumnDataTypeString;
            }
            set
            {
                // The enum is assigned before the raw string is stored, so the length and scale
                // are already reset when the string changes. There is no equality check here, so
                // assigning the same text still raises a notification, which marks the object
                // Modified.
                ColumnDataType = CoreConstants.ToColumnDataType(value);
                _ColumnDataTypeString = value;
                SendPropertyChanged("ColumnDataTypeString");
            }
        }
        string _ColumnDataTypeString;

        public string ColumnDataTypeDisplayString
        {
            get
            {
                // The character and binary types show their length; for example, VarBinary with
                // length -1 shows as "varbinary(MAX)" when the string is "varbinary".
                if (ColumnDataType == CustomTableColumnDataType.NChar
                    || ColumnDataType == CustomTableColumnDataType.NVarChar
                    || ColumnDataType == CustomTableColumnDataType.Char
                    || ColumnDataType == CustomTableColumnDataType.VarChar
                    || ColumnDataType == CustomTableColumnDataType.Binary
                    || ColumnDataType == CustomTableColumnDataType.VarBinary
                   )
                {
                    return string.Format(global::System.Globalization.CultureInfo.InvariantCulture,
                        "{0}({1})", ColumnDataTypeString, (ColumnLength == -1 ? "MAX" : ColumnLength.ToString()));
                }
                else if (ColumnDataType == CustomTableColumnDataType.DateTime2
                        || ColumnDataType == CustomTableColumnDataType.Datetimeoffset
                        || ColumnDataType == CustomTableColumnDataType.Time
                       )
                {
                    // This branch has no -1 check, so the length is always printed as a number.
                    return string.Format(global::System.Globalization.CultureInfo.InvariantCulture,
                        "{0}({1})", ColumnDataTypeString, ColumnLength);
                }
                else if (ColumnDataType == CustomTableColumnDataType.Numeric)
                {
                    // Numeric shows precision and scale with no space, for example
                    // "numeric(18,2)". WriteSql puts a space after the comma.
                    return string.Format(global::System.Globalization.CultureInfo.InvariantCulture,
                       "{0}({1},{2})", ColumnDataTypeString, ColumnLength, ColumnScale);
                }
                else
                {
                    return string.Format(global::System.Globalization.CultureInfo.InvariantCulture,
                       "{0}", ColumnDataTypeString);
                }
            }
        }

        public Type DataType
        {
            get
            {
                Type result = null;
                // The match is exact and case-sensitive. For example, "int" with AllowNulls true
                // gives int?, while "INT" falls through to null.
                switch (ColumnDataTypeString)
                {
                    case "nvarchar":
                    case "varchar":
                    case "text":
                    case "ntext":
                        result = typeof(string);
                        break;
                    case "char":
                    case "nchar":
                        result = AllowNulls ? typeof(char?) : typeof(char);
                        break;
                    case "int":
                        result = AllowNulls ? typeof(int?) : typeof(int);
                        break;
                    case "bigint":
                        result = AllowNulls ? typeof(long?) : typeof(long);
                        break;
                    case "smallint":
                        result = AllowNulls ? typeof(short?) : typeof(short);
                        break;
                    case "tinyint":
                        result = AllowNulls ? typeof(byte?) : typeof(byte);
                        break;
                    case "uniqueidentifier":
                        result = AllowNulls ? typeof(Guid?) : typeof(Guid);
                        break;
                    case "real":
                        result = AllowNulls ? typeof(float?) : typeof(float);
                        break;
                    case "numeric":
                        result = AllowNulls ? typeof(decimal?) : typeof(decimal);
                        break;
                    case "float":
                        result = AllowNulls ? typeof(double?) : typeof(double);
                        break;
                    case "datetime":
                    case "date":
                    case "datetime2":
                    case "smalldatetime":
                        result = AllowNulls ? typeof(DateTime?) : typeof(DateTime);
                        break;
                    case "datetimeoffset":
                        result = AllowNulls ? typeof(DateTimeOffset?) : typeof(DateTimeOffset);
                        break;
                    case "image":
                    case "binary":
                    case "varbinary":
                        // Strings and byte arrays are reference types, so they are never wrapped
                        // in Nullable whatever AllowNulls says.
                        result = typeof(byte[]);
                        break;
                    case "bit":
                        result = AllowNulls ? typeof(bool?) : typeof(bool);
                        break;
                    case "time":
                        result = AllowNulls ? typeof(TimeSpan?) : typeof(TimeSpan);
                        break;
                    // For any unlisted string the result is null. ToDataTable passes this value
                    // straight into a DataColumn.
                    default:
                        break;
                }
                return result;
            }
        }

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
        private int _ColumnLength;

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
        private int _ColumnScale;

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
        public bool _AllowNulls;

        [DataMember]
        public bool IsPrimaryKey
        {
            get
            {
                return _IsPrimaryKey;
            }
            set
            {
                // Unlike the other tracked setters, this one records no original value. It also
                // raises Predefined, because that property reads this flag.
                if (_IsPrimaryKey != value)
                {
                    _IsPrimaryKey = value;
                    SendPropertyChanged("IsPrimaryKey");
                    SendPropertyChanged("Predefined");
                }
            }
        }
        public bool _IsPrimaryKey;

        public bool Predefined
        {
            get
            {
                return IsPrimaryKey;
            }
        }

        /// <summary>
        /// This class never raises the event; it exists to satisfy INotifyDataErrorInfo.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// The settable lowercase property and the interface's read-only HasErrors read the same
        /// field. Only the lowercase one raises a notification.
        /// </summary>
        [IgnoreDataMember]
        public bool hasErrors
        {
            get
            {
                return _hasErrors;
            }
            set
            {
                if (_hasErrors != value)
                {
                    _hasErrors = value;
                    SendPropertyChanged("hasErrors");
                }
            }
        }

        public bool _hasErrors;

        public IEnumerable GetErrors(string propertyName)
        {
            // Returns null for every property name, so bound views get no per-property error list.
            return null;
        }

        public bool HasErrors
        {
            get
            {
                return _hasErrors;
            }
        }

        #endregion

        /// <summary>
        /// Writes one column definition such as "[Price] [numeric](18, 2) NOT NULL". A "]" is
        /// doubled inside the brackets. Only the character and binary types and Numeric get a size,
        /// so the other sized types fall back to the server default.
        /// </summary>
        public void WriteSql(global::System.Text.StringBuilder builder)
        {
            // A "]" inside the name is doubled so the name stays inside one pair of brackets; a
            // null name writes "[]".
            builder.AppendFormat("[{0}]", ColumnName?.Replace("]", "]]"));

            string datatype = string.Format("[{0}]", ColumnDataTypeString?.Replace("]", "]]"));
            if (ColumnDataType == CustomTableColumnDataType.NChar
                || ColumnDataType == CustomTableColumnDataType.NVarChar
                || ColumnDataType == CustomTableColumnDataType.Char
                || ColumnDataType == CustomTableColumnDataType.VarChar
                || ColumnDataType == CustomTableColumnDataType.Binary
                || ColumnDataType == CustomTableColumnDataType.VarBinary)
            {
                // For example, NVarChar with length -1 produces "[nvarchar](MAX)" when the string
                // is "nvarchar".
                datatype += string.Format("({0})", (ColumnLength == -1 ? "MAX" : ColumnLength.ToString()));
            }
            else if (ColumnDataType == CustomTableColumnDataType.Numeric)
            {
                datatype += string.Format("({0}, {1})", ColumnLength, ColumnScale);
            }
            builder.AppendFormat(" {0}", datatype);
            builder.Append(AllowNulls ? " NULL" : " NOT NULL");
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Subscriptions are forwarded to a private event that only SendPropertyChanged raises.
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

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Every notified change, including hasErrors and IsPrimaryKey, moves the state to
            // Modified. Added and Deleted are kept, so a new or removed object does not turn into
            // a plain modified one.
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Order 1000 places the tracker after the other data members in the serialized order.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created lazily on first access, and its state-changing event is
                // hooked at that point.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is removed from the old tracker before it is replaced, so the old
                // tracker no longer calls into this object.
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
        private ObjectChangeTracker _changeTracker;

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // A tracker that was never created has no original values to trim.
            if (_changeTracker == null)
            {
                return;
            }

            var originalValuesToRemove = new List<string>();

            // Keys are collected first and removed afterwards, so OriginalValues is not changed
            // while it is being enumerated. Only entries whose value is itself a tracked object
            // are dropped.
            foreach (var originalValueRecord in ChangeTracker.OriginalValues)
            {
                if (originalValueRecord.Value is IObjectWithChangeTracker)
                {
                    originalValuesToRemove.Add(originalValueRecord.Key);
                }
            }

            originalValuesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // This uses the tracker read from the data, points it back at this instance, and turns
            // tracking on whatever its state was before.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the current tracking flag and stops tracking. For
            // example, two nested BeginUpdate calls raise the counter to 2, and tracking resumes
            // only when it falls back to 0.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        public virtual void EndUpdate()
        {
            // The flag saved by the outermost BeginUpdate is restored only when the count reaches
            // 0, so each BeginUpdate needs a matching EndUpdate.
            if (--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion

        public object Clone()
        {
            // Backing fields are copied directly, so no setter runs on the copy: no original
            // values are recorded, no notifications are raised, and the length is not reset by the
            // ColumnDataType setter. The copy gets its own fresh tracker, and its changes are then
            // accepted.
            Column newColumn = new Column();
            newColumn._ColumnName = ColumnName;
            newColumn._SequentialNumber = SequentialNumber;
            newColumn._ColumnDataType = ColumnDataType;
            newColumn._ColumnDataTypeString = _ColumnDataTypeString;
            newColumn._ColumnLength = ColumnLength;
            newColumn._ColumnScale = ColumnScale;
            newColumn._AllowNulls = AllowNulls;
            newColumn._IsPrimaryKey = IsPrimaryKey;
            ObjectChangeTrackerExtensions.AcceptChanges(newColumn);

            return newColumn;
        }
    }
}
