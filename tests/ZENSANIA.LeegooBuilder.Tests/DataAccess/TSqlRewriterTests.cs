/*
 * Checks single T-SQL constructs against a fresh TestDatabase: XML shredding, FOR XML AUTO, GUID
 * literals, index DDL with its options, catalog metadata, and a command after its transaction
 * commits. Most tests seed rows with database.Execute and read the first result set through Query;
 * the last test works on one connection directly.
 */
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// T-SQL constructs the stand-in runs as SQL Server would, each once, on a fresh database file.
public class TSqlRewriterTests
{
    /// <summary>
    /// Reads only the first result set, each row as an object array in column order.
    /// </summary>
    private static List<object[]> Query(TestDatabase database, string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        using var reader = command.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    [Fact]
    public void Xml_nodes_give_one_row_per_element_or_attribute_and_value_reads_it_typed()
    {
        using var database = new TestDatabase();
        var (a, b) = (Guid.NewGuid(), Guid.NewGuid());

        // The parameter holds two Values elements without a shared root; nodes('/Values') yields
        // one row per element, and Value[1] picks its single child. The OPTIMIZE FOR hint must be
        // accepted.
        var elements = Query(database, "SELECT [R].[nref].value('Value[1]', 'uniqueidentifier') ID FROM @x.nodes('/Values') AS R(nref) OPTION (OPTIMIZE FOR (@x = NULL))",
            ("@x", $"<Values><Value>{a}</Value></Values><Values><Value>{b}</Value></Values>"));
        var attributes = Query(database, "SELECT x.v.value('.', 'int') FROM @x.nodes('vs/v/@a') AS x(v)", ("@x", "<vs><v a=\"7\"/><v a=\"8\"/></vs>"));

        // The value arrives as a string and is parsed before the comparison.
        Assert.Equal(new[] { a, b }, elements.Select(row => Guid.Parse((string)row[0])));
        // The @a path yields one row per attribute, each read as an int: 7 and 8.
        Assert.Equal(new object[] { 7, 8 }, attributes.Select(row => row[0]));
    }

    [Fact]
    public void For_xml_auto_writes_one_element_per_row_under_its_root_and_nothing_without_rows()
    {
        using var database = new TestDatabase();
        database.Execute("INSERT INTO STAMM_FIRMA (STAMM_FIRMA_ID, FIRMAID, NAME1) VALUES (@a, 'C-1', 'A & B'), (@b, 'C-2', NULL)",
            ("@a", new Guid("00000000-0000-0000-0000-000000000001")), ("@b", new Guid("00000000-0000-0000-0000-000000000002")));

        // AUTO names each element after the alias f and each attribute after its column alias, so
        // FIRMAID becomes n.
        var xml = Query(database, "SELECT (SELECT FIRMAID AS n, f.NAME1 FROM STAMM_FIRMA f FOR XML AUTO, ROOT('fs'))");
        var none = Query(database, "SELECT (SELECT FIRMAID FROM STAMM_FIRMA f WHERE 1 = 0 FOR XML AUTO, ROOT('fs'))");

        // The ampersand is escaped, and the NULL NAME1 of the second row leaves its attribute out.
        Assert.Equal("<fs><f n=\"C-1\" NAME1=\"A &amp; B\"/><f n=\"C-2\"/></fs>", Assert.Single(xml)[0]);
        // With no rows, not even the ROOT element is written, and the subquery yields NULL.
        Assert.Equal(DBNull.Value, Assert.Single(none)[0]);
    }

    [Fact]
    public void A_braced_or_lower_case_guid_literal_matches_the_stored_uniqueidentifier()
    {
        using var database = new TestDatabase();
        var id = Guid.NewGuid();
        database.Execute("INSERT INTO STAMM_FIRMA (STAMM_FIRMA_ID, FIRMAID) VALUES (@id, 'C-1')", ("@id", id));

        // The doubled braces in the interpolated string produce a literal wrapped in braces; the
        // plain form uses Guid's lower-case text.
        Assert.Single(Query(database, $"SELECT FIRMAID FROM STAMM_FIRMA WHERE STAMM_FIRMA_ID = '{{{id}}}'"));
        Assert.Single(Query(database, $"SELECT FIRMAID FROM STAMM_FIRMA WHERE STAMM_FIRMA_ID = '{id}'"));
    }

    [Fact]
    public void Clustered_keys_filegroups_added_defaults_and_index_options_are_accepted_and_drop_existing_replaces_the_index()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE [dbo].[Z_T]([ID] [int] NOT NULL, [N] nvarchar(10), CONSTRAINT [PK_Z_T] PRIMARY KEY CLUSTERED ([ID] ASC)) ON [PRIMARY]");
        database.Execute("ALTER TABLE [dbo].[Z_T] ADD  CONSTRAINT [DF_Z_T_N]  DEFAULT ('x') FOR [N]");
        database.Execute("CREATE NONCLUSTERED INDEX [IX_Z_T] ON [dbo].[Z_T] ([N] ASC) WITH (PAD_INDEX = OFF, DROP_EXISTING = OFF) ON [PRIMARY]");
        // DROP_EXISTING = ON replaces the index of the same name, so one row remains, and it is
        // the later, unique one.
        database.Execute("CREATE UNIQUE NONCLUSTERED INDEX [IX_Z_T] ON [dbo].[Z_T] ([N] DESC) WITH (PAD_INDEX = OFF, DROP_EXISTING = ON) ON [PRIMARY]");

        var unique = Query(database, "SELECT is_unique FROM sys.indexes WHERE name = 'IX_Z_T'");
        Assert.Equal(true, Assert.Single(unique)[0]);
    }

    [Fact]
    public void Columnproperty_tells_an_identity_column_and_the_index_stats_list_every_index_unfragmented()
    {
        using var database = new TestDatabase();
        database.Execute("CREATE TABLE Z_T (ID INTEGER PRIMARY KEY, N nvarchar(10))");
        database.Execute("CREATE INDEX IX_Z_T ON Z_T (N)");

        var identity = Query(database, "SELECT COLUMNPROPERTY(OBJECT_ID('dbo.Z_T'), 'ID', 'IsIdentity'), COLUMNPROPERTY(OBJECT_ID('dbo.Z_T'), 'N', 'IsIdentity')");
        var stats = Query(database, "SELECT s.index_type_desc, s.avg_fragmentation_in_percent FROM sys.dm_db_index_physical_stats(DB_ID(), NULL, NULL, NULL, NULL) s JOIN sys.indexes i ON i.object_id = s.object_id AND i.index_id = s.index_id WHERE i.name = 'IX_Z_T'");

        // The test expects ID, declared INTEGER PRIMARY KEY, to report 1 and N to report 0.
        Assert.Equal(new object[] { 1, 0 }, Assert.Single(identity));
        // avg_fragmentation_in_percent comes back as a double, 0 for the new index.
        Assert.Equal(new object[] { "NONCLUSTERED INDEX", 0d }, Assert.Single(stats));
    }

    [Fact]
    public void A_command_leaves_off_its_transaction_once_committed()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand("SELECT COUNT(*) FROM STAMM_FIRMA", connection);
        using (var transaction = connection.BeginTransaction())
        {
            command.Transaction = transaction;
            command.ExecuteScalar();
            transaction.Commit();
        }

        // After Commit, the command reports no transaction and runs again on the same connection;
        // the empty table counts 0.
        Assert.Null(command.Transaction);
        Assert.Equal(0, command.ExecuteScalar());
    }
}
