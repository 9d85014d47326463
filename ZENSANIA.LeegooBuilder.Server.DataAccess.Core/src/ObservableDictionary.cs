/*
 * Hides the Dictionary indexer, Add, Remove and Clear with versions that raise CollectionChanged
 * with the affected key/value pair, then PropertyChanged for Count. Because these members use new,
 * calls made through a Dictionary or IDictionary reference reach the base methods and raise
 * nothing.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// A dictionary that reports added, replaced and removed entries (as key/value pairs) and a reset on clear.
	/// </summary>
	[CollectionDataContract]
	public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
	{
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		public new TValue this[TKey key]
		{
			get => base[key];
			set
			{
				// An existing key raises Replace with the new and old pairs, and a new key raises
				// Add. Setting the same value again still raises Replace.
				if (TryGetValue(key, out var oldValue))
				{
					base[key] = value;
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
						new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
				}
				else
				{
					base[key] = value;
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
				}
			}
		}

		public new void Add(TKey key, TValue value)
		{
			base.Add(key, value);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
		}

		public new bool Remove(TKey key)
		{
			// A missing key returns false and raises nothing.
			if (!TryGetValue(key, out var value))
				return false;
			base.Remove(key);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
			return true;
		}

		public new void Clear()
		{
			// Clearing an already empty dictionary raises no Reset.
			if (ClearEntries())
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Removes all entries; false when there were none.
		/// </summary>
		protected virtual bool ClearEntries()
		{
			if (Count == 0)
				return false;
			base.Clear();
			return true;
		}

		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			CollectionChanged?.Invoke(this, args);
			// Count is reported even for Replace, where it does not change.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
		}
	}
}
