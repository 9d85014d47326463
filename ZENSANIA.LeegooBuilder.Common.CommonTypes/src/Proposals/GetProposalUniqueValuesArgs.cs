/*
 * Reuses every proposal list request setting and adds a property name.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals
{
    public class GetProposalUniqueValuesArgs : GetProposalListArgs
    {
        public string PropertyName { get; set; }
    }
}
