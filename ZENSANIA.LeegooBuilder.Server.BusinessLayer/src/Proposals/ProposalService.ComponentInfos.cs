using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    /// <summary>
    /// The same as the overload with grid settings, without any grid property and value list settings.
    /// </summary>
    public Result<ProposalComponentInfoList> GetProposalComponentInfosByFilter(ProposalFilterLoadSettings proposalFilterLoadSettings)
    {
        return GetProposalComponentInfosByFilter(null, proposalFilterLoadSettings);
    }
}
