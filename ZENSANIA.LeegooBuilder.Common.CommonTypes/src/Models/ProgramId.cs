/*
 * Program view ids; Unknown is -1 and the rest count up from 0, so ProjectAndProposalView is 0 and
 * PartyForProposal is 7.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public enum ProgramId
    {
        Unknown = -1,
        ProjectAndProposalView,
        ConfigEditorView,
        ConfiguratorView,
        ElementsView,
        DocumentGeneratorView,
        DocumentsView,
        CompaniesView,
        DynamicDataCustomerView,
        PartyForProposal,
    }
}
