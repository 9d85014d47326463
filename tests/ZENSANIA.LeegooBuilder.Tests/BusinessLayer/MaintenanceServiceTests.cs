using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class MaintenanceServiceTests
{
    [Fact]
    public void Recreating_the_dynamic_entities_compiles_only_after_the_structure_changed()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        using var container = BusinessLayerContainer.Build();
        Assert.True(container.Resolve<ICustomTablesService>().CreateCustomTableInList("Z_REGIONS", setIsDynamicEntityRelevant: true).Successful);
        Assert.NotNull(container.Resolve<IDynamicEntitiesService>().EnsureInstanceIsCreated(skipRecompile: false));
        var maintenance = container.Resolve<IMaintenanceService>();

        Assert.True(maintenance.ReCreateDynamicEntities(new ReCreateDynamicEntitiesParameters(), out var unchanged).Successful);
        Assert.False(unchanged.AssemblyHasBeenRecompiled);

        database.Execute("ALTER TABLE Z_REGIONS ADD CODE nvarchar(10)");
        Assert.True(maintenance.ReCreateDynamicEntities(new ReCreateDynamicEntitiesParameters(), out var changed).Successful);
        Assert.True(changed.AssemblyHasBeenRecompiled);
        Assert.NotNull(changed.DynamicEntitiesAssembly.GetTypes().Single(type => type.Name == "Z_REGIONS").GetProperty("CODE"));
    }
}
