/*
 * Proposal loading rights, numbered from 0 for AllProposals to 4 for OwnUserGroupProposals.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    /// <summary>
    ///   <para>Enumerator LoadProposalUserRightEnums</para>
    /// </summary>
    public enum LoadProposalUserRightEnums
    {
        AllProposals = 0,
        OwnProposals = 1,
        OwnBusifieldProposals = 2,
        OwnSupplierProposals = 3,
        OwnUserGroupProposals = 4
    }
}
