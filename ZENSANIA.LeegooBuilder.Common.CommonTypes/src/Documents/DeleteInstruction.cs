/*
 * Leaf instruction that carries only a delete mode, rendered as (DELETE MODE) with the enum member
 * name upper-cased.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

public class DeleteInstruction : LeafInstruction
{
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Delete;

    private DeleteMode _deleteMode;

    [JsonPropertyName("mark")]
    [SExpressionKeyword("mark")]
    public DeleteMode DeleteMode
    {
        get => _deleteMode;
        set => SetProperty(ref _deleteMode, value);
    }

    /// <summary>
    /// The node holds no string data, so there is nothing to substitute.
    /// </summary>
    public override void ApplyVariables(IDictionary<string, string> vars)
    {
    }

    public override string ToString()
    {
        return $"(DELETE {DeleteMode.ToString().ToUpper()})";
    }
}
