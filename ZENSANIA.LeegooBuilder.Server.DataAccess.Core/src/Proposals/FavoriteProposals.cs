/*
 * Typed collection of FavoriteProposal entities whose three constructors start empty or pass a
 * given list or any sequence directly to the LeegooBuilderContainer base.
 */
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    public class FavoriteProposals : LeegooBuilderContainer<FavoriteProposal>
    {
        public FavoriteProposals()
        {
        }

        public FavoriteProposals(global::System.Collections.Generic.List<FavoriteProposal> list)
            : base(list)
        {
        }

        public FavoriteProposals(global::System.Collections.Generic.IEnumerable<FavoriteProposal> collection)
            : base(collection)
        {
        }
    }
}
