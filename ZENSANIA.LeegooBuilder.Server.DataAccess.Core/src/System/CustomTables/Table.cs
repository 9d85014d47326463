/*
 * Describes a database table by its name, column list and index list, with change tracking on the
 * name. Create gives a table with empty column and index collections, whereas the parameterless
 * constructor leaves both null. A table whose name starts with the custom prefix counts as custom.
 * CreateOrModifyPrimaryKeyColumn keeps one uniqueidentifier key column named after the table, and
 * Clone deep-copies the columns and indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class Table : IObjectWithChangeTracker, INotifyPropertyChanged, ICloneable
    {
        public const string CustomTablePrefix = "Z_";

        public string _TableName;
        public static Table Create()
        {
            return new Table() { Columns = new Columns(), Indexes = new Indexes() };
        }

        /// <summary>
        /// Needs a table name, because a null TableName throws NullReferenceException. For example,
        /// "Z_Orders" is custom and "Orders" is not.
        /// </summary>
        public bool IsCustomTable { get { return TableName.StartsWith(CustomTablePrefix); } }

        [DataMember]
        public string TableName
        {
            get 
            {
                return _TableName;
            }
            set
            {
                if (_TableName != value)
                {
                    ChangeTracker.RecordOriginalValue("TableName", _TableName);
                    _TableName = value;
                    SendPropertyChanged("TableName");
                }
            }
        }

        /// <summary>
        /// These are plain auto-properties: replacing the collections neither notifies nor touches
        /// the change tracker.
        /// </summary>
        [DataMember]
        public Columns Columns { get; set; }

        [DataMember]
        public Indexes Indexes { get; set; }

        /// <summary>
        /// Finds the primary-key column, or adds one of type uniqueidentifier, then renames it
        /// after the table on every call. For "Z_Orders" the key becomes "Z_Orders_ID", and calling
        /// again after a rename updates it. More than one primary-key column makes SingleOrDefault
        /// throw InvalidOperationException, and null Columns throws as well.
        /// </summary>
        public Column CreateOrModifyPrimaryKeyColumn()
        {
            Column column = this.Columns.Where(x => x.IsPrimaryKey).SingleOrDefault();

            // If the primary key is not alreadey created, create it now
            if (column == null)
            {
                column = new Column() { ColumnDataTypeString = CustomTableColumnDataType.Uniqueidentifier.EnumToString(), IsPrimaryKey = true };
                Columns.Add(column);
            }

            column.ColumnName = TableName + "_ID";
            return column;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // A table that is already Added or Deleted keeps that state, and any other state turns
            // Modified. Reading ChangeTracker creates the tracker if needed.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Ordered last among the data members, so the deserialized tracker replaces any tracker
        /// the TableName setter created lazily while earlier members were read.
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
        } private ObjectChangeTracker _changeTracker;

        #endregion
        #region ChangeTrackingMembers
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            ObjectState newState=e.NewState;
            return;
        }
        #endregion
        #region SerializerMembers

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Only plain original values are kept for serialization. Entries holding
            // change-tracked objects are collected first and removed after the loop, so the
            // enumeration is not disturbed.
            if (_changeTracker != null)
            {
                List<string> removeList = new List<string>();
                foreach (KeyValuePair<string, object> pair in ChangeTracker.OriginalValues)
                {
                    if (pair.Value is IObjectWithChangeTracker)
                    {
                        removeList.Add(pair.Key);
                    }
                }
                removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }


        protected bool IsDeserializing
        {
            get; private set;
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The owner is assigned only after every member has been read, and tracking is then
            // enabled.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion


        #region BeginUpdate And EndUpdate Support
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            // The outermost call saves whether tracking was enabled and stops it. Nested calls
            // only raise the count until the matching EndUpdate brings it back to zero.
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
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        #endregion

        public object Clone()
        {
            Table clone = new Table();
            // The name goes through the property setter, so the clone's tracker records it before
            // AcceptChanges is called. Null collections stay null in the clone.
            clone.TableName = this.TableName;
            if (Columns != null)
                clone.Columns = Columns.Clone() as Columns;
            if (Indexes != null)
                clone.Indexes = Indexes.Clone() as Indexes;
            clone.AcceptChanges();
            return clone;
        }
    }
}
