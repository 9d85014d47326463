/*
 * Maps database rows onto ConfiguratorTextAttributeDictionaryEntry fields in two parallel ways: a
 * fluent field-map builder that produces reusable row mappers, and extension methods that copy
 * columns by name from a nullable reader or a DataRow. Both ways read the same eleven base
 * columns, and the "1" variants also read CreatorName and ModifierName, so those variants only
 * suit result sets that carry these two extra columns. The DataRow overloads wrap the row in
 * NullableDataRowReader and hand it to the reader overloads, so the column logic lives in one
 * place per variant.
 */
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary
{
	
	public static class ConfiguratorTextAttributeDictionaryEntryHelper
	{
	
		/// <summary>
		/// Starting from MapNoFields means only the columns listed here are mapped; the context is
		/// returned unbuilt so GetFullMap1 can append more mappings before Build is called.
		/// </summary>
		public static IFieldMapBuilderContext<ConfiguratorTextAttributeDictionaryEntry> GetMapContext()
		{
			return FieldMapBuilder<ConfiguratorTextAttributeDictionaryEntry>
				.MapNoFields()
				.Map(b => b._TextAttributeDictionaryID).ToColumn("FO_TEXTMERKMALDICTIONARY_ID")
				.Map(b => b._ConfiguratorAttributeID).ToColumn("FO_MERKMALDEF_ID")
				.Map(b => b._LogicAttributeAssignmentsID).ToColumn("FO_MERKMALLOGAT_ID")
				.Map(b => b._RuleNumber).ToColumn("RULENR")
				.Map(b => b._Language).ToColumn("SPRACHE")
				.Map(b => b._Description).ToColumn("OBJTEXT")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._SourceAttributeValue).ToColumn("SOURCEATTRIBUTEVALUE");
		}
	
		public static IRowMapper<ConfiguratorTextAttributeDictionaryEntry> GetFullMap()
		{
			// Builds a mapper over the eleven base columns only, for queries that select just the
			// table's own columns.
			return GetMapContext().Build();
		}


		public static IRowMapper<ConfiguratorTextAttributeDictionaryEntry> GetFullMap1()
		{
			// Reuses the base context and adds the two name columns, so the column names here must
			// match the aliases used by whatever query feeds this mapper.
			return GetMapContext()
					.Map(b => b._CreatorName).ToColumn("CreatorName")
					.Map(b => b._ModifierName).ToColumn("ModifierName")
					.Build();
		}

		public static void FullMap1(this ConfiguratorTextAttributeDictionaryEntry entity, INullableReader reader)
		{
			// Base columns are copied first and the two names afterwards, which makes FullMap1 a
			// strict superset of FullMap.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}

		
		public static void FullMap1(this ConfiguratorTextAttributeDictionaryEntry entity, global::System.Data.DataRow dataRow)
		{
			// Wrapping the row lets the DataRow path share the reader path's column handling,
			// including its null handling.
			entity.FullMap1(new NullableDataRowReader(dataRow));		
		}
		
		
		public static void FullMap(this ConfiguratorTextAttributeDictionaryEntry entity, global::System.Data.DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}
		
	
		public static void FullMap(this ConfiguratorTextAttributeDictionaryEntry entity, INullableReader reader)
		{
			// Only the key column is read as a non-nullable Guid; every other column is read as
			// nullable, and the column names must stay in step with GetMapContext.
			entity._TextAttributeDictionaryID = reader.GetGuid("FO_TEXTMERKMALDICTIONARY_ID");
			entity._ConfiguratorAttributeID = reader.GetNullableGuid("FO_MERKMALDEF_ID");
			entity._LogicAttributeAssignmentsID = reader.GetNullableGuid("FO_MERKMALLOGAT_ID");
			entity._RuleNumber = reader.GetNullableInt32("RULENR");
			entity._Language = reader.GetNullableString("SPRACHE");
			entity._Description = reader.GetNullableString("OBJTEXT");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._SourceAttributeValue = reader.GetNullableString("SOURCEATTRIBUTEVALUE");
		}
	}
}
