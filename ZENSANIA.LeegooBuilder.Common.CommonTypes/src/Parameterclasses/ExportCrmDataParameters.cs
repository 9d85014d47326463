/*
 * Bundles CRM data, an export trigger and a proposal for a CRM export. The only constructor
 * requires those three, while AssignedDataItems stays null until a caller sets it; the class has
 * no data contract attributes.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class ExportCrmDataParameters
    {
        public ExportCrmDataParameters(CrmData crmData, CrmExportTrigger exportTrigger, Proposal proposal)
        {
            CrmData = crmData;
            ExportTrigger = exportTrigger;
            Proposal = proposal;
        }

        public CrmData CrmData { get; set; }

        public CrmExportTrigger ExportTrigger { get; set; }

        public Proposal Proposal { get; set; }

        public IEnumerable<CrmGatewayAssignedDataItem> AssignedDataItems { get; set; }
    }
}
