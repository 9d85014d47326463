/*
 * Maps tool-right rows onto DBEntity.CustomToolRight, either through a row mapper built from
 * column-to-field rules or through FullMap extension methods that read each column from an
 * INullableReader. The DataRow overloads wrap the row in a NullableDataRowReader and delegate to
 * the reader-based methods. The mapping rules and FullMap repeat the same column names and have to
 * be kept in step. The 1-suffixed variants add the CreatorName and ModifierName columns after the
 * base mapping.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using global::System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using DBEntity = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    public static class CustomToolRightHelper
    {
        public static Data.MapBuilder.IFieldMapBuilderContext<DBEntity.CustomToolRight> GetMapContext()
        {
            // Besides the audit columns, maps the right's own key, the tool and user group it
            // links, the PERMISSION value and the CHECKSUM text.
            return Data.MapBuilder.FieldMapBuilder<DBEntity.CustomToolRight>.MapNoFields()
                .Map(b => b._ToolRightID).ToColumn("SYS_TOOLRIGHTS_ID")
                .Map(b => b._ToolID).ToColumn("SYS_TOOLS_ID")
                .Map(b => b._GroupID).ToColumn("SYS_USERGROUP_ID")
                .Map(b => b._Permission).ToColumn("PERMISSION")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._Checksum).ToColumn("CHECKSUM");
        }

        public static IRowMapper<DBEntity.CustomToolRight> GetFullMap()
        {
            return GetMapContext().Build();
        }

        public static IRowMapper<DBEntity.CustomToolRight> GetFullMap1()
        {
            // Appends the two name columns to the base rules before building, so the base mappings
            // are not repeated.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
		}

		public static void FullMap1(this DBEntity.CustomToolRight entity, INullableReader reader)
		{
			// The base fields come first through the reader overload of FullMap, and then the two
			// name fields are read as nullable strings.
			entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this DBEntity.CustomToolRight entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

        public static void FullMap(this DBEntity.CustomToolRight entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this DBEntity.CustomToolRight entity, INullableReader reader)
        {
            // Only the right's own key uses a non-nullable getter. The tool and group links, the
            // permission and the checksum are all read through nullable getters.
            entity._ToolRightID = reader.GetGuid("SYS_TOOLRIGHTS_ID");
            entity._ToolID = reader.GetNullableGuid("SYS_TOOLS_ID");
            entity._GroupID = reader.GetNullableGuid("SYS_USERGROUP_ID");
            entity._Permission = reader.GetNullableInt32("PERMISSION");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._Checksum = reader.GetNullableString("CHECKSUM");
        }
    }
}
