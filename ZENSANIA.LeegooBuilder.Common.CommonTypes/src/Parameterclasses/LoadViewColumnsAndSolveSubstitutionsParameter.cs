namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Loads view columns like <see cref="LoadViewColumnsParameter"/>; with a proposal, the header texts are substituted
    /// for that proposal.
    /// </summary>
    public class LoadViewColumnsAndSolveSubstitutionsParameter : LoadViewColumnsParameter
    {
        public Guid? ProposalId { get; set; }
    }
}
