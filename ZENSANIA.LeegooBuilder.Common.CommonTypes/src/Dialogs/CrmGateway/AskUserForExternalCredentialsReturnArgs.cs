/*
 * Carries the result of the external-credentials dialog: its EditLoginCredentialsDialogResult
 * value and the login properties it returns.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway
{
    public class AskUserForExternalCredentialsReturnArgs
    {
      public EditLoginCredentialsDialogResult DialogResult { get; set; }
  
      public CrmGatewayLoginProperties LoginCredentials { get; set; }
     }
}
