/*
 * Gives the gateway client, the ImportCrmDataParameters and a recommended project and proposal for
 * a CRM import, all in settable properties.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataImportingArgs
{
    /// <summary>
    /// Stores the four arguments as given; the recommended project and proposal may be null, since
    /// nothing here checks them.
    /// </summary>
    public CrmDataImportingArgs(ICrmGatewayClient gatewayClient,
                                ImportCrmDataParameters importParameters,
                                Project recommendedProject,
                                Proposal recommendedProposal)
    {
        GatewayClient = gatewayClient;
        ImportParameters = importParameters;
        RecommendedProject = recommendedProject;
        RecommendedProposal = recommendedProposal;
    }

    public ICrmGatewayClient GatewayClient { get; set; }
    public ImportCrmDataParameters ImportParameters { get; set; }
    public Project RecommendedProject { get; set; }
    public Proposal RecommendedProposal { get; set; }
}
