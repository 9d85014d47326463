/*
 * Creates a construction kit and a configurator on it, then loads the configurator by name and
 * checks that its kit and rule headers come with it.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ConfiguratorLoadTests
{
    [Fact]
    public void A_configurator_on_a_kit_is_loaded_by_name_with_its_kit_and_logic()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // WithDefinition supplies the maintenance service together with an attribute definition
        // whose ConfiguratorID the configurator below refers to.
        var (maintenance, definition) = ConfiguratorMaintenanceServiceTests.WithDefinition(container);
        var kits = container.Resolve<IConstructionKitService>();
        Assert.True(kits.NewConstructionKitHeader(out var kit).Successful);
        kit.Name = "Hall kit";
        Assert.Null(kits.Save(kit, new SaveConstructionKitHeaderSettings()));
        // The configurator is tied to the kit only through MasterStructureID, which the load must
        // follow back.
        Assert.Null(maintenance.CreateConfiguratorDefinition(new ConfiguratorItem { Name = "Hall", AttributeDefinitionID = definition.ConfiguratorID, MasterStructureID = kit.MasterStructureID }, out _, out _)?.Message);

        var loaded = container.Resolve<IConfiguratorLogicService>().LoadConfiguratorByName("Hall", "de");

        // A newly created configurator is expected to have version 01.00.
        Assert.Equal(("Hall", "01.00"), (loaded.Name, loaded.Version));
        Assert.Equal(kit.MasterStructureID, loaded.ConstructionKitHeader.MasterStructureID);
        Assert.NotNull(loaded.RuleHeaders);
    }
}
