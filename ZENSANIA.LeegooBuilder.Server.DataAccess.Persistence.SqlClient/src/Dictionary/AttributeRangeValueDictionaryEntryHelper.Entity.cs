using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;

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
        /// <param name="entity">Vorhandenes Entity</param>
        /// <param name="dataRow">Gefüllter DataRow</param>
        public static void FullMap(this AttributeRangeValueDictionaryEntry entity, DataRow dataRow)
        {
            // Wraps the row so that database nulls come back as null values instead of throwing;
            // the row must still contain every column read below.
            FullMap(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mapping für die Standard Einträge von Entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap(this AttributeRangeValueDictionaryEntry entity, Data.NullableReader.INullableReader reader)
        {
            // The ID is read as a non-nullable Guid, so a row without an ID value cannot be
            // mapped; all other fields accept null.
            entity._AttributeRangeValueDictionaryID = reader.GetGuid("STAMM_ATTRRANGEVALDICTIONARY_ID");
            // The parent reference is nullable, so an entry may be loaded without a linked range
            // value.
            entity._AttributeRangeValueID = reader.GetNullableGuid("STAMM_ATTRRANGEVAL_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}
