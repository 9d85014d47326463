/*
 * A node that pairs a Condition with a Body, plus a SearchUpward flag, and prints as
 * "(SELECT-COMPONENT :UP T :COND c body)" with absent parts left out. Substitution, flattening,
 * Children and removal all visit Condition before Body.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class SelectComponentInstruction : NodeInstruction
    {
        #region Properties

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.SelectComponent; }
        }
        
        private bool _searchUpward;
        [JsonPropertyName("up")]
        [SExpressionKeyword("up")]
        public bool SearchUpward
        {
            get => _searchUpward;
            set => SetProperty(ref _searchUpward, value);
        }
        
        /// <summary>
        /// Plain auto-properties: unlike SearchUpward, assigning Condition or Body, including
        /// through RemoveChild, raises no PropertyChanged.
        /// </summary>
        [JsonPropertyName("cond")]
        [SExpressionArgument("cond", 0)]
        public Instruction? Condition { get; set; }

        [JsonPropertyName("body")]
        [SExpressionArgument("body", 1)]
        public Instruction? Body { get; set; }
        #endregion

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth {
            get => [this, ..Condition?.InDepth ?? [], ..Body?.InDepth ?? []]; }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children {
            // Always two entries, in Condition, Body order, and either may be null.
            get => [Condition, Body]; }

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            Condition?.ApplyVariables(vars);
            Body?.ApplyVariables(vars);
        }

        public override void RemoveChild(Instruction? child)
        {
            // Compares by reference and checks both slots, so one instance used in both is cleared
            // from both.
            if (ReferenceEquals(Condition, child)) Condition = null;
            if (ReferenceEquals(Body, child)) Body = null;
        }

        public override string ToString()
        {
            var s = "(SELECT-COMPONENT";
            // Example: SearchUpward false, Condition c and Body b give "(SELECT-COMPONENT :COND c
            // b)".
            if (SearchUpward) s += " :UP T";
            if (Condition != null) s += $" :COND {Condition}";
            if (Body != null) s += $" {Body}";
            s += ")";
            return s;
        }
    }
}
