using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

/// <summary>
/// Arguments for a hook that recomputes proposal fields after one proposal property changed.
/// </summary>
public class ComputeProposalFieldsArgs
{
    /// <summary>
    /// A null proposal prints "n/a" and a null item list counts as zero, so this is safe to log at
    /// any point.
    /// </summary>
    public override string ToString()
    {
        var proposalStr = Proposal == null ? "n/a" : Proposal.ProposalID;
        return $"Proposal = {proposalStr}, " +
        $"ChangedPropertyName = {ChangedPropertyName}, " +
        $"ProposalControlItemInfos.Count = {ProposalControlItemInfos?.Count ?? 0}";
    }

    public Proposal Proposal { get; set; } // the current proposal
    public string ChangedPropertyName { get; set; } // The proposal changed event belongs to this property
    public List<ProposalControlItemInfo> ProposalControlItemInfos { get; set; } // All proposal items that should be checked
}
