/*
 * Describes a document export: the proposal, an optional DocumentExportSettings with the entity
 * document and SaveFormat, the DocumentFormat, the proposal and project document IDs, and both
 * document objects.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[Serializable]
[IsScriptRelevant]
public class DocumentExportSettings
{
    [DataMember]
    public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument Document { get; set; }

    [DataMember]
    public SaveFormat Format { get; set; }
}

[Serializable]
[IsScriptRelevant]
public class DocumentExportingArgs
{
    [DataMember]
    public Proposal Proposal { get; set; }

    /// <summary>
    /// Derived, not stored: true exactly when ExportSettings is null.
    /// </summary>
    [IgnoreDataMember]
    public bool IsTextControl => ExportSettings == null;

    [DataMember]
    public DocumentExportSettings ExportSettings { get; set; }

    [DataMember]
    public DocumentFormat DocumentFormat { get; set; }

    [DataMember]
    public Guid ProposalDocumentId { get; set; }

    [DataMember]
    public Guid ProjectDocumentId { get; set; }

    /// <summary>
    /// XmlIgnore keeps this and ProjectDocument out of XmlSerializer output; this ProposalDocument
    /// is a different type from DocumentExportSettings.Document.
    /// </summary>
    [XmlIgnore]
    public ProposalDocument ProposalDocument { get; set; }

    [XmlIgnore]
    public ProjectDocument ProjectDocument { get; set; }

}
