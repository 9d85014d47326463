/*
 * Result of UpdateDocuments; a new instance starts as successful.
 */
namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    public class UpdateDocumentsResults : CrmGatewayResultBase
    {
    }
}
