namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
	public partial class Project
	{
		/// <summary>
		/// The loaded proposal of the project created last (by CreationDate); null when none is loaded.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal LatestProposal =>
			ProposalsToProject_L?.Where(proposal => proposal != null).OrderBy(proposal => proposal.CreationDate ?? DateTime.MinValue).LastOrDefault();
	}
}
