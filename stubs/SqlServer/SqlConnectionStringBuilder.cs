// Stand-in for SqlClient's SqlConnectionStringBuilder: reads and writes the SQL Server keywords the code uses.
// No server is contacted; SqlConnection maps Initial Catalog to a SQLite file.
using System.Data.Common;

namespace Microsoft.Data.SqlClient
{
    public class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        private static readonly Dictionary<string, string> Synonyms = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Data Source"] = "Data Source", ["Server"] = "Data Source", ["Address"] = "Data Source", ["Addr"] = "Data Source",
            ["Network Address"] = "Data Source",
            ["Initial Catalog"] = "Initial Catalog", ["Database"] = "Initial Catalog",
            ["Integrated Security"] = "Integrated Security", ["Trusted_Connection"] = "Integrated Security",
            ["User ID"] = "User ID", ["UID"] = "User ID", ["User"] = "User ID",
            ["Password"] = "Password", ["PWD"] = "Password",
            ["Connect Timeout"] = "Connect Timeout", ["Connection Timeout"] = "Connect Timeout", ["Timeout"] = "Connect Timeout",
        };

        public SqlConnectionStringBuilder() { }

        public SqlConnectionStringBuilder(string connectionString) => ConnectionString = connectionString;

        public override object this[string keyword]
        {
            get => TryGetValue(keyword, out var value) ? value : null;
            // Any keyword outside the synonym list is stored as it is, and reading a keyword that
            // was never set gives null. SqlClient's builder instead throws ArgumentException for a
            // keyword it does not support, and it returns the default value for a supported
            // keyword that was never set.
            set => base[Synonyms.TryGetValue(keyword, out var name) ? name : keyword] = value;
        }

        public override bool TryGetValue(string keyword, out object value)
            => base.TryGetValue(Synonyms.TryGetValue(keyword, out var name) ? name : keyword, out value);

        public override bool ContainsKey(string keyword) => base.ContainsKey(Synonyms.TryGetValue(keyword, out var name) ? name : keyword);

        public override bool Remove(string keyword) => base.Remove(Synonyms.TryGetValue(keyword, out var name) ? name : keyword);

        public string DataSource { get => Get("Data Source"); set => Set("Data Source", value); }

        public string InitialCatalog { get => Get("Initial Catalog"); set => Set("Initial Catalog", value); }

        public string UserID { get => Get("User ID"); set => Set("User ID", value); }

        public string Password { get => Get("Password"); set => Set("Password", value); }

        public bool IntegratedSecurity
        {
            get
            {
                var value = Get("Integrated Security");
                return value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("sspi", StringComparison.OrdinalIgnoreCase)
                       || value.Equals("yes", StringComparison.OrdinalIgnoreCase);
            }
            set => this["Integrated Security"] = value;
        }

        public int ConnectTimeout
        {
            get => int.TryParse(Get("Connect Timeout"), out var seconds) ? seconds : 15;
            set => this["Connect Timeout"] = value;
        }

        private string Get(string keyword) => TryGetValue(keyword, out var value) ? Convert.ToString(value) : string.Empty;

        private void Set(string keyword, string value)
        {
            if (value == null) Remove(keyword);
            else this[keyword] = value;
        }
    }
}

namespace System.Data.SqlClient
{
    // Stand-in for the older System.Data.SqlClient builder, the same keywords.
    public class SqlConnectionStringBuilder : Microsoft.Data.SqlClient.SqlConnectionStringBuilder
    {
        public SqlConnectionStringBuilder() { }

        public SqlConnectionStringBuilder(string connectionString) : base(connectionString) { }
    }
}
