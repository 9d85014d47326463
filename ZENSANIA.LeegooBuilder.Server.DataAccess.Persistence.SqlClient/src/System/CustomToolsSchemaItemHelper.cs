/*
 * Maps database rows onto CustomToolsSchemaItem entities in two parallel ways: a declarative
 * FieldMapBuilder chain that yields an IRowMapper, and hand-written FullMap extension methods that
 * copy columns from an INullableReader or a DataRow. Both paths name the same seven columns, so a
 * column added or renamed in one must be changed in the other. The "1" variants add the
 * CreatorName and ModifierName columns on top of the base set and fit only rows that carry those
 * two extra columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public static class CustomToolsSchemaItemHelper
	{
		/// <summary>
		/// Returns the unbuilt context so callers can chain more Map calls before Build, as
		/// GetFullMap1 does; each call starts a fresh context from MapNoFields.
		/// </summary>
		public static IFieldMapBuilderContext<CustomToolsSchemaItem> GetMapContext()
		{
			return FieldMapBuilder<CustomToolsSchemaItem>.MapNoFields()
				.Map(b => b._ToolsSchemaItemID).ToColumn("SYS_TOOLSSCHEMA_ID")
				.Map(b => b._SystemViewHeaderID).ToColumn("SYS_CUSTOMIZEKP_ID")
				.Map(b => b._ToolID).ToColumn("SYS_TOOLS_ID")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<CustomToolsSchemaItem> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// Maps the seven base columns plus the two name columns, so the result set it reads must
		/// include CreatorName and ModifierName.
		/// </summary>
		public static IRowMapper<CustomToolsSchemaItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		#region IRowMapper functions

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap1(this CustomToolsSchemaItem entity, INullableReader reader) {
			// Base columns first, then the two name columns, which keeps this in step with
			// GetFullMap1.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this CustomToolsSchemaItem entity, global::System.Data.DataRow dataRow) {
			// Wraps the row in a NullableDataRowReader so DataRow input goes through the same
			// reader-based code as query results.
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this CustomToolsSchemaItem entity, global::System.Data.DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this CustomToolsSchemaItem entity, INullableReader reader)
		{
			// The three ID columns use GetGuid while the audit columns use nullable getters, so
			// only the audit fields can end up without a value.
			entity._ToolsSchemaItemID = reader.GetGuid("SYS_TOOLSSCHEMA_ID");
			entity._SystemViewHeaderID = reader.GetGuid("SYS_CUSTOMIZEKP_ID");
			entity._ToolID = reader.GetGuid("SYS_TOOLS_ID");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
		#endregion
	}
}
