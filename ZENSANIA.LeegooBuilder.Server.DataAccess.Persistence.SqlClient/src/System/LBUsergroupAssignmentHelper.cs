namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Definition <see cref="IRowMapper{T}"/> für Objekte von Typ <see cref="LBUsergroupAssignment"/>.
    /// </summary>
    public static class LBUsergroupAssignmentHelper
    {
        /// <summary>
        /// Gibt einen <see cref="IFieldMapBuilderContext{T}"/> auf Basis von <see cref="IRowMapper{T}"/> zurück.
        /// </summary>
        /// <returns>Gibt einen <see cref="IFieldMapBuilderContext{T}"/> zurück.</returns>
        public static IFieldMapBuilderContext<LBUsergroupAssignment> GetMapContext()
        {
            // Each call starts a fresh builder with no fields, so the list below is the complete
            // column set for this mapper; a column added here must also be read in FullMap, or the
            // two paths fill the entity differently.
            return FieldMapBuilder<LBUsergroupAssignment>.MapNoFields()
            .Map(b => b._LBUsergroupAssignmentID).ToColumn("SYS_BENUTZERGRP_ID")
            .Map(b => b._GroupID).ToColumn("SYS_USERGROUP_ID")
            .Map(b => b._UserID).ToColumn("SYS_BENUTZER_ID")
            .Map(b => b._CreateDate).ToColumn("REC_DATE")
            .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
            .Map(b => b._Creator).ToColumn("REC_USER")
            .Map(b => b._Modifier).ToColumn("CHG_USER")
            .Map(b => b._Checksum).ToColumn("CHECKSUM");
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUsergroupAssignment> GetFullMap()
        {
            // Produces a mapper for the eight base columns only; a query that supplies CreatorName
            // or ModifierName still leaves those fields unset here.
            return GetMapContext().Build();
        }

        /// <summary>
        /// Gibt einen <see cref="IRowMapper{T}"/> für das gesamte Mapping-Schema zurück.
        /// </summary>
        /// <returns>Liefert einen <see cref="IRowMapper{T}"/>.</returns>
        public static IRowMapper<LBUsergroupAssignment> GetFullMap1()
        {
            // Extends a new base context with the two display-name columns, so the query behind
            // this mapper must return CreatorName and ModifierName in addition to every base
            // column.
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
        public static void FullMap1(this LBUsergroupAssignment entity, INullableReader reader)
        {
            // The base columns are read first, and the two name columns are then added on top, so
            // FullMap1 always fills a superset of what FullMap fills.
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
        public static void FullMap1(this LBUsergroupAssignment entity, global::System.Data.DataRow dataRow)
        {
            // Wraps the row so that DataRow input goes through the same reader logic as a data
            // reader, and both sources get identical null handling.
            entity.FullMap1(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="dataRow">Der <see cref="global::System.Data.DataRow"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUsergroupAssignment entity, global::System.Data.DataRow dataRow)
        {
            // Same wrapping for the base mapping; the row must contain every column that FullMap
            // reads by name.
            entity.FullMap(new NullableDataRowReader(dataRow));
        }

        /// <summary>
        /// Mappt all Eigenschaften in den Datensatz.
        /// </summary>
        /// <param name="entity">Das Objekt das die Daten Aufnehmen soll.</param>
        /// <param name="reader">Der <see cref="NullableReader"/> aus dem die Daten gelesen werden.</param>
        // wird in statischen Funktionen als Erweiterungsmethode genutzt.
        public static void FullMap(this LBUsergroupAssignment entity, INullableReader reader)
        {
            // The key is read with the non-nullable getter, unlike every other column here, so the
            // row is expected to carry a value in SYS_BENUTZERGRP_ID.
            entity._LBUsergroupAssignmentID = reader.GetGuid("SYS_BENUTZERGRP_ID");
            // Group and user references may be null, so an assignment row can come back with
            // either side missing.
            entity._GroupID = reader.GetNullableGuid("SYS_USERGROUP_ID");
            entity._UserID = reader.GetNullableGuid("SYS_BENUTZER_ID");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._Checksum = reader.GetNullableString("CHECKSUM");
        }
    }
}
