using System.IO.Compression;

namespace TravelModeCompressor
{
    /// <summary>
    /// Reads a zip archive written by <see cref="Archive"/>; entries are read on demand from the
    /// stream, which must stay open. Safe to use from several threads.
    /// </summary>
    public class ArchiveReader
    {
        private readonly ZipArchive _zipArchive;
        private readonly object _sync = new object();

        public ArchiveReader(Stream stream)
        {
            _zipArchive = new ZipArchive(stream, ZipArchiveMode.Read, leaveOpen: true);
        }

        /// <summary>
        /// The entries whose name starts with the prefix ("BaseData" or "BaseData/"); '\' counts as '/'.
        /// </summary>
        public List<ZipArchiveEntry> GetEntries(string prefix)
        {
            var normalized = Normalize(prefix);
            lock (_sync)
            {
                return _zipArchive.Entries.Where(x => Normalize(x.FullName).StartsWith(normalized, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        /// <summary>
        /// The entry's uncompressed content, positioned at 0; null when there is no such entry.
        /// </summary>
        public MemoryStream GetEntry(string entryName)
        {
            var normalized = Normalize(entryName);
            lock (_sync)
            {
                var entry = _zipArchive.Entries.FirstOrDefault(x => Normalize(x.FullName).Equals(normalized, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    return null;
                }
                var result = new MemoryStream();
                using (var entryStream = entry.Open())
                {
                    entryStream.CopyTo(result);
                }
                result.Position = 0;
                return result;
            }
        }

        private static string Normalize(string name)
        {
            return (name ?? string.Empty).Replace('\\', '/');
        }
    }
}
