/*
 * Proposal business-layer exception that accepts only a message text.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Proposals;

public class ProposalNotExistsException:BusinessLayerException
{
    public ProposalNotExistsException(string message) : base(message)
    {
    }

}
