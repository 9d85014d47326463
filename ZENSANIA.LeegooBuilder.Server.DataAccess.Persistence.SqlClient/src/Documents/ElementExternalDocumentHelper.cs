/*
 * Maps database rows onto ElementExternalDocument objects, where the FILEDATA column feeds the
 * _ExternalDocument field. GetMapContext describes the column-to-field map, which GetFullMap and
 * GetFullMap1 build into row mappers. The FullMap methods copy the same columns directly from an
 * INullableReader or a DataRow. In both paths _ExternalDocument finally holds the result of
 * CoreCompressionUtils.GetFileData instead of the raw column bytes.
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
	public static class ElementExternalDocumentHelper
	{
		/// <summary>
		/// Returns an unbuilt context so GetFullMap1 can add the name columns before building; each
		/// call starts from MapNoFields.
		/// </summary>
		public static IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument> GetMapContext()
		{
			var mapContext = FieldMapBuilder<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument>.MapNoFields()
				.Map(b=>b._ElementExternalDocumentID).ToColumn("STAMM_BASE_DOCUMENT_ID")
				.Map(b=>b._InternalElementID).ToColumn("STAMM_BASE_ID")
				.Map(b=>b._ExternalDocument).ToColumn("FILEDATA")
				.Map(b=>b._Flags).ToColumn("FLAGS")
				.Map(b=>b._Extension).ToColumn("EXTENSION")
				.Map(b=>b._Description).ToColumn("DESCRIPTION")
				.Map(b=>b._CreateDate).ToColumn("REC_DATE")
				.Map(b=>b._ModifyDate).ToColumn("CHG_DATE")
				.Map(b=>b._Creator).ToColumn("REC_USER")
				.Map(b=>b._Modifier).ToColumn("CHG_USER")
				.Map(b=>b._Compressed).ToColumn("COMPRESSED")
				.Map(b=>b._SequentialNumber).ToColumn("LFD")
				;
            // Swaps the plain FILEDATA mapping declared above for a computed one, which only works
            // because it runs after that declaration.
            AfterGetMapContext(mapContext);
            return mapContext;
		}

        static void AfterGetMapContext(IFieldMapBuilderContext<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument> mapContext)
        {
            // Clears the column mapping of _ExternalDocument before remapping it through
            // GetFileData, so the computed value applies in place of the FILEDATA column.
            mapContext.DoNotMap(b => b._ExternalDocument);
            mapContext.Map(b => b._ExternalDocument).WithFunc(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData)
                ;
        }
		//----------------------------------------------
		/// <summary>
		/// Gets maps the full of the object.
		/// </summary>
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument> GetFullMap()
		{
			// Builds all listed columns, with _ExternalDocument computed by GetFileData and no
			// creator or modifier names.
			return GetMapContext().Build();
		}
		public static IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument> GetFullMap1()
		{
			// Adds CreatorName and ModifierName, so the query feeding this mapper has to return
			// columns with those names.
			return GetMapContext()
				.Map(b=>b._CreatorName).ToColumn("CreatorName")
				.Map(b=>b._ModifierName).ToColumn("ModifierName").Build();	
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// The base mapping, with its GetFileData step, completes before the two name fields
			// are read.
			FullMap(entity,reader);
			entity._CreatorName=reader.GetNullableString("CreatorName");
			entity._ModifierName=reader.GetNullableString("ModifierName");
		}

		public static void FullMap1(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument entity, global::System.Data.DataRow dataRow)
		{
			// Wrapping the row in NullableDataRowReader lets DataRow input share the reader-based
			// mapping.
			FullMap1(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument entity, global::System.Data.DataRow dataRow)
		{
			// Reuses the reader overload for DataRow input through the same wrapper.
			FullMap(entity,new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataRowReader(dataRow));
		}

		public static void FullMap(this ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
		{
			// The document key is the only column read with the non-nullable GetGuid.
			entity._ElementExternalDocumentID=reader.GetGuid("STAMM_BASE_DOCUMENT_ID");
			entity._InternalElementID=reader.GetNullableGuid("STAMM_BASE_ID");
			// Temporarily holds the raw FILEDATA bytes, or null for a database NULL, until
			// AfterFullMap overwrites the field.
			entity._ExternalDocument=reader.IsDBNull("FILEDATA")?null:(byte[])reader.GetValue("FILEDATA");
			// FLAGS is read as a nullable string, not as a number.
			entity._Flags=reader.GetNullableString("FLAGS");
			entity._Extension=reader.GetNullableString("EXTENSION");
			entity._Description=reader.GetNullableString("DESCRIPTION");
			entity._CreateDate=reader.GetNullableDateTime("REC_DATE");
			entity._ModifyDate=reader.GetNullableDateTime("CHG_DATE");
			entity._Creator=reader.GetNullableGuid("REC_USER");
			entity._Modifier=reader.GetNullableGuid("CHG_USER");
			entity._Compressed=reader.GetNullableInt32("COMPRESSED");
			entity._SequentialNumber=reader.GetNullableInt32("LFD");

            // Placed after all assignments so GetFileData receives the entity with _Compressed and
            // the raw bytes already filled in.
            AfterFullMap(entity, reader);
        }

        static void AfterFullMap(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.ElementExternalDocument entity, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.INullableReader reader)
        {
            // The final _ExternalDocument value is whatever GetFileData returns for the populated
            // entity.
            entity._ExternalDocument = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreCompressionUtils.GetFileData(entity);
        }
	}
}
