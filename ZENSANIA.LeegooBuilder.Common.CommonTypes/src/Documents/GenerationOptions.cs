/*
 * Immutable switches for document generation, serialized by DataContract in member order. The
 * constructor presets Docx output and the Warning log level. Init-only properties let callers
 * override these defaults with an object initializer or a with-copy. ToString reproduces the
 * record's usual text layout from PrintMembers.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  [DataContract]
  public record GenerationOptions
  {
    public GenerationOptions()
    {
      this.DocumentSaveFormat = SaveFormat.Docx;
      this.LogLevel = GenerationLogSeverity.Warning;
    }

    [DataMember(Order = 10)]
    public bool DisableMultiThreading { get; init; }

    [DataMember(Order = 20)]
    [Obsolete("This property is not used anymore. Remove it from the code.")]
    public bool PreserveInstructions { get; init; }

    [DataMember(Order = 30)]
    public SaveFormat DocumentSaveFormat { get; init; }

    [DataMember(Order = 40)]
    public bool DeleteEmptyPages { get; init; }

    [DataMember(Order = 50)]
    public string ScopeOfService { get; init; }

    [DataMember(Order = 60)]
    public bool AcceptTrackedChanges { get; init; }

    [DataMember(Order = 70)]
    public GenerationLogSeverity LogLevel { get; init; }

    /// <summary>
    /// PrintMembers returns true when it wrote any member, and only then is a space added before
    /// the brace, giving "GenerationOptions { DisableMultiThreading = False, ... }"; otherwise the
    /// result is "GenerationOptions { }".
    /// </summary>
    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append(nameof(GenerationOptions));
      sb.Append(" { ");
      if (this.PrintMembers(sb))
      {
        sb.Append(' ');
      }

      sb.Append('}');
      return sb.ToString();
    }
  }
}
