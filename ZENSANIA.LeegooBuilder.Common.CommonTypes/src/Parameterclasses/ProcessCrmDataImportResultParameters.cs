/*
 * Returns the outcome of a CRM data import as an operation result, with the related project and
 * proposal. The Project alias selects the Project type from the projects namespace.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System.Runtime.Serialization;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ProcessCrmDataImportResultParameters
    {
        [DataMember]
        public OperationResult OperationResult { get; set; }

        [DataMember]
        public Project Project { get; set; }

        [DataMember]
        public Proposal Proposal { get; set; }
    }
}
