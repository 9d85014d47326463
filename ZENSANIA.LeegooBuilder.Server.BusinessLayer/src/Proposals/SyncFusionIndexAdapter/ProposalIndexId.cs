using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ComplementTables;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals.SyncFusionIndexAdapter
{
    /// <summary>A proposal of the index with its number and the number of its master proposal.</summary>
    public record ProposalIndexId(Guid InternalProposalID, string ProposalNumber, MasterProposalNumber MasterProposalNumber);
}
