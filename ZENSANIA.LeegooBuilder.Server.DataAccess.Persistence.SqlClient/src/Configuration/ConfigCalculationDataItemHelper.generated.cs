/*
 * Maps calculation-data rows onto ConfigCalculationDataItem objects. Through FullMap2 it also
 * captures any extra result columns as dynamic calculation fields. The fixed columns follow the
 * same scheme as the sibling helpers: a builder-based IRowMapper, FullMap extensions that read by
 * name, "1" variants adding creator and modifier names, and DataRow overloads wrapping a
 * NullableDataRowReader. FullMap2 needs a NullableDataReader because it walks the reader's schema
 * table. It compares each column name with a cached map of names taken from the entity type's
 * properties, and turns every unmatched column into a CalculationField keyed by that name.
 */
using System.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Parameter;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
	public static class ConfigCalculationDataItemHelper
	{
		/// <summary>
		/// Cache from database field name to a property of ConfigCalculationDataItem. It stays null
		/// until the first call to GetConfigCalculationDataItemDatabaseFields.
		/// </summary>
		private static global::System.Collections.Concurrent.ConcurrentDictionary<string, global::System.Reflection.PropertyInfo> ConfigCalculationDataItemDatabaseFields;
		public static void FullMap2(this ConfigCalculationDataItem entity, NullableDataReader reader)
		{
			// FullMap reads the fixed columns first. The loop below then only adds entries to
			// CalculationFields and leaves those fields alone.
			entity.FullMap(reader);
			var fields = GetConfigCalculationDataItemDatabaseFields();
			// Rows of the schema table line up with column ordinals, so schema.Rows[i] describes
			// the column at index i, which the AllowDBNull lookup relies on.
			var schema = reader.GetSchemaTable();
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string name = reader.GetName(i);
				// Columns known to the entity are skipped. For example, a result with
				// KONFIG_BASE_ID and one extra column PRICE yields a CalculationField only for
				// PRICE, provided the field map lists KONFIG_BASE_ID.
				if (!fields.TryGetValue(name, out var property))
				{
					var allowDbNull = schema.Rows[i].Field<bool>("AllowDBNull");
					// The field type comes from the database type name combined with the column's
					// nullability, and the current value is read through GetNullableValue.
					var calculationField = new CalculationField(name, FieldDataTypeHelper.GetFieldDataType(reader.GetDataTypeName(i), allowDbNull), reader.GetNullableValue(i));
					entity.CalculationFields.Add(name, calculationField);
				}
			}
		}

		/// <summary>
		/// Builds the name-to-property map from DataHelper.GetDatabaseFieldsByTypeProperties on the
		/// first call. Later calls return that same cached instance.
		/// </summary>
		internal static global::System.Collections.Concurrent.ConcurrentDictionary<string, global::System.Reflection.PropertyInfo> GetConfigCalculationDataItemDatabaseFields()
		{
			if (ConfigCalculationDataItemDatabaseFields == null)
			{
				ConfigCalculationDataItemDatabaseFields = new global::System.Collections.Concurrent.ConcurrentDictionary<string, global::System.Reflection.PropertyInfo>(DataHelper.GetDatabaseFieldsByTypeProperties(typeof(ConfigCalculationDataItem)));
			}
			return ConfigCalculationDataItemDatabaseFields;
		}

		public static IFieldMapBuilderContext<ConfigCalculationDataItem> GetMapContext()
		{
			return FieldMapBuilder<ConfigCalculationDataItem>.MapNoFields()
				.Map(b => b._ComponentCalculationDataID).ToColumn("KONFIG_CALCULATIONDATA_ID").Map(b => b._ComponentID).ToColumn("KONFIG_BASE_ID").Map(b => b._ElementID).ToColumn("BAUSTEINID").Map(b => b._CreateDate).ToColumn("REC_DATE").Map(b => b._ModifyDate).ToColumn("CHG_DATE").Map(b => b._Creator).ToColumn("REC_USER").Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		public static IRowMapper<ConfigCalculationDataItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Adds the creator and modifier name columns to a new base context, matching FullMap1.
		/// </summary>
		public static IRowMapper<ConfigCalculationDataItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName").Map(b => b._ModifierName).ToColumn("ModifierName").Build();
		}

		public static void FullMap1(this ConfigCalculationDataItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ConfigCalculationDataItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConfigCalculationDataItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// KONFIG_CALCULATIONDATA_ID is the only column read as a non-nullable Guid. BAUSTEINID is
		/// read as a nullable string and the rest through nullable getters.
		/// </summary>
		public static void FullMap(this ConfigCalculationDataItem entity, INullableReader reader)
		{
			entity._ComponentCalculationDataID = reader.GetGuid("KONFIG_CALCULATIONDATA_ID");
			entity._ComponentID = reader.GetNullableGuid("KONFIG_BASE_ID");
			entity._ElementID = reader.GetNullableString("BAUSTEINID");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
