/*
 * Manages the documentation files attached to scripts. Each script has one README.md plus a
 * limited number of additional files, stored as ScriptDocumentation assignment rows that link a
 * script to a StoredFile handled by FileService. Each synchronous method blocks on its async
 * counterpart. Creation writes an empty stored file first, and content arrives afterwards through
 * SaveDataAsync. Import validates everything into a snapshot before any write, then replaces
 * README content, deletes additional files missing from the import and upserts the rest, inside
 * one transaction on relational providers. Public methods log exceptions and return them as
 * errors.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using Constants = ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using ZENSANIA.BasicHelpers.Helpers;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Files;

public class ScriptDocumentationService : ServiceBase, IScriptDocumentationService
{
    /// <summary>
    /// Returned by CreateAsync and also matched on ShortMessage by GetOrCreateReadmeFileIdAsync to
    /// detect a concurrent README, so both sides must keep using this constant.
    /// </summary>
    private const string ReadmeAlreadyExistsMessage = "The README.md documentation file already exists.";

    /// <summary>
    /// Each public operation creates its own context from this factory and disposes it with await
    /// using; private overloads that take a ctx share the caller's context.
    /// </summary>
    private readonly LeegooContextFactory _dbFactory;
    /// <summary>
    /// Owns stored file bytes and metadata; this service only manages the assignment rows around
    /// them.
    /// </summary>
    private readonly FileService _fileService;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public ScriptDocumentationService(
        IIdentityService identityService,
        LeegooContextFactory dbFactory,
        FileService fileService)
        : base(identityService)
    {
        _dbFactory = dbFactory;
        _fileService = fileService;
    }

    /// <summary>
    /// Blocks on LoadListAsync through SynchronousAsyncRunner; every other synchronous member below
    /// follows the same pattern.
    /// </summary>
    public Result<List<ScriptDocumentation>> LoadList(Guid scriptId)
    {
        return SynchronousAsyncRunner.Run(() => LoadListAsync(scriptId));
    }

    /// <summary>
    /// Result always starts with a README entry and then lists the other files ordered by name,
    /// e.g. rows b.txt, README.md, a.md give README.md, a.md, b.txt.
    /// </summary>
    public async Task<Result<List<ScriptDocumentation>>> LoadListAsync(Guid scriptId)
    {
        try
        {
            if (scriptId == Guid.Empty)
            {
                return new Error("Script identifier is required.");
            }

            // Existence is checked with a separate short-lived context before the query context is
            // opened.
            if (!await ScriptExistsAsync(scriptId))
            {
                return new Error("Script not found.");
            }

            await using var ctx = _dbFactory.Create();
            var rows = await QueryAssignments(ctx)
                .Where(x => x.ScriptID == scriptId)
                .ToListAsync();

            // If several README rows exist, SelectReadme picks the earliest created one.
            var readme = SelectReadme(rows);
            // With no README row, an unsaved placeholder with empty ScriptDocumentationID and
            // StoredFileID stands in; SaveDataAsync treats an empty stored file id as
            // find-or-create the README.
            var list = new List<ScriptDocumentation> { readme ?? CreatePlaceholder(scriptId) };

            // Drops the chosen README by reference and also any further README rows, so duplicates
            // never appear as additional files.
            list.AddRange(rows
                .Where(r => r != readme && !IsReadmeFile(r))
                .OrderBy(r => r.File?.Name));

            return list;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<List<ScriptDocumentation>>(ex);
        }
    }

    public Result<byte[]> LoadData(Guid storedFileId)
    {
        return SynchronousAsyncRunner.Run(() => LoadDataAsync(storedFileId));
    }

    /// <summary>
    /// An empty id yields an empty byte array as success, not an error; any other id is served only
    /// if it is linked as script documentation.
    /// </summary>
    public async Task<Result<byte[]>> LoadDataAsync(Guid storedFileId)
    {
        try
        {
            if (storedFileId == Guid.Empty)
            {
                return Array.Empty<byte>();
            }

            await using var ctx = _dbFactory.Create();
            if (!await ctx.ScriptDocumentation
                    .AsNoTracking()
                    .AnyAsync(x => x.StoredFileID == storedFileId))
            {
                return new Error("File is not script documentation.");
            }

            return await _fileService.LoadDataAsync(storedFileId);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result<bool> HasExportableDocumentation(List<Guid> scriptIds)
    {
        return SynchronousAsyncRunner.Run(() => HasExportableDocumentationAsync(scriptIds));
    }

    public async Task<Result<bool>> HasExportableDocumentationAsync(List<Guid> scriptIds)
    {
        try
        {
            // Null input or a list holding only empty ids becomes an empty list and returns false
            // without touching the database.
            var ids = scriptIds?.Where(id => id != Guid.Empty).Distinct().ToList() ?? [];
            if (ids.Count == 0)
            {
                return false;
            }

            await using var ctx = _dbFactory.Create();
            // Same rule as IsExportable, written so it translates to SQL: a README.md with Size 0
            // does not count, while a README of 12 bytes or any other file such as notes.txt does.
            return await ctx.ScriptDocumentation
                .AsNoTracking()
                .AnyAsync(x => ids.Contains(x.ScriptID) &&
                               x.File != null &&
                               (x.File.Name != "README" ||
                                x.File.Extension != ".md" ||
                                x.File.Size > 0));
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<bool>(ex);
        }
    }

    public Result<List<ScriptDocumentationExportFile>> LoadExportableFiles(List<Guid> scriptIds)
    {
        return SynchronousAsyncRunner.Run(() => LoadExportableFilesAsync(scriptIds));
    }

    /// <summary>
    /// Loads bytes per exportable row; the first failed load aborts the whole export and returns no
    /// partial list.
    /// </summary>
    public async Task<Result<List<ScriptDocumentationExportFile>>> LoadExportableFilesAsync(List<Guid> scriptIds)
    {
        try
        {
            var rows = await QueryExportableAssignmentsAsync(scriptIds);
            var result = new List<ScriptDocumentationExportFile>();

            foreach (var row in rows)
            {
                var fileName = ToExportFileName(row.File);
                // Rows whose name and extension are empty after sanitising are skipped silently.
                if (string.IsNullOrEmpty(fileName))
                {
                    continue;
                }

                var (error, data) = await _fileService.LoadDataAsync(row.StoredFileID);
                if (error != null)
                {
                    _logger.Error(error);
                    return error;
                }

                // Null data from the file service is exported as an empty array.
                result.Add(new ScriptDocumentationExportFile
                {
                    ScriptId = row.ScriptID,
                    FileName = fileName,
                    Data = data ?? []
                });
            }

            return result;
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error<List<ScriptDocumentationExportFile>>(ex);
        }
    }

    public Result ImportFiles(ImportScriptDocumentationFilesArgs args)
    {
        return SynchronousAsyncRunner.Run(() => ImportFilesAsync(args));
    }

    /// <summary>
    /// Validation happens entirely in CreateImportSnapshotAsync before any write, so a bad entry
    /// leaves the stored documentation untouched.
    /// </summary>
    public async Task<Result> ImportFilesAsync(ImportScriptDocumentationFilesArgs args)
    {
        try
        {
            var (snapshotError, snapshot) = await CreateImportSnapshotAsync(args);
            if (snapshotError != null)
            {
                return snapshotError;
            }

            return await RestoreImportSnapshotAsync(snapshot);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    public Result<ScriptDocumentation> Save(ScriptDocumentation documentation)
    {
        return SynchronousAsyncRunner.Run(() => SaveAsync(documentation));
    }

    /// <summary>
    /// Opens a new context per call; internal callers use the ctx overload to stay inside their own
    /// context or transaction.
    /// </summary>
    public async Task<Result<ScriptDocumentation>> SaveAsync(ScriptDocumentation documentation)
    {
        try
        {
            await using var ctx = _dbFactory.Create();
            return await SaveAsync(ctx, documentation);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    /// <summary>
    /// Routes on the two ids: both empty means create, both set means update of the header only,
    /// since content goes through SaveDataAsync; one empty and one set is rejected.
    /// </summary>
    private async Task<Result<ScriptDocumentation>> SaveAsync(Entity ctx, ScriptDocumentation documentation)
    {
        try
        {
            if (documentation == null)
            {
                return new Error("Documentation is required.");
            }

            if (documentation.ScriptID == Guid.Empty)
            {
                return new Error("Script identifier is required.");
            }

            if (documentation.File == null)
            {
                return new Error("File header is required.");
            }

            var isNew = documentation.ScriptDocumentationID == Guid.Empty;
            if (isNew != (documentation.StoredFileID == Guid.Empty))
            {
                return new Error("Assignment and stored file identifiers must both be empty or both be set.");
            }

            // UpdateHeaderAsync does not receive ctx and works with its own contexts.
            return isNew
                ? await CreateAsync(ctx, documentation)
                : await UpdateHeaderAsync(documentation);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return ex;
        }
    }

    public Result SaveData(Guid scriptId, Guid storedFileId, byte[] data)
    {
        return SynchronousAsyncRunner.Run(() => SaveDataAsync(scriptId, storedFileId, data));
    }

    /// <summary>
    /// Opens its own context; import calls the ctx overload so writes share the import transaction.
    /// </summary>
    public async Task<Result> SaveDataAsync(Guid scriptId, Guid storedFileId, byte[] data)
    {
        try
        {
            await using var ctx = _dbFactory.Create();
            return await SaveDataAsync(ctx, scriptId, storedFileId, data);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    /// <summary>
    /// An empty storedFileId targets the README, creating it if missing; any other id must belong
    /// to this script's documentation, so a file of another script is refused.
    /// </summary>
    private async Task<Result> SaveDataAsync(Entity ctx, Guid scriptId, Guid storedFileId, byte[] data)
    {
        try
        {
            if (scriptId == Guid.Empty)
            {
                return new Error("Script identifier is required.");
            }

            var fileId = storedFileId;
            if (fileId == Guid.Empty)
            {
                var (fileIdError, readmeFileId) = await GetOrCreateReadmeFileIdAsync(ctx, scriptId);
                if (fileIdError != null)
                {
                    return fileIdError;
                }

                fileId = readmeFileId;
            }
            else if (!await AssignmentExistsAsync(ctx, scriptId, fileId))
            {
                return new Error("File is not script documentation.");
            }

            // Loaded through ctx so the later save runs in the same context and transaction.
            var (loadError, storedFile) = await _fileService.LoadAsync(new LoadFileArgs { FileId = fileId }, ctx);
            if (loadError != null)
            {
                return loadError;
            }

            storedFile.Data = new StoredFileData(data);
            // The size is checked after the new bytes are attached but before SaveAsync, so
            // oversized data is never written by this call.
            var error = Constants.ScriptDocs.ValidateFileSize(storedFile.Data.Bytes.Length);
            if (error != null)
            {
                return new Error(error);
            }

            var (saveError, _) = await _fileService.SaveAsync(storedFile, ctx);
            if (saveError != null)
            {
                return saveError;
            }

            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    public Result Delete(Guid scriptDocumentationId)
    {
        return SynchronousAsyncRunner.Run(() => DeleteAsync(scriptDocumentationId));
    }

    public async Task<Result> DeleteAsync(Guid scriptDocumentationId)
    {
        try
        {
            await using var ctx = _dbFactory.Create();
            return await DeleteAsync(ctx, scriptDocumentationId);
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    /// <summary>
    /// An empty id is what the README placeholder carries, so it gets the README error instead of a
    /// not-found error.
    /// </summary>
    private async Task<Result> DeleteAsync(Entity ctx, Guid scriptDocumentationId)
    {
        try
        {
            if (scriptDocumentationId == Guid.Empty)
            {
                return new Error("The README.md documentation file cannot be deleted.");
            }

            // Queried with tracking, unlike QueryAssignments, because the entities are removed
            // below.
            var row = await ctx.ScriptDocumentation
                .Include(x => x.File)
                .FirstOrDefaultAsync(x => x.ScriptDocumentationID == scriptDocumentationId);
            if (row == null)
            {
                return new Error("Documentation file not found.");
            }

            if (IsReadmeFile(row))
            {
                return new Error("The README.md documentation file cannot be deleted.");
            }

            if (row.File == null)
            {
                return new Error("Stored file not found.");
            }

            // Assignment and stored file are removed together in a single SaveChangesAsync.
            ctx.ScriptDocumentation.Remove(row);
            ctx.StoredFile.Remove(row.File);

            await ctx.SaveChangesAsync();
            return new Ok();
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new Error(ex);
        }
    }

    /// <summary>
    /// Order: script check, README defaults, extension check, then README uniqueness or the
    /// additional-file limit, then an empty stored file, then the assignment row.
    /// </summary>
    private async Task<Result<ScriptDocumentation>> CreateAsync(Entity ctx, ScriptDocumentation documentation)
    {
        if (!await ScriptExistsAsync(ctx, documentation.ScriptID))
        {
            return new Error("Script not found.");
        }

        var file = documentation.File!;
        // A README name with a blank extension becomes .md here, before the extension is
        // validated.
        ApplyReadmeDefaults(file);

        var extensionError = Constants.ScriptDocs.ValidateExtension(file.Extension);
        if (extensionError != null)
        {
            return new Error(extensionError);
        }

        var isReadme = IsReadmeFile(file);
        if (isReadme)
        {
            var existingReadme = await FindReadmeAsync(ctx, documentation.ScriptID);
            if (existingReadme != null)
            {
                return new Error(ReadmeAlreadyExistsMessage);
            }
        }
        else
        {
            // A file that is not README.md but whose name the README rule still recognises is
            // refused, so no second README-like file can be created.
            if (Constants.ScriptDocs.IsReadmeFileName(file.Name))
            {
                return new Error("A file cannot be renamed to README.md.");
            }

            // The count excludes the README and is taken before this file is added; the limit
            // itself lives in Constants.ScriptDocs.
            var additionalCountError = Constants.ScriptDocs.ValidateAdditionalFileCount(
                await CountAdditionalFilesAsync(ctx, documentation.ScriptID));
            if (additionalCountError != null)
            {
                return new Error(additionalCountError);
            }
        }

        // New files always start with empty content; callers write data afterwards with
        // SaveDataAsync.
        var storedFile = new StoredFile
        {
            Name = file.Name,
            Extension = file.Extension,
            Description = file.Description,
            Data = new StoredFileData(EmptyMarkdownBytes)
        };

        var (fileError, storedFileId) = await _fileService.SaveAsync(storedFile, ctx);
        if (fileError != null)
        {
            return fileError;
        }

        try
        {
            var assignment = new ScriptDocumentation
            {
                ScriptDocumentationID = Guid.NewGuid(),
                ScriptID = documentation.ScriptID,
                StoredFileID = storedFileId
            };

            ctx.ScriptDocumentation.Add(assignment);
            await ctx.SaveChangesAsync();

            // Re-checked after commit to catch a README inserted between FindReadmeAsync and this
            // save; if another README exists, this assignment is removed and the duplicate error
            // returned.
            if (isReadme && await HasOtherReadmeAsync(ctx, documentation.ScriptID, assignment.ScriptDocumentationID))
            {
                ctx.ScriptDocumentation.Remove(assignment);
                await ctx.SaveChangesAsync();
                // The stored file is deleted directly only when no transaction is open; otherwise
                // the transaction's rollback is left to discard it.
                await DeleteStoredFileOutsideTransactionAsync(ctx, storedFileId);
                return new Error(ReadmeAlreadyExistsMessage);
            }

            var (loadError, saved) = await LoadAssignmentAsync(ctx, assignment.ScriptDocumentationID);
            if (loadError != null)
            {
                return loadError;
            }

            return saved;
        }
        catch (Exception)
        {
            // Cleans up the stored file created above, then rethrows so the caller's catch logs
            // and reports the exception.
            await DeleteStoredFileOutsideTransactionAsync(ctx, storedFileId);
            throw;
        }
    }

    /// <summary>
    /// Changes only name, extension and description; the stored file id and script id must match
    /// the saved assignment, so neither can be moved.
    /// </summary>
    private async Task<Result<ScriptDocumentation>> UpdateHeaderAsync(ScriptDocumentation documentation)
    {
        if (!await this.ScriptExistsAsync(documentation.ScriptID))
        {
            return new Error("Script not found.");
        }

        await using var ctx = _dbFactory.Create();
        var existing = await QueryAssignments(ctx)
            .FirstOrDefaultAsync(x => x.ScriptDocumentationID == documentation.ScriptDocumentationID);
        if (existing == null)
        {
            return new Error("Documentation file not found.");
        }

        if (existing.StoredFileID != documentation.StoredFileID)
        {
            return new Error("Stored file identifier does not match the assignment.");
        }

        if (existing.ScriptID != documentation.ScriptID)
        {
            return new Error("Script identifier cannot be changed.");
        }

        var fileHeader = documentation.File!;
        // A README keeps its name and extension whatever the caller sent, so it cannot be renamed
        // away.
        if (IsReadmeFile(existing))
        {
            fileHeader.Name = "README";
            fileHeader.Extension = ".md";
        }
        else
        {
            ApplyReadmeDefaults(fileHeader);

            if (Constants.ScriptDocs.IsReadmeFileName(fileHeader.Name))
            {
                return new Error("A file cannot be renamed to README.md.");
            }

            var extensionError = Constants.ScriptDocs.ValidateExtension(fileHeader.Extension);
            if (extensionError != null)
            {
                return new Error(extensionError);
            }
        }

        var metadata = new StoredFile
        {
            StoredFileID = existing.StoredFileID,
            Name = fileHeader.Name,
            Extension = fileHeader.Extension,
            Description = fileHeader.Description
        };

        // Any result that is not an Error is treated as success.
        var error = await _fileService.UpdateMetadataAsync(metadata) as Error;
        if (error != null)
        {
            return error;
        }

        // Reloaded through a fresh context so the returned row carries the updated file header
        // with creator and modifier details.
        var (loadError, saved) = await this.LoadAssignmentAsync(existing.ScriptDocumentationID);
        if (loadError != null)
        {
            return loadError;
        }

        return saved;
    }

    private async Task<Result<ScriptDocumentation>> LoadAssignmentAsync(Guid scriptDocumentationId)
    {
        await using var ctx = _dbFactory.Create();
        return await LoadAssignmentAsync(ctx, scriptDocumentationId);
    }

    private async Task<Result<ScriptDocumentation>> LoadAssignmentAsync(Entity ctx, Guid scriptDocumentationId)
    {
        var row = await QueryAssignments(ctx)
            .FirstOrDefaultAsync(x => x.ScriptDocumentationID == scriptDocumentationId);
        if (row == null)
        {
            return new Error("Documentation file not found.");
        }

        return row;
    }

    /// <summary>
    /// Loads all rows of the script and lets SelectReadme apply the in-memory README rule and
    /// tie-break.
    /// </summary>
    private async Task<ScriptDocumentation?> FindReadmeAsync(Entity ctx, Guid scriptId)
    {
        var rows = await QueryAssignments(ctx)
            .Where(x => x.ScriptID == scriptId)
            .ToListAsync();

        return SelectReadme(rows);
    }

    /// <summary>
    /// Excludes the caller's own assignment so only a different README row counts.
    /// </summary>
    private async Task<bool> HasOtherReadmeAsync(Entity ctx, Guid scriptId, Guid assignmentId)
    {
        var rows = await QueryAssignments(ctx)
            .Where(x => x.ScriptID == scriptId && x.ScriptDocumentationID != assignmentId)
            .ToListAsync();

        return rows.Any(IsReadmeFile);
    }

    /// <summary>
    /// Returns the README's stored file id, creating an empty README through the create path when
    /// none exists.
    /// </summary>
    private async Task<Result<Guid>> GetOrCreateReadmeFileIdAsync(Entity ctx, Guid scriptId)
    {
        if (!await ScriptExistsAsync(ctx, scriptId))
        {
            return new Error<Guid>("Script not found.");
        }

        var existing = await FindReadmeAsync(ctx, scriptId);
        if (existing != null)
        {
            return existing.StoredFileID;
        }

        var (saveError, saved) = await SaveAsync(ctx, new ScriptDocumentation
        {
            ScriptID = scriptId,
            File = new StoredFile
            {
                Name = "README",
                Extension = ".md"
            }
        });

        if (saveError != null)
        {
            // The create lost a race to another README; looking again returns that README instead
            // of failing.
            if (saveError.ShortMessage == ReadmeAlreadyExistsMessage)
            {
                existing = await FindReadmeAsync(ctx, scriptId);
                if (existing != null)
                {
                    return existing.StoredFileID;
                }
            }

            return saveError;
        }

        // saved is set whenever saveError is null.
        return saved!.StoredFileID;
    }

    private async Task<bool> ScriptExistsAsync(Guid scriptId)
    {
        await using var ctx = _dbFactory.Create();
        return await ScriptExistsAsync(ctx, scriptId);
    }

    /// <summary>
    /// SYS_SCRIPTSKP holds the scripts; only the id is compared.
    /// </summary>
    private static async Task<bool> ScriptExistsAsync(Entity ctx, Guid scriptId)
    {
        return await ctx.SYS_SCRIPTSKP
            .AsNoTracking()
            .AnyAsync(x => x.SYS_SCRIPTSKP_ID == scriptId);
    }

    /// <summary>
    /// Both script and stored file must match, so a file documented for another script is not
    /// accepted here.
    /// </summary>
    private static async Task<bool> AssignmentExistsAsync(Entity ctx, Guid scriptId, Guid storedFileId)
    {
        return await ctx.ScriptDocumentation
            .AsNoTracking()
            .AnyAsync(x => x.ScriptID == scriptId && x.StoredFileID == storedFileId);
    }

    /// <summary>
    /// Filters in memory with IsReadmeFile, so only non-README rows are counted.
    /// </summary>
    private async Task<int> CountAdditionalFilesAsync(Entity ctx, Guid scriptId)
    {
        var rows = await QueryAssignments(ctx)
            .Where(x => x.ScriptID == scriptId)
            .ToListAsync();

        return rows.Count(row => !IsReadmeFile(row));
    }

    private async Task<List<ScriptDocumentation>> QueryExportableAssignmentsAsync(List<Guid>? scriptIds)
    {
        // Same id normalisation as HasExportableDocumentationAsync; no ids means no query.
        var ids = scriptIds?.Where(id => id != Guid.Empty).Distinct().ToList() ?? [];
        if (ids.Count == 0)
        {
            return [];
        }

        await using var ctx = _dbFactory.Create();
        var rows = await QueryAssignments(ctx)
            .Where(x => ids.Contains(x.ScriptID))
            .ToListAsync();

        // IsExportable drops rows without a file and empty READMEs.
        return rows.Where(row => IsExportable(row.File)).ToList();
    }

    /// <summary>
    /// No-tracking query that includes each file with its creator's and modifier's person data;
    /// results are for reading only and cannot be passed to Remove.
    /// </summary>
    private static IQueryable<ScriptDocumentation> QueryAssignments(Entity ctx)
    {
        return ctx.ScriptDocumentation
            .AsNoTracking()
            .Include(x => x.File)
            .ThenInclude(x => x!.Creator)
            .ThenInclude(creator => creator.PersonItem)
            .Include(x => x.File)
            .ThenInclude(x => x!.Modifier)
            .ThenInclude(modifier => modifier.PersonItem);
    }

    /// <summary>
    /// Only fills a blank extension on a README name; a non-blank extension such as .txt is kept
    /// and later checked.
    /// </summary>
    private static void ApplyReadmeDefaults(StoredFile file)
    {
        if (!Constants.ScriptDocs.IsReadmeFileName(file.Name))
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(file.Extension))
        {
            file.Extension = ".md";
        }
    }

    /// <summary>
    /// Rows without CreateDate sort last via DateTime.MaxValue, and ties fall back to the id so the
    /// same README is picked every time.
    /// </summary>
    private static ScriptDocumentation? SelectReadme(IEnumerable<ScriptDocumentation> rows)
    {
        return rows
            .Where(IsReadmeFile)
            .OrderBy(r => r.CreateDate ?? DateTime.MaxValue)
            .ThenBy(r => r.ScriptDocumentationID)
            .FirstOrDefault();
    }

    private static bool IsReadmeFile(ScriptDocumentation? row)
    {
        return Constants.ScriptDocs.IsReadmeFile(row?.File?.Name, row?.File?.Extension);
    }

    private static bool IsReadmeFile(StoredFile? file)
    {
        return Constants.ScriptDocs.IsReadmeFile(file?.Name, file?.Extension);
    }

    /// <summary>
    /// Non-README files always export; a README only when it has content, e.g. Size 0 is skipped
    /// and Size 5 exported.
    /// </summary>
    private static bool IsExportable(StoredFile? file)
    {
        return file != null && (!IsReadmeFile(file) || file.Size > 0);
    }

    /// <summary>
    /// Joins name and extension and removes characters Path.GetInvalidFileNameChars reports for the
    /// current platform, e.g. "a/b" and ".md" give "ab.md"; null name and extension give an empty
    /// string, which the caller skips.
    /// </summary>
    private static string ToExportFileName(StoredFile? file)
    {
        if (file == null)
        {
            return string.Empty;
        }

        var fileName = (file.Name ?? string.Empty) + (file.Extension ?? string.Empty);
        return Path
            .GetInvalidFileNameChars()
            .Aggregate(fileName, (current, c) => current.Replace(c.ToString(), string.Empty));
    }

    private static ScriptDocumentation CreatePlaceholder(Guid scriptId)
    {
        return new ScriptDocumentation
        {
            ScriptID = scriptId,
            File = new StoredFile
            {
                Name = "README",
                Extension = ".md"
            }
        };
    }

    /// <summary>
    /// Checks only, with no writes: arguments, script existence, every file entry, and at most 20
    /// additional files, so 21 fails before anything changes.
    /// </summary>
    private async Task<Result<ImportSnapshot>> CreateImportSnapshotAsync(ImportScriptDocumentationFilesArgs? args)
    {
        if (args == null)
        {
            return new Error<ImportSnapshot>("Import arguments are required.");
        }

        if (args.ScriptId == Guid.Empty)
        {
            return new Error<ImportSnapshot>("Script identifier is required.");
        }

        if (!await ScriptExistsAsync(args.ScriptId))
        {
            return new Error<ImportSnapshot>("Script not found.");
        }

        var (validationError, parsed) = ParseImportFiles(args.Files);
        if (validationError != null)
        {
            return validationError;
        }

        // ParseImportFiles rejects duplicate names, so at most one README entry can be present.
        var readme = parsed!.FirstOrDefault(file => file.IsReadme);
        var additional = parsed!.Where(file => !file.IsReadme).ToList();
        if (additional.Count > 20)
        {
            return new Error<ImportSnapshot>("The maximum number of additional documentation files is 20.");
        }

        return new ImportSnapshot(args.ScriptId, readme, additional);
    }

    /// <summary>
    /// Relational providers run the restore in a transaction; others such as an in-memory store run
    /// without one.
    /// </summary>
    private async Task<Result> RestoreImportSnapshotAsync(ImportSnapshot snapshot)
    {
        await using var ctx = _dbFactory.Create();
        if (!ctx.Database.IsRelational())
        {
            return await RestoreImportSnapshotAsync(ctx, snapshot);
        }

        await using var transaction = await ctx.Database.BeginTransactionAsync();
        var result = await RestoreImportSnapshotAsync(ctx, snapshot);
        // Returning without CommitAsync lets disposal of the transaction roll back every write
        // done so far.
        if (!result.Successful)
        {
            return result;
        }

        await transaction.CommitAsync();
        return result;
    }

    /// <summary>
    /// Existing additional files are captured before any change, and deletions run before creations
    /// so removed files free slots for the additional-file limit in CreateAsync.
    /// </summary>
    private async Task<Result> RestoreImportSnapshotAsync(Entity ctx, ImportSnapshot snapshot)
    {
        var existingAdditional = await LoadAdditionalAssignmentsAsync(ctx, snapshot.ScriptId);
        var (readmeError, _) = await ImportReadmeAsync(ctx, snapshot);
        if (readmeError != null)
        {
            return readmeError;
        }

        var (deleteError, _) = await DeleteRemovedAdditionalFilesAsync(ctx, existingAdditional, snapshot.Additional);
        if (deleteError != null)
        {
            return deleteError;
        }

        var (upsertError, _) = await UpsertAdditionalFilesAsync(ctx, snapshot.ScriptId, existingAdditional, snapshot.Additional);
        if (upsertError != null)
        {
            return upsertError;
        }

        return new Ok();
    }

    private async Task<List<ScriptDocumentation>> LoadAdditionalAssignmentsAsync(Entity ctx, Guid scriptId)
    {
        var rows = await QueryAssignments(ctx)
            .Where(x => x.ScriptID == scriptId)
            .ToListAsync();

        return rows.Where(row => !IsReadmeFile(row)).ToList();
    }

    /// <summary>
    /// An import without a README leaves the current README unchanged.
    /// </summary>
    private async Task<Result<bool>> ImportReadmeAsync(Entity ctx, ImportSnapshot snapshot)
    {
        if (snapshot.Readme == null)
        {
            return true;
        }

        // Guid.Empty routes SaveDataAsync to find or create the README.
        if (await SaveDataAsync(ctx, snapshot.ScriptId, Guid.Empty, snapshot.Readme.Data) is Error readmeError)
        {
            return readmeError;
        }

        return true;
    }

    /// <summary>
    /// Deletes every existing additional file with no exact incoming match; matching is
    /// case-sensitive, so Notes.md replacing notes.md deletes the old file and creates a new one.
    /// </summary>
    private async Task<Result<bool>> DeleteRemovedAdditionalFilesAsync(
        Entity ctx,
        List<ScriptDocumentation> existingAdditional,
        List<ParsedImportFile> incomingAdditional)
    {
        foreach (var extra in existingAdditional)
        {
            if (incomingAdditional.Exists(file => NamesMatch(file, extra.File)))
            {
                continue;
            }

            if (await DeleteAsync(ctx, extra.ScriptDocumentationID) is Error deleteError)
            {
                return deleteError;
            }
        }

        return true;
    }

    /// <summary>
    /// A matching file gets its bytes overwritten; an unmatched one is created with empty content
    /// and then filled by a second SaveDataAsync call.
    /// </summary>
    private async Task<Result<bool>> UpsertAdditionalFilesAsync(
        Entity ctx,
        Guid scriptId,
        List<ScriptDocumentation> existingAdditional,
        List<ParsedImportFile> incomingAdditional)
    {
        foreach (var extra in incomingAdditional)
        {
            var existing = existingAdditional.FirstOrDefault(row => NamesMatch(extra, row.File));
            if (existing != null)
            {
                if (await SaveDataAsync(ctx, scriptId, existing.StoredFileID, extra.Data) is Error updateError)
                {
                    return updateError;
                }

                continue;
            }

            var (createError, created) = await SaveAsync(ctx, new ScriptDocumentation
            {
                ScriptID = scriptId,
                File = new StoredFile
                {
                    Name = extra.Name,
                    Extension = extra.Extension
                }
            });
            if (createError != null)
            {
                return createError;
            }

            if (await SaveDataAsync(ctx, scriptId, created!.StoredFileID, extra.Data) is Error dataError)
            {
                return dataError;
            }
        }

        return true;
    }

    /// <summary>
    /// Stops at the first invalid entry; a null or empty list parses to no files, which leaves the
    /// README alone and deletes every additional file on restore.
    /// </summary>
    private static Result<List<ParsedImportFile>> ParseImportFiles(List<ScriptDocumentationExportFile>? files)
    {
        var parsed = new List<ParsedImportFile>();
        var names = new HashSet<string>(StringComparer.Ordinal);

        foreach (var entry in files ?? [])
        {
            if (string.IsNullOrWhiteSpace(entry.FileName))
            {
                return new Error<List<ParsedImportFile>>("File name is required.");
            }

            // Entries must be flat file names; any slash or backslash is rejected.
            if (entry.FileName.Contains('/') || entry.FileName.Contains('\\'))
            {
                return new Error<List<ParsedImportFile>>("Nested documentation paths are not supported.");
            }

            // Splits at the last dot, e.g. "notes.v2.md" gives "notes.v2" and ".md", while ".md"
            // alone gives an empty name and is rejected.
            var name = Path.GetFileNameWithoutExtension(entry.FileName);
            var extension = Path.GetExtension(entry.FileName);
            if (string.IsNullOrWhiteSpace(name))
            {
                return new Error<List<ParsedImportFile>>("File name is required.");
            }

            var extensionError = Constants.ScriptDocs.ValidateExtension(extension);
            if (extensionError != null)
            {
                return new Error<List<ParsedImportFile>>(extensionError);
            }

            var sizeError = Constants.ScriptDocs.ValidateFileSize(entry.Data.Length);
            if (sizeError != null)
            {
                return new Error<List<ParsedImportFile>>(sizeError);
            }

            // An entry recognised by name as a README but not as the README file, for example with
            // another extension, is refused.
            if (!Constants.ScriptDocs.IsReadmeFile(name, extension) &&
                Constants.ScriptDocs.IsReadmeFileName(name))
            {
                return new Error<List<ParsedImportFile>>("A file cannot be renamed to README.md.");
            }

            // Comparison is ordinal, so "a.md" and "A.md" count as different files.
            if (!names.Add(name + extension))
            {
                return new Error<List<ParsedImportFile>>("Duplicate documentation file names are not allowed.");
            }

            parsed.Add(new ParsedImportFile(name, extension, entry.Data));
        }

        return parsed;
    }

    /// <summary>
    /// Inside a transaction the delete is skipped because rollback removes the stored file;
    /// otherwise FileService deletes it without being given this context.
    /// </summary>
    private async Task DeleteStoredFileOutsideTransactionAsync(Entity ctx, Guid storedFileId)
    {
        if (ctx.Database.CurrentTransaction != null)
        {
            return;
        }

        await _fileService.DeleteAsync(storedFileId);
    }

    /// <summary>
    /// Case-sensitive ordinal match on name and extension; a missing stored file never matches.
    /// </summary>
    private static bool NamesMatch(ParsedImportFile file, StoredFile? stored)
    {
        return stored != null &&
               string.Equals(file.Name, stored.Name, StringComparison.Ordinal) &&
               string.Equals(file.Extension, stored.Extension, StringComparison.Ordinal);
    }

    /// <summary>
    /// One validated import entry; IsReadme uses the same README rule as the rest of the service.
    /// </summary>
    private sealed record ParsedImportFile(string Name, string Extension, byte[] Data)
    {
        public bool IsReadme => Constants.ScriptDocs.IsReadmeFile(Name, Extension);
    }

    /// <summary>
    /// Holds the validated import with the README split from the additional files; it carries no
    /// database state.
    /// </summary>
    private sealed record ImportSnapshot(
        Guid ScriptId,
        ParsedImportFile? Readme,
        List<ParsedImportFile> Additional);

    /// <summary>
    /// Initial content for every newly created documentation file in CreateAsync.
    /// </summary>
    private static readonly byte[] EmptyMarkdownBytes = Array.Empty<byte>();
}
