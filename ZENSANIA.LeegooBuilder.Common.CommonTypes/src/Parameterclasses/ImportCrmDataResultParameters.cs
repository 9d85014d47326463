/*
 * Returns the outcome of a CRM import: an operation result, the project and proposal, an
 * after-import action and an initialisation flag.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.DataTransfer.DTO.Common;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportCrmDataResultParameters
    {
        [DataMember]
        public OperationResult OperationResult { get; set; }

        [DataMember]
        public Project Project { get; set; }

        [DataMember]
        public Proposal Proposal { get; set; }

        [DataMember]
        public CrmAfterImportAction AfterImportAction { get; set; }

        [DataMember]
        public bool ProposalNeedsInitialisation { get; set; }

        /// <summary>
        /// Has no DataMember, so DataContractSerializer leaves it out and a deserialized copy has
        /// null here.
        /// </summary>
        public IEnumerable<CrmGatewayLeegooBuilderDataItem> Changes { get; set; }
    }
}
