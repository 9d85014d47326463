/*
 * Maps ProjectCustomDefinitionValueItem rows into entities; each row carries a CUSTOM_VALUE string
 * linked to a custom definition and a project. GetMapContext lists the column bindings: GetFullMap
 * builds them unchanged, and GetFullMap1 first extends them with CreatorName and ModifierName. The
 * FullMap extensions copy the same columns by hand, with FullMap1 calling FullMap before reading
 * the two names. The DataRow overloads only wrap the row in NullableDataRowReader and delegate to
 * the reader versions.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Abstraction;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.Expressions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.Extensions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder.Codegen;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.SqlGenerator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
	public static class ProjectCustomDefinitionValueItemHelper
    {
		/// <summary>
		/// Eight bindings. The value ID, definition ID and project ID here match the three columns
		/// FullMap reads with the non-nullable GetGuid.
		/// </summary>
		public static IFieldMapBuilderContext<ProjectCustomDefinitionValueItem> GetMapContext()
		{
			IFieldMapBuilderContext<ProjectCustomDefinitionValueItem> context = FieldMapBuilder<ProjectCustomDefinitionValueItem>
				.MapNoFields()
				.Map(b => b._ProjectCustomValuesItemID).ToColumn("KONFIG_PROJEKT_CUSTOMVALUE_ID")
				.Map(b => b._ProjectCustomDefinitionID).ToColumn("KONFIG_PROJEKT_CUSTOMDEFINITION_ID")
				.Map(b => b._ProjectID).ToColumn("KONFIG_PROJEKT_ID")
				.Map(b => b._StringValue).ToColumn("CUSTOM_VALUE")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
			return context;
		}

		public static IRowMapper<ProjectCustomDefinitionValueItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Adds the two name bindings after the eight base ones, so the result set must carry ten
		/// columns for this mapper.
		/// </summary>
		public static IRowMapper<ProjectCustomDefinitionValueItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Calls FullMap first so the base fields are populated; the name columns are read
		/// afterwards and overwrite nothing it set.
		/// </summary>
		public static void FullMap1(this ProjectCustomDefinitionValueItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
				
		public static void FullMap1(this ProjectCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Routes the row through NullableDataRowReader so column handling lives only in the reader
		/// overload below.
		/// </summary>
		public static void FullMap(this ProjectCustomDefinitionValueItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ProjectCustomDefinitionValueItem entity, INullableReader reader)
		{
			// All three key columns use GetGuid, unlike FavoriteProject and custom definitions
			// where only the row's own ID does, so a value row's definition and project links are
			// read as required. The value text and audit columns are read as nullable.
			entity._ProjectCustomValuesItemID = reader.GetGuid("KONFIG_PROJEKT_CUSTOMVALUE_ID");
			entity._ProjectCustomDefinitionID = reader.GetGuid("KONFIG_PROJEKT_CUSTOMDEFINITION_ID");
			entity._ProjectID = reader.GetGuid("KONFIG_PROJEKT_ID");
			entity._StringValue = reader.GetNullableString("CUSTOM_VALUE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
	}
}
