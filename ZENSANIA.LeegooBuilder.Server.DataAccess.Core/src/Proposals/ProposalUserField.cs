namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// A user field of a proposal, as IProposalUserFieldsRepository loads and saves it.
	/// </summary>
	public class ProposalUserField
	{
	}
}
