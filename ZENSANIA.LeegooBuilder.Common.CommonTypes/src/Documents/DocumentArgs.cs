/*
 * Plain data carriers for document operations: loading and saving binaries, generating template
 * sets, templates and previews, element and component texts, attribute help texts, language
 * defaults and document names. They hold no logic beyond defaults set in initializers and
 * constructors. Each CancellationToken property is marked IgnoreDataMember and JsonIgnore, so
 * neither DataContract nor System.Text.Json serialization carries it. Types marked DataContract
 * serialize only their DataMember properties, in the given Order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
  /// <summary>
  /// Identifies one stored binary by Kind and ID; ReferenceID is optional and stays null unless
  /// set.
  /// </summary>
  public class LoadBinariesArgs
  {
    public Guid ID { get; set; }

    public Guid? ReferenceID { get; set; }

    public DocumentKind Kind { get; set; }

    /// <summary>
    /// Parameterless constructor lets serializers and object initializers build the instance.
    /// </summary>
    public LoadBinariesArgs() { }

    /// <summary>
    /// Leaves ReferenceID null; set it separately when needed.
    /// </summary>
    public LoadBinariesArgs(DocumentKind kind, Guid id)
    {
      this.Kind = kind;
      this.ID = id;
    }
  }

  public class SaveBinariesArgs
  {
    public Guid ID { get; set; }

    public DocumentKind Kind { get; set; }

    public byte[] Bytes { get; set; }

    public SaveBinariesArgs() { }

    /// <summary>
    /// Stores the caller's array reference without copying it, so later changes to that array are
    /// visible through Bytes.
    /// </summary>
    public SaveBinariesArgs(DocumentKind kind, Guid id, byte[] bytes)
    {
      this.Kind = kind;
      this.ID = id;
      this.Bytes = bytes;
    }
  }

  public class GenerateTemplateSetArgs
  {
    public Guid ProposalID { get; set; }

    public LanguageOptions LanguageOptions { get; set; }

    public Guid TemplateSetID { get; set; }

    public GenerationOptions GenerationOptions { get; set; }

    /// <summary>
    /// Excluded from serialization, so a deserialized instance holds default(CancellationToken),
    /// which equals CancellationToken.None and never signals cancellation.
    /// </summary>
    [IgnoreDataMember]
    [JsonIgnore]
    public System.Threading.CancellationToken CancellationToken { get; set; }
  }

  /// <summary>
  /// Only the two DataMember properties are serialized, DocumentID before Log.
  /// </summary>
  [DataContract]
  public class GenerateTemplateSetResult
  {
    [DataMember(Order = 10)]
    public Guid DocumentID { get; set; }

    [DataMember(Order = 20)]
    public GenerationLog Log { get; set; }
  }

  public class GenerateTemplateArgs
  {
    public Guid ProposalID { get; set; }

    public Guid TemplateID { get; set; }

    public GenerationOptions GenerationOptions { get; set; }

    public LanguageOptions LanguageOptions { get; set; }

    [IgnoreDataMember]
    [JsonIgnore]
    public CancellationToken CancellationToken { get; set; }
  }

  [DataContract]
  public class GenerateTemplateResult
  {
    [DataMember(Order = 20)]
    public Guid ProposalDocumentID { get; set; }

    [DataMember(Order = 20)]
    public GenerationLog Log { get; set; }
  }

  public class GeneratePreviewArgs
  {
    /// <summary>
    /// Initialized to a fresh GenerationOptions (Docx output, Warning log level), so it is not null
    /// unless a caller assigns null.
    /// </summary>
    public GenerationOptions GenerationOptions { get; set; } = new GenerationOptions();

    /// <summary>
    /// Defaults to false, so nothing is persisted unless the caller opts in.
    /// </summary>
    public bool PersistDocument { get; set; } = false;
    public LanguageOptions LanguageOptions { get; set; }
    public Guid ProposalID { get; set; }

    public Guid ComponentID { get; set; }
    public GenerationMode Mode { get; set; }
    public Guid? ID { get; set; }
    public byte[] TemplateData { get; set; }

    /// <summary>
    /// Adds a banner to the preview document.
    /// </summary>
    public string Watermark { get; set; }

    /// <summary>
    /// Report the preview generation progress.
    /// </summary>
    public bool NotifyProgress { get; set; }

    /// <summary>
    /// Not serialized; a deserialized instance gets CancellationToken.None.
    /// </summary>
    [IgnoreDataMember]
    [JsonIgnore]
    public CancellationToken CancellationToken { get; set; }
  }

  public class GeneratePreviewResult
  {
    public byte[] DocumentData { get; set; }

    public Guid? ProposalDocumentID { get; set; }

    public GenerationLog Log { get; set; }
  }

  public class LoadProposalDocumentArgs
  {
    public Guid ProposalId { get; set; }
    /// <summary>
    /// Not initialized, so it is null until a caller assigns a list.
    /// </summary>
    public List<DocumentCategory> Categories { get; set; }
  }

  public class ExportDocumentArgs
  {
    public SaveFormat SaveFormat { get; set; }
    public Guid ID { get; set; }
  }

  public class GetProjectDocumentArgs
  {
    public Guid ProjectId { get; set; }
  }

  public class LoadComponentTextArgs
  {
    public Guid ComponentID { get; set; }
  }

  public class LoadElementTextArgs
  {
    public Guid? InternalElementID { get; set; }
    public string ElementID { get; set; }
  }

  public class SaveElementTextArgs
  {
    public ComponentText ComponentText { get; set; }
    public ElementText ElementText { get; set; }
    public byte[] DocumentData { get; set; }
  }

  public class LoadAttributeHelpTextArgs
  {
    public Guid? AttributeID { get; set; }
    public Guid? AttributeValueID { get; set; }
    /// <summary>
    /// Nullable, so it carries three states: unset, true or false.
    /// </summary>
    public bool? HeaderDataOnly { get; set; }
    public string Language { get; set; }
  }

  public class LoadAttributeHelpTextResult
  {
    public DocumentKind? Kind { get; set; }
    public byte[] Bytes { get; set; }
    public string AttributeValueName { get; set; }
    public string AttributeName { get; set; }
  }

  public class LoadDataSourceArgs
  {
    public string Language { get; set; }
  }

  public class LoadLanguageDefaultsArgs
  {
    public Guid ProposalID { get; set; }
    public LanguageOptions ClientPreferences { get; set; }
  }

  public class ElementTextExportArgs
  {
    public Guid InternalElementID { get; set; }
  }

  public class ElementTextImportArgs
  {
    public Guid InternalElementID { get; set; }

    public byte[] Archive { get; set; }
    /// <summary>
    /// Starts as an empty list, so callers can Add ids without a null check.
    /// </summary>
    public List<Guid> TextIds { get; set; } = new List<Guid>();
  }

  public class ElementTextImportResult
  {
    public int ImportedTexts { get; set; }
  }

  /// <summary>
  /// Marked both Serializable and DataContract; DataContract serialization writes ProposalID,
  /// TemplateName, TemplateDescription and LanguageOptions in that order.
  /// </summary>
  [Serializable]
  [DataContract]
  public class GenerateDocumentNameArgs
  {
    [DataMember(Order = 10)]
    public Guid ProposalID { get; set; }

    [DataMember(Order = 20)]
    public string TemplateName { get; set; }

    [DataMember(Order = 30)]
    public string TemplateDescription { get; set; }

    [DataMember(Order = 40)]
    public LanguageOptions LanguageOptions { get; set; }
  }
}
