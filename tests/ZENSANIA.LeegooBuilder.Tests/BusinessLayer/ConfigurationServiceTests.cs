/*
 * Tests how the configuration service sums prices over a configuration tree, flags components with
 * special long texts, and applies customer scripts and local attributes to items inserted into a
 * proposal. Add builds in-memory trees of priced and unpriced items for the summing tests, which
 * need no rows. The later tests log in, prepare proposals and create elements through the services
 * before inserting a configuration item. Some of them save and reload the proposal to check that
 * values survive the round trip.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ConfigurationServiceTests
{
    /// <summary>
    /// Creates an item whose element is priced or not, sets its VK1 price (null for no value) and
    /// an optional Aoselect value, and appends it as the last child of parent.
    /// </summary>
    private static TreeStructureItem<ConfigurationItem> Add(Configuration configuration, TreeStructureItem<ConfigurationItem> parent, decimal? price, bool priced, string option = null)
    {
        var item = new ConfigurationItem { Element = new Element { IsPricedItem = priced ? 1 : 0 }, Aoselect = option };
        item.VKField["VK1"] = price;
        var node = new TreeStructureItem<ConfigurationItem>(configuration) { Value = item };
        parent.Children.Add(node);
        return node;
    }

    [Fact]
    public void Accumulating_sums_priced_items_up_the_tree_without_options_and_resets_stale_assembly_totals()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var configuration = new Configuration();
        // The tree is top 100 (unpriced) with three children: 10 priced, 5 priced with option A,
        // and an unpriced assembly of 50 that holds a priced 3.
        var top = Add(configuration, configuration.Root.RootTreeItem, 100, priced: false);
        Add(configuration, top, 10, priced: true);
        Add(configuration, top, 5, priced: true, option: "A");
        var assembly = Add(configuration, top, 50, priced: false);
        Add(configuration, assembly, 3, priced: true);

        container.Resolve<IConfigurationService>().Accumulate(configuration, "VK1");

        // The assembly's stale 50 is replaced by its one priced child, 3. The top gets 10 + 3 =
        // 13, because the optional 5 is left out and neither its own 100 nor the assembly's 50 is
        // added.
        Assert.Equal(3m, assembly.Value.VKField["VK1"]);
        Assert.Equal(13m, top.Value.VKField["VK1"]);
    }

    [Fact]
    public void A_sum_of_zero_is_stored_as_no_value()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var configuration = new Configuration();
        var top = Add(configuration, configuration.Root.RootTreeItem, null, priced: false);
        Add(configuration, top, 5, priced: true);
        // 5 + (−5) = 0, which the service stores as null rather than 0.
        Add(configuration, top, -5, priced: true);

        container.Resolve<IConfigurationService>().Accumulate(configuration, "VK1");

        Assert.Null(top.Value.VKField["VK1"]);
    }

    [Fact]
    public void A_priced_item_without_a_value_keeps_the_running_subtotal()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var configuration = new Configuration();
        var top = Add(configuration, configuration.Root.RootTreeItem, null, priced: false);
        Add(configuration, top, 10, priced: true);
        // A priced item with a null value contributes nothing and does not clear the total.
        Add(configuration, top, null, priced: true);
        var subtotal = Add(configuration, top, null, priced: false);
        // With IsSumItem set to 2 this item receives the running subtotal: 10 plus nothing gives
        // 10.
        subtotal.Value.Element.IsSumItem = 2;

        container.Resolve<IConfigurationService>().CalculateSubTotals(configuration, "VK1");

        Assert.Equal(10m, subtotal.Value.VKField["VK1"]);
    }

    [Fact]
    public void Components_with_documents_are_flagged_as_specialised_and_checked_only_when_all_are_saved()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (proposal, checkedPart, openPart) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, POSI) VALUES (@a, @p, 0), (@b, @p, 1)", ("@a", checkedPart), ("@b", openPart), ("@p", proposal));
        // checkedPart has one text row with BASTATUS 1, while openPart has one row with 1 and one
        // with 0, so only checkedPart has all of its rows at 1.
        database.Execute("INSERT INTO KONFIG_TEXT (KONFIG_TEXT_ID, KONFIG_BASE_ID, BASTATUS) VALUES (@x, @a, 1), (@y, @b, 1), (@z, @b, 0)",
            ("@x", Guid.NewGuid()), ("@y", Guid.NewGuid()), ("@z", Guid.NewGuid()), ("@a", checkedPart), ("@b", openPart));
        var configuration = new Configuration();
        // The top is linked below to checkedPart and the proposal, and the child only to openPart.
        var top = Add(configuration, configuration.Root.RootTreeItem, null, priced: false);
        (top.Value.ComponentID, top.Value.InternalProposalID) = (checkedPart, proposal);
        var child = Add(configuration, top, null, priced: false);
        child.Value.ComponentID = openPart;

        container.Resolve<IConfigurationService>().SetHasAnySpecializedLongTextFlag(configuration);

        Assert.Equal((true, true), (top.Value.HasAnySpecializedLongText, top.Value.AllSpecializedLongTextChecked));
        // The flags are per component: the top stays all-checked even though its child has a row
        // with BASTATUS 0.
        Assert.Equal((true, false), (child.Value.HasAnySpecializedLongText, child.Value.AllSpecializedLongTextChecked));
    }

    [Fact]
    public void An_element_inserted_into_a_proposal_runs_the_customers_inserted_event_script()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        // The script sets Quantity to 7 on every inserted item, which is how the assertion below
        // tells that it ran.
        TestScripts.SaveEventScript(container, ProgramEventTypes.ConfigurationItemInserted,
            "public override void ConfigurationItemInserted(ConfigurationItemInsertedArgs inputParameters)\n{\n    inputParameters.ConfigurationItem.Value.Quantity = 7;\n}");
        var elementId = ElementsServiceTests.SaveElement(container.Resolve<IElementsService>(), "E-1");
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");

        // The element is inserted with Guid.Empty and insert mode Last. On failure null comes back
        // and error holds the reason, which the next assertion reports.
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(proposal,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, TreeStructureItemInsertMode.Last), out var error);

        Assert.True(inserted != null, error);
        Assert.Equal(7, inserted.Value.Quantity);
    }

    // Local attributes are read by name as the program reads them: a script through the navigator service, a description
    // placeholder through the configuration service, which gives the attributes their definitions before it matches the name.
    [Fact]
    public void A_local_attribute_is_read_by_name_on_a_new_item_and_on_the_configuration_loaded_back()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        TestScripts.SaveEventScript(container, ProgramEventTypes.ConfigurationItemInserted,
            "public override void ConfigurationItemInserted(ConfigurationItemInsertedArgs inputParameters)\n{\n    inputParameters.ConfigurationItem.Value.Quantity = Convert.ToDouble(ConfigurationNavigatorService.FindLocalAttributeByName(inputParameters.ConfigurationItem.Value, \"WIDTH\").DataValue);\n}");
        var classes = container.Resolve<IElementClassesService>();
        // An element class carrying a single attribute definition named WIDTH, so elements of this
        // class get exactly one attribute value.
        var elementClass = new ElementClassItem { InternalClassificationID = Guid.NewGuid(), LFDNR = "K1", SequentialNumber = 1, Dictionary = new ElementClassDictionary() };
        Assert.Null(classes.Save(elementClass));
        Assert.Null(classes.Save(classes.LoadElementClasses(), new List<AttributeDefinitionItem>
            { new() { LocalAttributeID = Guid.NewGuid(), InternalClassificationID = elementClass.InternalClassificationID, SequentialNumber = 1, AttributeName = "WIDTH", AttributeType = "N" } }));
        var elements = container.Resolve<IElementsService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1", elementClass.InternalClassificationID);
        var width = Assert.Single(elements.GetElementAttributeValues(elementId, "de"));
        // The element's WIDTH value of 100 is what the inserted script copies into Quantity.
        width.Value = "100";
        Assert.Null(elements.Save(width).ErrorInfo);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var configurations = container.Resolve<IConfigurationService>();

        var inserted = configurations.CreateConfigurationItemFromElement(proposal, new CreateConfigurationItemParameters(elementId, Guid.Empty, TreeStructureItemInsertMode.Last), out var error);

        Assert.True(inserted != null, error);
        Assert.Equal(100, inserted.Value.Quantity);
        // Changing the item's local attribute to 120 must override the element's 100 in the
        // WIDTH.de description placeholder.
        Assert.Single(inserted.Value.LocalAttributes).AttributeValue = "120";
        Assert.Equal("W 120 mm", configurations.SubstituteDescription(inserted.Value, "W <|WIDTH.de|> mm", "de", "de-DE"));
        var proposals = container.Resolve<IProposalService>();
        Assert.Null(proposals.Save(proposal));
        // ?.ToList() ?? [] turns a failed load into an empty list, so Assert.Single fails with a
        // plain message rather than a null reference.
        var loaded = Assert.Single(proposals.LoadConfiguration(proposal.InternalProposalID, out error)?.ToList() ?? []);
        Assert.Equal("W 120 mm", configurations.SubstituteDescription(loaded, "W <|WIDTH.de|> mm", "de", "de-DE"));
        // After the reload, the navigator service also finds the attribute by name and sees 120.
        Assert.Equal("120", container.Resolve<IConfigurationNavigatorService>().FindLocalAttributeByName(loaded, "WIDTH").DataValue);
    }

    [Fact]
    public void Master_calculation_data_without_a_valid_from_date_stays_on_the_element_of_a_loaded_configuration()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var elementId = ElementsServiceTests.SaveElement(container.Resolve<IElementsService>(), "E-1");
        // The row sets only ValidTo, a year ahead, and leaves the valid-from date unset.
        var row = new StammCalculationDataItem { ElementCalculationDataID = Guid.NewGuid(), InternalElementID = elementId, ElementID = "E-1", ValidTo = DateTime.Today.AddYears(1) };
        Assert.Null(container.Resolve<ICalculationDataService>().InsertElementCalculationData(row)?.Message);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(proposal,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, TreeStructureItemInsertMode.Last), out var error);
        Assert.True(inserted != null, error);
        var proposals = container.Resolve<IProposalService>();
        Assert.Null(proposals.Save(proposal));

        var loaded = Assert.Single(proposals.LoadConfiguration(proposal.InternalProposalID, out error)?.ToList() ?? []);

        // The reloaded item's element must still carry exactly this row, and ?? [] again keeps a
        // null list from throwing inside Assert.Single.
        Assert.Equal(row.ElementCalculationDataID, Assert.Single(loaded.Element.StammCalculationDataItems ?? []).ElementCalculationDataID);
    }
}
