using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmConfiguration
    {
        /// <summary>
        /// A configuration is in use once login credentials for a CRM system are stored in its
        /// settings (CrmGatewaySettings.Save writes nothing without them).
        /// </summary>
        public bool Enabled => Settings?.LoginCredentials?.Any(credential => credential.CrmSystem != CrmSystem.Unknown) == true;
    }
}
