using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Outcome of an import. The log texts, the IDs of the proposal and project that were imported,
    /// and an optional file holding the data that was not saved.
    /// </summary>
    [DataContract]
    public class ImportRetunInformation
    {
        /// <summary>
        /// Log of import
        /// </summary>
        [DataMember]
        public String Log { get; set; }

        /// <summary>
        /// Error Log of impost
        /// </summary>
        [DataMember]
        public String ErrorLog { get; set; }

        /// <summary>
        /// Proposal that just has been imported
        /// </summary>
        [DataMember]
        public Guid? LastImportedProposalID { get; set; }

        /// <summary>
        /// Project that just has been imported
        /// </summary>
        [DataMember]
        public Guid? LastImportedProjectID { get; set; }

        /// <summary>
        /// In case we need to export the data we did not saved
        /// </summary>
        [DataMember]
        public byte[] PossibleExportFile { get; set; }

        /// <summary>
        /// In case we need to export the data we did not saved file name
        /// </summary>
        [DataMember]
        public string ExportFileName { get; set; }
    }
}
