/*
 * Binary predicate node made of an operator and two operand instructions, rendered as an
 * S-expression headed by the upper-cased operator name. The operand setters keep each child's
 * Parent link in step, so assigning, replacing or removing an operand also updates the
 * back-reference. Substitution, removal and the InDepth walk visit Operand1 before Operand2.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class ConditionInstruction : PredicateInstruction
{
    private Operator _operator;

    [JsonPropertyName("op")]
    [SExpressionKeyword("op")]
    public Operator Operator
    {
        get => _operator;
        set => SetProperty(ref _operator, value);
    }

    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Condition;

    private Instruction _operand1;

    [JsonPropertyName("1")]
    [SExpressionArgument("1", 0)]
    public Instruction Operand1
    {
        get => _operand1;
        set
        {
            // The old operand is detached before the swap so it no longer points at this node, and
            // the new one is attached afterwards. Reassigning the same instance detaches it and
            // then reattaches it, leaving its Parent equal to this.
            if (_operand1 != null)
                _operand1.Parent = null;
            SetProperty(ref _operand1, value);
            if (value != null)
                value.Parent = this;
        }
    }

    private Instruction _operand2;

    [JsonPropertyName("2")]
    [SExpressionArgument("2", 1)]
    public Instruction Operand2
    {
        get => _operand2;
        set
        {
            if (_operand2 != null)
                _operand2.Parent = null;
            SetProperty(ref _operand2, value);
            if (value != null)
                value.Parent = this;
        }
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Operand1?.ApplyVariables(vars);
        Operand2?.ApplyVariables(vars);
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Operand1, Operand2];

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> {this};
            if (Operand1 != null)
                res.AddRange(Operand1.InDepth);
            if (Operand2 != null)
                res.AddRange(Operand2.InDepth);
            return res;
        }
    }

    public override void RemoveChild(Instruction child)
    {
        // Goes through the setters, so the removed operand's Parent is also cleared.
        if (Operand1 == child)
            Operand1 = null;
        if (Operand2 == child)
            Operand2 = null;
    }

    public override string ToString()
    {
        // The enum member name is upper-cased, so a member named Foo renders as (FOO ...). A null
        // operand is left out rather than printed as a blank.
        var ret = "(" + Operator.ToString().ToUpper();
        if (Operand1 != null)
            ret += $" {Operand1}";
        if (Operand2 != null)
            ret += $" {Operand2}";
        return ret + ")";
    }
}
