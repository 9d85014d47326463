/*
 * Holds the gateway client, project and proposal of a CRM import, set by the constructor and
 * settable afterwards; none of them is checked for null.
 */
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataImportedArgs
{
    public CrmDataImportedArgs(ICrmGatewayClient gatewayClient,
                               Project project,
                               Proposal proposal)
    {
        GatewayClient = gatewayClient;
        Project = project;
        Proposal = proposal;
    }

    public ICrmGatewayClient GatewayClient { get; set; }
    public Project Project { get; set; }
    public Proposal Proposal { get; set; }
}
