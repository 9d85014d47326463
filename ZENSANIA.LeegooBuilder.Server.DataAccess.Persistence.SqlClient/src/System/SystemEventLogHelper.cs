/*
 * Maps system event log rows onto SystemEventLog fields in two ways: fluent field maps that build
 * row mappers, and extension methods that copy values from a nullable reader or a DataRow. The
 * base mapping covers the log ID, event, two data columns, and create and change dates and users;
 * the "1" variants add CreatorName and ModifierName for queries that join those names in.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public static class SystemEventLogHelper
	{

		public static IFieldMapBuilderContext<SystemEventLog> GetMapContext()
		{
			return FieldMapBuilder<SystemEventLog>.MapNoFields()
				.Map(b => b._SystemLogID).ToColumn("SYS_LOG_ID")
				.Map(b => b._Event).ToColumn("EVENT")
				.Map(b => b._Data1).ToColumn("DATA_1")
				.Map(b => b._Data2).ToColumn("DATA_2")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}
		public static IRowMapper<SystemEventLog> GetFullMap()
		{
			return GetMapContext().Build();
		}
		public static IRowMapper<SystemEventLog> GetFullMap1()
		{
			// Builds on the shared base context, so its column list stays in step with GetFullMap.
			return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}
		public static void FullMap1(this SystemEventLog entity, INullableReader reader)
		{
			// The base fields are filled first; the two names may be null when the query has no
			// matching user.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		public static void FullMap1(this SystemEventLog entity, DataRow dataRow)
		{
			// Wrapping the DataRow lets it share the reader-based mapping code.
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}
		public static void FullMap(this SystemEventLog entity, DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}
		public static void FullMap(this SystemEventLog entity, INullableReader reader)
		{
			// The ID is read with a non-nullable getter; every other column is read as nullable.
			entity._SystemLogID = reader.GetGuid("SYS_LOG_ID");
			entity._Event = reader.GetNullableString("EVENT");
			entity._Data1 = reader.GetNullableString("DATA_1");
			entity._Data2 = reader.GetNullableString("DATA_2");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
