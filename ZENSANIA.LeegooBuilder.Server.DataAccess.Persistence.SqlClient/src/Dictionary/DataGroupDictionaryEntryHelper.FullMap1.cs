using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität DataGroupDictionaryEntry
    /// </summary>
    public static partial class DataGroupDictionaryEntryHelper
    {
        /// <summary>
        /// Mapping auf das Entity DataGroupDictionaryEntry. Wenn A aus einem SQL Select über in der Dictionary Tabelle und der Spaltennamen entnommen werden kann.
        /// </summary>
        /// <returns></returns>
        public static IRowMapper<DataGroupDictionaryEntry> GetFullMap1()
        {
            // Adds CreatorName and ModifierName to the base map, so the query must join in both
            // name columns next to the base columns.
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
        public static void FullMap1(this DataGroupDictionaryEntry entity, DataRow dataRow)
        {
            // The same null-tolerant wrapper as FullMap; absent names remain null.
            FullMap1(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// FullMap1 mit Mapping
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap1(this DataGroupDictionaryEntry entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // Base fields first, then the names from the same row, so every base column must be
            // present as well.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
    }
}
