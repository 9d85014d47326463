using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;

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
        /// <param name="entity">Vorhandenes Entity</param>
        /// <param name="dataRow">Gefüllter DataRow</param>
        public static void FullMap(this AttributeValueDictionaryEntry entity, DataRow dataRow)
        {
            // The wrapper turns database nulls into null values; the row must still hold every
            // column read below.
            FullMap(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mapping für die Standard Einträge von Entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap(this AttributeValueDictionaryEntry entity, Data.NullableReader.INullableReader reader)
        {
            // The ID is non-nullable, so the row must carry a value for it; the rest of the fields
            // tolerate null.
            entity._AttributeValueDictionaryID = reader.GetGuid(("STAMM_ATTRVALDICTIONARY_ID"));
            // The attribute value link is nullable, so an entry may exist without a linked value.
            entity._LocalAttributeValueID = reader.GetNullableGuid(("STAMM_ATTRVAL_ID"));
            entity._Language = reader.GetNullableString(("SPRACHE"));
            entity._Description = reader.GetNullableString(("OBJTEXT"));
            entity._CreateDate = reader.GetNullableDateTime(("REC_DATE"));
            entity._ModifyDate = reader.GetNullableDateTime(("CHG_DATE"));
            entity._Creator = reader.GetNullableGuid(("REC_USER"));
            entity._Modifier = reader.GetNullableGuid(("CHG_USER"));
        }
    }
}
