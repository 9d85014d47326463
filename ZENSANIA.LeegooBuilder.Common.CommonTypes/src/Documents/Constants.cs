/*
 * Shared constants for document handling: an author name, a link prefix, a language wildcard,
 * entity-type names and fixed identifiers, some kept as strings and some as Guid values.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public static class Constants
    {
        public const string InternalInformationAuthor = "LEEGOO";
        public const string SubstituionLink = "leegoo://";
        /// <summary>
        /// A single asterisk used as the language value that stands for no specific language.
        /// </summary>
        public const string LanguageIndependent = "*";

        public const string Proposal = "Proposal";
        public const string ConfigurationItem = "ConfigurationItem";
        // only defined for uniform access during generation
        public const string ToLongSpell = "ToLongSpell";

        /// <summary>
        /// These identifiers are braced GUID text held as strings, not Guid values, so they are
        /// compared as text.
        /// </summary>
        public const string MetaInfoID = "{00000000-0000-0000-0000-000000000001}";
        public const string ListStylesID = "{00000000-0000-0000-0000-000000000002}";
        public const string TemplateExportID = "{00000000-0000-0000-0000-000000000003}";
        public const string TemplateSetExportID = "{00000000-0000-0000-0000-000000000004}";
        public const string SerialPrintExportID = "{00000000-0000-0000-0000-000000000005}";
        public const string DocumentMergingOptionsID = "{00000000-0000-0000-0000-000000000006}";
        public const string TextTranslationExportID = "{00000000-0000-0000-0000-000000000007}";
        /// <summary>
        /// static readonly rather than const because Guid is not a constant type in C#; Guid.Parse
        /// runs once, when the class is first initialized.
        /// </summary>
        public static readonly Guid ThumbnailCategoryID = Guid.Parse("4D39A8F7-B839-4194-9A2A-491705AADE41");
        public static readonly Guid StyleTemplateID = Guid.Parse("99999999-9999-9999-9999-999999999999");
    }
}
