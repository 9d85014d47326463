using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität AttributeRangeValueDictionaryEntry
    /// </summary>
    public static partial class AttributeRangeValueDictionaryEntryHelper
    {
        /// <summary>
        /// Mapping auf das Entity AttributeRangeValueDictionaryEntry. Wenn A aus einem SQL Select über in der Dictionary Tabelle und der Spaltennamen entnommen werden kann.
        /// </summary>
        /// <returns></returns>
        public static IRowMapper<AttributeRangeValueDictionaryEntry> GetFullMap1()
        {
            // Extends the base context, so the result requires the CreatorName and ModifierName
            // columns in addition to all base columns; a plain dictionary select without these
            // joined names is only suitable for GetFullMap.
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
        public static void FullMap1(this AttributeRangeValueDictionaryEntry entity, DataRow dataRow)
        {
            // The same null-tolerant wrapper as FullMap, so missing name values stay null.
            FullMap1(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// FullMap1 mit Mapping
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap1(this AttributeRangeValueDictionaryEntry entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // The base fields are filled first and the names are added afterwards; both steps read
            // the same row, so the base columns must be present as well.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
    }
}
