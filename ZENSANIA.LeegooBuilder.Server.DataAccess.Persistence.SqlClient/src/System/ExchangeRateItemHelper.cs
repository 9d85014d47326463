/*
 * Maps database rows onto ExchangeRateItem entities, either through IRowMapper instances built
 * with FieldMapBuilder or through FullMap extension methods that copy columns from an
 * INullableReader or a DataRow. Besides the full thirteen-column mapping there is a two-column
 * mapper for result sets that carry only the validity range. The "1" variants extend the full
 * mapping with CreatorName and ModifierName. The builder chain in GetMapContext and the
 * hand-written FullMap name the same columns, so a column change must be made in both.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public static class ExchangeRateItemHelper
	{
		/// <summary>
		/// Builds its own context rather than reusing GetMapContext, so it reads only DATUMVON and
		/// DATUMBIS and leaves every other entity field unset.
		/// </summary>
		public static IRowMapper<ExchangeRateItem> GetMapDateFromDateTo()
		{
			return FieldMapBuilder<ExchangeRateItem>.MapNoFields()
				.Map(b => b._DateFrom).ToColumn("DATUMVON")
				.Map(b => b._DateTo).ToColumn("DATUMBIS")
				.Build();
		}

		public static IFieldMapBuilderContext<ExchangeRateItem> GetMapContext()
		{
			// Maps the ID, the validity range, source and target currency, the four rate columns
			// and the audit columns; KURS2 and KURS3 come after the audit columns here and in
			// FullMap alike.
			return FieldMapBuilder<ExchangeRateItem>.MapNoFields()
				.Map(b => b._ExchangeRateID).ToColumn("SYS_WAEHRUNGSKURSE_ID")
				.Map(b => b._DateFrom).ToColumn("DATUMVON")
				.Map(b => b._DateTo).ToColumn("DATUMBIS")
				.Map(b => b._SourceCurrency).ToColumn("CURBASIS")
				.Map(b => b._DestinationCurrency).ToColumn("CURZIEL")
				.Map(b => b._ExchangeRate).ToColumn("KURS")
				.Map(b => b._ExchangeRate1).ToColumn("KURS1")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._ExchangeRate2).ToColumn("KURS2")
				.Map(b => b._ExchangeRate3).ToColumn("KURS3");
		}

		public static IRowMapper<ExchangeRateItem> GetFullMap()
		{
			return GetMapContext().Build();
		}


		/// <summary>
		/// Adds the two name columns to the full context, so the query behind it must return
		/// CreatorName and ModifierName as well.
		/// </summary>
		public static IRowMapper<ExchangeRateItem> GetFullMap1()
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
		public static void FullMap1(this ExchangeRateItem entity, INullableReader reader) {
			// Runs the base mapping first and then fills the two name fields from the same reader.
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ExchangeRateItem entity, global::System.Data.DataRow dataRow) {
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this ExchangeRateItem entity, global::System.Data.DataRow dataRow)
		{
			// Wraps the row in a NullableDataRowReader so DataRow input shares the reader-based
			// mapping below.
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Copies all fields from the row into the entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this ExchangeRateItem entity, INullableReader reader)
		{
			// Only the ID uses a non-nullable getter; dates, currencies and rates are all read as
			// nullable values.
			entity._ExchangeRateID = reader.GetGuid("SYS_WAEHRUNGSKURSE_ID");
			entity._DateFrom = reader.GetNullableDateTime("DATUMVON");
			entity._DateTo = reader.GetNullableDateTime("DATUMBIS");
			entity._SourceCurrency = reader.GetNullableString("CURBASIS");
			entity._DestinationCurrency = reader.GetNullableString("CURZIEL");
			// KURS through KURS3 are read as nullable doubles, so any of the four rates may be
			// missing for a row.
			entity._ExchangeRate = reader.GetNullableDouble("KURS");
			entity._ExchangeRate1 = reader.GetNullableDouble("KURS1");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._ExchangeRate2 = reader.GetNullableDouble("KURS2");
			entity._ExchangeRate3 = reader.GetNullableDouble("KURS3");
		}
		#endregion
	}
}
