// Stand-in for Enterprise Library's SqlDatabase: a Database on Microsoft.Data.SqlClient connections.
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString)
        {
        }

        public override DbConnection CreateConnection() => new SqlConnection(ConnectionString);

        // SQL Server parameter names begin with '@'.
        protected override string BuildParameterName(string name)
            => string.IsNullOrEmpty(name) || name[0] == '@' ? name : "@" + name;
    }
}
