/*
 * Carries the inputs and results of a proposal import as data contracts. The input holds an export
 * file path or a stream, optional exported proposal infos, a customer ID and a progress callback
 * kept out of serialization. The result gathers imported projects and proposals, per-item results,
 * logs, the last imported IDs and a possible export file as bytes.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.DataTransfer.DTO.Common;
using System.IO;
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportProposalParameters
    {
        /// <summary>
        /// exportedProposalInfos defaults to null and is stored as given, so ExportedProposalInfos
        /// may be null; CustomerID and Stream stay unset.
        /// </summary>
        public ImportProposalParameters(string exportFilePath, List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ExportedProposalInfo> exportedProposalInfos = null)
        {
            this.ExportFilePath = exportFilePath;
            this.ExportedProposalInfos = exportedProposalInfos;
        }

        public ImportProposalParameters()
        {
        }

        [DataMember]
        public Guid? CustomerID { get; set; }

        [DataMember]
        public List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ExportedProposalInfo> ExportedProposalInfos { get; set; }

        /// <summary>
        /// Workaround for classic clients with no async support.
        /// </summary>
        [IgnoreDataMember]
        public Action<Task<ProgressUpdate>> ProgressUpdate { get; set; }

        [DataMember]
        public string ExportFilePath { get; set; }

        [DataMember]
        public Stream Stream { get; set; }
    }

    [DataContract]
    public class ImportProposalReturnParameter
    {
        /// <summary>
        /// The four result lists start empty, so items can be added at once, but LogEntries below
        /// has no initializer and stays null until set.
        /// </summary>
        [DataMember]
        public List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ExportedProjectInfo> ImportedProjects { get; set; } = new List<ExportedProjectInfo>();

        [DataMember]
        public List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ExportedProposalInfo> ImportedProposals { get; set; } = new List<ExportedProposalInfo>();

        [DataMember]
        public List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ProjectImportResult> ImportedProjectResults { get; set; } = new List<ProjectImportResult>();

        [DataMember]
        public List<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport.ProposalImportResult> ImportedProposalResults { get; set; } = new List<ProposalImportResult>();

        [DataMember]
        public string ErrorLog { get; set; }

        [DataMember]
        public string ExportFileName { get; set; }

        [DataMember]
        public Guid? LastImportedProjectID { get; set; }

        /// <summary>
        /// Both last-imported IDs are nullable, so null means none was set.
        /// </summary>
        [DataMember]
        public Guid? LastImportedProposalID { get; set; }

        [DataMember]
        public string Log { get; set; }

        [DataMember]
        public List<LogEntry> LogEntries { get; set; }

        [DataMember]
        public byte[] PossibleExportFile { get; set; }
    }
}
