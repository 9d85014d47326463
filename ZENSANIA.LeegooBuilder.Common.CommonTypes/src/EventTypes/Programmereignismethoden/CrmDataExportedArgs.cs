/*
 * Holds the ICrmGatewayClient given to the constructor, exposed as a settable property and stored
 * without a null check.
 */
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataExportedArgs
{
    public CrmDataExportedArgs(ICrmGatewayClient gatewayClient)
    {
        GatewayClient = gatewayClient;
    }

    public ICrmGatewayClient GatewayClient { get; set; }
}
