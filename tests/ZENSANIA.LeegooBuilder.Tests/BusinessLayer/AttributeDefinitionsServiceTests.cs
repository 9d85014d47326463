/*
 * Saves global attributes through IGlobalAttributesService and reads them back as a dictionary
 * keyed by component. Four attributes go in: width and height for the first component, width for
 * the second, both of one proposal, and a width for another proposal that must not show up. Read
 * without names, the first item yields both its attributes; read with the name list, each item
 * yields only its width row.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Attribute definitions of element classes, local attributes of elements and global attributes of configurations.
public class AttributeDefinitionsServiceTests
{
    [Fact]
    public void Global_attributes_are_read_back_per_configuration_item_of_one_proposal_and_filtered_by_name()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var width = Guid.NewGuid();
        var height = Guid.NewGuid();
        // The definitions get names here so that the "@WIDTH" filter at the end can match one of
        // them by name.
        database.Execute("INSERT INTO FO_MERKMALDEF (FO_MERKMALDEF_ID, NAME) VALUES (@w, '@WIDTH'), (@h, '@HEIGHT')", ("@w", width), ("@h", height));
        var proposal = Guid.NewGuid();
        var first = Guid.NewGuid();
        var second = Guid.NewGuid();
        GlobalAttribute Attribute(Guid proposalId, Guid component, Guid definition, string value) => new()
        {
            GlobalConfigurationAttributeID = Guid.NewGuid(), InternalProposalID = proposalId, ComponentID = component, ConfiguratorAttributeID = definition, AttributeValue = value
        };
        var service = container.Resolve<IGlobalAttributesService>();

        // A null result means the save reported no error.
        Assert.Null(service.SaveGlobalAttributes(new[]
        {
            Attribute(proposal, first, width, "100"), Attribute(proposal, first, height, "200"),
            Attribute(proposal, second, width, "300"), Attribute(Guid.NewGuid(), Guid.NewGuid(), width, "400"),
        }));

        var all = service.GetGlobalAttributeForAllConfigurationItems(proposal, null, "de");
        // Keys are compared sorted, so dictionary order is irrelevant; the fourth attribute's
        // component must be absent.
        Assert.Equal(new[] { first, second }.OrderBy(x => x), all.Keys.OrderBy(x => x));
        Assert.Equal(2, all[first].Count);
        // The name list holds only "@WIDTH", so the height row of the first item is dropped and
        // Single can succeed.
        var widths = service.GetGlobalAttributeForAllConfigurationItems(proposal, new List<string> { "@WIDTH" }, "de");
        Assert.Equal("100", Assert.Single(widths[first]).AttributeValue);
        Assert.Equal("300", Assert.Single(widths[second]).AttributeValue);
    }
}
