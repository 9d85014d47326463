/*
 * Static table of help links. Most entries are built by interpolating the private base address,
 * and a few are absolute addresses. Static field initializers run in textual order, so baseUrl
 * must stay declared above every field that interpolates it.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Permanent links to ESP docs with help info that go to the related document in the ESP
    /// </summary>
    public static class EspPermaLinks
    {

        /// <summary>
        /// If this field were moved below its users, those interpolations would see null and
        /// produce only the path suffix. It is not readonly, but reassigning it later would not
        /// change strings already built from it.
        /// </summary>
        private static string baseUrl = "https://help-portal.example/";
        public static readonly string ScriptingApiHelpUrl = "http://api-docs.example/api";

        public static readonly string ProgramEventsDirectoryHelpUrl = $"{baseUrl}document/EventsOverview";

        public static readonly string CustomToolsDocumentationHelpUrl = "https://product-wiki.example/de/leegoo/public/scripting/tool-methods"; 

        public static readonly string ScriptVersioningHelpUrl = $"{baseUrl}document/5f3ef83b-83e2-e811-80dc-d0bf9c3a26d9";

        public static readonly string CustomClaimsHelpUrl = $"{baseUrl}document/36bb70b9-b848-ea11-80f4-d0bf9c3a26d9";

        public static readonly string WebCommunicationHelperHelpUrl = $"{baseUrl}document/39bf1c9d-5105-ea11-80f0-d0bf9c3a26d9";

        public static readonly string CustomCryptorHelpUrl = $"{baseUrl}document/865c8280-6cb3-e911-80e5-d0bf9c3a26d9";

        public static readonly string IsUniqueInstructionMigrationHelpUrl = "https://product-wiki.example/i/443";

        public static readonly string ZensaniaDataTransferHelpUrl = $"{baseUrl}document/5e9db294-7b71-e911-80e2-d0bf9c3a26d9";


        /// <summary>
        /// Keyed by the lowercase language names "german" and "english". The default Dictionary
        /// comparer is case-sensitive ordinal, so "German" finds nothing, and the indexer throws
        /// KeyNotFoundException for any other key.
        /// </summary>
        public static readonly Dictionary<string, string> UserManualUrls = new()
        {
            { "german", $"{baseUrl}document/Handbuch" },
            { "english", $"{baseUrl}document/UserManual" }
        };

        /// <summary>
        /// Uses the same keys and lookup rules as UserManualUrls.
        /// </summary>
        public static readonly Dictionary<string, string> AdminManualUrls = new()
        {
            { "german", $"{baseUrl}document/AdminDoku" },
            { "english", $"{baseUrl}document/AdminDocu" }
        };
    }
}
