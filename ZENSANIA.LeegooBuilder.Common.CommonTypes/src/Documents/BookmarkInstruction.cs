/*
 * Represents a bookmark node in the instruction tree with two child instructions, a name and a
 * body, either of which may be null. Variable application, child removal and the flattened InDepth
 * walk all visit Name before Body, and ToString renders the same pair as an S-expression.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class BookmarkInstruction : NodeInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Bookmark;

    /// <summary>
    /// Kept out of both JSON and data-contract serialization because the list begins with this
    /// instance itself. The walk is pre-order: this node, then Name's subtree, then Body's, with
    /// null children skipped.
    /// </summary>
    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (Name != null)
                res.AddRange(Name.InDepth);
            if (Body != null)
                res.AddRange(Body.InDepth);
            return res;
        }
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Name, Body];

    private Instruction _name;

    [JsonPropertyName("n")]
    [SExpressionArgument("n", 0)]
    public Instruction Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    private Instruction _body;

    [JsonPropertyName("body")]
    [SExpressionArgument("body", 1)]
    public Instruction Body
    {
        get => _body;
        set => SetProperty(ref _body, value);
    }

    public override void RemoveChild(Instruction child)
    {
        // Both checks run; an instruction that matches neither child is ignored.
        if (Name == child)
            Name = null;
        if (Body == child)
            Body = null;
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Name?.ApplyVariables(vars);
        Body?.ApplyVariables(vars);
    }

    public override string ToString()
    {
        return $"(BOOKMARK {Name} {Body})";
    }
}
