/*
 * Maps configurator attribute group rows onto ConfiguratorAttributeGroup objects in two parallel
 * ways. One is a FieldMapBuilder field map that is built into an IRowMapper. The other is a set of
 * extension methods that copy each column by hand from an INullableReader or a wrapped DataRow.
 * The plain variants cover nine table columns, and the variants ending in 1 also read CreatorName
 * and ModifierName. Both paths list the same column names independently, so a column added or
 * renamed in GetMapContext must be changed in FullMap too.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
    {
#pragma warning disable 1591, OPENEDGE2563

    public static class ConfiguratorAttributeGroupHelper
        {
        /// <summary>
        /// Returns the unbuilt builder context rather than a mapper, so GetFullMap1 can chain extra
        /// mappings onto the same nine base columns before calling Build.
        /// </summary>
        public static IFieldMapBuilderContext<ConfiguratorAttributeGroup> GetMapContext()
            {
            return FieldMapBuilder<ConfiguratorAttributeGroup>.MapNoFields()
                .Map(b => b._AttributeGroupID).ToColumn("FO_MERKMALGRP_ID")
                .Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._Name).ToColumn("NAME")
                .Map(b => b._ParentAttributeGroupID).ToColumn("PARENT")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER");
            }

        public static IRowMapper<ConfiguratorAttributeGroup> GetFullMap()
            {
            return GetMapContext().Build();
            }

        /// <summary>
        /// Builds a mapper that also fills the creator and modifier names, so the query feeding it
        /// must return columns named CreatorName and ModifierName alongside the base columns.
        /// </summary>
        public static IRowMapper<ConfiguratorAttributeGroup> GetFullMap1()
            {
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
            }

        public static void FullMap1(this ConfiguratorAttributeGroup entity, INullableReader reader)
            {
            // Fills all base columns first and then only the two name columns, so the base mapping
            // is kept in one place.
            entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
            }

        public static void FullMap1(this ConfiguratorAttributeGroup entity, DataRow dataRow)
            {
            // Wraps the DataRow in a NullableDataRowReader so that rows from a DataTable reuse the
            // reader-based mapping.
            entity.FullMap1(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttributeGroup entity, DataRow dataRow)
            {
            entity.FullMap(new NullableDataRowReader(dataRow));
            }

        public static void FullMap(this ConfiguratorAttributeGroup entity, INullableReader reader)
            {
            // The group key is the only column read with GetGuid instead of a nullable getter, so
            // every row is expected to carry it; the parent group and every other column may be
            // null.
            entity._AttributeGroupID = reader.GetGuid("FO_MERKMALGRP_ID");
            entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._Name = reader.GetNullableString("NAME");
            entity._ParentAttributeGroupID = reader.GetNullableGuid("PARENT");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            }        
        }        
        
#pragma warning restore 1591, OPENEDGE2563
    }
