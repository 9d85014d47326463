/*
 * Formats database structure differences as plain text for a protocol.
 */
using System.Collections.Generic;
using System.Text;
using ZENSANIA.SqlDataStructureHelper.Model;

namespace ZENSANIA.SqlDataStructureHelper.Helpers
{
    public static class DatabaseStructureDifferencesHelper
    {
        /// <summary>A plain text protocol, one line per difference.</summary>
        public static string GenerateProtocol(IEnumerable<DatabaseStructureDifference> differences)
        {
            var protocol = new StringBuilder();
            // A null sequence is treated as empty.
            foreach (var difference in differences ?? new List<DatabaseStructureDifference>())
            {
                // Each line reads type: table[.column][ expected X][ current Y], e.g.
                // "ChangedColumn: ORDERS.NAME expected nvarchar(50) NULL current nvarchar(20)
                // NULL".
                protocol.Append(difference.DifferenceType).Append(": ").Append(difference.TableName);
                if (difference.ColumnName != null)
                    protocol.Append('.').Append(difference.ColumnName);
                if (difference.Expected != null)
                    protocol.Append(" expected ").Append(difference.Expected);
                if (difference.Current != null)
                    protocol.Append(" current ").Append(difference.Current);
                protocol.AppendLine();
            }
            // With nothing appended, the text is "No differences" plus a newline, so the result is
            // never empty.
            return protocol.Length == 0 ? "No differences" + System.Environment.NewLine : protocol.ToString();
        }
    }
}
