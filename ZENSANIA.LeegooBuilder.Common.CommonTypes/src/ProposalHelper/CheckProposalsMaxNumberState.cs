/*
 * State of the proposals maximum number check. Default is 0.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public enum CheckProposalsMaxNumberState
    {
        Default = 0,
        DontCheck = 0x01,
        LoadingDenied = 0x02,
    }
}
