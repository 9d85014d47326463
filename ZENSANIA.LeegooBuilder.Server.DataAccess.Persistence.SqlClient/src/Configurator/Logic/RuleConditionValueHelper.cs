/*
 * Loads RuleConditionValue entities, each carrying a condition number, a rule number, an operator
 * and a value under a logic ID. It offers either a built row mapper or extension methods that read
 * columns from an INullableReader. Both paths cover the same ten columns, so the two lists have to
 * change together. The variants ending in 1 also read CreatorName and ModifierName.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic {

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using global::System.Data;

	public static class RuleConditionValueHelper {

		/// <summary>
		/// Returns the context unbuilt so GetFullMap1 can add the name columns before Build is
		/// called.
		/// </summary>
		public static IFieldMapBuilderContext<RuleConditionValue> GetMapContext() {
			return FieldMapBuilder<RuleConditionValue>.MapNoFields()
				
				.Map(b => b._LogicConditionValueID).ToColumn("FO_MERKMALLOGBT_ID")
				.Map(b => b._LogicID).ToColumn("FO_MERKMALLOGKP_ID")
				.Map(b => b._ConditionNumber).ToColumn("CONDNR")
				.Map(b => b._RuleNumber).ToColumn("RULENR")
				.Map(b => b._Operator).ToColumn("OPERATOR")
				.Map(b => b._Value).ToColumn("MWERT")

				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}
		
		/// <summary>
		/// Builds the ten-column mapper without the name columns.
		/// </summary>
		public static IRowMapper<RuleConditionValue> GetFullMap() {
			return GetMapContext()
				.Build();
		}
		

		/// <summary>
		/// Adds CreatorName and ModifierName, making twelve mapped columns in all.
		/// </summary>
		public static IRowMapper<RuleConditionValue> GetFullMap1() {
			return GetMapContext()
				
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Fills the base fields through FullMap first, then the two names.
		/// </summary>
		public static void FullMap1(this RuleConditionValue entity, INullableReader reader) {
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this RuleConditionValue entity, DataRow dataRow) {
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		
		/// <summary>
		/// Wraps the row so DataRow callers go through the reader-based column reads.
		/// </summary>
		public static void FullMap(this RuleConditionValue entity, DataRow dataRow) {
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this RuleConditionValue entity, INullableReader reader) {
			// The key is read with GetGuid; every other column in this method uses a nullable
			// getter.
			entity._LogicConditionValueID = reader.GetGuid("FO_MERKMALLOGBT_ID");
			entity._LogicID = reader.GetNullableGuid("FO_MERKMALLOGKP_ID");
			// These rows carry both CONDNR and RULENR, whereas the condition-attribute rows carry
			// only CONDNR and the assignment rows only RULENR.
			entity._ConditionNumber = reader.GetNullableInt32("CONDNR");
			entity._RuleNumber = reader.GetNullableInt32("RULENR");
			// OPERATOR and MWERT are kept as nullable strings, so no operator or value parsing
			// happens in this mapping.
			entity._Operator = reader.GetNullableString("OPERATOR");
			entity._Value = reader.GetNullableString("MWERT");

			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
