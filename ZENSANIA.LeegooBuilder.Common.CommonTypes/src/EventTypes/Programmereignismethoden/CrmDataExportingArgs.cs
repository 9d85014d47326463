/*
 * Bundles the inputs of a CRM export: the gateway client, project, proposal, a start ID, the
 * CrmDataUpdateProperties and the CrmExportTrigger, each in a settable property.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

// ReSharper disable InconsistentNaming

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataExportingArgs
{
    /// <summary>
    /// Copies all six arguments into their properties as given, without null checks, so a null
    /// project or proposal passes through and code reading these properties must allow for it.
    /// </summary>
    public CrmDataExportingArgs(ICrmGatewayClient gatewayClient,
                                Project project,
                                Proposal proposal,
                                string startId,
                                CrmDataUpdateProperties properties,
                                CrmExportTrigger exportTrigger)
    {
        GatewayClient = gatewayClient;
        Project = project;
        Proposal = proposal;
        StartId = startId;
        Properties = properties;
        ExportTrigger = exportTrigger;
    }

    public ICrmGatewayClient GatewayClient { get; set; }
    public Project Project { get; set; }
    public Proposal Proposal { get; set; }
    public string StartId { get; set; }
    public CrmDataUpdateProperties Properties { get; set; }
    public CrmExportTrigger ExportTrigger { get; set; }
}
