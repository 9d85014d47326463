/*
 * Turns rows of custom definition values for a construction kit into
 * ConstructionKitCustomDefinitionValueItem objects in two parallel ways. One is a row mapper built
 * from GetMapContext; the other is the FullMap extension methods, which copy columns from an
 * INullableReader into the entity's underscore fields. The FullMap1 and GetFullMap1 variants add
 * the CreatorName and ModifierName columns to the base set, so their input must carry both. The
 * DataRow overloads only wrap the row in a NullableDataRowReader and delegate.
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
	public static class ConstructionKitCustomDefinitionValueItemHelper
	{
		/// <summary>
		/// Each call starts a new chain from MapNoFields, so GetFullMap1 can add columns to the
		/// context it receives without changing what GetFullMap builds. The column names here must
		/// match those read in FullMap(INullableReader), or the row-mapper path and the reader path
		/// will fill different fields.
		/// </summary>
		public static IFieldMapBuilderContext<ConstructionKitCustomDefinitionValueItem> GetMapContext ()
		{
			return FieldMapBuilder<ConstructionKitCustomDefinitionValueItem>.MapNoFields ()
				.Map<global::System.Guid> (b => b._ConstructionKitCustomValuesItemID).ToColumn ("STAMM_BAUKASTEN_CUSTOMVALUE_ID")
				.Map<global::System.Guid> (b => b._ConstructionKitCustomDefinitionID).ToColumn ("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")
				.Map<global::System.Guid> (b => b._ConstructionKitID).ToColumn ("STAMM_BAUKASTEN_ID")
				.Map<global::System.String> (b => b._StringValue).ToColumn ("CUSTOM_VALUE")
				.Map<global::System.DateTime?> (b => b._CreateDate).ToColumn ("REC_DATE")
				.Map<global::System.DateTime?> (b => b._ModifyDate).ToColumn ("CHG_DATE")
				.Map<global::System.Guid?> (b => b._Creator).ToColumn ("REC_USER")
				.Map<global::System.Guid?> (b => b._Modifier).ToColumn ("CHG_USER")
			;
		}
		public static IRowMapper<ConstructionKitCustomDefinitionValueItem> GetFullMap ()
		{
			return GetMapContext ().Build ();
		}
		/// <summary>
		/// The returned mapper expects the eight base columns plus CreatorName and ModifierName in
		/// the same result.
		/// </summary>
		public static IRowMapper<ConstructionKitCustomDefinitionValueItem> GetFullMap1 ()
		{
			return GetMapContext ()
				.Map<global::System.String> (b => b._CreatorName).ToColumn("CreatorName")
				.Map<global::System.String> (b => b._ModifierName).ToColumn("ModifierName")
			.Build ();
		}
		/// <summary>
		/// FullMap runs first and sets every base field. The two name fields are read only
		/// afterwards, because FullMap never assigns them.
		/// </summary>
		public static void FullMap1(this ConstructionKitCustomDefinitionValueItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		public static void FullMap1(this ConstructionKitCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}
		public static void FullMap(this ConstructionKitCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}
		/// <summary>
		/// Only the three ID columns are read with GetGuid; every other column uses a nullable
		/// getter, matching the nullable types in GetMapContext. STAMM_BAUKASTEN_ID lands in
		/// _ConstructionKitID here, while ConstructionKitItemHelper reads the same column name into
		/// _MasterStructureItemID.
		/// </summary>
		public static void FullMap(this ConstructionKitCustomDefinitionValueItem entity, INullableReader reader)
		{
			entity._ConstructionKitCustomValuesItemID = reader.GetGuid("STAMM_BAUKASTEN_CUSTOMVALUE_ID");
			entity._ConstructionKitCustomDefinitionID = reader.GetGuid("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID");
			entity._ConstructionKitID = reader.GetGuid("STAMM_BAUKASTEN_ID");
			entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
  }
}
