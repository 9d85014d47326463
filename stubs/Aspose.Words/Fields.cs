// Stand-in for Aspose.Words fields: start, separator and end nodes in the paragraphs, and Field views over them.
using System.Text;

namespace Aspose.Words.Fields
{
    public enum FieldType { FieldNone = 0, FieldMergeField = 59, FieldDocVariable = 64, FieldHyperlink = 88, FieldPage = 33, FieldNumPages = 26, FieldIf = 7, FieldUnknown = 1000 }

    public abstract class FieldChar : Node
    {
        protected FieldChar(DocumentBase doc, FieldType type) : base(doc) { FieldType = type; }
        public FieldType FieldType { get; set; }
        public bool IsDirty { get; set; }
        public bool IsLocked { get; set; }
        public Field GetField() => Field.For(this);
    }

    public class FieldStart : FieldChar
    {
        public FieldStart(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldStart;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new FieldStart(doc, FieldType);
    }

    public class FieldSeparator : FieldChar
    {
        public FieldSeparator(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldSeparator;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new FieldSeparator(doc, FieldType);
    }

    public class FieldEnd : FieldChar
    {
        public FieldEnd(DocumentBase doc, FieldType type) : base(doc, type) { }
        public override NodeType NodeType => NodeType.FieldEnd;
        public bool HasSeparator => Field.For(this)?.Separator != null;
        internal override Node CloneTo(DocumentBase doc, bool deep) => new FieldEnd(doc, FieldType);
    }

    public class Field
    {
        public FieldStart Start { get; internal set; }
        public FieldSeparator Separator { get; internal set; }
        public FieldEnd End { get; internal set; }
        public FieldType Type => Start.FieldType;
        public bool IsLocked { get => Start.IsLocked; set => Start.IsLocked = value; }

        internal static Field For(FieldChar fieldChar)
        {
            var start = fieldChar as FieldStart;
            var root = fieldChar.Document;
            if (start == null)
            {
                int depth = 0;
                for (var n = fieldChar.PreviousPreOrder(root); n != null; n = n.PreviousPreOrder(root))
                {
                    if (n is FieldEnd) depth++;
                    else if (n is FieldStart s) { if (depth == 0) { start = s; break; } depth--; }
                }
                if (start == null) return null;
            }
            Field field = start.FieldType switch
            {
                FieldType.FieldHyperlink => new FieldHyperlink(),
                FieldType.FieldMergeField => new FieldMergeField(),
                FieldType.FieldDocVariable => new FieldDocVariable(),
                _ => new Field(),
            };
            field.Start = start;
            int level = 0;
            for (var n = start.NextPreOrder(root); n != null; n = n.NextPreOrder(root))
            {
                if (n is FieldStart) level++;
                else if (n is FieldSeparator sep && level == 0) field.Separator = sep;
                else if (n is FieldEnd end) { if (level == 0) { field.End = end; break; } level--; }
            }
            return field;
        }

        private IEnumerable<Node> Between(Node from, Node to)
        {
            if (from == null || to == null) yield break;
            var root = from.Document;
            for (var n = from.NextPreOrder(root); n != null && n != to; n = n.NextPreOrder(root)) yield return n;
        }

        public string GetFieldCode() => string.Concat(Between(Start, (Node)Separator ?? End).OfType<Run>().Select(r => r.Text));

        public string Result
        {
            get => Separator == null ? "" : string.Concat(Between(Separator, End).OfType<Run>().Select(r => r.Text));
            set
            {
                if (End == null) return;
                if (Separator == null)
                {
                    Separator = new FieldSeparator(Start.Document, Start.FieldType);
                    End.ParentNode.InsertBefore(Separator, End);
                }
                var runs = Between(Separator, End).OfType<Run>().ToList();
                foreach (var r in runs.Skip(1)) r.Remove();
                if (runs.Count > 0) runs[0].Text = value ?? "";
                else End.ParentNode.InsertBefore(new Run(Start.Document, value ?? ""), End);
            }
        }

        public string DisplayResult => Result;

        /// <summary>
        /// Does nothing in this stub, so a field result changes only when Result is set. In
        /// Aspose.Words, Update recalculates the field result from the field code.
        /// </summary>
        public void Update() { }

        // Removes the whole field; returns the node after it.
        public Node Remove()
        {
            var after = End?.NextSibling;
            foreach (var n in Between(Start, End).Where(n => !n.IsComposite).ToList()) n.Remove();
            End?.Remove();
            Start.Remove();
            return after;
        }

        // Replaces the field by its result text.
        public bool Unlink()
        {
            if (End == null) return false;
            foreach (var n in Between(Start, (Node)Separator ?? End).Where(n => !n.IsComposite).ToList()) n.Remove();
            Separator?.Remove();
            End.Remove();
            Start.Remove();
            return true;
        }

        protected string Argument(int index)
        {
            var parts = new List<string>();
            var code = GetFieldCode().Trim();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (var c in code + " ")
            {
                if (c == '"') { quoted = !quoted; continue; }
                if (c == ' ' && !quoted) { if (sb.Length > 0) { parts.Add(sb.ToString()); sb.Clear(); } continue; }
                sb.Append(c);
            }
            return index < parts.Count ? parts[index] : "";
        }
    }

    public class FieldHyperlink : Field
    {
        public string Address => Argument(1);
        /// <summary>
        /// Always empty in this stub, whatever the field code holds. In Aspose.Words, SubAddress
        /// gives the location within the target, taken from the \l switch of the hyperlink field.
        /// </summary>
        public string SubAddress => "";
    }

    public class FieldMergeField : Field
    {
        public string FieldName => Argument(1);
    }

    public class FieldDocVariable : Field
    {
        public string VariableName => Argument(1);
    }
}

namespace Aspose.Words
{
    using Aspose.Words.Fields;

    public class FieldCollection : IEnumerable<Field>
    {
        private readonly Node node;
        internal FieldCollection(Node node) { this.node = node; }
        private List<Field> Items => (node as CompositeNode)?.Descendants().OfType<FieldStart>().Select(s => s.GetField()).Where(f => f != null).ToList() ?? new List<Field>();
        public int Count => Items.Count;
        public Field this[int index] => Items[index];
        public void Clear() { foreach (var f in Items) f.Remove(); }
        public IEnumerator<Field> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
