/*
 * Defines the column-to-field mapping for CustomToolsDictionaryEntry, with the
 * SYS_TOOLSDICTIONARY_ID and SYS_TOOLS_ID keys, and builds it into an Enterprise Library
 * IRowMapper. GetMapContext returns the chain unbuilt so GetFullMap1 can append CreatorName and
 * ModifierName, while GetFullMap builds it unchanged. The columns must match the reader-based
 * FullMap.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität CustomToolsDictionaryEntry
    /// </summary>
    public static partial class CustomToolsDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein CustomToolsDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <returns></returns>
        public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<CustomToolsDictionaryEntry> GetMapContext()
        {
            // Eight fields are mapped after MapNoFields, and the chain is returned before Build so
            // callers can add mappings. With GetFullMap1's two name columns, ten fields are
            // mapped.
            return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<CustomToolsDictionaryEntry>
                .MapNoFields()
                .Map(b => b._ToolsDictionaryID).ToColumn(("SYS_TOOLSDICTIONARY_ID"))
                .Map(b => b._ToolID).ToColumn(("SYS_TOOLS_ID"))
                .Map(b => b._Language).ToColumn(("SPRACHE"))
                .Map(b => b._Description).ToColumn(("OBJTEXT"))
                .Map(b => b._CreateDate).ToColumn(("REC_DATE"))
                .Map(b => b._ModifyDate).ToColumn(("CHG_DATE"))
                .Map(b => b._Creator).ToColumn(("REC_USER"))
                .Map(b => b._Modifier).ToColumn(("CHG_USER"));
        }

        /// <summary>
        /// Die mit GetMapContext angelegte Mapp-Instanz
        /// </summary>
        /// <returns></returns>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<CustomToolsDictionaryEntry> GetFullMap()
        {
            // Builds from a new GetMapContext result on each call; nothing is cached.
            return GetMapContext().Build();
        }
    }
}
