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
    /// Hilfsmethoden für SystemViewSchemaHelper
    /// </summary>
    public static class SystemViewSchemaHelper
    {
        #region public static IFieldMapBuilderContext<SystemViewSchema> GetMapContext()

        /// <summary>
        /// Baut einen Context auf mit den Mappings vorbesetzt
        /// </summary>
        /// <returns>Context mit vorbesetzten Mappings</returns>
        public static IFieldMapBuilderContext<SystemViewSchema> GetMapContext()
        {
            // Only the listed fields are mapped; any field added to the entity must be added here,
            // or the builder leaves it unset. Column names must match the query's result set
            // exactly.
            return FieldMapBuilder<SystemViewSchema>
                .MapNoFields()
                .Map(b => b._SystemViewHeaderID).ToColumn("SYS_CUSTOMIZEKP_ID")
                .Map(b => b._Name).ToColumn("NAME")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._Type).ToColumn("TYP");
        }
        #endregion

        #region public static IRowMapper<SystemViewSchema> GetFullMap()

        /// <summary>
        /// Baut einen EntityMapper zusammen, um einen SystemViewSchema mit allen Mappings zu erzeugen
        /// </summary>
        /// <returns>EntityMapper</returns>
        public static IRowMapper<SystemViewSchema> GetFullMap()
        {
            // This map has no creator or modifier names, so it fits queries that do not join the
            // user table for them.
            return GetMapContext().Build();
        }
        #endregion

        #region public static IRowMapper<SystemViewSchema> GetFullMap1()

        /// <summary>
        /// Baut einen EntityMapper zusammen, um einen SystemViewSchema mit allen Mappings zu erzeugen
        /// mit ergänzten Namen von Ersteller und Bearbeiter.
        /// </summary>
        /// <returns>EntityMapper</returns>
        public static IRowMapper<SystemViewSchema> GetFullMap1()
        {
            // Both columns must be present in the result set, so this map only fits queries that
            // join in the creator and modifier names.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
        }
        #endregion

        #region Fields
        #region public static void FullMap1(this SystemViewSchema entity, INullableReader reader)

        /// <summary>
        /// Setzt alle Felder für einen neuen SystemViewSchema mit Werten aus Reader.
        /// </summary>
        /// <param name="entity">Der zu besetzende SystemViewSchema</param>
        /// <param name="reader">Liefert die Werte</param>
        public static void FullMap1(this SystemViewSchema entity, INullableReader reader)
        {
            // The base fields are set first, then the two name columns; a reader without those
            // columns cannot be used here.
            FullMap(entity, reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }
        #endregion
        #region public static void FullMap1(this SystemViewSchema entity, DataRow dataRow)

        /// <summary>
        /// Setzt alle Felder für einen neuen SystemViewSchema mit Werten aus einem DataRow.
        /// </summary>
        /// <param name="entity">Der zu besetzende SystemViewSchema</param>
        /// <param name="dataRow">Zeile, die die Werte liefert</param>
        public static void FullMap1(this SystemViewSchema entity, DataRow dataRow)
        {
            // The DataRow is wrapped so both overloads share the reader-based mapping and stay in
            // step.
            FullMap1(entity, new NullableDataRowReader(dataRow));
        }
        #endregion
        #region public static void FullMap(this SystemViewSchema entity, DataRow dataRow)

        /// <summary>
        /// Setzt alle Felder für einen neuen SystemViewSchema mit Werten aus einem DataRow.
        /// </summary>
        /// <param name="entity">Der zu besetzende SystemViewSchema</param>
        /// <param name="dataRow">Zeile, die die Werte liefert</param>
        public static void FullMap(this SystemViewSchema entity, DataRow dataRow)
        {
            // The DataRow is wrapped so column access and null handling match the reader overload.
            FullMap(entity, new NullableDataRowReader(dataRow));
        }
        #endregion
        #region public static void FullMap(this SystemViewSchema entity, INullableReader reader)

        /// <summary>
        /// Setzt alle Felder für einen neuen SystemViewSchema mit Werten aus Reader.
        /// </summary>
        /// <param name="entity">Der zu besetzende SystemViewSchema</param>
        /// <param name="reader">Liefert die Werte</param>
        public static void FullMap(this SystemViewSchema entity, INullableReader reader)
        {
            // The key is read as a non-nullable Guid, so a row must carry an ID; every other
            // column here may be null.
            entity._SystemViewHeaderID = reader.GetGuid("SYS_CUSTOMIZEKP_ID");
            entity._Name = reader.GetNullableString("NAME");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            // Creator and modifier are user IDs and may be null; their display names come only
            // from FullMap1.
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._Type = reader.GetNullableString("TYP");
        }
        #endregion
        #endregion

    }
}
