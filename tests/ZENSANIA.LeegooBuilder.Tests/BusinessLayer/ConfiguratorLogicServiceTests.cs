/*
 * Tests the formula and lookup checks that the configurator logic service runs in test mode for
 * the maintenance dialog. Each test builds a fresh database and container. It then uses
 * InMaintenance to create an attribute definition with version 01.00, load it, and take the
 * test-mode logic service from the maintenance service. The maintenance service is handed back to
 * each debug call as its context. Errors come back as objects with a Message and are null on
 * success, so the asserts compare Message through the null-conditional operator.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ConfiguratorLogicServiceTests
{
    // The maintenance dialog's formula check: the test-mode logic service evaluates a formula against the configurator
    // being maintained (here an attribute definition with one version, made through the maintenance service).
    private static (IConfiguratorLogicService Logic, IConfiguratorMaintenanceService Maintenance) InMaintenance(IContainer container)
    {
        // A failed creation shows its message in the Assert.Null failure.
        var maintenance = container.Resolve<IConfiguratorMaintenanceService>();
        Assert.Null(maintenance.CreateAttributeDefinition(new AttributeDefinitionCreationSettings { Name = "Doors" }, out var definition)?.Message);
        var version = new ConfiguratorVersionItem { ConfiguratorID = definition.ConfiguratorID, Version = "01.00" };
        Assert.Null(maintenance.SaveConfiguratorVersion(version)?.Message);
        // The load comes after the version is saved, so the version id passed is the one the saved
        // item carries.
        maintenance.LoadConfigurator(definition.ConfiguratorID, version.ConfiguratorVersionID);
        return (maintenance.ConfiguratorLogicServiceTestMode, maintenance);
    }

    [Fact]
    public void A_formula_is_computed_with_precedence_brackets_and_functions()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (logic, maintenance) = InMaintenance(container);

        // Worked value: 3+4 is 7 and 2*7 is 14. The text output gives back the formula as it was
        // written.
        Assert.Null(logic.ExecuteFormulaInDebugMode(new ConfiguratorFormula { Name = "F", FormulaText = "2*(3+4)" }, maintenance, out var bracketed, out var text)?.Message);
        // 10/4 gives 2.5, so division is not integer division. Function arguments are separated by
        // a semicolon: max(1;3) is 3, and 2.5+3 is 5.5.
        Assert.Null(logic.ExecuteFormulaInDebugMode(new ConfiguratorFormula { Name = "F", FormulaText = "10/4+max(1;3)" }, maintenance, out var withFunction, out _)?.Message);

        Assert.Equal(14, bracketed);
        Assert.Equal("2*(3+4)", text);
        Assert.Equal(5.5, withFunction);
    }

    [Fact]
    public void An_incomplete_formula_gives_an_error_and_no_value()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (logic, maintenance) = InMaintenance(container);

        // The bracket is never closed and the expression stops after the plus sign.
        var error = logic.ExecuteFormulaInDebugMode(new ConfiguratorFormula { Name = "F", FormulaText = "2*(3+" }, maintenance, out var result, out _);

        Assert.Equal("Unexpected end of '2*(3+'", error?.Message);
        // When the formula fails, the result is left at 0 instead of a partial value.
        Assert.Equal(0, result);
    }

    // The maintenance dialog's lookup check refuses a statement that deletes rows, also when it leaves out FROM.
    [Fact]
    public void A_lookup_that_deletes_rows_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (logic, maintenance) = InMaintenance(container);

        var error = logic.ExecuteLookupInDebugMode(new DebugQuerySettings { ConfiguratorLookup = new ConfiguratorLookup { Name = "L", Statement = "DELETE KONFIG_BELEG" } }, maintenance, out _);

        Assert.Equal("SQL statements which modify data are not allowed in configurator queries", error?.Message);
    }
}
