/*
 * Tests the period rows of an element's calculation data and the material lists attached to them.
 * AddElement inserts a bare STAMM_BASE row to hang periods on, and Row builds a period for it with
 * a fresh id. The tests check that a new or copied period cuts the period it starts in so it ends
 * the day before, that a period without element is refused with a message, and that material items
 * load in order of their sequential numbers, are replaced on a second save and can be copied to
 * another period.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CalculationDataServiceTests
{
    private static Guid AddElement(TestDatabase database)
    {
        var id = Guid.NewGuid();
        // Only the id and MATNR are set; Row repeats "E1" as ElementID to match.
        database.Execute("INSERT INTO STAMM_BASE (STAMM_BASE_ID, MATNR) VALUES (@id, 'E1')", ("@id", id));
        return id;
    }

    /// <summary>
    /// Each call draws a new ElementCalculationDataID, so the rows a test builds here have distinct
    /// ids.
    /// </summary>
    private static StammCalculationDataItem Row(Guid element, DateTime from, DateTime to) =>
        new() { ElementCalculationDataID = Guid.NewGuid(), InternalElementID = element, ElementID = "E1", ValidFrom = from, ValidTo = to };

    [Fact]
    public void A_new_period_closes_the_period_it_starts_in_on_the_day_before()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var calculation = container.Resolve<ICalculationDataService>();
        var element = AddElement(database);
        var today = DateTime.Today;
        var first = Row(element, today.AddYears(-1), today.AddYears(1));
        // Worked dates: first runs from a year ago to a year ahead; second starts in ten days,
        // inside first, so after the insert first must end on day nine while second keeps its end.
        var second = Row(element, today.AddDays(10), today.AddYears(1));

        Assert.Null(calculation.InsertElementCalculationData(first)?.Message);
        Assert.Null(calculation.InsertElementCalculationData(second)?.Message);

        var rows = container.Resolve<IElementsService>().GetStammCalculationData(element).ToDictionary(item => item.ElementCalculationDataID);
        Assert.Equal(today.AddDays(9), rows[first.ElementCalculationDataID].ValidTo);
        Assert.Equal(today.AddYears(1), rows[second.ElementCalculationDataID].ValidTo);

        Assert.Null(calculation.DeleteElementCalculationData(second.ElementCalculationDataID)?.Message);
        // Single fails if the delete left second behind or removed first with it.
        Assert.Equal(first.ElementCalculationDataID, Assert.Single(container.Resolve<IElementsService>().GetStammCalculationData(element)).ElementCalculationDataID);
    }

    [Fact]
    public void A_period_without_element_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();

        // Only the row id is set; InternalElementID stays Guid.Empty, which yields the exact
        // message asserted below.
        var error = container.Resolve<ICalculationDataService>().InsertElementCalculationData(new StammCalculationDataItem { ElementCalculationDataID = Guid.NewGuid() });

        Assert.Equal("InternalElementID is not set", error?.Message);
    }

    [Fact]
    public void A_material_list_is_saved_in_order_updated_by_sequential_number_and_copied_to_another_period()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var element = AddElement(database);
        var first = Row(element, DateTime.Today.AddYears(-1), DateTime.Today.AddYears(1));
        // This period starts two years ahead, after the first one ends, so it does not start
        // inside it.
        var second = Row(element, DateTime.Today.AddYears(2), DateTime.Today.AddYears(3));
        Assert.Null(container.Resolve<ICalculationDataService>().InsertElementCalculationData(first)?.Message);
        Assert.Null(container.Resolve<ICalculationDataService>().InsertElementCalculationData(second)?.Message);
        var materials = container.Resolve<IMaterialListService>();
        // Every item comes from the element source; only number, material id and quantity vary.
        MaterialItemInfo Item(int number, string id, double quantity) => new(MaterialItemInfoSource.Element) { SequentialNumber = number, MaterialDataID = id, Quantity = quantity };

        // Items are passed as 2 then 1 yet load as BOARD then SCREW, so the load orders by
        // sequential number.
        Assert.True(materials.SaveMaterialItemInfosForElementCalculationData(first.ElementCalculationDataID, new() { Item(2, "SCREW", 4), Item(1, "BOARD", 1) }).Successful);
        Assert.Equal(new[] { "BOARD", "SCREW" }, materials.LoadMaterialItemInfosForElementCalculationData(first.ElementCalculationDataID).Value.Select(item => item.MaterialDataID));

        // The second save holds only number 2: BOARD disappears and SCREW goes from quantity 4 to
        // 6, so the list is replaced and the item matched by its sequential number.
        Assert.True(materials.SaveMaterialItemInfosForElementCalculationData(first.ElementCalculationDataID, new() { Item(2, "SCREW", 6) }).Successful);
        var saved = Assert.Single(materials.LoadMaterialItemInfosForElementCalculationData(first.ElementCalculationDataID).Value);
        Assert.Equal(("SCREW", 6.0), (saved.MaterialDataID, saved.Quantity));

        Assert.True(materials.CopyMaterialItemInfosForElementCalculationData(first.ElementCalculationDataID, second.ElementCalculationDataID).Successful);
        Assert.Equal("SCREW", Assert.Single(materials.LoadMaterialItemInfosForElementCalculationData(second.ElementCalculationDataID).Value).MaterialDataID);
        Assert.True(materials.HasElementAnyMaterialList(element).Value);
        // An unknown element id gives a false Value rather than a failure.
        Assert.False(materials.HasElementAnyMaterialList(Guid.NewGuid()).Value);
    }

    [Fact]
    public void A_copied_period_is_a_new_row_of_the_source_with_the_new_dates_and_the_source_ends_the_day_before()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var calculation = container.Resolve<ICalculationDataService>();
        var element = AddElement(database);
        var today = DateTime.Today;
        var source = Row(element, today.AddYears(-1), today.AddYears(1));
        Assert.Null(calculation.InsertElementCalculationData(source)?.Message);

        var copy = Row(element, today.AddDays(10), today.AddYears(2));
        // The copy carries the source's id, which names the row to copy; the dates set on it are
        // those of the new row.
        copy.ElementCalculationDataID = source.ElementCalculationDataID;
        var response = calculation.CopyElementCalculationData(copy);

        Assert.Null(response.ErrorInfo?.Message);
        var rows = container.Resolve<IElementsService>().GetStammCalculationData(element).ToDictionary(item => item.ElementCalculationDataID);
        Assert.Equal(2, rows.Count);
        // Worked dates: the source ran from a year ago to a year ahead; the copy starts in ten
        // days, so the source now ends on day nine and the copy, found under NewID, keeps both its
        // own dates.
        Assert.Equal(today.AddDays(9), rows[source.ElementCalculationDataID].ValidTo);
        Assert.Equal((today.AddDays(10), today.AddYears(2)), (rows[response.ObjectData.NewID].ValidFrom, rows[response.ObjectData.NewID].ValidTo));
    }
}
