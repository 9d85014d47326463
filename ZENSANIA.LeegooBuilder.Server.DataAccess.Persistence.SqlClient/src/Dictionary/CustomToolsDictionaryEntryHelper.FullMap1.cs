using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität CustomToolsDictionaryEntry
    /// </summary>
    public static partial class CustomToolsDictionaryEntryHelper
    {
        /// <summary>
        /// Mapping auf das Entity CustomToolsDictionaryEntry. Wenn A aus einem SQL Select über in der Dictionary Tabelle und der Spaltennamen entnommen werden kann.
        /// </summary>
        /// <returns></returns>
        public static IRowMapper<CustomToolsDictionaryEntry> GetFullMap1()
        {
            // Adds the joined CreatorName and ModifierName to the base map; a select missing
            // either column is only usable with GetFullMap.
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
        public static void FullMap1(this CustomToolsDictionaryEntry entity, DataRow dataRow)
        {
            // The same null-tolerant wrapper as FullMap; missing names stay null.
            FullMap1(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// FullMap1 mit Mapping
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap1(this CustomToolsDictionaryEntry entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // Base fields first, then the names, all from one row, so the base columns are
            // required here too.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString(("CreatorName"));
            entity._ModifierName = reader.GetNullableString(("ModifierName"));
        }
    }
}
