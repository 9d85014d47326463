/*
 * Puts a license check and permission checks in front of TextTranslationService. Every method
 * first needs the CustomScriptsAndReporting license and the translation manager right. Exporting
 * additionally needs the Word export right, and importing needs the Word import right. A failed
 * check returns an Error and the underlying service is never called. Otherwise that service's
 * result is returned unchanged, in both sync and async form.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Translation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services
{
    public class TextTranslationAccessService : ITextTranslationService
    {
        private readonly TextTranslationService _service;
        private readonly ISecurityService _securityService;
        private readonly IServerValidator _validator;

        public TextTranslationAccessService(
            TextTranslationService service,
            ISecurityService securityService,
            IServerValidator validator)
        {
            _service = service;
            _securityService = securityService;
            _validator = validator;
        }

        /// <summary>
        /// The license is tested before the permission, so an unlicensed installation always
        /// reports MissingLicense, whatever the user's rights. The validator's message, when it
        /// gives one, becomes the error text.
        /// </summary>
        private Error DefaultChecks()
        {
            if (!_securityService.IsFeatureLicensed(LicenseType.CustomScriptsAndReporting))
                return new Error("MissingLicense", null);
            string err = _validator.CanUseTranslationManager();
            if (err != null)
                return new Error(err, null);
            return null;
        }

        public Result<List<TextTranslation>> FilterElementTexts(FilterElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            return _service.FilterElementTexts(args);
        }

        public async Task<Result<List<TextTranslation>>> FilterElementTextsAsync(FilterElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            return await _service.FilterElementTextsAsync(args);
        }

        public Result<ExportElementTextsResult> ExportElementTexts(ExportElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            // The export right is checked only after the default checks pass. If the validator
            // refuses without giving a message, the fixed key NotAllowedToExportToWord is used
            // instead.
            if (!_validator.ValidateCanExecuteExportToWord(out var err))
                return new Error(err ?? "NotAllowedToExportToWord", null);
            return _service.ExportElementTexts(args);
        }

        public async Task<Result<ExportElementTextsResult>> ExportElementTextsAsync(ExportElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            // Same order as the sync export: default checks first, then the export right, with the
            // fixed key used when the validator gives no message.
            if (!_validator.ValidateCanExecuteExportToWord(out var err))
                return new Error(err ?? "NotAllowedToExportToWord", null);
            return await _service.ExportElementTextsAsync(args);
        }

        /// <summary>
        /// Parsing an import archive needs only the default checks. The Word import right is
        /// required only when the texts are actually imported.
        /// </summary>
        public Result<ParseImportArchiveResult> ParseImportArchive(ParseImportArchiveArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            return _service.ParseImportArchive(args);
        }

        public async Task<Result<ParseImportArchiveResult>> ParseImportArchiveAsync(ParseImportArchiveArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            return await _service.ParseImportArchiveAsync(args);
        }

        public Result<ImportElementTextsResult> ImportElementTexts(ImportElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            // If the validator refuses the import without a message, the fixed key
            // NotAllowedToImportFromWord is used.
            if (!_validator.ValidateCanExecuteImportFromWord(out var err))
                return new Error(err ?? "NotAllowedToImportFromWord", null);
            return _service.ImportElementTexts(args);
        }

        public async Task<Result<ImportElementTextsResult>> ImportElementTextsAsync(ImportElementTextsArgs args)
        {
            Error check = DefaultChecks();
            if (check != null) return check;
            // Same order as the sync import, so both paths refuse in the same way.
            if (!_validator.ValidateCanExecuteImportFromWord(out var err))
                return new Error(err ?? "NotAllowedToImportFromWord", null);
            return await _service.ImportElementTextsAsync(args);
        }
    }
}
