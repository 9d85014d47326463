/*
 * Checks two maintenance operations on tables created with raw SQL through TestDatabase.Execute:
 * rebuilding the dynamic entity assembly and reading index fragmentation. The tables exist before
 * the container is built. The custom table is registered and the dynamic entities instance is
 * created before ReCreateDynamicEntities is first called.
 */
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
        // Z_REGIONS is registered as a custom table marked relevant for dynamic entities, which is
        // why a generated Z_REGIONS type is later found in the assembly.
        Assert.True(container.Resolve<ICustomTablesService>().CreateCustomTableInList("Z_REGIONS", setIsDynamicEntityRelevant: true).Successful);
        Assert.NotNull(container.Resolve<IDynamicEntitiesService>().EnsureInstanceIsCreated(skipRecompile: false));
        var maintenance = container.Resolve<IMaintenanceService>();

        Assert.True(maintenance.ReCreateDynamicEntities(new ReCreateDynamicEntitiesParameters(), out var unchanged).Successful);
        // Nothing in the table changed since the instance was created, so the rebuild reports that
        // no recompile took place.
        Assert.False(unchanged.AssemblyHasBeenRecompiled);

        // Adding the CODE column changes the structure, so the next rebuild must recompile and the
        // generated Z_REGIONS type must gain a CODE property.
        database.Execute("ALTER TABLE Z_REGIONS ADD CODE nvarchar(10)");
        Assert.True(maintenance.ReCreateDynamicEntities(new ReCreateDynamicEntitiesParameters(), out var changed).Successful);
        Assert.True(changed.AssemblyHasBeenRecompiled);
        Assert.NotNull(changed.DynamicEntitiesAssembly.GetTypes().Single(type => type.Name == "Z_REGIONS").GetProperty("CODE"));
    }

    [Fact]
    public void The_index_fragmentation_lists_the_indexes_of_the_tables()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        database.Execute("CREATE INDEX IX_Z_REGIONS_NAME ON Z_REGIONS (NAME)");
        using var container = BusinessLayerContainer.Build();

        var result = container.Resolve<IMaintenanceService>().GetIndexFragmentation(new GetIndexFragmentationParameters(), out var fragmentation);

        Assert.True(result.Successful, result.ShortMessage);
        var index = Assert.Single(fragmentation.IndexFragmentaton, item => item.IndexName == "IX_Z_REGIONS_NAME");
        // The index was just created on a table with no rows and is expected at 0 fragmentation,
        // in the default dbo schema.
        Assert.Equal(("Z_REGIONS", "dbo", 0d), (index.TableName, index.SchemaName, index.Fragmentation));
    }
}
