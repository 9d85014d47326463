/*
 * Checks custom field definitions for projects: saving and loading per table type, refusing names
 * that are not identifiers, the definition cache, and saving and loading one value of each data
 * type. NewDefinition builds a project definition of length 50, typed nvarchar unless another type
 * is given, and each test passes these to Save as a list.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CustomDefinitionsServiceTests
{
    /// <summary>
    /// NewCustomDefinitionsInfos supplies the object for the Project table type, and only names,
    /// type and length are set here.
    /// </summary>
    private static BaseCustomDefinitionInfo NewDefinition(ICustomDefinitionsService definitions, string fieldName, string propertyName, string dataType = "nvarchar")
    {
        var item = definitions.NewCustomDefinitionsInfos(CustomDefinitionTableType.Project);
        item.CustomFieldName = fieldName;
        item.CustomPropertyName = propertyName;
        item.CustomDataType = dataType;
        item.CustomFieldLength = 50;
        return item;
    }

    [Fact]
    public void A_saved_definition_is_loaded_back_for_its_table_type_only()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();

        Assert.Null(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "CUST_REGION", "Region") }));

        // updateTableTypeInCache: true makes the read go past the cache, so the definition saved
        // just before is seen.
        var loaded = Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
        Assert.Equal("Region", loaded.CustomPropertyName);
        Assert.True(definitions.CustomDefinitionExists(CustomDefinitionTableType.Project));
        // Definitions are kept per table type, and none were saved for proposals.
        Assert.False(definitions.CustomDefinitionExists(CustomDefinitionTableType.Proposal));
    }

    [Fact]
    public void A_definition_whose_field_or_property_name_is_no_identifier_is_refused_and_not_stored()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();

        // A field name starting with a digit and a property name containing a hyphen are each
        // refused with a non-null result.
        Assert.NotNull(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "1REGION", "Region") }));
        Assert.NotNull(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "CUST_REGION", "Sales-Region") }));

        // Neither refused list left a definition behind.
        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
    }

    [Fact]
    public void The_cached_definitions_are_read_again_only_when_asked_to_update()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();
        // This read fills the cache with the empty list for projects.
        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));

        Assert.Null(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "CUST_REGION", "Region") }));

        // Save does not refresh the cache, so a plain read still returns the empty list.
        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project));
        Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
        // Once the cache has been updated, plain reads return the definition too.
        Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project));
    }

    [Fact]
    public void A_value_of_every_data_type_is_saved_and_loaded_back()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();
        // There is one value per data type, and FLOAT is given as a float while DATETIME keeps its
        // time of day. Both must round-trip unchanged.
        var values = new Dictionary<string, object>
        {
            ["NVARCHAR"] = "north", ["INT"] = 42, ["FLOAT"] = 1.5f, ["BOOLEAN"] = true,
            ["DATETIME"] = new DateTime(2024, 5, 6, 7, 8, 9), ["DATE"] = new DateTime(2024, 5, 6),
        };
        Assert.Null(definitions.Save(values.Keys.Select(type => NewDefinition(definitions, "CUST_" + type, "Value" + type, type)).ToList()));
        // A fresh ID with no project row behind it is enough to hold values.
        var projectId = Guid.NewGuid();

        foreach (var value in definitions.GetCustomDefinitionValuesInfos(CustomDefinitionTableType.Project, projectId, "de"))
        {
            value.Value = values[value.CustomDataType];
            Assert.Null(definitions.Save(value));
        }

        var loaded = definitions.GetCustomDefinitionValuesInfos(CustomDefinitionTableType.Project, projectId, "de");
        Assert.Equal(values.Count, loaded.Count);
        Assert.All(loaded, value => Assert.Equal(values[value.CustomDataType], value.Value));
    }
}
