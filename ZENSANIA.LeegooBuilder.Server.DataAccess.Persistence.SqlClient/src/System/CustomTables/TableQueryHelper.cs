/*
 * Turns a TableQuery into a single select over its table. It adds distinct on request, a top limit
 * when nothing is skipped, the filter string as the where clause, and offset/fetch paging when
 * Skip is set. A query without a table yields a constant one-row select.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomTables
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Data.Common;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Linq.Expressions;
    using global::System.Text;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

    public static class TableQueryHelper
    {
        public static string BuildSql(TableQuery query)
        {
            if (query.Table == null)
            {
                return "select 1"; // dummy SQL za kad nema nista za prikazat
            }

            return new SelectStatementBuilderHelper(query).BuildSql();
        }

        private class SelectStatementBuilderHelper
        {
            private TableQuery query;

            public SelectStatementBuilderHelper(TableQuery query)
            {
                this.query = query;
            }

            public string BuildSql()
            {
                return BuildSelectStatement(query);
            }

            public static string BuildSelectStatement(TableQuery query)
            {
                StringBuilder script = new StringBuilder();
                // Format slots 0, 2 and 1 place distinct, then top, then the table. For example,
                // Distinct true, Top 10 and Skip 0 give select distinct top 10 * from T. Top is
                // written here only when Skip is 0, because paged queries use fetch next instead.
                script.AppendFormat("select {0} {2} * from {1} \n", query.Distinct ? "distinct" : "", query.Table.TableName, query.Top > 0 && query.Skip == 0 ? string.Format("top {0}", query.Top) : "");

                if (!string.IsNullOrEmpty(query.FilterString))
                {
                    script.AppendFormat("where {0} \n", query.FilterString);
                }

                // For example, Skip 20 with Top 10 appends offset 20 rows fetch next 10 rows only.
                // Skip 20 with Top 0 appends offset 20 rows, which returns all remaining rows.
                if (query.Skip > 0)
                {
                    if (query.Top > 0)
                    {
                        script.AppendFormat("offset {0} rows fetch next {1} rows only \n", query.Skip, query.Top);
                    }
                    else
                    {
                        script.AppendFormat("offset {0} rows \n", query.Skip);
                    }
                }

                return script.ToString();
            }
        }
    }
}
