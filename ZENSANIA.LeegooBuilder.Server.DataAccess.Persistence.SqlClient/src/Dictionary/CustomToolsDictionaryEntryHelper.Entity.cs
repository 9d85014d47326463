using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary
{
    /// <summary>
    /// Helper für die Entität CustomToolsDictionaryEntry
    /// </summary>
    public static partial class CustomToolsDictionaryEntryHelper
    {
        /// <summary>
        /// Legt fest, wie ein CustomToolsDictionaryEntry aus einem DataRow geladen werden soll
        /// </summary>
        /// <param name="entity">Vorhandenes Entity</param>
        /// <param name="dataRow">Gefüllter DataRow</param>
        public static void FullMap(this CustomToolsDictionaryEntry entity, DataRow dataRow)
        {
            // Wraps the row so that database nulls become null values; all columns read below must
            // be present.
            FullMap(entity, new Data.NullableReader.NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mapping für die Standard Einträge von Entity
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="reader"></param>
        public static void FullMap(this CustomToolsDictionaryEntry entity, Data.NullableReader.INullableReader reader)
        {
            // The ID is non-nullable and must have a value; all remaining fields accept null.
            entity._ToolsDictionaryID = reader.GetGuid(("SYS_TOOLSDICTIONARY_ID"));
            entity._ToolID = reader.GetNullableGuid(("SYS_TOOLS_ID"));
            entity._Language = reader.GetNullableString(("SPRACHE"));
            entity._Description = reader.GetNullableString(("OBJTEXT"));
            entity._CreateDate = reader.GetNullableDateTime(("REC_DATE"));
            entity._ModifyDate = reader.GetNullableDateTime(("CHG_DATE"));
            entity._Creator = reader.GetNullableGuid(("REC_USER"));
            entity._Modifier = reader.GetNullableGuid(("CHG_USER"));
        }
    }
}
