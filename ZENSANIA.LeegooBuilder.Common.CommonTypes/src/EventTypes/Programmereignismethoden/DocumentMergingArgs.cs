/*
 * Describes one document in a merge run: the document, its proposal ID, its index, the total count
 * and the full list, serialized in DataMember Order 10 to 50.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[Serializable]
[DataContract]
[IsScriptRelevant]
public class DocumentMergingArgs
{
    [DataMember(Order = 10)]
    public ProposalDocument Document { get; set; }

    [DataMember(Order = 20)]
    public Guid ProposalId { get; set; }

    [DataMember(Order = 30)]
    public int CurrentDocumentIndex { get; set; }

    [DataMember(Order = 40)]
    public int TotalDocumentCount { get; set; }

    [DataMember(Order = 50)]
    public List<ProposalDocument> AllDocuments { get; set; }

    /// <summary>
    /// Leaves every property at its default.
    /// </summary>
    public DocumentMergingArgs()
    {
    }

    /// <summary>
    /// Stores the values as given; nothing checks that the index is below totalDocumentCount or
    /// that the count matches allDocuments.
    /// </summary>
    public DocumentMergingArgs(ProposalDocument document, Guid proposalId, int currentDocumentIndex, int totalDocumentCount, List<ProposalDocument> allDocuments)
    {
        Document = document;
        ProposalId = proposalId;
        CurrentDocumentIndex = currentDocumentIndex;
        TotalDocumentCount = totalDocumentCount;
        AllDocuments = allDocuments;
    }
}
