/*
 * Exercises the checkout locks of concurrent engineering on a three-level tree of root, part and
 * sub. Run sends one checkout or check-in through SetEntryPoint and hands back the checkout info
 * and the error text, which is null on success. While the owner holds the part, further checkouts
 * of the part, its child and its parent each fail with their own error code, and a second login
 * cannot check the part in. Once the owner checks it in, the root can be checked out.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Concurrent engineering: checking out and in components of one proposal's configuration tree. The proposal and
// its configuration items are rows inserted by SQL (creating a proposal needs the customer's scripts).
public class ConcurrentEngineeringServiceTests
{
    /// <summary>
    /// Flattens the service response: ObjectData is returned, and the error text is null whenever
    /// ErrorInfo is null.
    /// </summary>
    private static ConcurrentEngineeringCheckoutInfo Run(IContainer container, EntryPointOperation operation, Guid proposal, Guid component, out string error)
    {
        var response = container.Resolve<IConcurrentEngineeringService>().SetEntryPoint(new ConcurrentEngineeringEntryPointSettings
        {
            EntryPointOperation = operation, InternalProposalID = proposal, ComponentID = component, Description = "roof",
        });
        error = response.ErrorInfo?.Message;
        return response.ObjectData;
    }

    [Fact]
    public void A_checked_out_component_blocks_itself_its_parents_and_children_until_its_user_checks_it_in()
    {
        using var database = new TestDatabase();
        using var owner = BusinessLayerContainer.Build();
        var ownerId = ElementsServiceTests.LogIn(owner);
        var proposal = Guid.NewGuid();
        var (root, part, sub) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID) VALUES (@p, 'A-1')", ("@p", proposal));
        // PAREN builds the chain: the root has no parent, the part sits under the root, and sub
        // sits under the part.
        database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, PAREN, POSI) VALUES (@r, @p, NULL, 0), (@a, @p, @r, 2), (@s, @p, @a, 0)",
            ("@r", root), ("@a", part), ("@s", sub), ("@p", proposal));

        var checkedOut = Run(owner, EntryPointOperation.CheckoutComponent, proposal, part, out var error);
        Assert.Null(error);
        Assert.True(checkedOut.IsCheckedout);
        Assert.False(checkedOut.IsRootConfigurationItem);
        // A second checkout of the same component by the same user is refused as well.
        Run(owner, EntryPointOperation.CheckoutComponent, proposal, part, out error);
        Assert.Contains("ComponentIsAlreadyCheckedout", error);
        Run(owner, EntryPointOperation.CheckoutComponent, proposal, sub, out error);
        Assert.Contains("ParentComponentIsAlreadyCheckedout", error);
        Run(owner, EntryPointOperation.CheckoutComponent, proposal, root, out error);
        Assert.Contains("AtLeastOneChildComponentIsAlreadyCheckedOut", error);

        var service = owner.Resolve<IConcurrentEngineeringService>();
        // OnlyCheckedout limits the list to active checkouts, so exactly one row is expected,
        // holding the part and the owner's user ID.
        var info = Assert.Single(service.LoadCheckoutInfos(new LoadEntryPointInfoSettings { InternalProposalID = proposal, OnlyCheckedout = true }));
        Assert.Equal((part, ownerId), (info.ComponentID.Value, info.UserID.Value));
        Assert.Contains(service.LoadEntryPointInfos(new LoadEntryPointInfoSettings { InternalProposalID = proposal }), x => x.ComponentID == part);

        using (var other = BusinessLayerContainer.Build())
        {
            // A second container holds its own login, so this check-in comes from a different
            // session than the owner's.
            ElementsServiceTests.LogIn(other, "ConcurrentEngineering.CheckinEntrypointOfOtherUser");
            Run(other, EntryPointOperation.CheckinComponent, proposal, part, out error);
            Assert.Contains("ComponentNotCheckedoutByLoginUser", error);
        }

        Run(owner, EntryPointOperation.CheckinComponent, proposal, part, out error);
        Assert.Null(error);
        Assert.Empty(service.LoadCheckoutInfos(new LoadEntryPointInfoSettings { InternalProposalID = proposal, OnlyCheckedout = true }));
        // With the part checked in, nothing blocks the root any more.
        Run(owner, EntryPointOperation.CheckoutComponent, proposal, root, out error);
        Assert.Null(error);
    }
}
