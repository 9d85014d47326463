using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität ComponentDictionaryEntry
    /// </summary>
    public static partial class ComponentDictionaryEntryHelper
    {
        /// <summary>
        /// Mapping auf das Entity ComponentDictionaryEntry. Wenn A aus einem SQL Select über in der Dictionary Tabelle und der Spaltennamen entnommen werden kann.
        /// </summary>
        /// <returns></returns>
        public static IRowMapper<ComponentDictionaryEntry> GetFullMap1()
        {
            // Extends the base map, LFDNR included, with the joined CreatorName and ModifierName,
            // so the select must return all of them.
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
        public static void FullMap1(this ComponentDictionaryEntry entity, DataRow dataRow)
        {
            // The same null-tolerant wrapper as FullMap; name columns may be null.
            FullMap1(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// FullMap1 mit Mapping
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap1(this ComponentDictionaryEntry entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // The base fields, LFDNR included, are filled first; the names are then read from the
            // same row.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
    }
}
