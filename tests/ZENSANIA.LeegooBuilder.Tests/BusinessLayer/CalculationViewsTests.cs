/*
 * Builds a view schema with one column in each of two calculation-editor views, then asks the
 * project service for that schema's calculation views and checks that each view returns only its
 * own column. The schema is saved before its columns, so that the columns can refer to its
 * SystemViewHeaderID.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// The calculation grid's views of a view schema.
public class CalculationViewsTests
{
    [Fact]
    public void Each_calculation_view_of_a_schema_shows_its_own_columns()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var views = container.Resolve<ISystemViewsService>();
        var schema = views.NewSystemViewSchema();
        schema.Name = "Sales";
        // A null result means the save succeeded, and the header ID is needed by every column
        // created below.
        Assert.Null(views.SaveSystemViewSchema(schema));
        var columns = new SystemViews();
        foreach (var (view, field) in new[] { ("Calculation Data", "ConfigurationItem.Description"), ("Purchase", "ConfigurationItem.ComponentVarField.SUPPLIER") })
        {
            // Each tuple becomes a column in a differently named view, and ReferenceName is the
            // name the result later reports in Views.
            var column = views.NewSystemView(schema.SystemViewHeaderID, new ViewItem { ModuleName = nameof(ModuleName.CalculationEditor), ReferenceName = view, ReferenceNumber = 0 });
            column.FieldName = field;
            column.SequentialNumber = 1;
            columns.Add(column);
        }
        Assert.Null(views.SaveSystemViews(columns));

        var result = container.Resolve<IProjectAndConfigurationService>().GetAvailableCalculationViews(
            new LoadViewColumnsParameter { Module = ModuleName.CalculationEditor, SystemViewHeaderId = schema.SystemViewHeaderID });

        Assert.True(result.Successful, result.ShortMessage);
        Assert.Equal(new[] { "Calculation Data", "Purchase" }, result.Value.Views.Select(x => x.Name));
        // The first column of each view is not checked. The rest carry only the last segment of
        // the stored path, so ConfigurationItem.ComponentVarField.SUPPLIER comes back as SUPPLIER.
        Assert.Equal(new[] { "Description" }, result.Value.Views[0].Columns.Skip(1).Select(x => x.FieldName));
        Assert.Equal(new[] { "SUPPLIER" }, result.Value.Views[1].Columns.Skip(1).Select(x => x.FieldName));
    }
}
