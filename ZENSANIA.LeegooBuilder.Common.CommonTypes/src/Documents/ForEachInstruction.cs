/*
 * Loop node with a component filter instruction and a body instruction, plus a flag for excluding
 * the entry component and a separator mode. A custom separator string is kept beside the mode;
 * both ApplyVariables and ApplyOwnVariables substitute into it, and ToString prints it only when
 * the mode is Custom. InDepth, ApplyVariables and RemoveChild visit the filter before the body.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class ForEachInstruction : NodeInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.ForEach;

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (ComponentFilter != null)
                res.AddRange(ComponentFilter.InDepth);
            if (Body != null)
                res.AddRange(Body.InDepth);
            return res;
        }
    }

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [ComponentFilter, Body];

    private Instruction _componentFilter;

    [JsonPropertyName("cf")]
    [SExpressionArgument("cf", 0)]
    public Instruction ComponentFilter
    {
        get => _componentFilter;
        set => SetProperty(ref _componentFilter, value);
    }

    private Instruction _body;

    [JsonPropertyName("body")]
    [SExpressionArgument("body", 1)]
    public Instruction Body
    {
        get => _body;
        set => SetProperty(ref _body, value);
    }

    private bool _excludeEntryComponent;

    [JsonPropertyName("exc")]
    [SExpressionKeyword("exc")]
    public bool ExcludeEntryComponent
    {
        get => _excludeEntryComponent;
        set => SetProperty(ref _excludeEntryComponent, value);
    }

    private ForEachSeparator _separator;

    [JsonPropertyName("sep")]
    [SExpressionKeyword("sep")]
    public ForEachSeparator Separator
    {
        get => _separator;
        set => SetProperty(ref _separator, value);
    }

    /// <summary>
    /// Kept even when Separator is not Custom; ToString ignores it in that case.
    /// </summary>
    private string _customSeparator;

    [JsonPropertyName("cs")]
    [SExpressionKeyword("cs")]
    public string CustomSeparator
    {
        get => _customSeparator;
        set => SetProperty(ref _customSeparator, value);
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        // The node's own string is handled first, then the filter and body subtrees;
        // ApplyOwnVariables below repeats only the first step.
        CustomSeparator = CustomSeparator?.ReplaceKeyInString(vars);
        ComponentFilter?.ApplyVariables(vars);
        Body?.ApplyVariables(vars);
    }

    protected override void ApplyOwnVariables(IDictionary<string, string> vars)
    {
        CustomSeparator = CustomSeparator?.ReplaceKeyInString(vars);
    }

    public override void RemoveChild(Instruction child)
    {
        if (ComponentFilter == child)
            ComponentFilter = null;
        if (Body == child)
            Body = null;
    }

    public override string ToString()
    {
        // Keywords are emitted in a fixed order: EXC, SEP, CS, CF, then the body. Example:
        // Separator Custom, CustomSeparator "; ", filter F and body B give (FOR-EACH :SEP Custom
        // :CS '; ' :CF F B). SEP prints the enum name as it is, not upper-cased.
        var ret = "(FOR-EACH";
        if (ExcludeEntryComponent)
            ret += " :EXC T";
        // None suppresses both SEP and CS, even if CustomSeparator is set.
        if (Separator != ForEachSeparator.None)
            ret += $" :SEP {Separator}";
        if (Separator == ForEachSeparator.Custom && !CustomSeparator.IsNullOrEmpty())
            ret += $" :CS '{CustomSeparator}'";
        if (ComponentFilter != null)
            ret += $" :CF {ComponentFilter}";
        if (Body != null)
            ret += $" {Body}";
        ret += ")";
        return ret;
    }
}
