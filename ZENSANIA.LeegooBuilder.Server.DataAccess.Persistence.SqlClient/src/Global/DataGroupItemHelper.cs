namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
	using global::System.Linq.Expressions;
	using global::System.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	
	/// <summary>
	/// DataGroupItemHelper
	/// </summary>
	public static class DataGroupItemHelper
	{

		#region RowMapper
		
		/// <summary>
		/// Gets the map context.
		/// </summary>
		/// <returns></returns>
		public static IFieldMapBuilderContext<DataGroupItem> GetMapContext()
		{
			// The same column names are read again in FullMap below; a column changed here must
			// also change there, or rows mapped through the builder and rows mapped through
			// FullMap will differ.
			return FieldMapBuilder<DataGroupItem>
				.MapNoFields()
				.Map(b => b._DataGroupID).ToColumn("SYS_DATAGROUP_ID")
				.Map(b => b._Name).ToColumn("DATAGRP")
				.Map(b => b._CustomizeFlag).ToColumn("CUSTOMIZEFLAG")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._MappingFlags).ToColumn("MAPPINGFLAGS"); 
		}

		/// <summary>
		/// Gets the full map.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<DataGroupItem> GetFullMap()
		{
			// Maps only the base columns; creator and modifier names stay unset.
			return GetMapContext().Build();
		}

		/// <summary>
		/// Gets the full map1.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<DataGroupItem> GetFullMap1()
		{
			// Adds CreatorName and ModifierName to the base map, so the query must return both
			// columns.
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
		public static void FullMap1(this DataGroupItem entity, INullableReader reader)
		{
			// The base mapping runs first, then the two name columns are read, so the row must
			// hold the base columns and both name columns.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		
		/// <summary>
		/// Fulls the map1.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap1(this DataGroupItem entity, DataRow dataRow)
		{
			// Wraps the row so DataRow input goes through the same reader mapping and null
			// handling as data reader input.
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this DataGroupItem entity, DataRow dataRow)
		{
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this DataGroupItem entity, INullableReader reader)
		{
			// The ID is read as a non-nullable Guid, so the row must hold a value; every other
			// column here may be null.
			entity._DataGroupID = reader.GetGuid("SYS_DATAGROUP_ID");
			entity._Name = reader.GetNullableString("DATAGRP");
			entity._CustomizeFlag = reader.GetNullableInt32("CUSTOMIZEFLAG");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			// MAPPINGFLAGS is read as a string, not as a number.
			entity._MappingFlags = reader.GetNullableString("MAPPINGFLAGS");
		}
		
		#endregion
	}
}
