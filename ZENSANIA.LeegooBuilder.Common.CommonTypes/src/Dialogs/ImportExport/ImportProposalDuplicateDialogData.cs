/*
 * Data-contract types for a dialog about importing a proposal that meets an existing one: the
 * proposal ID, the header fields of the existing and the importing proposal side by side, and
 * progress as the current proposal out of ProposalsToImport.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport
{
    [DataContract]
    public class ImportProposalDuplicateDialogData
    {
        [DataMember]
        public string ProposalID { get; set; }

        [DataMember]
        public int ProposalsToImport { get; set; }

        [DataMember]
        public ProposalHeaderInformation ExistingProposalHeaderData { get; set; }

        [DataMember]
        public ProposalHeaderInformation ImportingProposalHeaderData { get; set; }

        [DataMember]
        public int CurrentProposal { get; set; }

    }

    [DataContract]
    public class ProposalHeaderInformation
    {
        [DataMember]
        public string Customer { get; set; }

        [DataMember]
        public string Creator { get; set; }

        /// <summary>
        /// Nullable, so a proposal without a creation or change date serializes as null rather than
        /// a default date.
        /// </summary>
        [DataMember]
        public DateTime? CreationDate { get; set; }

        [DataMember]
        public DateTime? ModifyDate { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Modifier { get; set; }

    }
}
