/*
 * Loads RuleHeader entities through either a built row mapper or extension methods that read
 * columns from an INullableReader. Both paths list the same fifteen columns and must change
 * together. Here FO_MERKMALLOGKP_ID is the key, read with GetGuid. In the condition-attribute,
 * condition-value and assignment helpers, the same column is read as a nullable LogicID, so a
 * header's key matches those rows. The variants ending in 1 also fill CreatorName and
 * ModifierName.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic {

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using global::System.Data;

	public static class RuleHeaderHelper {

		/// <summary>
		/// Returns the context unbuilt so GetFullMap1 can append the name columns before Build is
		/// called.
		/// </summary>
		public static IFieldMapBuilderContext<RuleHeader> GetMapContext() {
			return FieldMapBuilder<RuleHeader>.MapNoFields()
				
				.Map(b => b._LogicID).ToColumn("FO_MERKMALLOGKP_ID")
				.Map(b => b._ConfiguratorID).ToColumn("FO_CONFIGURATORKP_ID")
				.Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
				.Map(b => b._MasterStructureItemID).ToColumn("STAMM_BAUKASTEN_ID")
				.Map(b => b._LogicType).ToColumn("TKZ")
				.Map(b => b._SequentialNumber).ToColumn("POSI")
				.Map(b => b._IsMultipleRuleAllowed).ToColumn("MEHRTREF")
				.Map(b => b._Comment).ToColumn("COMMENT_")
				.Map(b => b._ValidFrom).ToColumn("GUEVON")
				.Map(b => b._ValidTo).ToColumn("GUEBIS")
				.Map(b => b._ReleaseStatus).ToColumn("STATUS")

				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}
		
		/// <summary>
		/// Builds the fifteen-column mapper without the name columns.
		/// </summary>
		public static IRowMapper<RuleHeader> GetFullMap() {
			return GetMapContext()
				.Build();
		}
		

		/// <summary>
		/// Appends the two name columns, giving seventeen mapped columns in all.
		/// </summary>
		public static IRowMapper<RuleHeader> GetFullMap1() {
			return GetMapContext()
				
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Fills the base fields through FullMap, then reads CreatorName and ModifierName as
		/// nullable strings.
		/// </summary>
		public static void FullMap1(this RuleHeader entity, INullableReader reader) {
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this RuleHeader entity, DataRow dataRow) {
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		
		/// <summary>
		/// Adapts the DataRow to the reader interface so both overload families share the same
		/// column reads.
		/// </summary>
		public static void FullMap(this RuleHeader entity, DataRow dataRow) {
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this RuleHeader entity, INullableReader reader) {
			// Only the key is read with the non-nullable GetGuid; the three foreign IDs that
			// follow use GetNullableGuid.
			entity._LogicID = reader.GetGuid("FO_MERKMALLOGKP_ID");
			entity._ConfiguratorID = reader.GetNullableGuid("FO_CONFIGURATORKP_ID");
			entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
			entity._MasterStructureItemID = reader.GetNullableGuid("STAMM_BAUKASTEN_ID");
			// TKZ stays a nullable string, while POSI, MEHRTREF and STATUS below are read as
			// nullable integers.
			entity._LogicType = reader.GetNullableString("TKZ");
			entity._SequentialNumber = reader.GetNullableInt32("POSI");
			entity._IsMultipleRuleAllowed = reader.GetNullableInt32("MEHRTREF");
			entity._Comment = reader.GetNullableString("COMMENT_");
			// GUEVON and GUEBIS are read as nullable strings, not dates, so no date conversion
			// happens in this mapping.
			entity._ValidFrom = reader.GetNullableString("GUEVON");
			entity._ValidTo = reader.GetNullableString("GUEBIS");
			entity._ReleaseStatus = reader.GetNullableInt32("STATUS");

			// The audit dates are read as nullable DateTime and the users as nullable Guid; the
			// names are left to FullMap1.
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
