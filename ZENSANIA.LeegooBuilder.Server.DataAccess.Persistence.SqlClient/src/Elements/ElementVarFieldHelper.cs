/*
 * Maps ElementVarField entities to and from the columns STAMM_BASEVARFIELD_ID, STAMM_BASE_ID,
 * VARFIELD, VARDATA and the REC_/CHG_ control columns. There are two paths: a row mapper built
 * from a fluent field map, and extension methods that copy values from a nullable reader or a
 * DataRow. The variants ending in 1 also read CreatorName and ModifierName, so they need a result
 * set that supplies those two columns.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements {
	public static class ElementVarFieldHelper {
		/// <summary>
		/// Starts from MapNoFields, so only the eight columns listed here are mapped. The builder
		/// is returned unbuilt so callers can chain more mappings before calling Build.
		/// </summary>
		public static IFieldMapBuilderContext<ElementVarField> GetMapContext() {
			FieldMapBuilder<ElementVarField> context = FieldMapBuilder<ElementVarField>.MapNoFields();
			context.Map(b => b._ElementVarfieldID).ToColumn(@"STAMM_BASEVARFIELD_ID");
			context.Map(b => b._InternalElementID).ToColumn(@"STAMM_BASE_ID");
			context.Map(b => b._VarFieldType).ToColumn(@"VARFIELD");
			context.Map(b => b._VarFieldData).ToColumn(@"VARDATA");
			context.Map(b => b._CreateDate).ToColumn(@"REC_DATE");
			context.Map(b => b._ModifyDate).ToColumn(@"CHG_DATE");
			context.Map(b => b._Creator).ToColumn(@"REC_USER");
			context.Map(b => b._Modifier).ToColumn(@"CHG_USER");
			return context;
		}
		public static IRowMapper<ElementVarField> GetFullMap() {
			return GetMapContext().Build();
		}

		/// <summary>
		/// Adds the two user-name columns to the base map, so the query feeding this mapper must
		/// return CreatorName and ModifierName alongside the table columns.
		/// </summary>
		public static IRowMapper<ElementVarField> GetFullMap1() {
			return GetMapContext().Map(b => b._CreatorName).ToColumn(@"CreatorName").Map(b => b._ModifierName).ToColumn(@"ModifierName").Build();
		}

		/// <summary>
		/// Runs the base mapping first, then fills the two name fields. A row without those columns
		/// suits only FullMap.
		/// </summary>
		public static void FullMap1(this ElementVarField entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader) {
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString(@"CreatorName");
			entity._ModifierName = reader.GetNullableString(@"ModifierName");
		}

		/// <summary>
		/// Wraps the row in a NullableDataRowReader, so DataRow input goes through the same
		/// reader-based mapping.
		/// </summary>
		public static void FullMap1(this ElementVarField entity, global::System.Data.DataRow dataRow) {
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ElementVarField entity, global::System.Data.DataRow dataRow) {
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ElementVarField entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader) {
			// The key is the only value read with a non-nullable getter. Every other column is
			// allowed to come back as null.
			entity._ElementVarfieldID = reader.GetGuid(@"STAMM_BASEVARFIELD_ID");
			entity._InternalElementID = reader.GetNullableGuid(@"STAMM_BASE_ID");
			entity._VarFieldType = reader.GetNullableInt32(@"VARFIELD");
			entity._VarFieldData = reader.GetNullableString(@"VARDATA");
			entity._CreateDate = reader.GetNullableDateTime(@"REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime(@"CHG_DATE");
			entity._Creator = reader.GetNullableGuid(@"REC_USER");
			entity._Modifier = reader.GetNullableGuid(@"CHG_USER");
		}
	}
}
