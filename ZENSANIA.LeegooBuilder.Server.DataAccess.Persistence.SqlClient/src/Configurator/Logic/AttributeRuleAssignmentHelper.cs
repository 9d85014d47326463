/*
 * Loads AttributeRuleAssignment entities from result-set rows in two parallel ways. One is a row
 * mapper built from a list that pairs each field with a column. The other is a set of extension
 * methods that copy each column by hand through an INullableReader. Both paths name the same
 * fifteen columns, so a column added to one must also be added to the other. The variants ending
 * in 1 also fill CreatorName and ModifierName, for result sets that carry those two extra columns.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic {

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using global::System.Data;

	public static class AttributeRuleAssignmentHelper {

		/// <summary>
		/// Starts from an empty map and pairs each entity field with its column. The context is
		/// returned unbuilt so GetFullMap1 can append further columns before Build is called.
		/// </summary>
		public static IFieldMapBuilderContext<AttributeRuleAssignment> GetMapContext() {
			return FieldMapBuilder<AttributeRuleAssignment>.MapNoFields()
				
				.Map(b => b._LogicAttributeAssignmentsID).ToColumn("FO_MERKMALLOGAT_ID")
				.Map(b => b._LogicID).ToColumn("FO_MERKMALLOGKP_ID")
				.Map(b => b._RuleNumber).ToColumn("RULENR")
				.Map(b => b._Range).ToColumn("ARANGE")
				.Map(b => b._Value).ToColumn("AVALUE")
				.Map(b => b._Relevant).ToColumn("AENABLED")
				.Map(b => b._ViewOnly).ToColumn("AVIEWONLY")
				.Map(b => b._MultiSelect).ToColumn("AMULTSEL")
				.Map(b => b._InfoText).ToColumn("AINFOTEXT")
				.Map(b => b._Formula).ToColumn("AFORMULA")
				.Map(b => b._Visible).ToColumn("AVISIBLE")

				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}
		
		/// <summary>
		/// Builds the fifteen-column mapper and leaves the two name fields unmapped.
		/// </summary>
		public static IRowMapper<AttributeRuleAssignment> GetFullMap() {
			return GetMapContext()
				.Build();
		}
		

		/// <summary>
		/// Appends the two name columns to the base list, so the mapper covers seventeen columns in
		/// all.
		/// </summary>
		public static IRowMapper<AttributeRuleAssignment> GetFullMap1() {
			return GetMapContext()
				
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Sets the base fields through FullMap first and then the two name fields, which are read
		/// as nullable strings.
		/// </summary>
		public static void FullMap1(this AttributeRuleAssignment entity, INullableReader reader) {
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		/// <summary>
		/// Wraps the row in a NullableDataRowReader, so DataRow callers share the reader overload's
		/// column reads.
		/// </summary>
		public static void FullMap1(this AttributeRuleAssignment entity, DataRow dataRow) {
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		
		/// <summary>
		/// Uses the same adapter as the FullMap1 overload above, so both DataRow paths read columns
		/// the same way.
		/// </summary>
		public static void FullMap(this AttributeRuleAssignment entity, DataRow dataRow) {
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this AttributeRuleAssignment entity, INullableReader reader) {
			// The key column is read with GetGuid, while every other column here uses a nullable
			// getter, which makes the key the one field this method treats as required.
			entity._LogicAttributeAssignmentsID = reader.GetGuid("FO_MERKMALLOGAT_ID");
			entity._LogicID = reader.GetNullableGuid("FO_MERKMALLOGKP_ID");
			entity._RuleNumber = reader.GetNullableInt32("RULENR");
			
			// All eight columns from ARANGE to AVISIBLE arrive as nullable strings, including the
			// flag-like AENABLED, AVIEWONLY, AMULTSEL and AVISIBLE; none is converted to a bool
			// here.
			entity._Range = reader.GetNullableString("ARANGE");
			entity._Value = reader.GetNullableString("AVALUE");
			entity._Relevant = reader.GetNullableString("AENABLED");
			entity._ViewOnly = reader.GetNullableString("AVIEWONLY");
			entity._MultiSelect = reader.GetNullableString("AMULTSEL");
			entity._InfoText = reader.GetNullableString("AINFOTEXT");
			entity._Formula = reader.GetNullableString("AFORMULA");
			entity._Visible = reader.GetNullableString("AVISIBLE");

			// The audit dates are read as nullable DateTime and the users as nullable Guid. The
			// matching user names are filled only by FullMap1.
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
