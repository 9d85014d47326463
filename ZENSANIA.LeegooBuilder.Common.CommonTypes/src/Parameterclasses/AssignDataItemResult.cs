/*
 * Bundles three gateway data items into one result object: the assigned item, the import item and
 * the builder data item. Each property is nullable and can be left unset on its own, so a consumer
 * has to check each one for null before using it.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

using ZENSANIA.DataTransfer.DTO.DynamicQuery;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Used for returning the results one side CRM Gateway.
    /// </summary>
    public class AssignDataItemResult
    {
        public DataTransferObjects.CrmGateway.CrmGatewayAssignedDataItem? AssignedDataItem { get; set; }
        public DataTransferObjects.CrmGateway.CrmGatewayImportDataItem? CrmGatewayImportDataItem { get; set; }
        public DataTransferObjects.CrmGateway.CrmGatewayLeegooBuilderDataItem? LeegooBuilderDataItem { get; set; }
    }
}
