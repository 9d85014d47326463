/*
 * Sends multi-statement T-SQL batches to a fresh TestDatabase and checks each result set they
 * produce. The batches cover control flow, cursors over temp tables and table variables, dynamic
 * SQL, joined updates and deletes, string aggregation and TRY/CATCH. Read collects every result
 * set of a batch in order, so assertions index first by set, then by row and column.
 */
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;

// Procedural T-SQL batches as the repositories send them, run by the stand-in: each construct once.
public class TSqlBatchTests
{
    /// <summary>
    /// Keeps empty result sets as well; the do-while reads the first set before NextResult moves
    /// on, and stops when no set remains.
    /// </summary>
    private static List<List<object[]>> Read(TestDatabase database, string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        using var reader = command.ExecuteReader();
        var sets = new List<List<object[]>>();
        do
        {
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            sets.Add(rows);
        } while (reader.NextResult());
        return sets;
    }

    [Fact]
    public void Variables_IF_ELSE_WHILE_BREAK_and_ROWCOUNT_steer_the_batch_and_each_SELECT_is_a_result_set()
    {
        using var database = new TestDatabase();
        var sets = Read(database, @"
DECLARE @i int = 0, @text nvarchar(50)
WHILE @i < 10
BEGIN
    SET @i = @i + 1
    IF @i = 3 BREAK
END
SELECT @text = 'count ' + CAST(@i AS nvarchar(10))
SELECT @i AS I, @text AS Text
IF @i > 5 SELECT 'many' ELSE SELECT 'few'
SELECT @@ROWCOUNT
RETURN
SELECT 'not reached'");

        // SELECT @text = … assigns without returning rows, and RETURN ends the batch before 'not
        // reached', so there are three sets. The loop breaks at i = 3; 3 is not above 5, which
        // gives 'few'; and @@ROWCOUNT is 1 from that one-row SELECT.
        Assert.Equal(3, sets.Count);
        Assert.Equal(new object[] { 3, "count 3" }, sets[0][0]);
        Assert.Equal("few", sets[1][0][0]);
        Assert.Equal(1, sets[2][0][0]);
    }

    [Fact]
    public void A_cursor_walks_a_temp_table_with_an_IDENTITY_column_and_SELECT_INTO_and_OUTPUT_INTO_a_table_variable_take_its_rows()
    {
        using var database = new TestDatabase();
        var sets = Read(database, @"
IF OBJECT_ID('tempdb..#names') IS NOT NULL DROP TABLE #names
CREATE TABLE #names (Number int NOT NULL IDENTITY(1,1), Name nvarchar(20))
INSERT INTO #names (Name) VALUES ('a')
INSERT INTO #names (Name) VALUES ('b')
DECLARE @all nvarchar(100) = '', @name nvarchar(20)
DECLARE @t TABLE (Name nvarchar(20))
DECLARE c CURSOR FOR SELECT Name FROM #names ORDER BY Number DESC
OPEN c
FETCH NEXT FROM c INTO @name
WHILE @@FETCH_STATUS = 0
BEGIN
    SET @all = @all + @name
    INSERT INTO #names (Name) OUTPUT inserted.Name INTO @t VALUES (@name)
    FETCH NEXT FROM c INTO @name
END
CLOSE c
DEALLOCATE c
SELECT Number, Name INTO #copy FROM #names WHERE Name = 'b'

SELECT @all, (SELECT COUNT(*) FROM @t), (SELECT MAX(Number) FROM #names)
SELECT Number, Name FROM #copy
DROP TABLE #names");

        // The cursor reads b, then a, by Number DESC, so @all is 'ba'. Each fetch inserts its name
        // again as Numbers 3 and 4, and OUTPUT puts both rows into @t.
        Assert.Equal(new object[] { "ba", 2, 4 }, sets[0][0]);
        // #copy holds the two 'b' rows, Numbers 2 and 3, and the first row read is expected to be
        // 2.
        Assert.Equal(new object[] { 2, "b" }, sets[1][0]);
    }

    [Fact]
    public void EXEC_of_a_built_text_and_sp_executesql_with_an_OUTPUT_parameter_run_dynamic_SQL()
    {
        using var database = new TestDatabase();
        var sets = Read(database, @"
DECLARE @sql nvarchar(200) = 'SELECT ' + '''dynamic'''
EXEC(@sql)
DECLARE @result int
EXEC sp_executesql N'SET @out = @in * 2', N'@in int, @out int OUTPUT', @in = 21, @out = @result OUTPUT
SELECT @result");

        // EXEC of the built text gives the first set; sp_executesql returns 21 * 2 = 42 through
        // @out into @result without producing a set of its own.
        Assert.Equal("dynamic", sets[0][0][0]);
        Assert.Equal(42, sets[1][0][0]);
    }

    [Fact]
    public void Joined_UPDATE_and_DELETE_FOR_XML_PATH_a_bare_ON_column_ALTER_TABLE_ADD_of_two_columns_and_TRY_CATCH_run_as_on_SQL_Server()
    {
        using var database = new TestDatabase();
        var sets = Read(database, @"
CREATE TABLE #a (Id int, Name nvarchar(20))
CREATE TABLE #b (Ref int, Text nvarchar(20), Keep int)
CREATE TABLE #c (Ref int, Keep int)
INSERT INTO #a VALUES (1, 'one'), (2, 'two'), (3, 'three')
INSERT INTO #b VALUES (1, 'eins', 1), (2, 'zwei', 0)
INSERT INTO #c VALUES (1, 1), (2, 1), (3, 1)
UPDATE a SET a.Name = b.Text FROM #a a, #b b WHERE b.Ref = a.Id
DELETE a FROM #a a JOIN #b b ON b.Ref = a.Id AND Keep = 0 JOIN #c c ON c.Ref = a.Id
ALTER TABLE #a ADD Extra1 int DEFAULT 5, Extra2 int
BEGIN TRY
    INSERT INTO #missing VALUES (1)
END TRY
BEGIN CATCH
    INSERT INTO #a (Id, Name) VALUES (9, 'caught')
END CATCH
SELECT stuff((SELECT ',' + Name FROM #a ORDER BY Id FOR XML PATH('')), 1, 1, ''), MAX(Extra1) FROM #a");

        // The update renames Ids 1 and 2 to eins and zwei. The bare Keep in the first ON can only
        // be #b's, since #c joins later, so Id 2, with Keep 0, is deleted. The failing insert
        // lands in CATCH, which adds 9 with Extra1 defaulting to 5, and STUFF drops the leading
        // comma of ',eins,three,caught'.
        Assert.Equal(new object[] { "eins,three,caught", 5 }, sets[0][0]);
    }
}
