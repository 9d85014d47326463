/*
 * Lets a DbSet be used directly with Entity Framework Core's query operators (include paths,
 * tracking modes, query filters, tags, SQL preview, load) by forwarding each call to the matching
 * IQueryable extension. Each DbSet overload first converts the set with AsQueryable, so the call
 * binds to the library's IQueryable version instead of to the same DbSet overload again. The
 * ThenInclude pair names the library class explicitly for the same reason, since their receivers
 * already match the library signatures.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Microsoft.EntityFrameworkCore.Query.Internal;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;

/// <summary>
/// Every member is a one-line forwarder that returns exactly what the library method returns; no
/// state is kept.
/// </summary>
public static class DbSetExtensions
{
    // From e.g. https://github.com/dotnet/efcore/blob/main/src/EFCore/Query/EntityFrameworkQueryableExtensions.cs

    public static string ToQueryString<TSource>(this DbSet<TSource> source) where TSource : class
        => source.AsQueryable().ToQueryString();

    /// <summary>
    /// Covers the concrete EntityQueryable type so it gets the same SQL text preview as a DbSet.
    /// </summary>
    public static string ToQueryString<TEntity>(this EntityQueryable<TEntity> source) where TEntity : class
        => source.AsQueryable().ToQueryString();

    public static IIncludableQueryable<TEntity, TProperty> Include<TEntity, TProperty>(
        this DbSet<TEntity> source,
        Expression<Func<TEntity, TProperty>> navigationPropertyPath) where TEntity : class
        => source.AsQueryable().Include(navigationPropertyPath);

    /// <summary>
    /// Chosen when the previous Include or ThenInclude ended on a collection, so the next path
    /// starts from the collection's element type.
    /// </summary>
    public static IIncludableQueryable<TEntity, TProperty> ThenInclude<TEntity, TPreviousProperty, TProperty>(
        this IIncludableQueryable<TEntity, IEnumerable<TPreviousProperty>> source,
        Expression<Func<TPreviousProperty, TProperty>> navigationPropertyPath) where TEntity : class
        => EntityFrameworkQueryableExtensions.ThenInclude(source, navigationPropertyPath);

    /// <summary>
    /// Chosen when the previous path ended on a single reference; when the previous property is an
    /// IEnumerable, overload resolution prefers the collection version above.
    /// </summary>
    public static IIncludableQueryable<TEntity, TProperty> ThenInclude<TEntity, TPreviousProperty, TProperty>(
        this IIncludableQueryable<TEntity, TPreviousProperty> source,
        Expression<Func<TPreviousProperty, TProperty>> navigationPropertyPath) where TEntity : class
        => EntityFrameworkQueryableExtensions.ThenInclude(source, navigationPropertyPath);

    /// <summary>
    /// The string may chain navigations with dots, e.g. "Orders.Lines", and is resolved when the
    /// query is built, not at compile time.
    /// </summary>
    public static IQueryable<TEntity> Include<TEntity>(
        this DbSet<TEntity> source,
        [NotParameterized] string navigationPropertyPath) where TEntity : class
        => source.AsQueryable().Include(navigationPropertyPath);

    public static IQueryable<TEntity> IgnoreAutoIncludes<TEntity>(this DbSet<TEntity> source) where TEntity : class
        => source.AsQueryable().IgnoreAutoIncludes();

    public static IQueryable<TEntity> IgnoreQueryFilters<TEntity>(this DbSet<TEntity> source) where TEntity : class
        => source.AsQueryable().IgnoreQueryFilters();

    public static IQueryable<TEntity> AsNoTracking<TEntity>(this DbSet<TEntity> source) where TEntity : class
        => source.AsQueryable().AsNoTracking();

    public static IQueryable<TEntity> AsNoTrackingWithIdentityResolution<TEntity>(this DbSet<TEntity> source) where TEntity : class
        => source.AsQueryable().AsNoTrackingWithIdentityResolution();

    public static IQueryable<TEntity> AsTracking<TEntity>(this DbSet<TEntity> source) where TEntity : class
        => source.AsQueryable().AsTracking();

    public static IQueryable<TEntity> AsTracking<TEntity>(this DbSet<TEntity> source, QueryTrackingBehavior track) where TEntity : class
        => source.AsQueryable().AsTracking(track);

    public static IQueryable<TEntity> TagWith<TEntity>(
        this DbSet<TEntity> source,
        [NotParameterized] string tag) where TEntity : class
        => source.AsQueryable().TagWith(tag);

    /// <summary>
    /// The compiler fills in the file path and line number at the caller's site, so the SQL tag
    /// points at the code that built the query.
    /// </summary>
    public static IQueryable<TEntity> TagWithCallSite<TEntity>(
        this DbSet<TEntity> source,
        [NotParameterized] [CallerFilePath] string? filePath = default,
        [NotParameterized] [CallerLineNumber] int lineNumber = default) where TEntity : class
        => source.AsQueryable().TagWithCallSite(filePath, lineNumber);

    // From e.g. https://github.com/dotnet/efcore/blob/main/src/EFCore/Query/EntityFrameworkQueryableExtensions.Async.cs 

    public static void Load<TSource>(this DbSet<TSource> source) where TSource : class
        => source.AsQueryable().Load();
}
