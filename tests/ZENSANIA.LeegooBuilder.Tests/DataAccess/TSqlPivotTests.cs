/*
 * Runs two batches on a fresh TestDatabase and checks the column names and rows of their first
 * result set. One builds a string by repeated variable assignment; the other uses PIVOT with AVG.
 * Read returns the names alongside the rows so the PIVOT test can check the columns it generates.
 */
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// PIVOT and the running-total SELECT @v = … of a batch, run by the stand-in as on SQL Server: each construct once.
public class TSqlPivotTests
{
    /// <summary>
    /// Reads only the first result set, since each batch ends in its one SELECT that returns rows.
    /// </summary>
    private static (string[] Names, List<object[]> Rows) Read(TestDatabase database, string sql)
    {
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        using var reader = command.ExecuteReader();
        var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var values = new object[reader.FieldCount];
            reader.GetValues(values);
            rows.Add(values);
        }

        return (names, rows);
    }

    [Fact]
    public void A_SELECT_assigning_a_variable_from_itself_adds_up_over_the_rows_in_their_order()
    {
        using var database = new TestDatabase();
        var (_, rows) = Read(database, @"
CREATE TABLE #codes (Code nvarchar(10), Posi int)
INSERT INTO #codes VALUES ('b', 2), ('c', 3), ('a', 1)
DECLARE @cols nvarchar(100)
SELECT @cols = isnull(@cols + ',', '') + '[' + Code + ']' FROM #codes WHERE Code <> 'c' ORDER BY Posi
SELECT @cols");

        // Rows run a, then b, by Posi, with c filtered out: the first pass gives isnull(NULL +
        // ',', '') + '[a]' = '[a]', the second '[a],' + '[b]'.
        Assert.Equal("[a],[b]", Assert.Single(rows)[0]);
    }

    [Fact]
    public void PIVOT_turns_the_listed_values_into_columns_grouped_by_the_other_columns_and_averages_integers_to_an_integer()
    {
        using var database = new TestDatabase();
        var (names, rows) = Read(database, @"
CREATE TABLE #marks (Id int, Name nvarchar(10), Lang nvarchar(10), Mark int)
INSERT INTO #marks VALUES (1, 'one', 'de', 1), (1, 'one', 'de', 2), (1, 'one', 'en', 0), (2, 'two', 'en', 1)
SELECT Name, [de], [en], [fr] FROM (SELECT Id, Name, Lang, Mark FROM #marks) p PIVOT (AVG(Mark) FOR Lang IN ([de], [en], [fr])) AS pvt ORDER BY pvt.Id");

        Assert.Equal(new[] { "Name", "de", "en", "fr" }, names);
        // one/de averages 1 and 2 as integers, (1 + 2) / 2 = 1; fr has no rows and gives NULL, as
        // does de for two.
        Assert.Equal(new object[] { "one", 1, 0, DBNull.Value }, rows[0]);
        Assert.Equal(new object[] { "two", DBNull.Value, 1, DBNull.Value }, rows[1]);
    }
}
