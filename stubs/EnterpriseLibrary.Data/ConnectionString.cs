// Stand-in for Enterprise Library's ConnectionString: a connection string carried as a value.
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public class ConnectionString
    {
        private readonly string _connectionString;

        public ConnectionString(string connectionString)
        {
            _connectionString = connectionString;
        }

        public override string ToString() => _connectionString;
    }
}
