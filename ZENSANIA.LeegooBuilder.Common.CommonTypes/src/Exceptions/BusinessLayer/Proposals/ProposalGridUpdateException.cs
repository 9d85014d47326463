/*
 * Proposal business-layer exception built from a message alone, with no inner exception.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Proposals;

public class ProposalGridUpdateException:BusinessLayerException
{
    public ProposalGridUpdateException(string message) : base(message)
    {

    }

}
