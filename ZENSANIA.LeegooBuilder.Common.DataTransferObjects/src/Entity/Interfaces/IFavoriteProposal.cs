/*
 * Marks a proposal as a favorite of a user. It holds optional user and proposal keys, the
 * IProposal reference, and Creator and Modifier declared directly instead of through
 * ICreatorModifier.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces
{
    public interface IFavoriteProposal
    {
        System.Guid InternalFavoriteProposalID { get; set; }

        System.Guid? UserID { get; set; }

        System.Guid? InternalProposalID { get; set; }

        IProposal Proposal { get; set; }

        ILBUser Creator { get; set; }

        ILBUser Modifier { get; set; }
    }
}
