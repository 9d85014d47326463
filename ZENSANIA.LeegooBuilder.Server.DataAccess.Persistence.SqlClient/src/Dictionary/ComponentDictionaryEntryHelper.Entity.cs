using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität ComponentDictionaryEntry
    /// </summary>
    public static partial class ComponentDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein ComponentDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <param name="entity">Vorhandenes Entity</param>
        /// <param name="dataRow">Gefüllter DataRow</param>
        public static void FullMap(this ComponentDictionaryEntry entity, DataRow dataRow)
        {
            // Wraps the row so that nulls come back as null values; every column read below,
            // including LFDNR, must exist.
            FullMap(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mapping für die Standard Einträge von Entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap(this ComponentDictionaryEntry entity, Data.NullableReader.INullableReader reader)
        {
            // The ID is read non-nullably and requires a value; every other field here accepts
            // null.
            entity._ComponentDescriptionID = reader.GetGuid("KONFIG_DICTIONARY_ID");
            entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
            entity._Language = reader.GetNullableString("SPRACHE");
            entity._Description = reader.GetNullableString("OBJTEXT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            // LFDNR is read as a nullable string, not a number, so it is copied unconverted.
            entity._LFDNR = reader.GetNullableString("LFDNR");
        }
    }
}
