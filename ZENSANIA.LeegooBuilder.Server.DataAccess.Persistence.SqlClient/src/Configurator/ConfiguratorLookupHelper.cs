/*
 * Maps database rows onto ConfiguratorLookup fields in the same way as for configurator items.
 * GetMapContext defines a field-to-column map, which GetFullMap builds unchanged and GetFullMap1
 * extends with the creator and modifier name columns. The FullMap methods fill the same fields
 * directly from an INullableReader. Their DataRow overloads wrap the row in a
 * NullableDataRowReader, and FullMap1 adds the two name columns after the base ones.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
	public static class ConfiguratorLookupHelper
	{
		/// <summary>
		/// This column list and the reads in FullMap(INullableReader) cover the same thirteen
		/// columns and must be changed together.
		/// </summary>
		public static Persistence.Data.MapBuilder.IFieldMapBuilderContext<ConfiguratorLookup> GetMapContext()
		{
			return Persistence.Data.MapBuilder.FieldMapBuilder<ConfiguratorLookup>.MapNoFields()
				.Map(b => b._LookupID).ToColumn(@"FO_LOOKUP_ID")
				.Map(b => b._LFDNR).ToColumn(@"LFDNR")
				.Map(b => b._ConfiguratorID).ToColumn(@"FO_CONFIGURATORKP_ID")
				.Map(b => b._Name).ToColumn(@"NAME")
				.Map(b => b._Statement).ToColumn(@"STATEMENT")
				.Map(b => b._Comment).ToColumn(@"COMMENT")
				.Map(b => b._ElseValue).ToColumn(@"ELSEVAL")
				.Map(b => b._SingleValue).ToColumn(@"SINGLEVALUE")
				.Map(b => b._NoCache).ToColumn(@"NOCACHE")
				.Map(b => b._CreateDate).ToColumn(@"REC_DATE")
				.Map(b => b._ModifyDate).ToColumn(@"CHG_DATE")
				.Map(b => b._Creator).ToColumn(@"REC_USER")
				.Map(b => b._Modifier).ToColumn(@"CHG_USER");
		}

		public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ConfiguratorLookup> GetFullMap()
		{
			return GetMapContext().Build();
		}

		public static Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<ConfiguratorLookup> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn(@"CreatorName")
				.Map(b => b._ModifierName).ToColumn(@"ModifierName")
				.Build();
		}

		public static void FullMap1(this ConfiguratorLookup entity, INullableReader reader)
		{
			// Base fields first, then the two name columns that GetFullMap1 also maps.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Wraps the row in a NullableDataRowReader so both input kinds share the reader-based
		/// mapping.
		/// </summary>
		public static void FullMap1(this ConfiguratorLookup entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConfiguratorLookup entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConfiguratorLookup entity, INullableReader reader)
		{
			// Only the lookup key uses GetGuid; the configurator reference, the SingleValue and
			// NoCache flags and the audit columns are read as nullable values.
			entity._LookupID = reader.GetGuid("FO_LOOKUP_ID");
			entity._LFDNR = reader.GetNullableString("LFDNR");
			entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
			entity._Name = reader.GetNullableString("NAME");
			entity._Statement = reader.GetNullableString("STATEMENT");
			entity._Comment = reader.GetNullableString("COMMENT");
			entity._ElseValue = reader.GetNullableString("ELSEVAL");
			entity._SingleValue = reader.GetNullableInt32("SINGLEVALUE");
			entity._NoCache = reader.GetNullableInt32("NOCACHE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
