using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

[IsScriptRelevant]
public partial class ProposalService : ServiceBase, IProposalService
{
}
