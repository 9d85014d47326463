using Xunit;
using Xunit.Abstractions;
namespace ZENSANIA.LeegooBuilder.Tests.DataAccess;
public class ScratchI24
{
    [Fact]
    public void Rewrite()
    {
        var t = typeof(Microsoft.Data.SqlClient.SqlCommand).Assembly.GetType("Microsoft.Data.SqlClient.TSqlRewriter");
        var m = t.GetMethod("Rewrite", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        var sql = File.ReadAllText("/tmp/i24/in.sql");
        File.WriteAllText("/tmp/i24/out.sql", (string)m.Invoke(null, new object[] { sql }));
    }
}
