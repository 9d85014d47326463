namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    /// <summary>
    /// The technologies of a proposal, each named once.
    /// </summary>
    public class ProposalTechnologies : List<string>
    {
    }
}
