/*
 * Defines, once, which entity fields are filled from which table columns for
 * AttributeRangeValueDictionaryEntry, and turns that definition into an Enterprise Library
 * IRowMapper. GetMapContext returns the chain before it is built, so GetFullMap1 can add
 * CreatorName and ModifierName first, while GetFullMap builds it unchanged. The eight column names
 * here match the ones read by the reader-based FullMap, so a column change has to be made in both
 * places or the two loading paths fill different fields.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität AttributeRangeValueDictionaryEntry
    /// </summary>
    public static partial class AttributeRangeValueDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein AttributeRangeValueDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <returns></returns>
        public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<AttributeRangeValueDictionaryEntry> GetMapContext()
        {
            // The chain starts from MapNoFields and names each field with its column. It is
            // returned without Build, so a caller can still append mappings. For example,
            // GetFullMap1 appends two name columns, giving ten mapped fields in all.
            return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<AttributeRangeValueDictionaryEntry>
                .MapNoFields()
                .Map(b => b._AttributeRangeValueDictionaryID).ToColumn("STAMM_ATTRRANGEVALDICTIONARY_ID")
                .Map(b => b._AttributeRangeValueID).ToColumn("STAMM_ATTRRANGEVAL_ID")
                .Map(b => b._Language).ToColumn("SPRACHE")
                .Map(b => b._Description).ToColumn("OBJTEXT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        /// <summary>
        /// Die mit GetMapContext angelegte Mapp-Instanz
        /// </summary>
        /// <returns></returns>
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<AttributeRangeValueDictionaryEntry> GetFullMap()
        {
            // GetMapContext is called afresh and built on every call, so each call returns a new
            // mapper and nothing is cached here.
            return GetMapContext().Build();
        }
    }
}
