using System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables
{
    internal static class SqlQueryCheckHelper
    {
        public static bool IsSelectOnlyQuery(string sql)
        {
            return sql.TrimStart().StartsWith("SELECT", StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
