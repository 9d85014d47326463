/*
 * Exercises the custom-tables service against a fresh test database and a business-layer container
 * built for each test. Each test creates its TestDatabase before the container, so the using
 * declarations dispose the container first and the database last. Tables are either created with
 * raw SQL through the database helper or designed and saved through the service. They are then
 * read back through the service's list, rights, column, index and query calls. Query permissions
 * come from the claims handed to LogIn, which replaces the current user on the container's
 * identity service.
 */
using System.Security.Claims;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CustomTablesServiceTests
{
    // Logs a user in with the given permissions, as the security service sets the principal on the identity service.
    internal static Guid LogIn(IContainer container, params Claim[] permissions)
    {
        // A fresh id on every call, so each login is a different user; the same id goes into the
        // user-id claim and is returned to the caller.
        var userId = Guid.NewGuid();
        // The non-empty authentication type makes the identity count as authenticated; when no
        // permissions are passed, the principal carries only the user-id claim.
        var identity = new ClaimsIdentity(permissions.Append(new Claim("http://zensania/leegoobuilder/claims/userid", userId.ToString())), "test");
        // SetCurrentUser reports success through its result object; the assertion stops the test
        // here rather than letting later calls run without a user.
        Assert.True(container.Resolve<IIdentityService>().SetCurrentUser(new ClaimsPrincipal(identity)).Successful);
        return userId;
    }

    [Fact]
    public void A_table_listed_as_custom_table_is_found_with_its_saved_description()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        using var container = BusinessLayerContainer.Build();
        var tables = container.Resolve<ICustomTablesService>();

        // Registers a table that already exists in the database in the custom-table list; the
        // returned info then gets a description and is saved back, so the search below must see
        // the stored text.
        var created = tables.CreateCustomTableInList("Z_REGIONS", setIsDynamicEntityRelevant: false);
        Assert.True(created.Successful, created.ShortMessage);
        created.Value.Description = "Sales regions";
        Assert.True(tables.SaveCustomTableInfo(created.Value).Successful);

        // The argument is a name pattern that Z_REGIONS matches; Assert.Single with a predicate
        // demands exactly one result entry of that name.
        var result = tables.GetTablesWithCustomInfos("Z_%");
        Assert.True(result.Successful, result.ShortMessage);
        var table = Assert.Single(result.Value, x => x.TableName == "Z_REGIONS");
        Assert.Equal("Sales regions", table.CustomTableInfo.Description);
    }

    [Fact]
    public void Saving_rights_keeps_listed_users_removes_the_others_and_adds_the_new_ones()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var tables = container.Resolve<ICustomTablesService>();
        // The table is only listed, never created in the database; rights are stored against its
        // TableId, which Value.Value unwraps from the result and from the nullable id.
        var table = tables.CreateCustomTableInList("Z_REGIONS", false).Value.TableId.Value;
        var (anna, ben, carl) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        Assert.True(tables.SaveCustomTableRights(new CustomTableRightInfos(new[] { new CustomTableRightInfo(table, anna), new CustomTableRightInfo(table, ben) }), table).Successful);

        // A second save for the same table with an overlapping set: the first user is left out,
        // the second is repeated and a third is new, so only the second and third must remain.
        Assert.True(tables.SaveCustomTableRights(new CustomTableRightInfos(new[] { new CustomTableRightInfo(table, ben), new CustomTableRightInfo(table, carl) }), table).Successful);

        var rights = tables.GetCustomTableRights(table);
        Assert.True(rights.Successful, rights.ShortMessage);
        // Both sides are sorted because the order in which rights come back is not what this test
        // checks.
        Assert.Equal(new[] { ben, carl }.OrderBy(x => x), rights.Value.Select(x => x.UserId).OrderBy(x => x));
    }

    [Fact]
    public void A_query_that_changes_data_needs_the_permission_a_select_does_not()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        database.Execute("INSERT INTO Z_REGIONS (ID, NAME) VALUES (@id, 'North')", ("@id", Guid.NewGuid()));
        using var container = BusinessLayerContainer.Build();
        // Logged in with no permission claims at all.
        LogIn(container);
        var tables = container.Resolve<ICustomTablesService>();
        var identity = container.Resolve<IIdentityService>();

        // ExecuteCustomSqlQuery returns null on success and an error object otherwise, and hands
        // rows back through the out DataTable; without the permission this DELETE is refused.
        Assert.NotNull(tables.ExecuteCustomSqlQuery(new SqlQuery("DELETE FROM Z_REGIONS"), out _, false, identity));
        // Leading blanks and lower case still count as a select, which needs no permission; the
        // row inserted above is still there, so the refused DELETE removed nothing.
        Assert.Null(tables.ExecuteCustomSqlQuery(new SqlQuery("  select * from Z_REGIONS"), out var rows, false, identity));
        Assert.Equal("North", Assert.Single(rows.Rows.Cast<System.Data.DataRow>())["NAME"]);

        // Logging in again on the same container replaces the user; the identity service resolved
        // above is passed on unchanged, and the next calls see the new claim.
        LogIn(container, LeegooBuilderClaim.Create(() => SecurityAction.CustomTables.ExecuteNonRestrictedQuery));
        Assert.Null(tables.ExecuteCustomSqlQuery(new SqlQuery("DELETE FROM Z_REGIONS"), out _, false, identity));
        Assert.Null(tables.ExecuteCustomSqlQuery(new SqlQuery("SELECT NAME FROM Z_REGIONS"), out rows, false, identity));
        // The DELETE allowed above ran, so the table is now empty.
        Assert.Empty(rows.Rows);
    }

    [Fact]
    public void A_query_that_inserts_and_then_selects_inserts_once()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_REGIONS (ID uniqueidentifier NOT NULL PRIMARY KEY, NAME nvarchar(50))");
        using var container = BusinessLayerContainer.Build();
        LogIn(container, LeegooBuilderClaim.Create(() => SecurityAction.CustomTables.ExecuteNonRestrictedQuery));
        var tables = container.Resolve<ICustomTablesService>();
        var identity = container.Resolve<IIdentityService>();

        // One batch inserts a row and then selects; the rows returned come from the SELECT part.
        Assert.Null(tables.ExecuteCustomSqlQuery(new SqlQuery("INSERT INTO Z_REGIONS (ID, NAME) VALUES ('" + Guid.NewGuid() + "', 'North'); SELECT NAME FROM Z_REGIONS"), out var rows, false, identity));
        Assert.Single(rows.Rows);
        // A second, plain select still sees exactly one row, so the batch inserted once and was
        // not run again to fetch its result.
        Assert.Null(tables.ExecuteCustomSqlQuery(new SqlQuery("SELECT NAME FROM Z_REGIONS"), out rows, false, identity));
        Assert.Single(rows.Rows);
    }

    [Fact]
    public void A_designed_table_is_created_with_its_key_and_index_and_its_rows_are_queried()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var tables = container.Resolve<ICustomTablesService>();
        var table = Table.Create();
        table.TableName = "Z_PARTS";
        // The table model generates the key column; the column check below expects it as
        // Z_PARTS_ID, first in the list and flagged as primary key.
        table.CreateOrModifyPrimaryKeyColumn();
        table.Columns.Add(new Column { ColumnName = "NAME", ColumnDataTypeString = "nvarchar", AllowNulls = true });
        // Written in full because System.Index, visible here through the System import, would
        // otherwise clash with the designer's Index type.
        var index = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables.Index { Name = "IX_Z_PARTS_NAME" };
        index.Columns.Add(new IndexColumn("NAME"));
        table.Indexes.Add(index);

        // SaveCustomTableDesign returns null on success, or an error whose Message is shown if the
        // assertion fails.
        var error = tables.SaveCustomTableDesign(table);
        Assert.True(error == null, error?.Message);
        // The row goes in with plain SQL, which proves that the saved design created a real table
        // with these column names.
        database.Execute("INSERT INTO Z_PARTS (Z_PARTS_ID, NAME) VALUES (@id, 'Bolt')", ("@id", Guid.NewGuid()));

        Assert.Equal(new[] { ("Z_PARTS_ID", true), ("NAME", false) }, tables.GetCustomTableColumns("Z_PARTS").Select(column => (column.ColumnName, column.IsPrimaryKey)));
        // The index list also holds an entry flagged as primary key, so the predicate skips it and
        // expects exactly the one named index.
        Assert.Equal("IX_Z_PARTS_NAME", Assert.Single(tables.GetCustomTableIndexes("Z_PARTS"), x => !x.IsPrimaryKey).Name);
        // A TableQuery built from the same design reads the table back; null again means no error.
        Assert.Null(tables.ExecuteCustomTableQuery(new TableQuery(table), out var rows));
        Assert.Equal("Bolt", Assert.Single(rows.Rows.Cast<System.Data.DataRow>())["NAME"]);
    }
}
