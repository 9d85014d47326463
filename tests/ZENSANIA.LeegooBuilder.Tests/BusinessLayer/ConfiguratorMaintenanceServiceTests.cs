/*
 * Tests the configurator maintenance service. It covers attribute definitions, configurators on
 * construction kits, validity ranges of attributes, copying attributes from a definition, rule
 * headers with their conditions, and the object check of the loaded configurator. Helpers build
 * the shared setup: WithDefinition creates the definition "Doors", ConfiguratorOnNewKit adds a kit
 * and a configurator on it, LoadedVersion saves and loads version 01.00, and WidthRuleHeader adds
 * an attribute with a rule header. Many calls act on the configurator that LoadConfigurator last
 * loaded, so the tests load one before saving attributes or running
 * CheckObjectsOfCurrentConfigurator. Several tests log in first through
 * ElementsServiceTests.LogIn.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ConfiguratorMaintenanceServiceTests
{
    // An attribute definition is a configurator row of its own; it is created without the configurator
    // program event that a new configurator needs, so it serves as the maintained configurator here.
    internal static (IConfiguratorMaintenanceService Maintenance, ConfiguratorItem Definition) WithDefinition(IContainer container)
    {
        var maintenance = container.Resolve<IConfiguratorMaintenanceService>();
        var error = maintenance.CreateAttributeDefinition(new AttributeDefinitionCreationSettings { Name = "Doors" }, out var definition);
        // A null error means success. Otherwise its message is shown in the failed assert.
        Assert.True(error == null, error?.Message);
        return (maintenance, definition);
    }

    // A configurator on a kit of its own, created as the maintenance dialog does; its default event script allows it.
    internal static ConfiguratorItem ConfiguratorOnNewKit(IContainer container, IConfiguratorMaintenanceService maintenance, ConfiguratorItem definition)
    {
        var kits = container.Resolve<IConstructionKitService>();
        // NewConstructionKitHeader fills the out kit, which is named and then saved; Save returns
        // null on success.
        Assert.True(kits.NewConstructionKitHeader(out var kit).Successful);
        kit.Name = "Hall kit";
        Assert.Null(kits.Save(kit, new SaveConstructionKitHeaderSettings()));
        // The configurator is tied to the definition through AttributeDefinitionID and to the kit
        // through MasterStructureID. The test on a second configurator shows that a kit takes only
        // one.
        var error = maintenance.CreateConfiguratorDefinition(new ConfiguratorItem { Name = "Hall", AttributeDefinitionID = definition.ConfiguratorID, MasterStructureID = kit.MasterStructureID }, out var configurator, out _);
        Assert.True(error == null, error?.Message);
        return configurator;
    }

    /// <summary>
    /// Sets the range, saves the attribute with no value list and returns the same instance. The
    /// caller therefore sees any range the save wrote back onto the item, as the test with the open
    /// range reads it straight from there.
    /// </summary>
    private static ConfiguratorAttribute SaveAttribute(IConfiguratorMaintenanceService maintenance, ConfiguratorAttribute attribute, string validFrom, string validTo)
    {
        attribute.ValidFrom = validFrom;
        attribute.ValidTo = validTo;
        var error = maintenance.SaveConfiguratorAttribute(attribute, null);
        Assert.True(error == null, error?.Message);
        return attribute;
    }

    /// <summary>
    /// Loads the configurator again at the given version and picks the attribute by its id, so a
    /// test sees the stored range rather than the item in memory. ConfiguratorID has to be set,
    /// because .Value on an empty nullable throws.
    /// </summary>
    private static ConfiguratorAttribute Reloaded(IConfiguratorMaintenanceService maintenance, ConfiguratorAttribute attribute, Guid version) =>
        maintenance.LoadConfigurator(attribute.ConfiguratorID.Value, version).ConfiguratorAttributes.Single(item => item.ConfiguratorAttributeID == attribute.ConfiguratorAttributeID);

    // Version 01.00 of the configurator, saved and loaded for maintenance.
    private static ConfiguratorVersionItem LoadedVersion(IConfiguratorMaintenanceService maintenance, Guid configuratorID)
    {
        var version = new ConfiguratorVersionItem { ConfiguratorID = configuratorID, Version = "01.00" };
        Assert.Null(maintenance.SaveConfiguratorVersion(version)?.Message);
        maintenance.LoadConfigurator(configuratorID, version.ConfiguratorVersionID);
        return version;
    }

    // A new rule header on a new attribute "Width", with the header's condition rows for the test to fill in.
    private static (RuleHeader Header, ConfiguratorRuleHeaderInfo Info) WidthRuleHeader(IConfiguratorMaintenanceService maintenance, ConfiguratorItem definition)
    {
        var attribute = maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "01.00", out _);
        attribute.Name = "Width";
        SaveAttribute(maintenance, attribute, "01.00", null);
        // The call hands back the header list and the new header's id; the header is then picked
        // from the list by that LogicID.
        Assert.Null(maintenance.CreateAttributeRuleHeader(attribute.ConfiguratorAttributeID, out var headers, out var headerID)?.Message);
        // The condition row from GetRuleHeaderInfo names no attribute yet, which is the case the
        // last test reports.
        return (headers.Single(item => item.LogicID == headerID), maintenance.GetRuleHeaderInfo(headerID));
    }

    [Fact]
    public void A_saved_attribute_gets_an_open_range_for_empty_bounds_and_a_widened_end_for_a_start_after_its_end()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (maintenance, definition) = WithDefinition(container);
        // Guid.Empty loads the definition without a version, and attributes can still be saved
        // against it.
        maintenance.LoadConfigurator(definition.ConfiguratorID, Guid.Empty);

        // A blank start and a null end are both treated as empty, which gives the open range 00.00
        // to 99.99.
        var open = SaveAttribute(maintenance, maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "01.00", out _), " ", null);
        // The start 05.00 lies after the end 02.00. The start is kept and the end is widened to
        // 99.99, and the reload below shows this is what gets stored.
        var reversed = SaveAttribute(maintenance, maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "01.00", out _), "05.00", "02.00");

        Assert.Equal(("00.00", "99.99"), (open.ValidFrom, open.ValidTo));
        var loaded = Reloaded(maintenance, reversed, Guid.Empty);
        Assert.Equal(("05.00", "99.99"), (loaded.ValidFrom, loaded.ValidTo));
    }

    [Fact]
    public void A_range_that_leaves_out_the_active_version_is_not_taken_and_the_stored_range_stays()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (maintenance, definition) = WithDefinition(container);
        var version = new ConfiguratorVersionItem { ConfiguratorID = definition.ConfiguratorID, Version = "03.00" };
        Assert.Null(maintenance.SaveConfiguratorVersion(version)?.Message);
        maintenance.LoadConfigurator(definition.ConfiguratorID, version.ConfiguratorVersionID);
        Assert.Equal("03.00", maintenance.ActiveConfiguratorVersionItem?.Version);
        // The stored range 02.00 to 04.00 contains the active version 03.00.
        var saved = SaveAttribute(maintenance, maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "03.00", out _), "02.00", "04.00");

        // 05.00 to 06.00 leaves out 03.00. The save returns no error, but the item comes back with
        // the stored 02.00 to 04.00.
        var outside = SaveAttribute(maintenance, Reloaded(maintenance, saved, version.ConfiguratorVersionID), "05.00", "06.00");
        Assert.Equal(("02.00", "04.00"), (outside.ValidFrom, outside.ValidTo));

        // 03.00 to 03.00 contains the active version, so it is taken, and the reload shows it was
        // stored.
        var inside = SaveAttribute(maintenance, Reloaded(maintenance, saved, version.ConfiguratorVersionID), "03.00", "03.00");
        Assert.Equal(("03.00", "03.00"), (inside.ValidFrom, inside.ValidTo));
        var loaded = Reloaded(maintenance, saved, version.ConfiguratorVersionID);
        Assert.Equal(("03.00", "03.00"), (loaded.ValidFrom, loaded.ValidTo));
    }

    [Fact]
    public void A_second_attribute_definition_with_a_used_or_numeric_name_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (maintenance, _) = WithDefinition(container);

        // A name already used by a definition is refused, and no definition is handed out.
        Assert.Equal("MSG_NameAlreadyExists", maintenance.CreateAttributeDefinition(new AttributeDefinitionCreationSettings { Name = "Doors" }, out var twice)?.Message);
        Assert.Null(twice);
        // A name made only of digits, here "12", is refused as well.
        Assert.Equal("MSG_NumberNotAllowedAsName", maintenance.CreateAttributeDefinition(new AttributeDefinitionCreationSettings { Name = "12" }, out _)?.Message);
    }

    [Fact]
    public void A_new_configurator_on_a_kit_is_allowed_by_its_default_event_script_and_a_second_on_the_same_kit_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        var configurator = ConfiguratorOnNewKit(container, maintenance, definition);
        Assert.Equal("Hall", configurator.Name);

        // The same MasterStructureID as the first configurator, so the kit is already in use.
        var second = maintenance.CreateConfiguratorDefinition(new ConfiguratorItem { Name = "Hall 2", AttributeDefinitionID = definition.ConfiguratorID, MasterStructureID = configurator.MasterStructureID }, out _, out _);
        Assert.Equal("MSG_ConstructionKitAlreadyUsed", second.Message);
    }

    [Fact]
    public void An_attribute_copied_from_its_definition_into_a_configurator_keeps_its_group_whose_name_differs_from_its_description()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        var infos = maintenance.LoadAttributeDefinitionInfos(definition.ConfiguratorID);
        var group = maintenance.CreateConfiguratorAttributeGroup(definition.ConfiguratorID, null, out var groupText);
        (group.Name, groupText.Description) = ("LEAVES", "Door leaves");
        // The group is placed in the group tree and in the dictionary under its id, and the
        // attribute below refers to it. All three are saved together with the definition infos.
        infos.ConfiguratorAttributeGroups.Root.RootTreeItem.Children.Add(group);
        infos.AllConfiguratorAttributeGroupsDictionaries.Add(group.AttributeGroupID, groupText);
        var attribute = maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "01.00", out _);
        (attribute.Name, attribute.AttributeGroupID) = ("Width", group.AttributeGroupID);
        infos.ConfiguratorAttributes.Add(attribute);
        Assert.Null(maintenance.SaveConfiguratorAttributeDefinitionInfos(infos)?.Message);
        var configurator = ConfiguratorOnNewKit(container, maintenance, definition);

        // The target configurator and then the definition infos are loaded before the copy.
        maintenance.LoadConfigurator(configurator.ConfiguratorID, Guid.Empty);
        maintenance.LoadAttributeDefinitionInfos(definition.ConfiguratorID);
        Assert.Null(maintenance.CopyConfiguratorAttributesFromAttributeDefinition(configurator.ConfiguratorID, definition.ConfiguratorID, new[] { attribute.ConfiguratorAttributeID }, null)?.Message);

        var copied = maintenance.LoadConfigurator(configurator.ConfiguratorID, Guid.Empty).ConfiguratorAttributes.Single(item => item.Name == "Width");
        // The copy keeps the group's Name "LEAVES", not its description.
        Assert.Equal("LEAVES", copied.ConfiguratorAttributeGroup?.Name);
    }

    [Fact]
    public void A_kit_rule_whose_structure_item_is_no_longer_in_the_kit_does_not_stop_the_analysis()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        var configurator = ConfiguratorOnNewKit(container, maintenance, definition);
        // Writes a kit rule row straight into the table, valid from 00.00 to 99.99, that points at
        // a random structure-item id found nowhere in the kit.
        database.Execute("INSERT INTO FO_MERKMALLOGKP (FO_MERKMALLOGKP_ID, FO_CONFIGURATORKP_ID, STAMM_BAUKASTEN_ID, TKZ, GUEVON, GUEBIS) VALUES (@r, @c, @s, 'A', '00.00', '99.99')",
            ("@r", Guid.NewGuid()), ("@c", configurator.ConfiguratorID), ("@s", Guid.NewGuid()));
        LoadedVersion(maintenance, configurator.ConfiguratorID);

        // The check returns a report list instead of throwing on the dangling row.
        Assert.NotNull(maintenance.CheckObjectsOfCurrentConfigurator());
    }

    [Fact]
    public void A_condition_value_the_client_sends_with_its_own_id_is_saved_under_its_rule()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        var version = LoadedVersion(maintenance, definition.ConfiguratorID);
        var (header, info) = WidthRuleHeader(maintenance, definition);
        var row = info.ConfiguratorConditionRows.Single();
        row.AttributeName = "Width";
        // The condition value goes into slot 2 as rule 2 and carries an id made by the client, not
        // by the service.
        row.OperatorAndValueInfos[2] = new RuleConditionValue { LogicConditionValueID = Guid.NewGuid(), ConditionNumber = 1, RuleNumber = 2, Operator = "=", Value = "5" };

        Assert.Null(maintenance.SaveRuleHeader(header, info)?.Message);

        var reloaded = maintenance.LoadConfigurator(definition.ConfiguratorID, version.ConfiguratorVersionID).RuleHeaders.Single(item => item.LogicID == header.LogicID);
        // After the reload, the value "5" sits under rule 2 of the header.
        Assert.Contains(reloaded.RuleConditionValues, item => item.RuleNumber == 2 && item.Value == "5");
    }

    [Fact]
    public void A_numeric_attribute_is_reported_only_for_its_values_that_are_not_numbers()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        var version = LoadedVersion(maintenance, definition.ConfiguratorID);
        var attribute = maintenance.CreateConfiguratorAttribute(definition.ConfiguratorID, "01.00", out _);
        (attribute.Name, attribute.AttributeType) = ("Width", "R");
        var values = new ConfiguratorAttributeValues();
        // "10" and "12.5" pass as numbers, since a dot decimal is accepted. "wide" does not.
        foreach (var text in new[] { "10", "12.5", "wide" })
        {
            var value = maintenance.CreateConfiguratorAttributeValue(attribute.ConfiguratorAttributeID, "01.00", out _);
            value.AttributeValue = text;
            values.Add(value);
        }
        Assert.Null(maintenance.SaveConfiguratorAttribute(attribute, values)?.Message);
        // The configurator is reloaded so that the check runs on the saved values.
        maintenance.LoadConfigurator(definition.ConfiguratorID, version.ConfiguratorVersionID);

        var reports = maintenance.CheckObjectsOfCurrentConfigurator().Where(item => item.ErrorType == ConfiguratorObjectErrorType.NumericAttributeHasStringValues);

        // There is exactly one report of this type, and its Description is the value that is not a
        // number.
        Assert.Equal("wide", Assert.Single(reports).Description);
    }

    [Fact]
    public void A_rule_condition_on_a_system_variable_does_not_stop_the_analysis()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        LoadedVersion(maintenance, definition.ConfiguratorID);
        var (header, info) = WidthRuleHeader(maintenance, definition);
        var row = info.ConfiguratorConditionRows.Single();
        // "LoginLanguage" is a system variable and not an attribute of the configurator, and it is
        // compared in slot 1 with "=" and "DE".
        row.AttributeName = "LoginLanguage";
        (row.OperatorAndValueInfos[1].Operator, row.OperatorAndValueInfos[1].Value) = ("=", "DE");
        Assert.Null(maintenance.SaveRuleHeader(header, info)?.Message);

        // The system variable raises no report of any kind.
        Assert.Empty(maintenance.CheckObjectsOfCurrentConfigurator());
    }

    [Fact]
    public void A_rule_header_whose_condition_names_no_attribute_yet_is_reported_instead_of_stopping_the_analysis()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var (maintenance, definition) = WithDefinition(container);
        LoadedVersion(maintenance, definition.ConfiguratorID);
        WidthRuleHeader(maintenance, definition);

        // The condition left without an attribute name gives exactly one report instead of an
        // exception.
        var report = Assert.Single(maintenance.CheckObjectsOfCurrentConfigurator());

        Assert.Equal(ConfiguratorObjectErrorType.InvalidExpressionForConditionAttribute, report.ErrorType);
    }
}
