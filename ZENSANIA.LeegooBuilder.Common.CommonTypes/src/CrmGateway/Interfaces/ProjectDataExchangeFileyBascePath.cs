namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces
{
    /// <summary>
    /// Folders where files exchanged with the CRM system are put.
    /// </summary>
    public static class ProjectDataExchangeFileyBascePath
    {
        public static string LEEGOOBUILDER_TEMP_DIRECTORY => Path.Combine(Path.GetTempPath(), "CrmDataExchange");
    }
}
