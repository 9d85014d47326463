/*
 * Project business-layer exception with one message-only constructor and no further data.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Projects;

public class CantDeleteProjectBecauseOfProposalsException:BusinessLayerException
{
    public CantDeleteProjectBecauseOfProposalsException(string message) : base(message)
    {
    }

}
