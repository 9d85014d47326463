/*
 * Returns the two data items of an unassign: the CRM gateway import item and its counterpart item.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class UnAssignDataItemResult
    {
        public DataTransferObjects.CrmGateway.CrmGatewayImportDataItem CrmGatewayImportDataItem { get; set; }

        public DataTransferObjects.CrmGateway.CrmGatewayLeegooBuilderDataItem LeegooBuilderDataItem { get; set; }
    }
}
