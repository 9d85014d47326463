/*
 * A leaf instruction for an entry whose type was not recognized. It keeps the original index, type
 * name and raw JSON, plus an optional migration URL, under short JSON and S-expression keys.
 * Variable substitution does nothing.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  public class UnknownInstruction : LeafInstruction
  {
    [JsonPropertyName("$idx")]
    public override InstructionType Type => InstructionType.Unknown;

    [JsonPropertyName("oidx")]
    [SExpressionKeyword("oidx")]
    public int OriginalIndex { get; set; }

    [JsonPropertyName("otyp")]
    [SExpressionKeyword("otyp")]
    public string OriginalTypeName { get; set; }

    [JsonPropertyName("murl")]
    [SExpressionKeyword("murl")]
    public string MigrationUrl { get; set; }

    [JsonPropertyName("oraw")]
    [SExpressionKeyword("oraw")]
    public string OriginalJson { get; set; }

    /// <summary>
    /// True whenever MigrationUrl is non-empty; a null or empty URL counts as not deprecated.
    /// </summary>
    [JsonIgnore]
    public bool IsKnownDeprecated => !string.IsNullOrEmpty(MigrationUrl);

    /// <summary>
    /// Intentionally empty: none of the stored values take part in variable substitution.
    /// </summary>
    public override void ApplyVariables(IDictionary<string, string> vars) { }

    /// <summary>
    /// Names the original type only for known deprecated entries: type X at index 3 gives "(UNKNOWN
    /// X, idx 3)", otherwise "(UNKNOWN idx 3)".
    /// </summary>
    public override string ToString()
    {
      if (IsKnownDeprecated)
      {
        return $"(UNKNOWN {OriginalTypeName}, idx {OriginalIndex})";
      }

      return $"(UNKNOWN idx {OriginalIndex})";
    }
  }
}
