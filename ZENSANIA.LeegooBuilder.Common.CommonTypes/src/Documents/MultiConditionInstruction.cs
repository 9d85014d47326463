/*
 * A predicate node that combines any number of conditions with AND or OR, as chosen by
 * IsAndConnected. The conditions live in an observable collection. Substitution, flattening and
 * removal walk that collection in order, and ToString joins the entries inside one parenthesized
 * form, so an empty OR list prints "(OR )".
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public class MultiConditionInstruction : PredicateInstruction
    {
        #region Properties

        [JsonPropertyName("$idx")]
        public override InstructionType Type
        {
            get { return InstructionType.MultiCondition; }
        }

        private bool _isAndConnected;
        [JsonPropertyName("and")]
        [SExpressionKeyword("and")]
        public bool IsAndConnected
        {
            get => _isAndConnected;
            set => SetProperty(ref _isAndConnected, value);
        }
        
        /// <summary>
        /// Not routed through SetProperty: replacing the collection raises no PropertyChanged,
        /// though edits to it raise the collection's own events.
        /// </summary>
        [JsonPropertyName("cons")]
        [SExpressionArgument("cons", 0)]
        public ObservableCollection<Instruction> Conditions { get; set; } = [];

        public override void ApplyVariables(IDictionary<string, string?> vars)
        {
            foreach (var condition in Conditions) condition.ApplyVariables(vars);
        }
        #endregion

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> Children {
            // Returns a copy, so changing the returned list leaves Conditions untouched.
            get => Conditions.ToList(); }

        [JsonIgnore][IgnoreDataMember]
        public override List<Instruction?> InDepth {
            get => [this, ..Conditions.SelectMany(x => x?.InDepth ?? [])]; }
        
        public override void RemoveChild(Instruction? child)
        {
            // Removes the first entry equal to child and does nothing if none matches.
            Conditions.Remove(child);
        }

        public override string ToString()
        {
            var key = IsAndConnected ? "AND" : "OR";
            return $"({key} {string.Join(" ", Conditions)})";
        }
    }
}
