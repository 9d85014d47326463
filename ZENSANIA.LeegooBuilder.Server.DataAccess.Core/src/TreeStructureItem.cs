/*
 * Models a node of a generic tree: each item holds a value, a lazily created child collection, a
 * parent link and a TreeStructureRoot that is shared by every item of the same tree. Attaching an
 * item through InternalSetParent pushes the parent's root (and optionally the owner) down the
 * whole subtree, while InternalDetach gives the subtree a fresh root of its own. Navigation such
 * as Next, Previous, index paths, depth-first and breadth-first enumeration and Find walks only
 * the Parent and Children links, several of them under the owner's SyncRoot. Property-change
 * notifications can be batched between BeginUpdate and EndUpdate. DataContract serialization
 * writes Value, Anchor, the filter flag and the children as a plain list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Only members tagged DataMember are serialized; children travel through the private
    /// ChildrenList, while Parent, Siblings and the enumerators are excluded.
    /// </summary>
    [DataContract]
    public class TreeStructureItem<
        T
        > : IIsExpanded, INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// A new item starts as the root item of its own one-node tree, with its own
        /// TreeStructureRoot and no Parent or Owner. DataContractSerializer does not run
        /// constructors, so a deserialized item can have a null Root, which the Value accessors
        /// tolerate.
        /// </summary>
        public TreeStructureItem()
        {
            _mValue = default(T);
            Root = new TreeStructureRoot<T>(this);
        }

        public TreeStructureItem(TreeStructure<T> owner)
            : this()
        {
            Owner = owner;
        }

        public TreeStructureItem(TreeStructure<T> owner, T value)
            : this(owner)
        {
            _mValue = value;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so Root comes only from
        /// InternalSetParent; with a null parent, Root stays null.
        /// </summary>
        internal TreeStructureItem(TreeStructure<T> owner, T value, TreeStructureItem<T> parent)
        {
            Owner = owner;
            _mValue = value;
            InternalSetParent(parent);
        }

        /// <summary>
        /// Falls back to the type name when the value is null; reading Value here also reports an
        /// access to the root.
        /// </summary>
        public override string ToString()
        {
            if (Value != null)
                return Value.ToString();
            return base.ToString();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Only the flag on the tree's root item is read by AbsoluteIndex2; it starts true and
        /// RebuildAbsoluteIndexes2 clears it.
        /// </summary>
        internal bool AbsoluteIndex2NeedRebuild = true;

        T _mValue;
        TreeStructureItemCollection<T> _mChildren;

        #endregion

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                SendPropertyChanged("IsExpanded");
            }
        }

        #region ISendPropertyChanged explicit implementation

        [field: NonSerialized]
        event PropertyChangedEventHandler _propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// While updates are suspended, the property name is dropped and only a pending flag is
        /// kept, so EndUpdate can later raise one notification with an empty name, the usual signal
        /// that all properties may have changed.
        /// </summary>
        public virtual void SendPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null && _suspendPropertyChangedCounter == 0)
            {
                _propertyChanged(
                    this,
                    new PropertyChangedEventArgs(propertyName)
                    );
            }
            else
            {
                if (_suspendPropertyChangedCounter > 0)
                    _hasPendingPropertyChanges = true;
            }
        }

        int _suspendPropertyChangedCounter;
        bool _hasPendingPropertyChanges;
        bool _isExpanded;
        int? _anchor;
        int _absoluteIndexes2;
        string _overwrittenPathAsString;

        /// <summary>
        /// Calls nest: each BeginUpdate must be matched by an EndUpdate before notifications
        /// resume.
        /// </summary>
        public void BeginUpdate()
        {
            _suspendPropertyChangedCounter += 1;
        }

        /// <summary>
        /// Example: after two BeginUpdate calls, the first EndUpdate leaves the counter at 1 and
        /// raises nothing; the second brings it to 0 and raises one notification if any change was
        /// suppressed. Extra EndUpdate calls keep the counter at 0.
        /// </summary>
        public void EndUpdate()
        {
            if (_suspendPropertyChangedCounter > 0)
                _suspendPropertyChangedCounter -= 1;

            if (_suspendPropertyChangedCounter == 0 && _hasPendingPropertyChanges)
            {
                _hasPendingPropertyChanges = false;

                SendPropertyChanged(string.Empty);
            }
        }

        #endregion

        #region ISynchronizationLock Members

        /// <summary>
        /// Delegates to the owning TreeStructure, so items of one owner share a single lock; it
        /// needs Owner to be set.
        /// </summary>
        public object SyncRoot
        {
            get { return Owner.SyncRoot; }
        }

        #endregion

        #region IIsDeserializing Members

        public bool IsDeserializing { get; private set; }

        [global::System.Runtime.Serialization.OnDeserializing()]
        void OnDeserializingMethod(StreamingContext sc)
        {
            IsDeserializing = true;
        }

        [global::System.Runtime.Serialization.OnDeserialized()]
        void OnDeserializedMethod(StreamingContext sc)
        {
            IsDeserializing = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every read reports an access to the root, including the reads made internally by Find,
        /// the value enumerators and GetElementPath.
        /// </summary>
        [DataMember]
        public T Value
        {
            get
            {
                if (Root != null)
                    Root.SendValueAccessed(this);

                return _mValue;
            }
            // A null current value always counts as changed, even when null is assigned again. The
            // root is told about every assignment, but PropertyChanged fires only on a change:
            // assigning 5 over 5 notifies the root and raises nothing.
            set
            {
                bool hasChanged = _mValue == null || !_mValue.Equals(value);


                _mValue = value;

                if (Root != null)
                {
                    Root.SendValueChanged(this);
                }

                if (hasChanged)
                    SendPropertyChanged("Value");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFilterStructureParent { get; set; }

        /// <summary>
        /// Assigning the current value toggles the anchor off: with Anchor 3, assigning 3 yields
        /// null, while assigning 4 yields 4. PropertyChanged is raised on every assignment.
        /// </summary>
        [DataMember]
        public int? Anchor
        {
            get { return _anchor; }
            set
            {
                _anchor = (_anchor == value) ? default(int?) : value;
                SendPropertyChanged("Anchor");
            }
        }

        public TreeStructure<T> Owner { get; private set; }

        [IgnoreDataMember]
        public TreeStructureItem<T> Parent { get; private set; }

        /// <summary>
        /// The collection includes this item itself; it is null for an item without a parent.
        /// </summary>
        [IgnoreDataMember]
        public TreeStructureItemCollection<T> Siblings
        {
            get { return Parent != null ? Parent.Children : null; }
        }

        /// <summary>
        /// Created on first access; HasChildren and the enumerators read the field instead, so they
        /// do not allocate a collection on leaves.
        /// </summary>
        public TreeStructureItemCollection<T> Children
        {
            get { return _mChildren ?? (_mChildren = new TreeStructureItemCollection<T>(this)); }
        }

        /// <summary>
        /// Serialization surrogate: the getter returns a copy of the children, or null when the
        /// collection was never created, and the setter routes each deserialized child through
        /// Children.Add instead of replacing the collection.
        /// </summary>
        [DataMember(Name = "Children")]
        List<TreeStructureItem<T>> ChildrenList
        {
            get
            {
                if (_mChildren == null)
                    return null;
                return _mChildren.ToList();
            }
            set
            {
                if (value == null)
                    return;
                foreach (TreeStructureItem<T> item in value)
                {
                    Children.Add(item);
                }
            }
        }

        #region Root splitting server and client

        /// <summary>
        /// Identity of this object defines tree membership: IsAncestorOf and GetIndexPathTo compare
        /// Root references.
        /// </summary>
        public TreeStructureRoot<T> Root { get; private set; }

        /// <summary>
        /// The recursion stops at any item already linked to this root, so a subtree that already
        /// shares it is not walked again. Each child collection is locked while it is walked.
        /// </summary>
        internal void SetRootLink(TreeStructureRoot<T> root)
        {
            if (this.Root == root)
                return;

            this.Root = root;

            if (!HasChildren)
                return;
            lock (Children.SyncRoot)
                foreach (var item in Children)
                    item.SetRootLink(root);
        }

        /// <summary>
        /// Like the overload above but also sets Owner; because of the early return, an item
        /// already on this root keeps its current Owner.
        /// </summary>
        internal void SetRootLink(TreeStructureRoot<T> root, TreeStructure<T> owner)
        {
            if (this.Root == root)
                return;

            this.Root = root;
            Owner = owner;

            if (!HasChildren)
                return;
            lock (Children.SyncRoot)
                foreach (var item in Children)
                    item.SetRootLink(root, owner);
        }

        #endregion

        public bool HasChildren
        {
            get { return _mChildren != null && _mChildren.Count > 0; }
        }

        public bool IsRoot
        {
            get { return Parent == null; }
        }

        /// <summary>
        /// Items in different trees are rejected at once by comparing roots. The walk starts at
        /// item.Parent, so an item is never its own ancestor.
        /// </summary>
        public bool IsAncestorOf(TreeStructureItem<T> item)
        {
            if (item.Root != Root)
                return false;

            TreeStructureItem<T> p = item.Parent;
            while (p != null && p != this)
            {
                p = p.Parent;
            }
            return p != null;
        }

        public bool IsChildOf(TreeStructureItem<T> item)
        {
            return item.IsAncestorOf(this);
        }

        /// <summary>
        /// True when the item is this one, an ancestor of it or a descendant of it.
        /// </summary>
        public bool IsInLineWith(TreeStructureItem<T> item)
        {
            return item == this || item.IsAncestorOf(this) || item.IsChildOf(this);
        }

        /// <summary>
        /// Counts parent hops: the tree's root item has depth 0, its children depth 1.
        /// </summary>
        public int Depth
        {
            get
            {
                lock (SyncRoot)
                {
                    var depth = 0;

                    var currentNode = Parent;
                    while (currentNode != null)
                    {
                        depth++;
                        currentNode = currentNode.Parent;
                    }
                    return depth;
                }
            }
        }

        public int AbsoluteIndex
        {
            get { return AbsoluteIndex2; }
        }

        /// <summary>
        /// The first read after the flag is set renumbers the whole tree, and later reads return
        /// the cached number.
        /// </summary>
        int AbsoluteIndex2
        {
            get
            {
                if (Root.RootTreeItem.AbsoluteIndex2NeedRebuild)
                    RebuildAbsoluteIndexes2();

                return _absoluteIndexes2;
            }
        }

        /// <summary>
        /// Numbers every item in depth-first preorder from 0, skipping the tree's root item.
        /// Example: a root item with children A (which has child A1) and B gives A=0, A1=1, B=2;
        /// the root item's own number is not updated.
        /// </summary>
        void RebuildAbsoluteIndexes2()
        {
            var absIndex = 0;
            lock (SyncRoot)
                CommonUtils.ForEach(Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1), item => item._absoluteIndexes2 = absIndex++);
            Root.RootTreeItem.AbsoluteIndex2NeedRebuild = false;
        }

        /// <summary>
        /// Returns the preorder successor: the first child if any, else the next sibling, else the
        /// next sibling of the nearest ancestor that has one, or null after the last item.
        /// </summary>
        [IgnoreDataMember]
        public TreeStructureItem<T> Next
        {
            get
            {
                TreeStructureItem<T> nextItem = null;
                lock (SyncRoot)
                {
                    nextItem = DepthFirstTreeItemEnumerator.Skip(1).FirstOrDefault();
                    if (nextItem != null)
                    {
                        return nextItem;
                    }
                    if (Siblings != null)
                    {
                        var myIndex = Siblings.IndexOf(this) + 1;
                        if (myIndex < Siblings.Count)
                        {
                            nextItem = Siblings[myIndex];
                            return nextItem;
                        }
                    }
                    var node = Parent;
                    while (node != null && nextItem == null)
                    {
                        // For the tree's root item, Siblings is null, so the index becomes -1 and
                        // the lifted comparison with a null Count is false; the loop climbs to a
                        // null parent and ends with null.
                        var myIndex = (node.Siblings?.IndexOf(node) + 1) ?? -1;
                        if (myIndex < node.Siblings?.Count)
                        {
                            nextItem = node.Siblings[myIndex];
                        }
                        else
                        {
                            node = node.Parent;
                        }
                    }
                }
                return nextItem;
            }
        }

        /// <summary>
        /// Returns the preorder predecessor: the last descendant of the previous sibling, else that
        /// sibling itself, else the parent. An item without a parent has no predecessor and returns
        /// null.
        /// </summary>
        [IgnoreDataMember]
        public TreeStructureItem<T> Previous
        {
            get
            {
                TreeStructureItem<T> prevItem = null;
                lock (SyncRoot)
                {
                    if (Siblings == null)
                    {
                        return null;
                    }

                    var index = Siblings.IndexOf(this);
                    if (index > 0)
                    {
                        prevItem = Siblings[index - 1].DepthFirstTreeItemEnumerator.Skip(1).LastOrDefault();
                        if (prevItem != null)
                            return prevItem;
                        prevItem = Siblings[index - 1];
                        return prevItem;
                    }

                    prevItem = Parent;
                }
                return prevItem;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Returns null when there are no children; otherwise the index goes straight to the
        /// collection's indexer, which handles out-of-range values.
        /// </summary>
        public TreeStructureItem<T> GetTreeItemAt(int index)
        {
            if (Children.Count <= 0)
                return null;

            return Children[index];
        }

        /// <summary>
        /// Descends one child level per index: {1, 0} selects the first child of the second child,
        /// and an empty sequence returns this item.
        /// </summary>
        public TreeStructureItem<T> GetTreeItemAt(IEnumerable<int> index)
        {
            var current = this;
            foreach (int item in index)
                current = current.Children[item];

            return current;
        }

        public TreeStructureItem<T> GetTreeItemAt(params int[] index)
        {
            return GetTreeItemAt((IEnumerable<int>)index);
        }

        /// <summary>
        /// Climbs from item toward this item, recording each position within its parent, then
        /// reverses. Example: for the first child of this item's second child, [0, 1] is collected
        /// and [1, 0] returned; item equal to this yields an empty array.
        /// </summary>
        public int[] GetIndexPathTo(TreeStructureItem<T> item)
        {
            if (Root != item.Root)
                throw new ArgumentException("parameter item must belong to the same tree");

            var list = new List<int>();
            while (item != this && item.Parent != null)
            {
                list.Add(item.Parent.Children.IndexOf(item));
                item = item.Parent;
            }

            // The climb stopped at the tree's root item without meeting this one, so item is not
            // below this item.
            if (item != this)
                throw new ArgumentException("item is not a child of this");

            list.Reverse();

            return list.ToArray();
        }

        /// <summary>
        /// The first element is the position below the tree's root item.
        /// </summary>
        public int[] GetIndexPath()
        {
            return Root.RootTreeItem.GetIndexPathTo(this);
        }

        /// <summary>
        /// Ordered from the tree's root item down to this item, both ends included.
        /// </summary>
        public IList GetTreeItemPath()
        {
            var path = new List<TreeStructureItem<T>>();

            var iter = this.Parent;
            while (iter != null)
            {
                path.Add(iter);
                iter = iter.Parent;
            }
            path.Reverse();

            path.Add(this);
            return path;
        }

        /// <summary>
        /// Ancestor values are read through Value, which reports an access to the root, while this
        /// item's own value is read from the field without that report.
        /// </summary>
        public IList<T> GetElementPath()
        {
            var path = new List<T>();

            var iter = this.Parent;
            while (iter != null)
            {
                path.Add(iter.Value);
                iter = iter.Parent;
            }
            path.Reverse();

            path.Add(this._mValue);
            return path;
        }

        public string GetTreeItemPathAsString(char separator, TreeItemToString<T> toString)
        {
            return GetTreeItemPathAsString(null, separator, toString);
        }

        /// <summary>
        /// Builds the string from this item upward, prepending each part, and stops before
        /// ancestor, which is left out. Example with '/' and the chain R &gt; A &gt; B, ancestor R,
        /// gives "A/B"; a null ancestor also includes the tree's root item. An ancestor that is not
        /// above this item, including this item itself, yields an empty string.
        /// </summary>
        public string GetTreeItemPathAsString(TreeStructureItem<T> ancestor, char separator, TreeItemToString<T> toString)
        {
            var res = string.Empty;

            if (ancestor != null && !IsChildOf(ancestor))
            {
                return (res);
            }

            var iter = this;
            while (iter != ancestor)
            {
                if (res.Length != 0)
                    res = toString(iter) + separator + res;
                else
                    res = toString(iter);

                iter = iter.Parent;
            }

            return res;
        }

        /// <summary>
        /// The tree's root item is part of the path here, and its Value is converted with ToString
        /// as well.
        /// </summary>
        public string GetTreeItemPathAsString(char separator)
        {
            return GetTreeItemPathAsString(separator, item => item.Value.ToString());
        }

        /// <summary>
        /// A non-empty overwritten string wins; otherwise each index below the first is printed
        /// one-based and joined with dots. Example: index path [0, 2, 1] builds "3.2." and returns
        /// "3.2"; an item directly below the tree's root item gets an empty string.
        /// </summary>
        public string PathAsString
        {
            get
            {
                if (!string.IsNullOrEmpty(_overwrittenPathAsString))
                {
                    return _overwrittenPathAsString;
                }
                var path = "";
                var indexPath = GetIndexPath();
                for (var i = 1; i < indexPath.Length; i++)
                {
                    path += (indexPath[i] + 1) + ".";
                }
                if (path.Length > 1)
                {
                    return path.Substring(0, path.Length - 1);
                }
                return path;
            }
        }

        /// <summary>
        /// Passing null or an empty string returns PathAsString to the computed value.
        /// </summary>
        public void OverwritePathAsString(string newPathAsString)
        {
            _overwrittenPathAsString = newPathAsString;
        }

        #region Find

        internal T Find(Func<T, bool> match)
        {
            return Find(this, match);
        }

        internal TreeStructureItem<T> Find(Func<TreeStructureItem<T>, bool> match)
        {
            return Find(this, match);
        }

        /// <summary>
        /// Preorder search including node itself. A match whose value is null looks the same as no
        /// match, so the search goes on. Reading Children creates an empty collection on each leaf
        /// visited.
        /// </summary>
        T Find(TreeStructureItem<T> node, Func<T, bool> match)
        {
            if (match(node.Value))
                return node.Value;

            for (var i = 0; i < node.Children.Count; i++)
            {
                var val = Find(node.Children[i], match);
                if (val != null)
                    return val;
            }

            return default(T);
        }

        TreeStructureItem<T> Find(TreeStructureItem<T> node, Func<TreeStructureItem<T>, bool> match)
        {
            if (match(node))
                return node;

            for (var i = 0; i < node.Children.Count; i++)
            {
                var val = Find(node.Children[i], match);
                if (val != null)
                    return val;
            }

            return null;
        }

        /// <summary>
        /// Level-order search that leaves out this item; when nothing matches, default(T) is
        /// returned.
        /// </summary>
        public virtual T FindInBreadth(Func<T, bool> predicate)
        {
            return BreadthFirstEnumerator.Skip(1).FirstOrDefault(predicate);
        }

        /// <summary>
        /// Searches each child's subtree in preorder, leaving out this item itself.
        /// </summary>
        public virtual T FindInDepth(Func<T, bool> predicate)
        {
            if (HasChildren)
            {
                for (var i = 0; i < Children.Count; i++)
                {
                    var val = Children[i].Find(predicate);
                    if (val != null)
                        return val;
                }
            }
            return default(T);
        }

        public virtual TreeStructureItem<T> FindInBreadth(Func<TreeStructureItem<T>, bool> predicate)
        {
            return BreadthFirstTreeItemEnumerator.Skip(1).FirstOrDefault(predicate);
        }

        public virtual TreeStructureItem<T> FindInDepth(Func<TreeStructureItem<T>, bool> predicate)
        {
            if (HasChildren)
            {
                for (var i = 0; i < Children.Count; i++)
                {
                    var val = Children[i].Find(predicate);
                    if (val != null)
                        return val;
                }
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Unlike Detach, which silently does nothing for an item without a parent, this throws.
        /// </summary>
        public void Delete()
        {
            if (Parent == null)
                throw new InvalidOperationException("cannot delete root item");
            Detach();
        }

        /// <summary>
        /// Removal goes through the parent's child collection; the item is returned so it can be
        /// reattached elsewhere.
        /// </summary>
        public TreeStructureItem<T> Detach()
        {
            if (Parent != null)
                Siblings.Delete(this);
            return this;
        }

        [IgnoreDataMember]
        public IEnumerable<T> DepthFirstEnumerator
        {
            get
            {
                foreach (var item in DepthFirstTreeItemEnumerator)
                {
                    yield return item.Value;
                }
            }
        }

        /// <summary>
        /// Lazy preorder that yields this item first; each level keeps its own nested enumerator,
        /// so one step costs time in proportion to the depth. Null entries in a child collection
        /// are skipped.
        /// </summary>
        [IgnoreDataMember]
        public IEnumerable<TreeStructureItem<T>> DepthFirstTreeItemEnumerator
        {
            get
            {
                yield return this;
                if (_mChildren != null)
                {
                    for (var i = 0; i < Children.Count; i++)
                    {
                        var node = Children[i];
                        if (node != null)
                        {
                            using (var childEnum = node.DepthFirstTreeItemEnumerator.GetEnumerator())
                            {
                                while (childEnum.MoveNext())
                                {
                                    yield return childEnum.Current;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Children are enqueued before the node is yielded, so they are taken as they stood when
        /// their parent was dequeued.
        /// </summary>
        [IgnoreDataMember]
        public IEnumerable<TreeStructureItem<T>> BreadthFirstTreeItemEnumerator
        {
            get
            {
                var todo = new Queue<TreeStructureItem<T>>();
                todo.Enqueue(this);

                while (todo.Count > 0)
                {
                    var node = todo.Dequeue();
                    if (node._mChildren != null)
                    {
                        for (var i = 0; i < node.Children.Count; i++)
                        {
                            todo.Enqueue(node.Children[i]);
                        }
                    }
                    yield return node;
                }
            }
        }

        [IgnoreDataMember]
        public IEnumerable<T> BreadthFirstEnumerator
        {
            get
            {
                foreach (var item in BreadthFirstTreeItemEnumerator)
                {
                    yield return item.Value;
                }
            }
        }

        /// <summary>
        /// The target is clamped to 0 through Count - 1. Example: with 4 siblings, this at 1 and
        /// index 10, the target becomes 3; after removal 3 siblings remain, so 3 equals Count and
        /// the item is appended. Items without a parent, or not found among their siblings, stay
        /// put.
        /// </summary>
        public void SetTreeItemIndex(int index)
        {
            if (Parent == null)
                return;

            var thisList = Siblings;
            var thisIndex = thisList.IndexOf(this);
            index = Math.Min(thisList.Count - 1, Math.Max(index, 0));

            if (thisIndex == -1 || index == thisIndex)
                return;

            thisList.Delete(this);
            if (index == thisList.Count)
                thisList.Add(this);
            else
                thisList.Insert(index, this);
        }

        /// <summary>
        /// Copies this subtree into a new TreeStructure, where the copy becomes a child of the new
        /// tree's root item. The item objects are new, but each Value is assigned, so
        /// reference-type values are shared with the source.
        /// </summary>
        public TreeStructure<T> Branch()
        {
            var branch = new TreeStructure<T>();

            var rootItem = this;
            TreeStructureItem<T> newRootItem = branch.Root.RootTreeItem.Children.Add(Value);
            newRootItem.FillNodesRek(branch, rootItem);

            return branch;
        }

        /// <summary>
        /// Each copied child is created with branch as its owner and added to this item's Children
        /// before its own subtree is copied.
        /// </summary>
        void FillNodesRek(TreeStructure<T> branch, TreeStructureItem<T> sourceItem)
        {
            for (var i = 0; i < sourceItem.Children.Count; i++)
            {
                TreeStructureItem<T> child = sourceItem.Children[i];
                var newTreeItem = new TreeStructureItem<T>(branch, child.Value);
                Children.Add(newTreeItem);
                newTreeItem.FillNodesRek(branch, child);
            }
        }

        /// <summary>
        /// Lists ancestors from the nearest parent upward, stopping before the owner tree's root
        /// item; the hash set ends the walk if a parent repeats. It needs Owner to be set.
        /// </summary>
        public IEnumerable<TreeStructureItem<T>> ParentList()
        {
            var parentsList = new List<TreeStructureItem<T>>();
            var hashset = new HashSet<TreeStructureItem<T>>();
            var parentItem = Parent;
            while (parentItem != null && parentItem != Owner.Root.RootTreeItem)
            {
                if (!hashset.Add(parentItem))
                    break;
                parentsList.Add(parentItem);
                parentItem = parentItem.Parent;
            }

            return parentsList;
        }

        #endregion

        #region Internal Functions

        /// <summary>
        /// The item and its subtree become a separate tree under a fresh TreeStructureRoot; Owner
        /// is left unchanged.
        /// </summary>
        internal void InternalDetach()
        {
            Parent = null;
            SetRootLink(new TreeStructureRoot<T>(this));
        }

        /// <summary>
        /// A null parent only clears Parent and leaves Root as it was.
        /// </summary>
        internal void InternalSetParent(TreeStructureItem<T> parent)
        {
            Parent = parent;
            if (Parent != null)
                SetRootLink(parent.Root);
        }

        /// <summary>
        /// Like the overload above, but Owner is replaced even when the parent is null.
        /// </summary>
        internal void InternalSetParent(TreeStructureItem<T> parent, TreeStructure<T> owner)
        {
            Parent = parent;
            Owner = owner;
            if (Parent != null)
                SetRootLink(parent.Root, owner);
        }

        #endregion
    }
}
