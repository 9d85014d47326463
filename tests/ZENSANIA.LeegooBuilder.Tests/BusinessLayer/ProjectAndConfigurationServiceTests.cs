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

    [Fact]
    public void Range_values_of_the_requested_attributes_are_read_in_their_order_with_their_texts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (size, colour, medium) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        database.Execute("INSERT INTO STAMM_ATTRRANGEVAL (STAMM_ATTRRANGEVAL_ID, STAMM_ATTRDEF_ID, LFD, MWERT) VALUES (@s, @size, 2, 'S'), (@m, @size, 1, 'M'), (@r, @colour, 1, 'Red')",
            ("@s", Guid.NewGuid()), ("@m", medium), ("@r", Guid.NewGuid()), ("@size", size), ("@colour", colour));
        database.Execute("INSERT INTO STAMM_ATTRRANGEVALDICTIONARY (STAMM_ATTRRANGEVALDICTIONARY_ID, STAMM_ATTRRANGEVAL_ID, SPRACHE, OBJTEXT) VALUES (@id, @m, 'de', 'Mittel')",
            ("@id", Guid.NewGuid()), ("@m", medium));

        var ranges = container.Resolve<IProjectAndConfigurationService>().GetLocalAttributeRangeValues(new List<Guid> { size });

        Assert.Equal(new[] { size }, ranges.Keys);
        Assert.Equal(new[] { "M", "S" }, ranges[size].Select(x => x.StringValue));
        Assert.Equal("Mittel", Assert.Single(ranges[size][0].Dictionary).Description);
    }
}
