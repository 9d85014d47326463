/*
 * Pairs CRM gateway login properties with their CRM system, plus a list type holding several such
 * pairs.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public class LoginCredentialsList: List<LoginCredential>
    {
    }

    public class LoginCredential
    {
        public CrmGatewayLoginProperties CrmGatewayLoginProperties { get; set; }
        /// <summary>
        /// Init-only, so the system is fixed after construction while the login properties can be
        /// replaced.
        /// </summary>
        public CrmSystem CrmSystem { get; init; }
    }
}
