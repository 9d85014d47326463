/*
 * Carries what a dialog asking the user for external credentials is given: a login result message,
 * the external system as text and the current login properties.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway
{
    public class AskUserForExternalCredentialsArgs
    {
        public string LoginResultMessage { get; set; }
        public string ExternalSystem { get; set; }
        public CrmGatewayLoginProperties LoginCredentials { get; set; }


    }
}
