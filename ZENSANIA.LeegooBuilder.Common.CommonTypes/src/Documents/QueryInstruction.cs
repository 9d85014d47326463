/*
 * An if-then-else node with three optional instruction slots: Predicate, Then and Else. Variable
 * substitution and pre-order flattening visit them in that order, Children always returns three
 * entries including nulls, and ToString leaves out absent branches.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class QueryInstruction : NodeInstruction
    {
        #region Properties

        private Instruction? _predicate;
        [JsonPropertyName("if")]
        [SExpressionArgument("if", 0)]
        public Instruction? Predicate
        {
            get => _predicate;
            set => SetProperty(ref _predicate, value);
        }

        private Instruction? _then;
        [JsonPropertyName("then")]
        [SExpressionArgument("then", 1)]
        public Instruction? Then
        {
            get => _then;
            set => SetProperty(ref _then, value);
        }

        private Instruction? _else;
        [JsonPropertyName("else")]
        [SExpressionArgument("else", 2)]
        public Instruction? Else
        {
            get => _else;
            set => SetProperty(ref _else, value);
        }

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.Query; }
        }
        #endregion

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            // Each child is rewritten in place, and null slots are skipped.
            Predicate?.ApplyVariables(vars);
            Then?.ApplyVariables(vars);
            Else?.ApplyVariables(vars);
        }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children {
            get => [Predicate, Then, Else]; }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth {
            // Example: Predicate p and Else e, both leaves, with Then null, give [this, p, e].
            get => [this, ..Predicate?.InDepth ?? [], ..Then?.InDepth ?? [], ..Else?.InDepth ?? []]; }
        
        public override void RemoveChild(Instruction? child)
        {
            // The checks are independent, so an instance held in several slots is cleared from
            // each; matching uses reference identity.
            if (ReferenceEquals(Predicate, child)) Predicate = null;
            if (ReferenceEquals(Then, child)) Then = null;
            if (ReferenceEquals(Else, child)) Else = null;
        }

        public override string ToString()
        {
            // A null Predicate still leaves the space, so an empty node prints "(IF )".
            var ret = $"(IF {Predicate}";

            // Example: Predicate p with only Then t gives "(IF p t)"; with Then null and Else e
            // the output is "(IF p e)".
            if (Then != null) ret += $" {Then}";
            if (Else != null) ret += $" {Else}";
            ret += ")";
            return ret;
        }
    }
}
