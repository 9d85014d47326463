/*
 * Maps var-field rows onto ComponentVarField objects, through both a builder-based IRowMapper and
 * FullMap extensions that read the same columns by name. The "1" forms add CreatorName and
 * ModifierName. DataRow overloads wrap the row in a NullableDataRowReader before reusing the
 * reader overloads.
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
	public static class ComponentVarFieldHelper
	{
		/// <summary>
		/// The eight columns mapped here must stay in step with FullMap below, which reads the same
		/// eight columns by hand. Both GetFullMap and GetFullMap1 build on this context.
		/// </summary>
		public static IFieldMapBuilderContext<ComponentVarField> GetMapContext()
		{
			return FieldMapBuilder<ComponentVarField>.MapNoFields()
				.Map(b => b._ComponentVarfieldID).ToColumn("KONFIG_BASEVARFIELD_ID").Map(b => b._ComponentiD).ToColumn("KONFIG_BASE_ID").Map(b => b._VarFieldType).ToColumn("VARFIELD").Map(b => b._VarFieldData).ToColumn("VARDATA").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<ComponentVarField> GetFullMap()
		{
			return GetMapContext().Build();
		}

		public static IRowMapper<ComponentVarField> GetFullMap1()
		{
			// Appends the two name columns to a new base context, mirroring what FullMap1 reads.
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}

		public static void FullMap1(this ComponentVarField entity, INullableReader reader)
		{
			// Shared columns come from FullMap, so a change to the base mapping reaches this
			// variant without edits here.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ComponentVarField entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ComponentVarField entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Only KONFIG_BASEVARFIELD_ID is read as a non-nullable Guid. KONFIG_BASE_ID goes through
		/// GetNullableGuid here, so that column may hold null.
		/// </summary>
		public static void FullMap(this ComponentVarField entity, INullableReader reader)
		{
			entity._ComponentVarfieldID = reader.GetGuid("KONFIG_BASEVARFIELD_ID");
			entity._ComponentiD = reader.GetNullableGuid("KONFIG_BASE_ID");
			entity._VarFieldType = reader.GetNullableInt32("VARFIELD");
			entity._VarFieldData = reader.GetNullableString("VARDATA");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
