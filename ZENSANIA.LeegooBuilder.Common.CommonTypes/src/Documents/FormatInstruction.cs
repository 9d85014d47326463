/*
 * Formatting node that wraps one body instruction with a set of optional text and paragraph
 * attributes. Only the body takes part in variable substitution, removal, the InDepth walk and
 * ToString. The attributes are carried as S-expression keywords and are neither substituted nor
 * printed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class FormatInstruction : NodeInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Format;

    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> Children => [Body];

    /// <summary>
    /// This node first, then Body's subtree; a null Body leaves only this node.
    /// </summary>
    [JsonIgnore]
    [IgnoreDataMember]
    public override List<Instruction> InDepth
    {
        get
        {
            var res = new List<Instruction> { this };
            if (Body != null)
                res.AddRange(Body.InDepth);
            return res;
        }
    }

    private Instruction _body;

    [JsonPropertyName("body")]
    [SExpressionArgument("body", 0)]
    public Instruction Body
    {
        get => _body;
        set => SetProperty(ref _body, value);
    }

    /// <summary>
    /// Nullable, so an unset attribute (null) stays distinct from an explicit false.
    /// </summary>
    private bool? _bold;

    /// <summary>
    /// The attribute properties carry S-expression keywords but no JsonPropertyName, so JSON uses
    /// their property names under the serializer's naming policy.
    /// </summary>
    [SExpressionKeyword("b")]
    public bool? Bold
    {
        get => _bold;
        set => SetProperty(ref _bold, value);
    }

    private bool? _italic;

    [SExpressionKeyword("i")]
    public bool? Italic
    {
        get => _italic;
        set => SetProperty(ref _italic, value);
    }

    private bool? _underline;

    [SExpressionKeyword("u")]
    public bool? Underline
    {
        get => _underline;
        set => SetProperty(ref _underline, value);
    }

    private bool? _strikeout;

    [SExpressionKeyword("so")]
    public bool? Strikeout
    {
        get => _strikeout;
        set => SetProperty(ref _strikeout, value);
    }

    private string _fontFamily;

    [SExpressionKeyword("ff")]
    public string FontFamily
    {
        get => _fontFamily;
        set => SetProperty(ref _fontFamily, value);
    }

    /// <summary>
    /// Null means no size was given, which stays distinct from an explicit 0.
    /// </summary>
    private int? _fontSize;

    [SExpressionKeyword("fs")]
    public int? FontSize
    {
        get => _fontSize;
        set => SetProperty(ref _fontSize, value);
    }

    private string _textColor;

    [SExpressionKeyword("tc")]
    public string TextColor
    {
        get => _textColor;
        set => SetProperty(ref _textColor, value);
    }

    private string _highlightColor;

    [SExpressionKeyword("hc")]
    public string HighlightColor
    {
        get => _highlightColor;
        set => SetProperty(ref _highlightColor, value);
    }

    private string _paragraphStyle;

    [SExpressionKeyword("ps")]
    public string ParagraphStyle
    {
        get => _paragraphStyle;
        set => SetProperty(ref _paragraphStyle, value);
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        // String attributes such as FontFamily and TextColor are not passed through substitution.
        Body?.ApplyVariables(vars);
    }

    public override void RemoveChild(Instruction child)
    {
        if (Body == child)
            Body = null;
    }

    public override string ToString()
    {
        // Example: a bold body B still renders as (FORMAT B). Attributes do not appear, so two
        // nodes that differ only in formatting print the same.
        return $"(FORMAT {Body})";
    }
}
