/*
 * Maps database rows onto ProductGroupItem entities in two ways: a row mapper built from a chained
 * field-map builder, and extension methods that copy columns by name from a nullable reader or a
 * DataRow. The "1" variants read the same nine base columns plus CreatorName and ModifierName, so
 * any result set they are used on must include those two extra columns.
 */
using System;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProductGroups
{
	public static class ProductGroupItemHelper
	{
		public static IFieldMapBuilderContext<ProductGroupItem> GetMapContext()
		{
			// Starts from no fields, so exactly these nine columns are mapped; both GetFullMap and
			// GetFullMap1 build on this shared context.
			return FieldMapBuilder<ProductGroupItem>.MapNoFields().Map<Guid>(b => b._ProductGroupID).ToColumn("STAMM_PRODGRP_ID").Map(b => b._BusinessField).ToColumn("BUSIFIELD").Map(b => b._SequentialNumber).ToColumn("POSI").Map(b => b._MainProductGroup).ToColumn("PRODGRPMAIN").Map(b => b._ProductGroup).ToColumn("PRODGRP").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<ProductGroupItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		public static IRowMapper<ProductGroupItem> GetFullMap1()
		{
			// Adds the two name columns to a fresh base context before building, leaving
			// GetFullMap's mapping unchanged.
			return GetMapContext().Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}

		public static void FullMap1(this ProductGroupItem entity, INullableReader reader)
		{
			// Fills the base columns first, then the names, matching the column set of
			// GetFullMap1.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ProductGroupItem entity, global::System.Data.DataRow dataRow)
		{
			// Wraps the DataRow in a nullable reader so DataRow and reader inputs share one
			// reading path.
			FullMap1(entity, (INullableReader)new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ProductGroupItem entity, global::System.Data.DataRow dataRow)
		{
			FullMap(entity, (INullableReader)new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ProductGroupItem entity, INullableReader reader)
		{
			// The ID is read as a non-nullable Guid, unlike every other column here.
			entity._ProductGroupID = reader.GetGuid("STAMM_PRODGRP_ID");
			entity._BusinessField = reader.GetNullableInt32("BUSIFIELD");
			entity._SequentialNumber = reader.GetNullableInt32("POSI");
			entity._MainProductGroup = reader.GetNullableInt32("PRODGRPMAIN");
			entity._ProductGroup = reader.GetNullableInt32("PRODGRP");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
