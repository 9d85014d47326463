/*
 * Maps database rows onto ElementDocumentItem objects. GetMapContext declares which column feeds
 * which field, and GetFullMap, GetFullMap1 and GetFullMap2 build row mappers from that
 * declaration. The FullMap extension methods fill an existing entity directly from an
 * INullableReader, or from a DataRow wrapped in one. On both paths _FileData ends up holding the
 * result of CoreCompressionUtils.GetFileData rather than the raw FILEDATA column. The FullMap1 and
 * GetFullMap1 variants additionally expect CreatorName and ModifierName columns in the source.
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
	public static class ElementDocumentItemHelper
	{
		/// <summary>
		/// Creates a map builder for the entity. Used to map an entity from a data row to a sql reader or a data set row
		/// </summary>
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem> GetFullMap2()
		{
           
            // Removes the GetFileData mapping that GetMapContext set up, so this mapper fills the
            // creator and modifier names but leaves _FileData unassigned.
            return GetMapContext()
				.DoNotMap(b => b._FileData)
				.Map(b=>b._CreatorName).ToColumn("CreatorName")
				.Map(b=>b._ModifierName).ToColumn("ModifierName").Build();	
		}
		/// <summary>
		/// Hands back an unbuilt context so callers can extend it; each call builds a new map from
		/// MapNoFields, listing eighteen columns before the file data is rerouted.
		/// </summary>
		public static IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem> GetMapContext()
		{
			var mapContext = FieldMapBuilder<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem>.MapNoFields()
				.Map(b=>b._StammTextID).ToColumn("STAMM_TEXT_ID")
				.Map(b=>b._InternalElementID).ToColumn("STAMM_BASE_ID")
				.Map(b=>b._Language).ToColumn("SPRACHE")
				.Map(b=>b._DocumentType).ToColumn("TBSART")
				.Map(b=>b._Description).ToColumn("BENENNUNG")
				.Map(b=>b._IsCheckedOut).ToColumn("TXTAUS")
				.Map(b=>b._TextStatus).ToColumn("TXTSTAT")
				.Map(b=>b._TextIndex).ToColumn("TXTIDX")
				.Map(b=>b._TranslationDate).ToColumn("DATE_TRANSLATOR")
				.Map(b=>b._TranslatorID).ToColumn("TRANSLATOR")
				.Map(b=>b._CreatingDate).ToColumn("DATE_CREATOR")
				.Map(b=>b._CreatorID).ToColumn("CREATOR")
				.Map(b=>b._FileData).ToColumn("FILEDATA")
				.Map(b=>b._CreateDate).ToColumn("REC_DATE")
				.Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b=>b._Creator).ToColumn("REC_USER")
				.Map(b=>b._Modifier).ToColumn("CHG_USER")
				.Map(b=>b._Compressed).ToColumn("COMPRESSED")
				;
            // Must follow the column list, because it replaces the direct FILEDATA mapping
            // declared there.
            AfterGetMapContext(mapContext);
            return mapContext;
		}

        static void AfterGetMapContext(IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem> mapContext)
        {
            // The order matters: the column mapping is removed before _FileData is mapped again
            // through GetFileData, leaving that computed mapping as the one that applies.
            mapContext.DoNotMap(b => b._FileData);
            mapContext.Map(b => b._FileData).WithFunc(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData)
                ;
        }
		//----------------------------------------------
		/// <summary>
		/// Gets maps the full of the object.
		/// </summary>
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem> GetFullMap()
		{
			// The standard mapper: all listed columns, with _FileData coming from GetFileData and
			// no creator or modifier names.
			return GetMapContext().Build();
		}
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem> GetFullMap1()
		{
			// Same as GetFullMap plus the two name columns, which the query has to supply under
			// exactly these names.
			return GetMapContext()
				.Map(b=>b._CreatorName).ToColumn("CreatorName")
				.Map(b=>b._ModifierName).ToColumn("ModifierName").Build();	
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// The base mapping runs first, so the entity is complete, file data included, before
			// the name fields are set.
			FullMap(entity,reader);
			entity._CreatorName=reader.GetNullableString("CreatorName");
			entity._ModifierName=reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem entity, global::System.Data.DataRow dataRow)
		{
			// Converts the DataRow into a NullableDataRowReader and reuses the reader overload
			// instead of duplicating the column reads.
			FullMap1(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem entity, global::System.Data.DataRow dataRow)
		{
			// Same wrapping as FullMap1, without the extra name columns.
			FullMap(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// Only the key column uses the non-nullable GetGuid; every other column goes through a
			// nullable getter or an IsDBNull check.
			entity._StammTextID=reader.GetGuid("STAMM_TEXT_ID");
			entity._InternalElementID=reader.GetNullableGuid("STAMM_BASE_ID");
			entity._Language=reader.GetNullableString("SPRACHE");
			entity._DocumentType=reader.GetNullableInt32("TBSART");
			entity._Description=reader.GetNullableString("BENENNUNG");
			// TXTAUS is read as a nullable integer into _IsCheckedOut, so the field carries the
			// stored number rather than a bool.
			entity._IsCheckedOut=reader.GetNullableInt32("TXTAUS");
			entity._TextStatus=reader.GetNullableInt32("TXTSTAT");
			entity._TextIndex=reader.GetNullableString("TXTIDX");
			entity._TranslationDate=reader.GetNullableDateTime("DATE_TRANSLATOR");
			entity._TranslatorID=reader.GetNullableGuid("TRANSLATOR");
			entity._CreatingDate=reader.GetNullableDateTime("DATE_CREATOR");
			entity._CreatorID=reader.GetNullableGuid("CREATOR");
			// Holds the raw FILEDATA bytes, or null on a database NULL, only until AfterFullMap
			// replaces them.
			entity._FileData=reader.IsDBNull("FILEDATA")?null:(byte[])reader.GetValue("FILEDATA");
			entity._CreateDate=reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate=reader.GetNullableDateTime("CHG_DATE");
			entity._Creator=reader.GetNullableGuid("REC_USER");
			entity._Modifier=reader.GetNullableGuid("CHG_USER");
			entity._Compressed=reader.GetNullableInt32("COMPRESSED");
		
            // Kept last so GetFileData sees the entity after every column, including _Compressed
            // and the raw bytes, has been assigned.
            AfterFullMap(entity, reader);
        }

        static void AfterFullMap(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementDocumentItem entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // Whatever GetFileData returns for the populated entity becomes the final _FileData
            // value.
            entity._FileData = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData(entity);
        }
	}
}
