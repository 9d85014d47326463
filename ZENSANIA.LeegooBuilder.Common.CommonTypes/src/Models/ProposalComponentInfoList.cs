/*
 * Collects proposal rows that each carry one component, skipping duplicates as they are added.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ProposalComponentInfo : Proposal
    {
        public string ComponentCatalogueID { get; set; }
        public string ComponentDescription { get; set; }
        public Guid? ComponentID { get; set; }
    }

    public class ProposalComponentInfoList : List<ProposalComponentInfo>
    {
        public void AddDistinct(ProposalComponentInfo proposalComponentInfo)
        {
            // A row counts as a duplicate only when the catalogue ID matches exactly, the
            // description matches ignoring case and the ProposalID matches; for example, "Pump"
            // after "PUMP" with the same catalogue ID and proposal is skipped.
            if (this.Any(item => item.ComponentCatalogueID == proposalComponentInfo.ComponentCatalogueID &&
                            string.Equals(item.ComponentDescription, proposalComponentInfo.ComponentDescription,
                                StringComparison.InvariantCultureIgnoreCase) &&
                            item.ProposalID == proposalComponentInfo.ProposalID))
            {
                return;
            }

            Add(proposalComponentInfo);
        }
    }
}
