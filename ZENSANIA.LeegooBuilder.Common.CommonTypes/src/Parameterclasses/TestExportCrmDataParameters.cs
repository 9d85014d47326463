/*
 * Input of a CRM export test run: the CRM data, the trigger that starts the export, and the
 * proposal to export.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class TestExportCrmDataParameters
    {
        public CrmData CrmData { get; set; }

        public CrmExportTrigger ExportTrigger { get; set; }

        public Proposal Proposal { get; set; }
    }
}
