/*
 * An observable list of change-tracked items that can record removals, reject duplicates and hold
 * back change notifications. Removal recording is switched on by balanced
 * BeginTrackingDeletedItem/EndTrackingDeletedItem calls. While it is on, RemoveItem and ClearItems
 * mark qualifying items deleted and keep them in DeletedItems. While SupressNotification is true,
 * CollectionChanged events are swallowed, and one Reset is raised when it is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core {

    [CollectionDataContract]
    [IsScriptRelevant]
    public class TrackableCollection<T> : ObservableCollection<T> where T : IObjectWithChangeTracker
    {
        /// <summary>
        /// Serialized with the collection, so recorded removals travel with it; DeletedItems
        /// creates it on first use.
        /// </summary>
        [DataMember]
        private List<T> deletedItems;
        private int trackDeletedItemCount;
        private bool trackingDeletedItemEnabled;
        /// <summary>
        /// Set when an event was swallowed, so lifting suppression knows a Reset is owed.
        /// </summary>
        private bool _notificationSupressed;
        private bool _supressNotification;

        public TrackableCollection()
        {
        }

        public TrackableCollection(List<T> list)
            : base(list)
        {
        }

        public TrackableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public bool PreventsAddingDuplicates { get; set; }

        public List<T> DeletedItems
        {
            get
            {
                if (deletedItems == null)
                {
                    deletedItems = new List<T>();
                }
                return deletedItems;
            }
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            // Items still in the Added state were never stored, so they are dropped without a
            // record, as are items whose own tracker is off.
            if (TrackingDeletedItemEnabled && item.ChangeTracker.ChangeTrackingEnabled && item.ChangeTracker.State != ObjectState.Added)
            {
                ObjectChangeTrackerExtensions.MarkAsDeleted(item);
                DeletedItems.Add(item);
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Removes items one at a time from a snapshot, so each passes through RemoveItem and
            // can be recorded; observers get one Remove event per item instead of a Reset.
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            // Contains uses T's equality; a rejected item is dropped with no event and no
            // exception.
            if (PreventsAddingDuplicates)
            {
                if (!Contains(item))
                {
                    base.InsertItem(index, item);
                }
            }
            else
            {
                base.InsertItem(index, item);
            }
        }

        public void BeginTrackingDeletedItem()
        {
            // Only the outermost call turns tracking on, and only the matching outermost End turns
            // it off.
            if (trackDeletedItemCount == 0)
            {
                trackingDeletedItemEnabled = true;
            }
            trackDeletedItemCount++;
        }

        public void EndTrackingDeletedItem()
        {
            trackDeletedItemCount--;
            if (trackDeletedItemCount == 0)
            {
                trackingDeletedItemEnabled = false;
            }
        }

        public bool TrackingDeletedItemEnabled
        {
            get { return trackingDeletedItemEnabled; }
        }

        public bool SupressNotification
        {
            get { return _supressNotification; }
            set
            {
                _supressNotification = value;
                // Example: three adds while suppressed raise no events, then clearing the flag
                // raises one Reset; if nothing changed, no Reset is raised.
                if (!_supressNotification && _notificationSupressed)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    _notificationSupressed = false;
                }
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (SupressNotification)
            {
                _notificationSupressed = true;
                return;
            }
            base.OnCollectionChanged(e);
        }

        public void ForEach(Action<T> action, bool parallel)
        {
            if (!parallel)
            {
                CommonUtils.ForEach(Items, action);
                return;
            }
            // Calls the action concurrently on items of the live collection by index, so the
            // action must tolerate parallel calls and the collection must not change meanwhile.
            Parallel.For(0, Count, i => action(this[i]));
        }
    }

}
