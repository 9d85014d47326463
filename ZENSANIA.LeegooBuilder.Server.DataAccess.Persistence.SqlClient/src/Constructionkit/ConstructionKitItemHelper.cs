/*
 * Turns construction kit item rows into ConstructionKitItem objects by copying 24 columns into the
 * entity's underscore fields. Two routes exist side by side: GetMapContext describes those columns
 * for a row mapper, and FullMap reads the same columns by name from an INullableReader.
 * GetFullMap1 and FullMap1 add the CreatorName and ModifierName columns on top of the base set.
 * The DataRow overloads wrap the row in a NullableDataRowReader before delegating, so DataRow and
 * reader input go through the same column reads.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
	public static class ConstructionKitItemHelper
	{
		/// <summary>
		/// Lists 24 column mappings, and FullMap(INullableReader) reads the same 24 columns, so
		/// adding or renaming a column needs a change in both places. Only STAMM_BAUKASTEN_ID is
		/// non-nullable. STAMM_BAUKASTENKP_ID is Guid? here, although ConstructionKitHeaderHelper
		/// maps the same column name as a non-nullable Guid. Each call starts a new chain from
		/// MapNoFields.
		/// </summary>
		public static IFieldMapBuilderContext<ConstructionKitItem> GetMapContext ()
		{
			return FieldMapBuilder<ConstructionKitItem>.MapNoFields ()
				.Map<global::System.Guid> (b => b._MasterStructureItemID).ToColumn ("STAMM_BAUKASTEN_ID")
				.Map<global::System.String> (b => b._CatalogueID).ToColumn ("BGRNR")
				.Map<global::System.Int32?> (b => b._SequentialNumber).ToColumn ("POSI")
				.Map<global::System.Guid?> (b => b._ParentItemID).ToColumn ("PAREN")
				.Map<global::System.Guid?> (b => b._AlternativeItemID).ToColumn ("ALTERN")
				.Map<global::System.Double?> (b => b._Quantity).ToColumn ("MENGE")
				.Map<global::System.Guid?> (b => b._InternalElementID).ToColumn ("STAMM_BASE_ID")
				.Map<global::System.Guid?> (b => b._MasterStructureID).ToColumn ("STAMM_BAUKASTENKP_ID")
				.Map<global::System.DateTime?> (b => b._DateValidFrom).ToColumn ("GUEVON")
				.Map<global::System.DateTime?> (b => b._DateValidTo).ToColumn ("GUEBIS")
				.Map<global::System.Int32?> (b => b._IsAlwaysSelected).ToColumn ("ALWAYS")
				.Map<global::System.Int32?> (b => b._MustBeConfirmed).ToColumn ("CONFIR_")
				.Map<global::System.String> (b => b._RuleText).ToColumn ("RULETXT")
				.Map<global::System.Int32?> (b => b._DifferingQuantitySource).ToColumn ("MENGEHERKUNFT")
				.Map<global::System.Int32?> (b => b._IsTitleItem).ToColumn ("ISTITLE")
				.Map<global::System.Int32?> (b => b._Relevance).ToColumn ("RELEVANTTYP")
				.Map<global::System.Int32?> (b => b._NoCoherence).ToColumn ("NOCOHERENCE")
				.Map<global::System.Int32?> (b => b._HasSourcing).ToColumn ("SOURCING")
				.Map<global::System.String> (b => b._LFDNR).ToColumn ("LFDNR")
				.Map<global::System.DateTime?> (b => b._CreateDate).ToColumn ("REC_DATE")
				.Map<global::System.DateTime?> (b => b._ModifyDate).ToColumn ("CHG_DATE")
				.Map<global::System.Guid?> (b => b._Creator).ToColumn ("REC_USER")
				.Map<global::System.Guid?> (b => b._Modifier).ToColumn ("CHG_USER")
				.Map<global::System.String> (b => b._Status).ToColumn ("STATUS")
			;
		}
		public static IRowMapper<ConstructionKitItem> GetFullMap ()
		{
			return GetMapContext ().Build ();
		}
		/// <summary>
		/// Builds on a fresh base context, so the returned mapper expects the 24 base columns plus
		/// CreatorName and ModifierName.
		/// </summary>
		public static IRowMapper<ConstructionKitItem> GetFullMap1 ()
		{
			return GetMapContext ()
				.Map<global::System.String> (b => b._CreatorName).ToColumn("CreatorName")
				.Map<global::System.String> (b => b._ModifierName).ToColumn("ModifierName")
			.Build ();
		}
		/// <summary>
		/// FullMap runs first and sets every base field. Only afterwards are the two name fields
		/// read, because FullMap itself never assigns them.
		/// </summary>
		public static void FullMap1(this ConstructionKitItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		/// <summary>
		/// The row must carry the base columns and both name columns, since the call ends up in
		/// FullMap1(INullableReader).
		/// </summary>
		public static void FullMap1(this ConstructionKitItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		public static void FullMap(this ConstructionKitItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}
		/// <summary>
		/// Columns are read in the same order as in GetMapContext. ALWAYS, CONFIR_, ISTITLE,
		/// NOCOHERENCE, SOURCING, RELEVANTTYP and MENGEHERKUNFT are all stored as Int32? exactly as
		/// read, with no conversion to other types here.
		/// </summary>
		public static void FullMap(this ConstructionKitItem entity, INullableReader reader)
		{
			entity._MasterStructureItemID = reader.GetGuid("STAMM_BAUKASTEN_ID");
			entity._CatalogueID = reader.GetNullableString("BGRNR");
			entity._SequentialNumber = reader.GetNullableInt32("POSI");
			entity._ParentItemID = reader.GetNullableGuid("PAREN");
			entity._AlternativeItemID = reader.GetNullableGuid("ALTERN");
			entity._Quantity = reader.GetNullableDouble("MENGE");
			entity._InternalElementID = reader.GetNullableGuid("STAMM_BASE_ID");
			// Read with a nullable getter here, while ConstructionKitHeaderHelper reads the same
			// column with GetGuid.
			entity._MasterStructureID = reader.GetNullableGuid("STAMM_BAUKASTENKP_ID");
			entity._DateValidFrom = reader.GetNullableDateTime("GUEVON");
			entity._DateValidTo = reader.GetNullableDateTime("GUEBIS");
			entity._IsAlwaysSelected = reader.GetNullableInt32("ALWAYS");
			entity._MustBeConfirmed = reader.GetNullableInt32("CONFIR_");
			entity._RuleText = reader.GetNullableString("RULETXT");
			entity._DifferingQuantitySource = reader.GetNullableInt32("MENGEHERKUNFT");
			entity._IsTitleItem = reader.GetNullableInt32("ISTITLE");
			entity._Relevance = reader.GetNullableInt32("RELEVANTTYP");
			entity._NoCoherence = reader.GetNullableInt32("NOCOHERENCE");
			entity._HasSourcing = reader.GetNullableInt32("SOURCING");
			entity._LFDNR = reader.GetNullableString("LFDNR");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._Status = reader.GetNullableString("STATUS");
		}
  }
}
