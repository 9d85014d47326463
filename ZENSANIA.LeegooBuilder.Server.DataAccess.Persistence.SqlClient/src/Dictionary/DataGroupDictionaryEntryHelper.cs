/*
 * Defines the column-to-field mapping for DataGroupDictionaryEntry and builds it into an
 * Enterprise Library IRowMapper. GetMapContext returns the unbuilt chain so GetFullMap1 can add
 * CreatorName and ModifierName before building. The field _DatagroupDictionaryID is spelled as it
 * stands, both here and in the reader-based FullMap, whose columns must stay identical to these.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität DataGroupDictionaryEntry
    /// </summary>
    public static partial class DataGroupDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein DataGroupDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <returns></returns>
        public static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.IFieldMapBuilderContext<DataGroupDictionaryEntry> GetMapContext()
        {
            // Maps eight fields after MapNoFields and leaves the chain unbuilt for extension.
            // GetFullMap1 adds two more, for ten in all.
            return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.FieldMapBuilder<DataGroupDictionaryEntry>
                .MapNoFields()
                .Map(b => b._DatagroupDictionaryID).ToColumn("SYS_DATAGROUPDICTIONARY_ID")
                .Map(b => b._DataGroupID).ToColumn("SYS_DATAGROUP_ID")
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
        public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<DataGroupDictionaryEntry> GetFullMap()
        {
            // Every call builds a new mapper from a fresh context.
            return GetMapContext().Build();
        }
    }
}
