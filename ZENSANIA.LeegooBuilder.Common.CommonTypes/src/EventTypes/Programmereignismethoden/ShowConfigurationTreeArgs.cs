/*
 * Arguments for the show-configuration-tree event: a proposal, a tree context and an optional
 * navigation source. ToString renders all three on one line.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden
{
    public class ShowConfigurationTreeArgs
    {
        public override string ToString()
        {
            // A null proposal prints "n/a" instead of throwing; ProposalID is already a string
            // here.
            string proposalNumber = Proposal == null ? "n/a" : Proposal.ProposalID;
            // Enum.GetName returns null for a value with no named member, which interpolation
            // prints as empty text, e.g. "ConfigurationTreeContext = , ".
            string configurationTreeContextName = Enum.GetName(
                typeof(ConfigurationTreeContext), ConfigurationTreeContext);
            // A missing navigation source prints the literal "null", unlike the blank printed for
            // an unnamed enum value.
            string navigationSource = NavigationSource.HasValue
                ? Enum.GetName(typeof(NavigationSource), NavigationSource.Value)
                : "null";
            return
                $"Proposal = {proposalNumber}, " +
                $"ConfigurationTreeContext = {configurationTreeContextName}, " +
                $"NavigationSource = {navigationSource}";
        }

        public ShowConfigurationTreeArgs(
            Proposal proposal,
            ConfigurationTreeContext configurationTreeContext,
            NavigationSource? navigationSource)
        {
            Proposal = proposal;
            ConfigurationTreeContext = configurationTreeContext;
            NavigationSource = navigationSource;
        }

        public Proposal Proposal { get; set; }

        public ConfigurationTreeContext ConfigurationTreeContext { get; set; }

        public NavigationSource? NavigationSource { get; set; }
    }
}
