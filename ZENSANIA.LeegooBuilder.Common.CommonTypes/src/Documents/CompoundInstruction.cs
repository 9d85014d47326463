/*
 * Concatenation node holding an ordered, observable list of child instructions and an optional
 * separator string. ApplyVariables substitutes into the separator and then into each child, while
 * ApplyOwnVariables touches only the separator. Children returns a copy of Body, and InDepth
 * flattens the subtree pre-order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class CompoundInstruction : NodeInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Compound;

    private string _separator;

    [JsonPropertyName("s")]
    [SExpressionKeyword("s")]
    public string Separator
    {
        get => _separator;
        set => SetProperty(ref _separator, value);
    }

    [JsonPropertyName("body")]
    [SExpressionArgument("body", 0)]
    public ObservableCollection<Instruction> Body { get; set; } = [];

    public CompoundInstruction()
    {
    }

    public CompoundInstruction(params Instruction[] instructions)
    {
        // The spread copies the array into a new ObservableCollection, replacing the empty
        // default.
        Body = [..instructions];
    }

    public CompoundInstruction(IEnumerable<Instruction> instructions)
    {
        Body = [..instructions];
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Separator = Separator?.ReplaceKeyInString(vars);
        Body?.ForEach(y => y.ApplyVariables(vars));
    }

    protected override void ApplyOwnVariables(IDictionary<string, string> vars)
    {
        Separator = Separator?.ReplaceKeyInString(vars);
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => Body.ToList();

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var ret = new List<Instruction> { this };
            // Null entries in Body are skipped here.
            foreach (var x in Body)
                if (x != null)
                    ret.AddRange(x.InDepth);
            return ret;
        }
    }

    public override void RemoveChild(Instruction child)
    {
        Body.Remove(child);
    }

    public override string ToString()
    {
        // Example: Separator ", " with children A and B gives (CONCAT :SEP ', ' A B); an empty
        // Body with no separator gives (CONCAT).
        var ret = "(CONCAT";
        if (!Separator.IsNullOrEmpty())
            ret += $" :SEP '{Separator}'";
        if (Body.Count > 0)
            ret += $" {string.Join(" ", Body.Select(x => x.ToString()))}";
        ret += ")";
        return ret;
    }
}
