namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes
{
    /// <summary>
    /// Options of an export to the CRM system.
    /// </summary>
    public class ExportCrmDataOptions
    {
    }
}
