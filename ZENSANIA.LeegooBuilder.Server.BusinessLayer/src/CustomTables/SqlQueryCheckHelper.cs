/*
 * Decides whether ad hoc SQL counts as read-only, accepting one statement that starts with SELECT
 * and holds none of the listed command keywords.
 */
using System;
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables
{
    internal static class SqlQueryCheckHelper
    {
        public static bool IsSelectOnlyQuery(string sql)
        {
            // Literals, quoted names and comments are blanked first, so only the statement's own words are checked.
            string trimmed = Regex.Replace(sql, @"'(?:[^']|'')*'|\[[^\]]*\]|""[^""]*""|--[^\r\n]*|/\*.*?\*/", " ", RegexOptions.Singleline).Trim();
            if (trimmed.EndsWith(";"))
                trimmed = trimmed.Substring(0, trimmed.Length - 1);
            // After one trailing semicolon is dropped, any other marks a batch: "SELECT 1; DROP T"
            // fails.
            if (trimmed.Contains(";"))
                return false;
            if (Regex.IsMatch(trimmed, @"\b(INSERT|UPDATE|DELETE|MERGE|DROP|ALTER|CREATE|TRUNCATE|EXEC|EXECUTE|GRANT|REVOKE|DENY|INTO)\b", RegexOptions.IgnoreCase))
                return false;
            // Queries starting with WITH are rejected here.
            return trimmed.StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
