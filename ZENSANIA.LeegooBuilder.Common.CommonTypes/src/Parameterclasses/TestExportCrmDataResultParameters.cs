/*
 * Result of a CRM export test run; the processing time is fixed when the object is built, so build
 * it once the run is over.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class TestExportCrmDataResultParameters
    {
        /// <summary>
        /// Convert.ToInt32 rounds the milliseconds to the nearest integer, ties to even, and throws
        /// OverflowException past int range; startTime should be local time, as DateTime.Now is.
        /// </summary>
        public TestExportCrmDataResultParameters(DateTime startTime)
        {
            // Milliseconds from startTime to construction, as in ExportCrmDataResultParameters.
            ProcessingTime = Convert.ToInt32((DateTime.Now - startTime).TotalMilliseconds);
        }

        public int ProcessingTime { get; private set; }

        public OperationResult OperationResult { get; set; }

        public Proposal Proposal { get; set; }

        public CrmDataUpdateProperties Changes { get; set; }

        public CrmGatewayClientProtocol Protocol { get; set; }
    }
}
