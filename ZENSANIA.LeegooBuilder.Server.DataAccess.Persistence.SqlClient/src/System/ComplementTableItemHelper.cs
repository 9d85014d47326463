/*
 * Turns complement-table rows into DBEntity.ComplementTableItem objects in two parallel ways: a
 * row mapper built from column-to-field rules, and extension methods that copy each column from an
 * INullableReader or a DataRow. Both ways name the same columns, so a column added or renamed in
 * one has to be changed in the other as well. The 1-suffixed variants first do the base mapping
 * and then also read CreatorName and ModifierName. Those two columns are not part of the base set,
 * so the 1-suffixed variants need a result set that carries them.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using global::System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using DBEntity = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    public static class ComplementTableItemHelper
    {
        /// <summary>
        /// Starts from a builder with no fields mapped and adds one rule per column. The context is
        /// returned unbuilt so that GetFullMap1 can append its two name columns before calling
        /// Build.
        /// </summary>
        public static Data.MapBuilder.IFieldMapBuilderContext<DBEntity.ComplementTableItem> GetMapContext()
        {
            return Data.MapBuilder.FieldMapBuilder<DBEntity.ComplementTableItem>.MapNoFields()
                .Map(b => b._ComplementTableItemID).ToColumn("SYS_COMPLEMENTTABLES_ID")
                .Map(b => b._RelatedTableName).ToColumn("RELATEDTABLENAME")
                .Map(b => b._RelatedTableLinkFieldName).ToColumn("RELATEDTABLELINKFIELDNAME")
                .Map(b => b._ComplementTableName).ToColumn("COMPLEMENTTABLENAME")
                .Map(b => b._ComplementTableLinkFieldName).ToColumn("COMPLEMENTTABLELINKFIELDNAME")
                .Map(b => b._ComplementTableKeyFieldName).ToColumn("COMPLEMENTTABLEKEYFIELDNAME")
                .Map(b => b._ConductCopy).ToColumn("CONDUCTCOPYOFPROPOSAL")
                .Map(b => b._ConductAppendix).ToColumn("CONDUCTAPPENDIXTOPROPOSAL")
                .Map(b => b._ConductDelete).ToColumn("CONDUCTDELETEPROPOSAL")
                .Map(b => b._ConductExportImport).ToColumn("CONDUCTEXPORTIMPORTPROPOSAL")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
        }

        public static IRowMapper<DBEntity.ComplementTableItem> GetFullMap()
        {
            // Runs the whole builder chain again on each call and covers only the base columns.
            return GetMapContext().Build();
        }

        public static IRowMapper<DBEntity.ComplementTableItem> GetFullMap1()
        {
            // Extends the base rules instead of repeating them, so both mappers agree on the
            // shared columns.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
		}

		public static void FullMap1(this DBEntity.ComplementTableItem entity, INullableReader reader)
		{
			// The base fields are filled first through the INullableReader overload of FullMap,
			// and then the two name fields are set.
			entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this DBEntity.ComplementTableItem entity, DataRow dataRow)
		{
			// Wraps the row so that it goes through the same reader-based mapping as the overload
			// above.
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

        public static void FullMap(this DBEntity.ComplementTableItem entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this DBEntity.ComplementTableItem entity, INullableReader reader)
        {
            // Unlike every other column here, the ID and the four table and link field names use
            // the non-nullable getters. The key field name and the four Conduct flags are
            // nullable.
            entity._ComplementTableItemID = reader.GetGuid("SYS_COMPLEMENTTABLES_ID");
            entity._RelatedTableName = reader.GetString("RELATEDTABLENAME");
            entity._RelatedTableLinkFieldName = reader.GetString("RELATEDTABLELINKFIELDNAME");
            entity._ComplementTableName = reader.GetString("COMPLEMENTTABLENAME");
            entity._ComplementTableLinkFieldName = reader.GetString("COMPLEMENTTABLELINKFIELDNAME");
            entity._ComplementTableKeyFieldName = reader.GetNullableString("COMPLEMENTTABLEKEYFIELDNAME");
            entity._ConductCopy = reader.GetNullableInt32("CONDUCTCOPYOFPROPOSAL");
            entity._ConductAppendix = reader.GetNullableInt32("CONDUCTAPPENDIXTOPROPOSAL");
            entity._ConductDelete = reader.GetNullableInt32("CONDUCTDELETEPROPOSAL");
            entity._ConductExportImport = reader.GetNullableInt32("CONDUCTEXPORTIMPORTPROPOSAL");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
        }
    }
}
