using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZENSANIA.DataTransfer;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public static class ObjectChangeTrackerExtensions
    {
        /// <summary>
        /// This method marks a tracking item as deleted.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <returns></returns>
        public static T MarkAsDeleted<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Deleted;
            return trackingItem;
        }

        /// <summary>
        /// This method marks a tracking item as added.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <returns></returns>
        public static T MarkAsAdded<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Added;
            return trackingItem;
        }

        /// <summary>
        /// This method marks a tracking item as modified. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <returns></returns>
        public static T MarkAsModified<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Modified;
            return trackingItem;
        }

        /// <summary>
        /// This method marks a tracking item as unchanged.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <returns></returns>
        public static T MarkAsUnchanged<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Unchanged;
            return trackingItem;
        }

        /// <summary>
        /// This method enables ChangeTracking.  By default the ChangeTracking is enabled.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        public static void StartTracking<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// This method disables change tracking. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        public static void StopTracking<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = false;
        }

        /// <summary>
        /// Resets the state and list of modified properties.  
        /// </summary>
        public static void AcceptChanges<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.AcceptChanges();
        }
        /// <summary>
        /// Resets the state and list of modified properties.  
        /// </summary>
        public static void AcceptChanges<T>(this IEnumerable<T> trackingItems) where T : IObjectWithChangeTracker
        {
            if (trackingItems == null)
            {
                return;
            }
            trackingItems.ForEach(x => x.AcceptChanges());
        }

        /// <summary>
        /// This method gets the <see cref="ObjectState"/> of the object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <returns></returns>
        public static ObjectState State<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            return trackingItem.ChangeTracker.State;
        }

        public static bool GetChangeTrackingEnabled<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            return trackingItem.ChangeTracker.ChangeTrackingEnabled;
        }

        public static void SetChangeTrackingEnabled<T>(this T trackingItem, bool value) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.ChangeTrackingEnabled = value;
        }

        /// <summary>
        /// This method cancels the changes for the object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        public static void CancelChanges<T>(this T trackingItem) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            trackingItem.ChangeTracker.CancelChanges();
        }

        /// <summary>
        /// This method cancels the changes for the objects.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItems"></param>
        public static void CancelChanges<T>(this IEnumerable<T> trackingItems) where T : IObjectWithChangeTracker
        {
            if (trackingItems == null)
            {
                return;
            }
            trackingItems.ForEach(x => x.CancelChanges());
        }
        /// <summary>
        /// This method gets the value of the field for the object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static object GetFieldValue<T>(this T trackingItem, string fieldName) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            return CoreHelper.GetFieldValue(trackingItem as object, fieldName);
        }

        /// <summary>
        /// This method gets the value of the object's property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public static object GetValue<T>(this T trackingItem, string propertyName) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            return CoreHelper.GetValue(trackingItem as object, propertyName);
        }

        /// <summary>
        /// This method gets the original value of this object's property
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <param name="propertyName"></param>
        /// <param name="originalValue"></param>
        /// <returns></returns>
        public static bool GetOriginalValue<T>(this T trackingItem, string propertyName, out object originalValue) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            return trackingItem.ChangeTracker.OriginalValues.TryGetValue(propertyName, out originalValue);
        }

        /// <summary>
        /// This method sets the value of a object's property.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="trackingItem"></param>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        /// <param name="index"></param>
        public static void SetValue<T>(this T trackingItem, string propertyName, object value, object[] index) where T : IObjectWithChangeTracker
        {
            if (trackingItem == null)
            {
                throw new ArgumentNullException("trackingItem");
            }
            CoreHelper.SetValue(trackingItem as object, propertyName, value, index);
        }

        /// <summary>
        /// 修正新增、刪除model，修正後IsDeleted會永久為true，故還保留會error。
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static TrackableCollection<T> ToTrackableCollection<T>(this IEnumerable<T> list) where T : IObjectWithChangeTracker
        {
            var res = new TrackableCollection<T>();
            foreach (var item in list)
            {
                if (item.State() == ObjectState.Deleted)
                {
                    res.DeletedItems.Add(item);
                }
                else
                {
                    res.Add(item);
                }
            }
            return res;
        }

        /// <summary>
        /// Deleted items come first, followed by the live ones.
        /// </summary>
        public static IList<T> ToList<T>(this TrackableCollection<T> list) where T : IObjectWithChangeTracker
        {
            var res = new List<T>(list.DeletedItems);
            res.AddRange(list);
            return res;
        }

        #region AssignFrom

        /// <summary>
        /// With no names given, every property carrying DatabaseFieldMappingAttribute is copied.
        /// </summary>
        public static void AssignFrom<T>(this T toItem, T fromItem, string[] propertyNames = null) where T : IObjectWithChangeTracker
        {
            toItem.AssignFrom(fromItem, propertyNames == null ? typeof(T).GetProperties().Where(p => p.GetCustomAttributes(false).OfType<DatabaseFieldMappingAttribute>().Count() > 0).Select(x => x.Name).ToArray() : propertyNames, false);
        }

        /// <summary>
        /// The names are always filtered to mapped properties, so unmapped or unknown names are
        /// ignored in both modes. If excludeFromAssign is true, the names are treated as an
        /// exclusion list. A null name array throws in either mode.
        /// </summary>
        public static void AssignFrom<T>(this T toItem, T fromItem, string[] propertyNames, bool excludeFromAssign) where T : IObjectWithChangeTracker
        {
            if (toItem == null)
            {
                throw new ArgumentNullException("toItem");
            }
            if (fromItem == null)
            {
                throw new ArgumentNullException("fromItem");
            }

            IList<string> list;

            var pras = typeof(T).GetProperties().Where(p => p.GetCustomAttributes(false).OfType<DatabaseFieldMappingAttribute>().Count() > 0);

            if (excludeFromAssign)
            {
                list = pras.Select(x => x.Name).Except(propertyNames).ToList();
            }
            else
            {
                list = pras.Join(propertyNames, x => x.Name, xx => xx, (x, xx) => { return xx; }).ToList();
            }

            // Tracking is paused during the copy so the copied values record no originals and no
            // state change. Afterwards the caller's earlier setting is restored, whatever it was.
            var trackingEnabled = toItem.GetChangeTrackingEnabled();
            toItem.StopTracking();
            foreach (var name in list)
            {
                toItem.SetValue(name, fromItem.GetValue(name), null);
            }
            toItem.SetChangeTrackingEnabled(trackingEnabled);
        }

        #endregion
        /// <summary>
        /// When useChangeTracker == true execute BasicHelpers net45 EntityExtensions (upgrade leegoo builder to 3.0.1.0).
        /// When EntityObject usage not on DbContext User this method SendPropertyChanged(reference DbUtils BasicEFDataController)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="propertyName"></param>
        /// <param name="useChangeTracker"></param>
        public static void DoPropertyChanged<T>(this T item, string propertyName, bool useChangeTracker = false) where T : IObjectWithChangeTracker
        {
            // A null item is ignored. The method is looked up as a non-public instance method on
            // the static type T, and nothing happens when it is not found.
            if (item == null) return;
            var name = useChangeTracker ? "SendPropertyChanged" : "SendNavigationPropertyChanged";
            var me = typeof(T).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic);
            if (me != null)
            {
                me.Invoke(item, new object[] { propertyName });
            }
        }

        /// <summary>
        /// Shallow copy. The collection lists are shared with the source rather than duplicated.
        /// </summary>
        public static ObjectChangeTracker Clone(this ObjectChangeTracker source)
        {
            // Tracking is enabled so the State assignment is accepted. The source's own setting is
            // copied over at the end.
            var res = new ObjectChangeTracker(source.Owner) { ChangeTrackingEnabled = true };
            res.State = source.State;
            source.OriginalValues.ForEach(x => { res.OriginalValues.Add(x.Key, x.Value); });
            source.ExtendedProperties.ForEach(x => { res.ExtendedProperties.Add(x.Key, x.Value); });
            source.ObjectsRemovedFromCollectionProperties.ForEach(x => { res.ObjectsRemovedFromCollectionProperties.Add(x.Key, x.Value); });
            source.ObjectsAddedToCollectionProperties.ForEach(x => { res.ObjectsAddedToCollectionProperties.Add(x.Key, x.Value); });
            res.ChangeTrackingEnabled = source.ChangeTrackingEnabled;
            return res;
        }
    }
}
