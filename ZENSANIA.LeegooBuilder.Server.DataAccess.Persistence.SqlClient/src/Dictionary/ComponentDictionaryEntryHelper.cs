/*
 * Defines the column-to-field mapping for ComponentDictionaryEntry and builds it into an
 * Enterprise Library IRowMapper. Unlike the other dictionary helpers, it also maps _LFDNR, giving
 * nine base fields. GetMapContext stays unbuilt so GetFullMap1 can add CreatorName and
 * ModifierName. The columns here must match those read by the reader-based FullMap, which also
 * reads LFDNR.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität ComponentDictionaryEntry
    /// </summary>
    public static partial class ComponentDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein ComponentDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <returns></returns>
        public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<ComponentDictionaryEntry> GetMapContext()
        {
            // After MapNoFields, nine fields are named with their columns, the last being _LFDNR.
            // Left unbuilt so callers can append mappings. GetFullMap1 adds two more, for eleven
            // in all.
            return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<ComponentDictionaryEntry>
                .MapNoFields()
                .Map(b => b._ComponentDescriptionID).ToColumn("KONFIG_DICTIONARY_ID")
                .Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._LFDNR).ToColumn("LFDNR");
        }

        /// <summary>
        /// Die mit GetMapContext angelegte Mapp-Instanz
        /// </summary>
        /// <returns></returns>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ComponentDictionaryEntry> GetFullMap()
        {
            // Creates and builds a new context on every call, so callers get a separate mapper
            // each time.
            return GetMapContext().Build();
        }
    }
}
