/*
 * Tests view schemas through ISystemViewsService. A schema from NewSystemViewSchema, once named
 * and saved, appears among the headers and gets initial views for each module. Default columns are
 * also produced when no proposal is current.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class SystemViewsServiceTests
{
    [Fact]
    public void A_new_view_schema_gets_the_initial_views_of_the_modules_by_their_names()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var views = container.Resolve<ISystemViewsService>();
        var schema = views.NewSystemViewSchema();
        schema.Name = "Sales";

        Assert.Null(views.SaveSystemViewSchema(schema));

        Assert.Contains(views.LoadSystemViewSchemaHeaders(), x => x.SystemViewHeaderID == schema.SystemViewHeaderID && x.Name == "Sales");
        // The configuration editor module gets views named Configuration and SourceConfiguration
        // in the new schema.
        var names = views.LoadViewNames(new LoadViewNamesParameter { ModuleName = ModuleName.ConfigurationEditor, SystemViewHeaderId = schema.SystemViewHeaderID });
        Assert.True(names.Successful, names.ShortMessage);
        Assert.Equal(new[] { "Configuration", "SourceConfiguration" }, names.Value.OrderBy(x => x));
    }

    [Fact]
    public void Each_module_gets_one_initial_view_per_reference_number()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var views = container.Resolve<ISystemViewsService>();
        var schema = views.NewSystemViewSchema();
        schema.Name = "Sales";
        Assert.Null(views.SaveSystemViewSchema(schema));

        var initial = views.LoadSystemViewsByHeaderID(schema.SystemViewHeaderID);

        // Grouping by module and reference name and keeping groups of more than one must find
        // nothing, so no pair occurs twice.
        Assert.Empty(initial.GroupBy(x => (x.ModuleName, x.ReferenceName)).Where(x => x.Count() > 1).Select(x => x.Key));
        // ElementData is one of the modules that receive initial views.
        Assert.Contains(initial, x => x.ModuleName == "ElementData");
    }

    [Fact]
    public void Without_a_current_proposal_the_default_columns_keep_their_header_texts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container);
        var views = container.Resolve<ISystemViewsService>();

        // After login no proposal is current, and the Project.ProjectID column keeps its header
        // text ProjectID.
        var columns = views.GetDynamicColumns(ModuleName.ProjectList, SystemViewName.Undefined);

        Assert.Equal("ProjectID", columns.Single(x => x.FieldName == "Project.ProjectID").HeaderText);
    }
}
