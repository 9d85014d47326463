/*
 * Holds the ordered children of one owner item. Every insert path ends in InsertAt: it takes the
 * item out of its old sibling list, clamps the index, records the owner as parent, and then raises
 * ChildAdded on the tree's root. Delete and Clear remove children under the SyncRoot lock, raise
 * their event after leaving the lock, and only then detach the removed items.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The children of one tree item. Adding an item moves it (with its subtree) under the owner.
	/// </summary>
	public class TreeStructureItemCollection<T> : IEnumerable<TreeStructureItem<T>>
	{
		/// <summary>
		/// The list order is the child order; InsertAt, Delete and Clear change it only while
		/// holding SyncRoot.
		/// </summary>
		private readonly List<TreeStructureItem<T>> _items = new List<TreeStructureItem<T>>();

		public TreeStructureItemCollection(TreeStructureItem<T> owner)
		{
			Owner = owner;
		}

		public TreeStructureItem<T> Owner { get; }

		public object SyncRoot { get; } = new object();

		public int Count => _items.Count;

		public TreeStructureItem<T> this[int index] => _items[index];

		public int IndexOf(TreeStructureItem<T> item) => _items.IndexOf(item);

		public TreeStructureItem<T> Add(T value)
		{
			// The new item is built with the owner item's Owner value and appended after the last
			// child.
			return InsertAt(_items.Count, new TreeStructureItem<T>(Owner.Owner, value));
		}

		public TreeStructureItem<T> Add(TreeStructureItem<T> item)
		{
			return InsertAt(_items.Count, item);
		}

		public TreeStructureItem<T> AddFirst(T value)
		{
			return InsertAt(0, new TreeStructureItem<T>(Owner.Owner, value));
		}

		public TreeStructureItem<T> AddFirst(TreeStructureItem<T> item)
		{
			return InsertAt(0, item);
		}

		public TreeStructureItem<T> Insert(int index, TreeStructureItem<T> item)
		{
			return InsertAt(index, item);
		}

		public TreeStructureItem<T> InsertBefore(TreeStructureItem<T> dest, TreeStructureItem<T> source)
		{
			var index = _items.IndexOf(dest);
			if (index < 0)
				throw new ArgumentException("The item is no member of this collection.", nameof(dest));
			return InsertAt(index, source);
		}

		public TreeStructureItem<T> InsertAfter(TreeStructureItem<T> dest, TreeStructureItem<T> source)
		{
			var index = _items.IndexOf(dest);
			if (index < 0)
				throw new ArgumentException("The item is no member of this collection.", nameof(dest));
			// If dest is the last child, index + 1 equals Count, so the item is appended.
			return InsertAt(index + 1, source);
		}

		public TreeStructureItem<T> InsertBefore(TreeStructureItem<T> dest, T value)
		{
			return InsertBefore(dest, new TreeStructureItem<T>(Owner.Owner, value));
		}

		public TreeStructureItem<T> InsertAfter(TreeStructureItem<T> dest, T value)
		{
			return InsertAfter(dest, new TreeStructureItem<T>(Owner.Owner, value));
		}

		/// <summary>
		/// Puts the item at the index; an item that has a parent is taken from there first.
		/// </summary>
		public TreeStructureItem<T> InsertAt(int index, TreeStructureItem<T> item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));
			// Putting an item under itself or under one of its own descendants would make a loop
			// in the tree.
			if (item == Owner || item.IsAncestorOf(Owner))
				throw new InvalidOperationException("An item cannot become a child of itself or of its descendants.");
			lock (SyncRoot)
			{
				if (item.Parent != null)
				{
					var siblings = item.Siblings;
					var oldIndex = siblings.IndexOf(item);
					// Moving forward in the same list, for example [A,B,C,D] with B moved to 3:
					// after B is removed, index 2 gives [A,C,B,D], so B lands before D as asked.
					if (siblings == this && oldIndex < index)
						index--;
					siblings.Delete(item);
				}
				// Out-of-range indexes are clamped, so -1 puts the item first and 10 on three
				// children appends it.
				index = Math.Max(0, Math.Min(index, _items.Count));
				_items.Insert(index, item);
				item.InternalSetParent(Owner, Owner.Owner);
			}
			// The event carries the final index after the clamp and is raised outside the lock.
			Owner.Root.SendTreeItemChanged(Owner, ETreeItemEvent.ChildAdded, index);
			return item;
		}

		/// <summary>
		/// Takes the item out of this collection; it becomes the root of its own tree.
		/// </summary>
		public void Delete(TreeStructureItem<T> item)
		{
			int index;
			lock (SyncRoot)
			{
				index = _items.IndexOf(item);
				// An item that is not a child here is ignored, with no event raised.
				if (index < 0)
					return;
				_items.RemoveAt(index);
			}
			Owner.Root.SendTreeItemChanged(Owner, ETreeItemEvent.ChildDeleted, index);
			item.InternalDetach();
		}

		public void Clear()
		{
			List<TreeStructureItem<T>> removed;
			lock (SyncRoot)
			{
				removed = new List<TreeStructureItem<T>>(_items);
				_items.Clear();
			}
			// A single ChildsCleared event with index -1 stands for all removed children, not one
			// ChildDeleted per child.
			Owner.Root.SendTreeItemChanged(Owner, ETreeItemEvent.ChildsCleared, -1);
			foreach (var item in removed)
				item.InternalDetach();
		}

		public IEnumerator<TreeStructureItem<T>> GetEnumerator() => _items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
