/*
 * Maps ProjectCustomDefinitionItem entities from query results. One route is a row mapper built
 * from chained field-to-column bindings. The other is the FullMap extension methods, which copy
 * each column from an INullableReader, and their DataRow overloads wrap the row in
 * NullableDataRowReader. FullMap is the base step: FullMap1 calls it and then reads CreatorName
 * and ModifierName, and FullMap2 calls it and then reads Description. The bindings in
 * GetMapContext and the reads in FullMap name the same columns and should change together.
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
	public static class ProjectCustomDefinitionItemHelper
    {
		/// <summary>
		/// Builds on FullMap rather than FullMap1, so the creator and modifier names stay unset. It
		/// assigns Description through the property rather than a backing field, and no mapper in
		/// this class binds that column.
		/// </summary>
		public static void FullMap2(this ProjectCustomDefinitionItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity.Description = reader.GetNullableString("Description");
		}

		/// <summary>
		/// Binds thirteen columns. TERM_ID fills _CustomFieldDescription and LFD fills
		/// _SequentialNumber, so the entity field names do not follow the column names.
		/// </summary>
		public static IFieldMapBuilderContext<ProjectCustomDefinitionItem> GetMapContext()
		{
			IFieldMapBuilderContext<ProjectCustomDefinitionItem> context = FieldMapBuilder<ProjectCustomDefinitionItem>
				.MapNoFields()
				.Map(b => b._ProjectCustomDefinitionID).ToColumn("KONFIG_PROJEKT_CUSTOMDEFINITION_ID")
				.Map(b => b._CustomFieldName).ToColumn("FIELDNAME")
				.Map(b => b._CustomFieldDescription).ToColumn("TERM_ID")
				.Map(b => b._CustomPropertyName).ToColumn("PROPERTYNAME")
				.Map(b => b._CustomDataType).ToColumn("DATATYPE")
				.Map(b => b._CustomFieldLength).ToColumn("FIELDLENGTH")
				.Map(b => b._DataGroup).ToColumn("DATAGRP")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._SequentialNumber).ToColumn("LFD")
				.Map(b => b._CustomFieldScale).ToColumn("FIELDSCALE");
			return context;
		}

		public static IRowMapper<ProjectCustomDefinitionItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Appends the two name bindings to the base chain before building, so the query must
		/// return CreatorName and ModifierName alongside the thirteen base columns.
		/// </summary>
		public static IRowMapper<ProjectCustomDefinitionItem> GetFullMap1()
		{
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Base fields are set first by FullMap; the two name columns are read afterwards and touch
		/// no field FullMap sets.
		/// </summary>
		public static void FullMap1(this ProjectCustomDefinitionItem entity, INullableReader reader)
		{
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
				
		/// <summary>
		/// Delegates to the reader overload through a NullableDataRowReader, so a DataRow needs the
		/// same column names as a reader.
		/// </summary>
		public static void FullMap1(this ProjectCustomDefinitionItem entity, DataRow dataRow)
		{
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ProjectCustomDefinitionItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ProjectCustomDefinitionItem entity, INullableReader reader)
		{
			// Only the definition ID uses GetGuid. Every other column, including the integer
			// length, sequence and scale, goes through a nullable getter, so a missing length or
			// scale arrives as a null int rather than zero.
			entity._ProjectCustomDefinitionID = reader.GetGuid("KONFIG_PROJEKT_CUSTOMDEFINITION_ID");
			entity._CustomFieldName = reader.GetNullableString("FIELDNAME");
			entity._CustomFieldDescription = reader.GetNullableString("TERM_ID");
			entity._CustomPropertyName = reader.GetNullableString("PROPERTYNAME");
			entity._CustomDataType = reader.GetNullableString("DATATYPE");
			entity._CustomFieldLength = reader.GetNullableInt32("FIELDLENGTH");
			entity._DataGroup = reader.GetNullableString("DATAGRP");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._SequentialNumber = reader.GetNullableInt32("LFD");
			entity._CustomFieldScale = reader.GetNullableInt32("FIELDSCALE");
		}
	}
}
