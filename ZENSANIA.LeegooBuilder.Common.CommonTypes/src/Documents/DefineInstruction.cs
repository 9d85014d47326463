/*
 * Binding node that pairs a variable name with a definition instruction and a body instruction.
 * The name is plain text that ApplyVariables leaves unchanged. Substitution, removal and the
 * InDepth walk visit Definition first and Body second, matching their S-expression argument
 * indexes 0 and 1.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class DefineInstruction : NodeInstruction
{
    private string _variable;

    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Definition;

    [JsonPropertyName("var")]
    [SExpressionKeyword("var")]
    public string Variable
    {
        get => _variable;
        set => SetProperty(ref _variable, value);
    }

    private Instruction _definition;

    [JsonPropertyName("def")]
    [SExpressionArgument("def", 0)]
    public Instruction Definition
    {
        get => _definition;
        set => SetProperty(ref _definition, value);
    }

    private Instruction _body;

    [JsonPropertyName("body")]
    [SExpressionArgument("body", 1)]
    public Instruction Body
    {
        get => _body;
        set => SetProperty(ref _body, value);
    }

    /// <summary>
    /// Only the children are visited; Variable keeps its text.
    /// </summary>
    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        Definition?.ApplyVariables(vars);
        Body?.ApplyVariables(vars);
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Definition, Body];

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (Definition != null)
                res.AddRange(Definition.InDepth);
            if (Body != null)
                res.AddRange(Body.InDepth);
            return res;
        }
    }

    public override void RemoveChild(Instruction child)
    {
        // Both checks run, so if the same instance is set as both Definition and Body, both are
        // cleared.
        if (Definition == child)
            Definition = null;
        if (Body == child)
            Body = null;
    }

    public override string ToString()
    {
        // Example: Variable "x" with definition D and body B gives (SET 'x' D B); a null child
        // renders as empty text.
        return $"(SET '{Variable}' {Definition} {Body})";
    }
}
