/*
 * Fills ComponentCustomDefinitionItem backing fields from database columns in two parallel ways:
 * as a declarative IRowMapper built from GetMapContext, and as extension methods that read each
 * column through an INullableReader. GetFullMap and FullMap cover the base column set. GetFullMap1
 * and FullMap1 add the CreatorName and ModifierName columns, and FullMap2 adds Description. The
 * DataRow overloads wrap the row in a NullableDataRowReader and hand off to the reader versions.
 * The builder map and FullMap list the same fifteen column-to-field pairs, so any column change
 * must be made in both.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration
{
#region Using directives

	using global::System.Data;
	using global::System.Linq.Expressions;
	
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;

	using Microsoft.Practices.EnterpriseLibrary.Data;
	
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    #endregion
   
	public static class ComponentCustomDefinitionItemHelper
	{

		#region FullMap
		/// <summary>
		/// Runs the base mapping first and then sets Description through the property rather than a
		/// backing field, so the reader must also carry a Description column.
		/// </summary>
		public static void FullMap2(this ComponentCustomDefinitionItem entity, INullableReader reader)
		{
			FullMap(entity, reader);
			entity.Description = reader.GetNullableString("Description");
		}

		/// <summary>
		/// Starts from MapNoFields, so only the columns listed here are mapped. Callers either
		/// build it directly or chain more Map calls before building, as GetFullMap1 does.
		/// </summary>
		public static IFieldMapBuilderContext<ComponentCustomDefinitionItem> GetMapContext()
		{
			return FieldMapBuilder<ComponentCustomDefinitionItem>.MapNoFields()
			.Map(b => b._ComponentCustomDefinitionID).ToColumn("KONFIG_BASE_CUSTOMDEFINITION_ID")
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
			.Map(b => b._CustomFieldScale).ToColumn("FIELDSCALE")
			.Map(b => b._ElementCustomDefinitionID).ToColumn("STAMM_BASE_CUSTOMDEFINITION_ID")
			.Map(b => b._Unit).ToColumn("UNIT");
		}

		public static IRowMapper<ComponentCustomDefinitionItem> GetFullMap()
		{
			return GetMapContext().Build();
		}

		/// <summary>
		/// Extends the base context with two user-name columns, so the result set must supply
		/// CreatorName and ModifierName, for example from a join that aliases user names to them.
		/// </summary>
		public static IRowMapper<ComponentCustomDefinitionItem> GetFullMap1()
		{
			return GetMapContext()
			.Map(b => b._CreatorName).ToColumn("CreatorName")
			.Map(b => b._ModifierName).ToColumn("ModifierName")
			.Build();
		}

		/// <summary>
		/// Same pairing as GetFullMap1 in reader form: the base fields first, then the two name
		/// columns, which must be present in the reader.
		/// </summary>
		public static void FullMap1(this ComponentCustomDefinitionItem entity, INullableReader reader)
		{
			FullMap(entity, reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ComponentCustomDefinitionItem entity, DataRow dataRow)
		{
			FullMap1(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ComponentCustomDefinitionItem entity, DataRow dataRow)
		{
			FullMap(entity, new NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ComponentCustomDefinitionItem entity, INullableReader reader)
		{
			// The ID is the only column read with a non-nullable getter; every other column may be
			// NULL and lands in a nullable field.
			entity._ComponentCustomDefinitionID = reader.GetGuid("KONFIG_BASE_CUSTOMDEFINITION_ID");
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
			entity._ElementCustomDefinitionID = reader.GetNullableGuid("STAMM_BASE_CUSTOMDEFINITION_ID");
			entity._Unit = reader.GetNullableInt32("UNIT");
		}
		#endregion
	}
}
