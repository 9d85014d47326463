/*
 * Tests the favorites service against a real test database. A user logs in through the container,
 * projects are created through the project service, and proposal rows are inserted with raw SQL.
 * Favorites are then added, read back and removed. ClearFavoritesCache is called before every
 * read, so the assertions check what was persisted and not only what the service may still hold in
 * memory.
 */
using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Favorites: projects and proposals marked by one user are listed from the database for that user only.
public class FavoritesServiceTests
{
    /// <summary>
    /// Inserts a bare proposal row under the given project, filling only the key, proposal number
    /// and project link, and returns the new key. This gives the favorites tests a stored proposal
    /// to mark without going through any proposal service.
    /// </summary>
    private static Guid SaveProposal(TestDatabase database, Guid projectId, string proposalId)
    {
        var id = Guid.NewGuid();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, @proposalId, @projectId)", connection);
        command.Parameters.AddWithValue("@id", id);
        command.Parameters.AddWithValue("@proposalId", proposalId);
        command.Parameters.AddWithValue("@projectId", projectId);
        command.ExecuteNonQuery();
        return id;
    }

    [Fact]
    public void Marked_projects_and_proposals_are_listed_for_their_user_and_a_removed_one_is_gone()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        // Logs in with rights to create and view all projects and proposals. The returned id is
        // the user whose favorites GetFavorites reads later.
        var userId = ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll, () => SecurityAction.Proposal.ViewAll);
        var projects = container.Resolve<IProjectService>();
        var marked = projects.CreateNewProject("P-1", out _);
        // This second project is never marked, so the Assert.Single on ProjectFavorites below also
        // proves that unmarked projects stay out of the list.
        projects.CreateNewProject("P-2", out _);
        var proposalId = SaveProposal(database, marked.InternalProjectID, "A-1");
        var favorites = container.Resolve<IFavoritesService>();

        Assert.Equal(marked.InternalProjectID, favorites.AddFavoriteProject(marked.InternalProjectID).Id);
        Assert.Equal(proposalId, favorites.AddFavoriteProposal(proposalId).Id);
        // Marking an id with no stored project returns null instead of a favorite and adds
        // nothing, as the single-item check after reload shows.
        Assert.Null(favorites.AddFavoriteProject(Guid.NewGuid()));

        favorites.ClearFavoritesCache();
        var loaded = favorites.GetFavorites(userId);
        Assert.Equal(marked.InternalProjectID, Assert.Single(loaded.ProjectFavorites).Id);
        Assert.Equal(proposalId, Assert.Single(loaded.ProposalFavorites).Id);
        // A random user id that marked nothing gets an empty project list, so favorites are kept
        // per user.
        Assert.Empty(favorites.GetFavorites(Guid.NewGuid()).ProjectFavorites);

        favorites.RemoveFavoriteProject(marked.InternalProjectID);
        favorites.RemoveFavoriteProposal(proposalId);
        // The cache is cleared again so the reload shows the removals as stored, not as cached.
        favorites.ClearFavoritesCache();
        loaded = favorites.GetFavorites(userId);
        Assert.Empty(loaded.ProjectFavorites);
        Assert.Empty(loaded.ProposalFavorites);
    }

    [Fact]
    public void A_new_favorite_keeps_the_ones_marked_before()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll, () => SecurityAction.Proposal.ViewAll);
        var project = container.Resolve<IProjectService>().CreateNewProject("P-1", out _);
        var proposalId = SaveProposal(database, project.InternalProjectID, "A-1");
        var favorites = container.Resolve<IFavoritesService>();
        favorites.AddFavoriteProposal(proposalId);
        // Clearing here means the next add starts from the persisted state that holds only the
        // proposal favorite.
        favorites.ClearFavoritesCache();

        favorites.AddFavoriteProject(project.InternalProjectID);

        var listed = favorites.GetFavorites(userId);
        Assert.Equal(project.InternalProjectID, Assert.Single(listed.ProjectFavorites).Id);
        // The proposal marked before is still listed, so adding a project favorite extends the
        // stored set instead of replacing it.
        Assert.Equal(proposalId, Assert.Single(listed.ProposalFavorites).Id);
    }
}
