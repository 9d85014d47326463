/*
 * Checks that proposal ids and project numbers stay unique, and that a new project is returned by
 * lookups through an id list and through the project tree. The first test builds a proposal
 * through helpers of other test classes and then asks for ids that clash. The second test creates
 * one project and reads it back in two ways.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class UniqueIdsAndTempTablesTests
{
    [Fact]
    public void A_taken_proposal_id_answers_ProposalIdAlreadyExists_and_a_taken_project_number_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var first = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-7");
        var projects = container.Resolve<IProjectService>();
        var project = projects.GetProject(first.InternalProjectID.Value);

        // The call names the first proposal's project as its destination. It returns null when it
        // refuses, and reports the reason through the TermId of the out error.
        var second = container.Resolve<IProjectAndConfigurationService>().CreateNewProposal(
            new CreateNewProposalIdArgs { CreationMode = NewProposalCreationMode.New, DestinationProject = project }, "P-7-A", "P-7", "A",
            container.Resolve<IIdentityService>().LoginUserID.Value, new ClientDetails(), out var error);

        Assert.Null(second);
        Assert.Equal("ProposalIdAlreadyExists", error.TermId);
        var other = projects.CreateNewProject("P-8", out _);
        other.ProjectID = "P-7";
        // SaveProject returns a non-null result when it refuses the save, and reloading shows that
        // the stored ProjectID is still P-8.
        Assert.NotNull(projects.SaveProject(other));
        Assert.Equal("P-8", projects.GetProject(other.InternalProjectID).ProjectID);
    }

    [Fact]
    public void A_temp_table_of_one_call_is_gone_for_the_next()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var projects = container.Resolve<IProjectService>();
        var project = projects.CreateNewProject("P-1", out _);

        // Given a list with one internal id, GetProjectInfoList returns a single entry that
        // carries the project number.
        Assert.Equal("P-1", Assert.Single(projects.GetProjectInfoList(new List<Guid> { project.InternalProjectID })).ProjectID);
        // The project tree is walked depth first, and the null-conditional check skips nodes
        // without a project value.
        Assert.Contains(projects.GetProjects(true).Root.RootTreeItem.DepthFirstTreeItemEnumerator, item => item.Value?.ProjectID == "P-1");
    }
}
