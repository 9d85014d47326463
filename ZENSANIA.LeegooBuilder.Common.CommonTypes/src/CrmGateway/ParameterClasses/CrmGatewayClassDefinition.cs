namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    /// <summary>
    /// An object class that the connected CRM system supports.
    /// </summary>
    public class CrmGatewayClassDefinition
    {
    }
}
