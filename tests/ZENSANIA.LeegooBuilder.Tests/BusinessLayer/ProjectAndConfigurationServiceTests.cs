using System.Data;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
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
    public void The_KPI_figures_count_elements_per_business_field_and_sum_the_fields_that_have_figures()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        container.Resolve<IIdentityService>().LoginLanguage = "DE";
        var code = new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "BUSIFIELD", Language = "DE", Code = 1, SequentialNumber = 1, ShortText = "Halls", Text = "Halls" };
        var field = new SysCodeItemDataGroup { DataGroup = "BUSIFIELD", Code = 1 };
        field.DicOfSysCodes["DE"] = code;
        container.Resolve<ISysCodesService>().Save(new SysCodesDataGroup(new[] { field }));
        database.Execute("INSERT INTO SYS_DATAGROUP (SYS_DATAGROUP_ID, DATAGRP, CUSTOMIZEFLAG) VALUES (@id, 'PRODGRP', 0)", ("@id", Guid.NewGuid()));
        var group = new ExtendedProductGroupItem { ProductGroupID = Guid.NewGuid(), ProductGroup = 0, SequentialNumber = 0, BusinessField = 1 };
        group.SysCodes.Add(new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "PRODGRP", Language = "DE", Code = 0, SequentialNumber = 0, Text = "Pumps" });
        Assert.Null(container.Resolve<IProductGroupsService>().SaveProductGroup(group).ErrorInfo);
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-1";
        element.ProductGroupID = group.ProductGroupID;
        Assert.Null(elements.Save(element).ErrorInfo);

        var tables = container.Resolve<IProjectAndConfigurationService>().GetKpiInfo();

        var counted = tables[0].Rows.Cast<DataRow>().Single(row => (string)row["kpi"] == "CountElements");
        Assert.Equal((1, 0, 1), ((int)counted["BF1: Halls"], (int)counted["NoBFassigned"], (int)counted["SumOfKPIs"]));
        Assert.Equal(new[] { "LfdKPIs", "kpi", "kpi2", "SumOfKPIs" }, tables[1].Columns.Cast<DataColumn>().Select(column => column.ColumnName));
    }
}
