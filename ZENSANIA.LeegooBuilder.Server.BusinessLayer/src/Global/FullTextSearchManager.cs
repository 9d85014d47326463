/*
 * Manages SQL Server full-text search for the application's database. It creates the default
 * catalog; creates, drops and repopulates full-text indexes on built-in tables (looked up in
 * FullTextSearchTables.Mapping) or on custom tables whose names start with Z_; reports
 * installation, catalog, filter and index status; and runs prefix searches over document text
 * tables. Each public method opens its own context and connection, resolves and checks table and
 * column names before splicing them into DDL, and turns any exception into a logged Result error.
 * Custom indexes are recorded as SYS_SETTINGS rows, which are written on create, removed on drop
 * and read back for status.
 */
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;

public partial class FullTextSearchManager
{
    /// <summary>
    /// Table, column and index names cannot be passed as SQL parameters, so they are spliced into
    /// DDL inside brackets; a name made only of letters, digits and underscores cannot contain a
    /// closing bracket or quote.
    /// </summary>
    private static readonly Regex SafeIdentifier = new Regex("^[A-Za-z0-9_]+$", RegexOptions.Compiled);
    /// <summary>
    /// Characters removed from every search word, because CONTAINS would treat them as quoting,
    /// prefix, grouping or operator syntax; the double quote in particular would end the quoted
    /// prefix term that SanitizeSearchTerm builds.
    /// </summary>
    private static readonly HashSet<char> FtsStripChars = new HashSet<char>("\"*?!~()[]{}");
    private readonly LeegooContextFactory _dbFactory;
    private readonly Logger _logger;

    public FullTextSearchManager(LeegooContextFactory dbFactory)
    {
        _dbFactory = dbFactory;
        _logger = LogManager.GetCurrentClassLogger();
    }

    public async Task<Result> CreateFullTextCatalogAsync(CreateFullTextCatalogArgs args)
    {
        try
        {
            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            await using var cmd = connection.CreateCommand();
            // AS DEFAULT makes this catalog the one SQL Server uses for CREATE FULLTEXT INDEX
            // statements that name no catalog, which is why the index DDL below omits one; the
            // name must match the one CheckCatalogExistsAsync looks for.
            cmd.CommandText = "CREATE FULLTEXT CATALOG fulltextCatalog AS DEFAULT";
            await cmd.ExecuteNonQueryAsync();

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public async Task<Result> CreateFullTextIndexAsync(CreateFullTextIndexArgs args)
    {
        try
        {
            // Resolve metadata
            var (metaError, meta) = ResolveTableMetadata(args.BuiltInTable, args.TableName, args.BinaryColumn, args.ExtensionColumn);
            // The Result deconstructs into an error and a value; a non-null error ends the call
            // before any connection is opened.
            if (metaError != null) return metaError;
            var (tableName, binaryColumn, extensionColumn) = meta;

            // Open connection
            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            // Validate custom table exists and has the specified columns
            if (!args.BuiltInTable.HasValue)
            {
                // Built-in tables come from the mapping and are not checked here; a custom name is
                // checked against sys.tables and sys.columns so the caller gets a readable error
                // instead of a SQL exception.
                var validationError = await ValidateCustomTableAsync(connection, tableName, binaryColumn, extensionColumn);
                if (validationError != null) return validationError;
            }

            // Discover PK index name
            var pkIndexName = await DiscoverPrimaryKeyIndexAsync(connection, tableName);
            if (pkIndexName == null)
                return new Error($"Table '{tableName}' does not have a primary key index", null);

            // Identifier guardrail
            if (!SafeIdentifier.IsMatch(tableName) ||
                !SafeIdentifier.IsMatch(binaryColumn) ||
                !SafeIdentifier.IsMatch(extensionColumn) ||
                !SafeIdentifier.IsMatch(pkIndexName))
                return new Error("Invalid identifier: only alphanumeric characters and underscores are allowed", null);

            // Build and execute DDL
            await using var cmd = connection.CreateCommand();
            // TYPE COLUMN names the column that holds each row's document type so SQL Server can
            // pick the matching filter; CHANGE_TRACKING = AUTO keeps the index updated as rows
            // change. Example: Z_Docs, Data, Ext, PK_Z_Docs gives CREATE FULLTEXT INDEX ON
            // dbo.[Z_Docs]([Data] TYPE COLUMN [Ext]) KEY INDEX [PK_Z_Docs] ...
            cmd.CommandText =
                $"CREATE FULLTEXT INDEX ON dbo.[{tableName}]([{binaryColumn}] TYPE COLUMN [{extensionColumn}]) " +
                $"KEY INDEX [{pkIndexName}] WITH CHANGE_TRACKING = AUTO";
            await cmd.ExecuteNonQueryAsync();

            // Persist custom index setting
            if (!args.BuiltInTable.HasValue)
                await PersistCustomIndexSettingAsync(context, tableName, binaryColumn, extensionColumn);

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public async Task<Result> DropFullTextIndexAsync(DropFullTextIndexArgs args)
    {
        try
        {
            // Resolve table name
            var (resolveError, tableName) = ResolveTableName(args.BuiltInTable, args.TableName);
            if (resolveError != null) return resolveError;

            // Identifier guardrail
            if (!SafeIdentifier.IsMatch(tableName))
                return new Error("Invalid identifier: only alphanumeric characters and underscores are allowed", null);

            // Open connection
            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            // Execute DROP FULLTEXT INDEX
            await using var cmd = connection.CreateCommand();
            cmd.CommandText = $"DROP FULLTEXT INDEX ON dbo.[{tableName}]";
            await cmd.ExecuteNonQueryAsync();

            // Remove custom index setting
            if (!args.BuiltInTable.HasValue)
                await RemoveCustomIndexSettingAsync(context, tableName);

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    /// <summary>
    /// Synchronous entry point that hands the async version to SynchronousAsyncRunner.Run and
    /// returns its result.
    /// </summary>
    public Result<bool> IsIndexAvailable(BuiltInFullTextTable table) =>
        SynchronousAsyncRunner.Run(() => IsIndexAvailableAsync(table));

    public async Task<Result<bool>> IsIndexAvailableAsync(BuiltInFullTextTable table)
    {
        try
        {
            // Only built-in tables can be queried here; an enum value missing from the mapping
            // becomes an error result rather than false.
            if (!FullTextSearchTables.Mapping.TryGetValue(table, out var metadata))
                return new Error("Unknown built-in table", null);

            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            await using var cmd = connection.CreateCommand();
            cmd.CommandText = """
                    SELECT COUNT(*)
                    FROM sys.fulltext_indexes fi
                    INNER JOIN sys.tables t ON fi.object_id = t.object_id
                    WHERE t.name = @tableName
                    """;
            cmd.AddParameter("@tableName", metadata.SqlTableName);

            var count = await cmd.ExecuteScalarAsync();
            // COUNT(*) comes back as a boxed int on SQL Server; any other shape counts as no
            // index.
            return count is int c && c > 0;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public async Task<Result<FullTextSearchSettings>> LoadFullTextSearchStatusAsync()
    {
        try
        {
            var result = new FullTextSearchSettings();

            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            result.IsComponentInstalled = await CheckFullTextInstalledAsync(connection);

            // Without the full-text component nothing else can be queried, so the result returns
            // with only this flag set and the other properties left at their defaults.
            if (!result.IsComponentInstalled)
                return result;

            result.CatalogExists = await CheckCatalogExistsAsync(connection);
            result.SupportedFormats = await QuerySupportedFormatsAsync(connection);

            // Built-in statuses come first, one per mapping entry, and custom ones from
            // SYS_SETTINGS are appended after them.
            var indexStatuses = await QueryBuiltInIndexStatusesAsync(connection);
            var customIndexStatuses = await QueryCustomIndexStatusesAsync(connection, context);
            indexStatuses.AddRange(customIndexStatuses);
            result.IndexStatuses = indexStatuses;

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public async Task<Result> RebuildFullTextIndexAsync(RebuildFullTextIndexArgs args)
    {
        try
        {
            var (resolveError, tableName) = ResolveTableName(args.BuiltInTable, args.TableName);
            if (resolveError != null) return resolveError;

            if (!SafeIdentifier.IsMatch(tableName))
                return new Error("Invalid identifier: only alphanumeric characters and underscores are allowed", null);

            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            // Check table exists
            await using var checkCmd = connection.CreateCommand();
            // Existence is checked first so a missing table yields a readable error instead of a
            // SQL exception from ALTER.
            checkCmd.CommandText = "SELECT COUNT(*) FROM sys.tables WHERE name = @tableName";
            checkCmd.AddParameter("@tableName", tableName);
            var exists = (int)(await checkCmd.ExecuteScalarAsync() ?? 0);
            if (exists == 0)
                return new Error($"Table '{tableName}' does not exist in the database", null);

            await using var cmd = connection.CreateCommand();
            // START FULL POPULATION rescans every row of the table; it needs an existing full-text
            // index on the table.
            cmd.CommandText = $"ALTER FULLTEXT INDEX ON dbo.[{tableName}] START FULL POPULATION";
            await cmd.ExecuteNonQueryAsync();

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<List<Guid>> SearchComponentTexts(string searchTerm, string language, int textType, List<Guid> componentIds) =>
        SynchronousAsyncRunner.Run(() => SearchComponentTextsAsync(searchTerm, language, textType, componentIds));

    public async Task<Result<List<Guid>>> SearchComponentTextsAsync(string searchTerm, string language, int textType, List<Guid> componentIds)
    {
        try
        {
            var sanitized = SanitizeSearchTerm(searchTerm);
            if (sanitized == null)
                return new List<Guid>();

            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            var results = new List<Guid>();
            // Each chunk adds up to 2000 id parameters plus the term, language and text type
            // parameters, which stays under SQL Server's limit of 2100 parameters per command. An
            // empty componentIds list produces no chunks and so an empty result.
            var chunks = ChunkList(componentIds, 2000);
            foreach (var chunk in chunks)
            {
                // The table and id column are fixed literals here, since ExecuteTextSearchAsync
                // splices them into the SQL text.
                var chunkResults = await ExecuteTextSearchAsync(connection, "KONFIG_DOC_BASE", "KONFIG_BASE_ID", sanitized, language, textType, chunk);
                results.AddRange(chunkResults);
            }

            return results;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<List<Guid>> SearchElementTexts(string searchTerm, string language, int? textType) =>
        SynchronousAsyncRunner.Run(() => SearchElementTextsAsync(searchTerm, language, textType));

    /// <summary>
    /// Searches all element texts, with no id scope.
    /// </summary>
    public Task<Result<List<Guid>>> SearchElementTextsAsync(string searchTerm, string language, int? textType) =>
        SearchElementTextsAsync(searchTerm, language, textType, null);

    public Result<List<Guid>> SearchElementTexts(string searchTerm, string language, int? textType, List<Guid> elementIds) =>
        SynchronousAsyncRunner.Run(() => SearchElementTextsAsync(searchTerm, language, textType, elementIds));

    public async Task<Result<List<Guid>>> SearchElementTextsAsync(string searchTerm, string language, int? textType, List<Guid>? elementIds)
    {
        try
        {
            var sanitized = SanitizeSearchTerm(searchTerm);
            if (sanitized == null)
                return new List<Guid>();

            await using var context = _dbFactory.Create();
            var connection = context.Database.GetDbConnection();
            await connection.OpenAsync();

            var results = new List<Guid>();
            // Null and empty scopes differ: null searches every row in one query, while an empty
            // list produces no chunks and so returns no results.
            var chunks = elementIds != null ? ChunkList(elementIds, 2000) : null;
            if (chunks != null)
            {
                foreach (var chunk in chunks)
                {
                    var chunkResults = await ExecuteTextSearchAsync(connection, "STAMM_DOC_BASE", "STAMM_BASE_ID", sanitized, language, textType, chunk);
                    results.AddRange(chunkResults);
                }
            }
            else
            {
                results = await ExecuteTextSearchAsync(connection, "STAMM_DOC_BASE", "STAMM_BASE_ID", sanitized, language, textType, null);
            }

            return results;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    // Splits the input into words, strips full-text operator characters, doubles
    // single quotes and joins the words as prefix terms: "word1*" AND "word2*".
    internal static string? SanitizeSearchTerm(string? input)
    {
        if (string.IsNullOrWhiteSpace(input))
            return null;

        // Splitting on a null separator array splits on any whitespace, and empty entries are
        // dropped. Example: "foo's (bar)" gives words foo's and (bar); after stripping and quote
        // doubling this becomes "foo''s*" AND "bar*".
        var words = input.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return null;

        var terms = new List<string>(words.Length);
        foreach (var word in words)
        {
            var builder = new System.Text.StringBuilder(word.Length);
            foreach (var ch in word.Where(c => !FtsStripChars.Contains(c)))
            {
                if (ch == '\'')
                    builder.Append("''");
                else
                    builder.Append(ch);
            }

            var cleaned = builder.ToString().Trim();
            // A word made only of stripped characters, such as "()", is dropped instead of
            // becoming an empty "*" term.
            if (cleaned.Length != 0)
                terms.Add($"\"{cleaned}*\"");
        }

        if (terms.Count == 0)
            return null;

        return string.Join(" AND ", terms);
    }

    // ============================================================
    // Helpers
    // ============================================================

    private static
        async Task<bool> CheckCatalogExistsAsync(System.Data.Common.DbConnection connection)
    {
        await using var cmd = connection.CreateCommand();
        // The name must match the catalog created in CreateFullTextCatalogAsync.
        cmd.CommandText = "SELECT COUNT(*) FROM sys.fulltext_catalogs WHERE name = 'fulltextCatalog'";
        var result = await cmd.ExecuteScalarAsync();
        return result is int count && count > 0;
    }

    private static
        async Task<bool> CheckFullTextInstalledAsync(System.Data.Common.DbConnection connection)
    {
        await using var cmd = connection.CreateCommand();
        cmd.CommandText = "SELECT SERVERPROPERTY('IsFullTextInstalled')";
        var result = await cmd.ExecuteScalarAsync();
        // SERVERPROPERTY returns a sql_variant; only a boxed int equal to 1 counts as installed,
        // and null or any other value gives false.
        return result is int val && val == 1;
    }

    private static
        async Task<string?> DiscoverPrimaryKeyIndexAsync(System.Data.Common.DbConnection connection, string tableName)
    {
        await using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            SELECT i.name
            FROM sys.indexes i
            INNER JOIN sys.tables t ON i.object_id = t.object_id
            WHERE t.name = @tableName AND i.is_primary_key = 1
            """;
        cmd.AddParameter("@tableName", tableName);

        var result = await cmd.ExecuteScalarAsync();
        // ExecuteScalar returns the first row's name; null or DBNull (table missing or no primary
        // key) maps to null.
        return result != null && result != DBNull.Value ? (string)result : null;
    }

    private static
        async Task<List<Guid>> ExecuteTextSearchAsync(System.Data.Common.DbConnection connection, string tableName, string idColumn, string sanitizedTerm, string language, int? textType, List<Guid>? scopeIds)
    {
        var results = new List<Guid>();
        await using var cmd = connection.CreateCommand();

        var sql = new System.Text.StringBuilder();
        // tableName and idColumn are spliced into the text and come from the fixed literals in the
        // callers; the term, language and text type go in as parameters. CONTAINS needs a
        // full-text index on DOCUMENT_DATA.
        sql.Append($"SELECT {idColumn} FROM {tableName} WHERE CONTAINS(DOCUMENT_DATA, @searchTerm) AND LANGUAGE = @language");
        cmd.AddParameter("@searchTerm", sanitizedTerm);
        cmd.AddParameter("@language", language);

        // A null text type searches all text types; component searches always pass a value.
        if (textType != null)
        {
            sql.Append(" AND TEXT_TYPE = @textType");
            cmd.AddParameter("@textType", textType.Value);
        }

        // An empty scope adds no IN clause; the callers never pass an empty list, because chunking
        // an empty list yields no chunks.
        if (scopeIds != null && scopeIds.Count > 0)
             AppendInClause(cmd, sql, idColumn, scopeIds);

        cmd.CommandText = sql.ToString();

        await using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
            if (!reader.IsDBNull(0)) results.Add(reader.GetGuid(0));

        return results;
    }

    private static async Task PersistCustomIndexSettingAsync(Entity context, string tableName, string binaryColumn, string extensionColumn)
    {
        // The key is upper-cased, so names differing only in case share one setting. Example:
        // Z_Docs with Data and Ext is stored as FULLTEXTCUSTOMINDEX_Z_DOCS with the value
        // Data|Ext.
        var parameterName = $"FULLTEXTCUSTOMINDEX_{tableName.ToUpperInvariant()}";
        var parameterValue = $"{binaryColumn}|{extensionColumn}";

        // Upsert: re-creating an index for the same table overwrites the stored columns instead of
        // adding a second row.
        var existing = await context.SYS_SETTINGS.FirstOrDefaultAsync(s => s.PARAMETER == parameterName);
        if (existing != null)
        {
            existing.VALUE = parameterValue;
        }
        else
        {
            context.SYS_SETTINGS.Add(new SYS_SETTINGS { PARAMETER = parameterName, VALUE = parameterValue });
        }
        await context.SaveChangesAsync();
    }

    private static
        async Task<List<FullTextIndexStatus>> QueryBuiltInIndexStatusesAsync(System.Data.Common.DbConnection connection)
    {
        var statuses = new List<FullTextIndexStatus>();

        // The enum key is not needed; each mapping entry yields one status row, whether or not its
        // index exists.
        foreach (var (_, metadata) in FullTextSearchTables.Mapping)
        {
            var status = await QueryIndexStatusAsync(connection, metadata.SqlTableName,
                metadata.BinaryColumn, metadata.ExtensionColumn, true);
            statuses.Add(status);
        }

        return statuses;
    }

    private static
        async Task<List<FullTextIndexStatus>> QueryCustomIndexStatusesAsync(System.Data.Common.DbConnection connection, Entity context)
    {
        var statuses = new List<FullTextIndexStatus>();

        // AsNoTracking because these rows are only read; the prefix must match the one used in
        // PersistCustomIndexSettingAsync.
        var customSettings = await context.SYS_SETTINGS.AsNoTracking()
            .Where(s => s.PARAMETER.StartsWith("FULLTEXTCUSTOMINDEX_"))
            .ToListAsync();

        foreach (var setting in customSettings)
        {
            // The table name comes back in the upper-cased form it was stored in.
            var tableName = setting.PARAMETER.Substring("FULLTEXTCUSTOMINDEX_".Length);
            var parts = setting.VALUE?.Split('|');
            // A value that does not split into exactly a binary column and an extension column is
            // skipped rather than reported.
            if (parts == null || parts.Length != 2) continue;

            var status = await QueryIndexStatusAsync(connection, tableName, parts[0], parts[1], false);
            statuses.Add(status);
        }

        return statuses;
    }

    private static
        async Task<FullTextIndexStatus> QueryIndexStatusAsync(System.Data.Common.DbConnection connection, string tableName,
        string binaryColumn, string extensionColumn, bool isBuiltIn)
    {
        // The columns reported are the ones passed in, not ones read from the index itself.
        var status = new FullTextIndexStatus
        {
            TableName = tableName,
            BinaryColumn = binaryColumn,
            ExtensionColumn = extensionColumn,
            IsBuiltIn = isBuiltIn
        };

        await using var cmd = connection.CreateCommand();
        cmd.CommandText = """
            SELECT fi.is_enabled,
                   OBJECTPROPERTY(fi.object_id, 'TableFullTextPopulateStatus') AS PopulateStatus,
                   CAST(OBJECTPROPERTYEX(fi.object_id, 'TableFullTextItemCount') AS INT) AS item_count
            FROM sys.fulltext_indexes fi
            INNER JOIN sys.tables t ON fi.object_id = t.object_id
            WHERE t.name = @tableName
            """;
        cmd.AddParameter("@tableName", tableName);

        await using var reader = await cmd.ExecuteReaderAsync();
        // At most one full-text index can exist per table, so a single row is read; no row means
        // the table has no index, or is missing.
        if (await reader.ReadAsync())
        {
            status.IndexExists = true;
            // A null status is treated as 0 (Idle); values other than 0, 1 and 2 map to
            // Unavailable.
            var populateStatus = reader.IsDBNull(1) ? 0 : reader.GetInt32(1);
            status.PopulationStatus = populateStatus switch
            {
                0 => FullTextPopulationStatus.Idle,
                1 => FullTextPopulationStatus.PopulationInProgress,
                2 => FullTextPopulationStatus.ChangeTrackingInProgress,
                _ => FullTextPopulationStatus.Unavailable
            };
            // The item count is cast to INT in the query so GetInt32 can read it; null becomes 0.
            status.ItemCount = reader.IsDBNull(2) ? 0 : reader.GetInt32(2);
        }
        else
        {
            status.IndexExists = false;
            status.PopulationStatus = FullTextPopulationStatus.None;
        }

        return status;
    }

    private static
        async Task<List<FullTextFilterInfo>> QuerySupportedFormatsAsync(System.Data.Common.DbConnection connection)
    {
        var formats = new List<FullTextFilterInfo>();

        await using var cmd = connection.CreateCommand();
        // Lists the filters installed for full-text search, one row per document format it can
        // index.
        cmd.CommandText = "EXEC sp_help_fulltext_system_components 'filter'";

        await using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            formats.Add(new FullTextFilterInfo
            {
                ComponentName = reader["componentname"] as string ?? string.Empty,
                FullPath = reader["fullpath"] as string ?? string.Empty,
                Version = reader["version"] as string ?? string.Empty,
                Manufacturer = reader["manufacturer"] as string ?? string.Empty
            });
        }

        return formats;
    }

    private static
        async Task RemoveCustomIndexSettingAsync(Entity context, string tableName)
    {
        // Must build the same upper-cased key as PersistCustomIndexSettingAsync, or the row would
        // not be found.
        var parameterName = $"FULLTEXTCUSTOMINDEX_{tableName.ToUpperInvariant()}";
        var existing = await context.SYS_SETTINGS.FirstOrDefaultAsync(s => s.PARAMETER == parameterName);
        // A missing setting, such as for an index created outside this class, is not an error.
        if (existing != null)
        {
            context.SYS_SETTINGS.Remove(existing);
            await context.SaveChangesAsync();
        }
    }

    // ============================================================
    // Metadata resolution helpers
    // ============================================================

    private static
        Result<(string TableName, string BinaryColumn, string ExtensionColumn)> ResolveTableMetadata(
        BuiltInFullTextTable? builtIn, string? tableName, string? binaryColumn, string? extensionColumn)
    {
        if (builtIn.HasValue)
        {
            // A built-in table takes its names only from the mapping; any caller-supplied table or
            // column names are ignored.
            if (!FullTextSearchTables.Mapping.TryGetValue(builtIn.Value, out var meta))
                return new Error("Unknown built-in table", null);
            return (meta.SqlTableName, meta.BinaryColumn, meta.ExtensionColumn);
        }

        // The Z_ prefix is checked case-insensitively, so z_docs is accepted; it confines custom
        // indexes to tables with that prefix.
        if (string.IsNullOrWhiteSpace(tableName) || !tableName.StartsWith("Z_", StringComparison.OrdinalIgnoreCase))
            return new Error("Custom table name must start with 'Z_'", null);

        if (string.IsNullOrWhiteSpace(binaryColumn))
            return new Error("Binary column name is required for custom tables", null);

        if (string.IsNullOrWhiteSpace(extensionColumn))
            return new Error("Extension column name is required for custom tables", null);

        return (tableName, binaryColumn, extensionColumn);
    }

    /// <summary>
    /// Same rules as ResolveTableMetadata, for operations that need only the table name.
    /// </summary>
    private static Result<string> ResolveTableName(BuiltInFullTextTable? builtIn, string? tableName)
    {
        if (builtIn.HasValue)
        {
            if (!FullTextSearchTables.Mapping.TryGetValue(builtIn.Value, out var meta))
                return new Error("Unknown built-in table", null);
            return meta.SqlTableName;
        }

        if (string.IsNullOrWhiteSpace(tableName) || !tableName.StartsWith("Z_", StringComparison.OrdinalIgnoreCase))
            return new Error("Custom table name must start with 'Z_'", null);

        return tableName;
    }

    private static
        async Task<Error?> ValidateCustomTableAsync(System.Data.Common.DbConnection connection, string tableName,
        string binaryColumn, string extensionColumn)
    {
        // Check table exists
        await using var checkCmd = connection.CreateCommand();
        checkCmd.CommandText = "SELECT COUNT(*) FROM sys.tables WHERE name = @tableName";
        checkCmd.AddParameter("@tableName", tableName);
        // COUNT(*) returns a boxed int; a null result is treated as 0.
        var exists = (int)(await checkCmd.ExecuteScalarAsync() ?? 0);
        if (exists == 0)
            return new Error($"Table '{tableName}' does not exist in the database", null);

        // Check columns exist on the table
        await using var colCmd = connection.CreateCommand();
        colCmd.CommandText = """
            SELECT COUNT(*) FROM sys.columns c
                    INNER JOIN sys.tables t ON c.object_id = t.object_id
                    WHERE t.name = @tableName AND c.name IN (@col1, @col2)
            """;
        colCmd.AddParameter("@tableName", tableName);
        colCmd.AddParameter("@col1", binaryColumn);
        colCmd.AddParameter("@col2", extensionColumn);
        var colCount = (int)(await colCmd.ExecuteScalarAsync() ?? 0);
        // Fewer than two matches means at least one column is missing. If both arguments name the
        // same column, IN matches only one row, so the count is 1 and this also fails.
        if (colCount < 2)
            return new Error($"One or both columns '{binaryColumn}', '{extensionColumn}' do not exist on table '{tableName}'", null);

        return null;
    }

    // ============================================================
    // Shared utility helpers
    // ============================================================

    private static void AppendInClause(System.Data.Common.DbCommand cmd, System.Text.StringBuilder sql, string columnName, List<Guid> ids)
    {
        // Example: three ids give " AND KONFIG_BASE_ID IN (@id0,@id1,@id2)". Parameter names start
        // at @id0 again for each command; this is allowed because each chunk gets a new command.
        sql.Append($" AND {columnName} IN (");
        for (int i = 0; i < ids.Count; i++)
        {
            var paramName = $"@id{i}";
            if (i > 0) sql.Append(',');
            sql.Append(paramName);
            cmd.AddParameter(paramName, ids[i]);
        }
        sql.Append(')');
    }

    private static List<List<T>> ChunkList<T>(List<T> source, int chunkSize)
    {
        var chunks = new List<List<T>>();
        // Example: 4500 items with chunkSize 2000 give ranges 0–1999, 2000–3999 and 4000–4499; the
        // last chunk is shorter, and an empty source yields no chunks.
        for (int i = 0; i < source.Count; i += chunkSize)
            chunks.Add(source.GetRange(i, Math.Min(chunkSize, source.Count - i)));
        return chunks;
    }
}
