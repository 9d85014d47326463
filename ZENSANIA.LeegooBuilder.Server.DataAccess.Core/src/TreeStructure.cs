/*
 * Holds a tree of values under a hidden root item whose value is default(T), so the real top-level
 * items are that root's children, and the depth-first listings, Count and anchor methods skip it.
 * Structural edits such as insert, move and re-rooting go through TreeStructureItem and its
 * Children and Siblings collections. The root's change and access events are passed on to
 * protected virtual hooks for subclasses. BeginInit/EndInit form a nestable bracket whose
 * outermost EndInit runs OnEndInit and then OnLoaded. After data-contract deserialization, a fresh
 * hidden root with event wiring is built and the restored items are moved under it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core {

    #region Tree event

    /// <summary>
    /// Event payload: the affected item, the kind of change and a position index.
    /// </summary>
    public class TreeStructureEventArgs<T> : EventArgs
    {
        public TreeStructureItem<T> TreeItem;
        public ETreeItemEvent Change;
        public int Index;

        public TreeStructureEventArgs(TreeStructureItem<T> item, ETreeItemEvent change, int index)
        {
            TreeItem = item;
            Change = change;
            Index = index;
        }
    }
    #endregion

    /// <summary>
    /// Tree Structure Class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [DataContract]
    [IsScriptRelevant]
    public class TreeStructure<T>
    {
        #region loaded/init

        /// <summary>
        /// Ensures OnFirstInit runs only on the first BeginInit of the instance.
        /// </summary>
        private bool _firstInit = true;
        /// <summary>
        /// Set by OnLoaded, read through IsInitialized, and cleared by every BeginInit.
        /// </summary>
        private bool _loadFired = false;
        /// <summary>
        /// Nesting depth of BeginInit/EndInit; nonzero means IsLoading.
        /// </summary>
        private int fInitializing = 0;

        #endregion loaded/init

        /// <summary>
        /// Static, so every TreeStructure with the same T shares this one lock object; Count locks
        /// it.
        /// </summary>
        private static readonly object _syncRoot = new object();

        public object SyncRoot { get { return _syncRoot; } }

        /// <summary>
        /// True from the start of deserialization until OnDeserializedMethod has rebuilt the root.
        /// </summary>
        public bool IsDeserializing { get; private set; }

        [OnDeserializing()]
        private void OnDeserializingMethod(StreamingContext sc)
        {
            this.IsDeserializing = true;
        }

        [OnDeserialized()]
        void OnDeserializedMethod(StreamingContext sc)
        {
            // The serializer fills _root directly without subscribing its events, so the restored
            // root is kept aside, a wired root is built, and the restored items are moved under
            // it.
            TreeStructureItem<T> tempRoot = _root;
            InitRoot();

            this.ReplaceRoot(tempRoot);

            this.IsDeserializing = false;
        }

        [DataMember(Name = "Root")]
        private TreeStructureItem<T> _root;

        #region ctor

        public TreeStructure()
        {
            InitRoot();
        }

        void InitRoot()
        {
            // The events subscribed below belong to this hidden root's Root object.
            _root = new TreeStructureItem<T>(this, default(T));

            _root.Root.OnTreeItemChanged += Root_OnTreeItemChanged;
            _root.Root.OnValueChanged += Root_OnValueChanged;
            _root.Root.OnValueAccessed += new TreeStructureEventHandler<T>(Root_OnValueAccessed);
        }

        public TreeStructure(T rootItemValue)
            : this()
        {
            // The BeginInit/EndInit bracket makes OnEndInit and OnLoaded run once, after the value
            // is added.
            this.BeginInit();
            _root.Children.Add(rootItemValue);
            this.EndInit();
        }

        public TreeStructure(TreeStructureItem<T> rootItem)
            : this()
        {
            this.ReplaceRoot(rootItem);
        }

        void ReplaceRoot(TreeStructureItem<T> rootItem)
        {
            this.BeginInit();
            // The children of a root item are adopted one by one and re-parented to this tree's
            // hidden root; any other item is attached as a new top-level item together with its
            // subtree.
            if (rootItem.IsRoot)
            {
                lock (rootItem.Children.SyncRoot)
                {
                    foreach (TreeStructureItem<T> item in rootItem.Children)
                    {
                        item.InternalSetParent(_root, this);
                        _root.Children.Add(item);
                    }
                }
            }
            else
            {
                rootItem.InternalSetParent(_root, this);
                _root.Children.Add(rootItem);
            }
            this.EndInit();
        }
        #endregion ctor

        public TreeStructureRoot<T> Root
        {
            get
            {
                return this._root.Root;
            }
        }

        #region Events

        void Root_OnValueAccessed(object sender, TreeStructureEventArgs<T> e)
        {
            this.OnValueAccessed(e);
        }

        protected virtual void OnValueAccessed(TreeStructureEventArgs<T> e) { }

        void Root_OnValueChanged(object sender, TreeStructureEventArgs<T> e)
        {
            this.OnValueChanged(e);
        }

        protected virtual void OnValueChanged(TreeStructureEventArgs<T> e) { }

        void Root_OnTreeItemChanged(object sender, TreeStructureEventArgs<T> e)
        {
            this.OnTreeItemChanged(e);
        }

        protected virtual void OnTreeItemChanged(TreeStructureEventArgs<T> e) { }

        #endregion Events

        #region loaded/init

        public virtual void BeginInit()
        {
            // OnFirstInit runs once, before the first increment; each call also clears the loaded
            // flag so that a later OnLoaded can set it again.
            if (_firstInit)
            {
                _firstInit = false;
                this.OnFirstInit();
            }

            _loadFired = false;
            fInitializing++;
        }

        public virtual void EndInit()
        {
            // Only the call that balances the outermost BeginInit triggers OnEndInit; for example,
            // Begin, Begin, End, End fires it once, on the last End.
            if (--fInitializing == 0)
            {
                this.OnEndInit();
            }
        }

        protected virtual void OnFirstInit() { }

        protected virtual void OnEndInit()
        {
            this.OnLoaded();
        }

        protected virtual void OnLoaded()
        {
            // Reached from EndInit when the depth is back at zero, so IsLoading is false here; the
            // flag is set unless it was already set since the last BeginInit.
            if (this.IsLoading == false && this.IsInitialized == false)
            {
                _loadFired = true;
            }
        }

        public virtual bool IsLoading
        {
            get
            {
                return fInitializing != 0;
            }
        }

        protected virtual bool IsInitialized
        {
            get
            {
                return _loadFired;
            }
        }
        #endregion loaded/init

        #region Insert,Replace,Swap,Delete

        public virtual void Insert(T source, TreeStructureItem<T> dest, TreeStructureItemInsertMode insertMode)
        {
            // Before and After place source next to dest among its siblings; AddChild and
            // AddFirstChild put it under dest, at the end or the start; First and Last put it at
            // the start or end of dest's parent's children. Any other mode does nothing.
            switch (insertMode)
            {
                case TreeStructureItemInsertMode.Before:
                    dest.Siblings.InsertBefore(dest, source);
                    break;
                case TreeStructureItemInsertMode.After:
                    dest.Siblings.InsertAfter(dest, source);
                    break;
                case TreeStructureItemInsertMode.AddChild:
                    dest.Children.Add(source);
                    break;
                case TreeStructureItemInsertMode.AddFirstChild:
                    dest.Children.AddFirst(source);
                    break;
                case TreeStructureItemInsertMode.First:
                    dest.Parent.Children.AddFirst(source);
                    break;
                case TreeStructureItemInsertMode.Last:
                    dest.Parent.Children.Add(source);
                    break;
                default:
                    break;
            }


        }

        /// <summary>
        /// Same placement rules as the value overload, but an existing item is attached together
        /// with its subtree.
        /// </summary>
        public virtual void Insert(TreeStructureItem<T> source, TreeStructureItem<T> dest, TreeStructureItemInsertMode insertMode)
        {
            switch (insertMode)
            {
                case TreeStructureItemInsertMode.Before:
                    dest.Siblings.InsertBefore(dest, source);
                    break;
                case TreeStructureItemInsertMode.After:
                    dest.Siblings.InsertAfter(dest, source);
                    break;
                case TreeStructureItemInsertMode.AddChild:
                    dest.Children.Add(source);
                    break;
                case TreeStructureItemInsertMode.AddFirstChild:
                    dest.Children.AddFirst(source);
                    break;
                case TreeStructureItemInsertMode.First:
                    dest.Parent.Children.AddFirst(source);
                    break;
                case TreeStructureItemInsertMode.Last:
                    dest.Parent.Children.Add(source);
                    break;
                default:
                    break;
            }


        }

        public virtual void Add(T source, TreeStructureItem<T> dest)
        {
            // Adds source to dest's sibling list, at dest's level and not below it.
            dest.Siblings.Add(source);
        }

        public virtual void Add(TreeStructureItem<T> source, TreeStructureItem<T> dest)
        {
            dest.Siblings.Add(source);
        }

        public virtual void Replace(TreeStructureItem<T> source, TreeStructureItem<T> dest)
        {
            // Only the value is copied: source keeps its value, and both items stay where they
            // are.
            dest.Value = source.Value;
        }


        public virtual void Swap(TreeStructureItem<T> source, TreeStructureItem<T> dest)
        {
            // Exchanges the values, not the items, so positions and subtrees stay where they were.
            T sourceValue = source.Value;
            T destValue = dest.Value;
            dest.Value = sourceValue;
            source.Value = destValue;
        }

        public virtual void Delete(TreeStructureItem<T> source)
        {
            source.Delete();
        }

        public virtual void Move(TreeStructureItem<T> source, TreeStructureItem<T> dest)
        {
            // Detaches source first so it does not hang under two parents, then adds it with its
            // subtree under dest.
            source.Delete();
            dest.Children.Add(source);
        }

        public virtual void MoveTo(TreeStructureItem<T> source, TreeStructureItem<T> dest, TreeStructureItemInsertMode insertMode)
        {
            source.Delete();
            Insert(source, dest, insertMode);
        }

        public TreeStructureItem<T> NewTreeItem()
        {
            return NewTreeItem(default(T));
        }

        public TreeStructureItem<T> NewTreeItem(T value)
        {
            return new TreeStructureItem<T>(this, value);
        }

        public virtual void InsertAtRootLevel(T newRootItem)
        {
            // Count is the number of values after the hidden root in depth-first order, so zero
            // here means the tree is empty and the value becomes the only top-level item.
            if (Count == 0)
            {
                Root.RootTreeItem.Children.Add(newRootItem);
            }
            else
            {
                // The new item goes first at top level, then the former top-level items are moved
                // under it from last to first, each as first child, which keeps their order.
                // Example: A, B, C becomes N, A, B, C; moving C, then B, then A leaves N with
                // children A, B, C.
                Insert(newRootItem, Root.RootTreeItem.Children[0], TreeStructureItemInsertMode.Before);
                
                
                for (int i = Root.RootTreeItem.Children.Count - 1; i > 0; i--)
                {
                    MoveTo(Root.RootTreeItem.Children[i], Root.RootTreeItem.Children[0], TreeStructureItemInsertMode.AddFirstChild);
                }
            }
        }

        public virtual void RemoveRootLevel()
        {
            if (Count > 0)
            {
                var firstChild = Root.RootTreeItem.Children[0];

                // The reverse of InsertAtRootLevel. The first top-level item's children move to
                // the top level from last to first, each placed first, and then the emptied item
                // is deleted. Example: N(A, B, C), X becomes A, B, C, N, X and then A, B, C, X.
                for (int i = firstChild.Children.Count - 1; i >= 0; i--)
                {
                    MoveTo(firstChild.Children[i], Root.RootTreeItem,  TreeStructureItemInsertMode.AddFirstChild);
                }

                firstChild.Delete();
            }
        }
        #endregion Insert,Replace,Swap,Delete

        #region Find

        T Find(Func<T, bool> predicate)
        {
            // Searches each top-level subtree in order and returns the first hit, so the hidden
            // root is never tested; an empty tree yields default(T).
            if (!Root.RootTreeItem.HasChildren) return default(T);

            for (int i = 0; i < Root.RootTreeItem.Children.Count; i++)
            {
                var item = (Root.RootTreeItem.Children[i]).Find(predicate);
                if (item != null) return item;
            }
            return default(T);
        }

        TreeStructureItem<T> Find(Func<TreeStructureItem<T>, bool> predicate)
        {
            // The same scan over items, returning null when no top-level subtree matches.
            if (!Root.RootTreeItem.HasChildren) return null;

            for (int i = 0; i < Root.RootTreeItem.Children.Count; i++)
            {
                var item = (Root.RootTreeItem.Children[i]).Find(predicate);
                if (item != null) return item;
            }
            return null;
        }

        public virtual T FindInBreadth(Func<T, bool> predicate)
        {
            return Root.RootTreeItem.FindInBreadth(predicate);
        }

        public virtual T FindInDepth(Func<T, bool> predicate)
        {
            return Root.RootTreeItem.FindInDepth(predicate);
        }

        public virtual TreeStructureItem<T> FindInBreadth(Func<TreeStructureItem<T>, bool> predicate)
        {
            return Root.RootTreeItem.FindInBreadth(predicate);
        }

        /// <summary>All matching items in breadth-first order; like FindInBreadth, the root item is left out.</summary>
        public virtual IEnumerable<TreeStructureItem<T>> FindAllInBreadth(Func<TreeStructureItem<T>, bool> predicate)
        {
            return Root.RootTreeItem.BreadthFirstTreeItemEnumerator.Skip(1).Where(predicate);
        }

        public virtual TreeStructureItem<T> FindInDepth(Func<TreeStructureItem<T>, bool> predicate)
        {
            return Root.RootTreeItem.FindInDepth(predicate);
        }


        [IgnoreDataMember]
        public IEnumerable<T> InDepth
        {
            get
            {
                // Skip(1) drops the hidden root, which is the first value in depth-first order.
                return Root.RootTreeItem.DepthFirstEnumerator.Skip(1);
            }
        }

        public IList<T> ToList()
        {
            List<T> list = new List<T>();
            // Gives the values in depth-first order without the hidden root; the list is empty for
            // an empty tree.
            if (Root.RootTreeItem.HasChildren)
                list.AddRange(this.InDepth);

            return list;
        }

        public int Count
        {
            get
            {
                // Walks the whole depth-first sequence under the shared static lock on every call,
                // so the cost grows with the tree, and the result counts nested items as well as
                // top-level ones.
                lock (SyncRoot)
                {
                    return InDepth.Count();
                }
            }
        }
        #endregion Find

        #region Anchors
        public TreeStructureItem<T> FindAnchoredItem(int anchor)
        {
            if (Root != null)
            {
                // Uses the depth-first search with a test for an Anchor equal to the given number.
                return FindInDepth(x => x.Anchor == anchor);
            }
            return null;
        }

        public int AnchorCount()
        {
            if (Root != null)
            {
                // Counts the items whose Anchor is set, leaving out the hidden root.
                return Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).Count(x => x.Anchor != null);
            }
            return 0;
        }

        public void ClearAnchors()
        {
            if (Root != null)
            {
                // Sets Anchor to null on every anchored item reached depth-first after the hidden
                // root.
                CommonUtils.ForEach(Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).Where(x => x.Anchor != null), x => x.Anchor = null);
            }

        }
        #endregion Anchors
    }

}
