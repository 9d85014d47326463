/*
 * Result of GetDataModel, holding the imported data items next to success and timing.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    public class GetDataModelResult : CrmGatewayResultBase
    {
        public GetDataModelResult()
        {
        }

        /// <summary>
        /// ProcessingTime is measured from startTime to the moment of construction.
        /// </summary>
        public GetDataModelResult(bool successful, DateTime startTime, string errorMessage = null)
            : base(successful, startTime, errorMessage)
        {
        }

        /// <summary>
        /// Starts as an empty list, so callers can add items at once.
        /// </summary>
        public List<CrmGatewayImportDataItem> InsertedItems { get; set; } = new List<CrmGatewayImportDataItem>();
    }
}
