namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.Json;

    public static class ScriptCheckoutIndexHelper
    {
        /// <summary>Updates the stored hash of the script entry with the given id (scriptVersionId) from the given binary content.</summary>
        public static void UpdateHashCode(this ScriptCheckoutIndex index, Guid scriptVersionId, byte[] content)
        {
            if (index == null || content == null)
            {
                return;
            }

            // Only Scripts entries are searched, so a Documentation entry's hash is never updated
            // here.
            var indexEntry = index.Scripts.FirstOrDefault(e => e.Identifier == scriptVersionId);
            if (indexEntry != null)
            {
                // Uses the text-normalized hash no matter what the extension is.
                indexEntry.HashCode = ScriptCheckoutIndex.ComputeContentHash(content);
            }
        }
    }


    [DataContract]
    public class ScriptCheckoutIndexEntry
    {
        [DataMember]
        public Guid Identifier { get; set; }

        /// <summary>Current content hash of the item on disk.</summary>
        [DataMember]
        public string HashCode { get; set; } = string.Empty;

        [DataMember]
        public string Extension { get; set; } = string.Empty;

        /// <summary>
        /// A null content counts as empty; the hex comparison ignores case.
        /// </summary>
        public bool IsContentUnchanged(byte[] currentContent)
        {
            string currentHash = ScriptCheckoutIndex.ComputeContentHash(currentContent ?? Array.Empty<byte>());
            return string.Equals(HashCode, currentHash, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Path of the item relative to the directory of the script root, using
        /// forward slashes.
        /// </summary>
        [DataMember]
        public string RelativePath { get; set; } = string.Empty;
    }

    [DataContract]
    public class ScriptCheckoutIndex
    {
        /// <summary>Name of the index file inside a script root directory.</summary>
        public const string FileName = "scripts.index.json";

        /// <summary>File extensions for which the hash is calculated over the normalized text content; all other extensions are hashed over the raw bytes.</summary>
        private static readonly HashSet<string> TextFileExtensions = new(StringComparer.OrdinalIgnoreCase) { ".md", ".txt", ".csv", ".html", ".htm" };

        private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

        [DataMember]
        public int Version { get; set; } = 1;

        [DataMember]
        public List<ScriptCheckoutIndexEntry> Scripts { get; set; } = new();

        [DataMember]
        public List<ScriptCheckoutIndexEntry> Documentation { get; set; } = new();

        /// <summary>Hash (SHA256) of the given binary content of an item. Text file extensions are hashed over the text content (normalized line endings, UTF-8); all other extensions are hashed over the raw bytes.</summary>
        public static string ComputeFileHash(byte[] content, string extension)
        {
            // A null or non-text extension hashes the raw bytes; content must not be null here.
            if (extension == null || !TextFileExtensions.Contains(extension))
            {
                return Convert.ToHexString(SHA256.HashData(content)).ToLowerInvariant();
            }

            return ComputeContentHash(content);
        }

        /// <summary>
        /// Decodes as UTF-8 and maps CRLF and CR to LF before hashing, so a change in line endings
        /// alone does not change the hash.
        /// </summary>
        public static string ComputeContentHash(byte[] content)
        {
            string text = Encoding.UTF8.GetString(content).Replace("\r\n", "\n", StringComparison.Ordinal).Replace("\r", "\n", StringComparison.Ordinal);
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        public string ToJson() => JsonSerializer.Serialize(this, JsonOptions);

        public static ScriptCheckoutIndex FromJson(string json)
        {
            // A JSON literal null becomes an exception instead of a null index.
            return JsonSerializer.Deserialize<ScriptCheckoutIndex>(json, JsonOptions)
                   ?? throw new InvalidOperationException("Script checkout index is empty.");
        }

        public static ScriptCheckoutIndex Read(byte[] content) => FromJson(Encoding.UTF8.GetString(content));

        /// <summary>
        /// Compares every indexed item's stored hash against the file currently on disk in
        /// <paramref name="checkoutRoot"/> and returns the entries whose file content changed
        /// since the script was last checked out. <paramref name="checkoutRoot" /> must be the
        /// directory that contains this index file. Entries with a rooted path or without an
        /// existing content file are skipped.
        /// </summary>
        public IReadOnlyList<ScriptCheckoutIndexEntry> FindChangedScripts(string checkoutRoot)
        {
            var changed = new List<ScriptCheckoutIndexEntry>();
            // The trailing separator on the prefix stops a sibling such as "root2" from passing as
            // being under "root".
            string fullCheckoutRoot = Path.GetFullPath(checkoutRoot);
            string rootPrefix = fullCheckoutRoot.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            // Only Scripts are checked; Documentation entries are never reported as changed.
            foreach (var entry in Scripts)
            {

                string relativeFile = entry.RelativePath.Replace('/', Path.DirectorySeparatorChar);
                //Ignore rooted paths.
                if (Path.IsPathRooted(relativeFile))
                {
                    continue;
                }
                //  relative path must resolve under the checkout root (guards against
                //tampering in the index file, e.g. "..\..\some-other-file")
                string contentFile = Path.GetFullPath(Path.Join(fullCheckoutRoot, relativeFile));
                // A path that escapes the root or a file that is missing is skipped, not reported
                // as changed.
                if (!contentFile.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase) ||
                    !File.Exists(contentFile))
                {
                    continue;
                }

                byte[] currentBytes = File.ReadAllBytes(contentFile);
                if (!entry.IsContentUnchanged(currentBytes))
                {
                    changed.Add(entry);
                }
            }

            return changed;
        }

        /// <summary>Finds the entry that belongs to the given script file, located by its path relative to the script root (forward or backslash separators).</summary>
        public ScriptCheckoutIndexEntry FindByRelativePath(string relativePath)
        {
            string normalized = NormalizeRelativePath(relativePath);
            return Scripts.FirstOrDefault(entry => string.Equals(NormalizeRelativePath(entry.RelativePath), normalized, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Finds the documentation entry that has the given script-root-relative path (forward or backslash separators).</summary>
        public ScriptCheckoutIndexEntry FindDocumentationByRelativePath(string relativePath)
        {
            string normalized = NormalizeRelativePath(relativePath);
            return Documentation.FirstOrDefault(entry => string.Equals(NormalizeRelativePath(entry.RelativePath), normalized, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Null becomes empty, backslashes become forward slashes and leading slashes are dropped,
        /// so "\\a\\b.cs" matches "a/b.cs".
        /// </summary>
        private static string NormalizeRelativePath(string relativePath) => (relativePath ?? string.Empty).Replace('\\', '/').TrimStart('/');
    }
}
