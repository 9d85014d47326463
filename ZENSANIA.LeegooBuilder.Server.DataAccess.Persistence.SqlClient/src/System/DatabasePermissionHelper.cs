/*
 * Maps database rows onto DatabasePermission entities, either through an IRowMapper built by a
 * FieldMapBuilder chain or through FullMap extension methods that read an INullableReader or a
 * DataRow. Both paths cover the same seven columns and must be kept in sync when the table
 * changes. The "1" variants run the base mapping and then also read CreatorName and ModifierName,
 * so they need rows that include those columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public static class DatabasePermissionHelper
	{
		public static IFieldMapBuilderContext<DatabasePermission> GetMapContext()
		{
			// Left unbuilt so GetFullMap1 can append the two name columns to the same chain before
			// calling Build.
			return FieldMapBuilder<DatabasePermission>.MapNoFields()
				.Map(b => b._DatabasePermisisonID).ToColumn("SYS_DATABASEPERMISSION_ID")
				.Map(b => b._GroupName).ToColumn("GROUPNAME")
				.Map(b => b._DatabaseName).ToColumn("DATABASENAME")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<DatabasePermission> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// Use only with queries whose rows include CreatorName and ModifierName besides the seven
		/// table columns.
		/// </summary>
		public static IRowMapper<DatabasePermission> GetFullMap1()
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
		public static void FullMap1(this DatabasePermission entity, INullableReader reader) {
			// Reuses the base FullMap, so any column added there is picked up here too.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this DatabasePermission entity, global::System.Data.DataRow dataRow) {
			// Adapts a DataRow to the reader interface and hands it to the reader overload.
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this DatabasePermission entity, global::System.Data.DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this DatabasePermission entity, INullableReader reader)
		{
			entity._DatabasePermisisonID = reader.GetGuid("SYS_DATABASEPERMISSION_ID");
			// GROUPNAME and DATABASENAME are read with GetString rather than GetNullableString,
			// unlike the other text and audit columns in these helpers.
			entity._GroupName = reader.GetString("GROUPNAME");
			entity._DatabaseName = reader.GetString("DATABASENAME");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
		#endregion
	}
}
