namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces
{
    /// <summary>
    /// The node of the local data model an assigned CRM item belongs to.
    /// </summary>
    public enum DataModelNode
    {
        LeegooProjektfelder,
        LeegooBuilderAngebote,
        LeegooProjektAngebotdaten
    }
}
