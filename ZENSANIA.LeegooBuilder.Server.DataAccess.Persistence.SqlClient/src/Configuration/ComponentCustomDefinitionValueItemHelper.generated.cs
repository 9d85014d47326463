/*
 * Maps rows of the custom-value table onto ComponentCustomDefinitionValueItem objects in two ways.
 * The first is a FieldMapBuilder context that is built into an IRowMapper. The second is a set of
 * FullMap extensions that copy each column by name from an INullableReader. The "1" variants add
 * the CreatorName and ModifierName columns on top of the base set, so the source must supply those
 * two extra columns. DataRow overloads wrap the row in a NullableDataRowReader and reuse the
 * reader overloads, so each variant keeps a single list of column reads.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Parameter;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public static class ComponentCustomDefinitionValueItemHelper
	{
		/// <summary>
		/// Starts from MapNoFields and maps every base field explicitly. GetFullMap and GetFullMap1
		/// both extend this same context, so a column added here reaches both mappers and should
		/// also be added to FullMap below.
		/// </summary>
		public static IFieldMapBuilderContext<ComponentCustomDefinitionValueItem> GetMapContext()
		{
			return FieldMapBuilder<ComponentCustomDefinitionValueItem>.MapNoFields()
				.Map(b => b._ComponentCustomValuesItemID).ToColumn("KONFIG_BASE_CUSTOMVALUE_ID").Map(b => b._ComponentCustomDefinitionID).ToColumn("KONFIG_BASE_CUSTOMDEFINITION_ID").Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID").Map(b => b._StringValue).ToColumn("CUSTOM_VALUE").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER").Map(b => b._ValueSource).ToColumn("VALUESOURCE");
		}

		public static IRowMapper<ComponentCustomDefinitionValueItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Builds a fresh base context and adds the two name columns, so this mapper matches
		/// FullMap1 rather than FullMap.
		/// </summary>
		public static IRowMapper<ComponentCustomDefinitionValueItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}

		public static void FullMap1(this ComponentCustomDefinitionValueItem entity, INullableReader reader)
		{
			// Reuses FullMap for the shared columns so the plain and "1" variants cannot drift
			// apart. Only the two name columns are read here.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ComponentCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ComponentCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// The three ID columns are read as non-nullable Guids. All other columns go through the
		/// nullable getters and so may hold null.
		/// </summary>
		public static void FullMap(this ComponentCustomDefinitionValueItem entity, INullableReader reader)
		{
			entity._ComponentCustomValuesItemID = reader.GetGuid("KONFIG_BASE_CUSTOMVALUE_ID");
			entity._ComponentCustomDefinitionID = reader.GetGuid("KONFIG_BASE_CUSTOMDEFINITION_ID");
			entity._ComponentID = reader.GetGuid("KONFIG_BASE_ID");
			entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._ValueSource = reader.GetNullableInt32("VALUESOURCE");
		}
	}
}
