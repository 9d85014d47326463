namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Models
{
    /// <summary>
    /// What the CRM client reports about the changes it sent to the CRM system.
    /// </summary>
    public class CrmGatewayClientProtocol
    {
    }
}
