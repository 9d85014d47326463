using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// What runs on the master database alone; going offline needs a second local SQL Server, which this machine has not.
public class TravelModeServiceTests
{
    [Fact]
    public void A_travelling_user_is_listed_with_host_start_and_person_name_and_others_are_not()
    {
        using var database = new TestDatabase();
        var userId = Guid.NewGuid();
        var personId = Guid.NewGuid();
        database.Execute("INSERT INTO SYS_BENUTZER (SYS_BENUTZER_ID, USERNAME, TRAVELING, STAMM_KONTAKT_ID) VALUES (@id, 'anna', '1|laptop-7|20261213093000', @person)",
            ("@id", userId), ("@person", personId));
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, VORNAME, NAME) VALUES (@id, 'Anna', 'Berg')", ("@id", personId));
        database.Execute("INSERT INTO SYS_BENUTZER (SYS_BENUTZER_ID, USERNAME, STAMM_KONTAKT_ID) VALUES (@id, 'ben', @person)",
            ("@id", Guid.NewGuid()), ("@person", Guid.NewGuid()));
        using var container = BusinessLayerContainer.Build();
        var travelMode = container.Resolve<ITravelModeService>();

        var traveller = Assert.Single(travelMode.GetCurrentlyTravelingUsers());
        Assert.Equal(userId, traveller.UserId);
        Assert.Equal("laptop-7", traveller.HostName);
        Assert.Equal(new DateTime(2026, 12, 13, 9, 30, 0), traveller.StartingDateTime);
        Assert.Equal("Anna Berg", traveller.Name);
    }

    [Fact]
    public void Resetting_a_user_clears_the_travel_flag_and_the_proposal_locks_held_by_the_user()
    {
        using var database = new TestDatabase();
        var (userId, personId, proposalId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        database.Execute("INSERT INTO SYS_BENUTZER (SYS_BENUTZER_ID, USERNAME, TRAVELING, STAMM_KONTAKT_ID) VALUES (@id, 'anna', '1|laptop-7|20261213093000', @person)",
            ("@id", userId), ("@person", personId));
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, NAME) VALUES (@id, 'Berg')", ("@id", personId));
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, TMLOCKED, TMLOCKID) VALUES (@id, 'A-1', 1, @user)", ("@id", proposalId), ("@user", userId));
        using var container = BusinessLayerContainer.Build();
        var travelMode = container.Resolve<ITravelModeService>();
        Assert.Single(travelMode.GetCurrentlyTravelingUsers());

        Assert.True(travelMode.ResetTravelModeForUser(userId).Successful);

        Assert.Empty(travelMode.GetCurrentlyTravelingUsers());
        var proposal = container.Resolve<IProposalService>().GetProposal(new GetProposalArgs(proposalId));
        Assert.Null(proposal.Value.TravelModeLockID);
    }
}
