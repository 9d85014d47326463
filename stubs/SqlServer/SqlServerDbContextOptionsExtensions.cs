// Stand-in for EF Core's SQL Server provider entry point: UseSqlServer hands the context to the SQLite
// provider on a SqlConnection, so EF's own and raw SQL both go through SqlCommand and TSqlRewriter.
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerDbContextOptionsExtensions
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString,
            Action<SqlServerDbContextOptionsBuilder> sqlServerOptionsAction = null)
            => optionsBuilder.UseSqlite(new SqlConnection(connectionString), contextOwnsConnection: true,
                sqlite => sqlServerOptionsAction?.Invoke(new SqlServerDbContextOptionsBuilder(sqlite)));

        public static DbContextOptionsBuilder<TContext> UseSqlServer<TContext>(this DbContextOptionsBuilder<TContext> optionsBuilder,
            string connectionString, Action<SqlServerDbContextOptionsBuilder> sqlServerOptionsAction = null)
            where TContext : DbContext
            => (DbContextOptionsBuilder<TContext>)UseSqlServer((DbContextOptionsBuilder)optionsBuilder, connectionString, sqlServerOptionsAction);
    }
}

namespace Microsoft.EntityFrameworkCore.Infrastructure
{
    public class SqlServerDbContextOptionsBuilder
    {
        private readonly SqliteDbContextOptionsBuilder _sqlite;

        public SqlServerDbContextOptionsBuilder(SqliteDbContextOptionsBuilder sqlite) => _sqlite = sqlite;

        /// <summary>The level SQL Server's query translation would target; SQLite has one dialect, so it is only kept.</summary>
        public int? CompatibilityLevel { get; private set; }

        public SqlServerDbContextOptionsBuilder UseCompatibilityLevel(int compatibilityLevel)
        {
            CompatibilityLevel = compatibilityLevel;
            return this;
        }

        public SqlServerDbContextOptionsBuilder CommandTimeout(int? commandTimeout)
        {
            _sqlite.CommandTimeout(commandTimeout);
            return this;
        }
    }
}
