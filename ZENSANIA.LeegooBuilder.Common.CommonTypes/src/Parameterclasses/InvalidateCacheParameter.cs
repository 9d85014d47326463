/*
 * Names proposals, by internal id, whose cached data is to be invalidated.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class InvalidateCacheParameter
    {
        public List<Guid> InternalProposalIds { get; set; }
    }
}
