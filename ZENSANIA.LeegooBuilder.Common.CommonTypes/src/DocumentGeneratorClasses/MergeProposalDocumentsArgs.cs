/*
 * Plain settable inputs: the document IDs, title, remark, proposal ID and optional parent ID, two
 * languages and a profile. Nothing is initialized, so DocumentIds is null until a caller assigns
 * it.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

/// <summary>
/// Argument object for the cross-document proposal merge.
/// </summary>
public class MergeProposalDocumentsArgs
{
    public List<Guid> DocumentIds { get; set; }
    public string Title { get; set; }
    public string Remark { get; set; }
    public Guid ProposalId { get; set; }
    public Guid? ParentId { get; set; }
    public string Language { get; set; }
    public string SecondLanguage { get; set; }
    public string Profile { get; set; }
}
