/*
 * Returns one duplicate-dialog data entry per checked proposal. One constructor stores the given
 * list reference as is, without copying it; the parameterless one leaves the list null until it is
 * assigned.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class CheckIfProposalsExistReturnParameters
    {
        [DataMember]
        public List<ImportProposalDuplicateDialogData> CheckProposalResults { get; set; }

        public CheckIfProposalsExistReturnParameters(List<ImportProposalDuplicateDialogData> proposalList)
        {

            this.CheckProposalResults = proposalList;
        }

        public CheckIfProposalsExistReturnParameters()
        {
        }
    }
}
