// Stand-in for Z.EntityFramework.Extensions' bulk extension methods on DbContext, DbSet and IQueryable.
// The work is done through EF Core: the model gives tables, columns, keys and converters; one parameterized
// INSERT/UPDATE/DELETE per entity runs in the given (or an own) transaction, without tracking the entities.
using System.Data.Common;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore;
using Z.BulkOperations;

// In the global namespace, as callers use these methods without importing any namespace.
public static class BulkExtensions
{
    private enum Kind { Insert, Update, Delete }

    /// <summary>
    /// Only calls SaveChanges, so none of the library's own batched saving takes place.
    /// </summary>
    public static void BulkSaveChanges(this DbContext context) => context.SaveChanges();

    public static Task BulkSaveChangesAsync(this DbContext context, CancellationToken cancellationToken = default)
        => context.SaveChangesAsync(cancellationToken);

    /// <summary>
    /// Generated key values are not read back into the entities, whereas the library's BulkInsert
    /// sets them by default.
    /// </summary>
    public static void BulkInsert<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null) where T : class
        => Run(context, entities, Kind.Insert, Configure(options));

    public static void BulkUpdate<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null) where T : class
        => Run(context, entities, Kind.Update, Configure(options));

    public static void BulkDelete<T>(this DbContext context, IEnumerable<T> entities) where T : class
        => Run(context, entities, Kind.Delete, new BulkOperation<T>());

    public static Task BulkInsertAsync<T>(this DbSet<T> dbSet, IEnumerable<T> entities, BulkOperationOptions<T> options, CancellationToken cancellationToken = default) where T : class
        => RunAsync(ContextOf(dbSet), entities, Kind.Insert, options ?? new BulkOperationOptions<T>(), cancellationToken);

    public static Task BulkUpdateAsync<T>(this DbSet<T> dbSet, IEnumerable<T> entities, BulkOperationOptions<T> options, CancellationToken cancellationToken = default) where T : class
        => RunAsync(ContextOf(dbSet), entities, Kind.Update, options ?? new BulkOperationOptions<T>(), cancellationToken);

    public static int DeleteFromQuery<T>(this IQueryable<T> query) where T : class => query.ExecuteDelete();

    private static DbContext ContextOf<T>(DbSet<T> dbSet) where T : class
        => dbSet.GetService<ICurrentDbContext>().Context;

    private static BulkOperation<T> Configure<T>(Action<BulkOperation<T>> options)
    {
        var operation = new BulkOperation<T>();
        options?.Invoke(operation);
        return operation;
    }

    private static void Run<T>(DbContext context, IEnumerable<T> entities, Kind kind, BulkOperation<T> options) where T : class
    {
        // Of the options, only InsertKeepIdentity and Transaction are read, and all other settings
        // of the library's options are ignored here.
        var statements = Statements(context, Materialize(entities), kind, options.InsertKeepIdentity);
        var own = Begin(context, options.Transaction);
        try
        {
            foreach (var (sql, args) in statements)
                context.Database.ExecuteSqlRaw(sql, args);
            own.Commit?.Invoke();
        }
        finally
        {
            own.End?.Invoke();
        }
    }

    private static async Task RunAsync<T>(DbContext context, IEnumerable<T> entities, Kind kind, BulkOperation<T> options, CancellationToken cancellationToken) where T : class
    {
        var statements = Statements(context, Materialize(entities), kind, options.InsertKeepIdentity);
        var own = Begin(context, options.Transaction);
        try
        {
            foreach (var (sql, args) in statements)
                await context.Database.ExecuteSqlRawAsync(sql, args, cancellationToken);
            own.Commit?.Invoke();
        }
        finally
        {
            own.End?.Invoke();
        }
    }

    private static List<T> Materialize<T>(IEnumerable<T> entities) where T : class
    {
        if (entities == null)
            throw new ArgumentNullException(nameof(entities));
        return entities is IQueryable<T> query ? query.AsNoTracking().ToList() : entities.ToList();
    }

    // Joins the given transaction, or runs in an own one when the context has none.
    private static (Action Commit, Action End) Begin(DbContext context, DbTransaction transaction)
    {
        var current = context.Database.CurrentTransaction;
        if (transaction != null)
        {
            if (current != null && current.GetDbTransaction() == transaction)
                return (null, null);
            context.Database.UseTransaction(transaction);
            return (null, () => context.Database.UseTransaction(null));
        }
        if (current != null)
            return (null, null);
        var own = context.Database.BeginTransaction();
        return (own.Commit, own.Dispose);
    }

    private static List<(string Sql, object[] Args)> Statements<T>(DbContext context, List<T> entities, Kind kind, bool keepIdentity) where T : class
    {
        var helper = context.GetService<ISqlGenerationHelper>();
        using var command = context.Database.GetDbConnection().CreateCommand();
        var result = new List<(string, object[])>();
        foreach (var entity in entities)
        {
            var entityType = context.Model.FindEntityType(entity.GetType()) ?? context.Model.FindEntityType(typeof(T))
                ?? throw new InvalidOperationException($"The type '{entity.GetType().Name}' is no entity of the context.");
            var tableName = entityType.GetTableName()
                ?? throw new InvalidOperationException($"The entity '{entityType.DisplayName()}' is mapped to no table.");
            var store = StoreObjectIdentifier.Table(tableName, entityType.GetSchema());
            var table = helper.DelimitIdentifier(tableName, entityType.GetSchema());
            var args = new List<object>();
            string Arg((IProperty Property, object Value) c)
            {
                // The property's own type mapping makes the parameter, converters and nulls included.
                args.Add(c.Property.GetRelationalTypeMapping().CreateParameter(command, "p" + args.Count, c.Value, c.Property.IsNullable));
                return "{" + (args.Count - 1) + "}";
            }

            var columns = entityType.GetProperties()
                .Where(p => p.GetColumnName(store) != null && p.GetComputedColumnSql(store) == null)
                .Select(p => (Property: p, Column: helper.DelimitIdentifier(p.GetColumnName(store)), Value: ValueOf(entityType, p, entity)))
                .Where(c => c.Value.Known)
                .ToList();
            var keys = columns.Where(c => c.Property.IsPrimaryKey()).ToList();
            if (kind != Kind.Insert && keys.Count == 0)
                throw new InvalidOperationException($"The entity '{entityType.DisplayName()}' has no key.");
            var where = string.Join(" AND ", keys.Select(c => $"{c.Column} = {Arg((c.Property, c.Value.Value))}"));

            string sql;
            switch (kind)
            {
                case Kind.Insert:
                    var inserted = columns.Where(c => c.Property.ValueGenerated == ValueGenerated.Never
                        || (c.Property.ValueGenerated == ValueGenerated.OnAdd && (keepIdentity || !c.Value.IsDefault))).ToList();
                    args.Clear();
                    sql = $"INSERT INTO {table} ({string.Join(", ", inserted.Select(c => c.Column))}) VALUES ({string.Join(", ", inserted.Select(c => Arg((c.Property, c.Value.Value))))})";
                    break;
                case Kind.Update:
                    var set = columns.Where(c => !c.Property.IsPrimaryKey() && c.Property.ValueGenerated != ValueGenerated.OnAddOrUpdate).ToList();
                    if (set.Count == 0)
                        continue;
                    sql = $"UPDATE {table} SET {string.Join(", ", set.Select(c => $"{c.Column} = {Arg((c.Property, c.Value.Value))}"))} WHERE {where}";
                    break;
                default:
                    sql = $"DELETE FROM {table} WHERE {where}";
                    break;
            }
            result.Add((sql, args.ToArray()));
        }
        return result;
    }

    // The value of a property; shadow properties other than the discriminator are not known.
    private static (bool Known, object Value, bool IsDefault) ValueOf(IEntityType entityType, IProperty property, object entity)
    {
        object value;
        bool isDefault;
        if (property.IsShadowProperty())
        {
            if (entityType.FindDiscriminatorProperty() != property)
                return (false, null, true);
            value = entityType.GetDiscriminatorValue();
            isDefault = false;
        }
        else
        {
            var getter = property.GetGetter();
            value = getter.GetClrValueUsingContainingEntity(entity);
            isDefault = getter.HasSentinelValueUsingContainingEntity(entity);
        }
        return (true, value, isDefault);
    }
}
