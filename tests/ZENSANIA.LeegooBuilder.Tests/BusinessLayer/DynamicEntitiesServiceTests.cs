/*
 * Checks that custom tables registered as dynamic-entity relevant turn into runtime types that can
 * be read through the dynamic entities service. Each test creates its tables in a fresh
 * TestDatabase and builds the container afterwards. It then registers each table through
 * ICustomTablesService and only then calls EnsureInstanceIsCreated. Rows are read through
 * GetDynamicEntityInstance and reflection, and column metadata through the EF model of the
 * returned DbContext.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class DynamicEntitiesServiceTests
{
    [Fact]
    public void A_custom_table_becomes_a_dynamic_entity_whose_rows_can_be_read()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_COUNTRIES (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        // COUNTRY_ID references Z_COUNTRIES, which gives the generated region type a property
        // named after the referenced table; the last assertion checks for it.
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50), COUNTRY_ID uniqueidentifier NULL REFERENCES Z_COUNTRIES (ID))");
        // A descending index is part of the schema that generation reads; generation still has to
        // finish with ErrorCreatingDynamicEntities false.
        database.Execute("CREATE INDEX IX_Z_REGIONS_NAME ON Z_REGIONS (NAME DESC)");
        var country = Guid.NewGuid();
        database.Execute("INSERT INTO Z_COUNTRIES (ID, NAME) VALUES (@id, 'Norway')", ("@id", country));
        database.Execute("INSERT INTO Z_REGIONS (ID, NAME, COUNTRY_ID) VALUES (@id, 'North', @country)", ("@id", Guid.NewGuid()), ("@country", country));
        using var container = BusinessLayerContainer.Build();
        var tables = container.Resolve<ICustomTablesService>();
        Assert.True(tables.CreateCustomTableInList("Z_COUNTRIES", setIsDynamicEntityRelevant: true).Successful);
        // Both tables are registered before EnsureInstanceIsCreated, so the foreign key between
        // them is known when the types are built.
        Assert.True(tables.CreateCustomTableInList("Z_REGIONS", setIsDynamicEntityRelevant: true).Successful);
        var entities = container.Resolve<IDynamicEntitiesService>();

        // The returned instance is a DbContext, as the decimal test shows by casting it.
        Assert.NotNull(entities.EnsureInstanceIsCreated(skipRecompile: false));

        Assert.False(entities.ErrorCreatingDynamicEntities);
        // Assert.Single needs exactly one row; only the North row inserted above exists.
        var region = Assert.Single(entities.GetDynamicEntityInstance("Z_REGIONS"));
        // The entity types exist only at runtime, so values are read by reflection, and the
        // property names are the column names as written in SQL.
        Assert.Equal("North", region.GetType().GetProperty("NAME").GetValue(region));
        Assert.NotNull(region.GetType().GetProperty("Z_COUNTRIES"));
    }

    [Fact]
    public void A_custom_table_with_a_tinyint_column_becomes_a_dynamic_entity()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_LEVELS (ID uniqueidentifier NOT NULL PRIMARY KEY, RANK tinyint NULL)");
        database.Execute("INSERT INTO Z_LEVELS (ID, RANK) VALUES (@id, 3)", ("@id", Guid.NewGuid()));
        using var container = BusinessLayerContainer.Build();
        Assert.True(container.Resolve<ICustomTablesService>().CreateCustomTableInList("Z_LEVELS", setIsDynamicEntityRelevant: true).Successful);
        var entities = container.Resolve<IDynamicEntitiesService>();

        Assert.NotNull(entities.EnsureInstanceIsCreated(skipRecompile: false));

        Assert.False(entities.ErrorCreatingDynamicEntities);
        var level = Assert.Single(entities.GetDynamicEntityInstance("Z_LEVELS"));
        // tinyint maps to byte, so the boxed value must equal (byte)3; an int 3 would not compare
        // equal.
        Assert.Equal((byte)3, level.GetType().GetProperty("RANK").GetValue(level));
    }

    [Fact]
    public void A_decimal_column_of_a_dynamic_entity_keeps_its_scale()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_PRICES (ID uniqueidentifier NOT NULL PRIMARY KEY, PRICE decimal(10, 2) NULL)");
        using var container = BusinessLayerContainer.Build();
        Assert.True(container.Resolve<ICustomTablesService>().CreateCustomTableInList("Z_PRICES", setIsDynamicEntityRelevant: true).Successful);
        var entities = container.Resolve<IDynamicEntitiesService>();

        var context = Assert.IsAssignableFrom<Microsoft.EntityFrameworkCore.DbContext>(entities.EnsureInstanceIsCreated(skipRecompile: false));

        Assert.False(entities.ErrorCreatingDynamicEntities);
        // GetType("Z_PRICES") gives the runtime CLR type, which is the key FindEntityType needs in
        // the EF model.
        var price = context.Model.FindEntityType(entities.GetType("Z_PRICES")).FindProperty("PRICE");
        // decimal(10, 2) must come through as precision 10 and scale 2, not as a default decimal
        // mapping.
        Assert.Equal((10, 2), (price.GetPrecision(), price.GetScale()));
    }
}
