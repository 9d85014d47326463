#region extra using

using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.Linq.Expressions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Custom;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    /// <summary>
    /// Hilfsmethoden für UserSettingItemHelper
    /// </summary>
    public static class UserSettingItemHelper
    {
        #region public static IFieldMapBuilderContext<UserSettingItem> GetMapContext()

        /// <summary>
        /// Baut einen Context auf mit den Mappings vorbesetzt
        /// </summary>
        /// <returns>Context mit vorbesetzten Mappings</returns>
        public static IFieldMapBuilderContext<UserSettingItem> GetMapContext()
        {
            // Only the listed fields are mapped, so new entity fields need an entry here as well.
            // The user ID and the parameter name are held as separate columns.
            return FieldMapBuilder<UserSettingItem>
                .MapNoFields()
                .Map(b => b._UserSettingID).ToColumn("SYS_USERSETTINGS_ID")
                .Map(b => b._UserID).ToColumn("SYS_BENUTZER_ID")
                .Map(b => b._UserSettingParameter).ToColumn("PARAMETER")
                .Map(b => b._UserSettingValue).ToColumn("VALUE")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._Context).ToColumn("KONTEXT");
        }
        #endregion

        #region public static IRowMapper<UserSettingItem> GetFullMap()

        /// <summary>
        /// Baut einen EntityMapper zusammen, um einen UserSettingItem mit allen Mappings zu erzeugen
        /// </summary>
        /// <returns>EntityMapper</returns>
        public static IRowMapper<UserSettingItem> GetFullMap()
        {
            // This map has no creator or modifier names, so it fits queries without the join that
            // supplies them.
            return GetMapContext().Build();
        }
        #endregion

        #region public static IRowMapper<UserSettingItem> GetFullMap1()

        /// <summary>
        /// Baut einen EntityMapper zusammen, um einen UserSettingItem mit allen Mappings zu erzeugen
        /// mit ergänzten Namen von Ersteller und Bearbeiter.
        /// </summary>
        /// <returns>EntityMapper</returns>
        public static IRowMapper<UserSettingItem> GetFullMap1()
        {
            // This map expects the extra CreatorName and ModifierName columns, so it only fits
            // queries that supply them.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }
        #endregion

        #region Fields
        #region public static void FullMap1(this UserSettingItem entity, INullableReader reader)

        /// <summary>
        /// Setzt alle Felder für einen neuen UserSettingItem mit Werten aus Reader.
        /// </summary>
        /// <param name="entity">Der zu besetzende UserSettingItem</param>
        /// <param name="reader">Liefert die Werte</param>
        public static void FullMap1(this UserSettingItem entity, INullableReader reader)
        {
            // The base mapping runs first, then the name columns are added; the reader must
            // contain both of them.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        #endregion
        #region public static void FullMap1(this UserSettingItem entity, DataRow dataRow)

        /// <summary>
        /// Setzt alle Felder für einen neuen UserSettingItem mit Werten aus einem DataRow.
        /// </summary>
        /// <param name="entity">Der zu besetzende UserSettingItem</param>
        /// <param name="dataRow">Zeile, die die Werte liefert</param>
        public static void FullMap1(this UserSettingItem entity, DataRow dataRow)
        {
            // The DataRow is wrapped so both overloads share the reader-based mapping.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }
        #endregion
        #region public static void FullMap(this UserSettingItem entity, DataRow dataRow)

        /// <summary>
        /// Setzt alle Felder für einen neuen UserSettingItem mit Werten aus einem DataRow.
        /// </summary>
        /// <param name="entity">Der zu besetzende UserSettingItem</param>
        /// <param name="dataRow">Zeile, die die Werte liefert</param>
        public static void FullMap(this UserSettingItem entity, DataRow dataRow)
        {
            // The DataRow is wrapped so both overloads use the same column names and null
            // handling.
            FullMap(entity, new NullableDataRowReader(dataRow));
        }
        #endregion
        #region public static void FullMap(this UserSettingItem entity, INullableReader reader)

        /// <summary>
        /// Setzt alle Felder für einen neuen UserSettingItem mit Werten aus Reader.
        /// </summary>
        /// <param name="entity">Der zu besetzende UserSettingItem</param>
        /// <param name="reader">Liefert die Werte</param>
        public static void FullMap(this UserSettingItem entity, INullableReader reader)
        {
            // The setting ID and the user ID are read as non-nullable Guids, so a row must carry
            // both of them.
            entity._UserSettingID = reader.GetGuid("SYS_USERSETTINGS_ID");
            entity._UserID = reader.GetGuid("SYS_BENUTZER_ID");
            // Parameter, value and context may each be null, so callers must handle a setting with
            // no value.
            entity._UserSettingParameter = reader.GetNullableString("PARAMETER");
            entity._UserSettingValue = reader.GetNullableString("VALUE");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            // Creator and modifier are nullable user IDs; their names are filled only by FullMap1.
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._Context = reader.GetNullableString("KONTEXT");
        }
        #endregion
        #endregion

    }
}
