/*
 * Builds a proposal document's file name from the DocumentNameMask text setting by replacing each
 * {Name} placeholder in the mask. TemplateName and TemplateDescription take the values passed in,
 * and any other name is resolved as a proposal field through SubstituteProposal, using the sys
 * codes of the first language option. A failed settings load, or a blank mask, returns the
 * template name unchanged.
 */
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ISysSettingsService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.ISysSettingsService;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Documents
{
    /// <summary>
    /// Builds the name of a generated proposal document from the system setting DocumentNameMask.
    /// The mask holds {Field} placeholders: {TemplateName}, {TemplateDescription} or a proposal field.
    /// An empty mask gives the template name.
    /// </summary>
    public class DocumentNameGenerator
    {
        /// <summary>
        /// Matches braces around one or more word characters (letters, digits, underscore), so a
        /// name with other characters, such as {Proposal-No}, is not matched and stays in the
        /// result as written.
        /// </summary>
        private static readonly Regex Placeholder = new Regex(@"\{(\w+)\}");

        private readonly ISysSettingsService _sysSettingsService;
        private readonly ISysCodesService _sysCodesService;

        public DocumentNameGenerator(ISysSettingsService sysSettingsService, ISysCodesService sysCodesService)
        {
            _sysSettingsService = sysSettingsService;
            _sysCodesService = sysCodesService;
        }

        public string GetProposalDocumentName(Proposal proposal, string templateName, string templateDescription, LanguageOptions languageOptions)
        {
            var settings = _sysSettingsService.LoadTextSettings();
            // A failed settings load is treated like an empty mask.
            string mask = settings.Successful ? settings.Value?.DocumentNameMask : null;
            if (string.IsNullOrWhiteSpace(mask))
                return templateName;

            // Fetched once per call and shared by every proposal-field placeholder; the language
            // is null when languageOptions is null.
            var sysCodes = _sysCodesService.GetSysCodesCache(languageOptions?.First);
            return Placeholder.Replace(mask, match =>
            {
                string field = match.Groups[1].Value;
                if (field == "TemplateName")
                    return templateName;
                if (field == "TemplateDescription")
                    return templateDescription;
                // A null field value becomes an empty string, so mask "{ProposalNumber}
                // {TemplateName}" with template "Offer" yields the field's text, a space and
                // "Offer".
                return SubstituteProposal.GetProposalField(field, proposal, sysCodes, SysCodesSubstituteModeEnums.SubstituteMode.Default, languageOptions)?.ToString() ?? string.Empty;
            });
        }
    }
}
