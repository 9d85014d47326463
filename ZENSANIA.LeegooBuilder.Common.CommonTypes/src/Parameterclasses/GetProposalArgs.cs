/*
 * Identifies a proposal to load either by internal Guid or by string ID, with loading flags and a
 * cache switch.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class GetProposalArgs
    {
        public GetProposalArgs()
        {
            this.DoNotUseCache = false;
        }

        /// <summary>
        /// Sets only InternalProposalID, so ProposalId stays null. DoNotUseCache is assigned false
        /// in every constructor, which equals its default.
        /// </summary>
        public GetProposalArgs(Guid internalProposalID, ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.ProposalLoadingFlags loadingFlags = CommonTypes.Enums.ProposalLoadingFlags.All)
        {
            this.DoNotUseCache = false;
            this.InternalProposalID = internalProposalID;
            this.LoadingFlags = loadingFlags;
        }

        /// <summary>
        /// Sets only ProposalId, so InternalProposalID stays null. The empty constructor leaves
        /// LoadingFlags at the enum's zero value rather than All.
        /// </summary>
        public GetProposalArgs(string proposalId, ProposalLoadingFlags loadingFlags = ProposalLoadingFlags.All)
        {
            this.DoNotUseCache = false;
            this.ProposalId = proposalId;
            this.LoadingFlags = loadingFlags;
        }

        public Guid? InternalProposalID { get; set; }

        public string ProposalId { get; set; }

        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums.ProposalLoadingFlags LoadingFlags { get; set; }

        public bool DoNotUseCache { get; set; }
    }
}
