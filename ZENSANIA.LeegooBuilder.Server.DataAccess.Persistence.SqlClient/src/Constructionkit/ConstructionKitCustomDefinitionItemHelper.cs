/*
 * Fills ConstructionKitCustomDefinitionItem objects from database rows in two ways: builder-based
 * row mappers (GetFullMap, GetFullMap1) and extension methods that read columns directly (FullMap,
 * FullMap1, FullMap2). Both ways read the same base column set, so the two paths give matching
 * entities. FullMap1 and GetFullMap1 add the creator and modifier names, and FullMap2 adds
 * Description. The DataRow overloads wrap the row in a NullableDataRowReader and reuse the
 * reader-based methods.
 */
using System;
using System.Data;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit
{
	public static class ConstructionKitCustomDefinitionItemHelper
	{ 
		/// <summary>
		/// Runs FullMap first and then reads Description, so the source must also contain a
		/// Description column.
		/// </summary>
		public static void FullMap2(this ConstructionKitCustomDefinitionItem entity, INullableReader reader)
		{
			FullMap(entity, reader);
			entity.Description = reader.GetNullableString("Description");
		}

		/// <summary>
		/// MapNoFields starts from an empty mapping, so only the properties listed here are filled.
		/// Each call builds a new context, which lets GetFullMap1 add mappings without changing
		/// what GetFullMap returns.
		/// </summary>
		public static IFieldMapBuilderContext<ConstructionKitCustomDefinitionItem> GetMapContext()
		{
			return FieldMapBuilder<ConstructionKitCustomDefinitionItem>
				.MapNoFields()
				
				.Map(b => b._ConstructionKitCustomDefinitionID)
				.ToColumn("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID")
				.Map<string>(b => b._CustomFieldName)
				.ToColumn("FIELDNAME")
				.Map<string>(b => b._CustomFieldDescription)
				.ToColumn("TERM_ID")
				.Map<string>(b => b._CustomPropertyName)
				.ToColumn("PROPERTYNAME")
				.Map<string>(b => b._CustomDataType)
				.ToColumn("DATATYPE")
				.Map(b => b._CustomFieldLength)
				.ToColumn("FIELDLENGTH")
				.Map<string>(b => b._DataGroup)
				.ToColumn("DATAGRP")

				.Map(b => b._CreateDate)
				.ToColumn("REC_DATE")
				.Map(b => b._ModifyDate)
				.ToColumn("CHG_DATE")
				.Map(b => b._Creator)
				.ToColumn("REC_USER")
				.Map(b => b._Modifier)
				.ToColumn("CHG_USER")

				.Map(b => b._SequentialNumber)
				.ToColumn("LFD")
				.Map(b => b._CustomFieldScale)
				.ToColumn("FIELDSCALE");
		}

		public static IRowMapper<ConstructionKitCustomDefinitionItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Extends the base mapping with CreatorName and ModifierName. The result set must supply
		/// these columns, for example as aliases from joins on the user table.
		/// </summary>
		public static IRowMapper<ConstructionKitCustomDefinitionItem> GetFullMap1()
		{
			return GetMapContext()
				.Map<string>(b => b._CreatorName)
                .ToColumn("CreatorName")

				.Map<string>(b => b._ModifierName)
                .ToColumn("ModifierName")

				.Build();
		}

		/// <summary>
		/// Fills the same base columns as GetFullMap1, plus the two name columns, for callers that
		/// map by hand.
		/// </summary>
		public static void FullMap1(this ConstructionKitCustomDefinitionItem entity, INullableReader reader)
		{
			FullMap(entity, reader);

			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ConstructionKitCustomDefinitionItem entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ConstructionKitCustomDefinitionItem entity, DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Column names here must stay in step with GetMapContext; otherwise the two mapping paths
		/// fill different fields.
		/// </summary>
		public static void FullMap(this ConstructionKitCustomDefinitionItem entity, INullableReader reader)
		{
			// The key is read with GetGuid, while every other value is read with a nullable
			// getter.
			entity._ConstructionKitCustomDefinitionID = reader.GetGuid("STAMM_BAUKASTEN_CUSTOMDEFINITION_ID");
			entity._CustomFieldName = reader.GetNullableString("FIELDNAME");
			entity._CustomFieldDescription = reader.GetNullableString("TERM_ID");
			entity._CustomPropertyName = reader.GetNullableString("PROPERTYNAME");
			entity._CustomDataType = reader.GetNullableString("DATATYPE");
			entity._CustomFieldLength = (Int32?)reader.GetNullableInt32("FIELDLENGTH");
			entity._DataGroup = reader.GetNullableString("DATAGRP");

			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");

			entity._SequentialNumber = (Int32?)reader.GetNullableInt32("LFD");
			entity._CustomFieldScale = (Int32?)reader.GetNullableInt32("FIELDSCALE");
		}
	}
}
