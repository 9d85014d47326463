/*
 * Maps database rows onto ComponentDocument objects in two parallel ways. GetMapContext builds the
 * column-to-field map that GetFullMap, GetFullMap1 and GetFullMap2 each turn into a row mapper.
 * The FullMap extension methods instead copy the same columns field by field from an
 * INullableReader or a DataRow. Both ways end by passing through CoreCompressionUtils.GetFileData
 * to fill _FileData: the builder path through a WithFunc mapping, the direct path through
 * AfterFullMap. The "1" variants also read CreatorName and ModifierName, so the result set they
 * read must contain those two columns.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
	/// <summary>
	/// Static helper for the entity.
	/// I have method RowMapper and FullMap methods.
	/// </summary>
	public static class ComponentDocumentHelper
	{
		/// <summary>
		/// Creates a map builder for the entity. Used to map an entity from a data row to a sql reader or a data set row
		/// </summary>
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument> GetFullMap2()
		{
           
            // Starts from the full context, where _FileData is already mapped through GetFileData,
            // and removes that mapping again. Entities built by this mapper therefore leave
            // _FileData unset while still receiving the creator and modifier names.
            return GetMapContext()
				.DoNotMap(b => b._FileData)
				.Map(b=>b._CreatorName).ToColumn("CreatorName")
				.Map(b=>b._ModifierName).ToColumn("ModifierName").Build();	
		}
		/// <summary>
		/// Returns the context unbuilt so callers can add further mappings before calling Build, as
		/// GetFullMap1 and GetFullMap2 do. Each call starts over from MapNoFields.
		/// </summary>
		public static IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument> GetMapContext()
		{
			var mapContext = FieldMapBuilder<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument>.MapNoFields()
				.Map(b=>b._ComponentTextID).ToColumn("KONFIG_TEXT_ID")
				.Map(b=>b._ComponentID).ToColumn("KONFIG_BASE_ID")
				.Map(b=>b._Language).ToColumn("SPRACHE")
				.Map(b=>b._DocumentType).ToColumn("TBSART")
				.Map(b=>b._Description).ToColumn("BENENNUNG")
				.Map(b=>b._FileData).ToColumn("FILEDATA")
				.Map(b=>b._CreateDate).ToColumn("REC_DATE")
				.Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b=>b._Creator).ToColumn("REC_USER")
				.Map(b=>b._Modifier).ToColumn("CHG_USER")
				.Map(b=>b._Compressed).ToColumn("COMPRESSED")
				.Map(b=>b._EditStatus).ToColumn("BASTATUS")
				;
            // Replaces the plain FILEDATA entry of the list above with a computed mapping, so this
            // call has to stay after the column list.
            AfterGetMapContext(mapContext);
            return mapContext;
		}

        static void AfterGetMapContext(IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument> mapContext)
        {
            // The direct column mapping is dropped first and _FileData is then mapped through
            // GetFileData, so its value comes from that function instead of straight from the
            // FILEDATA column.
            mapContext.DoNotMap(b => b._FileData);
            mapContext.Map(b => b._FileData).WithFunc(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData)
                ;
        }
		//----------------------------------------------
		/// <summary>
		/// Gets maps the full of the object.
		/// </summary>
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument> GetFullMap()
		{
			// Includes every listed column plus the computed _FileData, but not the creator and
			// modifier names.
			return GetMapContext().Build();
		}
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument> GetFullMap1()
		{
			// Adds the two name columns on top of the full context; building fails to find them
			// unless the query returns CreatorName and ModifierName.
			return GetMapContext()
				.Map(b=>b._CreatorName).ToColumn("CreatorName")
				.Map(b=>b._ModifierName).ToColumn("ModifierName").Build();	
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// Fills all base fields first, including the GetFileData step, and only then reads the
			// two name columns.
			FullMap(entity,reader);
			entity._CreatorName=reader.GetNullableString("CreatorName");
			entity._ModifierName=reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument entity, global::System.Data.DataRow dataRow)
		{
			// Wraps the row in NullableDataRowReader so DataRow input goes through the same
			// reader-based code as every other source.
			FullMap1(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument entity, global::System.Data.DataRow dataRow)
		{
			FullMap(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// The key column is read with GetGuid, unlike every other column here, which uses a
			// nullable getter.
			entity._ComponentTextID=reader.GetGuid("KONFIG_TEXT_ID");
			entity._ComponentID=reader.GetNullableGuid("KONFIG_BASE_ID");
			entity._Language=reader.GetNullableString("SPRACHE");
			entity._DocumentType=reader.GetNullableInt32("TBSART");
			entity._Description=reader.GetNullableString("BENENNUNG");
			// Stores the raw FILEDATA bytes, or null for a database NULL; AfterFullMap overwrites
			// this value at the end.
			entity._FileData=reader.IsDBNull("FILEDATA")?null:(byte[])reader.GetValue("FILEDATA");
			entity._CreateDate=reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate=reader.GetNullableDateTime("CHG_DATE");
			entity._Creator=reader.GetNullableGuid("REC_USER");
			entity._Modifier=reader.GetNullableGuid("CHG_USER");
			entity._Compressed=reader.GetNullableInt32("COMPRESSED");
			entity._EditStatus=reader.GetNullableInt32("BASTATUS");

            // Runs after all assignments, so GetFileData receives an entity whose fields,
            // _Compressed and the raw bytes among them, are already set.
            AfterFullMap(entity, reader);
        }

        static void AfterFullMap(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ComponentDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // The value placed in _FileData is whatever GetFileData returns for the fully
            // populated entity.
            entity._FileData = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData(entity);
        }
	}
}
