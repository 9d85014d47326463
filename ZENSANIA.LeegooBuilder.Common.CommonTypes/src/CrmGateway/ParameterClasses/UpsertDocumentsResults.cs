/*
 * Result of UpsertDocuments; a new instance starts as successful.
 */
namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    public class UpsertDocumentsResults : CrmGatewayResultBase
    {
    }
}
