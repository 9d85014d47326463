namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Shared by all items of one tree: knows the root item and raises the tree's events.
	/// </summary>
	public class TreeStructureRoot<T>
	{
		public TreeStructureRoot(TreeStructureItem<T> rootTreeItem)
		{
			RootTreeItem = rootTreeItem;
		}

		public TreeStructureItem<T> RootTreeItem { get; }

		public event TreeStructureEventHandler<T> OnTreeItemChanged;

		public event TreeStructureEventHandler<T> OnValueChanged;

		public event TreeStructureEventHandler<T> OnValueAccessed;

		public void SendValueAccessed(TreeStructureItem<T> item)
		{
			OnValueAccessed?.Invoke(this, new TreeStructureEventArgs<T>(item, ETreeItemEvent.ValueAccessed, -1));
		}

		public void SendValueChanged(TreeStructureItem<T> item)
		{
			OnValueChanged?.Invoke(this, new TreeStructureEventArgs<T>(item, ETreeItemEvent.ValueChanged, -1));
		}

		/// <summary>
		/// A structural change (child added, deleted, moved, cleared); the absolute indexes are rebuilt on next use.
		/// </summary>
		public void SendTreeItemChanged(TreeStructureItem<T> item, ETreeItemEvent change, int index)
		{
			RootTreeItem.AbsoluteIndex2NeedRebuild = true;
			OnTreeItemChanged?.Invoke(this, new TreeStructureEventArgs<T>(item, change, index));
		}
	}
}
