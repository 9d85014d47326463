using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität AttributeValueDictionaryEntry
    /// </summary>
    public static partial class AttributeValueDictionaryEntryHelper
    {
        /// <summary>
        /// Mapping auf das Entity AttributeValueDictionaryEntry. Wenn A aus einem SQL Select über in der Dictionary Tabelle und der Spaltennamen entnommen werden kann.
        /// </summary>
        /// <returns></returns>
        public static IRowMapper<AttributeValueDictionaryEntry> GetFullMap1()
        {
            // Adds CreatorName and ModifierName on top of the base context, so the query must
            // return both joined name columns next to the base columns.
            return GetMapContext()
            .Map(b => b._CreatorName).ToColumn("CreatorName")
            .Map(b => b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

        /// <summary>
        /// FullMap1 mit DataRow mit Spaltennamen
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="dataRow"></param>
        public static void FullMap1(this AttributeValueDictionaryEntry entity, DataRow dataRow)
        {
            // The same null-tolerant wrapper as FullMap; absent name values remain null.
            FullMap1(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// FullMap1 mit Mapping
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap1(this AttributeValueDictionaryEntry entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // Base fields first, then the names; both read from the same row, so all base columns
            // are required too.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString(("CreatorName"));
            entity._ModifierName = reader.GetNullableString(("ModifierName"));
        }
    }
}
