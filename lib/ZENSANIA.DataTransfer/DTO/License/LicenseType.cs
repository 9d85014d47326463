namespace ZENSANIA.DataTransfer.DTO.License
{
    /// <summary>The licensed features and user amounts a licence can hold.</summary>
    public enum LicenseType
    {
        NamedUserAmount,
        NamedUserAdminAmount,
        NamedUserReaderAmount,
        ScriptDebug,
        CustomScriptsAndReporting,
        CrmGatewayClient
    }
}
