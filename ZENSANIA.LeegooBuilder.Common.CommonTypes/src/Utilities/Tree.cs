/*
 * Builds an observable generic tree whose root node is created along with the tree. Each node
 * holds a value, a child list and a link to its parent. Only Root, Value and Children are
 * serialized, so a deserialized tree has no parent links or owning tree. InDepth walks the nodes
 * lazily in depth-first pre-order.
 */
using PrismCompatibility;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

/// <summary>
/// Represents a tree that doesn't allow null values.
/// </summary>
[DataContract]
public class Tree<T> : BindableBase
{
    private TreeNode<T> _root;

    public Tree()
    {
        _root = new TreeNode<T>(this);
    }

    [DataMember(Order = 10)]
    public TreeNode<T> Root
    {
        get => _root;
        set => SetProperty(ref _root, value);
    }

    [IgnoreDataMember]
    [JsonIgnore]
    public IEnumerable<TreeNode<T>> Children => Root.Children;

    [IgnoreDataMember]
    [JsonIgnore]
    public IEnumerable<TreeNode<T>> InDepth => Root.InDepth;
}

/// <summary>
/// Represents a node of the tree <see cref="Tree{T}"/>.
/// </summary>
[DataContract]
public class TreeNode<T> : BindableBase
{
    private IList<TreeNode<T>> _children = new List<TreeNode<T>>();
    private T _value;
    private TreeNode<T> _parent;

    /// <summary>
    /// Marked as the System.Text.Json constructor; Tree is get-only, so nodes built this way keep a
    /// null owner.
    /// </summary>
    [JsonConstructor]
    private TreeNode()
    {
        Tree = null;
    }

    public TreeNode(Tree<T> tree)
    {
        Tree = tree;
    }

    /// <summary>
    /// Sets Parent but does not add the node to parent.Children; the caller must add it there for
    /// InDepth to reach it.
    /// </summary>
    public TreeNode(Tree<T> tree, TreeNode<T> parent, T value)
    {
        Tree = tree;
        Parent = parent;
        Value = value;
    }

    [DataMember(Order = 10)]
    public T Value
    {
        get => _value;
        set => SetProperty(ref _value, value);
    }

    [IgnoreDataMember]
    [JsonIgnore]
    public TreeNode<T> Parent
    {
        get => _parent;
        set => SetProperty(ref _parent, value);
    }

    [DataMember(Order = 20)]
    public IList<TreeNode<T>> Children
    {
        get => _children;
        set => SetProperty(ref _children, value);
    }

    [IgnoreDataMember]
    [JsonIgnore]
    public Tree<T> Tree { get; }

    /// <summary>
    /// Flat see of all children and subchildren.
    /// </summary>
    [IgnoreDataMember]
    [JsonIgnore]
    public IEnumerable<TreeNode<T>> InDepth
    {
        // Yields the node, then each child's subtree in order; for root A with children B (which
        // has child D) and C, the order is A, B, D, C.
        get
        {
            yield return this;
            foreach (var child in Children.SelectMany(x => x.InDepth))
            {
                yield return child;
            }
        }
    }
}
