using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Limits and checks for documentation files that are uploaded alongside scripts.
    /// </summary>
    public static class ScriptDocs
    {
        /// <summary>
        /// README file name (without extension).
        /// </summary>
        public const string ReadmeFileName = "README";
        /// <summary>
        /// README file extension.
        /// </summary>
        public const string ReadmeFileExtension = ".md";

        /// <summary>
        /// Documents per script limit.
        /// </summary>
        public const int MaxAdditionalFilesPerScript = 20;

        /// <summary>
        /// File upload limit in megabytes.
        /// </summary>
        public const int MaxFileSizeMegabytes = 20;

        /// <summary>
        /// File upload limit in bytes.
        /// </summary>
        public const long MaxFileSizeBytes = MaxFileSizeMegabytes * 1024L * 1024L;

        /// <summary>
        /// The numbers in these messages are written in by hand and must be kept in step with
        /// MaxFileSizeMegabytes and MaxAdditionalFilesPerScript.
        /// </summary>
        public const string FileTypeNotAllowedMessage = "The file type is not allowed.";
        public const string FileTooLargeMessage = "The file exceeds the maximum size of 20 MB.";
        public const string TooManyFilesMessage = "The maximum number of additional documentation files is 20.";

        /// <summary>
        /// Lookups ignore case, so ".PDF" matches ".pdf"; entries carry a leading dot to match the
        /// form produced by NormalizeExtension.
        /// </summary>
        private static readonly HashSet<string> AllowedExtensions = new(StringComparer.OrdinalIgnoreCase)
        {
            ".md", ".txt", ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".rtf", ".csv", ".odt", ".ods", ".odp", ".html", ".htm"
        };

        /// <summary>
        /// Returns true when the name + extension denote the README markdown file.
        /// </summary>
        public static bool IsReadmeFile(string name, string extension)
            => string.Equals(name, ReadmeFileName, StringComparison.Ordinal)
               && string.Equals(extension, ReadmeFileExtension, StringComparison.Ordinal);

        /// <summary>
        /// Returns true when the base name alone denotes the README (markdown) file.
        /// </summary>
        public static bool IsReadmeFileName(string name)
            => string.Equals(name, ReadmeFileName, StringComparison.Ordinal);

        /// <summary>
        /// True when the extension is permitted for uploaded documents.
        /// </summary>
        public static bool IsAllowedExtension(string extension)
        {
            // Accepts both "pdf" and " .pdf "; a null, empty or whitespace-only extension is
            // rejected.
            var ext = NormalizeExtension(extension);
            return ext != null && AllowedExtensions.Contains(ext);
        }

        /// <summary>
        /// Validates extension; returns error message or <c>null</c> when allowed.
        /// </summary>
        public static string ValidateExtension(string extension)
        {
            return IsAllowedExtension(extension) ? null : FileTypeNotAllowedMessage;
        }

        /// <summary>
        /// Validates file size; returns error message or <c>null</c> when within limit.
        /// </summary>
        public static string ValidateFileSize(long byteCount)
        {
            // A size exactly at the limit passes: 20 * 1024 * 1024 = 20971520 bytes is allowed,
            // and 20971521 bytes is rejected.
            return byteCount > MaxFileSizeBytes ? FileTooLargeMessage : null;
        }

        /// <summary>
        /// Validates count of non-README additional files; returns error or <c>null</c>.
        /// </summary>
        public static string ValidateAdditionalFileCount(int currentAdditionalFileCount)
        {
            // Checks the count before an add: with 19 files present one more is allowed, while 20
            // or more rejects the add.
            return currentAdditionalFileCount >= MaxAdditionalFilesPerScript ? TooManyFilesMessage : null;
        }

        /// <summary>
        /// OpenFileDialog filter matching <see cref="AllowedExtensions"/>.
        /// </summary>
        public static string GetOpenFileDialogFilter(string documentsCaption)
        {
            // Sorted so the filter text is the same every time, since HashSet enumeration order is
            // not defined. For example: "Docs (*.csv;*.doc;...)|*.csv;*.doc;...".
            var pattern = string.Join(";",
                AllowedExtensions.OrderBy(e => e, StringComparer.OrdinalIgnoreCase).Select(e => "*" + e));
            return $"{documentsCaption} ({pattern})|{pattern}";
        }

        private static string NormalizeExtension(string extension)
        {
            // Null means the extension is invalid, which IsAllowedExtension treats as not allowed.
            if (string.IsNullOrWhiteSpace(extension))
                return null;

            var ext = extension.Trim();
            return ext.StartsWith('.') ? ext : "." + ext;
        }
    }
}
