/*
 * Tests change-set replay between two copies of one proposal. The hosted
 * IProjectAndConfigurationService collects, processes and saves the changes, while
 * IProposalService loads the proposal and replays the set on a plain copy. Load reads the proposal
 * past the cache, then loads its configuration through the hosted service, and asserts that this
 * load returns null.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProposalChangeSetTests
{
    // The server collects the changes made on its current proposal; the client replays the set on its copy, and the set
    // sent back through the facade to the proposal loaded afresh is saved and read back. Quantity is changed twice.
    [Fact]
    public void A_collected_change_set_applies_whole_on_a_client_copy_and_on_the_server_and_loads_back_saved()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var elementId = ElementsServiceTests.SaveElement(container.Resolve<IElementsService>(), "E-1");
        var created = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var (proposalId, hosted) = (created.InternalProposalID, container.Resolve<IProjectAndConfigurationService>());
        var proposals = container.Resolve<IProposalService>();
        Proposal Load()
        {
            var proposal = proposals.GetProposal(proposalId, doNotUseCache: true);
            Assert.Null(hosted.LoadConfiguration(proposal));
            return proposal;
        }
        // The proposal and a configuration item made from element E-1 are saved before either copy
        // is loaded, so both copies start with that single item; the item goes in last at the top
        // level, under Guid.Empty.
        Assert.Null(hosted.SaveProposal2(created));
        Assert.True(hosted.CreateConfigurationItemFromElement(new CreateConfigurationItemParameters(elementId, Guid.Empty, TreeStructureItemInsertMode.Last), out var error) != null, error);
        Assert.Null(hosted.SaveProposal());
        var client = Load();
        var server = Load();
        var item = Assert.Single(server.Configuration.ToList());

        // Everything between Start and Stop is recorded: two proposal fields, the quantity set to
        // 4.5 and then to 6 with the technical data changed in between, and a child item added
        // under the existing item.
        hosted.StartCollectingProposalChanges();
        server.Title = "Hall 3";
        server.OrderProbability = 75;
        item.Quantity = 4.5;
        item.TechnicalData = "oak";
        item.Quantity = 6;
        var added = hosted.CreateConfigurationItemFromElement(new CreateConfigurationItemParameters(elementId, item.ComponentID, TreeStructureItemInsertMode.AddChild), out error);
        var set = hosted.StopCollectingProposalChanges();

        Assert.True(added != null, error);
        // The set is replayed on client, a copy loaded before collecting began.
        proposals.ProcessProposalChangeSet(client, set);
        // The returned proposal is discarded; the call only loads the configuration of a fresh
        // copy through the hosted service before the set is processed there.
        Load();
        hosted.ProcessProposalChangeSet(set);
        Assert.Null(hosted.SaveProposal());
        Assert.Null(hosted.SaveConfiguration());
        // The client copy and a new load taken after saving must agree: the last quantity, 6,
        // replaces 4.5, and the added child follows the original item in Configuration order.
        foreach (var proposal in new[] { client, Load() })
        {
            Assert.Equal(("Hall 3", (double?)75), (proposal.Title, proposal.OrderProbability));
            var items = proposal.Configuration.ToList();
            Assert.Equal(((double?)6, "oak"), (items[0].Quantity, items[0].TechnicalData));
            Assert.Equal(added.Value.ComponentID, items[1].ComponentID);
        }
    }
}
