using ZENSANIA.LeegooBuilder.Server.Entities;


using ZENSANIA.BasicHelpers.Extensions;

using Microsoft.EntityFrameworkCore;

using System.Data.Common;

using ZENSANIA.BasicHelpers.Helpers;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Server.Entities.Helpers
{
  /// <summary>
  /// Provides extension methods for Entity Framework Core <see cref="DbContext"/> instances.
  /// </summary>
  /// <remarks>
  /// This class contains helper methods intended to simplify common tasks such as setting entity creation and modification audit fields.
  /// Related components: Interacts with <see cref="DbContext"/>, <see cref="EntityState"/>, entities implementing common audit properties (CreateDate, ModifyDate, CreatorID, ModifierID), and model types <see cref="LBUser"/>.
  /// </remarks>
  public static class EntityExtensions
  {
    #region Helpers
    /// <summary>
    /// Gets the fallback user id by trying several strategies.
    /// </summary>
    /// <param name="context">The Entity Framework Core database context.</param>
    /// <returns>The found user id, or <c>null</c> if no candidate exists.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="context"/> is <c>null</c>.</exception>
    /// <remarks>
    /// Input constraints: <paramref name="context"/> must be a valid, non-null Entity instance.
    /// Return value: Returns the first non-null user id found using the strategy order "ZENSANIA" → "ADMINISTRATOR" (login-based searches), then a user flagged as default, then the most recently created user, or <c>null</c> if none exist.
    /// Exception handling: This method validates input and throws System.ArgumentNullException when context is null. It does not perform file I/O and does not explicitly handle database exceptions.
    /// </remarks>
    public static Guid? GetFallbackUser(this Entity context)
    {
      // Blocks the calling thread until the async lookup finishes; use GetFallbackUserAsync from
      // async code.
      return SynchronousAsyncRunner.Run(() => context.GetFallbackUserAsync());
    }

    /// <summary>
    /// Asynchronously gets the fallback user ID to use when no associated user or current user is available.
    /// </summary>
    /// <remarks>
    /// Input constraints: <paramref name="context"/> must be a valid, non-null <see cref="Entity"/>.
    /// Return value: Returns the first non-null user identifier found using the following strategy order: a user whose LoginName equals "ZENSANIA" (case-insensitive), a user whose LoginName equals "ADMINISTRATOR" (case-insensitive), the first user flagged as IsDefaultUser, or the most recently created user; returns <c>null</c> if none of these exist.
    /// Exception handling: This method validates input using <see cref="ArgumentNullException"/>. Database-related exceptions raised by Entity Framework Core may propagate to the caller. This method does not perform file I/O.
    /// </remarks>
    /// <param name="context">The <see cref="Entity"/> instance used to query the database. Cannot be <c>null</c>.</param>
    /// <returns>
    /// A <see cref="Task{Guid}"/> that represents the asynchronous operation. The task result contains the fallback user's <c>UserID</c>, or <c>null</c> if no suitable user was found.
    /// </returns>
    public static async Task<Guid?> GetFallbackUserAsync(this Entity context)
    {
      if (context == null)
        throw new ArgumentNullException(nameof(context));

      Guid? maybe;

      // The order of these lookups decides which user wins: the named logins come first, then the
      // default flag, then the newest user. Reordering them changes the audit user on every record
      // that falls back.
      maybe = await TryGetUserIdByLoginNameAsync(context, "ZENSANIA");
      if (maybe.HasValue)
        return maybe.Value;

      maybe = await TryGetUserIdByLoginNameAsync(context, "ADMINISTRATOR");
      if (maybe.HasValue)
        return maybe.Value;

      // The first default user wins. With several flagged users and no ordering, the database
      // decides which one is returned.
      maybe = await context.LBUser.AsNoTracking().Where(user => user.IsDefaultUser == true).Select(user => (Guid?)user.UserID).FirstOrDefaultAsync();
      if (maybe.HasValue)
        return maybe.Value;

      // Users without a CreateDate sort as DateTime.MinValue, so they are picked only when no user
      // has a date. An empty user table yields null.
      maybe = await context.LBUser.AsNoTracking().OrderByDescending(user => user.CreateDate ?? DateTime.MinValue).Select(user => (Guid?)user.UserID).FirstOrDefaultAsync();

      return maybe;
    }
    #endregion

    #region Document Helpers

    /// <summary>
    /// Loads the binary document data for many entities (ComponentText, ElementText, ProposalDocument, or ProjectDocument).
    /// </summary>
    /// <remarks>
    /// Input constraints: <paramref name="context"/> must be a valid <see cref="Entity"/> instance and <paramref name="entities"/> must not be null.
    /// Return value: This method does not return a value; it assigns retrieved byte-array data to the matching entities' <c>Data</c> property (e.g., <see cref="ComponentText.Data"/>, <see cref="ElementText.Data"/>, <see cref="ProposalDocument.Data"/>, <see cref="ProjectDocument.Data"/>).
    /// Exception handling: If the entity type is not supported, the method throws <see cref="NotSupportedException"/>. If <paramref name="context"/> or underlying database access fails, exceptions raised by EF Core, SQL execution, or Reflection may propagate to the caller.
    /// </remarks>
    /// <typeparam name="T">The entity type to load document data for.</typeparam>
    /// <param name="context">The database context used to execute the SQL query.</param>
    /// <param name="entities">The list of entities to populate with document data.</param>
    /// <exception cref="NotSupportedException">Thrown when the specified entity type is not supported.</exception>
    public static void LoadRelatedDocumentData<T>(this Entity context, List<T> entities) where T : ILBEntity
    {
      // The exact T is compared below, so a subclass of a supported type does not match any
      // branch.
      var type = typeof(T);

      // Types without a Data property return here before the type checks. Only types that have
      // Data and are not supported reach the NotSupportedException.
      if (!type.TryGetProperty("Data", out _))
        return;

      if (type == typeof(ComponentText))
      {
        // Produces a quoted, comma-separated list, for example 'a1…','b2…'. An empty list joins to
        // an empty string and returns below without any query.
        var ids = String.Join(",", entities.Select(x => $"'{(x as ComponentText)?.ComponentTextID}'"));

        if (ids.IsNullOrEmpty())
          return;

        var sql = $"SELECT KONFIG_DOC_BASE_ID, DOCUMENT_DATA FROM KONFIG_DOC_BASE WHERE KONFIG_DOC_BASE_ID IN ({ids})";
        var docs = context.RawSqlQuery(sql, reader =>
        {
          // Rows with a null id or null content are dropped, so their entities end up with Data
          // set to null.
          if (reader.IsDBNull(0) || reader.IsDBNull(1))
            return null;

          return new ComponentTextData
          {
            ComponentTextID = (Guid)reader[0],
            Bytes = (byte[])reader[1]
          };
        }).Where(x => x != null).ToList();

        // Every entity in the list is assigned. One with no matching row gets null, which replaces
        // any Data it already had.
        foreach (var entity in entities)
        {
          if (entity is not ComponentText doc) continue;
          var cached = docs.FirstOrDefault(x => x.ComponentTextID == doc.ComponentTextID);
          doc.Data = cached;
        }

        return;
      }

      if (type == typeof(ElementText))
      {
        // Same scheme as ComponentText, keyed by ElementTextID.
        var ids = String.Join(",", entities.Select(x => $"'{(x as ElementText)?.ElementTextID}'"));

        if (ids.IsNullOrEmpty())
          return;

        var sql = $"SELECT STAMM_DOC_BASE_ID, DOCUMENT_DATA FROM STAMM_DOC_BASE WHERE STAMM_DOC_BASE_ID IN ({ids})";
        var docs = context.RawSqlQuery(sql, reader =>
        {
          if (reader.IsDBNull(0) || reader.IsDBNull(1))
            return null;

          return new ElementTextData
          {
            ElementTextID = (Guid)reader[0],
            Bytes = (byte[])reader[1]
          };
        }).Where(x => x != null).ToList();

        foreach (var entity in entities)
        {
          if (entity is not ElementText doc) continue;
          var cached = docs.FirstOrDefault(x => x.ElementTextID == doc.ElementTextID);
          doc.Data = cached;
        }

        return;
      }

      if (type == typeof(ProposalDocument))
      {
        // Same scheme as ComponentText, keyed by ProposalDocumentID.
        var ids = String.Join(",", entities.Select(x => $"'{(x as ProposalDocument)?.ProposalDocumentID}'"));

        if (ids.IsNullOrEmpty())
          return;

        var sql = $"SELECT KONFIG_DOC_BELEG_ID, DOCUMENT_DATA FROM KONFIG_DOC_BELEG WHERE KONFIG_DOC_BELEG_ID IN ({ids})";
        var docs = context.RawSqlQuery(sql, reader =>
        {
          if (reader.IsDBNull(0) || reader.IsDBNull(1))
            return null;

          return new ProposalDocumentData
          {
            ProposalDocumentID = (Guid)reader[0],
            Bytes = (byte[])reader[1]
          };
        }).Where(x => x != null).ToList();

        foreach (var entity in entities)
        {
          if (entity is not ProposalDocument doc) continue;
          var cached = docs.FirstOrDefault(x => x.ProposalDocumentID == doc.ProposalDocumentID);
          doc.Data = cached;
        }

        return;
      }

      if (type == typeof(ProjectDocument))
      {
        // Same scheme as ComponentText, keyed by ProjectDocumentID.
        var ids = String.Join(",", entities.Select(x => $"'{(x as ProjectDocument)?.ProjectDocumentID}'"));

        if (ids.IsNullOrEmpty())
          return;

        var sql = $"SELECT KONFIG_DOC_PROJECT_ID, DOCUMENT_DATA FROM KONFIG_DOC_PROJECT WHERE KONFIG_DOC_PROJECT_ID IN ({ids})";
        var docs = context.RawSqlQuery(sql, reader =>
        {
          if (reader.IsDBNull(0) || reader.IsDBNull(1))
            return null;

          return new ProjectDocumentData
          {
            ProjectDocumentID = (Guid)reader[0],
            Bytes = (byte[])reader[1]
          };
        }).Where(x => x != null).ToList();

        foreach (var entity in entities)
        {
          if (entity is not ProjectDocument doc) continue;
          var cached = docs.FirstOrDefault(x => x.ProjectDocumentID == doc.ProjectDocumentID);
          doc.Data = cached;
        }

        return;
      }

      throw new NotSupportedException($"Loading related document data for {type.Name} is not supported.");
    }

    #endregion

    #region Entity Framework Core Helpers

    /// <summary>
    /// Sets the creator and creation date properties on a database entity, if present.
    /// </summary>
    /// <remarks>
    /// Input constraints: <typeparamref name="TEntity"/> must be a reference type.
    /// Return value: This method does not return a value; it mutates <paramref name="value"/> in-place.
    /// Exception handling: Reflection operations and property setters on <paramref name="value"/> are not explicitly wrapped in try/catch; any exceptions raised by the underlying Type/Reflection APIs or by property setters (for example, type mismatches) may propagate to the caller. No file I/O is performed.
    /// </remarks>
    /// <typeparam name="TEntity">Any database class.</typeparam>
    /// <param name="value">The entity instance to update.</param>
    /// <param name="userID">The id of the user who created the entity.</param>
    public static void SetCreated<TEntity>(this TEntity value, Guid? userID) where TEntity : class
    {
      // The properties are looked up on the static type TEntity, not on the runtime type of value.
      // A call through a base type only sees that base type's properties.
      var type = typeof(TEntity);
      // A null userID leaves both CreateDate and CreatorID untouched. The timestamp is local time,
      // not UTC.
      if (userID != null && type.TryGetProperty("CreateDate", out var createDate))
        createDate.SetValue(value, DateTime.Now);

      if (userID != null && type.TryGetProperty("CreatorID", out var creatorID))
        creatorID.SetValue(value, userID.Value);
    }

    /// <summary>
    /// Sets the creator and creation date properties on a database entity, if present.
    /// Also uses the same values to set the modifier and modify date properties.
    /// </summary>
    /// <remarks>
    /// Input constraints: <typeparamref name="TEntity"/> must be a reference type.
    /// Return value: This method does not return a value; it mutates <paramref name="value"/> in-place.
    /// Exception handling: Reflection operations and property setters on <paramref name="value"/> are not explicitly wrapped in try/catch; any exceptions from the underlying Type/Reflection APIs or property setters (for example, type mismatches) may propagate to the caller. No file I/O is performed.
    /// </remarks>
    /// <typeparam name="TEntity">Any database class.</typeparam>
    /// <param name="value">The entity instance to update.</param>
    /// <param name="userID">The id of the user who created and modified the entity.</param>
    public static void SetCreatedAndModified<TEntity>(this TEntity value, Guid? userID) where TEntity : class
    {
      // SetCreated runs first and SetModified second, and each reads DateTime.Now on its own. The
      // create and modify dates can therefore differ by a few ticks.
      SetCreated(value, userID);
      SetModified(value, userID);
    }

    /// <summary>
    /// Sets the modifier and modification date properties on a database entity, if present.
    /// </summary>
    /// <remarks>
    /// Input constraints: <typeparamref name="TEntity"/> must be a reference type.
    /// Return value: This method does not return a value; it mutates <paramref name="value"/> in-place.
    /// Exception handling: Reflection operations and property setters on <paramref name="value"/> are not explicitly wrapped in try/catch; any exceptions raised by the underlying Type/Reflection APIs or by property setters (for example, type mismatches) may propagate to the caller. No file I/O is performed.
    /// </remarks>
    /// <typeparam name="TEntity">Any database class.</typeparam>
    /// <param name="value">The entity instance to update.</param>
    /// <param name="userID">The id of the user who modified the entity.</param>
    public static void SetModified<TEntity>(this TEntity value, Guid? userID) where TEntity : class
    {
      var type = typeof(TEntity);
      // As with SetCreated, a null userID skips both fields, so the previous modifier and date
      // stay in place.
      if (userID != null && type.TryGetProperty("ModifyDate", out var modifyDate))
        modifyDate.SetValue(value, DateTime.Now);

      if (userID != null && type.TryGetProperty("ModifierID", out var modifierID))
        modifierID.SetValue(value, userID);
    }
    #endregion

    private static Task<Guid?> TryGetUserIdByLoginNameAsync(
      Entity context,
      string loginName)
    {
      // Both sides are upper-cased, so the match ignores case whatever the database collation is.
      // For example, "zensania" matches "ZENSANIA". Users with a null LoginName are excluded
      // before the comparison.
      var normalizedLogin = loginName.ToUpperInvariant();

      return context.LBUser
        .AsNoTracking()
        .Where(user => user.LoginName != null && user.LoginName.ToUpper() == normalizedLogin)
        .Select(user => (Guid?)user.UserID)
        .FirstOrDefaultAsync();
    }
  }
}
