/*
 * Carries prefixes for deleting and exporting plugin localisations. For importing them, it carries
 * JSON data with a CleanImport flag and an OverwritePrefix.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class DeletePluginLocalisationArgs
    {
        public string Prefix { get; set; }
    }

    public class ExportPluginLocaltisationsArgs
    {
        public string Prefix { get; set; }
    }

    public class ImportPluginLocaltisationsArgs
    {
        public string JsonData { get; set; }

        public bool CleanImport { get; set; }

        public string OverwritePrefix { get; set; }
    }
}
