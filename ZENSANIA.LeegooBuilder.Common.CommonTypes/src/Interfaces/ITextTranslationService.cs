using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Service interface for element text translation operations.
    /// </summary>
    public interface ITextTranslationService
    {
        /// <summary>
        /// Filters element texts against the current filter settings.
        /// </summary>
        /// <param name="args">Filter arguments including texts, criteria and result code</param>
        /// <returns>Result containing list of filtered text translations</returns>
        Result<List<TextTranslation>> FilterElementTexts(FilterElementTextsArgs args);

        /// <summary>
        /// Filters element texts against the current filter settings (async).
        /// </summary>
        /// <param name="args">Filter arguments including texts, criteria and result code</param>
        /// <returns>Result containing list of filtered text translations</returns>
        Task<Result<List<TextTranslation>>> FilterElementTextsAsync(FilterElementTextsArgs args);

        /// <summary>
        /// Exports filtered element texts as PO/POT files in tar.gz format.
        /// </summary>
        /// <param name="args">Export arguments including texts, criteria, languages and settings</param>
        /// <returns>Result containing file content as byte array and file name</returns>
        Result<ExportElementTextsResult> ExportElementTexts(ExportElementTextsArgs args);

        /// <summary>
        /// Exports filtered element texts as PO/POT files in tar.gz format (async).
        /// </summary>
        /// <param name="args">Export arguments including texts, criteria, languages and settings</param>
        /// <returns>Result containing file content as byte array and file name</returns>
        Task<Result<ExportElementTextsResult>> ExportElementTextsAsync(ExportElementTextsArgs args);

        /// <summary>
        /// Parses a tar.gz archive containing PO/POT translation files.
        /// </summary>
        /// <param name="args">Arguments including archive file content</param>
        /// <returns>Result containing list of parsed translation files</returns>
        Result<ParseImportArchiveResult> ParseImportArchive(ParseImportArchiveArgs args);

        /// <summary>
        /// Parses a tar.gz archive containing PO/POT translation files (async).
        /// </summary>
        /// <param name="args">Arguments including archive file content</param>
        /// <returns>Result containing list of parsed translation files</returns>
        Task<Result<ParseImportArchiveResult>> ParseImportArchiveAsync(ParseImportArchiveArgs args);

        /// <summary>
        /// Imports parsed translation files: creates/updates element texts, translations, users and languages.
        /// </summary>
        /// <param name="args">Import arguments including parsed files and options</param>
        /// <returns>Result containing import summary</returns>
        Result<ImportElementTextsResult> ImportElementTexts(ImportElementTextsArgs args);

        /// <summary>
        /// Imports parsed translation files: creates/updates element texts, translations, users and languages (async).
        /// </summary>
        /// <param name="args">Import arguments including parsed files and options</param>
        /// <returns>Result containing import summary</returns>
        Task<Result<ImportElementTextsResult>> ImportElementTextsAsync(ImportElementTextsArgs args);
    }

}
