/*
 * A predicate node with one Condition slot, printed as "(HAS-PARENT cond)". Variable substitution,
 * the child list, pre-order flattening and removal all work on that single slot, and a change to
 * it notifies through SetProperty.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class HasParentInstruction : PredicateInstruction
    {
        #region Properties

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.HasParent; }
        }
        
        private Instruction _condition;
        [JsonPropertyName("cond")]
        [SExpressionArgument("cond", 0)]
        public Instruction Condition
        {
            get => _condition;
            set => SetProperty(ref _condition, value);
        }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Condition?.ApplyVariables(vars);
        }

        #endregion

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children { get => [Condition]; }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth { get => [this, ..Condition?.InDepth ?? []]; }
        
        public override void RemoveChild(Instruction? child)
        {
            // Compares by reference, so an equal but distinct instance is not removed.
            if (ReferenceEquals(Condition, child)) Condition = null;
        }

        public override string ToString()
        {
            return $"(HAS-PARENT {Condition})";
        }
    }
}
