/*
 * Reads entries back out of a zip archive during an import. Each entry is looked up as a ".mpack"
 * file under a root folder. It is then turned either into a DataTable through DataTableSerializer
 * or into an object of a chosen type through MessagePack. Both readers log the name before the
 * lookup. By default they treat a missing entry as success without a value rather than as an
 * error.
 */
using System;
using System.Data;
using System.IO.Compression;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using MessagePack;
using ZENSANIA.SerializeHelper.Serializers;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    public class ArchiveToEntityHelper
    {
        private System.IO.Compression.ZipArchive Archive { get; }
        private ZENSANIA.LeegooBuilder.Server.Entities.Entity Entity { get; }
        private Action<LogEntry> OnLog { get; }
        private string RootPathInZipfile { get; }

        /// <summary>
        /// A single trailing slash is cut from the root so the readers can always join with "/".
        /// For example, "export/" becomes "export", giving paths such as "export/Items.mpack"; only
        /// one slash is removed.
        /// </summary>
        public ArchiveToEntityHelper(System.IO.Compression.ZipArchive archive, Action<LogEntry> onLog, ZENSANIA.LeegooBuilder.Server.Entities.Entity entity, string rootPathInZipfile = "")
        {
            if(rootPathInZipfile.EndsWith("/"))
            {
                rootPathInZipfile = rootPathInZipfile[..^1];
            }
            Archive = archive;
            OnLog = onLog;
            RootPathInZipfile = rootPathInZipfile;
            Entity = entity;
        }

        public async Task<Result<DataTable>> GetDataTableFromZip(string fileName, bool ignoreIfNotExist = true)
        {
            OnLog?.Invoke(new LogEntry(LogEntry.LogType.Info, $"Extracting {fileName} from archive"));

            var entry = Archive.GetEntry(RootPathInZipfile + "/" + fileName + ".mpack");
            if (entry == null)
            {
                // With ignoreIfNotExist, a missing entry returns an Ok built without a table.
                // Callers must therefore check the value as well as Successful.
                if(ignoreIfNotExist)
                {
                    return new Ok<DataTable>();
                }
                return new Error<DataTable>($"Entry {fileName} not found in archive");
            }

            await using var entryStream = entry.Open();
            var result = await DataTableSerializer.DeserializeFromStreamAsync(entryStream,fileName);
            // A failed deserialization is passed on unchanged, error included, instead of being
            // wrapped again.
            if (!result.Successful)
            {
                return result;
            }
            return new Ok<DataTable>(result.Value);
        }

        public async Task<Result<T>> GetEntityFromZip<T>(string fileName, bool ignoreIfNotExist = true)
        {
            // A null fileName falls back to the type name, so GetEntityFromZip<Item>(null) looks
            // for "<root>/Item.mpack".
            fileName ??= typeof(T).Name;

            OnLog?.Invoke(new LogEntry(LogEntry.LogType.Info, $"Extracting {fileName} from archive"));

            var entry = Archive.GetEntry(RootPathInZipfile + "/" + fileName + ".mpack");
            if (entry == null)
            {
                if (ignoreIfNotExist)
                {
                    return new Ok<T>();
                }
                return new Error<T>($"Entry {fileName} not found in archive");
            }

            await using var entryStream = entry.Open();

            // The whole entry stream goes to MessagePack with default options, so T must match the
            // type that was written. Malformed data throws here rather than returning an Error.
            var result = await MessagePackSerializer.DeserializeAsync<T>(entryStream);
            return new Ok<T>(result);
        }
    }
}
