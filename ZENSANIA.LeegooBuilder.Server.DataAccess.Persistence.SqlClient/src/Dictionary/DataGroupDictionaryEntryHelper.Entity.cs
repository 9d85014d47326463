using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;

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
        /// <param name="entity">Vorhandenes Entity</param>
        /// <param name="dataRow">Gefüllter DataRow</param>
        public static void FullMap(this DataGroupDictionaryEntry entity, DataRow dataRow)
        {
            // Wraps the row so that nulls come back as null values; the row must contain every
            // column read below.
            FullMap(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mapping für die Standard Einträge von Entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap(this DataGroupDictionaryEntry entity, Data.NullableReader.INullableReader reader)
        {
            // The ID is non-nullable and requires a value; the other fields accept null.
            entity._DatagroupDictionaryID = reader.GetGuid("SYS_DATAGROUPDICTIONARY_ID");
            entity._DataGroupID = reader.GetNullableGuid("SYS_DATAGROUP_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}
