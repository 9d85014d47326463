/*
 * Result of GetSupportedObjects, listing the object classes the CRM system offers.
 */
namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    public class GetSupportedObjectsResult : CrmGatewayResultBase
    {
        /// <summary>
        /// Starts empty, so callers can add items at once.
        /// </summary>
        public List<CrmGatewayClassDefinition> SupportedObjects { get; set; } = new List<CrmGatewayClassDefinition>();
    }
}
