/*
 * Serves as a SQL Server Entity Framework context base that takes its connection from constructor
 * arguments or the shared data repository and stamps audit columns on save. Constructors only
 * store flags, an optional identity service and an optional connection string; OnConfiguring reads
 * them later and then calls CustomizeConfiguration to add the repository connection, compatibility
 * level and proxy setting. Every SaveChanges overload runs SetBaseValues first, so added and
 * modified entries get one UTC time and the login user ID. RawSqlQuery and HasChanges give raw
 * reads and a pending-change check on the same context.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

[IsScriptRelevant]
public class DynamicEntityBase: DbContext
{
    /// <summary>
    /// Null when an obsolete constructor was used; SetBaseValues then stamps no audit columns.
    /// </summary>
    private readonly IIdentityService? _identityService;
    private readonly bool _setDatabase;
    /// <summary>
    /// Read only by CustomizeConfiguration, where it switches off lazy-loading proxies.
    /// </summary>
    private readonly bool _disableProxies;

    /// <summary>
    /// Property names SetBaseValues fills: REC_* on added entries, CHG_* on modified ones.
    /// </summary>
    private const string RecDateName="REC_DATE";
    private const string RecUserName="REC_USER";
    private const string ChgDateName="CHG_DATE";
    private const string ChgUserName="CHG_USER";

    /// <summary>
    /// Stays null unless a constructor sets it; the overloads taking only setDatabase (with or
    /// without the identity service) fill it from the repository's current database when
    /// setDatabase is true.
    /// </summary>
    private string? _connectionString { get; set; }

    [Obsolete("use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE")]
    public DynamicEntityBase(bool setDatabase)
    {
        _setDatabase = setDatabase;

        if (setDatabase)
        {
            _connectionString = DataRepository.Provider.CurrentDatabase.ConnectionString;
        }
        OnCreated();
    }

    [Obsolete("use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE")]
    public DynamicEntityBase(bool setDatabase, bool disableProxiesAndChangetracking)
    {
        _disableProxies = disableProxiesAndChangetracking;

        _setDatabase = setDatabase;
        OnCreated();
    }

    [Obsolete("use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE")]
    public DynamicEntityBase(bool setDatabase, string connectionstring)
    {
        _setDatabase = setDatabase;
        _connectionString = connectionstring;
        OnCreated();
    }
    [Obsolete("use overload with identityService as first parameter to enable automatic filling of REC_USER, CHG_USR, REC_DATE and CHG_DATE")]
    public DynamicEntityBase(bool setDatabase, bool disableProxiesAndChangeTracking, string connectionString)
    {
        _disableProxies = disableProxiesAndChangeTracking;

        _setDatabase = setDatabase;
        _connectionString = connectionString;
        OnCreated();
    }

    public DynamicEntityBase(IIdentityService identityService, bool setDatabase)
    {
        _identityService = identityService;
        _setDatabase = setDatabase;

        if (setDatabase)
        {
            _connectionString = DataRepository.Provider.CurrentDatabase.ConnectionString;
        }
        OnCreated();
    }

    public DynamicEntityBase(IIdentityService identityService, bool setDatabase, bool disableProxiesAndChangetracking)
    {
        _identityService = identityService;
        _disableProxies = disableProxiesAndChangetracking;

        _setDatabase = setDatabase;
        OnCreated();
    }

    public DynamicEntityBase(IIdentityService identityService, bool setDatabase, string connectionstring)
    {
        _identityService = identityService;
        _setDatabase = setDatabase;
        _connectionString = connectionstring;
        OnCreated();
    }

    public DynamicEntityBase(IIdentityService identityService, bool setDatabase, bool disableProxiesAndChangeTracking, string connectionString)
    {
        _identityService = identityService;
        _disableProxies = disableProxiesAndChangeTracking;

        _setDatabase = setDatabase;
        _connectionString = connectionString;
        OnCreated();
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // && binds tighter than ||, so the context counts as configured if options already carry a
        // relational connection string or connection, or if any extension besides the relational
        // and core ones is present.
        bool alreadyconfigured = optionsBuilder.IsConfigured
               && optionsBuilder.Options.Extensions.OfType<RelationalOptionsExtension>().Any(ext => !string.IsNullOrEmpty(ext.ConnectionString) || ext.Connection != null) ||
               optionsBuilder.Options.Extensions.Any(ext => !(ext is RelationalOptionsExtension) && !(ext is CoreOptionsExtension));

        if (!alreadyconfigured)
        {
            optionsBuilder.UseSqlServer(_connectionString);
        }

        // Runs even when configuration was already present, so the repository connection and proxy
        // setting are applied last; a second UseSqlServer call updates the same SQL Server
        // options.
        CustomizeConfiguration(ref optionsBuilder);
        base.OnConfiguring(optionsBuilder);
    }

    /// <summary>
    /// Executes the query text on the context's own connection and calls map once per row while the
    /// reader sits on it; no rows yield an empty list.
    /// </summary>
    public List<T> RawSqlQuery<T>(string query, Func<DbDataReader, T> map)
    {
        using (DbCommand command = Database.GetDbConnection().CreateCommand())
        {
            command.CommandText = query;
            command.CommandType = CommandType.Text;

            Database.OpenConnection();

            using (DbDataReader result = command.ExecuteReader())
            {
                var entities = new List<T>();

                while (result.Read())
                {
                    // map must copy values out of the reader, since the reader is disposed when
                    // the method returns.
                    entities.Add(map(result));
                }

                return entities;
            }
        }
    }

    public void CustomizeConfiguration(ref DbContextOptionsBuilder optionsBuilder)
    {
        // Needs a non-null repository connection string, and AppSettings.SqlCompatibilityLevel
        // must hold a value or .Value throws.
        if (_setDatabase && DataRepository.Provider.ConnectionString != null)
            optionsBuilder.UseSqlServer(DataRepository.Provider.ConnectionString, builder =>
            {
                builder.UseCompatibilityLevel(AppSettings.SqlCompatibilityLevel.Value);
            });

        if (_disableProxies)
        {
            optionsBuilder.UseLazyLoadingProxies(false);
        }
    }

    public override int SaveChanges()
    {
        // Audit values must be on the tracked entries before the base save builds its commands.
        SetBaseValues();
        return base.SaveChanges();
    }

    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        SetBaseValues();
        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    public override Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
    {
        SetBaseValues();
        return base.SaveChangesAsync(cancellationToken);
    }

    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        SetBaseValues();
        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }

    private void SetBaseValues()
    {
        // One timestamp for the whole save, so every entry stamped in this call gets the same
        // date.
        var now = DateTime.UtcNow;
        // Null when there is no identity service or no logged-in user; both blocks below then do
        // nothing, so no dates are stamped either.
        var loginUserID = _identityService?.LoginUserID;

        // set rec date and user
        if (loginUserID != null)
        {
            // Property names are matched case-insensitively, so "rec_date" also counts, and the
            // value is then set on the matched property.
            ChangeTracker.Entries().Where(e => e.State == EntityState.Added).ToList().ForEach(entry =>
            {
                // An added entity with Rec_Date and REC_USER properties gets both; one with only
                // REC_DATE gets just the date, and other properties stay as they were.
                if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecDateName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    entry.Properties.First(item => item.Metadata.Name.Equals(RecDateName, StringComparison.InvariantCultureIgnoreCase)).CurrentValue = now;
                }
                if (entry.Properties.Any(item => item.Metadata.Name.Equals(RecUserName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    entry.Properties.First(item => item.Metadata.Name.Equals(RecUserName, StringComparison.InvariantCultureIgnoreCase)).CurrentValue = loginUserID;
                }
            });
        }

        // set chg date and user
        if (loginUserID != null)
        {
            // Entries() detects changes first when automatic detection is on, so entities edited
            // in place show up here as Modified; Deleted and Unchanged entries are left alone.
            ChangeTracker.Entries().Where(e => e.State == EntityState.Modified).ToList().ForEach(entry =>
            {
                if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgDateName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    entry.Properties.First(item => item.Metadata.Name.Equals(ChgDateName, StringComparison.InvariantCultureIgnoreCase)).CurrentValue = now;
                }
                if (entry.Properties.Any(item => item.Metadata.Name.Equals(ChgUserName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    // Writing a differing value marks that property modified, so it joins the
                    // UPDATE.
                    entry.Properties.First(item => item.Metadata.Name.Equals(ChgUserName, StringComparison.InvariantCultureIgnoreCase)).CurrentValue = loginUserID;
                }
            });
        }
    }

    public void CustomizeMapping(ref ModelBuilder modelBuilder)
    {
    }
    
    /// <summary>
    /// True when any tracked entry is Added, Modified or Deleted; Unchanged and Detached entries do
    /// not count, and an empty tracker gives false.
    /// </summary>
    public bool HasChanges()
    {
        return ChangeTracker.Entries().Any(e =>
                                     e.State == EntityState.Added ||
                                     e.State == EntityState.Modified ||
                                     e.State == EntityState.Deleted
                                    );
    }

    /// <summary>
    /// Called as the last step of every constructor; its body is empty and it is not virtual.
    /// </summary>
    public void OnCreated()
    {
    }
}
