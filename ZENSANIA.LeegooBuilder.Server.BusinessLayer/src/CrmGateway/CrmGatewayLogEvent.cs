namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    /// <summary>
    /// used iby Log
    /// </summary>
    public enum CrmGatewayLogEvent
    {
        /// <summary>
        /// Severity levels for CRM gateway log entries.
        /// </summary>
        Information,
        Warning,
        Error
    }
}
