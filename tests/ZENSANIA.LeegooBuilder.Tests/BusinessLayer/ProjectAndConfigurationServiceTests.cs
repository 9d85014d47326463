using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProjectAndConfigurationServiceTests
{
    [Fact]
    public void A_project_created_through_the_hosted_service_is_found_by_the_project_service()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var hosted = container.Resolve<IProjectAndConfigurationService>();

        var project = hosted.CreateNewProject("P-1", out _);

        Assert.NotNull(project);
        Assert.True(hosted.ExistsProjectId("P-1"));
        Assert.Equal("P-1", container.Resolve<IProjectService>().GetProject(project.InternalProjectID).ProjectID);
    }
}
