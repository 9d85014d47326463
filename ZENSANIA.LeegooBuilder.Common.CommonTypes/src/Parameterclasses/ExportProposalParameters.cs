/*
 * Carries the settings for a proposal export as a data contract: proposals are chosen by a list of
 * IDs or by a project ID, with a file path, a customer ID, a travel mode flag and a stream. The
 * progress callback is marked IgnoreDataMember, so it stays null on a deserialized copy.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using System.IO;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ExportProposalParameters
    {
        [DataMember]
        public bool ExceptionExport { get; set; }

        [DataMember]
        public string ExportFilePath { get; set; }

        [DataMember]
        public Guid? CustomerID { get; set; }

        /// <summary>
        /// Leagacy behaviour for exports to documents
        /// </summary>
        [DataMember]
        public Stream Stream { get; set; }

        [DataMember]
        public bool IsUsingTravelmode { get; set; }

        [DataMember]
        public Guid? ProjectID { get; set; }

        [DataMember]
        public List<Guid> ProposalIds { get; set; }


        /// <summary>
        /// Workaround for classic clients with no async support.
        /// </summary>
        [IgnoreDataMember]
        public Action<Task<ProgressUpdate>> ProgressUpdate { get; set; }

        public ExportProposalParameters()
        {
        }

        /// <summary>
        /// Chooses by proposal IDs and leaves ProjectID null; the caller's list instance is stored,
        /// not copied.
        /// </summary>
        public ExportProposalParameters(List<Guid> proposalIds, string exportFilePath, bool exceptionExport = false)
        {
            ExceptionExport = exceptionExport;
            this.ProposalIds = proposalIds;
            ExportFilePath = exportFilePath;
        }

        /// <summary>
        /// Chooses by project and leaves ProposalIds null; ExceptionExport is false unless passed.
        /// </summary>
        public ExportProposalParameters(Guid projectID, string exportFilePath, bool exceptionExport = false)
        {
            ExportFilePath = exportFilePath;
            ExceptionExport = exceptionExport;
            ProjectID = projectID;
        }
    }


}
