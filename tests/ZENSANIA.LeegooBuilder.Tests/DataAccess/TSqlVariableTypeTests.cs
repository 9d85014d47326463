/*
 * Checks how values keep their SQL Server types through variables, SELECT INTO and ExecuteScalar,
 * and how ISNULL over text compares and sorts without regard to case. Command builds parameterized
 * commands that the caller disposes. The first test runs two commands on one connection and relies
 * on the temp table surviving between them.
 */
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// Values as SQL Server types and compares them: a variable selected as a column, the text an ISNULL gives.
public class TSqlVariableTypeTests
{
    private static SqlCommand Command(SqlConnection connection, string sql, params (string Name, object Value)[] parameters)
    {
        var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        return command;
    }

    [Fact]
    public void A_selected_variable_comes_back_in_its_declared_type_also_through_SELECT_INTO_and_as_the_batch_scalar()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        var id = Guid.NewGuid();
        using var command = Command(connection, @"
DECLARE @g uniqueidentifier = @id, @b bit = 1, @d datetime = '2024-05-01 10:30:00', @m decimal(10,2) = 2.5, @n bigint = 3
SELECT @g AS G, @b, @d, @m, @n, @id
SELECT @g AS G INTO #copy
SELECT G FROM #copy", ("@id", id));
        using var reader = command.ExecuteReader();

        Assert.True(reader.Read());
        Assert.Equal("G", reader.GetName(0));
        // Each variable comes back in its declared type: bit as bool, bigint as long, decimal as
        // decimal. Unnamed columns are accepted, and the first keeps the alias G.
        Assert.Equal(new object[] { id, true, new DateTime(2024, 5, 1, 10, 30, 0), 2.5m, 3L, id }, Enumerable.Range(0, 6).Select(reader.GetValue));
        Assert.True(reader.NextResult() && reader.Read());
        Assert.Equal(id, reader.GetGuid(0));
        // The reader must be closed before another command runs on this connection.
        reader.Close();

        using var count = Command(connection, "DECLARE @count int; SELECT @count = COUNT(*) FROM #copy; SELECT @count AS X");
        // #copy still exists in the session, so COUNT gives 1; the assignment SELECT returns no
        // set, so the scalar comes from SELECT @count.
        Assert.Equal(1, (int)count.ExecuteScalar());
    }

    [Fact]
    public void ISNULL_of_a_text_column_compares_and_sorts_case_insensitively_and_leaves_numbers_as_numbers()
    {
        using var database = new TestDatabase();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = Command(connection, @"
CREATE TABLE #n (Name nvarchar(20), Number int)
INSERT INTO #n VALUES ('Beta', 2), (NULL, NULL), ('alpha', 10)
SELECT COUNT(*) FROM #n WHERE ISNULL(Name, '') = @name
SELECT ISNULL(Name, '') FROM #n ORDER BY ISNULL(Name, '')
SELECT SUM(ISNULL(Number, 0)) FROM #n WHERE ISNULL(Number, 0) < 9 ORDER BY 1", ("@name", "BETA"));
        using var reader = command.ExecuteReader();

        Assert.True(reader.Read());
        // 'BETA' matches 'Beta' when case is ignored, which gives a count of 1.
        Assert.Equal(1, reader.GetInt32(0));
        reader.NextResult();
        var names = new List<string>();
        while (reader.Read()) names.Add(reader.GetString(0));
        // The NULL becomes '' and sorts first, and alpha precedes Beta because case is ignored.
        Assert.Equal(new[] { "", "alpha", "Beta" }, names);
        Assert.True(reader.NextResult() && reader.Read());
        // Only 2 and the NULL counted as 0 are below 9, so the sum is 2 and stays an int.
        Assert.Equal(2, reader.GetInt32(0));
    }
}
