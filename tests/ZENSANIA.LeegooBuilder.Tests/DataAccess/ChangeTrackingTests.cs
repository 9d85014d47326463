/*
 * Checks how the server behind TestDatabase answers T-SQL for change tracking, creating and
 * dropping a catalog, and building tables. Each test opens its own connection, sends statements
 * through Run and Scalar, and asserts on catalog views and functions. The change-tracking test
 * depends on order: a table can be tracked only once its database is, and the versions read before
 * and after bound the three changes it checks.
 */
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// The server-level T-SQL and the change tracking travel mode sends, on the stand-in's catalog files.
public class ChangeTrackingTests
{
    /// <summary>
    /// Returns the first column of the first row, or null when no rows come back; tests compare
    /// that against boxed ints, longs, strings and DBNull.
    /// </summary>
    private static object Scalar(SqlConnection connection, string sql) => new SqlCommand(sql, connection).ExecuteScalar();

    /// <summary>
    /// Runs a statement only for its effect; a server error surfaces as a SqlException, which some
    /// tests expect through Assert.Throws.
    /// </summary>
    private static void Run(SqlConnection connection, string sql) => new SqlCommand(sql, connection).ExecuteNonQuery();

    [Fact]
    public void A_tracked_table_reports_the_rows_changed_since_a_version_with_their_operation()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        // Table-level tracking must fail while the database has none, and the two rows inserted
        // next come before tracking, so their inserts are never reported.
        Assert.Throws<SqlException>(() => Run(connection, "ALTER TABLE [dbo].[SYS_LOG] ENABLE CHANGE_TRACKING WITH(TRACK_COLUMNS_UPDATED = ON)"));
        // kept is inserted after tracking starts, changed is updated and deleted is removed, so
        // each id should show a different operation.
        var (kept, changed, deleted) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        foreach (var id in new[] { changed, deleted })
            Run(connection, $"INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT) VALUES ('{id}', 'old')");

        // Turning tracking on for the database first is what lets the table statement on the next
        // line succeed, unlike the attempt above.
        Run(connection, "ALTER DATABASE [LeegooBuilder] SET CHANGE_TRACKING = ON (CHANGE_RETENTION = 120 DAYS)");
        Run(connection, "ALTER TABLE [dbo].[SYS_LOG] ENABLE CHANGE_TRACKING WITH(TRACK_COLUMNS_UPDATED = ON)");
        var start = (long)Scalar(connection, "SELECT CHANGE_TRACKING_CURRENT_VERSION()");
        Run(connection, $"INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT) VALUES ('{kept}', 'new')");
        Run(connection, $"UPDATE SYS_LOG SET EVENT = 'changed' WHERE SYS_LOG_ID = '{changed}'");
        Run(connection, $"DELETE FROM SYS_LOG WHERE SYS_LOG_ID = '{deleted}'");

        var now = (long)Scalar(connection, "SELECT CHANGE_TRACKING_CURRENT_VERSION()");
        // Each of the three statements commits on its own and raises the version by one: with
        // start = 10, they take 11, 12 and 13, so now is 13.
        Assert.Equal(start + 3, now);
        var changes = new Dictionary<Guid, string>();
        // Dictionary.Add throws on a repeated key, so this also checks that each id appears only
        // once.
        using (var reader = new SqlCommand($"SELECT [SYS_LOG_ID], SYS_CHANGE_OPERATION FROM CHANGETABLE(CHANGES dbo.[SYS_LOG], {start}) AS CT where SYS_CHANGE_VERSION <= {now}", connection).ExecuteReader())
            while (reader.Read()) changes.Add(reader.GetGuid(0), reader.GetString(1));
        // changed existed before tracking, so its later UPDATE is reported as U and not I; the
        // dictionary comparison ignores order.
        Assert.Equal(new Dictionary<Guid, string> { [kept] = "I", [changed] = "U", [deleted] = "D" }, changes);
        // Only the DELETE carries version now, so asking for changes after now - 1 yields one row.
        Assert.Equal(1, Scalar(connection, $"select COUNT(*) from ChangeTable(Changes dbo.[SYS_LOG], {now - 1}) as ct"));
        // With no cleanup run yet, the lowest valid version equals the one read just after
        // enabling.
        Assert.Equal(start, (long)Scalar(connection, "select CHANGE_TRACKING_MIN_VALID_VERSION(OBJECT_ID('dbo.[SYS_LOG]'))"));
        // Scalar takes the first column of the first row, so this holds only when SYS_LOG is the
        // first tracked table listed.
        Assert.Equal("SYS_LOG", Scalar(connection, "SELECT t.name AS Table_name, tr.* FROM sys.change_tracking_tables tr INNER JOIN sys.tables t on t.object_id = tr.object_id"));
        // Counts 1 only when the database is listed with automatic cleanup on, which the ALTER
        // DATABASE above did not turn off.
        Assert.Equal(1, Scalar(connection, "SELECT COUNT(*) FROM sys.change_tracking_databases WHERE database_id=DB_ID('LeegooBuilder') and is_auto_cleanup_on = 1"));

        Run(connection, "ALTER TABLE [dbo].[SYS_LOG] DISABLE CHANGE_TRACKING");
        // Once tracking is off, the function gives NULL, which ExecuteScalar returns as
        // DBNull.Value.
        Assert.Equal(DBNull.Value, Scalar(connection, "select CHANGE_TRACKING_MIN_VALID_VERSION(OBJECT_ID('dbo.[SYS_LOG]'))"));
    }

    [Fact]
    public void A_created_database_is_one_more_catalog_of_the_server_with_its_own_id_until_it_is_dropped()
    {
        using var database = new TestDatabase();
        using var master = new SqlConnection("Data Source=localhost;Initial Catalog=Master;Integrated Security=True");
        master.Open();
        // The CASE gives unknown because the product version does not start with 8, and the
        // full-text flag must read 0.
        Assert.Equal(SqlServerStandIn.HostName, Scalar(master, "select serverproperty('MachineName')"));
        Assert.Equal(0, Scalar(master, "SELECT SERVERPROPERTY('IsFullTextInstalled')"));
        Assert.Equal("unknown", Scalar(master, "select CASE WHEN CONVERT(VARCHAR(128), SERVERPROPERTY ('productversion')) like '8%' THEN 'SQL2000' ELSE 'unknown' END"));

        Run(master, "\r\nCREATE DATABASE [Trip]\r\nCONTAINMENT = NONE\r\nON PRIMARY\r\n(NAME = N'Trip', FILENAME = N'/x/Trip.mdf' , FILEGROWTH = 10 %)");
        Run(master, "ALTER DATABASE[Trip] SET RECOVERY SIMPLE ");
        Run(master, "\r\nUSE[Trip]");
        Assert.Equal(1, Scalar(master, "select count(*) from sys.databases where name='Trip'"));
        // @MasterData is never set, so the ISNULL can only return the registry value read for
        // DefaultData, which must equal the configured data folder.
        Assert.Equal(SqlServerStandIn.DataFolder, Scalar(master, "declare @DefaultData nvarchar(512)\r\nexec master.dbo.xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer', N'DefaultData', @DefaultData output\r\n"
                                                                  + "declare @MasterData nvarchar(512)\r\nselect isnull(@DefaultData, @MasterData) DefaultData"));
        // The Trip connection is disposed when this block ends, before the DROP below.
        using (var trip = new SqlConnection("Data Source=localhost;Initial Catalog=Trip;Integrated Security=True"))
        {
            trip.Open();
            // The id a session inside Trip reports must match the one the catalog lists, and it
            // comes back as a C# short.
            Assert.Equal(Scalar(master, "SELECT database_id FROM sys.databases WHERE name = 'Trip'"), Scalar(trip, "select DB_ID()"));
            Assert.IsType<short>(Scalar(trip, "select DB_ID()"));
        }

        Run(master, "DROP DATABASE [Trip]");
        Assert.Equal(0, Scalar(master, "select count(*) from sys.databases where name='Trip'"));
    }

    [Fact]
    public void A_table_made_by_the_travel_mode_writer_gets_its_defaults_constraints_and_size()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        // Bracketed names without a space, line feeds and the PAD_INDEX, ON [PRIMARY] and
        // TEXTIMAGE_ON options are accepted as written.
        Run(connection, "CREATE TABLE[dbo].[Z_PARENT]\n(\n[Z_PARENT_ID] [uniqueidentifier] NOT NULL,\n[CODE] [nvarchar](20) NULL,\n[QTY] [int] NULL,\n"
                        + "CONSTRAINT[PK_Z_PARENT] PRIMARY KEY CLUSTERED\n(\n[Z_PARENT_ID] ASC\n)WITH(PAD_INDEX = OFF, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]\n) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]");
        Run(connection, "CREATE TABLE[dbo].[Z_CHILD]\n(\n[Z_CHILD_ID] [uniqueidentifier] NOT NULL,\n[Z_PARENT_ID] [uniqueidentifier] NULL,\nCONSTRAINT[PK_Z_CHILD] PRIMARY KEY CLUSTERED\n(\n[Z_CHILD_ID] ASC\n)) ON [PRIMARY]");
        // The default is added after the table is created, so the insert below that leaves out QTY
        // still gets 7.
        Run(connection, "ALTER TABLE[dbo].[Z_PARENT] ADD CONSTRAINT[DF_Z_PARENT_QTY]  DEFAULT((7)) FOR[QTY]");
        Run(connection, "ALTER TABLE [dbo].[Z_PARENT] ADD CONSTRAINT Z_PARENT_IX_CODE UNIQUE NONCLUSTERED (\n[CODE] ASC\n)WITH(STATISTICS_NORECOMPUTE = OFF) ON [PRIMARY]");
        Run(connection, "ALTER TABLE [dbo].[Z_CHILD]  WITH CHECK ADD  CONSTRAINT [FK_CHILD_PARENT] FOREIGN KEY([Z_PARENT_ID])\nREFERENCES[dbo].[Z_PARENT]([Z_PARENT_ID])\nON DELETE CASCADE");
        Run(connection, "ALTER TABLE[dbo].[Z_CHILD] CHECK CONSTRAINT[FK_CHILD_PARENT]");

        var id = Guid.NewGuid();
        Run(connection, $"INSERT INTO Z_PARENT (Z_PARENT_ID, CODE) VALUES ('{id}', 'a')");
        Assert.Equal(7, Scalar(connection, "SELECT QTY FROM Z_PARENT"));
        // The stored default text keeps the double parentheses as written.
        Assert.Equal("((7))", Scalar(connection, "SELECT COLUMN_DEFAULT FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Z_PARENT' AND COLUMN_NAME = 'QTY'"));
        // CODE is unique and 'A' equals 'a' under a case-insensitive comparison, so this second
        // insert violates the constraint and throws.
        Assert.Throws<SqlException>(() => Run(connection, $"INSERT INTO Z_PARENT (Z_PARENT_ID, CODE) VALUES ('{Guid.NewGuid()}', 'A')"));
        Assert.Equal(1, Scalar(connection, "SELECT delete_referential_action FROM sys.foreign_keys WHERE name LIKE 'FK_Z_CHILD%'"));
        // The id is compared as a lower-case literal with the uniqueidentifier column, and >= its
        // own value matches exactly the one row.
        Assert.Equal(1, Scalar(connection, $"select count(*) from Z_PARENT where Z_PARENT_ID >= '{id.ToString().ToLowerInvariant()}'"));
        // One row fills a single page: SUM(total_pages) = 1, times 8, gives 8 KB, returned as a
        // long.
        Assert.Equal(8L, Scalar(connection, "select SUM(total_pages) * 8 as SizeInKB from sys.allocation_units\n where container_id in (select partition_id from sys.partitions \n"
                                            + " where object_id = (select object_id from sys.tables where schema_id = (select schema_id from sys.schemas where name='dbo') and name = N'Z_PARENT'))"));

        Run(connection, "truncate table [dbo].[Z_PARENT]");
        Assert.Equal(0, Scalar(connection, "SELECT COUNT(*) FROM Z_PARENT"));
    }

    // The incremental change-over's staging table: made beside its target, the target updated from it, then dropped.
    [Fact]
    public void A_staging_table_updates_its_target_and_is_dropped_after_its_referencing_keys_are_listed()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        // The staging table carries the target's name with a leading underscore and its own key
        // PK__SYS_LOG, so its constraint does not clash with the target's.
        Run(connection, "CREATE TABLE[dbo].[_SYS_LOG]\n(\n[SYS_LOG_ID] [uniqueidentifier] NOT NULL,\n[EVENT] [nvarchar](50) NULL,\nCONSTRAINT[PK__SYS_LOG] PRIMARY KEY CLUSTERED\n(\n[SYS_LOG_ID] ASC\n)) ON [PRIMARY]");
        // Z_CHILD references the target SYS_LOG, which gives sp_fkeys one key to list below.
        Run(connection, "CREATE TABLE Z_CHILD (Z_CHILD_ID uniqueidentifier NOT NULL PRIMARY KEY, SYS_LOG_ID uniqueidentifier NULL, CONSTRAINT FK_Z_CHILD FOREIGN KEY (SYS_LOG_ID) REFERENCES SYS_LOG (SYS_LOG_ID))");
        var (changed, kept) = (Guid.NewGuid(), Guid.NewGuid());
        Run(connection, $"INSERT INTO SYS_LOG (SYS_LOG_ID, EVENT) VALUES ('{changed}', 'old'), ('{kept}', 'old')");
        // Only changed gets a staging row, so the joined update must leave kept as it was.
        Run(connection, $"INSERT INTO _SYS_LOG (SYS_LOG_ID, EVENT) VALUES ('{changed}', 'new')");
        Assert.Equal(1, Scalar(connection, "select count(*) from sys.tables where name='_SYS_LOG' and schema_id = SCHEMA_ID('dbo')"));

        // Copies EVENT onto each target row whose key has a matching staging row.
        Run(connection, "\r\nUPDATE dbo.[SYS_LOG] SET [SYS_LOG].[EVENT] = [_SYS_LOG].[EVENT] FROM dbo.[SYS_LOG] INNER JOIN [_SYS_LOG] ON([SYS_LOG].[SYS_LOG_ID] = [_SYS_LOG].[SYS_LOG_ID])");

        Assert.Equal("new", Scalar(connection, $"SELECT EVENT FROM SYS_LOG WHERE SYS_LOG_ID = '{changed}'"));
        Assert.Equal("old", Scalar(connection, $"SELECT EVENT FROM SYS_LOG WHERE SYS_LOG_ID = '{kept}'"));
        using (var reader = new SqlCommand("EXEC sp_fkeys 'SYS_LOG'", connection).ExecuteReader())
        {
            Assert.True(reader.Read());
            // In sp_fkeys, DELETE_RULE 1 means NO ACTION, which matches a key declared without ON
            // DELETE.
            Assert.Equal(("Z_CHILD", "SYS_LOG_ID", 1), (reader["FKTABLE_NAME"], reader["FKCOLUMN_NAME"], reader["DELETE_RULE"]));
            Assert.False(reader.Read());
        }
        // A schema-qualified name matches no table here, so no rows come back and Scalar gives
        // null.
        Assert.Null(Scalar(connection, "EXEC sp_fkeys 'dbo.SYS_LOG'"));
        // PK_SYS_LOG, with one underscore, names no constraint of the staging table, so dropping
        // it fails; only PK__SYS_LOG works.
        Assert.Throws<SqlException>(() => Run(connection, "alter table [dbo].[_SYS_LOG] drop constraint [PK_SYS_LOG]"));
        Run(connection, "\r\nalter table [dbo].[_SYS_LOG] drop constraint [PK__SYS_LOG]");
        Run(connection, "\r\ndrop table [dbo].[_SYS_LOG]");
        Assert.Equal(0, Scalar(connection, "select count(*) from sys.tables where name='_SYS_LOG' and schema_id = SCHEMA_ID('dbo')"));
    }
}
