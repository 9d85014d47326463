/*
 * Describes one database index of a custom table: its name, uniqueness, clustering, primary-key
 * flag and an ordered column list. Setting a property marks the object Modified through a lazily
 * created change tracker, unless it is already Added or Deleted. Name and IsUnique also keep their
 * previous value in the tracker. Serialization hooks strip tracked objects from the recorded
 * original values before writing and assign the tracker's owner after reading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class Index : IObjectWithChangeTracker, INotifyPropertyChanged, ICloneable
    {
        public const string IndexNamePrefix = "IX_";

        public string _Name;
        public bool _IsUnique;

        private bool _IsClustered;

        /// <summary>
        /// The field, not the read-only Columns property, is the data member, so deserialization
        /// restores the list even though the constructor does not run.
        /// </summary>
        [DataMember]
        private ObservableCollection<IndexColumn> _columns;

        private bool _IsPrimaryKey;

        public Index()
        {
            _columns = new ObservableCollection<IndexColumn>();
        }

        #region Name


        [DataMember]
        public string Name
        {
            get  
            { 
                return _Name;
            }
            set
            {
                // Only a real change records the old name and notifies, so assigning the same
                // value leaves the tracker state untouched.
                if (_Name != value)
                {
                    ChangeTracker.RecordOriginalValue("Name", _Name);
                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }

        #endregion

        #region IsUnique


        [DataMember]
        public bool IsUnique
        {
            get 
            {
                return _IsUnique;
            }
            set
            {
                if (_IsUnique != value)
                {
                    ChangeTracker.RecordOriginalValue("IsUnique", _IsUnique);
                    _IsUnique = value;
                    SendPropertyChanged("IsUnique");
                }
            }
        }

        #endregion

        [DataMember]
        public bool IsClustered
        {
            get 
            {
                return _IsClustered;
            }
            set
            {
                // Unlike Name and IsUnique, no original value is recorded here or for
                // IsPrimaryKey; the change only marks the object Modified through
                // SendPropertyChanged.
                if (_IsClustered != value)
                {
                    _IsClustered = value;
                    SendPropertyChanged("IsClustered");
                }
            }
            
        }

        /// <summary>
        /// Adding or removing columns goes through the collection's own events, not through
        /// SendPropertyChanged, so it does not change the tracker state here.
        /// </summary>
        public ObservableCollection<IndexColumn> Columns
        {
            get 
            {
                return _columns;
            }
        }

        [DataMember]
        public bool IsPrimaryKey
        {
            get 
            {
                return _IsPrimaryKey;
            }
            set
            {
                if (_IsPrimaryKey != value)
                {
                    _IsPrimaryKey = value;
                    SendPropertyChanged("IsPrimaryKey");
                }
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Added and Deleted take priority, so a new index stays Added after edits. Reading
            // ChangeTracker here creates the tracker if none exists yet.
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
        /// Order 1000 places the tracker after the other data members. During deserialization it
        /// therefore replaces any tracker that the Name or IsUnique setters created lazily while
        /// earlier members were read.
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
                // Moving the handler from the old tracker to the new one keeps a single
                // subscription, on the tracker in use.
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
            if (_changeTracker != null)
            {
                // Keys are collected first and removed after the loop, so the collection is not
                // changed while it is being enumerated. Original values that are themselves
                // change-tracked objects are dropped, so only plain values are written.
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
            // The owner is assigned here, after all members have been read, and tracking is then
            // switched on again.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion


        #region BeginUpdate And EndUpdate Support
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;
        /// <summary>
        /// Only the outermost BeginUpdate saves the tracking flag and stops tracking, and only the
        /// EndUpdate that brings the count back to zero restores it.
        /// </summary>
        public virtual void BeginUpdate()
        {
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

        /// <summary>
        /// The clone gets name, uniqueness, clustering, primary-key flag and columns. Fields are set directly so nothing is tracked,
        /// and AcceptChanges leaves it unchanged.
        /// </summary>
        public object Clone()
        {
            Index clone = new Index();
            clone._Name = Name;
            clone._IsUnique = IsUnique;
            clone._IsClustered = IsClustered;
            clone._IsPrimaryKey = IsPrimaryKey;
            // IndexColumn implements ICloneable, so each column is copied and the clone shares no
            // column objects with this index.
            foreach (IndexColumn column in Columns)
            {
                object item = column;
                ICloneable cloneable = item as ICloneable;
                clone._columns.Add(cloneable != null ? (IndexColumn)cloneable.Clone() : column);
            }
            clone.AcceptChanges();
            return clone;
        }
    }
}
