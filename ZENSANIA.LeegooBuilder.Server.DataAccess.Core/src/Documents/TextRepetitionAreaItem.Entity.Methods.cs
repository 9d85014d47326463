/*
 * Part of the TextRepetitionAreaItem entity that handles property-change events, change tracking,
 * serialization hooks and update locking. SendPropertyChanged marks the item's change tracker as
 * Modified and then raises PropertyChanged. The ChangeTracker property is shared by these paths
 * and is created on first access. The serialization callbacks remove nested trackable objects from
 * the tracker's original values before writing, and reattach the tracker and re-enable tracking
 * after reading. BeginUpdate and EndUpdate nest through a counter and must be called in pairs.
 */
using System;
using System.Collections.Generic;
// using RENNOLIX.DataAccess;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    [DatabaseTableMapping("STAMM_DGTEXTWDH")]
    public partial class TextRepetitionAreaItem : ICompressedFileData, IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields

    {
        #region INotifyChange

        /// <summary>
        /// Occurs when a property is changed
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Notifies clients that a property value has changed. 
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Reading ChangeTracker here creates a tracker if none exists yet. The state becomes
            // Modified only when it is neither Added nor Deleted, so a new or removed item keeps
            // its state.
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            // Without subscribers no event arguments are created.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notifies clients that a navigation property value has changed. 
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            // Navigation changes raise the same event but leave the tracker state as it is.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Occurs when a property value is changing
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                this._propertyChanging += value;
            }
            remove
            {
                this._propertyChanging -= value;
            }
        }
        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Notifies clients that a property value is changing. 
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
        #region ChangeTracking

        #region DataMember

        [global::System.Runtime.Serialization.DataMember(Order = 1000)]

        #endregion
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Lazy creation makes the getter always return a tracker. The new tracker is owned
                // by this item and subscribed to state-changing notifications.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is detached from the old tracker before it is replaced, so the old
                // tracker no longer calls back into this item. Assigning null leaves no tracker
                // until the next get creates one.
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


        /// <summary>
        /// This method is called every time the object's state changes.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
        }

        #region OnSerializing

        /// <summary>
        /// Called during an serialization operation.
        /// </summary>
        /// <param name="context"></param>
        [global::System.Runtime.Serialization.OnSerializing]
        public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // With no tracker there are no original values to prune. Returning here also keeps the
            // lazy getter from creating a tracker during serialization.
            if (_changeTracker == null)
                return;

            // Keys are collected first and removed after the loop, because removing entries inside
            // the foreach would change the collection while it is being enumerated.
            var nestedTrackableProperties = new List<string>();
            foreach (var valuePair in ChangeTracker.OriginalValues)
            {
                if (!(valuePair.Value is IObjectWithChangeTracker))
                    continue;

                nestedTrackableProperties.Add(valuePair.Key);
            }

            // Prune out original values that hold IObjectWithChangeTracker entries.
            nestedTrackableProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        #endregion

        protected bool IsDeserializing { get; private set; }

        #region OnDeserializing
        /// <summary>
        /// Called during a deserialization operation.
        /// </summary>
        /// <param name="context"></param>
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = true;
        }

        #endregion

        #region OnDeserialized

        /// <summary>
        /// Called after a deserialization operation.
        /// </summary>
        /// <param name="context"></param>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
        {
            // The tracker's owner is pointed back at this item after reading. Tracking is switched
            // on only after IsDeserializing is cleared.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #endregion
        #region Private Fields

        /// <summary>
        /// lockUpdate counts nested BeginUpdate calls. oldChangeTrackingEnabled holds the tracking
        /// setting seen at the outermost call.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled;

        #endregion

        #region Update Members

        public virtual void BeginUpdate()
        {
            // The post-increment means only the first call, taking the count from 0 to 1, saves
            // the setting and stops tracking. For example, two nested calls raise the count to 2
            // and do no further work.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Continuing that example, the first EndUpdate takes the count from 2 to 1 and does
            // nothing. The second takes it to 0 and restores the saved tracking setting.
            if (--lockUpdate == 0)
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }

        /// <summary>
        /// True while any BeginUpdate call has no matching EndUpdate yet.
        /// </summary>
        public bool IsLockUpdate
        {
            get
            {
                return lockUpdate != 0;
            }
        }

        #endregion
    }
}
