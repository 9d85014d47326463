/*
 * Tests ITravelModeService against the central test database and a second catalog,
 * LeegooBuilderTrip, on the machine named by SqlServerStandIn.HostName. A user is marked as
 * travelling through a pipe-separated TRAVELING value in SYS_BENUTZER. ChangeToTravelMode fills
 * the trip catalog and QuitTravelMode carries the changes back, and the round-trip tests edit rows
 * directly in the trip catalog between those two calls. StaticData.AppSettings is static, so the
 * tests that set it restore a default instance at the end.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Tests.Support;
using Microsoft.Data.SqlClient;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Travel mode on the stand-in: the local SQL Server is this machine, the trip catalog a second file beside the central one.
public class TravelModeServiceTests
{
    [Fact]
    public void A_travelling_user_is_listed_with_host_start_and_person_name_and_others_are_not()
    {
        using var database = new TestDatabase();
        var userId = Guid.NewGuid();
        var personId = Guid.NewGuid();
        // The TRAVELING value has three parts separated by pipes. The first is a 1 that marks the
        // user as travelling, the second is the host name, and the third is the start time as
        // digits for year, month, day, hour, minute and second. The asserts below expect the last
        // two back as HostName and StartingDateTime.
        database.Execute("INSERT INTO SYS_BENUTZER (SYS_BENUTZER_ID, USERNAME, TRAVELING, STAMM_KONTAKT_ID) VALUES (@id, 'anna', '1|laptop-7|20261213093000', @person)",
            ("@id", userId), ("@person", personId));
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, VORNAME, NAME) VALUES (@id, 'Anna', 'Berg')", ("@id", personId));
        // This second user has no TRAVELING value, and its person id points to no contact row, so
        // it must not appear in the list.
        database.Execute("INSERT INTO SYS_BENUTZER (SYS_BENUTZER_ID, USERNAME, STAMM_KONTAKT_ID) VALUES (@id, 'ben', @person)",
            ("@id", Guid.NewGuid()), ("@person", Guid.NewGuid()));
        using var container = BusinessLayerContainer.Build();
        var travelMode = container.Resolve<ITravelModeService>();

        var traveller = Assert.Single(travelMode.GetCurrentlyTravelingUsers());
        Assert.Equal(userId, traveller.UserId);
        Assert.Equal("laptop-7", traveller.HostName);
        Assert.Equal(new DateTime(2026, 12, 13, 9, 30, 0), traveller.StartingDateTime);
        // The name is the contact's first name and surname joined by one space.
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
        // The proposal is locked for travel mode by this user: TMLOCKED is 1 and TMLOCKID holds
        // the user's id.
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, TMLOCKED, TMLOCKID) VALUES (@id, 'A-1', 1, @user)", ("@id", proposalId), ("@user", userId));
        using var container = BusinessLayerContainer.Build();
        var travelMode = container.Resolve<ITravelModeService>();
        Assert.Single(travelMode.GetCurrentlyTravelingUsers());

        // Resetting must clear both the travelling flag and the lock, and the next two checks read
        // these through different services.
        Assert.True(travelMode.ResetTravelModeForUser(userId).Successful);

        Assert.Empty(travelMode.GetCurrentlyTravelingUsers());
        var proposal = container.Resolve<IProposalService>().GetProposal(new GetProposalArgs(proposalId));
        Assert.Null(proposal.Value.TravelModeLockID);
    }

    // A logged-in user with a person, a proposal of a project to take along, and the trip catalog on this machine.
    private static (Guid UserId, Guid PersonId, Guid ProposalId, TravelModeProposalCandidates Candidates, SqlCredentials Local) Traveller(TestDatabase database, IContainer container)
    {
        // The login grants Project.Create and Proposal.DeleteAll and returns the new user's id.
        var userId = ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Proposal.DeleteAll);
        var personId = Guid.NewGuid();
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, VORNAME, NAME) VALUES (@id, 'Anna', 'Berg')", ("@id", personId));
        var users = container.Resolve<ILBUsersService>();
        var user = users.GetLBUserForUserID(userId);
        user.PersonID = personId;
        // SaveLBUser returns null on success, so the link to the person is stored before the trip
        // starts.
        Assert.Null(users.SaveLBUser(user));
        var project = container.Resolve<IProjectService>().CreateNewProject("P-1", out _);
        var proposalId = Guid.NewGuid();
        // The proposal is inserted directly under the project just created, with NOTIZ set to
        // 'Before', so that a later 'After' or 'Second' can be told apart in the central database.
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID, NOTIZ) VALUES (@id, 'A-1', @project, 'Before')",
            ("@id", proposalId), ("@project", project.InternalProjectID));
        var candidates = new TravelModeProposalCandidates();
        // The proposal goes into the candidates' FullAccess list, and the tests pass the same
        // candidates object to both ChangeToTravelMode and QuitTravelMode.
        candidates.FullAccess.Add(new ProposalCandidate(new ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal { InternalProposalID = proposalId, ProposalID = "A-1" }));
        // Uses Windows authentication, and the catalog name matches the one the tests open
        // directly with Integrated Security.
        var local = new SqlCredentials { ServerName = SqlServerStandIn.HostName, DatabaseName = "LeegooBuilderTrip", SqlServerAuthenticationMode = SqlServerAuthenticationMode.WindowsAuthentication };
        return (userId, personId, proposalId, candidates, local);
    }

    // The local SQL Server is this machine (the stand-in's HostName setting); the trip catalog is a second file beside the central one.
    [Fact]
    public void A_traveller_changes_a_proposal_in_the_local_catalog_and_the_central_database_holds_it_after_the_return()
    {
        using var database = new TestDatabase();
        // An installation's customer id and export key, which encrypt the proposals carried over.
        StaticData.AppSettings = new LeegooAppSettings { CustomerId = Guid.NewGuid().ToString(), ExportIvKey = Convert.ToBase64String(new byte[16]) };
        using var container = BusinessLayerContainer.Build();
        var (userId, _, proposalId, candidates, local) = Traveller(database, container);
        var travelMode = container.Resolve<ITravelModeService>();

        // Every problem that CheckTravelModePrerequisits reports must already be marked Fixed
        // before the change-over is called.
        Assert.DoesNotContain(travelMode.CheckTravelModePrerequisits(), problem => !problem.Fixed);
        var away = travelMode.ChangeToTravelMode(local, candidates);

        // The failure message joins the short message, the detailed message and the exception, so
        // a failed change-over can be diagnosed from the test output.
        Assert.True(away.Successful, away.ShortMessage + away.DetailedMessage + away.Exception);
        Assert.Equal(userId, Assert.Single(travelMode.GetCurrentlyTravelingUsers()).UserId);
        using (var trip = new SqlConnection($"Data Source={SqlServerStandIn.HostName};Initial Catalog=LeegooBuilderTrip;Integrated Security=True"))
        {
            trip.Open();
            // The edit is made directly in the trip catalog, bypassing the services, so only
            // QuitTravelMode can bring it into the central database.
            new SqlCommand($"UPDATE KONFIG_BELEG SET NOTIZ = 'After' WHERE KONFIG_BELEG_ID = '{proposalId}'", trip).ExecuteNonQuery();
        }

        var back = travelMode.QuitTravelMode(candidates);

        Assert.True(back.Successful, back.ShortMessage + back.DetailedMessage + back.Exception);
        using var central = new SqlConnection(database.ConnectionString);
        central.Open();
        Assert.Equal("After", new SqlCommand($"SELECT NOTIZ FROM KONFIG_BELEG WHERE KONFIG_BELEG_ID = '{proposalId}'", central).ExecuteScalar());
        Assert.Empty(travelMode.GetCurrentlyTravelingUsers());
        // Restores the default settings so that the customer id and key set above do not reach
        // later tests through the static property.
        StaticData.AppSettings = new LeegooAppSettings();
    }

    // The second trip reuses the trip catalog: only the rows changed since the last change-over travel, both ways.
    [Fact]
    public void A_second_trip_carries_the_central_changes_out_and_the_local_ones_back()
    {
        using var database = new TestDatabase();
        StaticData.AppSettings = new LeegooAppSettings { CustomerId = Guid.NewGuid().ToString(), ExportIvKey = Convert.ToBase64String(new byte[16]) };
        using var container = BusinessLayerContainer.Build();
        var (_, personId, proposalId, candidates, local) = Traveller(database, container);
        var travelMode = container.Resolve<ITravelModeService>();
        // Runs one scalar statement on the trip catalog over a new connection. ExecuteScalar
        // returns null when a query finds no row, and the deletion check below relies on that.
        object Trip(string sql)
        {
            using var trip = new SqlConnection($"Data Source={SqlServerStandIn.HostName};Initial Catalog=LeegooBuilderTrip;Integrated Security=True");
            trip.Open();
            return new SqlCommand(sql, trip).ExecuteScalar();
        }
        var (added, dropped) = (Guid.NewGuid(), Guid.NewGuid());
        // This contact exists in the central database before the first trip, so the trip catalog
        // holds it and the second trip must remove it.
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, NAME) VALUES (@id, 'Gone')", ("@id", dropped));
        Assert.DoesNotContain(travelMode.CheckTravelModePrerequisits(), problem => !problem.Fixed);
        var first = travelMode.ChangeToTravelMode(local, candidates);
        Assert.True(first.Successful, first.ShortMessage + first.DetailedMessage + first.Exception);
        // The first round trip only sets up the trip catalog. The second trip must carry out the
        // central changes made after it.
        Assert.True(travelMode.QuitTravelMode(candidates).Successful);
        database.Execute("UPDATE STAMM_KONTAKT SET NAME = 'Lind' WHERE STAMM_KONTAKT_ID = @id", ("@id", personId));
        database.Execute("INSERT INTO STAMM_KONTAKT (STAMM_KONTAKT_ID, NAME) VALUES (@id, 'New')", ("@id", added));
        database.Execute("DELETE FROM STAMM_KONTAKT WHERE STAMM_KONTAKT_ID = @id", ("@id", dropped));

        var away = travelMode.ChangeToTravelMode(local, candidates);

        Assert.True(away.Successful, away.ShortMessage + away.DetailedMessage + away.Exception);
        // These checks cover three outgoing cases: an updated row arrives with its new name, an
        // inserted row is added, and a row deleted in the central database is gone from the trip
        // catalog.
        Assert.Equal("Lind", Trip($"SELECT NAME FROM STAMM_KONTAKT WHERE STAMM_KONTAKT_ID = '{personId}'"));
        Assert.Equal("New", Trip($"SELECT NAME FROM STAMM_KONTAKT WHERE STAMM_KONTAKT_ID = '{added}'"));
        Assert.Null(Trip($"SELECT NAME FROM STAMM_KONTAKT WHERE STAMM_KONTAKT_ID = '{dropped}'"));
        // A local edit made during the second trip, with the catalog reused, must reach the
        // central database on return.
        Trip($"UPDATE KONFIG_BELEG SET NOTIZ = 'Second' WHERE KONFIG_BELEG_ID = '{proposalId}'");
        var back = travelMode.QuitTravelMode(candidates);
        Assert.True(back.Successful, back.ShortMessage + back.DetailedMessage + back.Exception);
        using var central = new SqlConnection(database.ConnectionString);
        central.Open();
        Assert.Equal("Second", new SqlCommand($"SELECT NOTIZ FROM KONFIG_BELEG WHERE KONFIG_BELEG_ID = '{proposalId}'", central).ExecuteScalar());
        StaticData.AppSettings = new LeegooAppSettings();
    }
}
