/*
 * Immutable record of a first and a second language plus a culture. DataContract serializes them
 * in that order, and S-expression handling uses the same names as keywords.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

[DataContract]
public record LanguageOptions
{
  public LanguageOptions() { }

  /// <summary>
  /// SetsRequiredMembers lets callers use this constructor without also setting required members in
  /// an object initializer.
  /// </summary>
  [SetsRequiredMembers]
  public LanguageOptions(string first, string second, string culture)
    : this()
  {
    this.First = first;
    this.Second = second;
    this.Culture = culture;
  }

  [DataMember(Order = 10)]
  [SExpressionKeyword("First")]
  public string First { get; init; }

  [DataMember(Order = 20)]
  [SExpressionKeyword("Second")]
  public string Second { get; init; }

  [DataMember(Order = 30)]
  [SExpressionKeyword("Culture")]
  public string Culture { get; init; }

  /// <summary>
  /// Lists only the non-empty parts, e.g. First "de", Second null, Culture "de-CH" gives "1: de,
  /// Profile: de-CH"; if all three are empty the result is an empty string.
  /// </summary>
  public override string ToString()
  {
    var all = new List<string>();
    if (!string.IsNullOrEmpty(this.First))
    {
      all.Add($"1: {this.First}");
    }

    if (!string.IsNullOrEmpty(this.Second))
    {
      all.Add($"2: {this.Second}");
    }

    if (!string.IsNullOrEmpty(this.Culture))
    {
      all.Add($"Profile: {this.Culture}");
    }

    return string.Join(", ", all);
  }
}
