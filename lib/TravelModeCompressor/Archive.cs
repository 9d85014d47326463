using System.IO.Compression;

namespace TravelModeCompressor
{
    /// <summary>
    /// Writes a zip archive to a stream. Entries are compressed on pool threads, one at a time into
    /// the archive; Close waits for them and then closes the archive and its stream.
    /// </summary>
    public class Archive
    {
        private readonly ZipArchive _zipArchive;
        private readonly object _sync = new object();
        private readonly List<Task> _jobs = new List<Task>();

        public Archive(Stream stream)
        {
            _zipArchive = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: false);
        }

        /// <summary>
        /// Queues the data as entry <paramref name="entryName"/>; the callback gets the entry name once it is written.
        /// </summary>
        public Task AddEntryAsync(string entryName, Stream data, Action<string> entryWritten)
        {
            var job = Task.Run(() =>
            {
                lock (_sync)
                {
                    var entry = _zipArchive.CreateEntry(entryName, CompressionLevel.Optimal);
                    using var entryStream = entry.Open();
                    if (data.CanSeek)
                    {
                        data.Position = 0;
                    }
                    data.CopyTo(entryStream);
                }
                entryWritten?.Invoke(entryName);
            });
            lock (_jobs)
            {
                _jobs.Add(job);
            }
            return job;
        }

        public Task AddEntryAsync(string entryName, byte[] data, Action<string> entryWritten)
        {
            return AddEntryAsync(entryName, new MemoryStream(data ?? Array.Empty<byte>()), entryWritten);
        }

        public bool IsAsyncJobRunning()
        {
            lock (_jobs)
            {
                return _jobs.Any(x => !x.IsCompleted);
            }
        }

        /// <summary>
        /// Waits for all queued entries (rethrowing a failure of any), then finishes the archive.
        /// </summary>
        public void Close()
        {
            Task[] jobs;
            lock (_jobs)
            {
                jobs = _jobs.ToArray();
            }
            try
            {
                Task.WaitAll(jobs);
            }
            finally
            {
                lock (_sync)
                {
                    _zipArchive.Dispose();
                }
            }
        }
    }
}
