/*
 * Result of a CRM import test run: the operation's outcome and the data items reported as changes.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class TestImportCrmDataResultParameters
    {
        public OperationResult OperationResult { get; set; }

        public IEnumerable<CrmGatewayLeegooBuilderDataItem> Changes { get; set; }
    }
}
