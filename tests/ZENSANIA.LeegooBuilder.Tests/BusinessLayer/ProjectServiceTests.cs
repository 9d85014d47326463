/*
 * Tests IProjectService, covering creating, saving and loading projects, rights checks on creation
 * and visibility, and role assignments. It also covers project info lists, the grid filter, the
 * project list with favourites and sub-projects, and the hierarchical index. Each test uses a
 * fresh TestDatabase and one or more containers. Every LogIn saves a new user and signs that
 * container in as that user, so tests that need a creator and a viewer use separate containers.
 * The LogIn helper here is also used by the other test classes.
 */
using System.Linq.Expressions;
using System.Security.Claims;
using Autofac;
using Xunit;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Start;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProjectServiceTests
{
    // Sets the current user as the host does after the token service: the user id claim and one claim per right.
    internal static Guid LogIn(IContainer container, params Expression<Func<SecurityResource>>[] rights)
    {
        // Every call saves a new user with a new UserID, so two logins in one database are always
        // different users.
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", IsPassive = 0 };
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
        var claims = new List<Claim> { new(LeegooBuilderClaimTypes.Userid, user.UserID.ToString()) };
        // Each right expression is turned into its own claim by LeegooBuilderClaim.Create; with no
        // rights the user only has the user id claim.
        claims.AddRange(rights.Select(right => LeegooBuilderClaim.Create(right)));
        // The identity gets an authentication type, so ClaimsIdentity counts it as authenticated;
        // Login.Begin then makes it the container's current user.
        Assert.True(Login.Begin(container, new ClaimsPrincipal(new ClaimsIdentity(claims, "LeegooBuilderAuthentication"))).Successful);
        return user.UserID;
    }

    [Fact]
    public void A_new_project_is_saved_and_loaded_back()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.Create);
        var projects = container.Resolve<IProjectService>();

        // CreateNewProject returns the new project object; the project is saved explicitly below.
        var created = projects.CreateNewProject("P-1", out var message);
        Assert.NotNull(created);
        created.Description = "Hall 3";
        var saved = projects.SaveProject(created);
        // SaveProject returns null on success; otherwise the returned object's Message becomes the
        // assertion text.
        Assert.True(saved == null, saved?.Message);

        var loaded = projects.GetProject(created.InternalProjectID);
        // The loaded project is a new object read back from storage, not the instance that was
        // created.
        Assert.NotSame(created, loaded);
        Assert.Equal("P-1", loaded.ProjectID);
        Assert.Equal("Hall 3", loaded.Description);
        Assert.True(projects.ExistsProjectId("P-1"));
        // ExistsProjectId matches the exact project id, so "P-2" is not found.
        Assert.False(projects.ExistsProjectId("P-2"));
    }

    [Fact]
    public void A_user_without_the_create_right_gets_no_project()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.ViewAll);
        var projects = container.Resolve<IProjectService>();

        // Without the Create right the call returns null and sets the message term
        // "NotAllowedToCreateProject".
        Assert.Null(projects.CreateNewProject("P-1", out var message));
        Assert.Equal("NotAllowedToCreateProject", message.MessageText);
        // The refused creation stores nothing.
        Assert.False(projects.ExistsProjectId("P-1"));
    }

    [Fact]
    public void The_project_list_shows_other_users_projects_only_with_a_view_right()
    {
        using var database = new TestDatabase();
        Guid projectId;
        // The creator's container is disposed before the other logins; the project then belongs to
        // a user that neither the viewer nor the stranger is.
        using (var creator = BusinessLayerContainer.Build())
        {
            LogIn(creator, () => SecurityAction.Project.Create);
            projectId = creator.Resolve<IProjectService>().CreateNewProject("P-1", out _).InternalProjectID;
        }

        using var viewer = BusinessLayerContainer.Build();
        LogIn(viewer, () => SecurityAction.Project.ViewAll);
        using var stranger = BusinessLayerContainer.Build();
        LogIn(stranger, () => SecurityAction.Project.Create);

        // ViewAll lets the viewer see a project created by another user.
        Assert.Contains(viewer.Resolve<IProjectService>().GetProjectInfos(), info => info.InternalProjectID == projectId);
        // The Create right alone does not show projects created by other users.
        Assert.DoesNotContain(stranger.Resolve<IProjectService>().GetProjectInfos(), info => info.InternalProjectID == projectId);
    }

    [Fact]
    public void A_business_field_right_without_a_business_field_shows_no_project()
    {
        using var database = new TestDatabase();
        using (var creator = BusinessLayerContainer.Build())
        {
            LogIn(creator, () => SecurityAction.Project.Create);
            creator.Resolve<IProjectService>().CreateNewProject("P-1", out _);
        }

        using var viewer = BusinessLayerContainer.Build();
        // ViewOwnBusifield limits the list to the user's business field; this user has none, so
        // nothing matches.
        LogIn(viewer, () => SecurityAction.Project.ViewOwnBusifield);

        Assert.Empty(viewer.Resolve<IProjectService>().GetProjectInfos());
    }

    [Fact]
    public void A_role_assignment_is_stored_once_and_deleted_once()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = LogIn(container, () => SecurityAction.Project.Create);
        var projects = container.Resolve<IProjectService>();
        var project = projects.CreateNewProject("P-1", out _);
        // The assignment ties the logged-in user to the project; the same object is saved and
        // deleted twice.
        var assignment = new UserRoleAssignment { ReferenceID = project.InternalProjectID, UserID = userId, UserAccessRole = 2 };

        Assert.True(projects.SaveProjectUserRoleAssignment(assignment).Successful);
        // Saving the same assignment a second time still succeeds but must not add a second row,
        // as Single checks below.
        Assert.True(projects.SaveProjectUserRoleAssignment(assignment).Successful);
        var stored = projects.LoadProjectUserRoleAssignments(project.InternalProjectID);
        Assert.Equal(userId, Assert.Single(stored.Value).UserID);

        Assert.True(projects.DeleteProjectUserRoleAssignment(assignment).Successful);
        // Once the assignment is gone, a second delete reports failure.
        Assert.False(projects.DeleteProjectUserRoleAssignment(assignment).Successful);
        Assert.Empty(projects.LoadProjectUserRoleAssignments(project.InternalProjectID).Value);
    }

    [Fact]
    public void Project_infos_are_loaded_for_the_requested_ids_only_in_number_order()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.Create);
        var projects = container.Resolve<IProjectService>();
        // Select is lazy, so ToList runs the creations in the order P-3, P-1, P-2; ids[0] is P-3
        // and ids[1] is P-1.
        var ids = new[] { "P-3", "P-1", "P-2" }.Select(number =>
        {
            var project = projects.CreateNewProject(number, out _);
            Assert.Null(projects.SaveProject(project));
            return project.InternalProjectID;
        }).ToList();

        var infos = projects.GetProjectInfoList(new List<Guid> { ids[0], ids[1] });

        // The infos are sorted by project number (P-1 before P-3), not by request order, and the
        // unrequested P-2 is left out.
        Assert.Equal(new[] { "P-1", "P-3" }, infos.Select(info => info.ProjectID));
    }

    [Fact]
    public void A_cleared_supplier_country_selection_does_not_restrict_the_project_grid()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll);
        var projects = container.Resolve<IProjectService>();
        var project = projects.CreateNewProject("P-1", out _);
        Assert.Null(projects.SaveProject(project));
        // The settings get empty collections so that BuildProjectFilter and the grid load have
        // something to work on.
        var settings = new ProjectGridLoadSettings { CustomDefinitionInfos = new(), DictionarySystemProjectViewColumnTemplates = new(), SysCodes = new(), LoginCultureInfoName = "en-GB" };
        // An empty list for the supplier country key stands for a cleared selection; it must not
        // turn into a filter that matches no project.
        settings.BuildProjectFilter(new FilterControlItemValues { ["Project.Company1.Country"] = new List<int>() }, userId);

        var rows = projects.LoadProjectGridPropertyAndValueList(settings);

        Assert.Contains(rows, row => row.InternalProjectID == project.InternalProjectID);
    }

    [Fact]
    public async Task Always_shown_favourites_leave_out_a_project_the_user_may_not_see()
    {
        using var database = new TestDatabase();
        Guid projectId;
        using (var creator = BusinessLayerContainer.Build())
        {
            LogIn(creator, () => SecurityAction.Project.Create);
            projectId = creator.Resolve<IProjectService>().CreateNewProject("P-1", out _).InternalProjectID;
        }

        using var stranger = BusinessLayerContainer.Build();
        LogIn(stranger, () => SecurityAction.Project.Create);
        // The stranger can add another user's project as a favourite even without the right to see
        // it.
        Assert.NotNull(stranger.Resolve<IFavoritesService>().AddFavoriteProject(projectId));

        // ShowFavoritesAlways asks for favourites to be listed in any case; the view rights still
        // apply to them.
        var listed = await stranger.Resolve<IProjectService>().GetProjectListAsync(new GetProjectListArgs { FilterCriteria = new FilterControlItemValues { ["ShowFavoritesAlways"] = true } });

        Assert.True(listed.Successful);
        Assert.DoesNotContain(listed.Value.Value, project => project.InternalProjectID == projectId);
    }

    [Fact]
    public async Task The_project_list_runs_the_default_load_projects_event()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll);
        var projectId = container.Resolve<IProjectService>().CreateNewProject("P-1", out _).InternalProjectID;

        // Empty list arguments run the default load-projects event script; ShortMessage explains a
        // failure.
        var listed = await container.Resolve<IProjectService>().GetProjectListAsync(new GetProjectListArgs());

        Assert.True(listed.Successful, listed.ShortMessage);
        Assert.Contains(listed.Value.Value, project => project.InternalProjectID == projectId);
    }

    // Saves a new project under the given parent, as the client files a sub-project.
    private static Guid SaveProject(IProjectService projects, string number, Guid? parentId)
    {
        var project = projects.CreateNewProject(number, out _);
        // ParentID is set before saving, which files the project as a sub-project of parentId;
        // null makes a root project.
        project.ParentID = parentId;
        Assert.Null(projects.SaveProject(project));
        return project.InternalProjectID;
    }

    [Fact]
    public async Task A_sub_project_opened_with_its_siblings_lists_each_sub_project_of_the_siblings_once()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll);
        var projects = container.Resolve<IProjectService>();
        var parentId = SaveProject(projects, "P-1", null);
        var firstId = SaveProject(projects, "P-1.1", parentId);
        SaveProject(projects, "P-1.2", parentId);
        // The tree is P-1 with the children P-1.1 and P-1.2, and P-1.1.1 under P-1.1.
        var childId = SaveProject(projects, "P-1.1.1", firstId);

        // Asking for P-1.1 together with its siblings loads P-1.1 and P-1.2 and their
        // sub-projects; P-1.1.1 could be reached through both, but must appear once.
        var listed = await projects.GetProjectListAsync(new GetProjectListArgs { ExplicitIds = [firstId], LoadSiblingProjects = true });

        Assert.True(listed.Successful, listed.ShortMessage);
        Assert.Single(listed.Value.Value, project => project.InternalProjectID == childId);
    }

    [Fact]
    public async Task A_hierarchical_index_request_without_ids_finds_the_first_root_project()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Project.ViewAll);
        var projects = container.Resolve<IProjectService>();
        var rootId = SaveProject(projects, "P-1", null);
        SaveProject(projects, "P-1.1", rootId);

        // A hierarchical query with no ids should locate the first root project.
        var index = await projects.GetProjectIndexAsync(new GetProjectIndexArgs { QuerySettings = new ZENSANIA.DataTransfer.DTO.DynamicQuery.QuerySettings { Hierarchical = true } });

        Assert.True(index.Successful, index.ShortMessage);
        // The root is found at index 0, and its project is returned as SearchProject.
        Assert.Equal((0, (Guid?)rootId), (index.Value.Index, index.Value.SearchProject?.InternalProjectID));
    }
}
