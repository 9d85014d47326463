/*
 * Turns protocolling of ConfigurationItem.Quantity on and off again, and reads the definitions
 * back after each save.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ConfigurationProtocolServiceTests
{
    [Fact]
    public void An_enabled_protocol_definition_is_stored_and_a_disabled_one_is_removed_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var protocol = container.Resolve<IConfigurationProtocolService>();
        // On a fresh database the Quantity definition is listed but Disabled.
        var quantity = protocol.GetConfigurationProtocolDefinitionInfos().Single(item => item.FullPropertyName == "ConfigurationItem.Quantity");
        Assert.Equal(ConfigurationProtocolMode.Disabled, quantity.ProtocolMode);

        // The same info object is changed and saved again, so no new definition is built.
        quantity.ProtocolMode = ConfigurationProtocolMode.Always;
        // The save result is either null or carries a Message, and both count as success here.
        Assert.Null(protocol.SaveConfigurationProtocolDefinitionInfos(new[] { quantity })?.Message);
        Assert.Equal(ConfigurationProtocolMode.Always, protocol.GetConfigurationProtocolDefinitionInfos().Single(item => item.FullPropertyName == "ConfigurationItem.Quantity").ProtocolMode);

        // Saving the same item as Disabled must again read back as Disabled.
        quantity.ProtocolMode = ConfigurationProtocolMode.Disabled;
        Assert.Null(protocol.SaveConfigurationProtocolDefinitionInfos(new[] { quantity })?.Message);
        Assert.Equal(ConfigurationProtocolMode.Disabled, protocol.GetConfigurationProtocolDefinitionInfos().Single(item => item.FullPropertyName == "ConfigurationItem.Quantity").ProtocolMode);
    }
}
