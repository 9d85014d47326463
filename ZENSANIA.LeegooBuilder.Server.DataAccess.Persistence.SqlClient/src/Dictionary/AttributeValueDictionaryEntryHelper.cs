/*
 * Defines the column-to-field mapping for AttributeValueDictionaryEntry and builds it into an
 * Enterprise Library IRowMapper. GetMapContext hands back the unbuilt chain so GetFullMap1 can add
 * CreatorName and ModifierName before building, and GetFullMap builds it as it stands. The column
 * for _LocalAttributeValueID is STAMM_ATTRVAL_ID, the same one read by the reader-based FullMap,
 * and the two lists have to stay in step.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität AttributeValueDictionaryEntry
    /// </summary>
    public static partial class AttributeValueDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein AttributeValueDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <returns></returns>
        public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<AttributeValueDictionaryEntry> GetMapContext()
        {
            // Eight fields are mapped after MapNoFields. The result is left unbuilt so that
            // callers can extend it. With the two name columns from GetFullMap1 it reaches ten
            // mapped fields.
            return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<AttributeValueDictionaryEntry>
                .MapNoFields()
                .Map(b => b._AttributeValueDictionaryID).ToColumn(("STAMM_ATTRVALDICTIONARY_ID"))
                .Map(b => b._LocalAttributeValueID).ToColumn(("STAMM_ATTRVAL_ID"))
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
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<AttributeValueDictionaryEntry> GetFullMap()
        {
            // Builds from a freshly created context on each call; no mapper instance is kept
            // between calls.
            return GetMapContext().Build();
        }
    }
}
