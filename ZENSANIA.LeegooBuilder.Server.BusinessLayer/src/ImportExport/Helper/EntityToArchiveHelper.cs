/*
 * Writes export data into a zip archive as ".mpack" entries under a folder path, using the same
 * "<path>/<name>.mpack" pattern the import readers look up. Queried entities are loaded into a
 * list and serialized with MessagePack. A raw SQL select runs on the context's database
 * connection, is loaded into a DataTable and is written through DataTableSerializer. Every call
 * creates a new entry, so the archive must be open for writing.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Z.EntityFramework.Extensions;
using MessagePack;
using System.Text.Json;
using MessagePack.Resolvers;
using System.Data.Common;
using System.Data;
using ZENSANIA.SerializeHelper.Serializers;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper
{
    public class EntityToArchiveHelper
    {

        private System.IO.Compression.ZipArchive Archive { get; }
        private ZENSANIA.LeegooBuilder.Server.Entities.Entity Entity { get;}
        private Action<LogEntry> OnLog { get; }
        private string PathInZipfile { get; }

        /// <summary>
        /// A single trailing slash is cut so entry paths are always joined with exactly one "/",
        /// e.g. "export/" becomes "export".
        /// </summary>
        public EntityToArchiveHelper(System.IO.Compression.ZipArchive archive, Action<LogEntry> onLog, ZENSANIA.LeegooBuilder.Server.Entities.Entity entity, string pathInZipfile = "")
        {
            if (pathInZipfile.EndsWith("/"))
            {
                pathInZipfile = pathInZipfile[..^1];
            }

            Archive = archive;
            OnLog = onLog;
            PathInZipfile = pathInZipfile;
            Entity = entity;
        }

        public async Task AddEntityToZip<T>(string fileName, IQueryable<T> entity)
        {
            // fileNameInZip only feeds the log message. The original fileName, possibly null, goes
            // to AddEntryToZip, which then names the entry after the list's runtime type.
            var fileNameInZip = fileName ?? typeof(T).Name;
            OnLog?.Invoke(new LogEntry(LogEntry.LogType.Info, $"Adding {fileNameInZip} to export"));
            
            // The query runs here and is fully materialized, so the whole result is in memory
            // before serializing.
            var list = await entity.ToListAsync();

            await AddEntryToZip(fileName, list);
        }

        public async Task AddEntryToZip(string fileName, object obj)
        {
            var fileNameInZip = fileName ?? obj.GetType().Name;
            OnLog?.Invoke(new LogEntry(LogEntry.LogType.Info, $"Adding {fileNameInZip} to export"));
            // CreateEntry does not check existing names, so writing the same name twice yields two
            // entries with one path.
            var entry = Archive.CreateEntry(PathInZipfile + "/" + fileNameInZip + ".mpack");
            await using var entryStream = entry.Open();

            // The object is serialized with default MessagePack options, so its type must be
            // serializable by them and the reader must request a matching type.
            await MessagePackSerializer.SerializeAsync(entryStream, obj);

            await entryStream.FlushAsync();
        }

        public async Task AddRawSqlSelectToZip(string fileName, string sqlQuery)
        {
            OnLog?.Invoke(new LogEntry(LogEntry.LogType.Info, $"Adding {fileName} to export"));

            await using var command = Entity.Database.GetDbConnection().CreateCommand();
            // Without a connection the method only logs a warning and writes no entry.
            if(command.Connection == null)
            {
                OnLog?.Invoke(new LogEntry(LogEntry.LogType.Warning, $"Database connection is null"));
                return;
            }

            // The connection is opened only if it was closed, and closed again at the end only in
            // that case. A connection the caller already opened stays open.
            var connectionIsClosed = command.Connection.State == ConnectionState.Closed;
            if (connectionIsClosed)
            {
                await command.Connection.OpenAsync();
            }

            command.CommandText = sqlQuery;

            await using var reader = await command.ExecuteReaderAsync();

            var table = new DataTable();
            // DataTable.Load reads every row of the result into memory, taking column names and
            // types from the reader.
            table.Load(reader);

            // The entry is created only after the query has succeeded, so a failing select leaves
            // no entry behind.
            var entry = Archive.CreateEntry(PathInZipfile + "/" + fileName + ".mpack");
            await using var entryStream = entry.Open();

            (await DataTableSerializer.SerializeToStreamAsync(table,entryStream)).ThrowIfNotSuccessful();

            if (connectionIsClosed)
            {
                await command.Connection.CloseAsync();
            }         
        }
    }
}
