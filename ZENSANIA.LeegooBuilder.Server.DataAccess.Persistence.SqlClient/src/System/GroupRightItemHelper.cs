/*
 * Maps database rows onto GroupRightItem entities, either through an IRowMapper built by a
 * FieldMapBuilder chain or through FullMap extension methods that read an INullableReader or a
 * DataRow. Both paths cover the same nine columns, so changes to the table must reach
 * GetMapContext and FullMap together. The "1" variants layer CreatorName and ModifierName on top
 * and are meant for rows that include those columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public static class GroupRightItemHelper
	{
		public static IFieldMapBuilderContext<GroupRightItem> GetMapContext()
		{
			// Returns the context before Build so GetFullMap1 can extend it; the audit columns are
			// listed creator-then-date here, the same order FullMap reads them.
			return FieldMapBuilder<GroupRightItem>.MapNoFields()
				.Map(b => b._GroupRightID).ToColumn("SYS_GROUPRIGHTS_ID")
				.Map(b => b._UsergroupID).ToColumn("SYS_USERGROUP_ID")
				.Map(b => b._Resource).ToColumn("RESOURCE")
				.Map(b => b._Action).ToColumn("ACTION")
				.Map(b => b._Checksum).ToColumn("CHECKSUM")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE");
		}

		public static IRowMapper<GroupRightItem> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// Reads the nine base columns plus CreatorName and ModifierName, so rows without those two
		/// columns do not fit this mapper.
		/// </summary>
		public static IRowMapper<GroupRightItem> GetFullMap1()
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
		public static void FullMap1(this GroupRightItem entity, INullableReader reader) {
			// Base mapping first, then the name columns, matching GetFullMap1.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this GroupRightItem entity, global::System.Data.DataRow dataRow) {
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this GroupRightItem entity, global::System.Data.DataRow dataRow)
		{
			// Adapts the DataRow to INullableReader and delegates to the reader overload.
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this GroupRightItem entity, INullableReader reader)
		{
			entity._GroupRightID = reader.GetGuid("SYS_GROUPRIGHTS_ID");
			// Only the group right ID is read with GetGuid; the user group ID, the three text
			// columns and the audit columns all use nullable getters.
			entity._UsergroupID = reader.GetNullableGuid("SYS_USERGROUP_ID");
			entity._Resource = reader.GetNullableString("RESOURCE");
			entity._Action = reader.GetNullableString("ACTION");
			entity._Checksum = reader.GetNullableString("CHECKSUM");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
		}
		#endregion
	}
}
