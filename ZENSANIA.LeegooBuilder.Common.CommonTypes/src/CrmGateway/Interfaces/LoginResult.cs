namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces
{
    /// <summary>
    /// Outcome of a login at the CRM system.
    /// </summary>
    public class LoginResult
    {
        public bool HasErrors => !string.IsNullOrEmpty(ErrorMessage);

        public string ErrorMessage { get; set; }
    }
}
