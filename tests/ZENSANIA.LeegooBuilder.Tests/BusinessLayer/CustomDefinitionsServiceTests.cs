using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CustomDefinitionsServiceTests
{
    private static BaseCustomDefinitionInfo NewDefinition(ICustomDefinitionsService definitions, string fieldName, string propertyName)
    {
        var item = definitions.NewCustomDefinitionsInfos(CustomDefinitionTableType.Project);
        item.CustomFieldName = fieldName;
        item.CustomPropertyName = propertyName;
        item.CustomDataType = "nvarchar";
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

        var loaded = Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
        Assert.Equal("Region", loaded.CustomPropertyName);
        Assert.True(definitions.CustomDefinitionExists(CustomDefinitionTableType.Project));
        Assert.False(definitions.CustomDefinitionExists(CustomDefinitionTableType.Proposal));
    }

    [Fact]
    public void A_definition_whose_field_or_property_name_is_no_identifier_is_refused_and_not_stored()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();

        Assert.NotNull(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "1REGION", "Region") }));
        Assert.NotNull(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "CUST_REGION", "Sales-Region") }));

        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
    }

    [Fact]
    public void The_cached_definitions_are_read_again_only_when_asked_to_update()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var definitions = container.Resolve<ICustomDefinitionsService>();
        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));

        Assert.Null(definitions.Save(new List<BaseCustomDefinitionInfo> { NewDefinition(definitions, "CUST_REGION", "Region") }));

        Assert.Empty(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project));
        Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, updateTableTypeInCache: true));
        Assert.Single(definitions.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project));
    }
}
