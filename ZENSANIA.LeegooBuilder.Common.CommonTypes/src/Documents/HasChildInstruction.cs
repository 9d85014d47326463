/*
 * Predicate node whose single child is a condition instruction, which may be null. Substitution,
 * removal, the InDepth walk and ToString all delegate to that one child.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class HasChildInstruction : PredicateInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.HasChild;

    private Instruction _condition;

    [JsonPropertyName("cond")]
    [SExpressionArgument("cond", 0)]
    public Instruction Condition
    {
        get => _condition;
        set => SetProperty(ref _condition, value);
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Condition?.ApplyVariables(vars);
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Condition];

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (Condition != null)
                res.AddRange(Condition.InDepth);
            return res;
        }
    }

    public override void RemoveChild(Instruction child)
    {
        // Any other instance is ignored, leaving Condition as it was.
        if (Condition == child)
            Condition = null;
    }

    public override string ToString()
    {
        // A null Condition renders as (HAS-CHILD ).
        return $"(HAS-CHILD {Condition})";
    }
}
