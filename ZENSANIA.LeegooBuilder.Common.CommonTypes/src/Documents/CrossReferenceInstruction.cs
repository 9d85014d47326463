/*
 * Reference node that wraps a single bookmark instruction, which may be null. Variable
 * substitution, removal and the InDepth walk all delegate to that one child, and ToString renders
 * it as a REF expression.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class CrossReferenceInstruction : NodeInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.CrossReference;

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (Bookmark != null)
                res.AddRange(Bookmark.InDepth);
            return res;
        }
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Bookmark];

    private Instruction _bookmark;

    [JsonPropertyName("b")]
    [SExpressionArgument("b", 0)]
    public Instruction Bookmark
    {
        get => _bookmark;
        set => SetProperty(ref _bookmark, value);
    }

    public override void RemoveChild(Instruction child)
    {
        if (Bookmark == child)
            Bookmark = null;
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Bookmark?.ApplyVariables(vars);
    }

    public override string ToString()
    {
        // A null Bookmark renders as (REF ).
        return $"(REF {Bookmark})";
    }
}
