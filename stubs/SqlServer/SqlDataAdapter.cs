// Stand-in for SqlClient's SqlDataAdapter and SqlCommandBuilder: fill DataTables through SqlCommand;
// identifiers are quoted in T-SQL brackets (TSqlRewriter turns them into SQLite quotes).
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    public class SqlDataAdapter : DbDataAdapter
    {
        public SqlDataAdapter(SqlCommand selectCommand) => SelectCommand = selectCommand;

        public SqlDataAdapter(string selectCommandText, string selectConnectionString)
            => SelectCommand = new SqlCommand(selectCommandText, new SqlConnection(selectConnectionString));

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
            => SelectCommand = new SqlCommand(selectCommandText, selectConnection);

        public new SqlCommand SelectCommand
        {
            get => (SqlCommand)base.SelectCommand;
            set => base.SelectCommand = value;
        }
    }

    public sealed class SqlCommandBuilder : DbCommandBuilder
    {
        public SqlCommandBuilder()
        {
            QuotePrefix = "[";
            QuoteSuffix = "]";
        }

        public override string QuoteIdentifier(string unquotedIdentifier)
            => "[" + (unquotedIdentifier ?? throw new ArgumentNullException(nameof(unquotedIdentifier))).Replace("]", "]]") + "]";

        public override string UnquoteIdentifier(string quotedIdentifier)
        {
            if (quotedIdentifier == null) throw new ArgumentNullException(nameof(quotedIdentifier));
            return quotedIdentifier.Length >= 2 && quotedIdentifier[0] == '[' && quotedIdentifier[^1] == ']'
                ? quotedIdentifier.Substring(1, quotedIdentifier.Length - 2).Replace("]]", "]")
                : quotedIdentifier;
        }

        /// <summary>
        /// Empty here, so parameters stay as they were created; SqlClient's builder sets each
        /// parameter's SqlDbType from the schema row.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, System.Data.DataRow row, System.Data.StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) => "@p" + parameterOrdinal;
        protected override string GetParameterName(string parameterName) => "@" + parameterName;
        protected override string GetParameterPlaceholder(int parameterOrdinal) => "@p" + parameterOrdinal;
        /// <summary>
        /// Empty here, unlike SqlClient's builder, which subscribes to the adapter's RowUpdating
        /// event.
        /// </summary>
        protected override void SetRowUpdatingHandler(DbDataAdapter adapter) { }
    }
}
