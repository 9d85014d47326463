/*
 * Takes one user calculation column through its life: added as LABOR, renamed to LABOUR, widened
 * to 40. Each step goes through Alter, which reads the ConfigForCalculation columns, changes them
 * and hands them to AlterCalculationDataTables. A value saved on an element's calculation data
 * before the rename must survive both changes, and the column must then sit once, with length 40,
 * on all four calculation and material tables. A proposal built from that element shows the
 * element's value in its Costs grid until the component's own value is saved.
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

// User calculation columns: the administration alters the calculation and material tables, the element's calculation
// data and the proposal's calculation grid carry the column.
public class CalculationColumnsTests
{
    /// <summary>
    /// Only the ConfigForCalculation columns are read and passed back; the assertions further down
    /// check the other three tables too. A null result and a null Message both count as success.
    /// </summary>
    private static void Alter(IProjectAndConfigurationService hosted, Action<CalculationDataColumns> change)
    {
        var columns = hosted.GetCalculationDataColumns(CalculationDataTableType.ConfigForCalculation);
        change(columns);
        Assert.Null(hosted.AlterCalculationDataTables(columns)?.Message);
    }

    /// <summary>
    /// Single throws unless exactly one column has that name, so each call must use the name the
    /// previous Alter left.
    /// </summary>
    private static void Modify(CalculationDataColumns columns, string name, Action<CalculationDataColumn> change)
    {
        var column = columns.Single(x => x.ColumnName == name);
        change(column);
        column.MarkAsModified();
    }

    [Fact]
    public void A_column_added_renamed_and_widened_lands_once_on_each_table_and_is_saved_and_read_on_an_element_and_a_proposal()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        // Before the add every column is predefined, so any non-predefined column found later is
        // the one this test creates.
        Assert.DoesNotContain(hosted.GetCalculationDataColumns(CalculationDataTableType.ConfigForCalculation), column => !column.Predefined);
        Alter(hosted, columns => columns.Add(new CalculationDataColumn("LABOR", CalculationDataColumnDataType.NVarChar, 10, 0, true)));

        // The element's new calculation data offers the column; its value outlives the rename and the widening.
        var elements = container.Resolve<IElementsService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1");
        var data = elements.CreateElementCalculationData(new CreateElementCalculationDataParameters
            { Element = elements.LoadByInternalElementID(elementId), ValidFrom = DateTime.Today.AddYears(-1), ValidTo = DateTime.Today.AddYears(1) });
        // The LABOR field is only offered because the column was added above.
        data.CalculationFields["LABOR"].Value = "8 h";
        Assert.Null(container.Resolve<ICalculationDataService>().InsertElementCalculationData(data)?.Message);
        // The caller marks a changed column modified.
        Alter(hosted, columns => Modify(columns, "LABOR", column => column.ColumnName = "LABOUR"));
        Alter(hosted, columns => Modify(columns, "LABOUR", column => column.ColumnLength = 40));

        foreach (var table in new[] { CalculationDataTableType.ConfigForCalculation, CalculationDataTableType.StammForCalculation,
                     CalculationDataTableType.ConfigMaterial, CalculationDataTableType.StammMaterial })
            Assert.Equal(40, Assert.Single(hosted.GetCalculationDataColumns(table), column => column.ColumnName is "LABOR" or "LABOUR").ColumnLength);
        // The value saved under LABOR is now read under LABOUR.
        Assert.Equal("8 h", Assert.Single(elements.GetStammCalculationData(elementId)).CalculationFields["LABOUR"].Value);

        // The proposal's grid shows the element's value, then the component's own once saved.
        var views = container.Resolve<ISystemViewsService>();
        // A schema with one Costs view holding the LABOUR field of category Calculation is saved
        // and assigned to the logged-in user, whose grid Labour reads later.
        var schema = views.NewSystemViewSchema();
        schema.Name = "Sales";
        Assert.Null(views.SaveSystemViewSchema(schema));
        var view = views.NewSystemView(schema.SystemViewHeaderID, new ViewItem { ModuleName = "ConfigurationEditor", ReferenceName = "Costs" });
        (view.FieldName, view.FieldCategory, view.SequentialNumber) = ("LABOUR", (int)FieldCategory.Calculation, 1);
        Assert.Null(views.SaveSystemViews(new SystemViews { view }));
        var users = container.Resolve<ILBUsersService>();
        var user = users.GetLBUserForUserID(userId, true);
        user.SystemViewHeaderID = schema.SystemViewHeaderID;
        Assert.Null(users.SaveLBUser(user));
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var item = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(proposal,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, TreeStructureItemInsertMode.Last), out var error);
        // The error text from the out parameter becomes the assertion message when no item is
        // created.
        Assert.True(item != null, error);
        Assert.Null(container.Resolve<IProposalService>().Save(proposal));
        // Expects exactly one row with exactly one cell: the single component and the single view
        // field.
        object Labour() => Assert.Single(Assert.Single(hosted.GetCalculationDataForProposal(proposal.InternalProposalID, "Costs", "de", userId).RowDataObjects).CellDataObjects).Value;

        Assert.Equal("8 h", Labour());
        Assert.Equal(ResultType.Success, hosted.SaveCalculationInputData(new[]
            { new CellDataObjectUpdateInfo { ComponentID = item.Value.ComponentID, FieldCategory = FieldCategory.Calculation, Fieldname = "LABOUR", Value = "6 h" } }));
        // The configuration is loaded again after the save; its result is discarded and only the
        // grid read below is checked.
        hosted.GetConfiguration(proposal.InternalProposalID, out _);

        // The component's own value now replaces the element's "8 h".
        Assert.Equal("6 h", Labour());
    }
}
