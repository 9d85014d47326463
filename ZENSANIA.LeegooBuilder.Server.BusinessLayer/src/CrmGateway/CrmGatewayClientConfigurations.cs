/*
 * Maps each CRM system to its own CrmConfiguration.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public class CrmGatewayClientConfigurations : Dictionary<CrmSystem, CrmConfiguration>
    {
    }
}
