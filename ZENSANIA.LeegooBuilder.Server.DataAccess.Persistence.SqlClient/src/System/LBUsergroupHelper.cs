namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Definition <see cref="IRowMapper{T}"/> für Objekte von Typ <see cref="LBUsergroup"/>.
    /// </summary>
    public static class LBUsergroupHelper
    {
        /// <summary>
        /// Gibt einen <see cref="IFieldMapBuilderContext{T}"/> auf Basis von <see cref="IRowMapper{T}"/> zurück.
        /// </summary>
        /// <returns>Gibt einen <see cref="IFieldMapBuilderContext{T}"/> zurück.</returns>
        public static IFieldMapBuilderContext<LBUsergroup> GetMapContext()
        {
            // Fresh builder with no fields; this list and the reads in FullMap must name the same
            // columns, or the two paths fill the group differently.
            return FieldMapBuilder<LBUsergroup>.MapNoFields()
            .Map(b => b._GroupID).ToColumn("SYS_USERGROUP_ID")
            .Map(b => b._Name).ToColumn("GROUPNAME")
            .Map(b => b._Checksum).ToColumn("CHECKSUM")
            .Map(b => b._LegacyGroupID).ToColumn("GROUPID")
            .Map(b => b._CreateDate).ToColumn("REC_DATE")
            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
            .Map(b => b._Creator).ToColumn("REC_USER")
            .Map(b => b._Modifier).ToColumn("CHG_USER")
            .Map(b => b._GroupType).ToColumn("GROUPTYPE");
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUsergroup> GetFullMap()
        {
            // Mapper for the nine base columns only; the creator and modifier names stay unset.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUsergroup> GetFullMap1()
        {
            // Adds CreatorName and ModifierName to a new base context, so the query must return
            // both in addition to the base columns.
            return GetMapContext()
            .Map(b => b._CreatorName).ToColumn("CreatorName")
            .Map(b => b._ModifierName).ToColumn("ModifierName")
            .Build();
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="reader">Der <see cref="NullableReader"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap1(this LBUsergroup entity, INullableReader reader)
        {
            // Base columns come first; the display names are layered on afterwards.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="dataRow">Der <see cref="global::System.Data.DataRow"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap1(this LBUsergroup entity, global::System.Data.DataRow dataRow)
        {
            // Routes DataRow input through the reader-based overload so both sources share one
            // mapping.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="dataRow">Der <see cref="global::System.Data.DataRow"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUsergroup entity, global::System.Data.DataRow dataRow)
        {
            // The row must hold every column that FullMap reads by name.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="reader">Der <see cref="NullableReader"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUsergroup entity, INullableReader reader)
        {
            // Only the key uses the non-nullable getter, so SYS_USERGROUP_ID must hold a value.
            entity._GroupID = reader.GetGuid("SYS_USERGROUP_ID");
            entity._Name = reader.GetNullableString("GROUPNAME");
            entity._Checksum = reader.GetNullableString("CHECKSUM");
            // GROUPID is read as a string, distinct from the GUID key SYS_USERGROUP_ID.
            entity._LegacyGroupID = reader.GetNullableString("GROUPID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._GroupType = reader.GetNullableInt32("GROUPTYPE");
        }
    }
}
