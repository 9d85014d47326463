/*
 * Fills DBEntity.CustomTool objects from tool rows, either through a row mapper built from
 * column-to-field rules or through FullMap extension methods that read each column from an
 * INullableReader. The DataRow overloads wrap the row in a NullableDataRowReader and delegate to
 * the reader-based methods. GetMapContext and FullMap each list the same set of columns, so a
 * change to the table needs the same change in both places. GetFullMap1 and FullMap1 extend the
 * base mapping with the CreatorName and ModifierName columns. They are meant for rows that carry
 * those two columns besides the tool columns.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
    using global::System.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using DBEntity = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

    public static class CustomToolHelper
    {
        /// <summary>
        /// Maps 19 columns, the same 19 that FullMap reads. The context is returned unbuilt so that
        /// GetFullMap1 can add the two name columns.
        /// </summary>
        public static Data.MapBuilder.IFieldMapBuilderContext<DBEntity.CustomTool> GetMapContext()
        {
            return Data.MapBuilder.FieldMapBuilder<DBEntity.CustomTool>.MapNoFields()
                .Map(b => b._ToolID).ToColumn("SYS_TOOLS_ID")
                .Map(b => b._ApplicationID).ToColumn("SYS_APPLICATIONS_ID")
                .Map(b => b._SciptID).ToColumn("SYS_SCRIPTS_ID")
                .Map(b => b._SequentialNumber).ToColumn("LFD")
                .Map(b => b._ProgramFlag).ToColumn("PROGRAMM")
                .Map(b => b._CreateDate).ToColumn("REC_DATE")
                .Map(b => b._ModifyDate).ToColumn("CHG_DATE")
                .Map(b => b._Creator).ToColumn("REC_USER")
                .Map(b => b._Modifier).ToColumn("CHG_USER")
                .Map(b => b._ParentID).ToColumn("PARENT")
                .Map(b => b._Type).ToColumn("TYPE")
                .Map(b => b._ImageID).ToColumn("STAMM_IMAGES_ID")
                .Map(b => b._BasedataModification).ToColumn("BASEDATAMODIFICATION")
                .Map(b => b._ConfigurationdataModification).ToColumn("CONFIGURATIONDATAMODIFICATION")
                .Map(b => b._CommandType).ToColumn("COMMANDTYPE")
                .Map(b => b._CommandParameters).ToColumn("COMMANDPARAMETERS")
                .Map(b => b._Modal).ToColumn("MODAL")
                .Map(b => b._IsStatic).ToColumn("ISSTATIC")
                .Map(b => b._AllowInContextMenu).ToColumn("ALLOWINCONTEXTMENU");
        }

        public static IRowMapper<DBEntity.CustomTool> GetFullMap()
        {
            // Builds a mapper for the base columns only, running the builder chain again on each
            // call.
            return GetMapContext().Build();
        }

        public static IRowMapper<DBEntity.CustomTool> GetFullMap1()
        {
            // Reuses the base rules and adds the two name columns before building.
            return GetMapContext()
                .Map(b => b._CreatorName).ToColumn("CreatorName")
                .Map(b => b._ModifierName).ToColumn("ModifierName")
                .Build();
		}

		public static void FullMap1(this DBEntity.CustomTool entity, INullableReader reader)
		{
			// The base fields are copied first, and the name fields are then set on top of them.
			entity.FullMap(reader);
            entity._CreatorName = reader.GetNullableString("CreatorName");
            entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this DBEntity.CustomTool entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

        public static void FullMap(this DBEntity.CustomTool entity, DataRow dataRow)
        {
            FullMap(entity, new NullableDataRowReader(dataRow));
        }

        public static void FullMap(this DBEntity.CustomTool entity, INullableReader reader)
        {
            // Only SYS_TOOLS_ID is read as a non-nullable Guid. The application, script, parent
            // and image links are nullable Guids. Flag-like columns such as MODAL, ISSTATIC and
            // ALLOWINCONTEXTMENU are nullable Int32 values rather than booleans.
            entity._ToolID = reader.GetGuid("SYS_TOOLS_ID");
            entity._ApplicationID = reader.GetNullableGuid("SYS_APPLICATIONS_ID");
            entity._SciptID = reader.GetNullableGuid("SYS_SCRIPTS_ID");
            entity._SequentialNumber = reader.GetNullableInt32("LFD");
            entity._ProgramFlag = reader.GetNullableInt32("PROGRAMM");
            entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
            entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
            entity._Creator = reader.GetNullableGuid("REC_USER");
            entity._Modifier = reader.GetNullableGuid("CHG_USER");
            entity._ParentID = reader.GetNullableGuid("PARENT");
            entity._Type = reader.GetNullableInt32("TYPE");
            entity._ImageID = reader.GetNullableGuid("STAMM_IMAGES_ID");
            entity._BasedataModification = reader.GetNullableInt32("BASEDATAMODIFICATION");
            entity._ConfigurationdataModification = reader.GetNullableInt32("CONFIGURATIONDATAMODIFICATION");
            entity._CommandType = reader.GetNullableInt32("COMMANDTYPE");
            // COMMANDPARAMETERS is the only text column read for a tool.
            entity._CommandParameters = reader.GetNullableString("COMMANDPARAMETERS");
            entity._Modal = reader.GetNullableInt32("MODAL");
            entity._IsStatic = reader.GetNullableInt32("ISSTATIC");
            entity._AllowInContextMenu = reader.GetNullableInt32("ALLOWINCONTEXTMENU");
        }
    }
}
