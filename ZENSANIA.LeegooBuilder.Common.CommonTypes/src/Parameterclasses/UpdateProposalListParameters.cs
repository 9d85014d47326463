namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Parameters of IClientCommunicationService.UpdateProposalList; no caller reads or sets a member.
    /// </summary>
    public class UpdateProposalListParameters
    {
    }
}
