/*
 * Splits a SQL script into batches at GO lines and runs each batch in order through the provider's
 * ExecuteNonQuery, since GO is a client-side separator that the server does not accept.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public class SqlScriptExecuter
{
    public bool ExecuteScript(SqlLeegooBuilderProvider provider, string sql)
    {
        List<string> statements = new List<string>();
        // Splits only on Environment.NewLine, so the script's line breaks must use it for GO lines
        // to be found.
        var lines = sql.Split(new[]{Environment.NewLine},StringSplitOptions.None);
        var currentStatement = string.Empty;
        foreach (var line in lines)
        {
            // Any line that begins with GO, in any case, ends a batch. Text after the last GO is
            // run as the final batch.
            if (line.StartsWith("GO", StringComparison.InvariantCultureIgnoreCase))
            {
                statements.Add(currentStatement);
                currentStatement = string.Empty;
            }
            else
            {
                // Each kept line is prefixed with a newline, so every batch begins with an empty
                // line.
                currentStatement += Environment.NewLine + line;
            }
        }
        // A script with no GO line is run whole, even when blank; after a final GO only non-blank
        // text adds a batch. Example: a script ending in GO and a newline leaves just a newline,
        // which is not run.
        if (statements.Count == 0 || !string.IsNullOrWhiteSpace(currentStatement))
        {
            statements.Add(currentStatement);
        }
        try
        {
            // Batches run in order; an exception from any batch stops the rest and reaches the
            // caller.
            statements.ForEach(statement =>
            {
                provider.ExecuteNonQuery(System.Data.CommandType.Text, statement);
            });
            return true;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
