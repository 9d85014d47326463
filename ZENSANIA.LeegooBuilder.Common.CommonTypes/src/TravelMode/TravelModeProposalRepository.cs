using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

/// <summary>
/// List of travel mode entries built from a set of proposals.
/// </summary>
[DataContract]
public class TravelModeProposalRepository : List<TravelModeProposalEntry>
{
    /// <summary>
    /// Builds one entry for each proposal, in enumeration order.
    /// </summary>
    public TravelModeProposalRepository(Server.DataAccess.Core.Proposals.Proposals proposals)
    {
        ((IEnumerable<Proposal>)proposals).ForEach(item => AddProposal(item));
    }

    private void AddProposal(Proposal proposal)
    {
        Add(new TravelModeProposalEntry(proposal));
    }
}
