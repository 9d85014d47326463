/*
 * Carries the outcome of a ProcessChanges call together with the client's protocol of what it
 * sent.
 */
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.DataExchangeClasses
{
    /// <summary>
    /// Outcome of <see cref="Interfaces.ICrmGatewayClient.ProcessChanges"/>.
    /// </summary>
    public class ProcessChangesResult
    {
        /// <summary>
        /// Defaults to false, unlike results derived from CrmGatewayResultBase.
        /// </summary>
        public bool Successful { get; set; }

        public CrmGatewayClientProtocol Protocol { get; set; }
    }
}
