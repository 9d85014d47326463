// Stand-in for Aspose.Words: the node tree (Node, CompositeNode, NodeCollection) shared by every document part.
using System.Text;

namespace Aspose.Words
{
    public enum NodeType
    {
        Any, Document, Section, Body, HeaderFooter, Table, Row, Cell, Paragraph, Run, FieldStart, FieldSeparator, FieldEnd,
        BookmarkStart, BookmarkEnd, Comment, CommentRangeStart, CommentRangeEnd, Shape, StructuredDocumentTag, Element,
    }

    public abstract class Node
    {
        protected Node(DocumentBase doc) { Document = doc; }

        public DocumentBase Document { get; internal set; }
        public CompositeNode ParentNode { get; internal set; }
        public abstract NodeType NodeType { get; }
        public virtual bool IsComposite => false;

        public Node NextSibling => Sibling(1);
        public Node PreviousSibling => Sibling(-1);

        private Node Sibling(int step)
        {
            if (ParentNode == null) return null;
            int i = ParentNode.Children.IndexOf(this) + step;
            return i >= 0 && i < ParentNode.Children.Count ? ParentNode.Children[i] : null;
        }

        public Range Range => new Range(this);

        public T As<T>() where T : Node => this as T;

        public void Remove() => ParentNode?.RemoveChild(this);

        public CompositeNode GetAncestor(NodeType type)
        {
            for (var p = ParentNode; p != null; p = p.ParentNode) if (p.NodeType == type) return p;
            return null;
        }

        public CompositeNode GetAncestor(Type type)
        {
            for (var p = ParentNode; p != null; p = p.ParentNode) if (type.IsInstanceOfType(p)) return p;
            return null;
        }

        // Depth-first order within rootNode.
        public Node NextPreOrder(Node rootNode)
        {
            if (this is CompositeNode c && c.Children.Count > 0) return c.Children[0];
            for (Node n = this; n != null && n != rootNode; n = n.ParentNode)
                if (n.NextSibling != null) return n.NextSibling;
            return null;
        }

        public Node PreviousPreOrder(Node rootNode)
        {
            if (this == rootNode) return null;
            var prev = PreviousSibling;
            if (prev == null) return ParentNode;
            while (prev is CompositeNode c && c.Children.Count > 0) prev = c.Children[^1];
            return prev;
        }

        public virtual string GetText() => "";

        public string ToString(SaveFormat format) => format == SaveFormat.Text ? GetText().Replace("\r", "\r\n").Replace("\a", "") : GetText();

        public Node Clone(bool isCloneChildren) => CloneTo(Document, isCloneChildren);

        internal abstract Node CloneTo(DocumentBase doc, bool deep);

        internal void SetDocument(DocumentBase doc)
        {
            Document = doc;
            if (this is CompositeNode c) foreach (var child in c.Children) child.SetDocument(doc);
        }
    }

    public abstract class CompositeNode : Node, IEnumerable<Node>
    {
        internal readonly List<Node> Children = new List<Node>();

        protected CompositeNode(DocumentBase doc) : base(doc) { }

        public override bool IsComposite => true;
        public Node FirstChild => Children.FirstOrDefault();
        public Node LastChild => Children.LastOrDefault();
        public bool HasChildNodes => Children.Count > 0;
        public NodeCollection ChildNodes => new NodeCollection(this, NodeType.Any, false);
        public int Count => Children.Count;

        public override string GetText() => string.Concat(Children.Select(c => c.GetText()));

        public T AppendChild<T>(T newChild) where T : Node => InsertAt(Children.Count, newChild);

        public T PrependChild<T>(T newChild) where T : Node => InsertAt(0, newChild);

        public T InsertAfter<T>(T newChild, Node refChild) where T : Node =>
            InsertAt(refChild == null ? 0 : Children.IndexOf(refChild) + 1, newChild);

        public T InsertBefore<T>(T newChild, Node refChild) where T : Node =>
            InsertAt(refChild == null ? Children.Count : Children.IndexOf(refChild), newChild);

        /// <summary>
        /// This stub checks only the reference position and the owning document. Aspose.Words also
        /// throws ArgumentException when the node type may not be a child here, such as a Run
        /// appended straight to a Body; this stub accepts any node under any composite.
        /// </summary>
        private T InsertAt<T>(int index, T child) where T : Node
        {
            if (child == null) return null;
            if (index < 0) throw new ArgumentException("The reference node is not a child of this node.");
            if (child.Document != Document && child.Document != null && Document != null)
                throw new ArgumentException("The newChild was created from a different document than the one that created this node.");
            if (child.ParentNode != null)
            {
                if (child.ParentNode == this && Children.IndexOf(child) < index) index--;
                child.ParentNode.Children.Remove(child);
            }
            Children.Insert(index, child);
            child.ParentNode = this;
            return child;
        }

        public T RemoveChild<T>(T oldChild) where T : Node
        {
            if (oldChild != null && Children.Remove(oldChild)) oldChild.ParentNode = null;
            return oldChild;
        }

        public void RemoveAllChildren()
        {
            foreach (var c in Children) c.ParentNode = null;
            Children.Clear();
        }

        public NodeCollection GetChildNodes(NodeType nodeType, bool isDeep) => new NodeCollection(this, nodeType, isDeep);

        public Node GetChild(NodeType nodeType, int index, bool isDeep)
        {
            var list = GetChildNodes(nodeType, isDeep).ToList();
            if (index < 0) index += list.Count;
            return index >= 0 && index < list.Count ? list[index] : null;
        }

        internal IEnumerable<Node> Descendants()
        {
            foreach (var c in Children.ToList())
            {
                yield return c;
                if (c is CompositeNode cc) foreach (var d in cc.Descendants()) yield return d;
            }
        }

        internal T CloneChildren<T>(T copy, bool deep) where T : CompositeNode
        {
            if (deep) foreach (var c in Children) copy.AppendChild(c.CloneTo(copy.Document, true));
            return copy;
        }

        public IEnumerator<Node> GetEnumerator() => Children.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly CompositeNode parent;
        private readonly NodeType type;
        private readonly bool deep;

        internal NodeCollection(CompositeNode parent, NodeType type, bool deep) { this.parent = parent; this.type = type; this.deep = deep; }

        private List<Node> Items() =>
            (deep ? parent.Descendants() : parent.Children.ToList()).Where(n => type == NodeType.Any || n.NodeType == type).ToList();

        public int Count => Items().Count;
        public Node this[int index] { get { var l = Items(); if (index < 0) index += l.Count; return index >= 0 && index < l.Count ? l[index] : null; } }
        public void Add(Node node) => parent.AppendChild(node);
        public void Insert(int index, Node node) => parent.InsertBefore(node, this[index]);
        public void Remove(Node node) => node?.Remove();
        public void RemoveAt(int index) => this[index]?.Remove();
        public void Clear() { foreach (var n in Items()) n.Remove(); }
        public int IndexOf(Node node) => Items().IndexOf(node);
        public Node[] ToArray() => Items().ToArray();
        public IEnumerator<Node> GetEnumerator() => Items().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NodeCollection<T> : IEnumerable<T> where T : Node
    {
        private readonly NodeCollection inner;
        internal NodeCollection(CompositeNode parent, NodeType type, bool deep) { inner = new NodeCollection(parent, type, deep); }

        public int Count => inner.Count;
        public T this[int index] => (T)inner[index];
        public void Add(T node) => inner.Add(node);
        public void Insert(int index, T node) => inner.Insert(index, node);
        public void Remove(T node) => inner.Remove(node);
        public void RemoveAt(int index) => inner.RemoveAt(index);
        public void Clear() => inner.Clear();
        public int IndexOf(T node) => inner.IndexOf(node);
        public T[] ToArray() => inner.Cast<T>().ToArray();
        public IEnumerator<T> GetEnumerator() => inner.Cast<T>().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // The text of a node, with replace over its runs and the fields and bookmarks within.
    public class Range
    {
        private readonly Node node;
        internal Range(Node node) { this.node = node; }

        public string Text => node.GetText();
        public FieldCollection Fields => new FieldCollection(node);
        public BookmarkCollection Bookmarks => new BookmarkCollection(node);

        public int Replace(string pattern, string replacement) => ReplaceIn(s => s.Split(pattern).Length - 1, s => s.Replace(pattern, replacement ?? ""), pattern);

        public int Replace(System.Text.RegularExpressions.Regex pattern, string replacement) =>
            ReplaceIn(s => pattern.Matches(s).Count, s => pattern.Replace(s, replacement ?? ""), null);

        /// <summary>
        /// This stub counts and replaces matches one run at a time, so text split across runs is
        /// never found. In Aspose.Words, Replace matches text across the runs of a paragraph.
        /// </summary>
        private int ReplaceIn(Func<string, int> count, Func<string, string> replace, string plain)
        {
            if (plain == "") return 0;
            int total = 0;
            var runs = node is Run r ? new List<Run> { r } : node is CompositeNode c ? c.Descendants().OfType<Run>().ToList() : new List<Run>();
            foreach (var run in runs)
            {
                int n = count(run.Text);
                if (n > 0) { run.Text = replace(run.Text); total += n; }
            }
            return total;
        }

        public void Delete()
        {
            if (node is CompositeNode c) c.RemoveAllChildren(); else node.Remove();
        }
    }
}
