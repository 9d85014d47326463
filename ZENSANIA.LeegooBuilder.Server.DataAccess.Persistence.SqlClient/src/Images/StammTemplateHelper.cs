namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images
{
	using global::System.Linq.Expressions;
	using global::System.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	
	/// <summary>
	/// StammTemplateHelper
	/// </summary>
	public static class StammTemplateHelper
	{
		#region RowMapper
		/// <summary>
		/// Gets the full map2.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<StammTemplate> GetFullMap2() =>
			GetMapContext()
				.DoNotMap(x => x._FileData)
				.DoNotMap(x => x._Modifier)
				.DoNotMap(x => x._ModifyDate)
				.DoNotMap(x => x._Creator)
				.DoNotMap(x => x._CreateDate)
				.Build();

		/// <summary>
		/// Gets the map context.
		/// </summary>
		/// <returns></returns>
		public static IFieldMapBuilderContext<StammTemplate> GetMapContext()
		{
			// Each mapping pairs an entity field with its database column; GetFullMap, GetFullMap1
			// and GetFullMap2 all start from this context, so a renamed column must be changed
			// here and in FullMap below, or the two paths will read different columns.
			return FieldMapBuilder<StammTemplate>
				.MapNoFields()
				.Map(b => b._TemplateID).ToColumn("STAMM_TEMPLATES_ID")
				.Map(b => b._FileType).ToColumn("FILETYPE")
				.Map(b => b._FileName).ToColumn("FILENAME")
				.Map(b => b._FileData).ToColumn("FILEDATA")
				.Map(b => b._Description).ToColumn("DESCRIPTION")
				.Map(b => b._HashCode).ToColumn("HASHCODE")
				.Map(b => b._CreateDate).ToColumn("REC_DATE")
				.Map(b => b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b => b._Creator).ToColumn("REC_USER")
				.Map(b => b._Modifier).ToColumn("CHG_USER")
				.Map(b => b._CategoryID).ToColumn("STAMM_CATEGORIES_ID"); 
		}

		/// <summary>
		/// Gets the full map.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<StammTemplate> GetFullMap()
		{
			// The builder carries no creator or modifier names, so this map fits queries that do
			// not join them in.
			return GetMapContext().Build();
		}

		/// <summary>
		/// Gets the full map1.
		/// </summary>
		/// <returns></returns>
		public static IRowMapper<StammTemplate> GetFullMap1()
		{
			// Adds CreatorName and ModifierName on top of the base context, so the query must
			// return both columns as well as every base column.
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
		public static void FullMap1(this StammTemplate entity, INullableReader reader)
		{
			// The base fields are read first; the name columns are then read on top, so this
			// reader needs the base columns and the two name columns.
			entity.FullMap(reader);
			entity._CreatorName = reader.GetNullableString("CreatorName");
			entity._ModifierName = reader.GetNullableString("ModifierName");
		}
		
		/// <summary>
		/// Fulls the map1.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap1(this StammTemplate entity, DataRow dataRow)
		{
			// Wraps the row so DataRow input takes the same null handling as data reader input.
			entity.FullMap1(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="dataRow">The data row.</param>
		public static void FullMap(this StammTemplate entity, DataRow dataRow)
		{
			// Goes through the same reader mapping as data reader input, so both paths give the
			// same field values.
			entity.FullMap(new NullableDataRowReader(dataRow));
		}

		/// <summary>
		/// Fulls the map.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="reader">The reader.</param>
		public static void FullMap(this StammTemplate entity, INullableReader reader)
		{
			// The ID is read as a non-nullable Guid, unlike the other Guid columns, so the row
			// must carry a value here.
			entity._TemplateID = reader.GetGuid("STAMM_TEMPLATES_ID");
			entity._FileType = reader.GetNullableString("FILETYPE");
			entity._FileName = reader.GetNullableString("FILENAME");
			// FILEDATA is cast straight to a byte array, so the column must hold binary data;
			// DBNull gives a null array instead of a failed cast.
			entity._FileData = reader.IsDBNull("FILEDATA") ? null : (byte[])reader.GetValue("FILEDATA");
			entity._Description = reader.GetNullableString("DESCRIPTION");
			entity._HashCode = reader.GetNullableString("HASHCODE");
			entity._CreateDate = reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate = reader.GetNullableDateTime("CHG_DATE");
			entity._Creator = reader.GetNullableGuid("REC_USER");
			entity._Modifier = reader.GetNullableGuid("CHG_USER");
			entity._CategoryID = reader.GetNullableGuid("STAMM_CATEGORIES_ID");
		}

		#endregion
	}
}
