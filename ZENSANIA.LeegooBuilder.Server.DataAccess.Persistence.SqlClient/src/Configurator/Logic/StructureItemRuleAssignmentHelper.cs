/*
 * Turns query result rows into StructureItemRuleAssignment entities in one of two ways: a row
 * mapper built from a fluent column map, or extension methods that copy the columns from a
 * nullable reader or a DataRow. Both ways use the same sixteen column names. The "1" variants also
 * fill CreatorName and ModifierName, which exist only when the query joins the user table to
 * supply them, as the repository's control-field select does. The DataRow overloads wrap the row
 * in a NullableDataRowReader, so one reading routine serves both sources.
 */
using System.Data;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
	public static class StructureItemRuleAssignmentHelper
	{
		public static IFieldMapBuilderContext<StructureItemRuleAssignment> GetMapContext()
		{
			// Starts from no mapped fields, so any column left out here stays unset on mapped
			// entities; keep this list in step with FullMap below.
			return FieldMapBuilder<StructureItemRuleAssignment>.MapNoFields()
				.Map(b => b._LogicStructureAssignmentsID).ToColumn("FO_AUSWAHLLOGAT_ID")
				.Map(b => b._LogicID).ToColumn("FO_MERKMALLOGKP_ID")
				.Map(b => b._RuleNumber).ToColumn("RULENR")
				.Map(b => b._Quantity).ToColumn("MENGE")
				.Map(b => b._PricePerPiece).ToColumn("PREIS")
				.Map(b => b._ElementList).ToColumn("BAUSTEINID")
				.Map(b => b._Userfield1).ToColumn("INFO")
				.Map(b => b._Userfield2).ToColumn("SPEC")
				.Map(b => b._Formula).ToColumn("FORMULA")
				.Map(b => b._Weight).ToColumn("GEWICHT")
				.Map(b => b._CostPerPiece).ToColumn("KOSTEN")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._Selection).ToColumn("USED");
		}

		public static IRowMapper<StructureItemRuleAssignment> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// The repository uses this when isQueryControlFields is true, and that query aliases the
		/// joined USERNAME values to exactly these two column names.
		/// </summary>
		public static IRowMapper<StructureItemRuleAssignment> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Reads the base columns first and then the two name columns; a left join with no matching
		/// user gives NULL in those columns.
		/// </summary>
		public static void FullMap1(this StructureItemRuleAssignment entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this StructureItemRuleAssignment entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this StructureItemRuleAssignment entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this StructureItemRuleAssignment entity, INullableReader reader)
		{
			// Only this column is read with the non-nullable GetGuid; every other column here is
			// read through a nullable getter.
			entity._LogicStructureAssignmentsID = reader.GetGuid("FO_AUSWAHLLOGAT_ID");
			entity._LogicID = reader.GetNullableGuid("FO_MERKMALLOGKP_ID");
			entity._RuleNumber = reader.GetNullableInt32("RULENR");
			entity._Quantity = reader.GetNullableString("MENGE");
			entity._PricePerPiece = reader.GetNullableString("PREIS");
			entity._ElementList = reader.GetNullableString("BAUSTEINID");
			entity._Userfield1 = reader.GetNullableString("INFO");
			entity._Userfield2 = reader.GetNullableString("SPEC");
			entity._Formula = reader.GetNullableString("FORMULA");
			entity._Weight = reader.GetNullableString("GEWICHT");
			entity._CostPerPiece = reader.GetNullableString("KOSTEN");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._Selection = reader.GetNullableString("USED");
		}
	}
}
