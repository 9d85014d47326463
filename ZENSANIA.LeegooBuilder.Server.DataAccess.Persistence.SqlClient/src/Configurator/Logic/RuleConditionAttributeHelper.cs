/*
 * Loads RuleConditionAttribute entities, each holding a condition number and a name under a logic
 * ID. It offers either a mapper built from a column list or extension methods that read each
 * column from an INullableReader. Both paths list the same eight columns and must be kept in step.
 * The methods ending in 1 also fill CreatorName and ModifierName, which the base set leaves
 * untouched.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic {

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using global::System.Data;

	public static class RuleConditionAttributeHelper {

		/// <summary>
		/// Returns the context unbuilt so GetFullMap1 can add the name columns before Build is
		/// called.
		/// </summary>
		public static IFieldMapBuilderContext<RuleConditionAttribute> GetMapContext() {
			return FieldMapBuilder<RuleConditionAttribute>.MapNoFields()
				
				.Map(b => b._LogicConditionAttributeID).ToColumn("FO_MERKMALLOGBM_ID")
				.Map(b => b._LogicID).ToColumn("FO_MERKMALLOGKP_ID")
				.Map(b => b._ConditionNumber).ToColumn("CONDNR")
				.Map(b => b._AttributeName).ToColumn("NAME")

				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}
		
		/// <summary>
		/// Builds the eight-column mapper without the name columns.
		/// </summary>
		public static IRowMapper<RuleConditionAttribute> GetFullMap() {
			return GetMapContext()
				.Build();
		}
		

		/// <summary>
		/// Maps ten columns: the base eight plus CreatorName and ModifierName.
		/// </summary>
		public static IRowMapper<RuleConditionAttribute> GetFullMap1() {
			return GetMapContext()
				
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Runs FullMap for the base fields, then reads the two name columns as nullable strings.
		/// </summary>
		public static void FullMap1(this RuleConditionAttribute entity, INullableReader reader) {
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Adapts the DataRow to the reader interface so both overload families use one set of
		/// column reads.
		/// </summary>
		public static void FullMap1(this RuleConditionAttribute entity, DataRow dataRow) {
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		
		/// <summary>
		/// Uses the same DataRowReader adapter as the FullMap1 overload above.
		/// </summary>
		public static void FullMap(this RuleConditionAttribute entity, DataRow dataRow) {
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this RuleConditionAttribute entity, INullableReader reader) {
			// Only the key column is read with the non-nullable GetGuid; CONDNR and NAME are read
			// with nullable getters.
			entity._LogicConditionAttributeID = reader.GetGuid("FO_MERKMALLOGBM_ID");
			entity._LogicID = reader.GetNullableGuid("FO_MERKMALLOGKP_ID");
			entity._ConditionNumber = reader.GetNullableInt32("CONDNR");
			entity._AttributeName = reader.GetNullableString("NAME");

			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
