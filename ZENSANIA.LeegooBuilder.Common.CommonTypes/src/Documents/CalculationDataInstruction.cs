/*
 * Leaf instruction that names a single field, with a flag choosing how it is rendered and an
 * optional format string. Only Field takes part in variable substitution.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class CalculationDataInstruction : LeafInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.CalculationData;

    private bool _isTxtField;

    /// <summary>
    /// Carries an S-expression keyword but no JsonPropertyName, unlike Field.
    /// </summary>
    [SExpressionKeyword("txt")]
    public bool IsTxtField
    {
        get => _isTxtField;
        set => SetProperty(ref _isTxtField, value);
    }

    private string _field;

    [JsonPropertyName("val")]
    [SExpressionArgument("val", 0)]
    public string Field
    {
        get => _field;
        set => SetProperty(ref _field, value);
    }

    private string _format;

    [SExpressionKeyword("fmt")]
    public string Format
    {
        get => _format;
        set => SetProperty(ref _format, value);
    }

    public CalculationDataInstruction()
    {
    }

    public CalculationDataInstruction(string field)
    {
        Field = field;
    }

    public override void ApplyVariables(IDictionary<string, string> vars)
    {
        // A null Field stays null; Format is not substituted.
        Field = Field?.ReplaceKeyInString(vars);
    }

    public override string ToString()
    {
        // Example: IsTxtField true and Field "A1" gives (TXT 'A1'), false gives (VK 'A1'). Format
        // is never rendered here.
        var suffix = IsTxtField ? "TXT" : "VK";
        return $"({suffix} '{Field}')";
    }
}
