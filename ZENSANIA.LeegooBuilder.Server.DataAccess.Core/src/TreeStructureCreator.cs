/*
 * Builds a TreeStructure from flat rows that each carry a key and a parent key, taken either from
 * an IList of tree data objects or from a DataTable whose column names come from the constructor.
 * Both overloads make two passes: the first maps each key to its row index in a Hashtable. The
 * second walks from each row up through ancestors that have no node yet, then creates nodes from
 * the top down, replacing each index in the Hashtable with its node. Rows whose parent is null or
 * not a known key go under the root, and each row's node receives its row index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Collections.Concurrent;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Create a TreeStructure from a table with parent-child rows in topdown form
	/// </summary>
	public class TreeStructureCreator
	{
		/// <summary>
		/// Used with the IList overload, which reads keys and parents from the rows themselves.
		/// </summary>
		public TreeStructureCreator()
		{
		}

		public void CreateAllTreeStructureItems<T>(TreeStructure<T> tree, IList<T> table, Action<T> doForAll = null) where T : ITreeStructureData, IObjectWithChangeTracker
		{
			// instid/index of id column in table
			Hashtable htKeyNodes = new Hashtable();
			int severIndex = 0;
			for (int index = 0; index < table.Count; index++)
			{
				// it should be never null, but just in case...
				object value = table[index].KeyFieldValue;
				// A row without a key gets a substitute integer key 0, 1, 2 in row order. The
				// second pass repeats the same numbering, so both passes agree. Duplicate keys
				// make Hashtable.Add throw.
				if (value == AbsentValue) { value = severIndex; severIndex++; }

				htKeyNodes.Add(value, index);
			}

			severIndex = 0;
			ArrayList keysList = new ArrayList();
			TreeStructureItem<T> lastItem;
			for (int index = 0; index < table.Count; index++)
			{
				object key = table[index].KeyFieldValue;
				if (key == AbsentValue) { key = severIndex; severIndex++; }

				// An Int32 entry means the row has no node yet. The loop collects the row and its
				// unplaced ancestors, child first, and stops at a null parent, at a parent that
				// already has a node, or at a parent that is not a key.
				while (htKeyNodes[key] is Int32)
				{
					// for optimization to avoid unnecessary checks
					keysList.Add(key);
					object parentId = GetParentFieldValue(table, (int)htKeyNodes[key]);
					if (parentId == null)
						break;

					// add previous parent keys from list to speed up checks
					if (keysList[keysList.Count / 2].Equals(parentId))
					{
						// go back to top, find first parent
						int topIndex = keysList.Count - 1;
						// Reached when the parent equals the middle collected key, which marks a
						// loop in the parent chain, and the repeated tail is cut off. Example: A's
						// parent is B and B's parent is A. The list grows to [A, B, A], parent B
						// matches entry 1, topCount is 2, entry 2 equals entry 0, and RemoveRange
						// leaves [A, B].
						while (topIndex >= 0)
						{
							if (keysList[topIndex].Equals(parentId))
								break;
							topIndex--;
						}
						// take same number of keys and compare
						int topCount = keysList.Count - topIndex;

						// go down and compare
						topIndex = keysList.Count / 2 + topCount - 1;
						while (topIndex >= topCount)
						{
							if (!keysList[topIndex].Equals(keysList[topIndex - topCount]))
								break;
							topIndex--;
						}

						keysList.RemoveRange(topIndex + 1, keysList.Count - topIndex - 1);
						break;
					}

					key = parentId;
				}

				// Creates nodes from the topmost collected key down, so each parent node exists
				// before its child. A parent still holding an index, such as A in the loop
				// example, gives null from GetParentNode, so the node goes under the root.
				for (int j = keysList.Count - 1; j >= 0; j--)
				{
					key = keysList[j];
					int parentIndex = (int)htKeyNodes[key];
					TreeStructureItem<T> po = GetParentNode<T>(htKeyNodes, GetParentFieldValue(table, parentIndex));
					TreeStructureItem<T> to;
					if (po == null)
						to = tree.Root.RootTreeItem.Children.Add(table[parentIndex]);
					else
						to = po.Children.Add(table[parentIndex]);

					if (doForAll != null)
						doForAll(table[parentIndex]);

					htKeyNodes[key] = to;
				}
				keysList.Clear();

				// Here key is the row's own key, whether its node was just made or was made
				// earlier as an ancestor of a previous row.
				lastItem = (TreeStructureItem<T>)htKeyNodes[key];
				lastItem.SetTreeItemIndex(index);
			}
		}

		/// <summary>
		/// Returns null when reading the row throws, for example for an index outside the list.
		/// </summary>
		private object GetParentValue<T>(IList<T> table, int rowIndex) where T : ITreeStructureData, IObjectWithChangeTracker
		{
			object result = null;
			T row;
			try
			{
				row = table[rowIndex];
				return row.ParentFieldValue;
			}
			catch
			{
				return result;
			}
		}

		private object GetParentFieldValue<T>(IList<T> table, int rowIndex) where T : ITreeStructureData, IObjectWithChangeTracker
		{
			object defErrorValue = null;
			object value = GetParentValue(table, rowIndex);
			// DBNull and null both count as no parent.
			if (IsNull(value))
				value = defErrorValue;
			return value;
		}

		/// <summary>
		/// Column names used to read key and parent values from each DataRow in the DataTable
		/// overload.
		/// </summary>
		private readonly string keyDescriptor;
		private readonly string parentDescriptor;
		public TreeStructureCreator(string keyDescriptor, string parentDescriptor)
		{
			this.keyDescriptor = keyDescriptor;
			this.parentDescriptor = parentDescriptor;
		}

		public void CreateAllTreeStructureItems<T>(TreeStructure<T> tree, DataTable table, Action<T, DataRow> doForAll) where T : IObjectWithChangeTracker, new()
		{
			// instid/index of id column in table
			Hashtable htKeyNodes = new Hashtable();
			int severIndex = 0;
			for (int index = 0; index < table.Rows.Count; index++)
			{
				// it should be never null, but just in case...
				object value = GetKeyValue(table, index, keyDescriptor);
				if (value == AbsentValue) { value = severIndex; severIndex++; }

				htKeyNodes.Add(value, index);
			}

			severIndex = 0;
			ArrayList keysList = new ArrayList();
			TreeStructureItem<T> lastItem;
			for (int index = 0; index < table.Rows.Count; index++)
			{
				object key = GetKeyValue(table, index, keyDescriptor);
				if (key == AbsentValue) { key = severIndex; severIndex++; }

				while (htKeyNodes[key] is Int32)
				{
					// for optimization to avoid unnecessary checks
					keysList.Add(key);
					object parentId = GetParentFieldValue(table, (int)htKeyNodes[key], parentDescriptor);
					if (parentId == null)
						break;

					// add previous parent keys from list to speed up checks
					if (keysList[keysList.Count / 2].Equals(parentId))
					{
						// go back to top, find first parent
						int topIndex = keysList.Count - 1;
						while (topIndex >= 0)
						{
							if (keysList[topIndex].Equals(parentId))
								break;
							topIndex--;
						}
						// take same number of keys and compare
						int topCount = keysList.Count - topIndex;

						// go down and compare
						topIndex = keysList.Count / 2 + topCount - 1;
						while (topIndex >= topCount)
						{
							if (!keysList[topIndex].Equals(keysList[topIndex - topCount]))
								break;
							topIndex--;
						}

						keysList.RemoveRange(topIndex + 1, keysList.Count - topIndex - 1);
						break;
					}

					key = parentId;
				}

				for (int j = keysList.Count - 1; j >= 0; j--)
				{
					key = keysList[j];
					int parentIndex = (int)htKeyNodes[key];
					TreeStructureItem<T> po = GetParentNode<T>(htKeyNodes, GetParentFieldValue(table, parentIndex, parentDescriptor));
					TreeStructureItem<T> to;
					// Each node gets a fresh T filled by doForAll from its DataRow. AcceptChanges
					// runs after the filling and before the item joins the tree.
					T row = new T();
					if (doForAll != null)
						doForAll(row, table.Rows[parentIndex]);
					row.AcceptChanges();
					if (po == null)
						to = tree.Root.RootTreeItem.Children.Add(row);
					else
						to = po.Children.Add(row);

					htKeyNodes[key] = to;
				}
				keysList.Clear();

				lastItem = (TreeStructureItem<T>)htKeyNodes[key];
				lastItem.SetTreeItemIndex(index);
			}
		}

		private object GetParentValue(DataTable table, int rowIndex, string fieldDescriptor)
		{
			return GetServiceFieldValue(table, rowIndex, fieldDescriptor, null);
		}

		private object GetParentFieldValue(DataTable table, int rowIndex, string fieldDescriptor)
		{
			object defErrorValue = null;
			object value = GetParentValue(table, rowIndex, fieldDescriptor);
			if (IsNull(value))
				value = defErrorValue;
			return value;
		}

		/// <summary>
		/// A key that cannot be read, for example from a missing column, becomes AbsentValue and so
		/// a substitute integer key. An unreadable parent becomes null.
		/// </summary>
		private object GetKeyValue(DataTable table, int rowIndex, string fieldDescriptor)
		{
			return GetServiceFieldValue(table, rowIndex, fieldDescriptor, AbsentValue);
		}

		private object GetServiceFieldValue(DataTable table, int rowIndex, string fieldDescriptor, object errorValue)
		{
			try
			{
				return GetRowCellValue(table, rowIndex, fieldDescriptor);
			}
			catch
			{
				return errorValue;
			}
		}

		private object GetRowCellValue(DataTable table, int rowIndex, string fieldDescriptor)
		{
			return table.Rows[rowIndex][fieldDescriptor];
		}

		/// <summary>
		/// Returns null for a null key, and for a key whose entry is still a row index or is
		/// absent.
		/// </summary>
		private TreeStructureItem<T> GetParentNode<T>(Hashtable keyNodes, object keyID)
		{
			if (keyID == null)
				return null;
			return keyNodes[keyID] as TreeStructureItem<T>;
		}

		/// <summary>
		/// Indicates whether the value param is null or DBNull
		/// </summary>
		public static bool IsNull(object value)
		{
			return (value == null || value == DBNull.Value);
		}

		/// <summary>
		/// Singleton pattern for TreeStructureCreator.AbsentKeyValue class
		/// </summary>
		protected class AbsentKeyValue
		{
			/// <summary>
			/// Single marker instance standing for a missing key. It is compared by reference with
			/// ==.
			/// </summary>
			[ThreadStatic]
			private static AbsentKeyValue instance = new AbsentKeyValue();

			private AbsentKeyValue()
			{
			}

			public static AbsentKeyValue Instance
			{
				get { return instance; }
			}

		}

		/// <summary>
		/// Value type for indicatiing null id value
		/// </summary>
		protected AbsentKeyValue AbsentValue
		{
			get { return AbsentKeyValue.Instance; }
		}

	}
}
