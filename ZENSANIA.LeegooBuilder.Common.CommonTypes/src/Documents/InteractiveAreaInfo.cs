/*
 * A record describing one interactive area, written to JSON under the short names t, id, txt, lang
 * and p. The extension method decides which interaction types accept a user action.
 */
using System;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  public record InteractiveAreaInfo
  {
    /// <summary>
    /// Type of interaction.
    /// </summary>
    [JsonPropertyName("t")]
    public InteractionType Type { get; set; }

    /// <summary>
    /// GUID-String identifing the Element where the interaction should be performed.
    /// </summary>
    [JsonPropertyName("id")]
    public string? ID { get; set; }

    [JsonPropertyName("txt")]
    public int? TextElementType { get; set; }

    [JsonPropertyName("lang")]
    public string? Language { get; set; }

    [JsonPropertyName("p")]
    public string? Parameter { get; set; }

    /// <summary>
    /// Parameter is not part of this text.
    /// </summary>
    public override string ToString()
      => $"Interactive Area: {this.Type}, {this.ID}, {this.TextElementType}, {this.Language}";
  }

  public static class InteractiveAreaExtensions
  {
    /// <summary>
    /// Returns true only for ComponentText, SerialPrint, Toggle and ToggleBack; every other value,
    /// including any added later to the enum, gives false.
    /// </summary>
    public static bool AllowsUserAction(this InteractionType @this)
      => @this switch
      {
        InteractionType.ComponentText or
          InteractionType.SerialPrint or
          InteractionType.Toggle or
          InteractionType.ToggleBack => true,

        _ => false,
      };
  }
}
