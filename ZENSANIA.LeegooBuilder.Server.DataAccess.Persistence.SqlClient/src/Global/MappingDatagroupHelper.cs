namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using global::System.Linq.Expressions;
	using global::System.Data;
	
		
	/// <summary>
	/// MappingDatagroupHelper
	/// </summary>
	public static class MappingDatagroupHelper
	{
		#region MapContext

		/// <summary>
		/// Gets the map context.
		/// </summary>
		/// <returns></returns>
		public static IFieldMapBuilderContext<MappingDatagroup> GetMapContext()
		{
			// The mappings give a link from a code (LFD) in one data group to a code (REF_LFD) in
			// a referenced data group; the column names must match those read in FullMap below.
			return FieldMapBuilder<MappingDatagroup>
				.MapNoFields()
				.Map(b => b._MappingDatagroupID).ToColumn("SYS_CODES_MAPPING_ID")
				.Map(b => b._DataGroupID).ToColumn("SYS_DATAGROUP_ID")
				.Map(b => b._DataGroup).ToColumn("DATAGROUP")
				.Map(b => b._Code).ToColumn("LFD")
				.Map(b => b._RefDataGroupID).ToColumn("REF_DATAGROUP_ID")
				.Map(b => b._RefDataGroup).ToColumn("REF_DATAGROUP")
				.Map(b => b._RefCode).ToColumn("REF_LFD")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER");
		}

		#endregion
		
		#region RowMapper

		/// <summary>
		/// Gets the full map.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<MappingDatagroup> GetFullMap()
		{
			// Maps only the base columns; creator and modifier names stay unset.
			return GetMapContext().Build();
		}

		/// <summary>
		/// Gets the full map1.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<MappingDatagroup> GetFullMap1()
		{
			// Adds CreatorName and ModifierName to the base map, so the query must return both.
			return GetMapContext()
				.Map(b => b._CreatorName).ToColumn("CreatorName")
				.Map(b => b._ModifierName).ToColumn("ModifierName")
				.Build();
		}

		/// <summary>
		/// Fulls the map1.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap1(this MappingDatagroup entity, INullableReader reader)
		{
			// The base mapping runs first, then the two name columns are read, so the row needs
			// all base columns plus both names.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		
		/// <summary>
		/// Fulls the map1.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap1(this MappingDatagroup entity, DataRow dataRow)
		{
			// Wraps the row so DataRow input takes the same reader path as data reader input.
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this MappingDatagroup entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this MappingDatagroup entity, INullableReader reader)
		{
			// Three IDs are read as non-nullable Guids: the mapping ID, the data group ID and the
			// referenced data group ID. A row with null in any of them cannot be read here.
			entity._MappingDatagroupID = reader.GetGuid("SYS_CODES_MAPPING_ID");
			entity._DataGroupID = reader.GetGuid("SYS_DATAGROUP_ID");
			entity._DataGroup = reader.GetNullableString("DATAGROUP");
			// Codes are nullable integers, so a link may lack either side's code even though both
			// group IDs must be present.
			entity._Code = reader.GetNullableInt32("LFD");
			entity._RefDataGroupID = reader.GetGuid("REF_DATAGROUP_ID");
			entity._RefDataGroup = reader.GetNullableString("REF_DATAGROUP");
			entity._RefCode = reader.GetNullableInt32("REF_LFD");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
		}
		
		#endregion

	}
}
