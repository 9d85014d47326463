/*
 * Stores, lists, reads, updates and deletes file records and their byte content, creating a
 * database context for each public call and returning Result values. Each synchronous method runs
 * its async twin through SynchronousAsyncRunner. Saving validates the metadata and normalizes the
 * extension, then hashes the raw bytes with MD5, optionally compresses them with LZ4, and writes
 * the metadata together with a separate data entity. Loading with data reverses the compression
 * using the stored IsCompressed flag. The internal overloads take an existing context, so a caller
 * can run several operations on one context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Result = ZENSANIA.DataTransfer.DTO.Common.Result;
using Error = ZENSANIA.DataTransfer.DTO.Common.Error;
using Ok = ZENSANIA.DataTransfer.DTO.Common.Ok;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Files
{
  public class FileService
    : ServiceBase, IFileService
  {
    /// <summary>
    /// Limits checked by ValidateMetadata. The extension limit is checked after NormalizeExtension
    /// adds a leading dot, so "pdf" counts as 4 characters.
    /// </summary>
    private const int MaxFileNameLength = 260;
    private const int MaxExtensionLength = 32;
    private const int MaxDescriptionLength = 500;

    /// <summary>
    /// Used to create a new context for each public call, which is disposed when that call ends.
    /// </summary>
    private readonly LeegooContextFactory _dbFactory;
    private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

    public FileService(IIdentityService identityService, LeegooContextFactory dbFactory)
      : base(identityService)
    {
      _dbFactory = dbFactory;
    }

    public Result<List<StoredFile>> LoadList(LoadFileListArgs args)
    {
      return SynchronousAsyncRunner.Run(() => LoadListAsync(args));
    }

    public async Task<Result<List<StoredFile>>> LoadListAsync(LoadFileListArgs args)
    {
      try
      {
        await using var ctx = _dbFactory.Create();
        // The list query applies no Include of Data, so its entries carry metadata only.
        var list = await BuildFilteredQuery(ctx, args).ToListAsync().ConfigureAwait(false);
        return new Ok<List<StoredFile>>(list);
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return new Error<List<StoredFile>>(x);
      }
    }

    public Result<StoredFile> Load(LoadFileArgs args)
    {
      return SynchronousAsyncRunner.Run(() => LoadAsync(args));
    }

    public async Task<Result<StoredFile>> LoadAsync(LoadFileArgs args)
    {
      // Because of await using, the context stays open until the internal overload's task
      // completes.
      await using var ctx = _dbFactory.Create();
      return await LoadAsync(args, ctx);
    }

    /// <summary>
    /// Uses the caller's context and does not dispose it.
    /// </summary>
    internal async Task<Result<StoredFile>> LoadAsync(LoadFileArgs args, Entity ctx)
    {
      try
      {
        IQueryable<StoredFile> query = ctx.StoredFile.AsNoTracking().AsQueryable();
        if (args.IncludeFileData)
        {
          // The split query loads the data row in a second SQL statement instead of joining it
          // into the metadata query.
          query = query.Include(f => f.Data).AsSplitQuery();
        }

        var entity = await query
          .FirstOrDefaultAsync(f => f.StoredFileID == args.FileId)
          .ConfigureAwait(false);

        if (entity == null)
        {
          return new Error("File not found.");
        }

        // The entity is untracked, so replacing Bytes with the decompressed content changes only
        // the returned object, never the stored row.
        if (args.IncludeFileData)
        {
          if (entity.Data?.Bytes != null)
          {
            entity.Data.Bytes = DecompressIfNeeded(entity.Data.Bytes, entity.IsCompressed);
          }
        }

        return entity;
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return x;
      }
    }

    public Result<byte[]> LoadData(Guid fileId)
    {
      return SynchronousAsyncRunner.Run(() => LoadDataAsync(fileId));
    }

    public async Task<Result<byte[]>> LoadDataAsync(Guid fileId)
    {
      try
      {
        await using var ctx = _dbFactory.Create();
        var entity = await ctx.StoredFile.AsNoTracking().AsSplitQuery()
          .Include(x => x.Data)
          .FirstOrDefaultAsync(f => f.StoredFileID == fileId);

        if (entity == null)
        {
          return new Error("File not found.");
        }

        // Decompression follows the stored flag, so the caller gets the original bytes however
        // they were saved.
        return DecompressIfNeeded(entity.Data.Bytes, entity.IsCompressed);
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return x;
      }
    }

    public Result<Guid> Save(StoredFile file)
    {
      return SynchronousAsyncRunner.Run(() => SaveAsync(file));
    }

    public async Task<Result<Guid>> SaveAsync(StoredFile file)
    {
      await using var ctx = _dbFactory.Create();
      return await SaveAsync(file, ctx);
    }

    internal async Task<Result<Guid>> SaveAsync(StoredFile file, Entity ctx)
    {
      try
      {
        // Validation runs before any database work. The extension it returns is the normalized
        // form that gets stored.
        var validateError = ValidateMetadata(file, out var extension);
        if (validateError != null)
        {
          return validateError;
        }

        if (file.Data?.Bytes == null)
        {
          return new Error("File data is required.");
        }

        // The hash and the size come from the uncompressed input, so identical content gets the
        // same hash whether it is stored compressed or not.
        var hashCode = ComputeMd5Hash(file.Data.Bytes);
        var storedData = PrepareStoredData(file.Data.Bytes, file.IsCompressed);

        StoredFile entity;

        // An empty id means a new record whose id is generated here. A non-empty id must already
        // exist and is loaded tracked, with its Data, so that the assignments below are saved.
        if (file.StoredFileID == Guid.Empty)
        {
          entity = new StoredFile
          {
            StoredFileID = Guid.NewGuid()
          };
          ctx.StoredFile.Add(entity);
        }
        else
        {
          entity = await ctx.StoredFile.AsSplitQuery().Include(f => f.Data)
            .FirstOrDefaultAsync(f => f.StoredFileID == file.StoredFileID)
            .ConfigureAwait(false);
          if (entity == null)
          {
            return new Error("File not found.");
          }
        }

        entity.Name = file.Name;
        entity.Extension = extension;
        entity.Description = file.Description;
        entity.IsCompressed = file.IsCompressed;

        // A new record has no data entity yet, while an existing one may already have one.
        if (entity.Data == null)
        {
          entity.Data = new StoredFileData(storedData);
        }
        else
        {
          entity.Data.Bytes = storedData;
        }

        // Size is the uncompressed length. For example, a 1000-byte input stored as 300 compressed
        // bytes records Size 1000.
        entity.Size = file.Data.Bytes.Length;
        entity.Hash = hashCode;

        // A single SaveChanges writes the metadata and data changes together.
        await ctx.SaveChangesAsync().ConfigureAwait(false);
        return entity.StoredFileID;
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return x;
      }
    }

    public Result UpdateMetadata(StoredFile file)
    {
      return SynchronousAsyncRunner.Run(() => UpdateMetadataAsync(file));
    }

    public async Task<Result> UpdateMetadataAsync(StoredFile file)
    {
      try
      {
        // Only existing records can be updated. The content, IsCompressed, Size and Hash are left
        // unchanged.
        if (file.StoredFileID == Guid.Empty)
        {
          return new Error("File identifier is required.");
        }

        var validateError = ValidateMetadata(file, out var extension);
        if (validateError != null)
        {
          return validateError;
        }

        await using var ctx = _dbFactory.Create();
        // This query is tracked, unlike the read paths, so the property assignments below are
        // persisted.
        var entity = await ctx.StoredFile
          .FirstOrDefaultAsync(f => f.StoredFileID == file.StoredFileID)
          .ConfigureAwait(false);
        if (entity == null)
        {
          return new Error("File not found.");
        }

        entity.Name = file.Name;
        entity.Extension = extension;
        entity.Description = file.Description;
        await ctx.SaveChangesAsync().ConfigureAwait(false);
        return new Ok();
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return new Error(x);
      }
    }

    public Result Delete(Guid fileId)
    {
      return SynchronousAsyncRunner.Run(() => DeleteAsync(fileId));
    }

    public async Task<Result> DeleteAsync(Guid fileId)
    {
      try
      {
        await using var ctx = _dbFactory.Create();
        var entity = await ctx.StoredFile
          .FirstOrDefaultAsync(f => f.StoredFileID == fileId)
          .ConfigureAwait(false);

        if (entity == null)
        {
          return new Error("File not found.");
        }

        ctx.StoredFile.Remove(entity);
        await ctx.SaveChangesAsync().ConfigureAwait(false);
        return new Ok();
      }
      catch (Exception x)
      {
        _logger.Error(x);
        return new Error(x);
      }
    }

    /// <summary>
    /// Builds an untracked query that is filtered by id, ordered, then paged.
    /// </summary>
    private static IQueryable<StoredFile> BuildFilteredQuery(Entity ctx, LoadFileListArgs args)
    {
      IQueryable<StoredFile> query = ctx.StoredFile.AsNoTracking().AsQueryable();

      // A null or empty id list applies no filter, so all files are candidates.
      if (args.FileIds != null && args.FileIds.Count > 0)
      {
        query = query.Where(f => args.FileIds.Contains(f.StoredFileID));
      }

      // Ordering before Skip and Take gives stable pages. For example, Skip 20 and Take 10 return
      // the 21st to 30th files in id order.
      query = query.OrderBy(f => f.StoredFileID);

      if (args.Skip.HasValue)
      {
        query = query.Skip(args.Skip.Value);
      }

      if (args.Take.HasValue)
      {
        query = query.Take(args.Take.Value);
      }

      return query;
    }

    private static Error ValidateMetadata(StoredFile file, out string extension)
    {
      // Assigned first so that the out parameter is set even when validation fails early.
      extension = string.Empty;

      if (string.IsNullOrWhiteSpace(file.Name))
      {
        return new Error("File name is required.");
      }

      if (file.Name.Length > MaxFileNameLength)
      {
        return new Error($"File name exceeds {MaxFileNameLength} characters.");
      }

      // A null description is allowed. Only its length is limited.
      if (file.Description != null && file.Description.Length > MaxDescriptionLength)
      {
        return new Error($"Description exceeds {MaxDescriptionLength} characters.");
      }

      extension = NormalizeExtension(file.Extension, file.Name);
      if (string.IsNullOrWhiteSpace(extension))
      {
        return new Error("Extension is required.");
      }

      if (extension.Length > MaxExtensionLength)
      {
        return new Error($"Extension exceeds {MaxExtensionLength} characters.");
      }

      return null;
    }

    /// <summary>
    /// An explicit extension takes precedence over the file name. For example, " pdf " becomes
    /// ".pdf". With a blank extension and the name "report.txt", Path.GetExtension yields ".txt". A
    /// name without a dot yields an empty value, which is returned unchanged so that
    /// ValidateMetadata can reject it.
    /// </summary>
    private static string NormalizeExtension(string extension, string fileName)
    {
      var ext = string.IsNullOrWhiteSpace(extension)
        ? System.IO.Path.GetExtension(fileName)
        : extension.Trim();

      if (string.IsNullOrWhiteSpace(ext))
      {
        return ext;
      }

      if (!ext.StartsWith('.'))
      {
        return "." + ext;
      }

      return ext;
    }

    /// <summary>
    /// When compression is off, the input array itself is returned and stored.
    /// </summary>
    private static byte[] PrepareStoredData(byte[] uncompressedData, bool compress)
    {
      if (!compress)
      {
        return uncompressedData;
      }

      return CoreCompressionUtils.LZ4Pickler_Compress(uncompressedData);
    }

    /// <summary>
    /// The helper is called on every load, with the flag passed as 1 or 0, so the decision is left
    /// to the helper.
    /// </summary>
    private static byte[] DecompressIfNeeded(byte[] data, bool compressed)
    {
      return CoreCompressionUtils.LZ4Pickler_Decompress(data, compressed ? 1 : 0);
    }

    /// <summary>
    /// Produces lowercase hex without dashes: 32 characters for MD5's 16-byte digest.
    /// </summary>
    private static string ComputeMd5Hash(byte[] data)
    {
      using var md5 = MD5.Create();
      var hashResult = md5.ComputeHash(data);
      return BitConverter.ToString(hashResult).Replace("-", "").ToLower();
    }
  }
}
